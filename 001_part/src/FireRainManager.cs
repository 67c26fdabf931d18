/*
 * Plays the firerains objects in order once enabled. Each waits timeInterval before it is
 * activated and its particles are restarted. After the last one, the manager waits duration and
 * hands its parent object to ObjectPool. A player restart recycles it at once, and OnDisable hides
 * every firerain so the next enable starts from the first.
 */
using UnityEngine;

public class FireRainManager : MonoBehaviour
{
    public float duration = 0.5f;
    public float timeInterval = 0.4f;
    public GameObject[] firerains;

    private bool playEffect;
    private int fireIndex;
    private float curTime;

    public void OnEnable()
    {
        playEffect = true;
        fireIndex = 0;
        curTime = 0;
    }

    void OnDisable()
    {
        for (int i = 0; i < firerains.Length; i++)
        {
            if (firerains[i].activeSelf)
            {
                firerains[i].SetActive(false);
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
            if (fireIndex < firerains.Length)
            {
                // With timeInterval 0.4, three firerains start at about 0.4, 0.8 and 1.2 seconds;
                // with duration 0.5, the parent is pooled near 1.7.
                if (curTime < timeInterval)
                {
                    curTime += Time.deltaTime;
                }
                else
                {
                    PlayFireRain(fireIndex);
                    fireIndex++;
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
        // Cleared first so Update stops advancing the sequence.
        playEffect = false;
        ObjectPool.self.addObject(this.transform.parent.gameObject);
    }

    void PlayFireRain(int index)
    {
        firerains[index].SetActive(true);
        PlayParticle(firerains[index]);
    }

    void PlayParticle(GameObject thunder)
    {
        ParticleSystem[] particles = thunder.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i] != null)
            {
                // Systems still running are stopped and cleared, so a reused firerain starts from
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
