/*
 * Trigger entry here has no effect.
 */
using UnityEngine;

public class BossMoveTrigger : MonoBehaviour
{
    void OnTriggerEnter()
    {
    }
}
