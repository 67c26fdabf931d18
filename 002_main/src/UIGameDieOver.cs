/*
 * Drives the panel shown when the role dies: offering to continue, to upgrade the role or to equip
 * items, and showing the next locked equipment slot with what is still needed to unlock it.
 * FlushAll finds the first of the role's six slots that is not complete or whose reward has not
 * been taken. It then shows the count still needed and a type-specific text, or a generic message
 * once both conditions are met. RefreshItemState is static and can run without the panel. It
 * unlocks each slot whose two conditions are met, deducts expendable mission values and opens the
 * next slot. The buttons set a flag and slide the panel off-screen, and TweenPositionOver then
 * acts on that flag.
 */
using UnityEngine;

public class UIGameDieOver : MonoBehaviour {
    public static UIGameDieOver instance;
    public UILabel continueCost;
    public TweenPosition tp;
    public GameObject lockObj;
    /// <summary>
    /// Slot shown in the equipment preview, or -1 when no slot is pending, in which case
    /// OnEquipItem does nothing.
    /// </summary>
    private int ItemId = -1;
    private bool closedialog = false;
    private bool continueGame = false;
    private bool Gameagain = false;
    private bool toEquip = false;
    private bool toUpdate = false;
    /// <summary>
    /// Static count of revives, incremented on each OnReviveSuccess.
    /// </summary>
    public static int DieContinueTime = 0;
    public UISprite roleLevelIcon;
    public GameObject ContinueGame;
    /// <summary>
    /// Set by RefreshItemState when a slot unlocks; UIGameAccount reads it through
    /// getMissionComplete.
    /// </summary>
    private bool missionComplate = false;
    public UILabel interpolation;           //符石数量text
    public UILabel interpolationDesc;       //距离text
    public UILabel interpolationDesc1;      //km text
    public GameObject Equip_desc;
  
    private int roleId;
    public UISprite EquipIcon;          // 装备的图集

