/*
 * Moves a pooled skill collider along its facing at speed each frame and hands its parent back to
 * BattleObjectPool once time seconds have passed. Each enable restarts the effect's particles,
 * restores the local position captured in Awake and zeroes the timer, so a reused object starts
 * fresh.
 */
using UnityEngine;

public class BattleSkillColliderMove : MonoBehaviour
{

    public float speed;
    public float time;
    public GameObject effect;

    Transform trans;
    Vector3 initPos;
    float curTime;

    ParticleSystem[] particles;

    void Awake()
    {
        trans = transform;
        initPos = transform.localPosition;
    }

    void Update()
    {
        trans.Translate(trans.forward * speed * Time.deltaTime, Space.World);
        curTime += Time.deltaTime;
        if (curTime >= time)
            BattleObjectPool.self.addObject(trans.parent.gameObject);
    }

    void OnEnable()
    {
        if (particles == null)
            particles = effect.GetComponentsInChildren<ParticleSystem>();
        ParticleManager.Play(particles, false);
        trans.localPosition = initPos;
        curTime = 0;
    }
}
