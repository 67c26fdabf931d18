/*
 * Declares trigger enter and exit handlers, both with empty bodies.
 */
using UnityEngine;

public class WarnTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider collider) {
	}

	void OnTriggerExit(Collider collider)	{
	}
}
