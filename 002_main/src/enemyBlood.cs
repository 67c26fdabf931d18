/*
 * Shrinks an NGUI sprite's width toward curValue/MaxValue whenever curValue drops, and hides the
 * level label's parent at zero. Reset restores full width and sets a new maximum.
 */
using UnityEngine;

public class enemyBlood : MonoBehaviour {

	public UISprite blood;
	public float bloodReduceSpeed = 0.5f;//扣血速度
	public float MaxValue;
	public float curValue;
	bool startblood = true;
	/// <summary>
	/// Full width is captured on the first Reset, and later Resets restore it. Example: with a
	/// width of 200 and curValue 30 of 120, the bar tweens to 50.
	/// </summary>
	int reginalWidth;

	float preValue;
	public UILabel enemy_level;
	
	void Start () 
	{
	}
	void Update () {

		if(curValue < preValue)
		{
			if(curValue == 0)
			{
				((UILabel)enemy_level).transform.parent.gameObject.SetActive(false);

			}
			preValue = curValue;
			float v = (float)curValue/MaxValue;

			TweenWidth.Begin(blood.gameObject.GetComponent<UIWidget>(),bloodReduceSpeed,(int)(reginalWidth*v));
		}
	
	}
	public void setReduceSpeed(float speed)
	{
		this.bloodReduceSpeed = speed;
	}
	public void Reset(int Value,int blood_level)
	{
		if(startblood)
		{
			startblood = false;
			reginalWidth = blood.width;
		}else{
			blood.width = reginalWidth;
		}
		((UILabel)enemy_level).transform.parent.gameObject.SetActive(true);
		enemy_level.text = blood_level + "";

		preValue = MaxValue = Value;
		curValue = Value;
	}

	
}
