/*
 * Shows one equipment item (picked by ItemId) for the hero currently selected in the UI: its two
 * reward properties, its two mission conditions with progress, and the look of the claim and
 * quick-unlock buttons. FlushAll both draws this state and moves it forward. When a condition's
 * count reaches its target, it deducts any expendable rune currency, stores that condition as met,
 * and marks the mission Complete once both are met. Claiming runs onAchieveAwards, then
 * TimeToGetAllReward, then GetAllRewards: the claim is stored in PlayerPrefs and RewardManager,
 * stat bonuses and floating words are applied, and other panels are refreshed. UI role ids are
 * offset by 100, and every per-hero array uses id - 100 as its row.
 */
using UnityEngine;

public class UIGameRunUpdateItem : MonoBehaviour {

    public static UIGameRunUpdateItem instance;
    public TweenPosition tp;
    public UISprite quickone;
    public UISprite getwords;
    public GameObject acheiveBtn;
    /// <summary>
    /// TweenPositionOver is true once onFinishTweenPosition has run and guards all button handlers;
    /// closeCurrentPanel marks a close that is in progress.
    /// </summary>
    public bool TweenPositionOver;
    public bool closeCurrentPanel;
    public UILabel CurEquipName;
    public UISprite CurEquipIcon;
    public UILabel reward_pro1;
    public UILabel reward_pro2;
    public UILabel reward_pros_value;
    public UILabel MissionJoin1;
    public UILabel MissionJoin2;
    public UITexture AwardSprite1;
    public UITexture AwardSprite3;
    public UILabel Missiondesc1;
    public UILabel Missiondesc2;
    public bool isMissionFirstComplete = false;
    public UILabel driftWords;
    /// <summary>
    /// Colour and effect-colour pairs taken in Awake from the two property labels as set up in the
    /// scene, used later to restyle reward_pro2.
    /// </summary>
    private Color[] normal = new Color[2];
    private Color[] Unnormal = new Color[2];

    public GameObject cost;
    /// <summary>
    /// Item slot 0–5 of the current hero; a negative value makes FlushAll show the already-claimed
    /// look.
    /// </summary>
    public int ItemId = 0;
    [HideInInspector]
    public int[,] hasgetAward = new int[4, 6];

    public GameObject EquipsAllSystem;

    private void OnEnable()
    {
        // The buy-all offer slides in only if at least one of the hero's item missions is not
        // Complete; otherwise it is hidden.
        TweenPosition AllSystem = EquipsAllSystem.GetComponent<TweenPosition>();
        UISprite[] iconsSp = EquipsAllSystem.transform.FindChild("items").GetComponentsInChildren<UISprite>(true);
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        // Role id 101, for example, becomes hero row 1 of the config tables.
        int currHeroID = curHeroId - 100;
        bool openAllEquips = true;
        // One pass per sprite under "items", so the icon table must have at least that many
        // columns for the hero.
        for (int i = 0; i < iconsSp.Length; i++)
        {
            iconsSp[i].spriteName = UIconfig.gameAwardIcon1_name[currHeroID, i];

            if (LTUIInterface.instance.getMissionState(currHeroID, i) != UIStateSet.Complete)
            {
                openAllEquips = false;
            }
        }
        if (!openAllEquips)
        {
            EquipsAllSystem.SetActive(true);
            // Re-enabled on each enable because EquipAllItems disables this button.
            EquipsAllSystem.transform.FindChild("labels/buy").GetComponent<UIButton>().isEnabled = true;
            AllSystem.ResetToBeginning();
            AllSystem.PlayForward();
        }
        else EquipsAllSystem.SetActive(false);
    }

