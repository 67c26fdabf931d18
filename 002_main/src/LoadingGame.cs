/*
 * Shows a loading screen: after a two-second wait it loads scene 1 asynchronously. Each frame it
 * mirrors the load progress into a fill bar, a percent label and a marker's position. Step logs
 * are sent on entering and around the load, and the object destroys itself when loading completes.
 */
using UnityEngine;
using System.Collections;

public class LoadingGame : MonoBehaviour {

	public UISprite spProgress;

	public UILabel labProgress;

	public Transform tran;

	private float width;

	private AsyncOperation asyn;

	/// <summary>
	/// This is the marker X threshold that switches between the two Y heights in v1 and v2.
	/// </summary>
	private float divider = -50f;

	private Vector3 v1 = new Vector3(0, -530, 0);

	private Vector3 v2 = new Vector3(0, -545, 0);

	void Awake(){
		DevieceLogManager.instance.SendEnterGameStep ();
		StepLoggerManager.Instance.SendStep(2);
	}

	// Use this for initialization
	void Start () {
		spProgress.fillAmount = 0;
		width = spProgress.width;
		// Both offsets start from the marker's initial X, so progress only adds a rightward shift.
		v1.x = v2.x = tran.localPosition.x;
		StartCoroutine(LoadGame ());
	}

	IEnumerator LoadGame(){
		DevieceLogManager.instance.SendLoadingStart ();
		yield return new WaitForSeconds (2f);
		asyn = Application.LoadLevelAsync (1);
		DevieceLogManager.instance.SendLoadingFinish ();
		StepLoggerManager.Instance.SendStep(3);
		yield return asyn;
		// This runs only after the scene load finishes.
		Destroy (gameObject);
	}
	IEnumerator WaitForSen(){
		yield return new WaitForSeconds (2f);
		LoadGame ();
	}
	void Update(){
		if (asyn != null) {
			spProgress.fillAmount = asyn.progress;
			// Formats as a percent with no decimals, for example 0.9 shows as 90%.
			labProgress.text = string.Format ("{0:p0}", spProgress.fillAmount);
			if (tran.localPosition.x >= divider) {
				// For example, with a width of 600 and 0.5 progress the marker sits 300 right of
				// its start. Its Y drops to -545 once its X reaches -50.
				tran.localPosition = v2 + Vector3.right * width * spProgress.fillAmount;
			} else {
				tran.localPosition = v1 + Vector3.right * width * spProgress.fillAmount;
			}
		}
	}
}
