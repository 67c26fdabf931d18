using UnityEngine;

public class RoundStoneControl : MonoBehaviour {
	
	bool actived = true;
		
	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(actived)
		{
			tr.localRotation = Quaternion.Euler(0, 0, 20 * Mathf.Sin(Time.time));
		}
	}
}
