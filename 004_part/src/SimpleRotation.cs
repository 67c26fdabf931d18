/*
 * Sets the local rotation every frame to rotationVector × velocity × Time.time degrees, optionally
 * on top of the rotation saved at Start. Because the angle comes from total elapsed time, vector
 * (0,1,0) with velocity 90 gives 180° about Y at 2 seconds.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {

	public float velocity;
	public Vector3 rotationVector ;
	public bool mantainOriginalRotation = false;

	private Transform trans;
	private Quaternion originalRotation;
	
	// Use this for initialization
	void Start () {

		trans = transform;
		originalRotation = trans.localRotation;

	}
	
	// Update is called once per frame
	void Update () {

		if ( mantainOriginalRotation )
		{
			trans.localRotation = originalRotation * Quaternion.Euler (rotationVector * velocity * Time.time);
		}
		else
		{
			trans.localRotation = Quaternion.Euler (rotationVector * velocity * Time.time);
		}
	}
}
