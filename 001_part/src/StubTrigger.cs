/*
 * On the first trigger contact, slides this object toward local (0, 0.3, 0) and calls Active on
 * the linked StubControl; OnEnable puts it back at zero and arms it again.
 */
using UnityEngine;

public class StubTrigger : MonoBehaviour {
	public StubControl stubController;
	private Vector3 targetPos = new Vector3(0, 0.3f, 0);
	private bool actived;
	private float startTime;
	
	private Transform tr;

	void Awake() {
		tr = transform;
	}
	void OnEnable() {
		tr.localPosition = Vector3.zero;
		actived = false;
	}
	void Update() {
		if(actived == false) {
			return;
		}
		startTime += Time.deltaTime * 5;
		// startTime rises by 5 per second, so it reaches 1 after 0.2 s and the object then sits on
		// targetPos.
		tr.localPosition = Vector3.Lerp(tr.localPosition, targetPos, startTime);
	}
	private void OnTriggerEnter() {
		if(actived == true) {
			return;
		}
		actived = true;
		startTime = 0;

		stubController.Active();
	}
}
