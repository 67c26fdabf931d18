/*
 * Obstacle hitbox. A collider accepted by GameConfig.CheckObstructFly knocks the obstacle flying
 * once. A player collider then takes one hit, unless the player is ducking down.
 */
using UnityEngine;

public class SlideTrigger : MonoBehaviour
{
	
	public bool hurtArmor;
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.name.Equals("Player"))
			return;
		//已死亡，不再需要重复检测触发器看看死没死
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		
		if(GameConfig.CheckObstructFly(collider))
		{
			ObstructManager obstructManager = gameObject.GetComponent<ObstructManager>();
			if(obstructManager != null)
			{
				if(!obstructManager.CheckStartFly())
				{
					obstructManager.OnStart();
					
					if(collider.CompareTag("skill_pet_attack")){
						collider.transform.parent.gameObject.SetActive(false);
					}
				}
			}
		}
		
		// This sits after the launch, so the obstacle still flies while downLastTime is positive.
		// Shape changes set downLastTime to -1.
		if(Player.self.downLastTime > 0)
			return;
		
		if(collider.CompareTag("playercollider"))
		{
					// A hit drops HP by one, and reaching zero kills the player.
					if(Player.self.attribute.CurHp>0)
					{
						Player.self.OnHurt(1);
					}
					if(Player.self.attribute.CurHp == 0)
					{
						//死亡
						Player.self.Dead(true);
					}
				
		}
	}
	
}
