/*
 * Forwards skill hits to the ProtectedBoss two parents up when it reports state 3: a Skill hit
 * applies once per cast by clearing isProtectedBoss, while each SuperSkill entry applies.
 */
using UnityEngine;

public class ProtectedBossTrigger : MonoBehaviour {
	void OnTriggerEnter(Collider collider) {
		if(collider.CompareTag("Skill")) {
			if(Player.self.skillManager.playSkill && Player.self.skillManager.isProtectedBoss) {
				Player.self.skillManager.isProtectedBoss = false;
				ProtectedBoss protectedBoss = transform.parent.parent.GetComponent<ProtectedBoss>();
				if(protectedBoss.CheckState(3)) {
					protectedBoss.OnSkillHurt();
				}
			}
		} else if(collider.CompareTag("SuperSkill")) {
			ProtectedBoss protectedBoss = transform.parent.parent.GetComponent<ProtectedBoss>();
			if(protectedBoss.CheckState(3)) {
                protectedBoss.OnSkillHurt();
			}
		}
	}
}
