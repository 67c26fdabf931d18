/*
 * Empty trigger handler; the collider passed in is ignored.
 */
using UnityEngine;


public class ReverseBossTrigger : MonoBehaviour
{

    void OnTriggerEnter(Collider collider)
    {
    }
}
