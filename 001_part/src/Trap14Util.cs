/*
 * Rolls once per position and places a pooled trap there with a 50% chance, so a call can place
 * none or all of them. Recycle drains the list from the front and returns each non-null trap.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trap14Util : MonoBehaviour {
	public Transform[] positions;

	private List<GameObject> traps;
	
	private int len;
	
	void Awake() {
		len = positions.Length;
		traps = new List<GameObject>();
	}
	public void Init(string _tag, Transform parent) {
		GameObject trap;
		for(int i = 0; i < len; i ++) {
			int noInit = Random.Range(0, 100);
			if(noInit < 50) {
				continue;
			}
			trap = ObjectPool.self.getObject(_tag);
			trap.transform.rotation = positions[i].rotation;
			trap.transform.position = positions[i].position;
			
			trap.SetActive(true);
			
			trap.transform.parent = parent;
			traps.Add(trap);
		}
	}
	public void Recycle() {
		while(traps.Count > 0) {
			if(traps[0] != null) {
				ObjectPool.self.addObject(traps[0]);
			}
			traps.RemoveAt(0);
		}
	}
}
