/*
 * Runs a timed speed boost in three phases. The multiplier rises along a constant-acceleration
 * curve, holds for a set duration, then falls along the same curve and resets. SetAttribute starts
 * a boost, Logic must be called every frame to advance it, and Reset ends it; all of them write to
 * Player.self.
 */
using UnityEngine;

public class PlayerAccelerate
{
	public enum AccelerateType
	{
		Type_Up,
		Type_Still,
		Type_Down
	};
	
	private AccelerateType 	accelerateType;
	private bool			    showEffect;
	private float				duration;
	private float 			    maxMutiple;
	private float 			    accelerate;
	private float 			    playerMutiple;
	
	private float				curTime;
	
	/// <summary>
	/// Gap between the starting multiple and maxMutiple that the curve climbs or falls through; it
	/// is recomputed when the down phase begins.
	/// </summary>
	private float             deltaMutiple;
	
	
	public void Logic()
	{
		if (showEffect)
		{
			switch(accelerateType)
			{
			case AccelerateType.Type_Up:
				ApplyAccelerateUp();
				break;
			case AccelerateType.Type_Still:
				ApplyAccelerateStill();
				break;
			case AccelerateType.Type_Down:
				ApplyAccelerateDown();
				break;
			}
		}
	}
	
	private void ApplyAccelerateUp()
	{
		curTime += Time.deltaTime;
        // The curve is a·t²/2. With accelerate 2 and deltaMutiple 1, delta reaches 1 at t = 1 s,
        // where it is clamped and the hold phase begins with curTime cleared.
        float delta = accelerate * Mathf.Pow(curTime, 2) / 2;
        if (delta >= deltaMutiple)
        {
            delta			        = deltaMutiple;
            accelerateType	        = AccelerateType.Type_Still;
            curTime                 = 0;
        }
		Player.self.speedMultiple   = playerMutiple + delta;
	}
	
	private void ApplyAccelerateStill()
	{
		// The hold phase does not write the speed multiple, so it stays at the clamped peak from
		// the up phase until duration elapses.
		if (curTime < duration)
        {
			curTime += Time.deltaTime;
        }
        else
        {
            accelerateType	            = AccelerateType.Type_Down;
            curTime                     = 0;
			deltaMutiple				= maxMutiple - playerMutiple;
        }
	}
	
	private void ApplyAccelerateDown()
	{
		curTime += Time.deltaTime;
		float delta = deltaMutiple - accelerate * Mathf.Pow(curTime, 2) / 2;
        if (delta <= 0)
        {
            delta                       = 0;
        }
		Player.self.speedMultiple   = playerMutiple + delta;
        // Exact zero only comes from the clamp above, so Reset runs on the frame the curve crosses
        // zero and sets speedMultiple back to 1.
        if (delta == 0)
        {
            Reset();
        }
	}
	
	public void SetAttribute(float maxMutiple, float accelerate, float duration)
	{
		// Calls made while a boost is active are ignored, and the running boost keeps its
		// parameters.
		if (!showEffect)
		{
			this.maxMutiple			= maxMutiple;
			this.accelerate			= accelerate;
			this.duration			= duration;
			showEffect 				= true;
			accelerateType			= AccelerateType.Type_Up;
			curTime					= 0;
			playerMutiple			= Player.self.playTime;
			deltaMutiple			= maxMutiple - playerMutiple;
			Player.self.isRoadLocked	= true;
			Player.self.accelerateEffect.SetActive(true);
		}
	}
	
    public void Reset()
    {
		showEffect = false;
		Player.self.speedMultiple 	= 1;
		Player.self.isRoadLocked	= false;
		Player.self.accelerateEffect.SetActive(false);
    }
	
	public bool CheckEffect()
	{
		return showEffect;
	}
}
