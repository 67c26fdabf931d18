/*
 * Calls the super skill death of the parent ForestBossStone when a SuperSkill-tagged collider
 * enters this trigger.
 */
using UnityEngine;

public class SmallStoneTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("SuperSkill"))
        {
            ForestBossStone stone = transform.parent.GetComponent<ForestBossStone>();
            stone.PlayDeadAsSuperSkill();
        }
    }
}
