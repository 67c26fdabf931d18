//==============================
//游戏结算面板逻辑
//结算显示
//游戏奖励领取
//游戏奖励升级
//==============================
using UnityEngine;
using System.Collections.Generic;

public class ModelLevel_GameOver : MonoBehaviour {

    /// <summary>
    /// Panel key used by UIManager to show, find and hide this panel.
    /// </summary>
    public static string Name = "GameOverAccountPanel";

    /// <summary>
    /// Star count from the last GetAllDatas run, 0 to 3; on a win Flush lights that many stars.
    /// </summary>
    [HideInInspector]
    public int curState = 0;

    /// <summary>
    /// Id of the level just played: the UseLevel value plus one, e.g. 4 gives 5.
    /// </summary>
    [HideInInspector]
    public int curLevelId = 0;

    /// <summary>
    /// Set by RefreshAllData from the IsWin value; Flush picks texts, rewards and stars from it.
    /// </summary>
    [HideInInspector]
    public bool isWin = false;

    /// <summary>
    /// True when the level was already Complete before this win. It is read before RefreshAllData
    /// marks the level, and it keeps first-clear rewards from being granted twice.
    /// </summary>
    private bool isAlreadyComplete = false;

    /// <summary>
    /// Opens and fills the panel once per result. Order matters: levelData must be loaded before
    /// RefreshAllData, whose GetAllDatas reads it, and RefreshAllData must set isWin and
    /// isAlreadyComplete before Flush uses them.
    /// </summary>
    public static void GameOverShowTime()
    {
        // If the panel is already open and active nothing is reset, so a second call cannot grant
        // rewards again.
        if (UIManager.instance.GetPanel(Name)!= null && UIManager.instance.GetPanel(Name).gameObject.activeSelf)
        {
            //曾经打开过游戏结算，不用切换panel
        }
        else
        {
            UIManager.instance.ShowPanel(Name, 1000);

            //初始化信息
            ModelLevel_GameOver self = UIManager.instance.GetPanel(Name).GetComponent<ModelLevel_GameOver>();
            self.curLevelId = GameDataManager.getVali(G_DataType.UseLevel) + 1;

            Debug.Log("curLevelId : " + self.curLevelId);

            self.levelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(self.curLevelId);
            self.RefreshAllData();
            //刷新界面
            self.Flush();
        }
    }

    private void RefreshAllData()
    {
        GetAllDatas();//分析星级、任务完成情况
        if (GameDataManager.getVali(G_DataType.IsWin) > 0)
        {
            //发出通过关卡事件通知
            isWin = true;
            LittleLevelData thisLevelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(curLevelId);
            // The old status is read before it is overwritten; otherwise every win would look like
            // a repeat clear.
            isAlreadyComplete = thisLevelData.LevelStatue == LockState.Complete;
            thisLevelData.LevelStatue = LockState.Complete;
        }
        else
        {
            isAlreadyComplete = false;
            isWin = false;
        }

        // Runs for both results; the interface gets the outcome and chooses the music.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayResultMusic(isWin);
    }

