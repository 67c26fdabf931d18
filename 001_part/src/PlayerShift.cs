/*
 * Produces per-frame sideways movement for a lane change. StartShift sets a distance and a time,
 * and Update advances an easing curve and leaves this frame's step in deltaDistance.
 * SetReverseShift sends the player back toward where the shift began. Separately, RandomRunLogic,
 * called every frame, swaps the run clip for a random clip from randomRunName after a random 5 to
 * 10 seconds of unbroken running.
 */
using System;
using UnityEngine;

public class PlayerShift
{
	private float 	totalTime;
	private float	totalDistance;
	private float   preDistance;
	/// <summary>
	/// Change in curve position since the previous Update, which is the amount to move this frame.
	/// </summary>
	public float 	deltaDistance;
	public float	curDistance;
	
	private float	curAnimationTime;
	private float	totalAnimationTime;
	public bool		showAnimation;
	
	private float    delay;

	private int	    preRoadIndex;
    private Vector3  initPlayerPos;
    private bool     isReverse;
	
	public bool			showRandomAction;
	private float			curActionTime;
	private float			totalActionTime;
	private float			curSpaceTime;
	private float			totalSpaceTime;
	
	public PlayerShift(float totalTime)
	{
		this.totalTime = totalTime;
		Reset();
	}
	
	public void Reset()
	{
		preDistance			= 0;
		curDistance			= 0;
		curAnimationTime	= 0;
        isReverse           = false;

        ResetActionTime();
	}
	
	public void StartShift(float totalDistance, float totalAnimationTime, int preRoadIndex, float delay = 0)
	{
		this.totalDistance		= totalDistance;
		this.totalAnimationTime	= totalAnimationTime;
        // Overwrites the time passed to the constructor, so the curve runs for the animation time
        // given here.
        this.totalTime          = totalAnimationTime;
		showAnimation			= true;
        this.preRoadIndex       = preRoadIndex;
        this.delay              = delay;
        this.initPlayerPos      = Player.self.transform.position;
	}
	