    void Awake()
    {
        // Captured in Awake, before Start's FlushAll can overwrite reward_pro2's colours.
        normal[0] = reward_pro1.color;
        normal[1] = reward_pro1.effectColor;

        Unnormal[0] = reward_pro2.color;
        Unnormal[1] = reward_pro2.effectColor;
    }
    // Use this for initialization
    void Start()
    {
        instance = this;
        TweenPositionOver = false;
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // RewardManager is queried with the full role id (100 + i), and only hero rows 0–2
                // are filled.
                hasgetAward[i, j] = RewardManager.getInstance().HasGetReward(100 + i, j) ? 1 : 0;
            }
        }

        FlushAll();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (LTUIInterface.instance.getState() == UISTATE.RUN_UPDATE_PANEL && TweenPositionOver)
            {
                onClose(null);
            }
        }
    }

    public void FlushAll()
    {
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        int currHeroID = curHeroId - 100;
        UILabel costLabel = cost.transform.FindChild("cost").GetComponent<UILabel>();
        // Fixed cost text per slot: items 0–1 show 10, 2–4 show 20, 5 shows 30; any other id
        // leaves the label unchanged.
        switch (ItemId)
        {
            case 0:
            case 1:
                costLabel.text = "10";
                break;
            case 2:
            case 3:
            case 4:
                costLabel.text = "20"; 
                break;
            case 5:
                costLabel.text = "30"; 
                break;
        }
        if (ItemId > -1)
        {
            UIEquipConstruct temp = UIReadData.instance.getCurrentEquipData(currHeroID, ItemId);

            int[,] rewards = temp.Rewards;

            string[] pro1 = UIReadData.instance.checkRewardType(rewards[0, 0]);
            string[] pro2 = UIReadData.instance.checkRewardType(rewards[1, 0]);

            CurEquipIcon.spriteName = UIconfig.gameAwardIcon1_name[currHeroID, ItemId];
            CurEquipName.text = UIconfig.Equip_name[currHeroID, ItemId];

            reward_pro1.text = pro1[0] == null ? "" : pro1[0];
            reward_pro2.text = pro2[0] == null ? "" : pro2[0];

            // The second property gets the first label's colours for these two names, and
            // otherwise keeps reward_pro2's own colours.
            if (pro2[0] == "生命最大：" || pro2[0] == "普通攻击：")
            {
                reward_pro2.color = normal[0];
                reward_pro2.effectColor = normal[1];
            }
            else
            {
                reward_pro2.color = Unnormal[0];
                reward_pro2.effectColor = Unnormal[1];
            }

            reward_pros_value.text = pro1[1] + rewards[0, 1] + pro1[2] + "\n" + pro2[1] + rewards[1, 1] + pro2[2];

            UIStateSet missionCompleteState = LTUIInterface.instance.getMissionState(currHeroID, ItemId);

            // Conditions are 1-based indexes into mission_cons; condition 3 reads mission_cons[2].
            float missionCons1 = LTUIInterface.instance.getMissionTotalNum(temp.Conditions[0] - 1);
            float missionCons2 = LTUIInterface.instance.getMissionTotalNum(temp.Conditions[1] - 1);

            string missonType1 = UIReadData.instance.mission_cons[temp.Conditions[0] - 1].mission_Type;
            string missonType2 = UIReadData.instance.mission_cons[temp.Conditions[1] - 1].mission_Type;

            string desc1 = UIReadData.instance.mission_cons[temp.Conditions[0] - 1].mission_desc;
            string desc2 = UIReadData.instance.mission_cons[temp.Conditions[1] - 1].mission_desc;

            Missiondesc1.text = desc1 == null ? "" : desc1;
            Missiondesc2.text = desc2 == null ? "" : desc2;

            if (missionCompleteState == UIStateSet.Complete)
            {
                // A completed mission shows each condition as target/target, whatever the live
                // counters hold.
                MissionJoin1.text = missionCons1 + "/" + missionCons1;
                MissionJoin2.text = missionCons2 + "/" + missionCons2;

                if (!isMissionFirstComplete)
                {
                    isMissionFirstComplete = true;
                }
                // Already claimed: the word sprite, quick button and claim button all show the
                // used look; if not claimed, they show the available look.
                if (RewardManager.getInstance().HasGetReward(curHeroId, ItemId))
                {
                    if (getwords.spriteName != "equipalready")
                    {
                        getwords.spriteName = "equipalready";
                    }
                    if (quickone.spriteName != "button_unclick")
                    {
                        quickone.spriteName = "button_unclick";
                    }
                    acheiveBtn.transform.FindChild("background").GetComponent<UISprite>().spriteName = "button_unclick";
                }
                else
                {
                    acheiveBtn.transform.FindChild("background").GetComponent<UISprite>().spriteName = "button_back";
                    if (getwords.spriteName == "equipalready")
                    {
                        getwords.spriteName = "equip";
                    }
                    if (quickone.spriteName == "button_unclick")
                    {
                        quickone.spriteName = "button_back";
                    }
                }


            }
            else
            {

                // Whether reaching the target consumes the counted currency, passed to
                // GetRewardsCost.
                bool ex1 = UIReadData.instance.mission_cons[temp.Conditions[0] - 1].mission_expendable;
                bool ex2 = UIReadData.instance.mission_cons[temp.Conditions[1] - 1].mission_expendable;

                string mType1 = UIReadData.instance.mission_cons[temp.Conditions[0] - 1].mission_Type;
                float missionnum1 = LTUIInterface.instance.getCurrentMissionNum(currHeroID, ItemId, mType1, 0);
                string mType2 = UIReadData.instance.mission_cons[temp.Conditions[1] - 1].mission_Type;
                float missionnum2 = LTUIInterface.instance.getCurrentMissionNum(currHeroID, ItemId, mType2, 1);

                bool isCondition1 = LTUIInterface.instance.getMissionConditionComplete(currHeroID, ItemId, 0);
                bool isCondition2 = LTUIInterface.instance.getMissionConditionComplete(currHeroID, ItemId, 1);

                if (isCondition1)
                {
                    MissionJoin1.text = missionCons1 + "/" + missionCons1;
                }
                else
                {
                    // A condition is first met here, during a refresh. SetMissionConditionComplete
                    // makes isCondition1 true on later refreshes, so the cost is deducted only
                    // once.
                    if (missionnum1 >= missionCons1)
                    {
                        isCondition1 = true;
                        GetRewardsCost(mType1, ex1, (int)missionCons1);
                        LTUIInterface.instance.SetMissionConditionComplete(currHeroID, ItemId, 0, true);
                    }
                    // Progress is capped at the target for display: 12 of 10 shows "10/10".
                    MissionJoin1.text = (missionnum1 > missionCons1 ? missionCons1 : missionnum1) + "/" + missionCons1;
                }

                if (isCondition2)
                {
                    MissionJoin2.text = missionCons2 + "/" + missionCons2;
                }
                else
                {
                    if (missionnum2 >= missionCons2)
                    {
                        isCondition2 = true;
                        GetRewardsCost(mType2, ex2, (int)missionCons2);
                        LTUIInterface.instance.SetMissionConditionComplete(currHeroID, ItemId, 1, true);
                    }
                    MissionJoin2.text = (missionnum2 > missionCons2 ? missionCons2 : missionnum2) + "/" + missionCons2;
                }

                // Once both conditions are met, the mission is stored as Complete and the branch
                // below uses the new state.
                if(isCondition2 && isCondition1)
                {
                    LTUIInterface.instance.setMissionState(currHeroID, ItemId, UIStateSet.Complete);
                    missionCompleteState = UIStateSet.Complete;
                }

                // Unfinished mission: quick-unlock is available and the claim button is greyed.
                if (!(missionCompleteState == UIStateSet.Complete))
                {
                    if (quickone.spriteName != "button_back")
                    {
                        quickone.spriteName = "button_back";
                    }
                    if (getwords.spriteName != "equip")
                    {
                        getwords.spriteName = "equip";
                    }
                    acheiveBtn.transform.FindChild("background").GetComponent<UISprite>().spriteName = "button_unclick";
                }
                else
                {
                    acheiveBtn.transform.FindChild("background").GetComponent<UISprite>().spriteName = "button_back";
                    if (!RewardManager.getInstance().HasGetReward(curHeroId, ItemId))
                    {
                        if (getwords.spriteName != "equip")
                        {
                            getwords.spriteName = "equip";
                        }
                    }
                }
            }
        }
        else
        {
            if (getwords.spriteName != "equipalready")
            {
                getwords.spriteName = "equipalready";
            }
            if (quickone.spriteName != "button_unclick")
            {
                quickone.spriteName = "button_unclick";
            }
            acheiveBtn.transform.FindChild("background").GetComponent<UISprite>().spriteName = "button_unclick";
        }
    }

    public void onClose(GameObject obj)
    {
        MusicManager.self.PlayDialogOut_In();
        // The sound plays before the guard, so clicks that are ignored still play it.
        if (!TweenPositionOver || closeCurrentPanel)
        {
            return;
        }
        Debug.Log(obj != null ? obj.gameObject.name : "");
        TweenPositionOver = false;
        closeCurrentPanel = true;

        if (UIGameDieOver.instance != null)
        {
            UIGameDieOver.instance.FlushAll();
        }
        // Plays the tween backwards; the close itself finishes in onFinishTweenPosition, where
        // closeCurrentPanel is still true.
        tp.PlayReverse();
    }

    public void onFinishTweenPosition()
    {
        TweenPositionOver = true;
        if (closeCurrentPanel)
        {
            closeCurrentPanel = false;
            UIManager.instance.HidePanel("GameRunUpdateItemPanel", false);
            UtilsDfriftingWord.self.RemoveAllWords();

            // The UI state was not changed while this panel was open, so it tells which panel to
            // bring back; setState stores the same value again.
            if (LTUIInterface.instance.getState() == UISTATE.RUN_PAUSE_PANEL)
            {
                UIManager.instance.ShowPanel("GamePausePanel", 1000);
                LTUIInterface.instance.setState(UISTATE.RUN_PAUSE_PANEL);
                UIGamePause shop = UIManager.instance.GetPanel("GamePausePanel").GetComponent<UIGamePause>();
                TweenPosition.Begin(shop.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
            }
            else if (LTUIInterface.instance.getState() == UISTATE.RUN_ACCOUNT_PANEL)
            {
                UIManager.instance.ShowPanel("GameAccountPanel", 1000);
                LTUIInterface.instance.setState(UISTATE.RUN_ACCOUNT_PANEL);
                UIGameAccount shop = UIManager.instance.GetPanel("GameAccountPanel").GetComponent<UIGameAccount>();
                TweenPosition.Begin(shop.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
            }
            else if (LTUIInterface.instance.getState() == UISTATE.RUN_UPDATE_DIE_PANEL)
            {
                UIManager.instance.ShowPanel("GameDieOverPanel", 1000);
                LTUIInterface.instance.setState(UISTATE.RUN_UPDATE_DIE_PANEL);
                UIGameDieOver shop = UIManager.instance.GetPanel("GameDieOverPanel").GetComponent<UIGameDieOver>();
                TweenPosition.Begin(shop.tp.gameObject, 0.3f, new Vector3(0, 0, 0));
            }
            return;
        }
    }
    /// <summary>
    /// 快速开启通道----
    /// </summary>
    public void onQuickAcheive()
    {
        if (!TweenPositionOver || closeCurrentPanel)
        {
            return;
        }
        MusicManager.self.playButtonClick();
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        int currHeroID = curHeroId - 100;
        UIStateSet missionCompleteState = LTUIInterface.instance.getMissionState(currHeroID, ItemId);
        // CheckTipsShow returns true to stop here, for a locked hero (level 0 or less), a Close
        // mission, or an item already claimed.
        if (CheckTipsShow(curHeroId, missionCompleteState))
        {
            return;
        }
        if (!TweenPositionOver)
        {
            return;
        }
        Debug.Log("快速开启领取通道~~~~~~");
        // Passes a 1-based item number, so slot 0 is sent as 1.
        LTUIInterface.instance.PayPlayerQuickAchieve(currHeroID, ItemId + 1);
        FlushAll();
    }

    public void onAchieveAwards()
    {
        if (!TweenPositionOver || closeCurrentPanel)
        {
            return;
        }
        MusicManager.self.playButtonClick();
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        int currHeroID = curHeroId - 100;
        UIStateSet missionCompleteState = LTUIInterface.instance.getMissionState(currHeroID, ItemId);
        // An Open mission has not been finished, so the claim click does nothing.
        if (missionCompleteState == UIStateSet.Open)
        {
            return;
        }
        if (!TweenPositionOver)
        {
            return;
        }
        // Claims only when the mission is Complete and the PlayerPrefs flag is not yet set;
        // otherwise it just shows the claimed word sprite.
        if (missionCompleteState == UIStateSet.Complete && !getEquipOnAdded(currHeroID, ItemId))
        {
            TimeToGetAllReward();
        }
        else
        {
            Debug.Log("已经领取！！！");
            if (getwords.spriteName != "equipalready")
            {
                getwords.spriteName = "equipalready";
            }
        }
        FlushAll();
    }

    public void TimeToGetAllReward()
    {
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        int currHeroID = curHeroId - 100;
        // The PlayerPrefs flag is written first, so a second click stops at getEquipOnAdded before
        // the stats are applied again.
        setEquipOnAdded(currHeroID, ItemId, true);
        RewardManager.getInstance().setHasGetReward(curHeroId, ItemId);
        if (UIItemDescription.instance != null)
        {
            UIItemDescription.instance.hasgetAward[currHeroID, ItemId] = 1;
        }
        hasgetAward[currHeroID, ItemId] = 1;
        GetAllRewards(currHeroID, ItemId);
        UIUpdateHero updateherour = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
        // Refreshes the hero panel and hides this item's marker there.
        UIUpdateHero.instance.FlushAll();
        if (updateherour != null)
        {
            updateherour.gantanhao[ItemId].gameObject.SetActive(false);
        }

        if (getwords.spriteName != "equipalready")
        {
            getwords.spriteName = "equipalready";
        }
        // Clears the die panel's text lines and sets a fixed line.
        UIGameDieOver diePanel = UIManager.instance.GetPanel("GameDieOverPanel").GetComponent<UIGameDieOver>();
        if (diePanel != null)
        {
            diePanel.interpolation.text = "";
            diePanel.interpolationDesc.text = "";
            diePanel.interpolationDesc1.text = "继续游戏可提高符石获取率";
        }
    }

    /// <summary>
    /// Shows TipsShowPanel with index 0 for a locked hero or 1 for a locked mission; an
    /// already-claimed item only logs.
    /// </summary>
    private bool CheckTipsShow(int HeroID,UIStateSet missionCompleteState)
    {
        Item role = ItemManager.instance.GetItem(HeroID);
        if (role.Level <= 0)
        {
            Debug.Log("人物未解锁，点击无效！！！");
            UIManager.instance.ShowPanel("TipsShowPanel", 1250);
            LTUIInterface.instance.setState(UISTATE.MESSAGEBOX_PANEL);
            UITipShow message = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            message.showIndex = 0;
            message.FlushAll(message.showIndex);
            return true;
        }
        else if (missionCompleteState == UIStateSet.Close)
        {
            Debug.Log("当前任务未解锁，点击无效！！！");

            UIManager.instance.ShowPanel("TipsShowPanel", 1250);
            LTUIInterface.instance.setState(UISTATE.MESSAGEBOX_PANEL);
            UITipShow message = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            message.showIndex = 1;
            message.FlushAll(message.showIndex);
            return true;
        }
        else if (missionCompleteState == UIStateSet.Complete && RewardManager.getInstance().HasGetReward(HeroID, ItemId))
        {
            Debug.Log("当前装备已领取！！！");
            return true;
        }
        return false;
    }
    /// <summary>
    /// 储存每个装备是否授受的情况
    /// </summary>
    /// <param name="indexID"></param>
    /// <param name="isAdded"></param>
    private void setEquipOnAdded(int heroID, int indexID, bool isAdded)
    {
        // Both the key, built from hero row and item slot, and the stored 1/0 value pass through
        // MD5Code.Encode.
        string desc = MD5Code.Encode("EquipAdded_" + heroID + "_" + indexID);
        PlayerPrefs.SetString(desc, MD5Code.Encode((isAdded ? 1 : 0) + ""));
    }

    private bool getEquipOnAdded(int heroID, int indexID)
    {
        string desc = MD5Code.Encode("EquipAdded_" + heroID + "_" + indexID);
        // A missing key falls back to the encoded "0", and only a value that decodes to "1" counts
        // as added.
        string value = MD5Code.Decode(PlayerPrefs.GetString(desc, MD5Code.Encode(0 + "")));
        return value.Equals("1");
    }

    private void GetRewardsCost(string equip_des, bool isexpanable, int costValue)
    {
        // Only the five rune mission types deduct currency, and only when the mission is
        // expendable.
        missionType missontype = UIMissionSystem.instance.getCurrentMissionType(equip_des);
        switch (missontype)
        {
            case missionType.Mission_Rune_Red:
            case missionType.Mission_Rune_Yellow:
            case missionType.Mission_Rune_Blue:
            case missionType.Mission_Rune_Green:
            case missionType.Mission_Rune_Cyan_blue:
                if (isexpanable)
                {  //对现有主符石做调整
                    LTUIInterface.instance.AddPlayerCurrency(
                        (UICurrencyType)(12 + ((int)missontype - 7)),
                        -costValue);
                }
                break;
        }
    }

    private void GetAllRewards(int heroID, int Indexid)
    {
        // Clears earlier floating words so only this item's rewards are shown.
        UtilsDfriftingWord.self.ReMoveAll();
        UIEquipConstruct temp = UIReadData.instance.getCurrentEquipData(heroID, Indexid);

        UIMissonConstruct mConstruct1 = UIReadData.instance.mission_cons[temp.Conditions[0] - 1];
        UIMissonConstruct mConstruct2 = UIReadData.instance.mission_cons[temp.Conditions[1] - 1];
        //missiontypestring
        string mType1 = mConstruct1.mission_Type;
        string mType2 = mConstruct2.mission_Type;
        //isexpandable
        bool hasexpandable1 = mConstruct1.mission_expendable;
        bool hasexpandable2 = mConstruct2.mission_expendable;
        //calnum
        int num1 = LTUIInterface.instance.getMissionTotalNum(temp.Conditions[0] - 1);
        int num2 = LTUIInterface.instance.getMissionTotalNum(temp.Conditions[1] - 1);


        int[,] rewards = temp.Rewards;
        // Each Rewards row is a (property type, value) pair, applied in row order.
        for (int i = 0; i < rewards.GetLength(0); i++)
        {
            int pro_type = rewards[i, 0];//属性Type
            int pro_value = rewards[i, 1];//属性Value
            switch (pro_type)
            {
                case 1:
                    driftWords.text = "普通攻击+" + pro_value;
                    // Adds to the shared per-hero attack bonus table and then passes the whole
                    // table to setRoleAttack.
                    UIconfig.EquipAttackAdd[heroID] += pro_value;
                    LTUIInterface.instance.setRoleAttack(heroID, UIconfig.EquipAttackAdd);
                    break;
                case 2:
                    driftWords.text = "生命最大+" + pro_value;
                    LTUIInterface.instance.AddEquipOnMaxHp(heroID, pro_value);
                    break;
                case 3:
                    driftWords.text = "技能消耗 -" + pro_value + "%";
                    // Types 3 and 4 add the same value to all five entries of the hero's row.
                    for (int j = 0; j < 5; j++)
                    {
                        UIconfig.SkillCost[heroID, j] += pro_value;
                    }
                    LTUIInterface.instance.setRoleSkillCost(heroID, UIconfig.SkillCost);
                    break;
                case 4:
                    driftWords.text = "道具时间 +" + pro_value + "%";
                    for (int j = 0; j < 5; j++)
                    {
                        UIconfig.ToolsTime[heroID, j] += pro_value;
                    }
                    LTUIInterface.instance.setRoleToolsTime(heroID, UIconfig.ToolsTime);
                    break;
                case 5:
                    // Types 5 to 8 only set the floating text; no stat is changed here.
                    driftWords.text = "死亡复活 +" + pro_value;
                    break;
                case 6:
                    driftWords.text = "自动回蓝 +" + pro_value;
                    break;
                case 7:
                    driftWords.text = "自动回血 +" + pro_value;
                    break;
                case 8:
                    driftWords.text = "减免伤害" + pro_value + "%";
                    break;
            }
            // Each reward clones driftWords with its current text and pushes it under the row
            // index as its key.
            UtilsDfriftingWord.self.pushLabel(i + "",InitLiaze(driftWords));

        }
    }
    private UILabel InitLiaze(UILabel reGinalobj)
    {
        // The clone gets the original's parent and local transform, so every floating word starts
        // where the template sits.
        UILabel instanceobj = Instantiate(reGinalobj) as UILabel;
        instanceobj.transform.parent = reGinalobj.transform.parent;
        instanceobj.transform.localScale = reGinalobj.transform.localScale;
        instanceobj.transform.localPosition = reGinalobj.transform.localPosition;
        instanceobj.transform.localRotation = reGinalobj.transform.localRotation;
        return instanceobj;
    }

    public void BuyAllItems()
    {
        MusicManager.self.playButtonClick();
        LTUIInterface.instance.PayAllEquip();
    }

    public void EquipAllItems()
    {
        int curHeroId = DataController.instance.CurSelectRoleIdInUI;
        int currHeroID = curHeroId - 100;

        // Bonuses are reset first, so applying all six items rebuilds them once rather than
        // stacking on top of items claimed earlier.
        LTUIInterface.instance.ResetEquipOnMaxHp(currHeroID);
        LTUIInterface.instance.ResetRoleAddAttack(currHeroID);
        LTUIInterface.instance.ResetRoleSkillCost(currHeroID);
        LTUIInterface.instance.ResetRoleToolsTime(currHeroID);

        for (int i = 0; i < 6; i++)
        {
            setEquipOnAdded(currHeroID, i, true);
            RewardManager.getInstance().setHasGetReward(curHeroId, i);
            hasgetAward[currHeroID, i] = 1;
            GetAllRewards(currHeroID, i);
            LTUIInterface.instance.setMissionState(currHeroID, i, UIStateSet.Complete);
            // instance is the static set in Start, so this writes the same row again when it is
            // this object.
            if (instance != null)
            {
                instance.hasgetAward[currHeroID, i] = 1;
            }
        }
        UIUpdateHero updateherour = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();
        UIUpdateHero.instance.FlushAll();
        if (updateherour != null)
        {
            for (int i = 0; i < 6; i++)
            {
                updateherour.gantanhao[i].gameObject.SetActive(false);
            }
        }

        if (getwords.spriteName != "equipalready")
        {
            getwords.spriteName = "equipalready";
        }
        FlushAll();
        // Disabled after use; OnEnable turns it back on if the offer is shown again.
        EquipsAllSystem.transform.FindChild("labels/buy").GetComponent<UIButton>().isEnabled = false;
    }
}
