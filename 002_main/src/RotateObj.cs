using UnityEngine;

/// <summary>
/// Turns a wheel of the old hero screens while the panel slides in or out. The turn follows the
/// panel's slide tween, as MoveUV does for the planes beside it; upTime is set back to 0 when the
/// slide is played again.
/// </summary>
public class RotateObj : MonoBehaviour
{
    public float upTime = 0;
    public TweenPosition tp;
    public float angle = 360;
    float currentOffset = 0;

    void Update()
    {
        upTime += Time.deltaTime;
        float curOffset = tp.animationCurve.Evaluate(upTime / tp.duration);
        transform.Rotate(new Vector3(0, 0, -angle * (curOffset - currentOffset)));
        currentOffset = curOffset;
    }
}
