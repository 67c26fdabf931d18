using UnityEngine;

public class SpineDoorControl : MonoBehaviour {
	
	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		tr.localPosition = Vector3.right * Mathf.Sin(Time.time) * 50;
	}
}
