/*
 * Pet-driven shape change. It always moves the camera and sets the speed. When the item is
 * accepted it transforms the player with extra effects, a sound and a queued stay animation, and
 * leaves the road unlocked.
 */
using UnityEngine;
using System;
[Serializable]
public class SkillPetChange
{
	public float shift;
	public float height;
	public float distance;
	public float duration;
	public float playerSpeed;
	public float multiple = 4.0f;
	public float playerHeight;
	public Vector3 lookPointLocalPosition= new Vector3(9,22,-8);
	public void OnStart(float duration)	
	{
		this.duration = duration;
		//设置sommoth
		smoothfollow.self.targetShift = shift;
		smoothfollow.self.targetHeight = height;
		smoothfollow.self.targetDistance = distance;
		// The transformation runs only when UseItem succeeds for this duration.
		if (ItemsFactory.factory.UseItem(ItemType.ITEM_SHAPECHANGED, duration))
			StartChangeEffect();
		if (Player.self.stopRunInBossLevel)//在Boss关中不是可控角色时，speed=0
			Player.self.playerSpeed = 0;
		else
			Player.self.playerSpeed = playerSpeed;
	}
	
	void StartChangeEffect()
	{
		//效果
		Player.self.modelControl.transform.localPosition += Player.self.transform.up * playerHeight;
		Player.self.modelControl.transform.localScale = Vector3.one * multiple;//角色
		Player.self.bossTarget.transform.localScale = Vector3.one * multiple;//靶
		// Clears the down, attack and jump states so none carry into the changed form.
		Player.self.downLastTime = -1;
		Player.self.doingAttack = false;
		Player.self.doingJump = false;
		ScreenShake.self.StartUpDownEffect();
		// Turns on the colour and transformation effects and swaps the player collider for the
		// boss target.
		Player.self.changeEffect.SetActive(true);//染色效果
		Player.self.supermanEffect.SetActive(true);//变身特效
		Player.self.playerCollider.SetActive(false);//角色碰撞cube
		Player.self.bossTarget.SetActive(true);//打击靶
		// Road 1 is set before AdjustPosition, and unlike SkillInfo the road is left unlocked.
		Player.self.roadIndex = 1;
		Player.self.AdjustPosition();
		Player.self.isRoadLocked = false;
		Player.self.m_headTransform.localPosition = lookPointLocalPosition;
		Player.self.modelControl.ChangeSound();
		// The change animation plays first, and the stay animation is queued behind it.
		Player.self.modelControl.PlayChange();
		Player.self.modelControl.ani.PlayQueued(Player.self.modelControl.changeStayName);
		// The wings queue the same stay animation only when they exist and CheckWingAnimation
		// accepts the name.
		if(Player.self.modelControl.wingAni != null && Player.self.modelControl.CheckWingAnimation(Player.self.modelControl.changeStayName))
		{
			Player.self.modelControl.wingAni.PlayQueued(Player.self.modelControl.changeStayName);
		}
	}
}
