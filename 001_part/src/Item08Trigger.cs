/*
 * Declares a trigger-entry handler whose body does nothing at all.
 */
using UnityEngine;

public class Item08Trigger : MonoBehaviour {
	void OnTriggerEnter()
	{
	}
}
