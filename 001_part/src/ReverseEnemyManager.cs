/*
 * Turns on one of two behaviours when this object is enabled, chosen by isReverseEnemy, and turns
 * off whichever of them is on when it is disabled.
 */
using UnityEngine;

public class ReverseEnemyManager : MonoBehaviour {

	public ReverseEnemy reverseEnemy;
	public ReverseEnemyDrop reverseEnemyDrop;

	public bool isReverseEnemy;

	void OnEnable () {
		if(isReverseEnemy)
		{
			reverseEnemy.enabled = true;
		}
		else
		{
			reverseEnemyDrop.enabled = true;
		}
	}
	
	void OnDisable()
	{
		if(reverseEnemy.enabled)
		{
			reverseEnemy.enabled = false;
		}
		
		if(reverseEnemyDrop.enabled)
		{
			reverseEnemyDrop.enabled = false;
		}
	}
}
