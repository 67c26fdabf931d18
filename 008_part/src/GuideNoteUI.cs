/*
 * Shows and hides a guide tooltip label, and the optional animation's current status decides
 * whether an intro or outro may start.
 */
using UnityEngine;

public class GuideNoteUI : MonoBehaviour {
    public UILabel labMsg;

    public LTAnimation anima;

    public void Show(string msg)
    {
        labMsg.text = msg;
        if (anima != null)
        {
            // The text always updates, but the intro starts only from idle or finished-outro, so
            // calls made mid-animation don't restart it.
            if (anima.mStatus == LTAnimation.AnimaStatus.Normal || anima.mStatus == LTAnimation.AnimaStatus.OutroFinish)
                anima.startIntro(false);
        }
    }

    public void Hide(bool force = false)
    {
        // Force skips the outro and deactivates at once.
        if (force)
            gameObject.SetActive(false);
        else
        {
            if (anima != null)
            {
                if (anima.mStatus == LTAnimation.AnimaStatus.Intro || anima.mStatus == LTAnimation.AnimaStatus.IntroFinish)
                    anima.startOutro();
            }
        }
    }
}
