/*
 * Kills the parent SmallEnemy through its super skill death when a SuperSkill-tagged collider
 * enters.
 */
using UnityEngine;

public class SmallEnemyTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SuperSkill"))
        {
            SmallEnemy parent = transform.parent.GetComponent<SmallEnemy>();
            parent.PlayDeadAsSuperSkill();
        }
    }
}
