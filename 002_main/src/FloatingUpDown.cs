/*
 * Component with empty Start and Update, so it has no effect on its object.
 */
using UnityEngine;

public class FloatingUpDown : MonoBehaviour {

	void Start () {
	
	}
	void Update () {
	
	}
}
