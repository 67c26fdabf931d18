/*
 * Kills the living player on entry unless acceleration time remains or a jump is under way.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour
{
	
	void OnTriggerEnter()
	{
		//已死亡，不再需要重复检测触发器看看死没死
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		
		if(Player.self.accelerationLastTime > 0 || Player.self.doingJump)
		{
			return;
		}
		Player.self.Dead(true);
	}
}
