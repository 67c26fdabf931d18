/*
 * Sends hits from skill or player colliders to the spring boss if one exists, otherwise to the
 * school bus boss QTE. A SuperSkill collider reaches only the QTE, through OnMustSkillHurt.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour
{
	void OnTriggerEnter( Collider collider )
	{
		if (collider.CompareTag("Skill") || collider.CompareTag("playercollider")) {
            // The spring boss takes priority over the bus QTE.
            if (Player.self.springBoss != null)
            {
                Player.self.springBoss.OnSkillHurt();
            }
            else if(Player.self.schoolBus!=null&&
                Player.self.schoolBus.GetBossQTE()!=null)
            {
                Player.self.schoolBus.GetBossQTE().OnSkillHurt();
            }
        }
        else if (collider.CompareTag("SuperSkill"))
        {
            if (Player.self.schoolBus != null &&
                Player.self.schoolBus.GetBossQTE() != null)
            {
                
                    Player.self.schoolBus.GetBossQTE().OnMustSkillHurt();
                
            }
        }
	}
}
