/*
 * Any collider entering costs the living player one HP.
 */
using UnityEngine;

public class HurtTrigger : MonoBehaviour
{
	void OnTriggerEnter()
	{
		//已死亡，不再需要重复检测触发器看看死没死
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		
		// Reaching zero HP kills the player, and HP already at 0 kills without a further hurt.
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
