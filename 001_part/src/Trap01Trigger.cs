/*
 * Kills the player on contact unless the player is already dead, invisible, showing hurt or
 * skill-protected. A high trap spares a player while downLastTime > 0, and a low trap spares a
 * jumping one. OnDisable clears isHigh, so a pooled trap comes back low.
 */
using UnityEngine;

public class Trap01Trigger : MonoBehaviour {
	public bool isHigh;
	private void OnTriggerEnter() {
		if(Player.self.m_playerState == PlayerState.dead)
		{
			return;
		}
		if((ItemsFactory.factory.IsItemInvisible()) || (Player.self.modelControl.ShowHurtEffect()) || (Player.self.skillManager.CheckSkillProtected())) {
			return;
		}
		if(isHigh && Player.self.downLastTime > 0) {
			return;
		}
		if(isHigh == false && Player.self.doingJump) {
			return;
		}
		Player.self.Dead(true);
	}
	void OnDisable() {
		isHigh = false;
	}
	public void SetHigh(bool flag) {
		isHigh = flag;
	}
}
