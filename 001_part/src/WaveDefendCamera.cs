/*
 * Plays a one-off camera move for wave defence. OnStart saves the follow rig's pose and stores
 * three callbacks. Update, which is skipped while the game is paused, then eases the rig toward
 * target and rotation for totalTime seconds, snaps it back, waits skillDelay and finally calls
 * createEnemy once no super skill is active. The stone tutorial callback fires once when curTime
 * passes stoneTime. Player.self.isWaveCameraMove stays true from OnStart until the delay ends.
 */
using UnityEngine;

public class WaveDefendCamera : MonoBehaviour
{
    public delegate void ReleaseSkill();
    public delegate void CreateEnemy();
    public delegate void StoneTutorial();

    public Transform target;
    public Vector3 rotation;
    public float moveSpeed;
    public float rotateSpeed;
    public float totalTime;
    public float skillDelay;
    public float stoneTime;

    private bool isCameraMove;
    private Transform cameraTrans;
    private Vector3 initPosition;
    private Quaternion initRotation;
    private float curTime;
    private float curDelay;

    private ReleaseSkill releaseSkill;
    private CreateEnemy createEnemy;
    private StoneTutorial stoneTutorial;
    
    void OnEnable()
    {
        isCameraMove = false;
    }

    void Update()
    {
        if (isCameraMove && !GameConfig.IsGamePause())
        {
            if (curTime < totalTime)
            {
                // Lerp with a factor of speed times deltaTime closes a fraction of the remaining
                // gap each frame. The camera slows as it nears target and may not reach it before
                // totalTime.
                cameraTrans.position = Vector3.Lerp(cameraTrans.position, target.position, moveSpeed * Time.deltaTime);

                cameraTrans.rotation = Quaternion.Lerp(cameraTrans.rotation, Quaternion.Euler(rotation), rotateSpeed * Time.deltaTime);

                curTime += Time.deltaTime;

                if (curTime >= totalTime)
                {
                    // When time is up, the rig jumps straight back to the pose saved in OnStart.
                    cameraTrans.position = initPosition;
                    cameraTrans.rotation = initRotation;
                }

                // This check runs only during the move phase, so a stoneTime beyond totalTime
                // never fires the callback.
                if (curTime >= stoneTime)
                {
                    if (stoneTutorial != null)
                    {
                        stoneTutorial();
                        stoneTutorial = null;
                    }
                }
            }
            else if (curDelay > 0)
            {
                curDelay -= Time.deltaTime;

                if (curDelay <= 0)
                {
                    // Reached once the skill delay counts through zero. The flag drops and a
                    // PickUpEvent is dispatched.
                    Player.self.isWaveCameraMove = false;
                    GameEventDispatcher.dispatcherEvent(null, new PickUpEvent(4, 0));
                }
            }
            else
            {
                if (Player.self.superSkillStatus == 0)
                {
                    if (createEnemy != null)
                    {
                        // isCameraMove is cleared only here. Until then Update keeps waiting every
                        // frame, including while a super skill is running.
                        isCameraMove = false;
                        createEnemy();
                        createEnemy = null;
                    }
                }
            }
        }
    }

    public void OnStart(ReleaseSkill releaseSkill, CreateEnemy createEnemy, StoneTutorial stoneTutorial)
    {
        isCameraMove = true;

        cameraTrans = smoothfollow.self.transform;
        initPosition = cameraTrans.position;
        initRotation = cameraTrans.rotation;

        curTime = 0f;

        this.releaseSkill = releaseSkill;
        this.createEnemy = createEnemy;
        this.stoneTutorial = stoneTutorial;

        Player.self.isWaveCameraMove = true;

        curDelay = skillDelay;
    }
    
    public bool CheckCameraMove()
    {
        return isCameraMove;
    }
}
