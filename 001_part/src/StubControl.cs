/*
 * Once Active is called, swings the local X rotation between 0 and -180 degrees at 100 degrees per
 * second; each OnEnable stops it and resets the rotation.
 */
using UnityEngine;

public class StubControl : MonoBehaviour {
	private bool actived;
	private float startTime;
	private Transform tr;
	
	void Awake() {
		tr = transform;
	}
	void OnEnable() {
		actived = false;
		tr.localRotation = Quaternion.identity;
	}
	void Update() {
		if(actived == false) {
			return;
		}
		startTime += Time.deltaTime * 100;
		tr.localRotation = Quaternion.Euler(-Mathf.PingPong(startTime, 180), 0, 0);
	}
	public void Active() {
		actived = true;
		startTime = 0;
	}
}
