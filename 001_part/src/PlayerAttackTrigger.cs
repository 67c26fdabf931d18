/*
 * Reports whether a trigger overlap was seen since the last LateUpdate; physics callbacks set the
 * flag and LateUpdate clears it.
 */
using UnityEngine;

public class PlayerAttackTrigger : MonoBehaviour
{
	private bool isCollideWithEnemy;
	
	void OnTriggerEnter()
	{
		isCollideWithEnemy = true;
	}
	
	void OnTriggerStay()
	{
		isCollideWithEnemy = true;
	}
	
	void LateUpdate()
	{
		isCollideWithEnemy = false;
	}
	
	public bool IsCollideWithEnemy
	{
		get
		{
			return isCollideWithEnemy;
		}
	}
}
