/*
 * Runs the mode-selection main menu and its buttons. Unity calls Awake, then OnEnable, then Start.
 * Awake resets the panel's flags and the login and reward managers, and either shows a network
 * panel or starts the payment operator. Every OnEnable sets up music, the top banner, the lottery
 * or gift popup and which buttons are visible for the platform and channel. Start runs once: it
 * registers payment callbacks, grants one-time rewards tracked in PlayerPrefs and may open the
 * seven-day panel. Choosing a mode stores the start source and the mode, shows the role panel and
 * hides this one.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Spine.Unity;


public class SelectModePanel : MonoBehaviour
{
    /// <summary>
    /// Key used both for UIManager show and hide calls and for DataController's first-visit
    /// tracking of this page.
    /// </summary>
    public const string Name ="SelectModePanel";

    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened panel.
    /// </summary>
    public static SelectModePanel instance;
    public UIAtlas OldHeroAtlas;
    public UIAtlas OldPetsAtlas;
    public UIAtlas NewHeroAtlas;
    public UIAtlas NewPetsAtlas;
    /// <summary>
    /// Seconds PlayVoiceLuckyComeSay waits before switching from the opening music to the normal
    /// background music.
    /// </summary>
    public float fVoiceLengthOfAnnimersory;
    public GameObject PrefabUISnowfall;
    public SkeletonAnimation spineAdventure;
    public SkeletonAnimation spineClassic;

    public UISprite spMusic;
    /// <summary>
    /// Settings buttons that showSettings animates as a group; when no more-game entry exists, the
    /// last element is left out.
    /// </summary>
    public LTAnimation[] buttonAnimas;
    public GameObject objEndless;
    public GameObject objNewActivity;
    public UISprite spNewActivity;
    public GameObject objKefu;
    public GameObject objMoreGame;
    public GameObject rl360ChannelLogin;
    public GameObject rlActivity;
    public LTAnimation mTopAnima;

    public UIButton buttonQB;
    public UISprite spButtonQB;
    /// <summary>
    /// True from Awake until the end of Start; because the first OnEnable comes before Start, only
    /// that first enable plays PlayLuckComeBgMusic.
    /// </summary>
    private bool bIsFirstEnterUI = true;
    /// <summary>
    /// Guards the one-time CallInitSDK in Start and is cleared again in Awake.
    /// </summary>
    private bool bIsCallInitSDKDone = false;
    public int payItemId;

    //默认活动banner图
    public UITexture spNewActivityTexture;
    public GameObject m_objectChanel4399;
    public GameObject closeBtn;
    public GameObject objDataRecoverBtn;

    //登录按钮
    public GameObject objQihooLoginBtn;
    public GameObject objAnZhiLoginBtn;

    void Awake()
    {
        instance = this;
        // instance is this object, so these lines reset this panel's own flags.
        instance.bIsFirstEnterUI = true;
        instance.bIsCallInitSDKDone = false;

        // For this channel the warrior gift is marked as bought and big gifts are switched off
        // before OnEnable checks CanShowWarriorGift.
        if (GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_TYPE_133WAN)
        {

            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            UIBigGiftsManager.instance.NeedShowBigGifts = false;
        }
        if(null != PrizeCupDataManager.instance)
            PrizeCupDataManager.instance.initLoginDateData();

        if(null != SevenDayLoginManager.instance)
            SevenDayLoginManager.instance.ResetData();

        PetSpineAnimationManager.initSpineAnimationAssetData(false);

        // The stored pet death time is cleared to 0 every time the panel wakes.
        PlayerUtils.Save("dead_log_time",0); //清空宠物死亡时间
        // A non-iOS device with no internet gets the network panel and skips operator init; on iOS
        // InitOperator always runs.
        if (!PaymentManager.instance.paymentSdk.isHaveInternet && !DataController.IsIos)
        {

            UIManager.instance.ShowPanel("NetworkLinkPanel", 2000);
        }
        else
        {
            PaymentManager.instance.paymentSdk.InitOperator();
        }

        if (PaymentManager.instance.paymentSdk.isCUCard()||AldeniaManager.instance.aldeniaSDK.IsCU())
        {
            CUUserPanel.Show();
        }

    }
    public void OnClick4399()
    {
        AldeniaManager.instance.aldeniaSDK.ShowSignPage();
    }
    void OnEnable()
    {
        // Only Android is capped at 30 fps; other platforms keep their current target.
        if (RuntimePlatform.Android == Application.platform)
            Application.targetFrameRate = 30;

		GameDataManager.CurrentGaming = false;
        bool hasBoughtRoleGift = RoleConfig.hasBoughtRoleGift();
        bool hasBoughtPetGift = PetManager.SharedPetManager().hasBoughtPetGift();

        if (!bIsFirstEnterUI)
            UIBgMusicManager.instance.Play(true);
        else
            UIBgMusicManager.instance.PlayLuckComeBgMusic(true);

		//显示smartction广告
		if(SDKManager.instance.sdkInstance.ShowInitBanner(true))
		{
			// The top bar animates in only when the SDK reports that the banner is shown;
			// GoSelectRole runs the outro the same way.
			if(null != mTopAnima)
			{
				mTopAnima.startIntro(false);
			}
		}

        rl360ChannelLogin.SetActive(false);
        rlActivity.SetActive(false);

		// The start source is reset to 0 here; the mode buttons later set 1 for classic or 2 for
		// adventure.
		GameDataManager.setVal (G_DataType.STARTGAME_FROM, 0);
		
		    
		// Six colon-separated fields from the server; the all-zero default never passes the chance
		// test below.
		string lottery = ServerData.GetStringParam ("islotteryopen", "0:0:0:0:0:0");
		
		// Field 1 is a chance: Random.Range(1,100) on ints gives 1..99, so a value of 30 opens the
		// lottery on rolls 1..29 (29 of 99). If the split does not give exactly six parts, the
		// code falls through to the warrior-gift check.
		string[] vals_lottery = lottery.Split(':');
		
		//随机成功的可能性
		if(vals_lottery.Length == 6 && UnityEngine.Random.Range(1,100) < int.Parse(vals_lottery[1]))
		{
			AldeniaManager.instance.aldeniaSDK.ShowLotteryPage();
		}
		else if (UIBigGiftsManager.instance.CanShowWarriorGift(BigGiftsShowPostion.SelectModelUI))
		{
			// The open time for this position is stored before the gift is shown.
			UIBigGiftsManager.instance.SaveGiftAlreadyOpenTime(BigGiftsShowPostion.SelectModelUI);
			UIBigGifts.Show(BigGiftsType.Warrior,BigGiftsShowPostion.SelectModelUI);
		}
        // ShowSnow only turns on and resets the two mode spine animations.
        ShowSnow();


        if (null != DownloadImageManager.instance)
            DownloadImageManager.instance.StartDownloadBossActImage();

        if (GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_BAIDU)
            SDKManager.instance.sdkInstance.ShowBannerAd(true);
        // Invoke finds the method by its string name, so renaming ShowDoubleGiftBox breaks this
        // 0.2 s delayed call.
        Invoke("ShowDoubleGiftBox", 0.2f);

        if (AldeniaManager.instance.aldeniaSDK.is4399() && ServerData.GetIntParam ("is4399",0)==1)
        {
            // Shown only when both the SDK check and the server flag "is4399" equal to 1 hold.
            m_objectChanel4399.SetActive(true);
        }
        else
        {
            m_objectChanel4399.SetActive(false);
        }

        if (DataController.IsIos)
        {
            // The close button is hidden on iOS and shown everywhere else.
            closeBtn.SetActive(false);
        }
        else
        {
            closeBtn.SetActive(true);
        }

        if (DataController.IsIos)
        {
            // On iOS the video call always runs; on other platforms it runs only when GMGSDKAssist
            // reports ads are open.
            IosFreeVideoManager.PlayVideo(1,0,0,null);
        }
        else
        {
            if (GMGSDKAssist.isAdsOpen())
            {
                GMGSDKAssist.AndroidPlayVideo(1, 0, 0, null);
            }
        }

        // The login buttons are refreshed on every enable, so they track the latest login state.
        CheckLoginBtn();
    }

    void ShowDoubleGiftBox()
    {
        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.主界面);
    }

    void Start()
    {
        //首次进入游戏记录进入时间
        string tmpInitTime = PlayerUtils.GetString(Online_Reward_Mananger.LastGetTime(),"");
        // An empty string means no time was ever stored, so the current tick count is saved only
        // once.
        if(tmpInitTime == "")
        {
            PlayerUtils.Save(Online_Reward_Mananger.LastGetTime(),System.DateTime.Now.Ticks.ToString());
        }
        DevieceLogManager.instance.SendFinish();
        PaymentManager.instance.RegisterCallBack(new OnPaymentCallbackImpl());
        PaymentManager.instance.RegisterCostCurrencyCallback(new OnPayCoinOrDiamondCallbackImpl());
        DataController.instance.tryGiveReward();
        UIMusicManager.instance.PlayEnterGame(true);
        // Started by name; the string must match the coroutine method below.
        StartCoroutine("PlayVoiceLuckyComeSay");
        // Later OnEnable calls now play the normal background music.
        bIsFirstEnterUI = false;

        StartCoroutine(ShowAd());

		//首次进入游戏发放礼品
		if(DataController.instance.isFirstEnterPage(SelectModePanel.Name))
		{
			// isFirstEnterPage is tested before saveEnterPage marks the page further down, so this
			// starter pack is granted only on the first visit.
			ItemManager.instance.AddItem(ItemID.XINYANG, 100);		
			ItemManager.instance.AddItem(ItemID.TEST_MONEY2, 20);		
			ItemManager.instance.AddItem(ItemID.TEST_MONEY3, 5000);	
			ItemManager.instance.AddItem(ItemID.TOOL_CAMERAID_1001,1);	
			ItemManager.instance.AddItem(ItemID.TOOL_SLOWDOWN_1000,1);
			ItemManager.instance.AddItem(ItemID.TOOL_REBUILD_1344,1);	
			ItemManager.instance.AddItem(ItemID.BUFF_HIDE_1002,1);	

			// The gold and diamond amounts in this text are fixed strings matching the TEST_MONEY3
			// (5000) and TEST_MONEY2 (20) grants above.
			string rewardGiftStr = "第一次游戏奖励\n";
			rewardGiftStr+="金币 x 5000\n钻石 X 20\n";
			rewardGiftStr+= ItemManager.instance.GetItem(ItemID.XINYANG).name + 
				" x 100\n";	
			rewardGiftStr+= ItemManager.instance.GetItem(ItemID.TOOL_CAMERAID_1001).name + 
				" x 1\n";		
			rewardGiftStr+= ItemManager.instance.GetItem(ItemID.TOOL_SLOWDOWN_1000).name + 
				" x 1\n";		
			rewardGiftStr+= ItemManager.instance.GetItem(ItemID.TOOL_REBUILD_1344).name + 
				" x 1\n";		
			rewardGiftStr+= ItemManager.instance.GetItem(ItemID.BUFF_HIDE_1002).name + 
				" x 1\n";		
			// GivePaoZhu adds its line only the first time it pays out, otherwise it adds "".
			rewardGiftStr += GivePaoZhu();
			
			UIManager.instance.showAlertTip(rewardGiftStr);

		}
		else
		{
			// On later visits the alert text is whatever GivePaoZhu returns, which is "" once the
			// firecracker pieces were given.
			UIManager.instance.showAlertTip(GivePaoZhu());
		}
        //判断是否有蛋，如果没有强制给一个
        int num = PlayerUtils.GetInt("send_egg_times",0);

        // A stored count of 0 means no egg was given yet; one egg is added and the counter set to
        // 1, so this runs once per save.
        if (num <=0)
        {
            ItemManager.instance.AddItem(ItemID.TOOL_EGG,1);
            PlayerUtils.Save("send_egg_times",1);
        }
		

        // Must stay after the first-visit check above; marking the page earlier would skip the
        // starter pack.
        DataController.instance.saveEnterPage(SelectModePanel.Name);

        CheckIosHandle();
       
        // The customer-service button is hidden when any of these four SDK variant checks is true.
        bool bShow = (AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM() 
                      || AldeniaManager.instance.aldeniaSDK.IsCU() || AldeniaManager.instance.aldeniaSDK.IsCX());
        objKefu.SetActive(!bShow);

        AldeniaManager.instance.RegisterUIInf(new OnNoNetCallback());

        VipManager.instance.Initialize(new VIPInfImpl());

        //尝试显示联运首页
        SDKManager.instance.sdkInstance.ShowAD();


		Item item = ItemManager.instance.GetItem(ItemID.STAR_PIECE);
		//步长延长到700米
		float mMaxOffsetOnZ = item.Count > 0 ? 700f : 200f;
		// Owning at least one STAR_PIECE raises MAX_OFFSETZ from 200 to 700.
		GameDataManager.setVal(G_DataType.MAX_OFFSETZ,mMaxOffsetOnZ);



		// One-shot request: the level panel is shown, hidden again with false, and the flag
		// cleared so later Starts skip it.
		if(ConstClass.showLevelInSelect)
		{

			UIManager.instance.ShowPanel("Game_LevelPanel",0);
			UIManager.instance.HidePanel("Game_LevelPanel", false);
			ConstClass.showLevelInSelect = false;

		}

        #region 默认显示banner活动图

        if (spNewActivityTexture != null)
        {
            // The callback shows the downloaded texture on success and falls back to the sprite
            // otherwise; it checks the texture for null again inside.
            AldeniaManager.instance.aldeniaSDK.RegisterActLogo(spNewActivityTexture, true, (bool result) =>
                {
                    if(result && spNewActivityTexture != null)
                    {
                        spNewActivityTexture.gameObject.SetActive(true);
                        spNewActivity.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (spNewActivityTexture != null)
                            spNewActivityTexture.gameObject.SetActive(false);
                        spNewActivity.gameObject.SetActive(true);
                    }
                });
        }
        #endregion

		//iby demo提前初始化SDK
		if(GameDataManager.getCurrentChannel()== GameChannel.CHANNEL_TYPE_DORMOUSE &&
			 !bIsCallInitSDKDone)
		{
			// The flag is set before the call and is reset only in Awake.
			bIsCallInitSDKDone = true;
			PaymentManager.instance.paymentSdk.CallInitSDK();
		}

        SevenDayLoginManager sMgr = SevenDayLoginManager.instance;
        // The seven-day panel opens only when the maximum login day is 1, this is today's first
        // entry and the reward is not yet taken; the first-entry flag is cleared so it does not
        // open again.
        if(1 == PrizeCupDataManager.instance.getLoginDayMax() && 
            sMgr.isFirstEnterGameToday && !sMgr.bIsLoginRewardGotten)
        {
            sMgr.isFirstEnterGameToday = false;
            SevenDayLoginPanel.Show();
        }
    }     

    IEnumerator PlayVoiceLuckyComeSay()
    {
        // After the configured delay, the opening music is replaced by the normal background
        // music.
        yield return new WaitForSeconds(fVoiceLengthOfAnnimersory);
        UIBgMusicManager.instance.Play(true);
    }

	void ShowSnow()
	{
        spineAdventure.gameObject.SetActive(true);
        // Reset followed by a manual Update, so each skeleton is rebuilt and posed right away.
        spineAdventure.Reset();
        spineAdventure.Update();

        spineClassic.gameObject.SetActive(true);
        spineClassic.Reset();
        spineClassic.Update();
    }

	void ShowSnowFall()
	{
		// The instance is placed under the object named "Camera" with fixed local values; if no
		// such object exists it keeps the prefab's own transform.
		GameObject go = GameObject.Instantiate (PrefabUISnowfall)as GameObject;
        GameObject target = GameObject.Find("Camera");
		if ( null!= target )
		{
            go.transform.parent = target.transform;
			go.transform.localPosition = new Vector3 (391.936f, 1321.539f, -433f);
			go.transform.localRotation = Quaternion.Euler(new Vector3(90,-89.56622f,0));
			go.transform.localScale = new Vector3(6.81f,30,30);
        }
    }

    string GivePaoZhu()
    {
        // The PlayerPrefs flag makes the grant one-time: two firecracker pieces and a text line
        // the first time, "" afterwards.
        if (PlayerPrefs.GetInt("New_Year_Activity_Give_User_Firecrack", 0) == 0)
        {
            ItemManager.instance.AddItem(ItemID.FIRECRACKER_PIECE, 2);

            PlayerPrefs.SetInt("New_Year_Activity_Give_User_Firecrack", 1);
            PlayerPrefs.Save();

            string s = ItemManager.instance.GetItem(ItemID.FIRECRACKER_PIECE).name + " x 2\n";
            return s;
        }
        return "";
    }

    public IEnumerator ShowAd()
    {
        // Waits 0.1 s before asking the SDK for its start ad; the final yield only adds one more
        // frame.
        yield return new WaitForSeconds(0.1f);
        AldeniaManager.instance.aldeniaSDK.showInitAd();
        yield return 1;
    }

    void OnDisable()
    {
        // PlayerPrefs are written to disk whenever the panel is disabled.
        PlayerPrefs.Save();
    }
    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        PlayerPrefs.Save();

        // ExitGame is invoked by name 0.2 s after the click sound starts.
        Invoke("ShowExitGame", 0.2f);            
    }

    void ShowExitGame()
    {
        SDKManager.instance.sdkInstance.ExitGame();
    }

    public void OnClickSetting()
    {
        UIMusicManager.instance.PlayButton(true);
        showSettings(false);
    }

    void showSettings(bool forceHide)
    {
        UIMusicManager.instance.PlayButton(true);
        // The music icon is synced to the current sound setting each time the menu toggles.
        spMusic.spriteName = LTUIInterface.instance.IsSoundOn ? "main_music" : "main_unmusic";
       

        int iLength = buttonAnimas.Length;
        if (!PaymentManager.instance.paymentSdk.haveMoreGame())
        {
            objMoreGame.SetActive(false);
            // With no more-game entry that button is hidden and the last array element is left out
            // of the loops below.
            iLength--;
        }

        
        // forceHide reactivates each counted button and plays its outro.
        if (forceHide)
        {
            for (int i = 0; i < iLength; ++i)
            {
                buttonAnimas[i].gameObject.SetActive(true);
                buttonAnimas[i].startOutro();                
            }
        }
        else
        {
            // The first button's status decides for the whole group: if it is intro complete or
            // mid-intro every button plays its outro, otherwise every button plays its intro.
            if (buttonAnimas[0].mStatus == LTAnimation.AnimaStatus.STATUS_INTRO_COMPLETE ||
                buttonAnimas[0].mStatus == LTAnimation.AnimaStatus.STATUS_INTROING)
            {
                for (int i = 0; i < iLength; ++i)
                {
                    buttonAnimas[i].startOutro();                    
                }
            }
            else
            {
                for (int i = 0; i < iLength; ++i)
                {
                    buttonAnimas[i].startIntro(false);                    
                }
            }
        }
    }
    public void OnClickServiceButton()
    {
        UIMusicManager.instance.PlayButton(true);

        AldeniaManager.instance.aldeniaSDK.openKefu();
    }
    public void OnClickMoreGameButton()
    {
        UIMusicManager.instance.PlayButton(true);

        // Toggles the sound setting, then starts or pauses the looping UI music to match and
        // updates the icon.
        LTUIInterface.instance.IsSoundOn = !LTUIInterface.instance.IsSoundOn;
        MusicManager.self.playButtonClick();

        if (LTUIInterface.instance.IsSoundOn)
        { 
            UILoopMusicManager.self.PlayUIBackMusic();
        }
        else
        {
            UILoopMusicManager.self.PauseUIBackMusic();
        }

        spMusic.spriteName = LTUIInterface.instance.IsSoundOn ? "main_music" : "main_unmusic";
    }

    /// <summary>
    /// The attribute adds this method to the component's context menu in the Unity editor.
    /// </summary>
    [ContextMenu("测试广告移位")]
    public void TestAd()
    {
        if (null != mTopAnima)
        {
            // Toggles the top bar: if its outro is complete the intro plays, in any other state
            // the outro plays.
            if (mTopAnima.mStatus == LTAnimation.AnimaStatus.STATUS_OUTRO_COMPLETE)
            {
                mTopAnima.startIntro(false);
            }
            else
            {
                mTopAnima.startOutro();
            }
        }
    }

    public void OnClickAboutButton()
    {
        UIMusicManager.instance.PlayButton(true);

        NotePanelUI.Show(NoteType.About);
    }

    public void OnClickHelpButton()
    {
        UIMusicManager.instance.PlayButton(true);

        NotePanelUI.Show(NoteType.Help);
    }

    public void OnClickMusicButton()
    {
        UIMusicManager.instance.PlayButton(true);

        LTUIInterface.instance.IsSoundOn = !LTUIInterface.instance.IsSoundOn;
        // Turning sound on restarts background music; turning it off stops both the background
        // music and the UI sound manager.
        if (LTUIInterface.instance.IsSoundOn)
        {
            UIBgMusicManager.instance.Play(true);
        }
        else
        {
            UIBgMusicManager.instance.Stop();

            UIMusicManager.instance.Stop();
        }
        spMusic.spriteName = LTUIInterface.instance.IsSoundOn ? "main_music" : "main_unmusic";
    }

    public void OnClickMoreGame()
    {
        PaymentManager.instance.paymentSdk.startMoreGame();
    }

    public void OnClickSevenDayLogin()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "模式选择界面", "七日登陆按钮", "");
        UIManager.instance.ShowPanel(SevenDayLoginPanel.Name, 0);
    }

    public void OnClickNewActivity()
    {
        
        // The internet check comes first, so offline players see the network alert instead of the
        // activity result.
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，请检查您的网络是否正常！");
            return;
        }

        if (!AldeniaManager.instance.aldeniaSDK.showActivityPage(false))
        {
            UIManager.instance.showAlertTip("活动暂未开启！");
        }
        else
        {
            AldeniaManager.instance.logSender.SendTmpLog(-110, -1, -1, null);
            Debug.LogError("Test");
        }
    }

    public void OnClickActivityCenter()
    {
        UIManager.instance.ShowPanel("ActivityUI", 50);
        AldeniaManager.instance.logSender.SendTmpLog(-111, -1, -1, null);
    }

    public void OnClickVIP()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "模式选择界面", "VIP按钮", "");
        UIManager.instance.ShowPanel("VIPShowPanel", 50);
    }

    public void OnClickClassicMode()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "模式选择界面", "经典模式", "");
        UIMusicManager.instance.PlayButton(true);
		// 1 marks a classic start; OnEnable resets it to 0.
		GameDataManager.setVal (G_DataType.STARTGAME_FROM, 1);
		this.GoSelectRole(GameMode.Classic);
    }

    public void OnClickAdventureMode()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "模式选择界面", "冒险模式", "");
        UIMusicManager.instance.PlayButton(true);
		GameDataManager.setVal (G_DataType.STARTGAME_FROM, 2);
		this.GoSelectRole(GameMode.Adventure);
    }

    private void GoSelectRole(GameMode mode)
    {
        // The stored Y position for this panel is reset to -1 before leaving it.
        GameDataManager.setVal(G_DataType.SELECT_MODE_PANEL_POS_Y, -1);

		//隐藏显示smartction广告
		if(SDKManager.instance.sdkInstance.ShowInitBanner(false))
		{
			if(null != mTopAnima)
			{
				mTopAnima.startOutro();
			}
		}

        UIBgMusicManager.instance.Play(false);
        DataController.instance.CurSelectGameMode = mode;
        // The mode is stored in DataController before the role panel opens, and this panel is
        // hidden after it is shown.
        RolePropertyPanel.Show(SELECT_INDEX.NORMAL, Name, null, true, false);
        UIManager.instance.HidePanel(SelectModePanel.Name, false);
    }

	public void OnClickMech()
	{
        UIPackageMech.Show();
    }

    
    public void OnClickMonth()
    {
        UIPackageMonth.Show();
    }

    public static void SetButtonSprite(UIButton button, UISprite sprite, string spriteName)
    {
        // All four button states use the same sprite, so the button looks the same on hover, press
        // and disable.
        button.normalSprite = spriteName;
        button.disabledSprite = spriteName;
        button.hoverSprite = spriteName;
        button.pressedSprite = spriteName;

        sprite.spriteName = spriteName;
    }



    public void Login()
    {
        SDKManager.instance.sdkInstance.Login();
    }

    //打开活动界面（2015.03.17）
    public void OpenActivity()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "role");
    }

    /// <summary>
    /// On iOS the more-game and activity objects are hidden and the restore button shown; elsewhere
    /// more-game follows the SDK and the restore button is hidden.
    /// </summary>
    void CheckIosHandle()
    { 
		if(DataController.IsIos)
		{
			objMoreGame.SetActive(false);
            objNewActivity.SetActive(false);
			objDataRecoverBtn.SetActive(true);
		}
		else
		{
			if (PaymentManager.instance.paymentSdk.haveMoreGame())
			{
				objMoreGame.SetActive(true);
			}
			else
			{
				objMoreGame.SetActive(false);
			}

            // This branch only switches the activity object on; when IsCM is true it keeps
            // whatever state it already had.
            if (!AldeniaManager.instance.aldeniaSDK.IsCM())
            {
                objNewActivity.SetActive(true);
            }

			objDataRecoverBtn.SetActive(false);
		}
    }
    //点击恢复应用内购买
    public void OnClickDataRecoverBtn()
    {
        if (DataController.IsIos)
        {
            // A stored value of 1 blocks a second restore; it is set inside the success callback
            // below.
            if (PlayerPrefs.GetInt("Restore_Transcation", 0) == 1)
            {
                UIManager.instance.showAlertTip("已经恢复过应用内购买，请勿重复恢复！");
            }
            else

                IOSSDKManager.instance.ShowIOSAlertView("恢复功能说明",
                    "当游戏卸载又重新安装时，\n点击”恢复“按钮，\n可以恢复该苹果账号上购买过的永久性物品\n(如角色、宠物、VIP等），\n但不包含钻石、金币等消耗性物品和游戏进度。",
                    "恢复", "关闭", new OnServerCallback((string index) =>
                    {
                        // Only index "0" from the alert starts the restore; any other value does
                        // nothing.
                        if (index.Equals("0"))
                        {
                            IOSPaymentManager.instance.restoreCompletedTransactions(new OnIOSPaySuccess((result, chargeId, productIdentifier) =>
                            {
                                // The flag is set for every restored product callback, before the
                                // product id is matched.
                                PlayerPrefs.SetInt("Restore_Transcation", 1);
                                //恢复VIP
                                if (productIdentifier.Equals("com.joym.armorhero.vip"))
                                {
                                    VipManager.instance.VipLevelUpToLevel(1);
                                    UIManager.instance.showAlertTip("特权已恢复");
                                }
                                    //恢复人物礼包
                                else if (productIdentifier.Equals("com.joym.armorhero.rolegifts"))
                                {
                                    // Roles use consecutive ItemIDs starting at ROLE_INDEX (i = 2
                                    // gives ROLE_INDEX + 2); each missing role is added and raised
                                    // to its configured minimum level.
                                    for (int i = 0; i < RoleConfig.RoleCount; ++i)
                                    {
                                        Item item = ItemManager.instance.GetItem((ItemID)((int)ItemID.ROLE_INDEX + i));
                                        RoleShownConfig mConfig = RoleConfig.getRoleShownConfig(item.itemId);

                                        if (item.Count <= 0)
                                        {
                                            ItemManager.instance.AddItem(item.itemId, 1);
                                        }

                                        if (item.Level < mConfig.minLevel)
                                        {
                                            ItemManager.instance.UpgradeItemTo(item.itemId, mConfig.minLevel);
                                        }
                                    }
                                    UIManager.instance.showAlertTip("人物礼包已恢复");
                                }
                                    //恢复精灵礼包
                                else if (productIdentifier.Equals("com.joym.armorhero.petgifts"))
                                {
                                    PetManager.SharedPetManager().setPetGiftHasBought();
                                    int count = PetManager.SharedPetManager().GetPetTotalCount();
                                    for (int i = 0; i < count; ++i)
                                    {
                                        // Pets use consecutive ItemIDs from PET_XIAOLULU; a newly
                                        // added pet also gets its skill item, and every pet is
                                        // raised to at least level 1.
                                        Item item = ItemManager.instance.GetItem((ItemID)((int)ItemID.PET_XIAOLULU + i));

                                        if (item.Count <= 0)
                                        {
                                            ItemManager.instance.AddItem(item.itemId, 1);
                                            //自动配备技能
                                            PetSkill ps = PetManager.SharedPetManager().getPetSkill((ItemID)item.itemId);
                                            ItemManager.instance.AddItem(ps.itemId, 1);

                                        }
                                        if (item.Level < 1)
                                        {
                                            ItemManager.instance.UpgradeItemTo(item.itemId, 1);
                                        }
                                    }
                                    UIManager.instance.showAlertTip("精灵礼包已恢复");
                                }
                                    //恢复机甲礼包
                                else if (productIdentifier.Equals("com.joym.armorhero.Jijia"))
                                {
                                    // Adds 1 - Count, so a count of 0 gets +1 and a count of 1
                                    // gets +0, leaving one mech either way.
                                    ItemManager.instance.AddItem(UIPackageMech.s_item.itemId, 1 - UIPackageMech.s_item.Count);
                                    UIManager.instance.showAlertTip("战神机甲已恢复");
                                }
                            }));
                        }
                    }));
        }
    }

    public void CheckLoginBtn()
    {
        // Both buttons are hidden first, then at most one is shown when its channel matches and
        // login has not succeeded.
        objQihooLoginBtn.SetActive(false);
        objAnZhiLoginBtn.SetActive(false);
        if (GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_360 && !DataController.s_Is_LoginSuccess)
        {
            objQihooLoginBtn.SetActive(true);
        }
        else if (GameDataManager.getCurrentChannel() == GameChannel.CHANNEL_ANZHI && !DataController.s_Is_LoginSuccess)
        {
            objAnZhiLoginBtn.SetActive(true);
        }
    }

    public void OnClickLoginBtn()
    {
        Debug.LogError("do it");
        SDKManager.instance.sdkInstance.Login();
    }
}
