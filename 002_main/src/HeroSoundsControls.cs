using UnityEngine;

/// <summary>
/// The story voices of the heroes for the old menu screens: StorySounds[hero, index], filled per
/// hero by MusicManager through InitStorySounds.
/// </summary>
public class HeroSoundsControls : MonoBehaviour
{
    public static HeroSoundsControls self;

    public AudioClip[,] StorySounds;

    void Awake()
    {
        self = this;
    }

    public void InitStorySounds(int heroIndex, AudioClip[] sounds)
    {
        if (StorySounds == null)
        {
            StorySounds = new AudioClip[RoleConfig.RoleCount, sounds.Length];
        }
        for (int i = 0; i < sounds.Length; i++)
        {
            StorySounds[heroIndex, i] = sounds[i];
        }
    }
}
