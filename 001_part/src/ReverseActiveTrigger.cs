/*
 * Empty trigger handler; entering this trigger does nothing.
 */
using UnityEngine;

public class ReverseActiveTrigger : MonoBehaviour
{
    void OnTriggerEnter()
    {
    }

}
