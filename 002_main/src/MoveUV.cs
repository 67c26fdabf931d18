/*
 * Scrolls the renderer's main texture offset each frame. Normally the speed follows a
 * TweenPosition: the frame's change in the curve value, per second, is scaled by -5000 over the
 * tween's x travel, and UIUpdateHero.dialogOver turns this off. With ConnectedWithNoPlane set,
 * only y scrolls, with a speed that falls linearly through zero at moveTime/2, and it stops at
 * moveTime.
 */
using UnityEngine;

public class MoveUV : MonoBehaviour
{
    public float speedY;
    public float speedX;
    public bool Enable;
    public float speedA = 1;
    public float upTime = 0;
    public TweenPosition tp;
    float currentOffset = 0;
    public float moveTime = 0;
    public bool ConnectedWithNoPlane = false;

    void Start()
    {

    }

    void Update()
    {
        upTime += Time.deltaTime;
        float curOffset = 0;
        if (!ConnectedWithNoPlane)
        {
            curOffset = tp.animationCurve.Evaluate(upTime / tp.duration);
            if (UIUpdateHero.dialogOver)
                Enable = false;
        }

        if (Enable)
        {
            Vector2 oldOffset;
            if (!ConnectedWithNoPlane)
            {
                speedA = ((-5000) * ((curOffset - currentOffset) / Time.deltaTime)) / ((tp.to.x - tp.from.x) / 1f); ;
                oldOffset = this.renderer.material.mainTextureOffset;
                this.renderer.material.mainTextureOffset = new Vector2(oldOffset.x + speedA * speedX * Time.deltaTime, oldOffset.y + speedA * speedY * Time.deltaTime);
            }
            else
            {
                if (upTime >= moveTime)
                {
                    Enable = false;
                    return;
                }
                speedA = -300 * (moveTime / 2 - upTime);
                oldOffset = this.renderer.material.mainTextureOffset;
                this.renderer.material.mainTextureOffset = new Vector2(oldOffset.x + 0, oldOffset.y + speedA * speedY * Time.deltaTime);
            }
        }
        // Keeps this frame's curve value so the next frame can take the difference.
        currentOffset = curOffset;
    }
}
