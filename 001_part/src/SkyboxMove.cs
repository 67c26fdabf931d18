/*
 * Each LateUpdate picks the active camera, checking in order: skill camera, win camera, start
 * camera, the follow camera's start camera, a started movie camera, and finally the spring boss
 * camera. It then places the skybox relative to that camera. Transforms for the first five are
 * found once and cached. With no target, the skybox stays where it is.
 */
using UnityEngine;

/// <summary>
/// 天空盒跟随
/// </summary>
public class SkyboxMove : MonoBehaviour
{
    private Vector3 initPosition;
    private Transform trans;
    /// <summary>
    /// Set through SetHeight and added on top of the initial local y.
    /// </summary>
    private float height;                               //天空的高度

    private Transform startCameraTrans;
    private Transform smoothfollowTrans;
    private Transform skillCameraTrans;
    private Transform winCameraTrans;
    private Transform movieCameraTrans;

    void Awake()
    {
        trans = this.transform;
        initPosition = trans.localPosition;
    }

    void LateUpdate()
    {
        Transform target = null;
        if (Player.self.skillCameraObj != null && Player.self.skillCameraObj.activeSelf)
        {
            if(skillCameraTrans==null)
            {
                skillCameraTrans = Player.self.skillCameraObj.transform.Find("Camera");
            }
            target = skillCameraTrans;
        }
        else if (Player.self.winCamera.activeSelf)
        {
            if (winCameraTrans == null)
            {
                winCameraTrans = Player.self.winCamera.transform.Find("Camera");
            }
            target = winCameraTrans;
        }
        else if (StartManager.self.startCamera.gameObject.activeSelf)
        {
            if (startCameraTrans == null)
            {
                startCameraTrans = StartManager.self.startCamera.transform;
            }
            target = startCameraTrans;
        }
        else if (smoothfollow.self.startCamera.gameObject.activeSelf)
        {
            if (smoothfollowTrans == null)
            {
                smoothfollowTrans = smoothfollow.self.startCamera.transform;
            }
            target = smoothfollowTrans;
        }
        else if (Player.self.movie != null && Player.self.movie.CheckMovieStart())
        {
            if (movieCameraTrans == null)
            {
                movieCameraTrans = Player.self.movie.camera.transform;
            }
            target = movieCameraTrans;
        }
        else
        {
            if (Player.self.springBoss != null)
            {
                target = Player.self.springBoss.GetBossCameraTrans();
            }
        }
        if (null != target)
        {
            // The initial local x and z become right and forward offsets from the camera, so the
            // sky follows the camera horizontally. The y is fixed at the initial y plus height,
            // whatever the camera's height.
            Vector3 targetPos = target.position + target.right * initPosition.x + target.forward * initPosition.z;
            targetPos.y = initPosition.y + this.height;
            trans.position = targetPos;
        }
    }

    /// <summary>
    /// Takes effect on the next LateUpdate.
    /// </summary>
    public void SetHeight(float height)
    {
        this.height = height;
    }
}
