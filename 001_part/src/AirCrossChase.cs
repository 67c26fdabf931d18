/*
 * Applies the same timed arc as the player's flight to Player.self.chase. SetStartPosition,
 * SetTime and SetAttribute prepare the arc and raise chase.isFlyStop. Logic then places the chaser
 * each frame at startPosition plus naviShift sideways, the parabolic height upward and
 * levelSpeed*t forward. Unlike the player version it touches no camera offsets or animations, and
 * it simply lowers isFlyStop once time reaches totalTime.
 */
using UnityEngine;

public class AirCrossChase
{
    private float curTime;
    private float totalTime;

    private float startSpeed;
    private float gravity;

    private float levelSpeed;

    private Vector3 startPosition;

    private bool isFlyGround;

    private float preHeight;
    private bool isMaxHeight;

    /// <summary>
    /// 腾空逻辑处理.
    /// </summary>
    public void Logic()
    {
        if (Player.self.chase.isFlyStop)
        {
            if (curTime < totalTime)
            {
                curTime += Time.deltaTime;

                // Clamping lets the last frame sample the exact end of the arc. For example,
                // curTime 0.98 plus a 0.05 step becomes 1.0 rather than 1.03 when totalTime is
                // 1.0.
                if (curTime > totalTime)
                {
                    curTime = totalTime;
                }

                float height = startSpeed * curTime + gravity * Mathf.Pow(curTime, 2) / 2.0f;

                // The position is rebuilt from startPosition every frame, so a change to
                // chase.naviShift mid-flight shifts the whole path sideways at once.
                Player.self.chase.transform.position = startPosition + Player.self.chase.transform.right * Player.self.chase.naviShift +
                                                                        Player.self.chase.transform.up * height +
                                                                        Player.self.chase.transform.forward * (levelSpeed * curTime);

                // 最高点抛物线变换
                if (!isMaxHeight && preHeight >= height)
                {
                    isMaxHeight = true;
                }

                preHeight = height;
            }
            else
            {
                Player.self.chase.isFlyStop = false;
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
        Player.self.chase.transform.position = position + Player.self.chase.transform.right * Player.self.chase.naviShift;
        startPosition = position;
    }

    /// <summary>
    /// 设置抛物线参数.
    /// </summary>
    /// <param name="startSpeed">Start speed.</param>
    /// <param name="gravity">Gravity.</param>
    public void SetAttribute(float startSpeed, float gravity, float levelSpeed)
    {
        this.startSpeed = startSpeed;
        this.gravity = gravity;

        this.levelSpeed = levelSpeed;

        // Raising this starts the motion in Logic. Logic uses whatever totalTime and startPosition
        // were last set, so SetTime and SetStartPosition belong to the same setup.
        Player.self.chase.isFlyStop = true;

        //腾空过程不进行跳，且不进行攻击
        Player.self.chase.doingJump = false;

        isFlyGround = false;

        //腾空过程当前解除砸击停顿时间
        Player.self.chase.downLastTime = -1.0f;

        preHeight = 0f;
        isMaxHeight = false;
    }
}
