/*
 * Drives the loading bar each frame while a level loads, then, once loading finishes, swaps the
 * loading panel for the hero upgrade panel and starts the selected hero's animation and voice
 * line. Load progress comes from LTUIInterface, and the chosen hero comes from DataController.
 */
using UnityEngine;

public class UILoadGameSceneUI : MonoBehaviour {
    public GameObject progressBar = null;
    public UILabel process = null;
    public UISlider processSlider = null;

    /// <summary>
    /// Timer-based progress that keeps the bar moving even when the reported load progress stalls;
    /// it is reset to zero whenever the loading panel is hidden.
    /// </summary>
    float uptime = 0;

    void Start() {
        SetProgress(0.1f);
        progressBar.SetActive(true);
        uptime = 0;
    }

    void Update() {
        Debug.Log("UILoadGameInSceneUI");
        if (LTUIInterface.instance.GetLevelLoadProgress() < 1) {
            uptime += Time.deltaTime * 0.1f;
            // Shows the larger of the timer and the real progress, capped at 70%: after 3 s with
            // real progress 0.2, uptime is 0.3 and the bar shows 0.21, or 21%.
            SetProgress(Mathf.Clamp01(Mathf.Max(uptime, LTUIInterface.instance.GetLevelLoadProgress())) * 0.7f);
						
        } else {
			if (LTUIInterface.instance.getPreState() == 2 || LTUIInterface.instance.getPreState() == 1) {
            
				int roleid = DataController.instance.CurSelectRoleIdInUI;
				// Turns the role id into a zero-based index into the hero animation array, so id
				// 102 gives index 2 and voice number 3.
				int roleIndex = roleid - 100;

                UIManager.instance.HidePanel("LoadingGameResourcePanel", false);

                uptime = 0;
                UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
                LTUIInterface.instance.setState(7);

                LTUIInterface.instance.setGameRunPause(false);

                UIUpdateHero requipment = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
		
				UIManager.instance.GetPanel("UpdatePropertyPanel").SendMessage("FlushAll");
                requipment.ConditionToGantanhao();

                if (requipment != null) {
		            GameObject role = requipment.roles.gameObject;
					Animation anima = requipment.animation;
					GameObject[] anims = requipment.GetAnim();
                    if(role != null) {
						role.SetActive(true);
						anima = anims[roleIndex].animation;
						if (anima != null) {
	                        // Plays actionName[1] once, then queues actionName[0] to follow it.
	                        anima.Play(UIconfig.actionName[1]);
	                        anima.PlayQueued(UIconfig.actionName[0]);
                    	}                    
                    }
				}
				//add role voice
				MusicManager.self.PlayPlayerChoose((roleIndex + 1));
			} else if (LTUIInterface.instance.getPreState() == 7) {
                UIManager.instance.HidePanel("LoadingGameResourcePanel", false);
                uptime = 0;
            }
        }
    }

    public void SetProgress(float p) {
        processSlider.value = p;
        // The int cast truncates, so 0.219 shows as 21%.
        process.text = "Loading..."+((int)(p * 100)) + "%";
    }
}
