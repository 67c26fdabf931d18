/*
 * Trigger component whose enter handler does nothing.
 */
using UnityEngine;

public class PalaceTask : MonoBehaviour
{
	private void OnTriggerEnter()
	{
	}
}
