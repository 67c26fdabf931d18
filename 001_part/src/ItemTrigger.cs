/*
 * Any trigger contact starts this object's itemType for 3 seconds and hides the object, whether or
 * not UseItem accepted the item.
 */
using GameUtil;
using UnityEngine;

// 道具碰撞事件
public class ItemTrigger : MonoBehaviour
{
	private AudioSource itemAudio;
	
	public ItemType itemType;
	
	private void Awake()
	{
	}

	private void OnTriggerEnter()
	{
		ItemsFactory.factory.UseItem(itemType, 3);
		gameObject.SetActive(false);
		print(transform.name);
	}
}
