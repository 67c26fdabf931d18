/*
 * Drives a trap whose arm rests frozen on the first frame of its fall clip until something enters
 * its trigger. It then falls and rolls, and its damaging collider is enabled only after the fall
 * clip's length has passed. Dead switches to the dead model and replays the dead clip from the
 * start.
 */
using UnityEngine;

public class ArmMachine : MonoBehaviour 
{
	public string fallName;
	public string rollName;
	public Animation armAni;
	public Animation armDeadAni;
	public GameObject relive;
	public GameObject deadMode;
	public GameObject normalCollider;
	
	private bool isActive;
	
	void OnEnable()
	{
		if(!relive.activeSelf)
		{
			relive.SetActive(true);
		}
		
		if(deadMode.activeSelf)
		{
			deadMode.SetActive(false);
		}
		
		if(normalCollider.activeSelf)
		{
			normalCollider.SetActive(false);
		}
		
		// Speed 0 and time 0 hold the fall pose on frame zero; OnTriggerEnter sets the speed back
		// to 1.
		armAni[fallName].speed = 0;
		armAni[fallName].time = 0;
		armAni.Play( fallName );
		
		isActive = false;
	}
	
	void OnDisable()
	{
		if(IsInvoking("OpenNormalAttack"))
		{
			CancelInvoke("OpenNormalAttack");
		}
	}
	
	public void Dead()
	{
		relive.SetActive(false);
		deadMode.SetActive(true);
		normalCollider.SetActive(false);
		
		if(armDeadAni.isPlaying)
		{
			armDeadAni.Stop();
		}
		armDeadAni.Play(armDeadAni.clip.name);
	}
	
	void OnTriggerEnter()
	{
		if(!isActive)
		{
			isActive = true;
			armAni[fallName].speed = 1;
			armAni.Play( fallName );
			armAni.PlayQueued( rollName );
			Invoke("OpenNormalAttack", armAni[fallName].length);
		}
	}
	
	void OpenNormalAttack()
	{
		normalCollider.SetActive(true);
	}
}
