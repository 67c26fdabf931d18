/*
 * When an object named Player enters, sets IsScrollBall on the SnowRotate of every non-null
 * snowball listed.
 */
using UnityEngine;

public class SnowballMoveTrigger : MonoBehaviour {
	
	public GameObject[] snowball;

	public void Create(){
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.name.Equals("Player")){		
			if(snowball != null){
				for(int i = 0; i < snowball.Length; i ++){
					if(snowball[i] == null) continue;
					SnowRotate sr = snowball[i].GetComponent<SnowRotate>();
					sr.IsScrollBall=true;
				}
			}
		}	
	}
}
