/*
 * Drives the detail panel for one of six equipment slots of the hero selected in the UI. FlushAll
 * fills in the slot's icon, name, diamond cost, two reward stats and progress on its two mission
 * conditions, then picks the claim-button sprites. When a condition's current count reaches its
 * total, the condition is marked complete, and expendable rune missions are charged once. When
 * both conditions are done, the slot's mission state becomes Complete. Claiming goes from
 * onAchieveAwards to TimeToGetAllReward to GetAllRewards, which records the claim in
 * RewardManager, PlayerPrefs and the hasgetAward arrays and applies the stat bonuses. Button
 * handlers wait on TweenPositionOver, which the tween finish callback sets; closing plays the
 * tween in reverse and then switches to UpdatePropertyPanel.
 */
using UnityEngine;
using System;
using LitJson;


public class UIItemDescription : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static UIItemDescription instance;

    /// <summary>
    /// Set only by onFinishTweenPosition. While it is false, Escape, close and the claim buttons do
    /// nothing, so clicks made during the slide animation are ignored.
    /// </summary>
    public bool TweenPositionOver = false;
    /// <summary>
    /// Marks that the tween now playing is the reverse (closing) one, so onFinishTweenPosition
    /// knows to leave the panel. It also blocks a second close request while the first one runs.
    /// </summary>
    public bool closeCurrentPanel = false;

    public UISprite quickone;
    public UISprite getwords;
    public GameObject acheiveBtn;
    public GameObject cost;

    public TweenPosition tp;

    public UILabel CurEquipName;
    public UISprite CurEquipIcon;

    public UILabel reward_pro1;
    public UILabel reward_pro2;
    public UILabel reward_pros_value;

    public UILabel MissionJoin1;
    public UILabel MissionJoin2;

    /// <summary>
    /// Index 0 holds a text color and index 1 an effect color, captured in Awake; FlushAll copies
    /// one of the two pairs onto reward_pro2.
    /// </summary>
    private Color[] normal = new Color[2];
    private Color[] Unnormal = new Color[2];

    public UITexture AwardSprite1;
    public UITexture AwardSprite3;
    public UILabel Missiondesc1;
    public UILabel Missiondesc2;

    public UILabel driftWords;

    /// <summary>
    /// Becomes true the first time FlushAll sees a Complete state and is never reset here.
    /// </summary>
    public bool isMissionFirstComplete = false;

    public GameObject EquipsAllSystem;

    public GameObject leftplane;
    public UISprite LeftWheel1;
    public UISprite LeftWheel2;
    public GameObject rightplane;
    public UISprite RightWheel1;
    public UISprite RightWheel2;

    /// <summary>
    /// Slot index used with the hero index as the second index into the 6-wide tables; for example,
    /// it selects the cost, icon, name, equip data and mission state.
    /// </summary>
    public int ItemId = 0;


    [HideInInspector]
    public int[,] hasgetAward = new int[4, 6];


	/// <summary>
	/// Each time the panel is enabled, reloads the icon sprites under "items" for the selected
	/// hero. It shows the buy-all section with its slide tween only if at least one slot's mission
	/// is not Complete; otherwise the section is hidden.
	/// </summary>
	private void OnEnable()
	{
        TweenPosition tpos = EquipsAllSystem.GetComponent<TweenPosition>();


        //重新读取装备信息
        UISprite[] sprites = EquipsAllSystem.transform.FindChild("items").GetComponentsInChildren<UISprite>(true);
        int heroId = DataController.instance.CurSelectRoleIdInUI;
        int ide = heroId - 100;

        bool isGET = true;

        // The child sprite count drives the loop, so with six sprites it reads icon names and
        // mission states for slots 0 to 5.
        for (int i = 0; i < sprites.Length; i++)
        {            
            sprites[i].spriteName = UIconfig.gameAwardIcon1_name[ide, i];     
            
            if (LTUIInterface.instance.getMissionState(ide, i) != UIStateSet.Complete)
            {
                isGET = false;
            }
        }


        if (!isGET)
        {
            EquipsAllSystem.SetActive(true);
            EquipsAllSystem.transform.FindChild("labels/buy").GetComponent<UIButton>().isEnabled = true;
            // Resetting before PlayForward restarts the slide from its beginning each time the
            // panel is enabled, even if an earlier play left it at its end.
            tpos.ResetToBeginning();
            tpos.PlayForward();
        }
        else
        {
            EquipsAllSystem.SetActive(false);
        }
	}


    /// <summary>
    /// Runs before FlushAll can recolor reward_pro2, so both color pairs are taken from the labels
    /// as set up in the scene.
    /// </summary>
    void Awake() 
    {

        normal[0] = reward_pro1.color;
        normal[1] = reward_pro1.effectColor;
        Unnormal[0] = reward_pro2.color;
        Unnormal[1] = reward_pro2.effectColor;
    
    }
	// Use this for initialization
	void Start ()
    {
        instance = this;
        TweenPositionOver = false;

        // Hero ids are 100 + index; for example, i = 2 asks RewardManager about hero 102.
        for (int i = 0; i < UIconfig.RoleMax; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                hasgetAward[i, j] =
                    RewardManager.getInstance().HasGetReward(100 + i, j) ? 1 : 0;
            }
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
	    // Escape closes the panel only when it is the active UI state and the opening tween has
	    // finished.
	    if (Input.GetKeyDown (KeyCode.Escape))
	    {
            if (LTUIInterface.instance.getState() == (int)GameModeState.UIItemDescriptionState)
            {
                if (TweenPositionOver)
                {
                    onBackToUpdatePropertyPanel(null);
                }
            }
	    }
	}


    public void FlushAll()
    {
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;
        //FlushCost

        UILabel diamondCost = (UILabel)(((Transform)cost.transform.FindChild("cost")).GetComponent<UILabel>());
        // Diamond price by slot: 0–1 cost 10, 2–4 cost 20, 5 costs 30. Any other ItemId leaves the
        // label unchanged.
        switch (ItemId)
        {
            case 0:
            case 1:
                {
                    diamondCost.text = "10";
                    break;
                }
            case 2:
            case 3:
            case 4:
                {
                    diamondCost.text = "20";
                    break;
                }
            case 5:
                {
                    diamondCost.text = "30";
                    break;
                }
        }


        UIEquipConstruct currItemData = UIReadData.instance.getCurrentEquipData(heroidx, ItemId);

        // Each Rewards row holds a reward kind in column 0 and an amount in column 1; only rows 0
        // and 1 are shown here.
        int[,] rewards = currItemData.Rewards;

        string[] rewardOne = UIReadData.instance.checkRewardType(rewards[0, 0]);

        string[] rewardTwo = UIReadData.instance.checkRewardType(rewards[1, 0]);



        CurEquipIcon.spriteName = UIconfig.gameAwardIcon1_name[heroidx, ItemId];
        CurEquipName.text = UIconfig.Equip_name[heroidx, ItemId];



        // checkRewardType's result is used as [label, text before amount, text after amount].
        reward_pro1.text = rewardOne[0]==null?"":rewardOne[0];

        reward_pro2.text = rewardTwo[0]==null?"":rewardTwo[0];


        // The second reward label gets the first label's colors only for these two label texts;
        // any other label gets reward_pro2's own captured colors.
        if(rewardTwo[0].Equals("生命最大：") || rewardTwo[0].Equals("普通攻击："))
        {
            reward_pro2.color = normal[0];
            reward_pro2.effectColor = normal[1];
        
        }
        else
        {
            reward_pro2.color = Unnormal[0];
            reward_pro2.effectColor = Unnormal[1];
        }
   

        // Builds two lines of prefix + amount + suffix. For example, a prefix "+" with amount 50
        // and an empty suffix gives "+50".
        reward_pros_value.text = rewardOne[1] + rewards[0, 1] + rewardOne[2] + "\n" +
            rewardTwo[1] + rewards[1, 1] + rewardTwo[2];


       
        UIStateSet currStates = LTUIInterface.instance.getMissionState(heroidx, ItemId);


        // Conditions store 1-based mission ids, so a condition of 3 reads mission_cons[2] and
        // total index 2.
        float mkindValue = LTUIInterface.instance.getMissionTotalNum(currItemData.Conditions[0] - 1);
        float mkindValue2 = LTUIInterface.instance.getMissionTotalNum(currItemData.Conditions[1] - 1);

        string Mission1_Type = UIReadData.instance.mission_cons[currItemData.Conditions[0] - 1].mission_Type;
        string Mission2_Type = UIReadData.instance.mission_cons[currItemData.Conditions[1] - 1].mission_Type;

        string Mission1_Desc = UIReadData.instance.mission_cons[currItemData.Conditions[0] - 1].mission_desc;
        string Mission2_Desc = UIReadData.instance.mission_cons[currItemData.Conditions[1] - 1].mission_desc;


        Missiondesc1.text = Mission1_Desc == null ? "" : Mission1_Desc;
        Missiondesc2.text = Mission2_Desc == null ? "" : Mission2_Desc;


        // A Complete slot shows both counters as full, for example "5/5" for a total of 5,
        // whatever the current counts are.
        if (currStates == UIStateSet.Complete)
        {
            MissionJoin1.text = mkindValue + "/" + mkindValue;
            MissionJoin2.text = mkindValue2 + "/" + mkindValue2;


            if (!isMissionFirstComplete)
            {
                isMissionFirstComplete = true;
            }


            // Already claimed: switches the claim sprites to their "already" and unclickable
            // looks. Otherwise it restores the active looks so a claim can be made.
            if(RewardManager.getInstance().HasGetReward(heroid, ItemId))
            {
                if (getwords.spriteName != "equipalready")
                {
                    getwords.spriteName = "equipalready";

                }
                if (quickone.spriteName != "button_unclick")
                {
                    quickone.spriteName = "button_unclick";
                }

                UISprite button = (UISprite)(((Transform)acheiveBtn.transform.FindChild("background")).GetComponent<UISprite>());
                button.spriteName = "button_unclick";                
                
            }
            else
            {
                UISprite button = (UISprite)(((Transform)acheiveBtn.transform.FindChild("background")).GetComponent<UISprite>());
                button.spriteName = "button_back";                
                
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
            // Not yet complete: each condition is checked against its current count for this hero
            // and slot.
            bool isMissioExpandble = UIReadData.instance.mission_cons[currItemData.Conditions[0] - 1].mission_expendable;
            bool isMissioExpandble2 = UIReadData.instance.mission_cons[currItemData.Conditions[1] - 1].mission_expendable;


            string missionType1 = UIReadData.instance.mission_cons[currItemData.Conditions[0] - 1].mission_Type;
            float current_mkindValue = LTUIInterface.instance.getCurrentMissionNum(heroidx, ItemId, missionType1,0);
            string missionType2 = UIReadData.instance.mission_cons[currItemData.Conditions[1] - 1].mission_Type;
            float current_mkindValue2 = LTUIInterface.instance.getCurrentMissionNum(heroidx, ItemId, missionType2, 1);



            bool mConditonFlag = LTUIInterface.instance.getMissionConditionComplete(heroidx, ItemId, 0);
            bool mConditonFlag2 = LTUIInterface.instance.getMissionConditionComplete(heroidx, ItemId, 1);

            // A condition already flagged complete is shown as full without rechecking, which also
            // keeps its cost from being charged a second time.
            if (mConditonFlag)
            {
                MissionJoin1.text = mkindValue + "/" + mkindValue;
            }
            else
            {
                // The first time the count reaches the total, the condition is flagged, charged
                // once and persisted through SetMissionConditionComplete. Later refreshes then
                // take the branch above.
                if (current_mkindValue >= mkindValue)
                {
                    mConditonFlag = true;
                    GetRewardsCost(missionType1, isMissioExpandble, (int)mkindValue);
                    LTUIInterface.instance.SetMissionConditionComplete(heroidx, ItemId, 0, true);

                }
                // The display is capped at the total: a current count of 7 against a total of 5
                // shows "5/5".
                MissionJoin1.text = (current_mkindValue > mkindValue ? mkindValue : current_mkindValue) + "/" + mkindValue;
            }

            if (mConditonFlag2)
            {
                MissionJoin2.text = mkindValue2 + "/" + mkindValue2;
            }
            else
            {
                if (current_mkindValue2 >= mkindValue2)
                {
                    mConditonFlag2 = true;
                    GetRewardsCost(missionType2, isMissioExpandble2, (int)mkindValue2);
                    LTUIInterface.instance.SetMissionConditionComplete(heroidx, ItemId, 1, true);
                }
                MissionJoin2.text = (current_mkindValue2 > mkindValue2 ? mkindValue2 : current_mkindValue2) + "/" + mkindValue2;
            }

            // The slot becomes Complete only when both conditions are done. Updating currStates
            // here lets the sprite logic below treat it as complete in this same pass.
            if (mConditonFlag2 && mConditonFlag)
            {
                LTUIInterface.instance.setMissionState(heroidx, ItemId, UIStateSet.Complete);
                currStates = UIStateSet.Complete;
            }


            if (currStates != UIStateSet.Complete)
            {

                if (quickone.spriteName != "button_back")
                {
                    quickone.spriteName = "button_back";
                }

                if (getwords.spriteName != "equip")
                {
                    getwords.spriteName = "equip";
                }
               
                UISprite button = (UISprite)(((Transform)acheiveBtn.transform.FindChild("background")).GetComponent<UISprite>());

                button.spriteName = "button_unclick";

            }
            else
            {
                UISprite button = (UISprite)(((Transform)acheiveBtn.transform.FindChild("background")).GetComponent<UISprite>());
                button.spriteName = "button_back";

                // Newly completed and not yet claimed: the "equip" sprite is kept so the claim can
                // be made.
                if (!RewardManager.getInstance().HasGetReward(heroid, ItemId))
                {
                    if (getwords.spriteName != "equip")
                    {
                        getwords.spriteName = "equip";

                    }
                }
            }
        }
    }



    /// <summary>
    /// Plays the dialog sound even when the request is ignored. The close is ignored until the open
    /// tween has finished, and while a close is already underway.
    /// </summary>
    public void onBackToUpdatePropertyPanel(GameObject obj)
    {
        MusicManager.self.PlayDialogOut_In();

        if (!TweenPositionOver || closeCurrentPanel)
        {

            return;
        }
        TweenPositionOver = false;

        closeCurrentPanel = true;

        // Sets upTime to 0 on the RotateObj and MoveUV components of both sides before reversing
        // the tween.
        LeftWheel1.GetComponent<RotateObj>().upTime = 0;
        LeftWheel2.GetComponent<RotateObj>().upTime = 0;
        RightWheel1.GetComponent<RotateObj>().upTime = 0;
        RightWheel2.GetComponent<RotateObj>().upTime = 0;

        leftplane.GetComponent<MoveUV>().upTime = 0;
        rightplane.GetComponent<MoveUV>().upTime = 0;


        tp.PlayReverse();
    }
    /// <summary>
    /// Finish callback for both tween directions. After opening, it only unlocks input. After
    /// closing, it hides this panel, clears the floating words, shows UpdatePropertyPanel, sets
    /// state 7 and has that panel run FlushAll.
    /// </summary>
    public void onFinishTweenPosition()
    {
        TweenPositionOver = true;
        if (closeCurrentPanel)
        {
            closeCurrentPanel = false;
            UIManager.instance.HidePanel("ItemClickToPanel", false);
            UtilsDfriftingWord.self.RemoveAllWords();
            UIManager.instance.ShowPanel("UpdatePropertyPanel", 0);
            LTUIInterface.instance.setState(7);
            UIManager.instance.GetPanel("UpdatePropertyPanel").SendMessage("FlushAll");
            LTUIInterface.instance.setState(7);
        }
    }


    public void onQuickAcheive()
    {

        MusicManager.self.playButtonClick();
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;

        UIStateSet cmtype = LTUIInterface.instance.getMissionState(heroidx, ItemId);

        // The tip checks run before the tween check, so tips for a locked hero or a locked mission
        // show even mid-animation.
        if (CheckTipsShow(heroid, cmtype))
        {
            return;
        }


        if (!TweenPositionOver)
        {

            return;
        }

        UnityEngine.Debug.Log("快速开启领取通道~~~~~~");
        // Passes the slot as a 1-based number: slot 0 is sent as 1.
        LTUIInterface.instance.PayPlayerQuickAchieve(heroid,ItemId+1);
    }


    public void onAchieveAwards()
    {

        MusicManager.self.playButtonClick();
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;

        UIStateSet cmtype = LTUIInterface.instance.getMissionState(heroidx, ItemId);
        // Open means the mission is not finished: shows tip 5 and switches to state 19 without
        // waiting for the tween.
        if (cmtype == UIStateSet.Open)
        {

            UnityEngine.Debug.Log("当前任务未完成，点击无效！！！");
            UIManager.instance.ShowPanel("TipsShowPanel", 1250);
            LTUIInterface.instance.setState(19);
            UITipShow tipshow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipshow.showIndex = 5;
            tipshow.FlushAll(tipshow.showIndex);
            return;

        }


        if (!TweenPositionOver)
        {

            return;
        }
        // Claims only when the slot is Complete and the PlayerPrefs flag is unset. In every other
        // case the slot is treated as already claimed. FlushAll then refreshes the panel either
        // way.
        if (cmtype == UIStateSet.Complete && !getEquipOnAdded(heroidx, ItemId))
        {
            UnityEngine.Debug.Log("领取成功！！！");
            TimeToGetAllReward();
        }
        else
        {
            UnityEngine.Debug.Log("已经领取！！！");
            if (getwords.spriteName != "equipalready")
            {
                getwords.spriteName = "equipalready";
            }
        }


        FlushAll();
    }


    /// <summary>
    /// Persists the PlayerPrefs flag and the RewardManager record before applying bonuses. It
    /// updates both hasgetAward arrays, refreshes UpdatePropertyPanel and hides its gantanhao
    /// marker for this slot.
    /// </summary>
    public void TimeToGetAllReward()
    {
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;
        setEquipOnAdded(heroidx, ItemId, true);

        RewardManager.getInstance().setHasGetReward(heroid, ItemId);


        if (UIGameRunUpdateItem.instance != null)
        {
            UIGameRunUpdateItem.instance.hasgetAward[heroidx, ItemId] = 1;
        }
        this.hasgetAward[heroidx, ItemId] = 1;
        GetAllRewards(heroidx, ItemId);


        UIUpdateHero currUIUpdateHero = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();

        UIUpdateHero.instance.FlushAll();

        if (currUIUpdateHero != null)
        {
            currUIUpdateHero.gantanhao[ItemId].gameObject.SetActive(false);
        }


        if (getwords.spriteName != "equipalready")
        {
            getwords.spriteName = "equipalready";

        }
    }





    /// <summary>
    /// 检查tips是否需要激活
    /// </summary>
    private bool CheckTipsShow(int HeroID, UIStateSet missionCompleteState)
    {
        // Returns true when the click must stop. Checks run in order: hero Level ≤ 0 shows tip 0;
        // a Close mission shows tip 1; a Complete slot that is already claimed is blocked silently
        // with no tip.
        Item currItem = ItemManager.instance.GetItem((int)(HeroID));
        if (currItem.Level <= 0)
        {
            UnityEngine.Debug.Log("人物未解锁，点击无效！！！");
            UIManager.instance.ShowPanel("TipsShowPanel", 1250);
            LTUIInterface.instance.setState(19);
            UITipShow tipshow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipshow.showIndex = 0;
            tipshow.FlushAll(tipshow.showIndex);
            return true;
        }

        if (missionCompleteState == UIStateSet.Close)
        {
            UnityEngine.Debug.Log("当前任务未解锁，点击无效！！！");
            UIManager.instance.ShowPanel("TipsShowPanel", 1250);
            LTUIInterface.instance.setState(19);
            UITipShow tipshow = UIManager.instance.GetPanel("TipsShowPanel").GetComponent<UITipShow>();
            tipshow.showIndex = 1;
            tipshow.FlushAll(tipshow.showIndex);
            return true;
        }


        if (missionCompleteState == UIStateSet.Complete && RewardManager.getInstance().HasGetReward(HeroID, ItemId))
        {
            UnityEngine.Debug.Log("当前任务未解锁，点击无效！！！");
            return true;
        }
        return false;
    }






    private void setEquipOnAdded(int heroID, int indexID, bool isAdded)
    {
        // Both the key and the stored value go through MD5Code.Encode; the value is the encoded
        // form of "1" or "0".
        string key = MD5Code.Encode("EquipAdded_" + heroID + "_" + indexID);
        PlayerPrefs.SetString(key, MD5Code.Encode("" + (isAdded ? 1 : 0)));
    }

    private bool getEquipOnAdded(int heroID, int indexID)
    {
        string key = MD5Code.Encode("EquipAdded_" + heroID + "_" + indexID);
        // A missing key falls back to the encoded "0", so a slot never marked reads as false.
        // int.Parse throws if the decoded text is not an integer.
        int temp2 = int.Parse(MD5Code.Decode(PlayerPrefs.GetString(key, MD5Code.Encode("" + 0))));
        return temp2 == 1;
    }








    /// <summary>
    /// Deducts currency only for expendable missions whose type is one of the five rune types; any
    /// other case returns without charging.
    /// </summary>
    private void GetRewardsCost(string equip_des, bool isexpanable, int costValue)
    {
 
            if (!isexpanable)
            {
                return;
            }


            missionType mtype = UIMissionSystem.instance.getCurrentMissionType(equip_des);


            switch (mtype)
            {
                case missionType.Mission_Rune_Red:
                case missionType.Mission_Rune_Yellow:
                case missionType.Mission_Rune_Blue:
                case missionType.Mission_Rune_Green:
                case missionType.Mission_Rune_Cyan_blue:
                    {
                        break;
                    }
                default:
                    return;
            }

            if (isexpanable)
            {
                // The currency is Currency_RedRune offset by the mission type's enum value minus
                // 7. The amount is negated, so a total of 5 subtracts 5.
                LTUIInterface.instance.AddPlayerCurrency(UICurrencyType.Currency_RedRune + ((int)mtype - 7), -costValue);
            }
    }







    /// <summary>
    /// heroID here is the 0-based hero index, since the callers pass heroidx. It clears the
    /// floating words, then applies each reward row by kind. Kind 1 adds to EquipAttackAdd and
    /// pushes it; kind 2 adds max HP. Kinds 3 and 4 add the value to five SkillCost or ToolsTime
    /// entries. Kinds 5 to 8 only set the text.
    /// </summary>
    public void GetAllRewards(int heroID, int Indexid)
    {
        UtilsDfriftingWord.self.ReMoveAll();
        UIEquipConstruct currItemData = UIReadData.instance.getCurrentEquipData(heroID, Indexid);

        UIMissonConstruct curMissionCons_1 = UIReadData.instance.mission_cons[(int)currItemData.Conditions[0] - 1];
        UIMissonConstruct curMissionCons_2 = UIReadData.instance.mission_cons[(int)currItemData.Conditions[1] - 1];

        string currMissiontype_1 = curMissionCons_1.mission_Type;
        string currMissiontype_2 = curMissionCons_2.mission_Type;

        bool isMissioExpandble = curMissionCons_1.mission_expendable;
        bool isMissioExpandble2 = curMissionCons_2.mission_expendable;




        float kindOfValue = LTUIInterface.instance.getMissionTotalNum(currItemData.Conditions[0] - 1);
        float kindOfValue2 = LTUIInterface.instance.getMissionTotalNum(currItemData.Conditions[1] - 1);

        for (int i = 0; i < currItemData.Rewards.GetLength(0); i++)
        {
            int kind = currItemData.Rewards[i, 0];
            int value = currItemData.Rewards[i, 1];

            switch (kind)
            {
                case 1:
                    driftWords.text = "普通攻击+" + value;

                    UIconfig.EquipAttackAdd[heroID] += value;
                    LTUIInterface.instance.setRoleAttack(heroID, UIconfig.EquipAttackAdd);
                    break;
                case 2:
                    driftWords.text = "生命最大+" + value;
                    LTUIInterface.instance.AddEquipOnMaxHp(heroID, value);
                    break;
                case 3:
                    driftWords.text = "技能消耗 -" + value + "%";
                    for (int k = 0; k < 5; k++)
                    {
                        UIconfig.SkillCost[heroID, k] += value;
                    }
                    LTUIInterface.instance.setRoleSkillCost(heroID, UIconfig.SkillCost);
                    break;
                case 4:
                    
                    driftWords.text = "道具时间 +" + value + "%";

                    for (int k = 0; k < 5; k++)
                    {
                        UIconfig.ToolsTime[heroID, k] += value;
                    }

                    LTUIInterface.instance.setRoleToolsTime(heroID, UIconfig.ToolsTime);
                    break;
                case 5:
                    driftWords.text = "死亡复活 +" + value;
                    break;
                case 6:
                    driftWords.text = "自动回蓝 +" + value;
                    break;
                case 7:
                    driftWords.text = "自动回血 +" + value;
                    break;
                case 8:
                    driftWords.text = "减免伤害" + value + "%";
                    break;
            }
            // The clone is taken after the text is set, so each floating word keeps its own text.
            // Each word is keyed by its row index, for example "0" and "1".
            UtilsDfriftingWord.self.pushLabel(i + "", InitLiaze(driftWords));
        }



    }


    /// <summary>
    /// Clones the label under the same parent with the same local scale, position and rotation, so
    /// the copy appears exactly where the template sits.
    /// </summary>
    private UILabel InitLiaze(UILabel reGinalobj)
    {
        UILabel tempobj = Instantiate(reGinalobj) as UILabel;
        tempobj.transform.parent = reGinalobj.transform.parent;
        tempobj.transform.localScale = reGinalobj.transform.localScale;
        tempobj.transform.localPosition = reGinalobj.transform.localPosition;
        tempobj.transform.localRotation = reGinalobj.transform.localRotation;
        return tempobj;
    }




    public void BuyAllItems()
    {
        MusicManager.self.playButtonClick();
        LTUIInterface.instance.PayAllEquip();
    }


    /// <summary>
    /// Resets the hero's four bonus totals first, then reapplies the rewards for all six slots, so
    /// slots claimed earlier are not counted twice. Each slot is marked claimed and Complete. It
    /// then refreshes the panels, hides the markers and disables the buy button.
    /// </summary>
    public void EquipAllItems()
    {
        int heroid = DataController.instance.CurSelectRoleIdInUI;
        int heroidx = heroid - 100;
        LTUIInterface.instance.ResetEquipOnMaxHp(heroidx);
        LTUIInterface.instance.ResetRoleAddAttack(heroidx);
        LTUIInterface.instance.ResetRoleSkillCost(heroidx);
        LTUIInterface.instance.ResetRoleToolsTime(heroidx);
        for (int i = 0; i < 6; i++)
        {
            setEquipOnAdded(heroidx, i, true);
            RewardManager.getInstance().setHasGetReward(heroid, i);
            this.hasgetAward[heroidx, i] = 1;
            GetAllRewards(heroidx, i);
            LTUIInterface.instance.setMissionState(heroidx,i, UIStateSet.Complete);
            if (UIGameRunUpdateItem.instance != null)
            {
                UIGameRunUpdateItem.instance.hasgetAward[heroidx, i] = 1;
            }
        }


        UIUpdateHero currUIUpdateHero = UIManager.instance.GetPanel("UpdatePropertyPanel").GetComponent<UIUpdateHero>();

        UIUpdateHero.instance.FlushAll();

        if (currUIUpdateHero != null)
        {
            for (int i = 0; i < 6; i++)
            {
                currUIUpdateHero.gantanhao[i].gameObject.SetActive(false);
            }
        }


        if (getwords.spriteName != "equipalready")
        {
            getwords.spriteName = "equipalready";

        }

         FlushAll();

        EquipsAllSystem.transform.FindChild("labels/buy").GetComponent<UIButton>().isEnabled = false;
    }
}
