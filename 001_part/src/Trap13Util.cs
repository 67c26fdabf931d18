/*
 * Places one pooled trap at a random entry of positions, which must not be empty, and keeps it
 * until Recycle returns it to the pool.
 */
using UnityEngine;

public class Trap13Util : MonoBehaviour {
	public Transform[] positions;
	
	private GameObject trap;
	
	private int len;
	
	void Awake() {
		len = positions.Length;
	}
	public void Init(string _tag, Transform parent) {
		int index = Random.Range(0, len);
		trap = ObjectPool.self.getObject(_tag);
		trap.transform.position = positions[index].position;
		trap.transform.rotation = positions[index].rotation;
		
		trap.SetActive(true);
		
		trap.transform.parent = parent;
	}
	public void Recycle() {
		if(trap != null) {
			ObjectPool.self.addObject(trap);
			trap = null;
		}
	}
}
