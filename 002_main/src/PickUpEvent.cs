/*
 * Event for a picked-up timed item. type holds one of the TYPE_ constants, 1 to 4, and id holds
 * the item's id.
 */
using UnityEngine;

public class PickUpEvent : GameEvent {
	public const string EVT_TAG = "PickUpEvent";	
	
	public const int TYPE_WEAPON = 1 ; //限时物品类型-武器
	public const int TYPE_SKILL = 2 ; //限时物品类型-技能
	public const int TYPE_PET = 3 ; //限时物品类型-宠物

	public const int TYPE_KILL = 4 ; //限时物品类型-杀伤类的，比如「闪屏」一类物品，这类物品需要通知怪物
	
	public int type ; //类型
	public int id ; //物品ID

	public PickUpEvent(int type, int id):base(EVT_TAG)
	{
		this.type = type;
		this.id = id;
	}
}
