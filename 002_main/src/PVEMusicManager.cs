/*
 * Plays a looping background clip at start when sound is on, and plays effect clips on a pooled
 * AudioSource, adding a new source to this GameObject when none is idle. Awake stores the
 * component in a static field for other code to call.
 */
using System.Collections.Generic;
using UnityEngine;

public class PVEMusicManager : MonoBehaviour
{

    public static PVEMusicManager instance;
    public List<AudioSource> AllSource;
    public AudioSource bgSource;
    public AudioClip bg;
    public AudioClip[] pveTeachAudio;
    public AudioClip pveStartWarning;
    public AudioClip pveGamePlayerWin;
    public AudioClip pveGamePlayerDefeat;
    public AudioClip pveBossSkill;
    public AudioClip pveBossEffect;
    public AudioClip pveBossHurt;
    public AudioClip pveTeachPlayerHurt;
    public AudioClip pveFingerHit;
    public AudioClip pveOpenGiftBox;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start ()
    {
	    if(LTUIInterface.instance.IsSoundOn)
	    {
	        if (bg != null)
	        {
	            bgSource.loop = true;
                bgSource.clip = bg;
                bgSource.Play();
	        }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 播放特效音
    /// </summary>
    /// <param name="clip"></param>
    public void PlayEffect(AudioClip clip)
    {
        AudioSource source = null;
        bool isNoSource = false;
        // The loop does not break on a match, so the last idle source in the list is used.
        for(int i=0;i<AllSource.Count;i++)
        {
            if (!AllSource[i].isPlaying)
            {
                isNoSource = true;
                source = AllSource[i];
            }
        }

        // When every source is busy, the new source stays in the pool, so the pool grows and never
        // shrinks.
        if(!isNoSource)
        {
            AudioSource audio = this.gameObject.AddComponent<AudioSource>();
            AllSource.Add(audio);
            source = audio;
        }

        // A source is still picked or added when sound is off or the clip is null; it is just not
        // played.
        if (LTUIInterface.instance.IsSoundOn && clip != null)
        {
            source.clip = clip;
            source.Play();
        }
    }
}
