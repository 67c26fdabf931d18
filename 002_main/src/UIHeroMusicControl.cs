/*
 * Holds a hero's story clips and returns either one clip by index or the whole array.
 */
using UnityEngine;

public class UIHeroMusicControl : MonoBehaviour
{
    public AudioClip[] StoryMusics;

    public AudioClip GetStorySounds(int SoundsIndex)
    {
        // A null array or an empty slot logs a warning and yields null. An index outside the array
        // still throws.
        if ( StoryMusics != null && StoryMusics[SoundsIndex] != null)
        {
            return StoryMusics[SoundsIndex];
        }
        else
        {
            Debug.Log(" Warning!!!the GameObj Name: " + this.gameObject.name + " the current function sounds Index : " + SoundsIndex);
            return null;
        }
      
    }

    public AudioClip[] GetAllSounds()
    {
        return this.StoryMusics;
    }

}
