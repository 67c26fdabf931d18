/*
 * Kills the player outright unless the player is dead, invisible, hurt or skill-protected.
 */
using UnityEngine;

public class Trap05Trigger : MonoBehaviour {
	private void OnTriggerEnter() {
		if(Player.self.m_playerState == PlayerState.dead) {
			return;
		}
		if((ItemsFactory.factory.IsItemInvisible()) || (Player.self.modelControl.ShowHurtEffect()) || (Player.self.skillManager.CheckSkillProtected())) {
			return;
		}
		Player.self.Dead(true);
	}
}
