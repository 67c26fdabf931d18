/*
 * Same health-bar logic, but for a 3D object: the bar's x scale tweens to curValue/MaxValue, and
 * the TextMesh level label is optional.
 */
using UnityEngine;

public class enemyBloodPlane : MonoBehaviour {

	public GameObject blood;
	public float bloodReduceSpeed = 0.5f;//扣血速度
	public float MaxValue;
	public float curValue;
	bool startblood = true;
	float preValue;
	public TextMesh enemy_level;
	void Start () 
	{

	}
	void Update () {
		if(curValue < preValue)
		{
			if(curValue == 0 && enemy_level != null)
			{
				((TextMesh)enemy_level).transform.parent.gameObject.SetActive(false);
			}
			preValue = curValue;
			float v = curValue/MaxValue;
			TweenScale.Begin(blood.gameObject,bloodReduceSpeed,new Vector3(v,1,1));
		}
	}
	public void setReduceSpeed(float speed)
	{
		bloodReduceSpeed = speed;
	}
	public void SetReduceBlood(int value)
	{
		// Update compares this with the previous value on its next frame, and only a drop starts a
		// tween.
		curValue = value;
	}
	public void Reset(int Value,int blood_level)
	{
		// Removes the scale tween left over from the previous enemy before the bar is set back to
		// full scale.
		Object.Destroy(blood.GetComponent<TweenScale>());
		if(startblood)
		{
			startblood = false;
		}else{
			blood.transform.localScale = Vector3.one;
		}
		// A zero-duration tween puts the bar at scale one immediately.
		TweenScale.Begin(blood.gameObject,0,Vector3.one);
		if(enemy_level != null)
		{
			((TextMesh)enemy_level).transform.parent.gameObject.SetActive(true);
			enemy_level.text = blood_level + "";
		}
		preValue = MaxValue = Value;
		curValue = Value;
	}
}
