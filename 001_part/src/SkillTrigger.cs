/*
 * When an attack object touches a collider named heroCollider, kills the EnemyBase found two
 * parents above that collider, unless that enemy is already dead.
 */
using UnityEngine;

public class SkillTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Equals("heroCollider"))
        {
            EnemyBase parent = collider.transform.parent.parent.GetComponent<EnemyBase>();

            if (!parent.CheckEnemyDead())
            {
                // A pet attack is spent on its first hit by hiding its parent object, while a
                // bullet does nothing when CheckRunStand is true.
                if (transform.CompareTag("skill_pet_attack"))
                {
                    transform.parent.gameObject.SetActive(false);
                }
                else if (transform.CompareTag("bullet") && parent.CheckRunStand())
                {
                    return;
                }

                GameConfig.AddKillEnemyCount(parent);
                GameConfig.KillOneEnemy(parent);
            }
        }
    }
}
