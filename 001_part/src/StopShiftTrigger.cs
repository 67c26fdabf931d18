/*
 * When a collider tagged "playercollider" enters, calls Player.SetReverseShift.
 */
using UnityEngine;

public class StopShiftTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("playercollider"))
        {
            Player.self.SetReverseShift();
        }
    }
}
