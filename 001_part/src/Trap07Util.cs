/*
 * Fills the traps array with one pooled trap at each entry of positions and activates them. Init
 * overwrites the stored references, so Recycle must run before a second Init.
 */
using UnityEngine;

public class Trap07Util : MonoBehaviour {
	public Transform[] positions;

	private GameObject[] traps;
	
	private int len;
	
	void Awake() {
		len = positions.Length;
		
		traps = new GameObject[positions.Length];
	}
	public void Init(string _tag, Transform parent) {
		for(int i = 0; i < len; ++i) {
			traps[i] = ObjectPool.self.getObject(_tag);
			traps[i].transform.position = positions[i].position;
			traps[i].transform.rotation = positions[i].rotation;
			
			traps[i].SetActive(true);
			
			traps[i].transform.parent = parent;
		}
	}
	public void Recycle() {
		for(int i = 0; i < len; ++i) {
			if(traps[i] != null) {
				ObjectPool.self.addObject(traps[i]);
				traps[i] = null;
			}
		}
	}
}
