/*
 * Activates the thunders in array order once enabled, each after waiting timeInterval and with its
 * particles restarted. It waits duration after the last and then returns its parent object to
 * ObjectPool. A player restart recycles it immediately, and OnDisable hides every thunder so the
 * sequence replays from the first on the next enable.
 */
using UnityEngine;

public class ThunderManager : MonoBehaviour
{
    public float duration = 0.5f;
    public float timeInterval = 0.4f;
    public GameObject[] thunders;

    private bool playEffect;
    private int thunderIndex;
    private float curTime;

    public void OnEnable()
    {
        playEffect = true;
        thunderIndex = 0;
        curTime = 0;
    }

    void OnDisable()
    {
        for (int i = 0; i < thunders.Length; i++)
        {
            if (thunders[i].activeSelf)
            {
                thunders[i].SetActive(false);
            }
        }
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
            // With two thunders, timeInterval 0.4 and duration 0.5, the thunders fire at about 0.4
            // and 0.8 seconds and the parent is pooled near 1.3.
            if (thunderIndex < thunders.Length)
            {
                if (curTime < timeInterval)
                {
                    curTime += Time.deltaTime;
                }
                else
                {
                    PlayFireRain(thunderIndex);
                    thunderIndex++;
                    curTime = 0;
                }
            }
            else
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
    }

    void Recycle()
    {
        playEffect = false;
        ObjectPool.self.addObject(this.transform.parent.gameObject);
    }

    void PlayFireRain(int index)
    {
        thunders[index].SetActive(true);
        PlayParticle(thunders[index]);
    }

    void PlayParticle(GameObject thunder)
    {
        ParticleSystem[] particles = thunder.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                // Systems still running are stopped and cleared, so each thunder starts from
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

}
