/*
 * When something enters this trigger, sends Active to the parent object.
 */
using UnityEngine;

public class IdleTrigger : MonoBehaviour
{

    public Transform standPoint;

    void Start()
    {
    
    }

    void OnTriggerEnter()
    {
        transform.parent.SendMessage("Active");
    }
}
