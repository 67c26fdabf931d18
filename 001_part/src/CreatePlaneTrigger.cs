/*
 * Spawns one pooled BigPlane above this trigger the first time the player collider enters it,
 * passing on this trigger's bomb ranges and rotation.
 */
using UnityEngine;

public class CreatePlaneTrigger : MonoBehaviour {

	public BombRange[] bombRange;
	/// <summary>
	/// Set on the first player entry so later entries spawn nothing; OnEnable clears it so a reused
	/// trigger fires again.
	/// </summary>
	private bool isCreated;

	void OnTriggerEnter (Collider collider) {

        if (!isCreated && collider.CompareTag("playercollider")) {

            isCreated = true;

            GameObject plane = ObjectPool.self.getObject("BigPlane");
            BigPlane bigplane = plane.GetComponent<BigPlane>();
            bigplane.SetBombRange(bombRange);
            plane.transform.position = transform.position + Vector3.up * bigplane.height;
            plane.transform.rotation = transform.rotation;
            plane.SetActive(true);
        }

	}
	
	void OnEnable() {
		isCreated = false;
	}
}
