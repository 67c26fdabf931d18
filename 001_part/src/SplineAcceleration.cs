/*
 * Copies its acceleration and jump settings to the player when a trigger is entered.
 */
using UnityEngine;

public class SplineAcceleration : MonoBehaviour {
	
	public float acceleration;
	public bool canJump;
	
	public void OnTriggerEnter()
	{
		Player.self.naviAcceleration=acceleration;	
		Player.self.naviCanJump=canJump;
	}
	
}
