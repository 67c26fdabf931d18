/*
 * Stores itself in a static field in Start so other code can control the menu music on this
 * object's AudioSource; play, replay and stop act only when IsSoundOn is true, while pause always
 * acts.
 */
using UnityEngine;

public class UILoopMusicManager : MonoBehaviour {

    public static UILoopMusicManager self;

	// Use this for initialization
	void Start () {
        self = this;
	}

    public void PlayUIBackMusic() {
        Debug.Log(LTUIInterface.instance.IsSoundOn + "__" + audio.name);
        if (LTUIInterface.instance.IsSoundOn) {
            // Loop is set before Play so the music repeats until it is paused or stopped.
            audio.loop = true;
            audio.Play();
        }
    }

    public void PauseUIBackMusic() {
        audio.Pause();
    }

    public void ReplayUIBackMusic() {
        if (LTUIInterface.instance.IsSoundOn) {
            audio.Play();
        }
    }

    public void StopUIBackMusic() {
        if (LTUIInterface.instance.IsSoundOn) {
            audio.Stop();
        }
    }
}
