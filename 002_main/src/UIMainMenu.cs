/*
 * Drives the main menu, where the player steps through heroes and leaves for the upgrade, help,
 * about, ranking and activity screens. The left and right buttons feed onSelectHero, which maps a
 * running index to a hero id of 100 plus the slot. It then refreshes the selection markers, hero
 * models, stars and effects, and starts the voice-line coroutine. Update replays the showcase
 * animation about every ten seconds while LTUIInterface reports state 0. The other handlers hide
 * effects, open panels and set that shared state before leaving the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class UIMainMenu : MonoBehaviour {
	[HideInInspector]
	ItemID heroId = (ItemID)100;
	/// <summary>
	/// Cleared by the first OnEnable, so the hero animation coroutine is started only once per
	/// component instance.
	/// </summary>
	bool isStart = true;
    /// <summary>
    /// Running selection index: it is reset to the last slot when it goes below zero, and upward
    /// overflow is folded back by the modulo in onSelectHero.
    /// </summary>
    int selectIndex = 0;

	public GameObject activityCenter;

	public GameObject[] RolesAni;
    
	public GameObject MoreGame;
	public GameObject KF;
    public GameObject baidubtn;
	public Transform roles;
	public UILabel heroName;

	public GameObject[] herotext;
	public UISprite[] heroselected;	//选择到
	public UISprite[] herolife;			//稀有度

	public GameObject		tweenBoard;

    public GameObject settingObj;

    public ParticleSystem[] ROLES_Particle;

	Bounds bouns;


    void Awake()
    {      
	}

	void Start () {
        UISprite musicbackground = this.transform.FindChild("topleft/btns/setting/musicbtn/Background").GetComponent<UISprite>();
        // Uses the same sprite choice for IsSoundOn as onClickMusic, so the button matches the stored
        // sound flag from the first frame.
        musicbackground.spriteName = LTUIInterface.instance.IsSoundOn ? "main_music" : "main_unmusic";

		MusicManager.self.PlayWelcomeToDota();

		UILoopMusicManager.self.PlayUIBackMusic();

	    if(UIAdvertisement.instance != null){
		    UIManager.instance.ShowPanel(UIAdvertisement.UIAdsName, 0);
		    LTUIInterface.instance.setState(-1);
	    }
        
	}

	void OnEnable(){
		// Shared static flag: it is set false by the handlers that open another screen and set
		// true again whenever this menu is enabled.
		MainMenuState = true;
		if(isStart)
		{
			isStart = false;
			StopAllCoroutines();
			// Stopped and started by name so that no earlier copy of the delayed animation runs
			// alongside it.
			StartCoroutine("doCreateHeroAni");
		}
	}

    public static bool MainMenuState = true;

	IEnumerator doCreateHeroAni(){
		yield return new WaitForSeconds(0.3f);
		createheroAni ();
	}

	void Update () {

		if (GetComponent<Animation>() != null && LTUIInterface.instance != null)
		{
			// The menu animation runs only in state 0; any other state, such as 5, 6 or 7 set by
			// the panel handlers, freezes it.
			if (LTUIInterface.instance.getState() != 0)
			{
				GetComponent<Animation>().enabled = false;
			}
			else
			{
				GetComponent<Animation>().enabled  = true;

				//play animation
				if ((Time.realtimeSinceStartup % 10) < 1 && (Time.realtimeSinceStartup-  Time.deltaTime)% 10 > 9)
				{
					if (GetComponent<Animation>() != null && !GetComponent<Animation>().IsPlaying(UIconfig.actionName [1]))
					{
						PlayAnimOneMore();
					}
				}
			}
		}

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is handled only in state 0, so it does nothing while a sub-panel has changed
            // the state.
            if (LTUIInterface.instance.getState() == 0)
            {
                onClose();
            }
        }
	}

    public void FlushAll()
    {
        Item curItem = ItemManager.instance.GetItem(heroId);
        // Five star slots are always drawn. A hero at Level 3 gets "smallstart" in slots 0–2 and
        // the other sprite in slots 3–4.
        int level = 5;

        heroName.text = curItem.name;

        for (int i = 0; i < level; i++)
        {
            if (i < curItem.Level)
            {
                herolife[i].spriteName = "smallstart";
            }
            else
            {
                herolife[i].spriteName = "smallxiaoxinxin";
            }
        }
    }

	public GameObject[] GetAnim()
	{
		return RolesAni;
	}

	void createheroAni()
	{

        if (GetComponent<Animation>() == null)
        {
            Debug.Log("PlayRoleAni.");

            RolesAni[0].SetActive(false);
            RolesAni[0].SetActive(true);
            for (int i = 1; i < UIconfig.RoleMax; ++i)
            {
                RolesAni[i].SetActive(false);
            }


        }



		if(isStart)
		{
			isStart = false;
			GetComponent<Animation>().Play(UIconfig.actionName[0]);
            
		}
        
		return;
	}

    public void onSelectHero(GameObject obj, int delta)
	{
		ItemID curHeroId = heroId;
        
        selectIndex += delta;

        if (selectIndex < 0)
        {
            selectIndex = UIconfig.RoleMax - 1;
        }

        // Index 0 maps to hero 100. Stepping right from RoleMax - 1 gives RoleMax, and the modulo
        // maps it back to 100.
        heroId = (ItemID)(100 + (selectIndex % UIconfig.RoleMax));
		// Stored globally so that onClickActionB and other screens can read the current choice.
		DataController.instance.CurSelectRoleIdInUI = (int)heroId;
	
		int i = 0;
		for(; i < UIconfig.RoleMax;i++)
		{
			if(100 + i == (int)heroId)
			{
				herotext[i].SetActive(true);
                heroselected[i].spriteName = "select_ok";
			}
			else
			{
				herotext[i].SetActive(false);
                heroselected[i].spriteName = "select";
			}
		}
        
		// Only the model whose slot matches the new hero is left active.
		for(i = 0; i < RolesAni.Length; i++)
		{
			if(100 + i == (int)heroId)
			{
				RolesAni[i].SetActive(true);
			}
			else
			{
				RolesAni[i].SetActive(false);
			}
		}


        // The showcase restarts when the hero changed or when the showcase clip is not already
        // playing. Repeated presses on the same hero do not cut a running showcase.
        if ((GetComponent<Animation>().IsPlaying(UIconfig.actionName[1]) == false) || (curHeroId != heroId))
        {
            PlayAnimOneMore();
        }
		
	    FlushAll ();

        // Passes the new id so the coroutine can decide whether to play the voice line.
        StartCoroutine("waitAMoment", heroId);
	}

    [HideInInspector]
    public bool lockselectHero = false;
    ItemID heroMusicID = (ItemID)100;
    /// <summary>
    /// Plays a hero's voice line at most once per 2.3 s while the same hero stays selected.
    /// Switching to another hero clears the lock, so the new hero's line starts at once.
    /// </summary>
    IEnumerator waitAMoment(ItemID HeroId)
    {
        if (heroMusicID != HeroId)
        {
            heroMusicID = HeroId;
            lockselectHero = false;
        }

        if (!lockselectHero)
        {
            lockselectHero = true;
            MusicManager.self.PlayPlayerChoose((int)HeroId - 100);
            yield return new WaitForSeconds(2.3f);

            lockselectHero = false;
        }
    }

	public void onLeft(){
        MusicManager.self.playButtonClick();
        onSelectHero (null, -1);
	}
	public void onRight(){
        MusicManager.self.playButtonClick();
        onSelectHero (null, 1);
	}

	public void onPlay()
	{
        MusicManager.self.playButtonClick();
		if(UIManager.instance == null)
		{
			Debug.LogError("UIManager instance is null");
			return;
		}


        // The hero index is rebuilt from heroId, so heroId must already lie between 100 and 100 +
        // RolesAni.Length - 1.
        GameObject curPlayer = RolesAni[((int)heroId - 100)].gameObject;
        ParticleSystem[] ChildParticleSystems = curPlayer.transform.GetComponentsInChildren<ParticleSystem>();
        // Stop followed by Clear removes particles already in flight, not just the emission, so no
        // effects remain visible after leaving.
        for (int i = 0; i < ChildParticleSystems.Length; i++)
        {
            ChildParticleSystems[i].Stop();
            ChildParticleSystems[i].Clear();
        }
		
        roles.gameObject.SetActive(false);
        
        UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
        
        // State 7 takes the menu out of state 0, which freezes its animation and disables its
        // Escape handling.
        LTUIInterface.instance.setState(7);

		UIUpdateHero curpanel = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
		if(curpanel != null)
        {
            curpanel.ConditionToGantanhao();
			GameObject newroles = curpanel.roles.gameObject;

			GameObject[] curRolesAni = curpanel.GetAnim();
			Animation anima = curpanel.GetComponent<Animation>();

            // The refresh is sent by message to the panel object, so any component on it with a
            // FlushAll method receives it.
            UIManager.instance.GetPanel("UpdatePropertyPanel").SendMessage("FlushAll");
            MusicManager.self.PlayChooseHero();
            
		}

      
		
		UIManager.instance.HidePanel ("MainMenuPanel", false);
	    // Sent to the object named "Game", which must exist in the scene when this runs.
	    GameObject.Find("Game").SendMessage("Visible");
	}

    public void onSm()
    {
    }

	public void onKf()
	{
        AldeniaManager.instance.aldeniaSDK.openKefu();

        Debug.Log("onSm3");
    }

    public void onSm3()
    {
        MusicManager.self.playButtonClick();

		Debug.Log ("onSm3");
	}

    public void onSm4()
    {
        MusicManager.self.playButtonClick();
        
        Debug.Log(" onSm4");
	}

	public void onClickActionA()
	{
		MainMenuState = false;
        MusicManager.self.playButtonClick();
		
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "normal");
	}

	public void onClickActionB()
	{
        Debug.Log(" onClickActionB");
		MainMenuState = false;
		
		MusicManager.self.PlayDialogOut_In();

        ActivityCenterManager.instance.gameObject.GetComponent<ActivityCenterTest>().OnActivity();

        // Reads the id from DataController instead of the heroId field, so it relies on the value
        // that onSelectHero last wrote there.
        int heroId = DataController.instance.CurSelectRoleIdInUI;
        int heroIndex = heroId - 100;

        GameObject curPlayer = RolesAni[heroIndex].gameObject;
        ParticleSystem[] ChildParticleSystems = curPlayer.transform.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < ChildParticleSystems.Length; i++)
        {
            ChildParticleSystems[i].Stop();
            ChildParticleSystems[i].Clear();
        }
        // The hero's particle object is switched off, and PlayAnimOneMore switches it back on.
        ROLES_Particle[heroIndex].gameObject.SetActive(false);
	}

    public void onBaidu1813()
    {
    }

	public void onClickSetting()
	{
		MusicManager.self.playButtonClick();
        
		// Toggles the settings object: each click flips it between shown and hidden.
		if (settingObj.activeSelf)
        {
			settingObj.SetActive(false);
		}
        else
        {
			settingObj.SetActive(true);
		}
        
        

        Debug.Log("onClickSetting");
      
	}

	public void onClickRank()
	{
		MusicManager.self.playButtonClick();
        Debug.Log("onClickRank");
        
	}

    public void onClickMusic(GameObject obj)
    {
        LTUIInterface.instance.IsSoundOn = !LTUIInterface.instance.IsSoundOn;
        MusicManager.self.playButtonClick();

        if (LTUIInterface.instance.IsSoundOn)
        {
            UILoopMusicManager.self.PlayUIBackMusic();
        }else
        {
            UILoopMusicManager.self.PauseUIBackMusic();
        }
        

        // The clicked object must have a child named "Background" holding a UISprite.
        UISprite curSprite = obj.transform.FindChild("Background").GetComponent<UISprite>();
        curSprite.spriteName = LTUIInterface.instance.IsSoundOn ? "main_music" : "main_unmusic"; 

        Debug.Log("onClickMusic");
    }

	public void onClickHelp()
	{
		MusicManager.self.PlayDialogOut_In();
		
		MainMenuState = false;
		
		// Opens the panel with 1200 as its second argument, then uses state 5, which the about
		// screen's 6 and the upgrade screen's 7 are kept apart from.
		UIManager.instance.ShowPanel("MainHelpPanel", 1200);
        LTUIInterface.instance.setState(5);

		UIMainHelp curpanel = UIManager.instance.GetPanel("MainHelpPanel").GetComponent<UIMainHelp>();
		// The tween is played forward only when the panel and its tp reference are present.
		if(curpanel != null && curpanel.tp != null)
			curpanel.tp.PlayForward();
	}

	public void onClickAbout()
	{
		MusicManager.self.PlayDialogOut_In();
		
		MainMenuState = false;
		
		UIManager.instance.ShowPanel("MainAboutPanel", 1200);
        LTUIInterface.instance.setState(6);

		UIMainAbout curpanel = UIManager.instance.GetPanel("MainAboutPanel").GetComponent<UIMainAbout>();
		if(curpanel != null && curpanel.tp != null)
			curpanel.tp.PlayForward();
	}

	public void onClose()
	{
        MusicManager.self.playButtonClick();
	}

    public void PlayAnimOneMore()
    {


        int heroIndex = (int)heroId - 100;

        // The effect is set to play on awake, so it starts whenever its object is reactivated.
        ROLES_Particle[heroIndex].playOnAwake = true;
        GetComponent<Animation>().Play(UIconfig.actionName[1]);
        // Queuing clip 0 behind clip 1 returns the menu to its base animation once the showcase
        // ends.
        GetComponent<Animation>().PlayQueued(UIconfig.actionName[0]);
        ROLES_Particle[heroIndex].Stop();
        // Clearing before Play restarts the effect from an empty state instead of layering it over
        // leftover particles.
        ROLES_Particle[heroIndex].Clear();
        ROLES_Particle[heroIndex].Play();
        ROLES_Particle[heroIndex].gameObject.SetActive(true);
    }
}
