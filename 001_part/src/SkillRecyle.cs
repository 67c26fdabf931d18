/*
 * Drives a pooled skill effect. Each enable restarts its particles, resets and shows the skill
 * collider, and sets follow-camera offsets from cameraOffset. Update slides the collider forward
 * by distance over moveTime and hides it after a further delay. Once duration passes, it clears
 * the camera offsets and returns the object to ObjectPool, or to BattleObjectPool when there is no
 * follow camera.
 */
using UnityEngine;

/// <summary>
/// 技能回收
/// </summary>
public class SkillRecyle : MonoBehaviour
{
    public GameObject skillCollider;
    public float moveTime;
    public float distance;
    public float delay=0;
    public float duration;
    public Vector3 cameraOffset;                        //相机的偏移量

    private float curTime;
    private ParticleSystem[] particles;
    private float curDelayTime;

    void Start()
    {
        // Start runs after the first OnEnable, so particles is still null then and the first
        // enable plays nothing.
        particles = transform.GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        if (curTime < duration)
        {
           curTime += Time.deltaTime;
        }
        else
        {
            if (smoothfollow.self != null)
            {
                smoothfollow.self.targetShift = 0;
                smoothfollow.self.targetHeight = 0;
                smoothfollow.self.targetDistance = 0;
                ObjectPool.self.addObject(gameObject);
            }
            else
            {
                BattleObjectPool.self.addObject(gameObject);
            }
        }

        if (curDelayTime < moveTime + this.delay)
        {
            if (curDelayTime < moveTime)
            {
                // Clamps the final step so the collider ends exactly distance ahead; with moveTime
                // 0.5 and distance 10, it moves 20 units per second.
                float time = curDelayTime + Time.deltaTime <= moveTime ? Time.deltaTime : moveTime - curDelayTime;
                skillCollider.transform.position += transform.forward * time * distance / moveTime;
            }
            curDelayTime += Time.deltaTime;
        }
        else
        {
            if (skillCollider.activeSelf)
            {
                skillCollider.SetActive(false);
            }
        }
    }

    void PlayParticles()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                if (particles[i].isPlaying)
                {
                    particles[i].Stop();
                    particles[i].Clear();
                }
                particles[i].Play();
            }
        }
    }

    void OnEnable()
    {
        curTime = 0;
        curDelayTime = 0;
        // Returns the collider to this object's origin before it moves again.
        skillCollider.transform.localPosition = Vector3.zero;
        if (particles != null)
        {
            PlayParticles();
        }

        if (skillCollider != null && !skillCollider.activeSelf)
        {
            skillCollider.SetActive(true);
        }

        if (smoothfollow.self != null)
        {
            smoothfollow.self.targetShift = cameraOffset.x;
            smoothfollow.self.targetHeight = cameraOffset.y;
            smoothfollow.self.targetDistance = cameraOffset.z;
        }
    }
}
