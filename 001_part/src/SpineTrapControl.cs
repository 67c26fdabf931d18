using UnityEngine;

public class SpineTrapControl : MonoBehaviour {
	Vector3 initLoc;

	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		tr.localPosition = Vector3.up * (Mathf.Sin(Time.time * 2) * 6 - 6);
	}

	void Active()
	{
	}
}