    //***************************************升级流程
    private void RefreshUpgradeInfo()
    {
        // Without Datas, which Flush or OnItemUpdateChange sets, the upgrade button is left as it
        // was.
        if (Datas == null)
        {
            return;
        }

        Item itemData = ItemManager.instance.GetItem(Datas.itemId);

        // Upgrades left to level 5, e.g. level 3 shows 2; at level 5 or more the counter is
        // hidden.
        int needUpdate = 5 - itemData.Level;
        if (needUpdate <= 0)
        {
            needUpdateLevel.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            needUpdateLevel.transform.parent.gameObject.SetActive(true);
            needUpdateLevel.text = needUpdate + "";
        }

        SpriteObj.SetActive(true);
        UISprite _sprite = SpriteObj.transform.Find("Sprite").GetComponent<UISprite>();
        _sprite.spriteName = itemData.spriteName;
        _sprite.MakePixelPerfect();
        // Items of type 2 or -1 get their icon raised by 28 units; all others sit at the center.
        if (Datas.type == 2 || Datas.type == -1)
        {
            _sprite.transform.localPosition = new Vector3(0, 28, 0);
        }
        else
        {
            _sprite.transform.localPosition = Vector3.zero;
        }

        anotherLabel.text = Datas.cur_BtnText;
        anotherBtnDesc[0].text = Datas.Cur_describe;
        // The second description line shows only when there is a percent text.
        if (!string.IsNullOrEmpty(Datas.cur_percentDesc))
        {
            anotherBtnDesc[1].gameObject.SetActive(true);
            anotherBtnDesc[1].text = Datas.cur_percentDesc;
        }
        else
        {
            anotherBtnDesc[1].gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(Datas.Cur_prefabPath))
        {
            PrefabObj.SetActive(true);
            // A fresh copy is loaded and instantiated on each refresh; below it is either adopted
            // under PrefabObj or destroyed.
            GameObject tempObj = (GameObject)Instantiate(Resources.Load(Datas.Cur_prefabPath));
            if (PrefabObj.transform.childCount <= 0)
            {
                //没有中间表演区判断
                AdjustObjTransform(tempObj);
            }
            else
            {
                // Unity appends "(Clone)" to instantiated names, so the comparison matches
                // children adopted earlier by this method. The matching child is enabled and every
                // other child is disabled.
                bool ishave = false;
                for (int i = 0; i < PrefabObj.transform.childCount; i++)
                {
                    GameObject tempChild = PrefabObj.transform.GetChild(i).gameObject;
                    if (tempChild.name.Equals(tempObj.name))
                    {
                        //  相同就启用
                        tempChild.SetActive(true);
                        ishave = true;
                    }
                    else
                    {
                        tempChild.SetActive(false);
                    }
                }
                if (!ishave)
                {
                    //  没有就克隆管理
                    AdjustObjTransform(tempObj);
                }
                else
                {
                    // An equal child already exists, so the new copy is dropped to avoid stacking
                    // duplicates under PrefabObj.
                    Destroy(tempObj);
                }
            }
        }
        else
        {
            PrefabObj.SetActive(false);
        }
    }

    #region 结算逻辑
    void OnEnable()
    {
    }

