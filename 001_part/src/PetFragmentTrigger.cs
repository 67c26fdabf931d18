/*
 * Trigger component whose enter handler ignores the collider and does nothing.
 */
using UnityEngine;

public class PetFragmentTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider collider)
	{
	}
}
