/*
 * Provides static helpers that fetch the particle systems under an object, restart them, stop and
 * clear them, or check whether all have finished. Play and Stop do nothing for a null array, and
 * PlayOver treats null as finished.
 */
using UnityEngine;

public class ParticleManager
{
    /// <summary>
    /// Get ParticleSystems
    /// </summary>
    /// <param name="gameObject"></param>
    /// <returns></returns>
    public static ParticleSystem[] GetParticleSystems(GameObject gameObject)
    { 
        if(gameObject == null)
            return null;

        return gameObject.GetComponentsInChildren<ParticleSystem>();
    }

    /// <summary>
    /// Play Particle
    /// </summary>
    /// <param name="particles"></param>
    public static void Play(ParticleSystem[] particles,bool loop = false)
    {
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Loop is written on every call, so calling without the argument turns looping
                // off.
                particles[i].loop = loop;
                // Stopping and clearing first removes live particles, so the effect restarts from
                // empty.
                if (particles[i].isPlaying)
                {
                    particles[i].Stop();
                    particles[i].Clear();
                }
                particles[i].Play();
            }
        }
    }

    /// <summary>
    /// Stop Particle
    /// </summary>
    /// <param name="particles"></param>
    public static void Stop(ParticleSystem[] particles)
    {
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i].isPlaying)
                {
                    particles[i].Stop();
                    particles[i].Clear();
                }
            }
        }
    }

    /// <summary>
    /// Particle  Play Over
    /// </summary>
    /// <param name="particles"></param>
    /// <returns></returns>
    public static bool PlayOver(ParticleSystem[] particles)
    {
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                // Returns at the first system still playing; true only when none is playing.
                if (particles[i].isPlaying)
                    return false;
            }
        }

        return true;
    }
}
