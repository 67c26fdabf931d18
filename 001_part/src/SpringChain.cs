/*
 * Makes this rigidbody trail a target like a chain link. Each physics step pulls it toward
 * restLength from the target with a force proportional to the stretch, adds optional oscillating
 * wind and damps its velocity. Update and FixedUpdate both pin it within maxDistance, and Update
 * also turns it to look at the target. Start caches the target transform that the other methods
 * check.
 */
using UnityEngine;

public class SpringChain : MonoBehaviour
{
    public float springForce = 75f;// 运动弹力
    public float maxDistance = 1f; //最大长度
    public float damping = 0.95f; //减值
    public bool localOrientation = false;
    public bool globalWind = false; //是非风力作用
    public Vector3 windDirection = Vector3.up; //风力方向
    public float windMagnitude = 5f;// 风力强度
    public float windOscillationMagnitude = 3f; //风力震荡
    public float windOscillationFrequency = 3f; //风力震荡
    public GameObject target; //绑定目标(body)
    public bool autoRestLength = false;
    public float restLength = 0.25f;

    private Transform targetTransform;
    private Transform trans;

    // 初始化
    public void Start()
    {
        targetTransform = target.transform;
        trans = transform;
        // With autoRestLength, the spacing at start becomes the rest length.
        if (autoRestLength)
            restLength = Vector3.Distance(targetTransform.position, trans.position);
    }
    public void Update()
    {
        ClampDistanceAndReorient();
    }
    public void FixedUpdate()
    {
        if (!target || !targetTransform) return;

        Vector3 diff = targetTransform.position - trans.position; //body->围巾(绑定目标与换身的距离）
        float dist = diff.magnitude;
        Vector3 dir = diff / dist; //单位向量

        // 如果距离大于最大长度 限制最大距离
        if (dist > maxDistance)
        {
            diff = dir * maxDistance;
            dist = maxDistance;
            trans.position = targetTransform.position - diff;
        }

        // 计算弹力
        float lenDiff = (dist - restLength) * springForce;

        // 计算风力
        float wm = windMagnitude + windOscillationMagnitude * Mathf.Sin(Time.time * Mathf.PI * windOscillationFrequency);
        // Wind strength swings between windMagnitude minus and plus the oscillation, 2 to 8 with
        // the defaults, at windOscillationFrequency/2 cycles per second.
        Vector3 windForce = globalWind ? windDirection * wm : Vector3.zero;
        // The stretch term is positive when the link is stretched and negative when it is closer
        // than restLength, so it pulls in or pushes out: dist 0.5, rest 0.25 and force 75 give
        // 18.75 toward the target. Velocity is then scaled by 1 - damping*dt, so damping 0.95 at
        // 0.02 s keeps 98.1%.
        GetComponent<Rigidbody>().AddForce(dir * lenDiff + windForce, ForceMode.Acceleration);

        // 摩擦
        GetComponent<Rigidbody>().velocity *= 1 - damping * Time.deltaTime;
    }

    protected void ClampDistanceAndReorient()
    {
        if (!target || !targetTransform) return;
        Vector3 targetPos = targetTransform.position;
        Vector3 diff = targetPos - trans.position;
        float dist = diff.magnitude;
        Vector3 dir = diff / dist;
        if (dist > maxDistance)
        {
            diff = dir * maxDistance;
            trans.position = targetPos - diff;
        }
        if (!localOrientation)
            trans.LookAt(targetTransform, (targetTransform.forward + Vector3.up).normalized);
        else
            trans.LookAt(targetTransform, targetTransform.up);
    }

    public void OnDrawGizmos()
    {   // 绘制示意图: 弹力方向length

        if (targetTransform != null)
        {
            Vector3 diff = targetTransform.position - trans.position;
            float length = (diff.magnitude - restLength) * springForce;
            Gizmos.DrawRay(trans.position, diff.normalized * length);
            Gizmos.DrawRay(trans.position, trans.up);
        }
    }
}
