/*
 * Takes one pooled trap and moves it along the spline each frame. PingPong(Time.time * 0.2, 1)
 * runs the spline from 0 to 1 over 5 s and back.
 */
using UnityEngine;

public class Trap03Util : MonoBehaviour {
	public SplineController controller;
	private float speed = 0.2f;
	
	private GameObject trap;
	
	public void Init(string _tag, Transform parent) {
		trap = ObjectPool.self.getObject(_tag);
		trap.SetActive(true);
		trap.transform.parent = parent;
		
		controller.Setup(true);
	}
	
	private void Update() {
		if(trap == null) {
			return;
		}
		trap.transform.position = controller.getPoint(Mathf.PingPong (Time.time * speed, 1));
	}
	
	public void Recycle() {
		if(trap != null) {
			ObjectPool.self.addObject(trap);
			trap = null;
		}
	}
}
