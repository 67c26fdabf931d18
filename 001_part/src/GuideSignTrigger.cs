/*
 * On player-collider contact, guides the player to road 2 for a positive x scale, else to road 0.
 */
using UnityEngine;

/// <summary>
/// 触发入场的界面碰撞盒
/// </summary>
public class GuideSignTrigger : MonoBehaviour 
{
	public float speed;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("playercollider")){
			int roadIndex = transform.localScale.x > 0 ? 2 : 0;
			Player.self.guideSign.OnStart(roadIndex, transform.right, speed);
		}
	}
}