    void Awake()
    {
        // Each star animation reports to onAnimaEvent, which chains the star intros one after
        // another.
        for (int i = 0; i < starAnimas.Count; i++)
        {
            starAnimas[i].callback += onAnimaEvent;
        }

        // Upgrades made while the panel is open refresh the upgrade button through
        // OnItemUpdateChange; OnDestroy removes the listener.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpdateChange);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpdateChange);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Level being shown; GameOverShowTime sets it before any data is read.
    /// </summary>
    LittleLevelData levelData;

    /// <summary>
    /// Current upgrade suggestion; onBack and onNext set it to null, and then OnItemUpdateChange
    /// ignores events.
    /// </summary>
    Receive_Data_structure Datas;

    //刷新界面
    public void Flush()
    {
        // 计算结果
        gamesWin.text = (isWin) ? GameStringConfig.self.GameWin : GameStringConfig.self.GameFail;

        // Flush draws the result from fields set earlier: result text, reward slots, mission tips,
        // dropped pieces and stars. It then starts the star chain and loads the upgrade
        // suggestion. It also grants first-clear rewards, so it should run once per result.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().OnLevelResult(isWin);
        // refresh reward
        for (int i = 0; i < reWardNum.Length; i++)
        {
            // A reward slot is shown only when the level has a reward id at that index; extra
            // slots are hidden.
            if (levelData.rewardItemIds != null && i < levelData.rewardItemIds.Count)
            {
                DropItem item = ModelLevel_ReadDatas.Alldata.DropLists[levelData.rewardItemIds[i]];
                reWardNum[i].transform.parent.gameObject.SetActive(true);
                reWardNum[i].text = "x" + item.Item_num;
                Item itemdata = ItemManager.instance.GetItem(item.Item_ID);
                reWardIcon[i].spriteName = itemdata.spriteName;
            }
            else
            {
                reWardNum[i].transform.parent.gameObject.SetActive(false);
            }
        }

        // 是否通关
        if (isWin)
        {
            //只有第一次通关显示
            if (isAlreadyComplete == true)
            {
                // A repeat clear shows the no-reward mark and grants nothing.
                reWardNo.gameObject.SetActive(true);
            }
            else
            {
                reWardNo.gameObject.SetActive(false);

                // First clear only: each reward DropItem is added to the inventory with its
                // Item_num.
                for (int i = 0; i < levelData.rewardItemIds.Count; i++)
                {
                    DropItem item = ModelLevel_ReadDatas.Alldata.DropLists[levelData.rewardItemIds[i]];
                    ItemManager.instance.AddItem(item.Item_ID, item.Item_num);
                }
            }

            BackLabel.text = GameStringConfig.self.Over_Win_Again;
            NextLabel.text = GameStringConfig.self.Over_Win_next;
            targetComplete.gameObject.SetActive(false);
        }
        else
        {
            BackLabel.text = GameStringConfig.self.Over_Fail_Again;
            NextLabel.text = GameStringConfig.self.Over_Fail_next;
            reWardNo.gameObject.SetActive(false);
            targetComplete.gameObject.SetActive(true);
        }

        // target mission
        string targetTips = "";
        // Descriptions are joined with a trailing comma, then split and rejoined without the last
        // empty piece. Example: "A" and "B" give "A,B,", then ["A","B",""], then "A,B". With no
        // missions the text stays empty.
        foreach (int mission in levelData.unDoneMissionIds)
        {
            LevelMission missionData = ModelLevel_ReadDatas.Alldata.MissionList[mission];
            targetTips += missionData.Mission_Desc + ",";
        }
        string[] tips = targetTips.Split(",".ToCharArray());
        targetTips = "";
        for (int i = 0; i < tips.Length - 1; i++)
        {
            targetTips += (i > 0 ? "," : "") + tips[i];
        }
        target.text = targetTips;

        // drop item
        for (int i = 0; i < droplist.transform.childCount; i++)
        {
            // One child per drop slot; slots past curDropItemIds, or whose DropItem is null, are
            // hidden.
            GameObject item = droplist.transform.GetChild(i).gameObject;
            if (i < levelData.curDropItemIds.Count)
            {
                DropItem itemData = ModelLevel_ReadDatas.Alldata.DropLists[levelData.curDropItemIds[i]];
                if (itemData == null)
                {
                    item.SetActive(false);
                }
                else
                {
                    item.SetActive(true);
                    UISprite itemSprite = item.GetComponent<UISprite>();
                    Item itemdata = ItemManager.instance.GetItem(itemData.Item_ID);
                    itemSprite.spriteName = itemdata.spriteName;

                    int SuiPianID = 0;

                    switch ((ItemID)itemdata.itemId)
                    {
                        case ItemID.inhumanity:
                        case ItemID.hatred:
                        case ItemID.sentient:
                        case ItemID.joyful:
                        case ItemID.felicity:
                            // Only these five item ids map to an index, itemId minus 1040, for the
                            // MonterNum count; any other id uses -1.
                            SuiPianID = itemdata.itemId - 1040;
                            break;
                        default:
                            SuiPianID = -1;
                            Debug.Log("Suipian ItemID is unSuiPian!!!");
                            break;
                    }

                    int suipianCount =  GameDataManager.getVali(G_DataType.MonterNum, SuiPianID); //场面碎片数

                    // A piece with a zero count is hidden even though its slot has an id.
                    if (suipianCount > 0)
                    {
                        item.transform.GetChild(0).GetComponent<UILabel>().text = "x" + suipianCount;
                        Debug.Log("suipianID_:" + SuiPianID + "____suipi_Count:" + suipianCount);
                    }
                    else
                    {
                        item.SetActive(false);
                    }

                }

            }
            else
            {
                item.SetActive(false);
            }
        }

        // star state
        if (isWin)
        {
            levelstate.SetActive(true);
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
                // Stars below curState are lit: curState 2 lights stars 0 and 1 and blacks out
                // star 2. All are set inactive here, and the animations bring them in.
                if (i >= curState)
                {
                    stars[i].spriteName = "star_black";
                }
                else
                {
                    stars[i].spriteName = "star";
                }
            }
        }
        else
        {
            // A loss blacks out every star.
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
                stars[i].spriteName = "star_black";
            }
        }