	// Use this for initialization
	void Start () {
        instance = this;
	}
    void OnEnable()
    {

        roleId = DataController.instance.CurSelectRoleIdInUI;
        Item item = ItemManager.instance.GetItem(roleId);
        // Same level cap of 5 as the results panel: at the cap, the level icon is hidden.
        if (item.Level >= 5)
        {
            roleLevelIcon.gameObject.SetActive(false);
        }
        else
        {
            roleLevelIcon.gameObject.SetActive(true);
            roleLevelIcon.spriteName = UIconfig.menulevelmoreIcon[item.Level];
        }

        // Makes the continue button pulse between its size and 1.2x, for 1 s each way.
        TweenScale t = TweenScale.Begin(ContinueGame, 1.0f, Vector3.one * 1.2f);
        t.style = UITweener.Style.PingPong;
    }
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Back (Escape) during the death state behaves like OnGameAgain, which closes to the
            // results panel.
            if (LTUIInterface.instance.getState() == UIconfig.GS_GAME_DIEOVER)
            {
                OnGameAgain();
            }
        }
	}
    private void UpdateEquipData(int roleID, int ITem)
    {
        // Both tables are indexed by character index (role id - 100) and slot.
        EquipIcon.spriteName = UIconfig.gameAwardIcon1_name [roleID, ITem];

        GameObject t_name = Equip_desc.transform.FindChild("Name").gameObject;
        t_name.GetComponent<UILabel>().text = UIconfig.Equip_name[roleID, ITem];
    }

    public void FlushAll()
    {
        bool AllComplete = true;
        ItemId = -1;
        // Role ids are offset by 100, and missions and equipment data use the offset-free index.
        int charaid = roleId - 100;
        UIEquipConstruct currentEquipdata;
        string mission_desc1;
        string mission_desc2;
        
        {
            // Picks the first of slots 0..5 whose mission is not Complete or whose reward has not
            // been taken for roleId. If none qualifies, AllComplete stays true and ItemId stays
            // -1.
            for (int i = 0; i < 6; ++i)
            {
                currentEquipdata = UIReadData.instance.getCurrentEquipData(charaid, i);
                mission_desc1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[0] - 1].mission_Type;
                mission_desc2 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[1] - 1].mission_Type;

                if (LTUIInterface.instance.getMissionState(charaid, i) != UIStateSet.Complete || !RewardManager.getInstance().HasGetReward(roleId, i))
                {
                    ItemId = i;
                    AllComplete = false;
                    break;
                }
            }
        }
        
        if (AllComplete == false)
        {
            lockObj.SetActive(true);
            UpdateEquipData(charaid, ItemId);
            currentEquipdata = UIReadData.instance.getCurrentEquipData(charaid, ItemId);
            mission_desc1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[0] - 1].mission_Type;
            mission_desc2 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[1] - 1].mission_Type;
            int missiontotal = LTUIInterface.instance.getMissionTotalNum(currentEquipdata.Conditions[0] - 1);
            // Remaining amount for condition 0, equal to total minus current progress. For
            // example, a 500 m distance mission with 320 m done gives 180.
            int missionnum = missiontotal - LTUIInterface.instance.getCurrentMissionNum(charaid, ItemId, mission_desc1, 0);
            string missiontype = "";
            string forthtype = "";
            missionType curtype = UIMissionSystem.instance.getCurrentMissionType(mission_desc1);
            // The slot is complete but its reward is not yet taken, so nothing remains to count
            // and the generic message is shown.
            if (LTUIInterface.instance.getMissionState(charaid, ItemId) == UIStateSet.Complete)
            {
                interpolation.text = "";

                interpolationDesc.text = "";
                interpolationDesc1.text = "继续游戏可提高符石获取率";

                // The single-line generic message sits at y=30, while the count plus text layout
                // uses y=-17. The check avoids rewriting the position when it is already correct.
                if (interpolationDesc1.transform.localPosition.y != 30)
                {
                    Vector3 tmpPos = interpolationDesc1.transform.localPosition;
                    tmpPos.y = 30;
                    interpolationDesc1.transform.localPosition = tmpPos;
                }
            }
            else
            {
                // When condition 0 is done (nothing left or flagged complete), the panel moves on
                // to condition 1.
                if(missionnum <= 0 || LTUIInterface.instance.getMissionConditionComplete(charaid, ItemId, 0))
                {
                    missiontotal = LTUIInterface.instance.getMissionTotalNum(currentEquipdata.Conditions[1] - 1);
                    missionnum = missiontotal - LTUIInterface.instance.getCurrentMissionNum(charaid, ItemId, mission_desc2, 1);
                    
                    // Both conditions are met, so the slot can unlock. RefreshItemState is run
                    // immediately and the method returns before the type text is built.
                    if (missionnum <= 0 || LTUIInterface.instance.getMissionConditionComplete(charaid, ItemId, 1))
                    {
                        interpolation.text = "";
                       
                        interpolationDesc.text = "";
                        interpolationDesc1.text = "继续游戏可提高符石获取率";

                        if (interpolationDesc1.transform.localPosition.y != 30)
                        {
                            Vector3 tmpPos = interpolationDesc1.transform.localPosition;
                            tmpPos.y = 30;
                            interpolationDesc1.transform.localPosition = tmpPos;
                        }

                        RefreshItemState();
                        return;
                    }
                    else
                    {
                        // The text below then describes condition 1 instead of condition 0.
                        curtype = UIMissionSystem.instance.getCurrentMissionType(mission_desc2);
                    }
                }
                interpolation.text = missionnum.ToString();
                // Each mission type gives a prefix and a unit around the number. Types not listed
                // leave both texts empty.
                switch (curtype)
                {
                    case missionType.Mission_RunDistance:
                        {
                            missiontype = "距离专属装备，仅需";
                            forthtype = "米";
                        }
                        break;
                    case missionType.Mission_MaxKillEnemy:
                        {
                            missiontype = "距离专属装备，仅需砍杀";
                            forthtype = "个敌人";
                        }
                        break;
                    case missionType.Mission_MaxKillEnemy_Wolf:
                        {
                            missiontype = "距离专属装备，仅需砍杀";
                            forthtype = "个野狼";
                        }
                        break;
                    case missionType.Mission_MaxKillEnemy_Tree:
                        {
                            missiontype = "距离专属装备，仅需砍杀";
                            forthtype = "个树人";
                        }
                        break;
                    case missionType.Mission_MaxKillEnemy_Ghoul:
                        {
                            missiontype = "距离专属装备，仅需砍杀";
                            forthtype = "个食尸鬼";
                        }
                        break;
                    case missionType.Mission_Rune_Red:
                        {
                            missiontype = "距离专属装备，仅需收集";
                            forthtype = "个红色符石";
                        }
                        break;
                    case missionType.Mission_Rune_Yellow:
                        {
                            missiontype = "距离专属装备，仅需收集";
                            forthtype = "个黄色符石";
                        }
                        break;
                    case missionType.Mission_Rune_Blue:
                        {
                            missiontype = "距离专属装备，仅需收集";
                            forthtype = "个蓝色符石";
                        }
                        break;
                    case missionType.Mission_Rune_Green:
                        {
                            missiontype = "距离专属装备，仅需收集";
                            forthtype = "个绿色符石";
                        }
                        break;
                    case missionType.Mission_Rune_Cyan_blue:
                        {
                            missiontype = "距离专属装备，仅需收集";
                            forthtype = "个青色符石";
                        }
                        break;
                    case missionType.Mission_RoleLevel:
                        {
                            missiontype = "获得专属装备只需升级人物";
                            forthtype = "次";
                        }
                        break;
                    case missionType.Mission_GetOwnSkillNum:
                        {
                            missiontype = "拥有专属技能";
                            forthtype = "个，即可获得专属装备";
                        }
                        break;
                    case missionType.Mission_MaxScore:
                        {
                            missiontype = "距离专属装备，仅需积分";
                            forthtype = "分，即可免费获得";
                        }
                        break;
                    case missionType.Mission_MaxCombo:
                        {
                            missiontype = "距离专属装备，仅需连击";
                            forthtype = "次连击，即可免费获得";
                        }
                        break;
                }
                interpolationDesc.text = missiontype;
                interpolationDesc1.text = forthtype;

                if (interpolationDesc1.transform.localPosition.y != -17)
                {
                    Vector3 tmpPos = interpolationDesc1.transform.localPosition;
                    tmpPos.y = -17;
                    interpolationDesc1.transform.localPosition = tmpPos;
                }
            }
        }
        else
        {
            //全解锁 只有在继续游戏的时候显示这个图标
            if (ItemId == -1)
            {
                lockObj.SetActive(false);
                interpolation.text = "";
                
                interpolationDesc.text = "";
                interpolationDesc1.text = "继续游戏可提高符石获取率";

                if (interpolationDesc1.transform.localPosition.y != 30)
                {
                    Vector3 tmpPos = interpolationDesc1.transform.localPosition;
                    tmpPos.y = 30;
                    interpolationDesc1.transform.localPosition = tmpPos;
                }

                UpdateEquipData(charaid, 5);
            }
            else
            {
                lockObj.SetActive(false);
            }
        }
        // Runs slot unlocking after every refresh, so conditions met during the run take effect
        // when this panel shows.
        RefreshItemState();
    }

    public void OnClose()
    {
        MusicManager.self.PlayDialogOut_In();
        // The closing work happens in TweenPositionOver once the slide ends.
        closedialog = true;
        TweenPosition.Begin(tp.gameObject, 0.3f, new Vector3(-800f, 0f, 0f));
    }
    public void OnContinueGame()
    {

    }
    public void OnReviveSuccess()
    {
        continueGame = true;
        TweenPosition.Begin(tp.gameObject, 0.3f, new Vector3(750f, 0f, 0f));
        // Counted as soon as the revive succeeds, before the slide finishes.
        DieContinueTime++;
    }
    public void OnGameAgain()
    {
        OnClose();
    }
    public void OnEquipItem(GameObject obj)
    {
        MusicManager.self.PlayDialogOut_In();
        // The button plays its sound but does nothing else when no slot is pending.
        if(ItemId == -1)
        {
            return;
        }
        toEquip = true;
        TweenPosition.Begin(tp.gameObject, 0.3f, new Vector3(-750f, 0f, 0f));

        UIManager.instance.ShowPanel("GameRunUpdateItemPanel", 1000);
        UIGameRunUpdateItem panelGO = UIManager.instance.GetPanel("GameRunUpdateItemPanel").GetComponent<UIGameRunUpdateItem>();
        // The item panel is told which slot to show before it refreshes.
        panelGO.ItemId = ItemId;
        panelGO.FlushAll();
        TweenPosition tmpTp = panelGO.tp;
        tmpTp.PlayForward();
    }
    public void OnUpdateHero(GameObject obj)
    {
        MusicManager.self.PlayDialogOut_In();
        toUpdate = true;
        TweenPosition.Begin(tp.gameObject, 0.3f, new Vector3(-750f, 0f, 0f));
        UIManager.instance.ShowPanel("GameRunUpdateRolePanel", 1000);
        UIGameRunUpdateRole panelGO = UIManager.instance.GetPanel("GameRunUpdateRolePanel").GetComponent<UIGameRunUpdateRole>();
        TweenPosition tmpTp = panelGO.tp;
        tmpTp.PlayForward();
    }
    /// <summary>
    /// Acts on the first flag found in the order toEquip, toUpdate, closedialog, continueGame,
    /// Gameagain, clearing it. The equip and update paths only hide this panel, because the panel
    /// they opened takes over.
    /// </summary>
    public void TweenPositionOver()
    {
        if (toEquip)
        {
            toEquip = false;
            UIManager.instance.HidePanel("GameDieOverPanel", false);
        }
        else if (toUpdate)
        {
            toUpdate = false;
            UIManager.instance.HidePanel("GameDieOverPanel", false);
        }
        else if (closedialog)
        {
            closedialog = false;
            // Requests a new set of mission rows from UIGameAccount's OnEnable before its panel is
            // shown.
            UIGameAccount.refreshMissionShow = true;
            UIManager.instance.ShowPanel("GameAccountPanel", 100);
            LTUIInterface.instance.setState(UIconfig.GS_GAME_OVER_ACCOUNT);
            UIGameAccount panelGO = UIManager.instance.GetPanel("GameAccountPanel").GetComponent<UIGameAccount>();

            // Restarts the pulse of the results panel's upgrade button.
            TweenScale t = UIManager.instance.GetPanel("GameAccountPanel").transform.FindChild("all/btn/update").GetComponent<TweenScale>();
            t.ResetToBeginning();
            t.Play();

            TweenPosition.Begin(panelGO.tp.gameObject, 0.3f, new Vector3(0f, 0f, 0f));
            // Parks this panel's tween object off-screen at x=750 before the panel is hidden.
            tp.transform.localPosition = new Vector3(750f, 0f, 0f);

            UIManager.instance.HidePanel("GameDieOverPanel", false);
        }
        else if (continueGame)
        {
            continueGame = false;
            // Resumes the run: state is set back to running and the game is unpaused.
            LTUIInterface.instance.ContinueGame();
            UIManager.instance.HidePanel("GameDieOverPanel", false);
            LTUIInterface.instance.setState(UIconfig.GS_GAME_RUN);

            LTUIInterface.instance.setGameRunPause(false);
        }
        else if (Gameagain)
        {
            Gameagain = false;
            LTUIInterface.instance.getInterface().StartRun();
            LTUIInterface.instance.setGameRunPause(false);

            UIManager.instance.HidePanel("GameDieOverPanel", false);
        }
    }

    public bool getMissionComplete()
    {
        return missionComplate;
    }

    public void setMissionComplete(bool iscomplete)
    {
        missionComplate = iscomplete;
    }


    /// <summary>
    /// 设置每个装备位的状态
    /// </summary>
    static public void RefreshItemState()
    {
        int heroID = DataController.instance.CurSelectRoleIdInUI;
        int charaid = heroID - 100;
        int itemId = 0;
        // Skips the slots that are already complete at the front of the list.
        while (LTUIInterface.instance.getMissionState(charaid,itemId) == UIStateSet.Complete && itemId <= 5)
        {
            itemId++;
        }
        // All six slots are complete, so there is nothing to unlock.
        if (itemId > 5)
        {
            return;
        }
        int tmpItemId = itemId;
        // Checks every remaining slot up to 5. A slot unlocked here opens the next one, which is
        // checked in the same pass, so several slots can unlock in one call.
        while (tmpItemId <= 5)
        {
            if (LTUIInterface.instance.getMissionState(charaid, tmpItemId) == UIStateSet.Complete)
            {
                tmpItemId++;
                continue;
            }
            {
                UIEquipConstruct currentEquipdata = UIReadData.instance.getCurrentEquipData(charaid, tmpItemId);
                // A condition counts as met if it was already recorded or the mission system
                // reports it done now.
                bool mcComplete1 = (LTUIInterface.instance.getMissionConditionComplete(charaid, tmpItemId, 0) || UIMissionSystem.instance.checkMissionState(charaid, currentEquipdata.Conditions[0] - 1));
                bool mcComplete2 = (LTUIInterface.instance.getMissionConditionComplete(charaid, tmpItemId, 1) || UIMissionSystem.instance.checkMissionState(charaid, currentEquipdata.Conditions[1] - 1));
                bool expendable1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[0] - 1].mission_expendable;
                bool expendable2 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[1] - 1].mission_expendable;

                //如果不是消耗型把条件设置为true
                if (expendable1 == false && mcComplete1)
                {
                    LTUIInterface.instance.SetMissionConditionComplete(charaid, tmpItemId, 0, true);
                }
                if (expendable2 == false && mcComplete2)
                {
                    LTUIInterface.instance.SetMissionConditionComplete(charaid, tmpItemId, 1, true);
                }

                //如果条件1和2都达成了
                if (mcComplete1 && mcComplete2)
                {
                    {
                        missionType missiontype = missionType.Mission_Null;
                        string mission_desc1;
                        int missionvalue1 = 0;
                        //扣除消耗型奖励
                        if (expendable1)
                        {
                            mission_desc1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[0] - 1].mission_Type;
                            missiontype = UIMissionSystem.instance.getCurrentMissionType(mission_desc1);
                            missionvalue1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[0] - 1].mission_value;
                            LTUIInterface.instance.reduceCurrentMissionTypeValue(charaid, missiontype, missionvalue1);
                        }
                        if (expendable2)
                        {
                            mission_desc1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[1] - 1].mission_Type;
                            missiontype = UIMissionSystem.instance.getCurrentMissionType(mission_desc1);
                            missionvalue1 = UIReadData.instance.mission_cons[currentEquipdata.Conditions[1] - 1].mission_value;
                            LTUIInterface.instance.reduceCurrentMissionTypeValue(charaid, missiontype, missionvalue1);
                        }
                    }
                    //解锁下个
                    LTUIInterface.instance.setMissionState(charaid, tmpItemId, UIStateSet.Complete);
                    // The unlocked slot id is passed to UICard.
                    UICard.setOpenId(tmpItemId);
                    if (instance != null)
                    {
                        instance.setMissionComplete(true);
                    }
                    // Slot 5 is the last, so no slot after it is opened.
                    if (tmpItemId < 5)
                    {
                        LTUIInterface.instance.setMissionState(charaid, tmpItemId + 1, UIStateSet.Open);
                    }
                }
            }
            tmpItemId++;
        }
    }
}
