using UnityEngine;

public class ReverseEnemyDrop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
	
	}
	

}
