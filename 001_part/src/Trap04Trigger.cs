/*
 * Takes 1 HP unless the player is dead, invisible, hurt or skill-protected, then kills the player
 * if CurHp reads 0.
 */
using UnityEngine;

public class Trap04Trigger : MonoBehaviour {
	private void OnTriggerEnter() {
		if(Player.self.m_playerState == PlayerState.dead) {
			return;
		}
		if((ItemsFactory.factory.IsItemInvisible()) || (Player.self.modelControl.ShowHurtEffect()) || (Player.self.skillManager.CheckSkillProtected())) {
			return;
		}
		if(Player.self.attribute.CurHp > 0) {
			Player.self.OnHurt(1);
		}
		if(Player.self.attribute.CurHp == 0) {
			Player.self.Dead(true);
		}
	}
}