        // nextStar 1 tells onAnimaEvent to start star 1 once star 0's intro ends.
        nextStar = 1;
        starAnimas[0].reset();
        starAnimas[0].startIntro();

        //处理游戏结束后升级
        Datas = ModelLevel_ReadDatas.self.Data_interface.GetCurLevelShowIndex(-1);

        // Runs after Datas is fetched, since RefreshUpgradeInfo reads it.
        RefreshUpgradeInfo();
    }

    /// <summary>
    /// 按下返回键
    /// </summary>
    public void OnClose()
    {
        // The back key leads to the next level, the same as the next button.
        onNext();
    }
    public void onPlay()
    {

    }
    public void onBack()
    {
        // Clearing Datas stops OnItemUpdateChange from refreshing a hidden panel.
        Datas = null;
        UIManager.instance.HidePanel(Name);
        // onBack sets ToLittleScroll false and restarts; onNext sets it true and moves on.
        ModelLevel_Gamelevel.self.ToLittleScroll = false;
        ModelLevel_ReadDatas.self.Data_interface.getInterface().ReStartGame();
    }
    public void onNext()
    {
        Datas = null;
        UIManager.instance.HidePanel(Name);
        ModelLevel_Gamelevel.self.ToLittleScroll = true;
        ModelLevel_ReadDatas.self.Data_interface.getInterface().NextLevel();
    }
    #endregion

	
    /// <summary>
    /// Rates the run by comparing the UseTime value with the level's condition thresholds. It then
    /// updates the stored best star count, shows the kill score and checks each undone mission.
    /// </summary>
    public void GetAllDatas()//获取游戏数据-所有部分-星星，配置，再加任务界面显示
    {
        int temp_Distance = GameDataManager.getVali(G_DataType.UseTime);
        List<int> conditions = levelData.levelConditionsIds;
        LevelConditions temp_Cond2;

        // The first two thresholds set the direction: if the first is smaller, higher values are
        // better; otherwise lower ones are. At least two condition ids are needed.
        LevelConditions temp_Min = ModelLevel_ReadDatas.Alldata.conditions[conditions[0]];
        LevelConditions temp_Max = ModelLevel_ReadDatas.Alldata.conditions[conditions[1]];

        int temp_Num = 0;
        bool start_from_0 = (temp_Min.Condition_Value < temp_Max.Condition_Value);

        //  简单粗暴
        if (!start_from_0)
        {
            // Lower-is-better starts from 3 stars and loses one for each threshold exceeded.
            temp_Num = 3;
        }
        if (temp_Distance >= 0) //正常的值
        {
            for (int i = 0; i < conditions.Count; i++)
            {
                if (start_from_0)
                {
                    // Rising thresholds add a star for each one reached, stopping at the first
                    // miss. Example: thresholds 10, 20, 30 and a value of 25 give 2 stars.
                    temp_Cond2 = ModelLevel_ReadDatas.Alldata.conditions[conditions[i]];
                    if (temp_Distance >= temp_Cond2.Condition_Value)
                    {
                        temp_Num += 1;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // Falling thresholds are checked from the third back to the first, so this
                    // branch expects at most three ids. Example: thresholds 60, 45, 30 and a value
                    // of 50 exceed 30 and 45 but not 60, giving 1 star; a value of 40 gives 2.
                    temp_Cond2 = ModelLevel_ReadDatas.Alldata.conditions[conditions[2 - i]];
                    if (temp_Distance > temp_Cond2.Condition_Value)
                    {
                        temp_Num -= 1;
                    }
                    else
                    {
                        break;
                    }
                }

            }
            //  不足1星
            if (temp_Num <= 0)
            {
                // Any valid run earns at least 1 star; only a negative value gives 0.
                temp_Num = 1;
            }
        }
        else //值不正常
        {
            temp_Num = 0;
        }

        int curLevelState = levelData.Star;

        Debug.Log(temp_Num + "_" + curLevelState);
        // Only a better result adds the difference to the star total and stores the new best.
        // Example: best 1 and now 3 adds 2.
        if (temp_Num > curLevelState)
        {
            ModelLevel_ReadDatas.self.Data_interface.AddStars(temp_Num - curLevelState);

            //  记录最大值
            levelData.Star = temp_Num;
        }
        else if (curLevelState < -1) //  初始值存储 包括每次失败
        {
            levelData.Star = 0;
        }

        curState = temp_Num;

        score.text = GameDataManager.getVali(G_DataType.KillSum).ToString(); //场上分数

        // temp_Num is reused, first as the undone mission count and then as the key for the next
        // completed mission.
        temp_Num = levelData.unDoneMissionIds.Count;//没完成的mission列表
        if (temp_Num > 0)
        {
            Dictionary<int, int> undone_missions = new Dictionary<int, int>();
            temp_Num = 0;
            LevelMission temp_Mission;
            bool iscomplete;
            foreach (int missionid in levelData.unDoneMissionIds)
            {
                temp_Mission = ModelLevel_ReadDatas.Alldata.MissionList[missionid];
                iscomplete = false;
                // Each mission type compares one counter with Mission_Value using >=. Coin and
                // distance use the Condition_ codes, and distance reads a float.
                switch (temp_Mission.Mission_type)
                {
                    case ModelLevel_DatasConfig.Condition_Coin:
                        int val_mcoin = GameDataManager.getVali(G_DataType.Coin);
                        Debug.Log("mission_Coin:" + val_mcoin);
                        if (val_mcoin >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Condition_Dis:
                        float val_mdistance = GameDataManager.getValf(G_DataType.DisPcent);
                        Debug.Log("mission_Dis:" + val_mdistance);
                        if (val_mdistance >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    // Mission_Kill reads the overall MonsterKillNum. Mission_Kill1 to
                    // Mission_Kill5 read indices 0 to 4, Mission_Kill6 reads index 5 and
                    // Mission_Kill7 reads index 6.
                    case ModelLevel_DatasConfig.Mission_Kill:
                        int val_mkillsum = GameDataManager.getVali(G_DataType.MonsterKillNum);
                        Debug.Log("Mission_Kill:" + val_mkillsum);
						if (val_mkillsum >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill1:
                        int val_mkill1 = GameDataManager.getVali(G_DataType.MonsterKillNum, 0);
                        Debug.Log("Mission_Kill1:" + val_mkill1);
						if (val_mkill1 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill2:
                        int val_mkill2 = GameDataManager.getVali(G_DataType.MonsterKillNum, 1);
                        Debug.Log("Mission_Kill2:" + val_mkill2);
						if (val_mkill2 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill3:
                        int val_mkill3 = GameDataManager.getVali(G_DataType.MonsterKillNum, 2);
                        Debug.Log("Mission_Kill3:" + val_mkill3);
						if (val_mkill3 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill4:
                        int val_mkill4 = GameDataManager.getVali(G_DataType.MonsterKillNum, 3);
                        Debug.Log("Mission_Kill4:" + val_mkill4);
						if (val_mkill4 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill5:
                        int val_mkill5 = GameDataManager.getVali(G_DataType.MonsterKillNum, 4);
                        Debug.Log("Mission_Kill5:" + val_mkill5);
						if (val_mkill5 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill6:
                        int val_mkill6 = GameDataManager.getVali(G_DataType.MonsterKillNum, 5);
                        Debug.Log("Mission_Kill6:" + val_mkill6);
						if (val_mkill6 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Kill7:
                        int val_mkill7 = GameDataManager.getVali(G_DataType.MonsterKillNum, 6);
                        Debug.Log("Mission_Kill7:" + val_mkill7);
						if (val_mkill7 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;

                    // Mission_HoldOn and Mission_Rune both read the overall MonterNum counter;
                    // Mission_Rune1 to Mission_Rune5 read indices 0 to 4.
                    case ModelLevel_DatasConfig.Mission_HoldOn:
                        int val_rolecount = GameDataManager.getVali(G_DataType.MonterNum);
                        Debug.Log("Mission_HoldOn:" + val_rolecount);
                        if (val_rolecount >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;

                    case ModelLevel_DatasConfig.Mission_Rune:
                        int val_mrune = GameDataManager.getVali(G_DataType.MonterNum);
                        Debug.Log("Mission_Rune:" + val_mrune);
                        if (val_mrune >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Rune1:
                        int val_mrune0 = GameDataManager.getVali(G_DataType.MonterNum, 0);
                        Debug.Log("Mission_Rune1:" + val_mrune0);
                        if (val_mrune0 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Rune2:
                        int val_mrune1 = GameDataManager.getVali(G_DataType.MonterNum, 1);
                        Debug.Log("Mission_Rune2:" + val_mrune1);
                        if (val_mrune1 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Rune3:
                        int val_mrune2 = GameDataManager.getVali(G_DataType.MonterNum, 2);
                        Debug.Log("Mission_Rune3:" + val_mrune2);
                        if (val_mrune2 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Rune4:
                        int val_mrune3 = GameDataManager.getVali(G_DataType.MonterNum, 3);
                        Debug.Log("Mission_Rune4:" + val_mrune3);
                        if (val_mrune3 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                    case ModelLevel_DatasConfig.Mission_Rune5:
                        int val_mrune4 = GameDataManager.getVali(G_DataType.MonterNum, 4);
                        Debug.Log("Mission_Rune5:" + val_mrune4);
                        if (val_mrune4 >= temp_Mission.Mission_Value)
                        {
                            iscomplete = true;
                        }
                        break;
                }
                if (iscomplete)
                {
                    // Completed missions are collected under keys 0, 1, 2 in the order found.
                    undone_missions.Add(temp_Num, missionid);
                    temp_Num += 1;
                }
            }
        }
    }






    #region 提升系统相关
    public void OnAnother()
    {
        // Hands the accept action to the interface along with this panel's name.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().ClickForAccept_Intensify_Update(Name);
    }



    //设置新的位置参数
    void AdjustObjTransform(GameObject obj)
    {
        // Adopts the object under PrefabObj with zero local position and rotation and unit scale,
        // so it sits at the display area's origin.
        obj.transform.parent = PrefabObj.transform;

        obj.transform.localPosition = Vector3.zero;

        obj.transform.localScale = Vector3.one;

        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);



        // Every renderer child takes PrefabObj's layer, so it draws with the panel rather than on
        // the layer it was loaded with.
        Renderer[] childRenderer = obj.GetComponentsInChildren<Renderer>();

        foreach (Renderer child in childRenderer)
            child.gameObject.layer = PrefabObj.gameObject.layer;

    }


    public void OnItemUpdateChange(object sender, GameEvent evt)
    {
        // Re-picks or refreshes the upgrade suggestion according to Datas.type whenever an item is
        // upgraded.
        int id = (int)(evt as ItemUpgradeEvent).itemId;

        if(Datas!=null)
        {
            // Type 2: only an upgrade of the shown item matters; reaching level 5 fetches a new
            // suggestion with -1.
            if(Datas.type == 2)
            {
                if(Datas.itemId == id)
                {
                    if(ItemManager.instance.GetItem(id).Level == 5)
                    {
                        Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(-1);
                    }
                    RefreshUpgradeInfo();
                }
            }
            else if(Datas.type == -1)
            {
                // Type -1 switches to the CurSelectLordcraft value on any upgrade.
                Datas.itemId = GameDataManager.getVali(G_DataType.CurSelectLordcraft);
                RefreshUpgradeInfo();
            }
            else if(Datas.type == 0)
            {
                // Type 0 fetches a new suggestion with 1 on any upgrade.
                Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(1);
                RefreshUpgradeInfo();
            }
            else
            {
                Debug.Log(Datas.itemId + "___" + id);
                // Other types: if the shown item is at its max, a suggestion is fetched with 2; a
                // different upgraded item becomes the shown one.
                if(Datas.itemId == id)
                {
                    if (ModelLevel_ReadDatas.self.Data_interface.getInterface().isRoleWeaponMax(id))
                    {
                        Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(2);
                        RefreshUpgradeInfo();
                    }
                    else
                    {
                        RefreshUpgradeInfo();
                    }
                }
                else
                {
                    Datas.itemId = id;
                    RefreshUpgradeInfo();
                }
            }
        }
    }

    #endregion

    #region 结算界面 显示素材
    /// <summary>
    /// GetAllDatas sets it to the KillSum value.
    /// </summary>
    [HideInInspector]
    public UILabel score;  //击杀敌人数量
    public GameObject levelstate;   //level state starsfather
    public GameObject games;    //补充用
    public UILabel gamesWin;    //游戏显示结果

    //  minor 完成度
    public GameObject AnotherBtn;

    public GameObject droplist; //掉落宝物，除了项链

    public UILabel target;// 任务信息

    public UISprite targetComplete; // 关卡失败or未完成显示
    /// <summary>
    /// ControlConfigTest fills it from levelstate's children; the loops in Flush cover every entry.
    /// </summary>
    public UISprite[] stars;    //星星反馈

    /// <summary>
    /// Needs at least three entries: Flush starts index 0, and onAnimaEvent goes on to 1 and 2.
    /// </summary>
    public List<LTAnimation> starAnimas; //星星动画
    /// <summary>
    /// Index of the next star animation to start; -1 stops the chain.
    /// </summary>
    private int nextStar = -1;

    public GameObject gamereWard;
    public UISprite[] reWardIcon;   //奖励icon
    public UILabel[] reWardNum;     //奖励数
    public UISprite reWardNo;       //没有奖励时显示

    //  提升资源
    public GameObject SpriteObj;
    public GameObject PrefabObj;
    /// <summary>
    /// RefreshUpgradeInfo writes entries 0 and 1, so at least two labels are expected.
    /// </summary>
    public UILabel[] anotherBtnDesc;
    public UILabel anotherLabel; //完成度按钮文字修改
    public UILabel needUpdateLevel; //需要升级几次

    public UILabel NextLabel;
    public UILabel BackLabel;

    /// <summary>
    /// Editor context-menu helper that fills the display fields by child path under games,
    /// levelstate and AnotherBtn; those three must be assigned first.
    /// </summary>
    [ContextMenu("ControlConfig")]
    public void ControlConfigTest()
    {
        score = games.transform.Find("score/score").GetComponent<UILabel>();
        target = games.transform.Find("target/target").GetComponent<UILabel>();
        targetComplete = games.transform.Find("target/X").GetComponent<UISprite>();
        droplist = games.transform.Find("drop/list").gameObject;
        stars = levelstate.transform.GetComponentsInChildren<UISprite>();

        gamereWard = games.transform.Find("gamereward").gameObject;
        reWardIcon = gamereWard.transform.Find("rewards").GetComponentsInChildren<UISprite>();
        reWardNum = gamereWard.transform.Find("rewards").GetComponentsInChildren<UILabel>();
        reWardNo = gamereWard.transform.Find("comp").GetComponent<UISprite>();
        

        //  提升资源
        anotherLabel = AnotherBtn.transform.Find("state/Label").GetComponent<UILabel>();
        needUpdateLevel = AnotherBtn.transform.Find("state/level/Label").GetComponent<UILabel>();
        int _childCount = AnotherBtn.transform.Find("express").childCount;
        anotherBtnDesc = new UILabel[_childCount];
        for (int i = 0; i < _childCount; i++)
        {
            // Labels are looked up as expression1, expression2 and so on, one for each child of
            // express.
            anotherBtnDesc[i] = AnotherBtn.transform.Find("express/expression" + (i + 1)).GetComponent<UILabel>();
        }
        SpriteObj = AnotherBtn.transform.Find("intensify").gameObject;
        PrefabObj = AnotherBtn.transform.Find("prefab").gameObject;

        // The back and next labels are found two levels above AnotherBtn.
        BackLabel = AnotherBtn.transform.parent.parent.Find("backbtn/Label").GetComponent<UILabel>();
        NextLabel = AnotherBtn.transform.parent.parent.Find("nexttn/Label").GetComponent<UILabel>();
    }

    #endregion
    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        // Acts only on finished intros; outros and starts are ignored.
        if (finish == true && intro == true)
        {

            if (nextStar > 0)
            {
                starAnimas[nextStar].reset();
                starAnimas[nextStar].startIntro();
                // Chain: when star 0 ends, star 1 starts and nextStar becomes 2. When star 1 ends,
                // star 2 starts and nextStar becomes -1, so star 2's end starts nothing.
                if (nextStar < 2)
                {
                    nextStar++;
                }
                else
                {
                    nextStar = -1;
                }
            }
        }
    }
}
