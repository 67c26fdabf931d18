/*
 * While enabled, turns off the AudioListener on the object named UI_ROOT, and turns it back on
 * when disabled; the lookup is cached for later enables.
 */
using UnityEngine;

public class AudioCheck : MonoBehaviour
{
    GameObject uiroot;
    void OnEnable()
    {
        if (uiroot == null)
        {
            uiroot = GameObject.Find("UI_ROOT");
        }
        if (uiroot != null)
        {
            uiroot.GetComponent<AudioListener>().enabled = false;
        }
    }

    void OnDisable()
    {
        if (uiroot != null)
        {
            uiroot.GetComponent<AudioListener>().enabled = true;
        }
    }
}
