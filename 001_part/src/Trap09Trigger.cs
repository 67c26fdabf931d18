/*
 * Kills the player unless the player is dead, invisible, hurt, ducking or skill-protected.
 */
using UnityEngine;

public class Trap09Trigger : MonoBehaviour {
	private void OnTriggerEnter() {
		if(Player.self.m_playerState == PlayerState.dead) {
			return;
		}
		if((ItemsFactory.factory.IsItemInvisible()) || (Player.self.modelControl.ShowHurtEffect()) || (Player.self.downLastTime > 0) || (Player.self.skillManager.CheckSkillProtected())) {
			return;
		}
		Player.self.Dead(true);
	}
}
