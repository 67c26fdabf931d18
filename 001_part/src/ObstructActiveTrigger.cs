using UnityEngine;

/// <summary>
/// Holds the clip paused at its first frame on enable, and plays it at normal speed on the first
/// entry only.
/// </summary>
public class ObstructActiveTrigger : MonoBehaviour
{
	public Animation ani;
	
	bool isActive;
	
	void OnTriggerEnter()
	{
		if(!isActive)
		{
			isActive = true;
			
			ani[ani.clip.name].speed = 1;
			ani.Play(ani.clip.name);
		}
	}
	
	void OnEnable()
	{
		// Speed 0 with Play keeps the clip sampled at time 0.
		ani[ani.clip.name].speed = 0;
		ani[ani.clip.name].time = 0;
		ani.Play(ani.clip.name);
		isActive = false;
	}
}
