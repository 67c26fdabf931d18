/*
 * Raises the enemy model by height and lets it fall back to its original local position, turning
 * on normalAttack when it lands. Reset puts the model at the top, hidden, with the attack off.
 * OnStart shows it and starts the fall, and Update advances it until it lands.
 */
using UnityEngine;
public class EnemyAppear : MonoBehaviour {

	public GameObject model;
	public GameObject normalAttack;

	public float height;
	public float startSpeed;
	public float gravity;

	private bool isAppearEnd = true;
	private Vector3 initPos;
	private float curTime;
	
	private void Awake() {
		initPos = model.transform.localPosition;
	}
	
	private void Update() {

		if (!CheckAppearEnd()) {

            curTime += Time.deltaTime;
            // Offset above the rest position after curTime; with height 10, startSpeed 0 and
            // gravity -20 it reaches 0 at one second, and the model lands on that frame.
            float deltaY = height + (startSpeed * curTime + gravity * Mathf.Pow(curTime, 2) / 2);

            // The fall only ends once this offset drops to zero or below, so startSpeed and
            // gravity have to carry the model down.
            if (deltaY > 0) {
                model.transform.localPosition = initPos + Vector3.up * deltaY;
            } else {
                model.transform.localPosition = initPos;
                isAppearEnd = true;
                normalAttack.SetActive(true);
            }
        }
	}
	
	/// <summary>
	/// Disabling ends any fall in progress and hides the model.
	/// </summary>
	private void OnDisable() {
		isAppearEnd = true;
		if (model.activeSelf) {
			model.SetActive(false);
		}
	}
	
	public void Reset() {
		curTime = 0;
		isAppearEnd = true;
		model.transform.localPosition = initPos + Vector3.up * height;
		normalAttack.SetActive(false);
		model.SetActive(false);
	}
	
	public void OnStart() {
		isAppearEnd = false;
		model.SetActive(true);
	}
	
	public bool CheckAppearEnd() {
		return isAppearEnd;
	}
}
