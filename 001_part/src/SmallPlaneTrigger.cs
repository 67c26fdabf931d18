/*
 * Blows up the parent SmallPlane without sound when a SuperSkill-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class SmallPlaneTrigger : MonoBehaviour
{
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("SuperSkill"))
        {
            SmallPlane parent = transform.parent.GetComponent<SmallPlane>();
            parent.PlayDeadAsSuperSkill();
        }
    }
}
