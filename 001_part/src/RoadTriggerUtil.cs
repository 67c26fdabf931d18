/*
 * Re-enables its collider on every enable; entering an end-tagged trigger marks the grandparent
 * RoadUtil used, so GetFreeSceneLevelCount no longer counts it.
 */
using UnityEngine;

public class RoadTriggerUtil : MonoBehaviour {

	void OnEnable() {
		GetComponent<Collider>().enabled = true;
	}
	
	void OnTriggerEnter() {
		if (transform.CompareTag("end")) {
			RoadUtil info = transform.parent.parent.GetComponent<RoadUtil>();
			if (!info.isRoadUsed) {
				info.isRoadUsed = true;
			}
			
		} else if (transform.CompareTag("start")) {
			RoadUtil info = transform.parent.parent.GetComponent<RoadUtil>();
			ObjectUtil objUtil = transform.parent.parent.GetComponent<ObjectUtil>();
			
		}
	}
}
