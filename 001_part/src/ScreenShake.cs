/*
 * Shakes the camera's local position along its parent's y axis as a sine of curTime·frequency. The
 * amplitude falls linearly from range to zero over duration, and then the start position is
 * restored. self points to the last instance to wake.
 */
using UnityEngine;

/// <summary>
/// Shakes the camera it sits on up and down for a moment (big hits, the giant's landing).
/// </summary>
public class ScreenShake : MonoBehaviour
{
    public static ScreenShake self;

    public float duration = 0.5f;
    public float range = 3f;
    public float frequency = 40f;

    private Vector3 initPosition;
    private float curTime = -1;

    void Awake()
    {
        self = this;
        initPosition = transform.localPosition;
    }

    public void StartUpDownEffect()
    {
        // The rest position is taken only when idle, so a restart mid-shake does not keep a
        // displaced position.
        if (curTime < 0)
        {
            initPosition = transform.localPosition;
        }
        curTime = 0;
    }

    void LateUpdate()
    {
        if (curTime < 0)
        {
            return;
        }
        curTime += Time.deltaTime;
        if (curTime >= duration)
        {
            Reset();
            return;
        }
        // For example, with range 3 and duration 0.5, the amplitude at 0.25 s is 1.5.
        float power = range * (1 - curTime / duration);
        transform.localPosition = initPosition + Vector3.up * Mathf.Sin(curTime * frequency) * power;
    }

    public void Reset()
    {
        if (curTime >= 0)
        {
            transform.localPosition = initPosition;
        }
        curTime = -1;
    }
}
