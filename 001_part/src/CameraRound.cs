using UnityEngine;

/// <summary>
/// The win camera: when shown it turns round the player while the player plays the win clip;
/// when the clip ends the player shows the success panel (Player.applyAnimation).
/// </summary>
public class CameraRound : MonoBehaviour
{
    public float roundSpeed = 30f;
    public float height = 30f;
    public float distance = 80f;

    private float angle;

    void OnEnable()
    {
        angle = 0;
        if (Player.self != null)
        {
            Player.self.isShowWinCamera = true;
            Player.self.modelControl.PlayWin();
        }
    }

    void LateUpdate()
    {
        Transform target = Player.self.transform;
        angle += roundSpeed * Time.deltaTime;
        Vector3 offset = Quaternion.Euler(0, angle, 0) * (target.forward * distance);
        transform.position = target.position + offset + Vector3.up * height;
        transform.LookAt(target.position + Vector3.up * height * 0.5f);
    }

    public void PlayCameraAni()
    {
        Animation ani = GetComponent<Animation>();
        ani.Play();
    }
}
