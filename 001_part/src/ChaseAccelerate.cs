/*
 * Runs a three-phase speed boost for the chaser. SetAttribute records the base multiple, and Logic
 * ramps chase.speedMultiple up along accelerate*t²/2 until the gain equals maxMutiple minus the
 * base. It then holds that gain for duration seconds and ramps it back down by the same curve,
 * after which Reset sets the multiple to 1.0. SetAttribute is ignored while a boost is running.
 */
using UnityEngine;

public class ChaseAccelerate
{
    public enum AccelerateType
    { 
        Type_Up = 0,//加速起始
        Type_Still,//加速期间
        Type_Down,//减速收尾
    }

    private AccelerateType accelerateType;

    private bool showEffect;

    //持续时间
    private float duration;

    //最大加速倍数
    private float maxMutiple;

    //加速度
    private float accelerate;

    //玩家初始速率
    private float playerMutiple;

    //时间
    private float curTime;


    private float deltaMutiple;

    public void Logic()
    {
        if (showEffect)
        {
            switch (accelerateType)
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

        // With accelerate 4, the gain after 0.5 s is 4*0.25/2 = 0.5. When the gain reaches
        // deltaMutiple it is capped, the phase becomes the hold and the clock restarts.
        float curMutiple = accelerate * Mathf.Pow(curTime, 2) / 2;

        if (curMutiple >= deltaMutiple)
        {
            curMutiple = deltaMutiple;
            accelerateType = AccelerateType.Type_Still;
            curTime = 0.0f;
        }

        Player.self.chase.speedMultiple = playerMutiple + curMutiple;
    }

    private void ApplyAccelerateStill()
    {
        if (curTime < duration)
        { 
            curTime += Time.deltaTime;
        }
        else
        {
            accelerateType = AccelerateType.Type_Down;
            curTime = 0.0f;

            // deltaMutiple is recomputed so the descent starts from the full gain.
            deltaMutiple = maxMutiple - playerMutiple;
        }

    }

    private void ApplyAccelerateDown()
    {
        curTime += Time.deltaTime;

        float curMutiple = deltaMutiple - accelerate * Mathf.Pow(curTime, 2) / 2;

        if (curMutiple <= 0)
        {
            curMutiple = 0;
        }
         
        Player.self.chase.speedMultiple = playerMutiple + curMutiple;

        // The exact zero compare works because the clamp above writes 0 directly. Reset then ends
        // the effect and sets the multiple to 1.0, not back to the base.
        if (curMutiple == 0)
        {
            Reset();
        }
    }

    public void SetAttribute(float maxMutiple, float accelerate, float duration)
    {
        if (!showEffect)
        {
            this.maxMutiple = maxMutiple;
            this.accelerate = accelerate;
            this.duration = duration;

            showEffect = true;

            accelerateType = AccelerateType.Type_Up;
            curTime = 0.0f;

            playerMutiple = Player.self.playTime;

            deltaMutiple = maxMutiple - playerMutiple;

        }

    }

    public void Reset()
    {
        showEffect = false;
        Player.self.chase.speedMultiple = 1.0f;
    }
    
    public bool CheckEffect()
    {
        return showEffect;
    }
}
