/*
 * Gives a speed boost (max speed multiple, acceleration, duration) to the player or to the chasing
 * star when either enters the zone. Any exit unlocks the player's road.
 */
using UnityEngine;

public class AccelerateZoneTrigger : MonoBehaviour
{
	public float maxSpeedMutiple;
	public float accelerate;
	public float duration;

	void OnTriggerEnter(Collider collider)
	{
		//角色
		if(collider.CompareTag("playercollider"))
		{
			// The player gets no boost while jumping, shape-changed or rushing on wings.
			if(Player.self.doingJump || ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_SHAPECHANGED) || Player.self.wingControl.CheckWingType(WingType.WING_RUSH))
				return;
			Player.self.playerAccelerate.SetAttribute(maxSpeedMutiple, accelerate, duration);
		}
		//追踪星
		if(collider.CompareTag("chast"))
		{
			if (Player.self.chase.doingJump)
				return;
			Player.self.chase.chaseAccelerate.SetAttribute(maxSpeedMutiple, accelerate, duration);
		}
	}

	void OnTriggerExit()
	{
		// Clears the road lock that the shape change in SkillInfo sets.
		Player.self.isRoadLocked = false;
	}
}
