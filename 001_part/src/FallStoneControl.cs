/*
 * Drops the stone toward its parent's position when started. When disabled, puts it back where it
 * was on enable.
 */
using UnityEngine;
using System.Collections;

public class FallStoneControl : MonoBehaviour {
	
	Vector3 initLoc;
	
	Vector3 targetLoc;
	
	Transform tr;
	
	void Awake()
	{
		tr = transform;
	}
	
	void OnEnable () {
		initLoc = tr.position;
		targetLoc = tr.parent.position;
	}
	
	void OnDisable()
	{
		tr.position = initLoc;
	}
	
	void Active()
	{
		StartCoroutine(ExecuteFall());
	}
	
	IEnumerator ExecuteFall()
	{
		float t = 0;
		do
		{
			t += Time.deltaTime;
			// Lerping from the current position with a growing t eases the fall in. Once t passes
			// 1, Lerp clamps and the stone lands exactly on the target.
			tr.position = Vector3.Lerp(tr.position, targetLoc, t);
			yield return 1;
		}while(t <= 1);
	}
}