	public void Update()
	{
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }else
        {
            AnimationLogic();
            // The curve is s(t) = (2D/T)t − (D/T²)t². It starts at full speed, slows evenly and
            // reaches D with zero speed at t = T. With D = 2 and T = 0.5, the initial speed is 8,
            // the acceleration is −16, and at t = 0.25 the position is 2 − 0.5 = 1.5.
            float delta = GetInitSpeed(totalDistance, totalTime) * curAnimationTime + GetAccelerate(totalDistance, totalTime) * Mathf.Pow(curAnimationTime, 2) / 2;

            // Once time is used up, the position is pinned to totalDistance, so frame-time
            // overshoot past T cannot pull the curve back. Later Updates then give a deltaDistance
            // of 0.
            if (!showAnimation)
            {
                delta = totalDistance;
            }
            deltaDistance = delta - preDistance;
            preDistance = delta;

        }
	}
	
	private void AnimationLogic()
	{
		if (curAnimationTime < totalTime)
        {
			curAnimationTime += Time.deltaTime;
        }
		
		if (curAnimationTime >= totalTime)
        {
            showAnimation = false;
        }
	}

    public void SetReverseShift()
    {
        if (showAnimation && !isReverse)
        {
            // Takes effect at most once per shift and only while the shift is still animating;
            // isReverse stays set until Reset.
            Player.self.roadIndex       = preRoadIndex;

            // The dot product with the normalized offset gives the cosine between the player's
            // right and the way back to the start. dis·dir is therefore the signed sideways
            // distance back, negative when the start lies to the player's left.
            float dir                   = Vector3.Dot(Player.self.transform.right, (initPlayerPos - Player.self.transform.position).normalized);
            float dis                   = Vector3.Distance(initPlayerPos, Player.self.transform.position);
            totalDistance               = dis * dir;
            Player.self.naviShift       -= totalDistance + preDistance;
            // The return trip takes as long as the time already spent. The curve restarts from
            // zero with preDistance cleared, so the next deltaDistance is measured from the
            // reversal point.
            totalTime                   = curAnimationTime;
            curAnimationTime            = 0;
			preDistance					= 0;
            isReverse                   = true;
        }
    }
	
	private float GetInitSpeed(float totalDistance, float totalTime)
	{
		return 2 * totalDistance / totalTime;
	}
	
	private float GetAccelerate(float totalDistance, float totalTime)
	{
		return -2 * totalDistance / Mathf.Pow((totalTime), 2);
	}
	
	private void ResetActionTime()
	{
		curSpaceTime		= 0;
		totalSpaceTime		= UnityEngine.Random.Range(5.0f,10.0f);
	}
	
	public void RandomRunLogic()
	{
		ModelControl modelControl	= Player.self.modelControl;
		
		if (curSpaceTime < totalSpaceTime)
		{
			// The wait only builds up while the current weapon's run clip is playing; any other
			// clip restarts it from 0.
			if (!modelControl.ani.IsPlaying(modelControl.runName[modelControl.GetWeaponId()]))
            {
                curSpaceTime = 0;
            }else
			{
				curSpaceTime += Time.deltaTime;
			}
		}else
		{
			if (modelControl.ani.IsPlaying(modelControl.runName[modelControl.GetWeaponId()]))
			{
				showRandomAction		= true;
				curActionTime			= 0;
                if (modelControl.randomRunName.Length > 0)
                {
                    // randomRunName is laid out in groups of weapon.Length + 1 entries, one per
                    // weapon id. With 2 weapons and 9 names there are 3 groups, and group 1 with
                    // weapon id 2 uses entry 1·3 + 2 = 5. The integer Range excludes its upper
                    // bound, so index runs from 0 to 2.
                    int index               = UnityEngine.Random.Range(0, (modelControl.randomRunName.Length / (modelControl.weapon.Length + 1)));
                    totalActionTime         = modelControl.ani[modelControl.randomRunName[index * (modelControl.weapon.Length+1) + modelControl.GetWeaponId()]].length;
                    modelControl.ani.CrossFade(modelControl.randomRunName[index * (modelControl.weapon.Length+1) + modelControl.GetWeaponId()]);
				
				if (modelControl.wingAni != null && modelControl.CheckWingAnimation(modelControl.randomRunName[index*(modelControl.weapon.Length+1)+modelControl.GetWeaponId()]))
					modelControl.wingAni.CrossFade(modelControl.randomRunName[index*(modelControl.weapon.Length+1)+modelControl.GetWeaponId()]);
                }
			}
			// Runs whether or not a clip started, so a wait that ends while the player is not
			// running just begins a new random wait.
			ResetActionTime();
		}
		RandomAnimationLogic();
	}
	
	private void RandomAnimationLogic()
	{
		if (showRandomAction)
		{
			// A finished shift or an active lane-change animation cancels the random clip without
			// crossfading back to the run clip here.
			if (Player.self.CheckShiftFinished() || showAnimation)
			{
				showRandomAction	= false;
				return ;
			}
			curActionTime			+= Time.deltaTime;
			// After the random clip's full length, crossfade back to the current weapon's run
			// clip, and the wing clip too when one applies.
			if (curActionTime >= totalActionTime)
			{
				showRandomAction	= false;
				Player.self.modelControl.ani.CrossFade(Player.self.modelControl.runName[Player.self.modelControl.GetWeaponId()]);
				
				if (Player.self.modelControl.wingAni != null && Player.self.modelControl.CheckWingAnimation(Player.self.modelControl.runName[Player.self.modelControl.GetWeaponId()]))
					Player.self.modelControl.wingAni.CrossFade(Player.self.modelControl.runName[Player.self.modelControl.GetWeaponId()]);
			}
		}
	}
}
