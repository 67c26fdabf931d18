/*
 * Declares a trigger-entry handler whose body does nothing at all.
 */
using UnityEngine;

public class Item07Trigger : MonoBehaviour {
	void OnTriggerEnter()
	{
	}
}
