/*
 * Marker that tells the player's Chase to jump, slide or change lane when a collider tagged
 * "chast" enters it, directly or through ChaseListener.
 */
using UnityEngine;

public class ChaseTrigger : MonoBehaviour {

    public enum ChaseType {
        Type_Jump, Type_Slide, Type_Road
    }
    
    public ChaseType chaseType;
    public int roadIndex;

    private void OnTriggerEnter(Collider collider) {
        ChaseEvent(collider);
    }

    public void ChaseEvent(Collider collider) {
        if (collider.CompareTag("chast")) {
            if (chaseType == ChaseType.Type_Jump) {
                Player.self.chase.ChaseJumpEvent();
            } else if (chaseType == ChaseType.Type_Slide) {
                Player.self.chase.ChaseSlideEvent();
            } else {
                // Any type other than jump or slide is handled as a lane change to roadIndex.
                Player.self.chase.ChaseRoadEvent(roadIndex);
            }
        }
    }
}
