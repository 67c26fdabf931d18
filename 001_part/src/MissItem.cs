/*
 * Each frame, once GameConfig.IsMissPlayer reports this position as missed, counts one lost enemy
 * and hides the object so it is counted only once.
 */
using UnityEngine;

/// <summary>
/// 遗漏金币和道具.
/// </summary>
public class MissItem : MonoBehaviour 
{
	private void Update()
	{
		if (GameConfig.IsMissPlayer(transform.position))
		{
			Player.self.attribute.AddLostEnemy(1);
			gameObject.SetActive(false);
		}
	}
}
