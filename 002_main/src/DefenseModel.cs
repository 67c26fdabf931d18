/*
 * Builds a vertical progress track for defense mode and moves the player's marker along it. Show
 * reads the wave count from DEFEND_WAVE and places one marker per wave, so it must run before
 * changeMyPoint, which needs round and points. changeMyPoint converts a wave number to a height on
 * that track and switches finished markers to the win sprite. From the last wave on, it slides in
 * two warning panels. It then dispatches LastDefenseEvent once the left panel's tween duration has
 * passed.
 */
using UnityEngine;

/// <summary>
/// 防守模式UI
/// </summary>
public class DefenseModel : MonoBehaviour {
	
	private const float Line_Length = 400f;
	/// <summary>
	/// Height of the first wave marker; every marker and myPoint are offset by it.
	/// </summary>
	private const float Min_Length = 20f;

	public Transform myPoint;
	public Transform pointContainer;
	public TweenPosition MissionLeftTween;
	public TweenPosition MissionRightTween;
	public GameObject Defense_Point_Prefab;

	private int round;
	/// <summary>
	/// Number of markers already switched to the win sprite, which is also the index of the next
	/// one to switch.
	/// </summary>
	private int completeRound;
	private Transform[] points;

	public void Show() {
		Debug.LogError ("显示防守关信息");
		round = GameDataManager.getVali (G_DataType.DEFEND_WAVE);
		myPoint.localPosition = Vector3.one;
		completeRound = 0;
		points = new Transform[round];
		
		// Destroy is deferred until the end of the frame, so childCount stays fixed while this
		// loop removes the markers from an earlier Show.
		for (int i = 0; i < pointContainer.childCount; i++) {
			Destroy(pointContainer.GetChild(i).gameObject);
		}
		
		for (int i = 0; i < round; i++) {
			GameObject point = (GameObject)Instantiate(Defense_Point_Prefab, 
			                                         Vector3.one, 
			                                         Quaternion.identity);
			point.transform.parent = pointContainer;
			point.transform.localScale = Vector3.one;
			// Markers are spread evenly over 360 units, starting at 20. With 4 waves the step is
			// 120, giving y = 20, 140, 260 and 380. Max(round-1, 1) avoids dividing by zero when
			// there is a single wave.
			float y = (360f / Mathf.Max(round-1, 1) ) * i + Min_Length;
			point.transform.localPosition = new Vector3(0, y, 0);
			points[i] = point.transform;
		}
	}
	
	public void changeMyPoint(float number) {
		// This is the same formula as the markers, so with 4 waves number 2 lands on y = 260, the
		// third marker. Fractional numbers fall between markers.
		float y = 360f * (number / Mathf.Max(round -1, 1)) + Min_Length;
		myPoint.localPosition = new Vector3(0, y, 0);
		// At most one marker is switched per call, so if number jumps by more than one, the
		// markers catch up over later calls.
		if (number > completeRound) {
			points[completeRound].GetComponent<UISprite>().spriteName = "defend_win";
			completeRound ++;
		}
		// Every call with number at or past the last wave plays the warning again.
		if (number >= round - 1) { //最后一波
			showWarning();
		}
	}

	private void showWarning() {
		MissionLeftTween.transform.Find ("Label").GetComponent<UILabel>().text = "警告";
		MissionRightTween.transform.Find ("target").GetComponent<UILabel>().text = "一大波欧克瑟疯狂来袭……";
		MissionRightTween.transform.Find ("bg").GetComponent<UISprite>().spriteName = "";
		MissionLeftTween.gameObject.SetActive (true);
		MissionLeftTween.ResetToBeginning ();
		MissionLeftTween.PlayForward ();

		MissionRightTween.gameObject.SetActive (true);
		MissionRightTween.ResetToBeginning ();
		MissionRightTween.PlayForward ();
		// Invoke waits for the tween's duration only, not for any tween delay.
		Invoke ("sendEvent", MissionLeftTween.duration);
	}

	private void sendEvent() {
		// Restores the label text that showWarning replaced.
		MissionLeftTween.transform.Find ("Label").GetComponent<UILabel>().text = "任务目标";
		GameEventDispatcher.dispatcherEvent ("LastDefenseEvent", new LastDefenseEvent());
	}
}
