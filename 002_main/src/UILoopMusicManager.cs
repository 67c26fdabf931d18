/*
 * Stores itself in a static field in Start so other code can control the menu music on this
 * object's AudioSource; play, replay and stop act only when IsMute is true, while pause always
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
        Debug.Log(LTUIInterface.instance.IsMute + "__" + audio.name);
        if (LTUIInterface.instance.IsMute) {
            // Loop is set before Play so the music repeats until it is paused or stopped.
            audio.loop = true;
            audio.Play();
        }
    }

    public void PauseUIBackMusic() {
        audio.Pause();
    }

    public void ReplayUIBackMusic() {
        if (LTUIInterface.instance.IsMute) {
            audio.Play();
        }
    }

    public void StopUIBackMusic() {
        if (LTUIInterface.instance.IsMute) {
            audio.Stop();
        }
    }
}
