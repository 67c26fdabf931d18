/*
 * On any trigger entry, uses the protect item with argument 3, then deactivates itself.
 */
using UnityEngine;

public class InvincibleTrigger : MonoBehaviour {

	void Awake () {
	
	}
	
	void OnTriggerEnter () 
	{
        ItemsFactory.factory.UseItem(ItemType.ITEM_PROTECT, 3);
        gameObject.SetActive(false);
	}
}
