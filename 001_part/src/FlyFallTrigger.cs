/*
 * When the object named Player enters, the live enemy two parents up is flagged to stop flying or
 * to stop attacking, depending on its isFlyNormal.
 */
using UnityEngine;

public class FlyFallTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Equals("Player"))
        {
            EnemyManager manager = transform.parent.parent.GetComponent<Enemy>().manager;
            if (!manager.CheckDead())
            {
                if (!manager.isFlyNormal)
                {
                    manager.isFlyNormalNotFly = true;
                }
                else
                {
                    manager.isFlyNormalNotAttack = true;
                }
            }
        }
    }
}
