/*
 * Restarts every particle system and Animation under this object, including inactive ones, either
 * once (also on Start) or looping; both are available from the context menu.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour {

	private void Start () {
        PlayOnce();
	}

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach(ParticleSystem ps in particles)
        {
            ps.loop = true;
            ps.Play();
        }

        Animation[] animations = GetComponentsInChildren<Animation>(true);
        foreach(Animation ani in animations)
        {
            // Both loop and wrap mode are written onto the components, so a later PlayOnce turns
            // looping back off.
            ani.wrapMode = WrapMode.Loop;
            ani.Play();
        }
    }

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem ps in particles)
        {
            ps.loop = false;
            ps.Play();
        }

        Animation[] animations = GetComponentsInChildren<Animation>(true);
        foreach (Animation ani in animations)
        {
            ani.wrapMode = WrapMode.Once;
            ani.Play();
        }
    }
}
