/*
 * Enters the configured tutorial when a collider named "Player" enters, and resets the tip box
 * when it leaves.
 */
using UnityEngine;
public class TutorialTrigger : MonoBehaviour {

	public Tutorial.TutorialType tutorialType;
    
    void OnTriggerEnter(Collider collider)
    {
        if (collider.name.Equals("Player"))
        {
			Player.self.tutorialManager.EnterTutoral(tutorialType);
		}
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.name.Equals("Player"))
        {
			Player.self.tutorialManager.ResetTipBox();
		}
    }
}
