/*
 * Caches its transform on wake and clears its flag on every enable.
 */
using UnityEngine;

public class CoinMove : MonoBehaviour {

	private bool    actived;	
	private float   startTime;
	private Transform tr;

	void Awake() {
		tr = transform;
	}

	void OnEnable() {
		actived = false;
	}

}
