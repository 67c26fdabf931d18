/*
 * Builds the end-of-run results panel and then sends the player back to the menu or into a new
 * run. When the panel is enabled, it reads the run's coins, kills, combo and distance from
 * LTUIInterface, grants the role's coin bonus, computes a score and, once per results screen,
 * creates up to four mission rows. The rows are revealed one at a time: missionShow starts the
 * first TweenScale, and each finished scale tween calls ShineflashOver to reveal the next row. The
 * menu, again and upgrade buttons each set a flag and slide TweenObj off-screen.
 * onTweenPositionFinished then reads that flag to decide which panels to hide or show and which
 * game state to enter.
 */
using UnityEngine;

public class UIGameAccount : MonoBehaviour {
    public static UIGameAccount instance;
    public UILabel coin;
    public UILabel addcoin;
    public UILabel enemykill;
    public UILabel distance;
    /// <summary>
    /// Sprite on the upgrade button; its parent carries the UIButton that is disabled at max level.
    /// </summary>
    public UISprite levelup;		//升级
    public UISprite level;
    public UILabel Score;			//积分
    public GameObject TweenObj;
    public TweenPosition tp;
    public GameObject Gamemissions;
    public GameObject missionsItems;
    /// <summary>
    /// One row per mission shown, created in OnEnable (at most 4). It is destroyed and set to null
    /// when the player leaves for the menu or starts again, so the next results screen builds new
    /// rows.
    /// </summary>
    private GameObject[] missionlist = null;
	
    void Start () {
        instance = this;
    }
    void OnEnable () {
        // Refreshes everything on each activation, so values always match the run that just ended.
        UIButton button = levelup.transform.parent.GetComponent <UIButton>();
        int rid = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem (rid);

        // Level 5 is treated as the cap. At the cap, the level icon is hidden and upgrading is
        // blocked. Below it, the icon comes from menulevelmoreIcon indexed by the current level.
        if (item.Level >= 5)
        {
            levelup.spriteName = "toplevel";
            level.gameObject.SetActive(false);
            button.isEnabled = false;
        }
        else
        {
            levelup.spriteName = "upgrade";
            level.spriteName = UIconfig.menulevelmoreIcon[item.Level];
            button.isEnabled = true;
        }

        int coinnum = LTUIInterface.instance.GetShowCoin();
		RoleLevelProperty roleLevelProperty = RoleConfig.getRoleLevelInfo (rid, item.Level);
		// Bonus shown to the player, with coinAddRate as a percentage. For example, 200 coins at a
		// rate of 50 gives (int)(200 * 0.5) = 100, shown as "+100". At a rate of 0, the label is
		// hidden.
		int addCoin = (int)(coinnum * (roleLevelProperty.coinAddRate / 100.0f));
		// Credits the run's coins multiplied by (1 + rate/100) in one call. The base amount here
		// comes from CurCoin on the game interface, not from the displayed coinnum.
		LTUIInterface.instance.AddPlayerCurrency (UICurrencyType.Coin, (int)(LTUIInterface.instance.getInterface().CurCoin() * (1 + roleLevelProperty.coinAddRate / 100.0f)));
        int enemynum = LTUIInterface.instance.GetShowEnemykill();
        int combonum = LTUIInterface.instance.GetShowMaxCombo();
        int distancenum = LTUIInterface.instance.GetShowDistance();

        coin.text = coinnum.ToString();

        if (addCoin == 0)
        {
            if (addcoin.gameObject.activeSelf)
            {
                addcoin.gameObject.SetActive(false);
            }
        }
        else
        {
            if (!addcoin.gameObject.activeSelf)
            {
                addcoin.gameObject.SetActive(true);
            }
            addcoin.text = "+" + addCoin.ToString();
        }
        
        enemykill.text = enemynum.ToString();
        distance.text = distancenum.ToString();
        // Score is the truncated sum coins*0.2 + kills*combo + distance*0.6. For example, 100
        // coins, 10 kills, combo 3 and 500 m give 20 + 30 + 300 = 350. onRank and onBackMenu parse
        // this label back into an int.
        Score.text = ((int)(coinnum * 0.2f + enemynum * combonum + distancenum * 0.6f)).ToString();

        //显示生存任务
        if (refreshMissionShow)
        {
            refreshMissionShow = false;
            int index = 0;
            int per_index = 1;
            // Shows the last min(4, Count) missions.
            int number = UIReadData.gameMissionsList.Count >= 4 ? 4 : UIReadData.gameMissionsList.Count;
            missionIndex = 0;
            if (number > 0)
            {
                missionlist = new GameObject[number];

                for (index= 0; index < number; ++index)
                {
                    // Mission keys are 1-based strings, and this picks the newest entries. With
                    // Count 6 and number 4, index 0..3 gives keys "3", "4", "5", "6". With Count
                    // 2, it gives "1" and "2".
                    per_index = UIReadData.gameMissionsList.Count + 1 - (number - index);
                    string mid = string.Empty + per_index;
                    UIGameMisson_State state = UIReadData.gameMissionsList[mid];
                    // Rows are created in their prefab's state. They only become visible when
                    // missionShow or ShineflashOver calls SetActive(true).
                    GameObject items = Instantiate(missionsItems) as GameObject;
                    items.name = "LASTMISSION" + index;
                    GameObject tools = items.transform.FindChild("toolsbox").gameObject;
                    GameObject shineflash = items.transform.FindChild("shineFlash").gameObject;
                    UISprite bg = tools.transform.FindChild("stateicon/Sprite").GetComponent<UISprite>();
                    UILabel bt = tools.transform.FindChild("Label").GetComponent<UILabel>();
                    if (state.isComplete)
                    {
                        bg.spriteName = "huizhang";
                    }
                    else
                    {
                        bg.spriteName = "dieover_lose";
                    }
                    bt.text = state.mission.mission_desc + state.mission.mission_value;

                    items.transform.parent = Gamemissions.transform;
                    items.transform.localScale = Vector3.one;
                    // Stacks rows downward in 45-unit steps under Gamemissions.
                    items.transform.localPosition = new Vector3(0f, -45 * index, 0f);

                    missionlist[index] = items;
                }
                // Starts the reveal chain at row 0, after missionIndex was reset to 0 above.
                missionShow();

                if (UIGameDieOver.instance.getMissionComplete ())
                {
                }
            }
        }             
    }

