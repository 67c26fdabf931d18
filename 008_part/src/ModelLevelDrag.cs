/*
 * Eases changeObj's local position toward a target each frame. Vertical drag deltas move the
 * target, and once the object passes y 0 or -maxHight, the target is clamped to that bound.
 */
using UnityEngine;

public class ModelLevelDrag : MonoBehaviour {

	public float dragSpeed;

	public float moveSpeed;

	public float maxHight;

	public Transform changeObj;

	Vector3 targetPos=Vector3.zero;

	void OnEnable(){
		targetPos=Vector3.zero;
	}

	void Update () {
        changeObj.localPosition+=(targetPos-changeObj.localPosition)*moveSpeed*Time.deltaTime;
        if (changeObj.localPosition.y > 0)
        {
			targetPos.y=0;
        }
        else if (changeObj.localPosition.y < -maxHight)
        {
			targetPos.y=-maxHight;
        }
	}
	void OnDrag(Vector2 alt){
		targetPos.y+=alt.y*dragSpeed;
	}
}
