/*
 * Global one-shot sound player: Awake publishes the instance as self. PlaySound plays a clip on
 * the AudioSource only when music is on and the clip isn't null, and StopSound stops whatever is
 * playing.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour 
{
    public static AudioControl self;
    private AudioSource sound;

    void Awake()
    {
        self = this;

        sound = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        if (clip != null && GameConfig.gameInterface.IsOpenMusic())
        {
            sound.PlayOneShot(clip);
        }
    }

    public void StopSound()
    {
        if (sound.isPlaying)
        {
            sound.Stop();
        }
    }
}
