/*
 * Places one pooled trap at each position, pushed sideways along that position's right axis by
 * shiftLength. The sign alternates from one trap to the next, and the first sign is random.
 */
using UnityEngine;

public class Trap11Util : MonoBehaviour {
	public Transform[] positions;
	public float shiftLength;

	private GameObject[] traps;
	
	private int len;
	
	void Awake() {
		len = positions.Length;
		
		traps = new GameObject[positions.Length];
	}
	public void Init(string _tag, Transform parent) {
		// Random.Range(1, 3) gives 1 or 2, so *2-3 gives -1 or +1. With shiftLength 2 the offsets
		// are ±2, ∓2, ±2 and so on.
		float offset = (Random.Range(1, 3) * 2 - 3) * shiftLength;
		for(int i = 0; i < len; ++i) {
			traps[i] = ObjectPool.self.getObject(_tag);
			traps[i].transform.position = positions[i].position + positions[i].right * offset;
			traps[i].transform.rotation = positions[i].rotation;
			
			traps[i].SetActive(true);
			
			traps[i].transform.parent = parent;
			
			offset = -offset;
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
