/*
 * Serializable data holders: launch speed and direction for a death, and per-enemy death clip
 * names, weapons and effects.
 */
using UnityEngine;

[System.Serializable]
public class DeadInfo {
	
	public float flySpeed = 300;
	public Vector3 direction = new Vector3(1f, 0.8f, 1.8f);
}


public class DeadMode : MonoBehaviour {

	// only for ninja 
	public string[] deadName;
	public GameObject[] weapon;
	public WeaponEffect[] weaponEffect;
	public GameObject other;
}
