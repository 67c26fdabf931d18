/*
 * Restarts its own particles on enable and deactivates itself after duration seconds, or at once
 * when the player restarts. Nothing runs while Player.self is missing.
 */
using UnityEngine;

public class ForzenManager : MonoBehaviour
{
    /// <summary>
    /// 播放时间
    /// </summary>
    public float duration;

    private bool playEffect;

    /// <summary>
    /// 当前时间
    /// </summary>
    private float curTime;

    public void OnEnable()
    {
        playEffect = true;
        curTime = 0;

        // Passes its own object, so every child particle system is restarted.
        PlayParticle(gameObject);
    }

    void Update()
    {
        if (Player.self == null)
            return;

        if (Player.self.isRestart == true)
        {
            Recycle();
        }
        else if (playEffect)
        {
            if (curTime < duration)
            {
                curTime += Time.deltaTime;
            }
            else
            {
                Recycle();
            }
        }
    }

    void Recycle()
    {
        playEffect = false;
        // Deactivation stops Update; the next OnEnable resets the timer and replays the particles.
        gameObject.SetActive(false);
    }

    void PlayParticle(GameObject gameObject)
    {
        ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>();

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

}
