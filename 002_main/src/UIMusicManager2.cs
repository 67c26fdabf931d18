using UnityEngine;

/// <summary>
/// The second sound-effect player of the menus, beside UIMusicManager: the cheap-offer button,
/// the lucky-star animation and the ten-draw start. Like UIMusicManager it plays only when the
/// sound is on (LTUIInterface.IsSoundOn).
/// </summary>
public class UIMusicManager2 : MonoBehaviour
{
    public static UIMusicManager2 instance;

    public AudioClip cheapBuyBtnAudio;
    public AudioClip luckyComeAudio;
    public AudioClip tenChou;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void PlayStartTenChou(bool play = true)
    {
        PlayEffect(tenChou, play);
    }

    public void PlayEffect(AudioClip clip, bool bTruePlayOrFalseStop = true)
    {
        (this.audio as AudioSource).Stop();
        if (!bTruePlayOrFalseStop) return;

        if (null != clip && LTUIInterface.instance.IsSoundOn)
        {
            this.audio.clip = clip;
            this.audio.Play();
        }
    }
}
