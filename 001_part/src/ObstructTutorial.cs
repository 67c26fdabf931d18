/*
 * Holds tutorial direction flags as a bit mask and produces a speed that falls linearly from the
 * player's speed to zero over totalTime. SetCurrentType starts the slowdown, and after that
 * GetSpeed should be called once per frame, since each call advances the clock by Time.deltaTime.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstructTutorial
{
	public const byte TYPE_LEFT = 1;

	public const byte TYPE_RIGHT = 2;

	public const byte TYPE_UP = 4;

	public const byte TYPE_DOWN = 8;

	private byte curType;

	public float totalTime;

	private bool isSlowDown;

	private float initSpeed;

	private float curTime;

	private float acceleration;

	public void Reset()
	{
		this.curType = 0;
		this.isSlowDown = false;
	}

	public bool IsCurrentType(byte type)
	{
		// Every type counts as current while the player is not protected.
		return !RoadManager.self.isPlayerProtect || ((int)this.curType & (int)type) > 0;
	}

	public void SetCurrentType(byte type)
	{
		this.curType = type;
		this.SetSlowDown();
	}

	public void AddCurrentType(byte type)
	{
		// Adds a direction without restarting the slowdown.
		this.curType |= type;
	}

	public void SetSlowDown()
	{
		this.isSlowDown = true;
		this.initSpeed = Player.self.m_moveSpeed * Player.self.playTime;
		this.curTime = 0f;
		// For example, a start speed of 10 with totalTime 2 gives -5 per second, so the speed is 5
		// after one second and 0 after two.
		this.acceleration = -this.initSpeed / this.totalTime;
	}

	public float GetSpeed()
	{
		if (this.curTime < this.totalTime)
		{
			this.curTime += Time.deltaTime;
			float num = this.initSpeed + this.acceleration * this.curTime;
			return (num >= 0f) ? num : 0f;
		}
		return 0f;
	}

	public bool CheckSlowDown()
	{
		return this.isSlowDown;
	}
}
