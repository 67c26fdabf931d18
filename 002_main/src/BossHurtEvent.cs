/*
 * Names the boss-hurt event by passing its constant tag to the GameEvent base constructor.
 */
using UnityEngine;

/// <summary>
/// Boss受击
/// </summary>
public class BossHurtEvent : GameEvent
{
	public const string _TAG = "BossHurtEvent";
	public BossHurtEvent()
		:base(_TAG)
	{

	}
}