    /// <summary>
    /// Spends currency for an expendable rune mission. Only the five rune mission types do
    /// anything; every other type falls through the switch.
    /// </summary>
    private void GetRewardsCost(string equip_des, bool isexpanable, int costValue)
    {
        missionType type = UIMissionSystem.instance.getCurrentMissionType(equip_des);
        switch (type)
        {
            case missionType.Mission_Rune_Red:
            case missionType.Mission_Rune_Yellow:
            case missionType.Mission_Rune_Blue:
            case missionType.Mission_Rune_Green:
            case missionType.Mission_Rune_Cyan_blue:
                {
                    if (isexpanable)
                    {
                        // Turns the mission type's integer into a currency type by adding 5: 12 +
                        // (type - 7). The amount is negated so that AddPlayerCurrency subtracts
                        // costValue.
                        LTUIInterface.instance.AddPlayerCurrency((UICurrencyType)(12 + ((int)type - 7)), -costValue);                        
                    }                    
                }
                break;
        }
    }
    /// <summary>
    /// Grants an equipment slot's rewards at most once per hero and slot. The reward is marked as
    /// taken before anything is granted, so the same pair cannot pay out again later.
    /// </summary>
    private void GetAllReward(int heroID, int Indexid)
    {
        if (!RewardManager.getInstance().HasGetReward(heroID, Indexid))
        {
            RewardManager.getInstance().setHasGetReward(heroID, Indexid);
            //发奖
            UIEquipConstruct itemid = UIReadData.instance.getCurrentEquipData(heroID, Indexid);
            // Condition ids are 1-based, so 1 is subtracted to index mission_cons and the mission
            // totals.
            UIMissonConstruct mission1 = UIReadData.instance.mission_cons[itemid.Conditions[0] - 1];
            UIMissonConstruct mission2 = UIReadData.instance.mission_cons[itemid.Conditions[1] - 1];
            string equip_des1 = mission1.mission_Type;
            string equip_des2 = mission2.mission_Type;
            bool expandable1 = mission1.mission_expendable;
            bool expandable2 = mission2.mission_expendable;
            int curmissionnum1 = LTUIInterface.instance.getMissionTotalNum(itemid.Conditions[0] - 1);
            int curmissionnum2 = LTUIInterface.instance.getMissionTotalNum(itemid.Conditions[1] - 1);
            // The cost for each condition is the mission's total count, and it is charged only if
            // that mission is expendable.
            GetRewardsCost(equip_des1, expandable1, curmissionnum1);
            GetRewardsCost(equip_des2, expandable2, curmissionnum2);

            // Rewards is a table with one row per reward: column 0 holds the type and column 1 the
            // value. Types 1 to 4 adjust attack, max HP, skill cost and tool time. Any other type
            // is ignored.
            for (int index = 0; index < itemid.Rewards.GetLength(0); index++)
            {
                int PerRewardType = itemid.Rewards[index, 0];
                int PerRewardValue = itemid.Rewards[index, 1];

                switch (PerRewardType)
                {
                    case 1://攻击
                        UIconfig.EquipAttackAdd[heroID] += PerRewardValue;
                        LTUIInterface.instance.setRoleAttack(heroID, UIconfig.EquipAttackAdd);
                        break;
                    case 2://血量
                        LTUIInterface.instance.AddEquipOnMaxHp(heroID, PerRewardValue);
                        break;
                    case 3://技能耗蓝
                        // Skill cost and tool time change all five slots of the hero by the same
                        // amount, and the full table is then pushed to the interface.
                        for (int i = 0; i < 5; i++)
                        {
                            UIconfig.SkillCost[heroID, i] += PerRewardValue;
                        }
                        LTUIInterface.instance.setRoleSkillCost(heroID, UIconfig.SkillCost);
                        break;
                    case 4://工具冷却
                        for (int i = 0; i < 5; i++)
                        {
                            UIconfig.ToolsTime[heroID, i] += PerRewardValue;
                        }
                        LTUIInterface.instance.setRoleToolsTime(heroID, UIconfig.ToolsTime);
                        break;
                }
            }
        }
    }

