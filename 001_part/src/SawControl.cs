/*
 * Spins the saw without pause about its local X axis, scaled by frame time.
 */
using UnityEngine;

public class SawControl : MonoBehaviour {
	
	bool actived = true;
	
	Transform tr;
	Vector3 axis = new Vector3(1,0,0);
	void Awake()
	{
		tr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(actived)
		{
			tr.RotateAroundLocal(axis, Time.deltaTime * 10);
		}
	}
	
	
	void Active()
	{
	}

}
