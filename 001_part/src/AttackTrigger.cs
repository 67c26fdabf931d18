/*
 * On trigger entry, turns the enemy two levels up toward a point ahead of the player and plays its
 * attack animation. It skips this if the player is invisible, the enemy is dead, or the enemy is
 * in a fly or hurt state.
 */
using UnityEngine;

public class AttackTrigger : MonoBehaviour
{
	void OnTriggerEnter()
	{
        if (!Player.self.skillManager.CheckInvisible())
        {
            EnemyManager manager = transform.parent.parent.GetComponent<Enemy>().manager;
            if (!manager.CheckDead())
            {
                if (!manager.IsFlyHurt && !manager.isFlyNormal && !manager.isNormalHurt)
                {
                    float dis = 50;       //保持方向不变
                    // Aiming 50 units ahead of the player keeps the enemy's facing in line with
                    // the player's heading.
                    manager.enemy.transform.forward = (Player.self.transform.position + Player.self.transform.forward * dis - manager.enemy.transform.position).normalized;
                    manager.PlayAnimation(manager.enemy.attackName);
                }
            }
        }
	}
}
