/*
 * Moves a flying ice object along its local forward while curTime is under lifeTime and the game
 * is not paused. After playIceHit it moves at a quarter speed and is destroyed once the last
 * played particles stop. Without a hit, it stops them and is destroyed when lifeTime ends.
 */
using UnityEngine;

public class IceManager : MonoBehaviour
{
    public float speed = 5;               //飞行物速度
    public float lifeTime = 1;            //生存时间
    public GameObject iceFly;            //下落物
    public GameObject iceHit;            //碰撞
    private float curTime;

    public bool playIceHit;
    private ParticleSystem[] particles;

    [HideInInspector]
    public Vector3 forward;

    void Awake()
    {
    }

    void Update()
    {
        if (curTime < lifeTime && !Player.self.CheckGamePause())
        {
            curTime += Time.deltaTime;
            // Speed 5 becomes 1.25 units per second once the hit is playing.
            transform.Translate(Vector3.forward * Time.deltaTime * (playIceHit ? speed / 4 : speed));
        }

        if (playIceHit)
        {
            if (IsParticlePlayOver())
            {
                Destroy(gameObject);
            }
        }
        else
        {
            if (curTime >= lifeTime)
            {
                StopParticle();
                Destroy(gameObject);
            }
        }
    }

    public void PlayParticle(GameObject gameObject)
    {
        // Stops and clears the previously played set before replacing it with the systems under
        // the given object.
        StopParticle();
        particles = gameObject.transform.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                particles[i].Play();
            }
        }
    }

    void StopParticle()
    {
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i] != null && particles[i].isPlaying)
                {
                    particles[i].Stop();
                    particles[i].Clear();
                }
            }
        }
    }

    /// <summary>
    /// True only when no system in the last played set is playing; an empty set counts as over.
    /// </summary>
    bool IsParticlePlayOver()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null && particles[i].isPlaying)
            {
                return false;
            }
        }
        return true;
    }

}
