/*
 * Uses the protect item with argument 3 whenever any collider enters.
 */
using UnityEngine;

public class Item04Trigger : MonoBehaviour {
    void OnTriggerEnter()
    {
        ItemsFactory.factory.UseItem(ItemType.ITEM_PROTECT, 3);
    }
}