    //生存任务
    public void ShineflashOver()
    {
        if (missionIndex < missionlist.Length)
        {
            GameObject shuneflash = missionlist[missionIndex].transform.FindChild("shineFlash").gameObject;
            GameObject tools = missionlist[missionIndex].transform.FindChild("toolsbox").gameObject;

            TweenPosition tp = shuneflash.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.PlayForward();

            TweenScale ts = tools.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            // Re-registering the callback is what keeps the chain going, one row per finished
            // scale tween.
            ts.callWhenFinished = "ShineflashOver";
            ts.eventReceiver = this.gameObject;
            ts.PlayForward();

            missionlist[missionIndex].SetActive (true);
            ++missionIndex;
        }        
    }

    /// <summary>
    /// Index of the next mission row to reveal.
    /// </summary>
    private int missionIndex = 0;
    /// <summary>
    /// Set by the button that started the slide and read in onTweenPositionFinished. When several
    /// are set, toUpdate wins, then toMenu, then gameAgain.
    /// </summary>
    private bool toMenu = false;
    private bool toUpdate = false;
    private bool gameAgain = false;
    /// <summary>
    /// Static so that UIGameDieOver can request a rebuild before it shows this panel.
    /// </summary>
    public static bool refreshMissionShow = true;
	// Update is called once per frame
	void Update () {
        // Back (Escape) acts as the menu button, but only while the game state is the results
        // screen.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LTUIInterface.instance.getState() == UIconfig.GS_GAME_OVER_ACCOUNT)
            {
                onBackMenu();
            }
        }
	}
    public void onRank()
    {
        MusicManager.self.playButtonClick();
        // The score goes to the SDK rank list only when SaveScore returns true. Distance is saved
        // every time.
        if (RankManager.instance.SaveScore(int.Parse(Score.text)))
        {
            AldeniaManager.instance.aldeniaSDK.addRankData(int.Parse(Score.text));
        }        
        RankManager.instance.SaveDistance(int.Parse(distance.text));
        SDKManager.instance.sdkInstance.ShowRank("RankUI"); 
        Debug.Log("GameAccount___onRank");
    }
    public void onBackMenu()
    {
        MusicManager.self.PlayDialogOut_In();
        // Nothing is torn down here; that happens in onTweenPositionFinished under the toMenu
        // flag. The slide goes right (+750), while the upgrade button slides left.
        toMenu = true;
        TweenPosition.Begin(TweenObj, 0.3f, new Vector3(750f, 0f, 0f));
        Debug.Log("GameAccount___onBackMenu");
        // Same rank submission as onRank, so leaving for the menu still records the score.
        if (RankManager.instance.SaveScore(int.Parse(Score.text)))
        {
            AldeniaManager.instance.aldeniaSDK.addRankData(int.Parse(Score.text));
        }
        RankManager.instance.SaveDistance(int.Parse(distance.text));
    }
    public void onClickToUpdate()
    {
        MusicManager.self.PlayDialogOut_In();
        // Sets its flag before the slide and opens the role upgrade panel at the same time.
        toUpdate = true;
        ResetBoxOpening();
        TweenPosition.Begin(TweenObj, 0.3f, new Vector3(-750f, 0f, 0f));
        UIManager.instance.ShowPanel("GameRunUpdateRolePanel", 1000);
        UIGameRunUpdateRole panelGO = UIManager.instance.GetPanel("GameRunUpdateRolePanel").GetComponent<UIGameRunUpdateRole>();
        TweenPosition tmpTp = panelGO.tp;
        tmpTp.PlayForward();
        Debug.Log("GameAccount___onClickToUpdate");
    }
    /// <summary>
    /// Acts on whichever flag was set by the button that started the slide, clearing it first. The
    /// toUpdate branch only hides this panel. The menu and again branches also destroy the mission
    /// rows, return to the hero upgrade screen and restart menu music.
    /// </summary>
    public void onTweenPositionFinished()
    {
        if (toUpdate)
        {
            toUpdate = false;
            UIManager.instance.HidePanel("GameAccountPanel", false);
        }
        else if (toMenu)
        {
            toMenu = false;
            UIManager.instance.HidePanel("GameAccountPanel", false);

            if (missionlist != null)
            {
                for (int i = 0; i < missionlist.Length; ++i)
                {
                    Destroy(missionlist[i]);
                    missionlist[i] = null;
                }
            }
            missionlist = null;
            UIManager.instance.HidePanel("GameRunPanel", false);
            UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
            LTUIInterface.instance.setState(UIconfig.GS_GAME_UPDATE_HERO);
            // Range(0, 100) returns 0..99, so values 51..99 pass: a 49% chance. When it passes,
            // the first role with Level <= 0 becomes the role selected in the UI.
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                for (ItemID i = ItemID.RoleA1; i < ItemID.RoleA1 + UIconfig.RoleMax; ++i)
                {
                    Item item = ItemManager.instance.GetItem(i);
                    if (item.Level <= 0)
                    {
                        DataController.instance.CurSelectRoleIdInUI = (int)i;
                        break;
                    }
                }
            }
            UIUpdateHero.instance.ConditionToGantanhao();
            UIUpdateHero.instance.FlushAll();
            LTUIInterface.instance.getInterface().BacktoMenu();
            LTUIInterface.instance.setGameRunPause(false);
            MusicManager.self.PlayChooseHero();
            UILoopMusicManager.self.ReplayUIBackMusic();
        }
        else if (gameAgain)
        {
            gameAgain = false;

            UIManager.instance.HidePanel("GameAccountPanel", false);
            if (missionlist != null)
            {
                for (int i = 0; i < missionlist.Length; ++i)
                {
                    Destroy(missionlist[i]);
                    missionlist[i] = null;
                }
            }
            missionlist = null;
            // Unlike the menu branch, this one also hides the combo display of the run panel
            // before hiding that panel.
            UIManager.instance.GetPanel("GameRunPanel").GetComponent<UIGameTools>().combo.SetActive(false);
            UIManager.instance.HidePanel("GameRunPanel", false);
            UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
            LTUIInterface.instance.setState(UIconfig.GS_GAME_UPDATE_HERO);
            if (UnityEngine.Random.Range(0, 100) > 50)
            {
                for (ItemID i = ItemID.RoleA1; i < ItemID.RoleA1 + UIconfig.RoleMax; ++i)
                {
                    Item item = ItemManager.instance.GetItem(i);
                    if (item.Level <= 0)
                    {
                        DataController.instance.CurSelectRoleIdInUI = (int)i;
                        break;
                    }
                }
            }
            UIUpdateHero.instance.ConditionToGantanhao();
            UIUpdateHero.instance.FlushAll();
            LTUIInterface.instance.getInterface().BacktoMenu();
            LTUIInterface.instance.setGameRunPause(false);
            MusicManager.self.PlayChooseHero();
            UILoopMusicManager.self.ReplayUIBackMusic();
        }
        Debug.Log("GameAccount___onTweenPositionFinished");
    }
    public void onAgain()
    {
        gameAgain = true;
        TweenPosition.Begin(TweenObj, 0.3f, new Vector3(750f, 0f, 0f));
        // Stops the opened box animations from playing automatically, as the upgrade path also
        // does.
        ResetBoxOpening();
        Debug.Log("GameAccount___onAgain");
    }
    /// <summary>
    /// Does nothing when there is no UIBox instance. Null entries in the opened-box list are
    /// skipped.
    /// </summary>
    private void ResetBoxOpening()
    {
        if (UIBox.instance != null)
        {
            GameObject[] obj = UIBox.instance.getOpen_BoxObj();
            for (int of = 0; of < obj.Length; ++of)
            {
                if (obj[of] != null)
                {
                    obj[of].animation.playAutomatically = false;
                }
            }
        }
    }
    //生存任务
    public void missionShow()
    {
        if (missionIndex == 0)
        {
            missionlist[missionIndex].SetActive(true);
            GameObject shuneflash = missionlist[missionIndex].transform.FindChild("shineFlash").gameObject;
            GameObject tools = missionlist[missionIndex].transform.FindChild("toolsbox").gameObject;

            TweenPosition tp = shuneflash.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.duration = 0.2f;
            tp.PlayForward();

            TweenAlpha ta = shuneflash.GetComponent<TweenAlpha>();
            ta.ResetToBeginning();
            ta.duration = 0.2f;
            ta.PlayForward();

            TweenScale ts = tools.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            ts.duration = 0.2f;
            ts.callWhenFinished = "ShineflashOver";
            ts.eventReceiver = this.gameObject;
            ts.PlayForward();

            ++missionIndex;
        }
    }
}
