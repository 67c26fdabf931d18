/*
 * Hides its object one frame after any collider enters its trigger.
 */
using System.Collections;
using UnityEngine;

public class Item03Trigger : MonoBehaviour {
	
	void OnTriggerEnter()
	{
		StartCoroutine(HideMe());
	}
	
	IEnumerator HideMe()
	{
		yield return 1;
		gameObject.SetActive(false);
	}

}
