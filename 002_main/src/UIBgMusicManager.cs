/*
 * Plays looping background music on the attached AudioSource, but only when sound is on. Play
 * picks the menu or game track and remembers it. PlayLuckComeBgMusic switches to the lucky-star
 * track, or back to the remembered one.
 */
using UnityEngine;

public class UIBgMusicManager : MonoBehaviour {

    public static UIBgMusicManager instance;
    public AudioClip clip;
    public AudioClip menuClip;
    public AudioClip clipLuckyCome; //幸运星降临背景音乐

    /// <summary>
    /// Last track chosen by Play, restored when the lucky-star music ends; null until Play has run
    /// with sound on.
    /// </summary>
    private AudioClip PrevMusic = null;

    void Awake()
    {
        instance = this;
    }

    public void Play(bool menu)
    {
        if (LTUIInterface.instance.IsSoundOn)
        {
            if (menu)
            {
                PrevMusic = menuClip;
                (this.audio as AudioSource).clip = menuClip;
            }
            else
            {
                PrevMusic = clip;
                (this.audio as AudioSource).clip = clip;
            }
            (this.audio as AudioSource).loop = true;
            (this.audio as AudioSource).Play();
        }
    }

    public void PlayLuckComeBgMusic(bool play = true)
    {
        if (LTUIInterface.instance.IsSoundOn)
        {
            if (play)
            {
                (this.audio as AudioSource).clip = clipLuckyCome;
            }
            else
            {
                (this.audio as AudioSource).clip = PrevMusic;
            }
            (this.audio as AudioSource).loop = true;
            (this.audio as AudioSource).Play();
        }
    }

    /// <summary>
    /// Stop does not check the sound setting.
    /// </summary>
    public void Stop()
    {
        (this.audio as AudioSource).Stop();
    }
}
