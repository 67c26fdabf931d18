/*
 * Any trigger entry sends the message "Active" to trapObject.
 */
using UnityEngine;

public class TrapActiver : MonoBehaviour {
	public GameObject trapObject;
	
	private void OnTriggerEnter() {
		trapObject.SendMessage("Active");
	}
}
