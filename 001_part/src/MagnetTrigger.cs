/*
 * When the player's collider touches it, starts the magnet item for the inspector-set time and
 * hides itself even if the magnet was refused.
 */
using UnityEngine;

// 磁铁碰撞事件
public class MagnetTrigger : MonoBehaviour
{
	public float time = 0;
	// 与角色碰撞触发磁铁道具效果
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("playercollider"))
		{
			ItemsFactory.factory.UseItem(ItemType.ITEM_MAGNET, time);
			gameObject.SetActive(false);
		}
	}	
}
