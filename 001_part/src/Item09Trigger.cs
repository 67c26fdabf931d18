/*
 * Declares a trigger-entry handler whose body does nothing at all.
 */
using UnityEngine;

public class Item09Trigger : MonoBehaviour {
	void OnTriggerEnter()
	{
	}
}
