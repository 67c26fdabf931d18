/*
 * Puts the board back at start on enable. Once activated, it slides the board from start to end.
 */
using UnityEngine;

public class MoveBoardControl : MonoBehaviour {
	public Transform start;
	public Transform end;
	
	bool actived = false;

	float startTime;
		
	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	void OnEnable () {
		tr.position = start.position;
		actived = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!actived)
			return;
		
		// Dividing by timeScale makes the move ignore slow motion. At 0.3 per second it arrives
		// after about 3.3 seconds, and Lerp holds it at the end. A zero timeScale neither divides
		// nor advances.
		if(Time.timeScale > 0f)
			startTime += Time.deltaTime / Time.timeScale * 0.3f;
		
		tr.position = Vector3.Lerp(start.position, end.position, startTime);
	}
	
	
	void Active()
	{
		actived = true;
		
		startTime = 0;
	}
}
