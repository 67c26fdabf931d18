/*
 * Starts the parent's PlaneFly flight when the player's collider enters this trigger.
 */
using UnityEngine;

public class PlaneFlyTrigger : MonoBehaviour 
{
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag( "playercollider" ))
		{
			PlaneFly planeFly = transform.parent.GetComponent<PlaneFly>();
			planeFly.OnStartFly();
		}
	}
}
