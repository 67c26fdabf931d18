/*
 * Snaps to its parent's origin on enable, then swings along its right axis between 0 and 35 units.
 */
using UnityEngine;

public class StoneDoorControl : MonoBehaviour {
	Vector3 initLoc;
	
	float startTime;
	
	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	void OnEnable()
	{
		tr.localPosition = Vector3.zero;
		initLoc = tr.position;
		startTime = 0;
	}

	// Update is called once per frame
	void Update () {
		startTime += Time.deltaTime;
		// The absolute sine keeps the door on one side and brings it back to the start every π
		// seconds.
		tr.position = initLoc + tr.right * Mathf.Abs(Mathf.Sin(startTime) * 35);
	}
}
