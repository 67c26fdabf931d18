/*
 * Trigger handler that takes no action when a collider enters.
 */
using UnityEngine;

public class AttackTutorialTrigger : MonoBehaviour 
{
    void OnTriggerEnter()
    {
    }
}
