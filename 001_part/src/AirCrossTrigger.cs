/*
 * Fits a flight over the springboard when the player or the chaser enters it. Height along the
 * springboard's up axis follows startSpeed·t + gravity·t²/2, reaching heightTrans's height at half
 * of totalTime and endTrans's height at totalTime, while the forward speed stays steady. Only the
 * player also gets the camera offsets, the fly animation and the effect.
 */
using UnityEngine;

/// <summary>
/// The springboard: the player (or the chaser) entering it flies along a curve from startTrans
/// through heightTrans (at half the time) to endTrans in totalTime seconds.
/// </summary>
public class AirCrossTrigger : MonoBehaviour
{
    public float totalTime;
    public Transform startTrans;
    public Transform heightTrans;
    public Transform endTrans;
    public Vector3 upCameraOffset;
    public Vector3 downCameraOffset;

    void OnTriggerEnter(Collider collider)
    {
        Vector3 start = startTrans.position;
        float top = Vector3.Dot(heightTrans.position - start, transform.up);
        float end = Vector3.Dot(endTrans.position - start, transform.up);
        float levelSpeed = Vector3.Dot(endTrans.position - start, transform.forward) / totalTime;
        // Solved from top = v0·T/2 + g·T²/8 and end = v0·T + g·T²/2. For example, T = 2, top = 10
        // and end = 0 give gravity = -20 and startSpeed = 20, so the height at 1 s is 10.
        // totalTime must be above zero.
        float gravity = 4f * (end - 2f * top) / (totalTime * totalTime);
        float startSpeed = (end - gravity * totalTime * totalTime / 2f) / totalTime;

        if (collider.name.Equals("Player"))
        {
            Player.self.transform.rotation = transform.rotation;
            Player.self.airCross.SetTime(totalTime);
            Player.self.airCross.SetStartPosition(start);
            Player.self.airCross.SetAttribute(startSpeed, gravity, levelSpeed, upCameraOffset, downCameraOffset);
            Player.self.modelControl.PlayFlyStart();
            Player.self.flyEffect.SetActive(true);
        }
        else if (collider.CompareTag("chast"))
        {
            Player.self.chase.transform.rotation = transform.rotation;
            Player.self.chase.airCross.SetTime(totalTime);
            Player.self.chase.airCross.SetStartPosition(start);
            Player.self.chase.airCross.SetAttribute(startSpeed, gravity, levelSpeed);
        }
    }
}
