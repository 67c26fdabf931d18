/*
 * Shows the about text in a panel that slides in and out on a tween. Escape or onClose plays the
 * tween in reverse, restarts the looping particles on the selected hero's menu figure and sets
 * UIMainMenu.MainMenuState. TweenPositionOver, the tween's finish callback, uses closepanel to
 * tell direction. After closing, it hides this panel, shows MainMenuPanel and sets the main-menu
 * state; after opening, it stops and clears those particles.
 */
using UnityEngine;
using LitJson;

public class UIMainAbout : MonoBehaviour {

    public UILabel about;
    public TweenPosition tp;

    void Start()
    {
        about.text = LTUIInterface.instance.GetAboutInfo();
        closepanel = false;
    }
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if ((LTUIInterface.instance.getState()) == (int)GameModeState.UIMainAboutState)
            {
                onClose();
                MusicManager.self.playButtonClick();
            }
        }
        
	}



    public void onClose()
    {
        MusicManager.self.PlayDialogOut_In();
        closepanel = true;
        tp.PlayReverse();

        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;
        GameObject shuzhitopMask = UIManager.instance.GetPanel("MainMenuPanel").GetComponent<UIMainMenu>().RolesAni[heroidx].gameObject;
        ParticleSystem[] particleSystems = shuzhitopMask.transform.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < particleSystems.Length; i++)
        {
            // Only looping particle systems are restarted, so one-shot effects are not replayed on
            // close.
            if (particleSystems[i].loop)
            {
                particleSystems[i].Play();
            }
        }


        UIMainMenu.MainMenuState = true;

    }

    /// <summary>
    /// Set by onClose and cleared by TweenPositionOver, so it tells which tween direction just
    /// finished.
    /// </summary>
    private bool closepanel = false;







    public void TweenPositionOver()
    {
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;

        if (closepanel)
        {

            closepanel = false;
            UIManager.instance.HidePanel("MainAboutPanel", false);
            UIManager.instance.ShowPanel("MainMenuPanel", 100);
            LTUIInterface.instance.setState((int)GameModeState.UIMainMenuPanelState);
        }
        else
        {
            GameObject shuzhitopMask = UIManager.instance.GetPanel("MainMenuPanel").GetComponent<UIMainMenu>().RolesAni[heroidx].gameObject;
            ParticleSystem[] particleSystems = shuzhitopMask.transform.GetComponentsInChildren<ParticleSystem>();

            for (int i = 0; i < particleSystems.Length; i++)
            {
                particleSystems[i].Stop();
                particleSystems[i].Clear();
            }

        }







    }
}
