/*
 * Forwards trigger entries on its own collider to the linked ChaseTrigger.
 */
using UnityEngine;

public class ChaseListener : MonoBehaviour {
    public ChaseTrigger trigger;
    private void OnTriggerEnter(Collider collider) {
        trigger.ChaseEvent(collider);
    }
}
