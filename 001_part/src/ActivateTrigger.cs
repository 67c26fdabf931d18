/*
 * Responds to trigger entry through the manager of the Enemy two levels above this object. A
 * bomb-tagged enemy only starts its appear sequence. A living enemy in action mode shows its
 * relive object, plays its action animation and reveals its blood. A living run-type enemy that is
 * not in action mode is simply activated.
 */
using UnityEngine;

public class ActivateTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        EnemyManager manager = transform.parent.parent.GetComponent<Enemy>().manager;
        if (transform.parent.parent.CompareTag("bomb"))
        {
            manager.enemy.enemyAppear.OnStart();
        }
        else
        {
            if (!manager.CheckDead())
            {
                if (manager.curActionMode)
                {
                    // An active relive object means the action has already started, so entering
                    // the trigger again does not replay it.
                    if (!manager.enemy.relive.activeSelf)
                    {
                        manager.enemy.relive.SetActive(true);
                        manager.PlayAnimation(manager.enemy.actionName);
                        manager.isPlayAction = true;
                        if (manager.enemy.blood != null)
                        {
                            if (!manager.enemy.blood.gameObject.activeSelf)
                            {
                                manager.enemy.blood.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    if (manager.enemyType == EnemyManager.EnemyType.TYPE_RUN)
                    {
                        manager.SetEnemyIsActive();
                    }
                }
            }
        }
    }
}
