/*
 * On any trigger entry, starts the player's big-star effect and returns this object's grandparent
 * to the pool.
 */
using UnityEngine;

public class RecycleTrigger : MonoBehaviour
{
	private void OnTriggerEnter()
	{
		Player.self.StartBigStarEffect();
		ObjectPool.self.addObject(base.transform.parent.parent.gameObject);
	}
}
