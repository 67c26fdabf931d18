/*
 * Moves the player along a timed arc during a flight. Height follows startSpeed*t + gravity*t²/2
 * and forward travel grows as levelSpeed*t, both measured from a fixed start point plus the
 * player's current sideways naviShift. Setup goes through SetStartPosition, SetTime and
 * SetAttribute. SetAttribute raises Player.self.isFlyStop, and Logic then advances the arc each
 * frame until time runs out. Along the way it swaps smoothfollow's target offsets from the up set
 * to the down set at the peak, starts the landing animation near the end, and finally zeroes the
 * offsets.
 */
using UnityEngine;

public class AirCross
{
    private float curTime;
    private float totalTime;

    private float startSpeed; 
    private float gravity;

    private float levelSpeed;

    private Vector3 startPosition;

    private Vector3 up_offset;
    private Vector3 down_offset;

    private bool isFlyGround;

    /// <summary>
    /// Height from the previous frame. Once the new height is not above it, the arc has passed its
    /// peak.
    /// </summary>
    private float preHeight;
    private bool isMaxHeight;

    /// <summary>
    /// 腾空逻辑处理.
    /// </summary>
    public void Logic()
    {
        // Logic stays idle until SetAttribute raises isFlyStop. The else branch lowers it again
        // when time runs out.
        if (Player.self.isFlyStop)
        {
            if (curTime < totalTime)
            {
                curTime += Time.deltaTime;

                if (curTime > totalTime)
                {
                    curTime = totalTime;
                }

                // With startSpeed 10, gravity -20 and t = 0.5, this gives 5 - 2.5 = 2.5. A
                // negative gravity makes the height fall again, which is what the peak check below
                // waits for.
                float height = startSpeed * curTime + gravity * Mathf.Pow(curTime, 2) / 2.0f;

                // The position is rebuilt from startPosition every frame rather than accumulated,
                // so naviShift changes apply at once and no drift builds up.
                Player.self.transform.position = startPosition + Player.self.transform.right * Player.self.naviShift + 
                                                                        Player.self.transform.up * height + 
                                                                        Player.self.transform.forward * (levelSpeed * curTime);

                // 播放落地动作
                if (curTime >= totalTime - Player.self.modelControl.GetKeyFlyGroundTime())
                {
                    // isFlyGround latches, so PlayFlyGround fires once, as soon as the remaining
                    // time drops within GetKeyFlyGroundTime().
                    if (!isFlyGround)
                    {
                        isFlyGround = true;
                        Player.self.modelControl.PlayFlyGround();
                    }
                }
                
                // 最高点抛物线变换
                if (!isMaxHeight && preHeight >= height)
                {
                    // isMaxHeight latches, so the camera switches to down_offset once per flight.
                    isMaxHeight = true;
                    SetDownCameraOffset();
                }

                preHeight = height;
            }
            else
            {
                // Ending the flight lowers isFlyStop so Logic goes idle, hides the fly effect and,
                // on protected levels, shows the bus prompt.
                Player.self.isFlyStop = false;
				Player.self.flyEffect.SetActive (false);
                if (RoadManager.self.levelManager.IsProtectedLevel())
                {
                    GameConfig.gameInterface.ShowBusPrompt(true);
                }

                ResetCameraOffset();

            }
        }
    }

    /// <summary>
    /// 设置腾空时间.
    /// </summary>
    /// <param name="totalTime"></param>
    public void SetTime(float totalTime)
    {
        curTime = 0f;

        this.totalTime = totalTime;

    }

    /// <summary>
    /// 腾空起点.
    /// </summary>
    /// <param name="position">Position.</param>
    public void SetStartPosition(Vector3 position)
    {
        Player.self.transform.position = position + Player.self.transform.right * Player.self.naviShift;
        startPosition = position;
    }

    /// <summary>
    /// 设置抛物线参数.
    /// </summary>
    /// <param name="startSpeed">Start speed.</param>
    /// <param name="gravity">Gravity.</param>
    public void SetAttribute(float startSpeed, float gravity, float levelSpeed, Vector3 up_offset, Vector3 down_offset)
    {
        this.startSpeed = startSpeed;
        this.gravity = gravity;

        this.levelSpeed = levelSpeed;

        this.up_offset = up_offset;
        this.down_offset = down_offset;

        Player.self.isFlyAir = true;
        Player.self.isFlyStop = true;

        //腾空过程不进行跳，且不进行攻击
        Player.self.doingJump = false;
        Player.self.doingAttack = false;

        isFlyGround = false;

        //腾空过程当前解除砸击停顿时间保护
        Player.self.downLastTime = -1.0f;

        preHeight = 0f;
        // The ascent camera offset is applied at launch, and both latches are cleared here, so
        // SetAttribute has to run for every flight.
        SetUpCameraOffset();
        isMaxHeight = false;

        Player.self.playerAccelerate.Reset();
    }

    private void SetUpCameraOffset()
    {
        smoothfollow.self.targetShift = up_offset.x;
        smoothfollow.self.targetHeight = up_offset.y;
        smoothfollow.self.targetDistance = up_offset.z;
    }

    private void SetDownCameraOffset()
    {
        smoothfollow.self.targetShift = down_offset.x;
        smoothfollow.self.targetHeight = down_offset.y;
        smoothfollow.self.targetDistance = down_offset.z;
    }

    private void ResetCameraOffset()
    {
        smoothfollow.self.targetShift = 0.0f;
        smoothfollow.self.targetHeight = 0.0f;
        smoothfollow.self.targetDistance = 0.0f;
    }
}
