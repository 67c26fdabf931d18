/*
 * In touch mode, a collider not tagged Attack or Skill lets the owning enemy's manager
 * jump-attack.
 */
using UnityEngine;

public class JumpAttackTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if (Player.self.isEnemyRoadTouchMode && collider.tag != "Attack" && collider.tag != "Skill")
        {
            EnemyManager manager = transform.parent.parent.GetComponent<Enemy>().manager;
            manager.isCanJumpAttack = true;
        }
    }
}
