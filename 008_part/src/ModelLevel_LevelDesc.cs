/*
 * Drives the level-detail panel. Show looks up a LittleLevelData by id, and Flush fills the title,
 * rewards, missions, drops and stars from it. Flush also sets up the bottom button. If the level
 * is locked, that button spends diamonds or starts a star purchase to unlock it. Otherwise it
 * shows upgrade info from a Receive_Data_structure that the connector returns. Item-change and
 * upgrade events refresh that info while the panel exists. leveldata, Datas and isGuidUpgrade are
 * shared between Flush, the button handlers and the event callbacks. A one-time weapon guide can
 * block closing the panel until the button is pressed.
 */
using UnityEngine;

public class ModelLevel_LevelDesc : MonoBehaviour {
    /// <summary>
    /// Set in Awake. Show calls ShowPanel before it touches this field.
    /// </summary>
    public static ModelLevel_LevelDesc instance;
    /// <summary>
    /// 关卡号--置为隐藏反应不可
    /// </summary>
    [HideInInspector]
    public GameObject levelID;
    public GameObject levelstate;
    /// <summary>
    /// 玩转 
    /// </summary>
    public GameObject games;
    public GameObject unenough;// 购票不够

    public GameObject AnotherBtn;

    public UILabel levelname;

    /// <summary>
    /// 花费多少
    /// </summary>
    public UILabel cost;

    /// <summary>
    /// 可能掉落的物品列表
    /// </summary>
    public GameObject droplist;

    /// <summary>
    /// 任务描述
    /// </summary>
    public UILabel target;

    /// <summary>
    /// 左上角关卡号
    /// </summary>
    public UILabel levelID_name;
    /// <summary>
    ///星星x3
    /// </summary>
    public UISprite[] stars;
    /// <summary>
    /// 关卡是否过关
    /// </summary>
    public UILabel curLevelState;

    /// <summary>
    /// 奖励数量描述
    /// </summary>
    public GameObject gamereWard;
    public UISprite[] reWardIcon;
    public UILabel[] reWardNum;
    public UISprite reWardNo;

    public GameObject LockObj;
    public GameObject SpriteObj;
    public GameObject PrefabObj;

    public UILabel LockInformation;

    public GameObject ShowLabels;   // 需要显示文本父控件
    public UILabel[] anotherBtnDesc;    // 循环次数
    public UILabel anotherLabel;    // 描述文本
    public UILabel needUpdateLevel; // 需要升级武器等级数目

    public FingerInDesc mFinger;

    #region 数据模块
    [HideInInspector]
    private LittleLevelData leveldata;
    /// <summary>
    /// Upgrade info behind the bottom button. Flush fills it only for unlocked levels, and onPlay
    /// clears it, so RefreshUpgradeInfo returns early when it is null.
    /// </summary>
    private Receive_Data_structure Datas;
    #endregion

    private void RefreshUpgradeInfo() {
        if (null == Datas) return;
        Item upgradeItem = ItemManager.instance.GetItem(Datas.itemId);

        // Upgrades left before level 5: an item at level 3 shows "2", and level 5 or above hides
        // the counter.
        int UpgradeTimes = 5 - upgradeItem.Level;

        if (UpgradeTimes <= 0) {
            needUpdateLevel.text = "";
            needUpdateLevel.transform.parent.gameObject.SetActive(false);
        } else {
            needUpdateLevel.transform.parent.gameObject.SetActive(true);
            needUpdateLevel.text = "" + UpgradeTimes;
        }
        //**************改底部按钮显示
        anotherLabel.text = Datas.cur_BtnText;
        /******需要升级武器名字表现**/
        anotherBtnDesc[0].text = Datas.Cur_describe;
        if (!string.IsNullOrEmpty(Datas.cur_percentDesc)) {
            anotherBtnDesc[1].gameObject.SetActive(true);
            anotherBtnDesc[1].text = Datas.cur_percentDesc;
        } else {
            anotherBtnDesc[1].gameObject.SetActive(false);
        }

        SpriteObj.SetActive(true);
        UISprite SpriteObjIcon = SpriteObj.transform.Find("Sprite").GetComponent<UISprite>();
        SpriteObjIcon.spriteName = upgradeItem.spriteName;
        SpriteObjIcon.MakePixelPerfect();
        
        //武器类型为选择时进行位置区分
        if (Datas.type == 2 || Datas.type == -1) {
            SpriteObjIcon.transform.localPosition = new Vector3(0, 28, 0);
        } else {
            SpriteObjIcon.transform.localPosition = Vector3.zero;
        }

        if (!string.IsNullOrEmpty(Datas.Cur_prefabPath)) {
            PrefabObj.SetActive(true);
            // Unity names instantiated copies with a "(Clone)" suffix. A child kept from an
            // earlier call therefore matches a new copy of the same prefab by name.
            GameObject go = GameObject.Instantiate(Resources.Load(Datas.Cur_prefabPath)) as GameObject;
            // If the loaded asset is not a GameObject, the cast gives null and the method stops
            // with PrefabObj left active.
            if (null == go) {
                Debug.Log("Warning prefab is null");
                return;
            }
            if (PrefabObj.transform.childCount <= 0) {
                AdjustObjTransform(go);
            } else {
                // Shows only the child whose name matches this prefab and hides the rest. The
                // fresh copy is destroyed when a match exists, so each prefab is parented at most
                // once.
                bool find = false;
                for (int i = 0;i < PrefabObj.transform.childCount;i++) {
                    var child = PrefabObj.transform.GetChild(i).gameObject;
                    if (child.name.Equals(go.name)) {
                        child.SetActive(true);
                        find = true;
                    } else {
                        child.SetActive(false);
                    }
                }
                if (!find) {
                    AdjustObjTransform(go);
                } else {
                    GameObject.Destroy(go);
                }
            }
        } else {
            PrefabObj.SetActive(false);
        }
    }

    /// <summary>
    /// Parents the object under PrefabObj and resets its local position, scale and rotation so it
    /// sits at the container's origin.
    /// </summary>
    private void AdjustObjTransform(GameObject obj) {
        obj.transform.parent = PrefabObj.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /*************
     * 物体初始化, name作为对象传递 易于管理
     * @data
     *************/
    public static string Name = "LevelDescPanel";

    public static void Show(int levelId) {
        // The panel is shown first, then the level data is loaded, then Flush runs, because Flush
        // reads leveldata.
        UIManager.instance.ShowPanel(Name, 0);
        instance.leveldata = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(levelId);
        instance.Flush();
    }

    /// <summary>
    /// Hides the guide finger and note when the panel is disabled, but only while the level screen
    /// and its note exist.
    /// </summary>
    void OnDisable() {
        if (ModelLevel_Gamelevel.self != null && ModelLevel_Gamelevel.self.mNoteInfo != null) {
            mFinger.rlContent.SetActive(false);
            ModelLevel_Gamelevel.self.mNoteInfo.hide();
        }
    }

    void Awake() {
        instance = this;
        // Paired with the removals in OnDestroy so the dispatcher keeps no handlers for a
        // destroyed panel.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpdateChange);
    }

    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemChange);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpdateChange);
    }

    void Update() {

    }

    public void Flush() {
        levelID_name.text = "第" + leveldata.id + "关  ·  " + leveldata.levelName;
        levelname.text = leveldata.levelName;

        DropItem curReward;
        Item curRewardItem;
        //任务显示
        for (int i = 0;i < reWardNum.Length;i++) {
            // Slot i is shown only when the level has an i-th reward id. The id is used as an
            // index into DropLists.
            if (i < leveldata.rewardItemIds.Count) {
                curReward = ModelLevel_ReadDatas.Alldata.DropLists[leveldata.rewardItemIds[i]];
                curRewardItem = ItemManager.instance.GetItem(curReward.Item_ID);

                reWardNum[i].transform.parent.gameObject.SetActive(true);
                reWardNum[i].text = "x" + curReward.Item_num;
                reWardIcon[i].spriteName = curRewardItem.spriteName;
            } else {
                reWardNum[i].transform.parent.gameObject.SetActive(false);
            }
        }
        //关卡完成状态
        if (leveldata.LevelStatue == LockState.Complete) {
            curLevelState.text = GameStringConfig.self.gameAgain;
            reWardNo.gameObject.SetActive(true);
        } else {
            curLevelState.text = GameStringConfig.self.gameNewState;
            reWardNo.gameObject.SetActive(false);
        }

        cost.text = "" + leveldata.levelcost;

        string target_str = "";
        // Each description is followed by a comma. The split then leaves an empty last element,
        // which the loop below drops: "A,B," splits into "A","B","" and rebuilds as "A,B". With no
        // missions the text stays empty.
        foreach (int i in leveldata.unDoneMissionIds) {
            LevelMission tmpmission = ModelLevel_ReadDatas.Alldata.MissionList[i];
            target_str = target_str + tmpmission.Mission_Desc + ",";
        }
        string[] Target_Datas = target_str.Split(',');
        target_str = "";
        for (int i = 0;i < Target_Datas.Length - 1;i++) {
            target_str += (i > 0 ? "," : "") + Target_Datas[i];
        }
        target.text = target_str;

        for (int i = 0;i < droplist.transform.childCount;i++) {
            // Slots are found by the names item1, item2 and so on, one per child of droplist.
            GameObject item = droplist.transform.Find("item" + (i + 1)).gameObject;
            if (i < leveldata.curDropItemIds.Count) {
                DropItem tmpitem = ModelLevel_ReadDatas.Alldata.DropLists[leveldata.curDropItemIds[i]];
                if (null == tmpitem) {
                    item.SetActive(false);
                    continue;
                }
                item.SetActive(true);
                UISprite icon = item.GetComponent<UISprite>();
                Item tmp = ItemManager.instance.GetItem(tmpitem.Item_ID);
                icon.spriteName = tmp.spriteName;
                item.transform.Find("Label").GetComponent<UILabel>().text = "";
            } else {
                item.SetActive(false);
            }
        }


        for (int i = 0;i < stars.Length;i++) {
            // The first Star sprites are lit: with Star 2 and three sprites, the result is lit,
            // lit, black.
            if (i < leveldata.Star) {
                stars[i].spriteName =  "star";
            } else {
                stars[i].spriteName = "star_black";
            }
        }

        // Locked: shows star progress as "current/required", hides the upgrade visuals and enables
        // the button for unlocking.
        if (leveldata.LevelStatue == LockState.Lock) {
            LockObj.SetActive(true);
            SpriteObj.SetActive(false);
            PrefabObj.SetActive(false);
            anotherBtnDesc[0].text = GameStringConfig.self.LevelShow_OverAccount_string_UnLock;
            LockInformation.text = ModelLevel_ReadDatas.self.Data_interface.GetGameStars() + "/" + leveldata.levelOpenCondition;
            anotherBtnDesc[1].gameObject.SetActive(false);
            anotherBtnDesc[0].gameObject.SetActive(false);
            anotherLabel.text = GameStringConfig.self.LevelShow_OverAccount_btn_UnLock;
            AnotherBtn.GetComponent<UIButton>().enabled = true;
            needUpdateLevel.transform.parent.gameObject.SetActive(false);
        } else {
            LockObj.SetActive(false);
            anotherBtnDesc[0].gameObject.SetActive(true);

            // Guide mode starts only the first time collectWeaponLevelId is shown unlocked.
            // NoteForLevel records it so it does not start again. In guide mode the connector is
            // asked with type 0 instead of -1.
            if (leveldata.id == collectWeaponLevelId && !ModelLevel_Gamelevel.self.hasNoticeForLevel(leveldata.id)) {
                isGuidUpgrade = true;
                ModelLevel_Gamelevel.self.NoteForLevel(leveldata.id);
            } else {
                isGuidUpgrade = false;
            }

            Datas = ModelLevel_ReadDatas.self.Data_interface.GetCurLevelShowIndex(isGuidUpgrade ? 0 : -1);
            // If the returned data has flag set, guide mode is cancelled.
            if (Datas.flag) {
                isGuidUpgrade = false;
            }
            RefreshUpgradeInfo();
        }

        if (leveldata.id == collectWeaponLevelId) {
            // The finger and the note text appear only in guide mode, and on every other level the
            // finger is hidden.
            if (isGuidUpgrade) {
                mFinger.rlContent.SetActive(true);
                ModelLevel_Gamelevel.self.mNoteInfo.show("这把武器属于你的专属武器，只属于你一个人哦，快去领取吧。");
                ModelLevel_Gamelevel.self.NoteForLevel(leveldata.id);
            } else {
                mFinger.rlContent.SetActive(false);
            }
        } else {
            mFinger.rlContent.SetActive(false);
        }
    }  // end Flush


    /// <summary>
    /// 关闭界面
    /// </summary>
    public void OnClose() {
        // While the guide is active the close button does nothing, so the user has to go through
        // onAnother.
        if (isGuidUpgrade) {
            return;
        }
        UIManager.instance.HidePanel(Name, false);
        games.SetActive(true);
        unenough.SetActive(false);
    }
    
    
    public void onPlay() {
        Datas = null;
        // A locked level whose star requirement is now met is switched to Open before the checks
        // below.
        if (ModelLevel_ReadDatas.self.Data_interface.GetGameStars() >= leveldata.levelOpenCondition && leveldata.LevelStatue == LockState.Lock) {
            leveldata.LevelStatue = LockState.Open;
        }

        if (leveldata.LevelStatue == LockState.Lock) {
            UIManager.instance.showAlertTip("请先立即解锁该关卡!");
            return;
        } else if (leveldata.LevelStatue == LockState.Open || leveldata.LevelStatue == LockState.Complete) {
            // Endless mode skips the cost; otherwise levelcost PhysicalItem must be spent, and a
            // failure opens the add-physical panel instead.
            if (ModelLevel_AddPhysicles.isEndless() || ItemManager.instance.UseItem(ItemID.PhysicalItem, leveldata.levelcost)) {
                games.SetActive(true);
                unenough.SetActive(false);
                UIManager.instance.HidePanel(Name, false);
                UIManager.instance.HidePanel("Game_LevelPanel", false);

                // The level is stored as a zero-based index (id - 1), and time and kills are reset
                // for the new run.
                GameDataManager.setVal(G_DataType.Leveldata, leveldata.id - 1);
                GameDataManager.setVal(G_DataType.Gametime, 0);

                // The target comes from the first undone mission's Mission_Value, or is -1 when
                // there is none.
                if (leveldata.unDoneMissionIds == null || leveldata.unDoneMissionIds.Count == 0) {
                    GameDataManager.setVal(G_DataType.target, -1);
                } else {
                    LevelMission tmpmission = ModelLevel_ReadDatas.Alldata.MissionList[leveldata.unDoneMissionIds[0]];
                    if (null == tmpmission) {
                        GameDataManager.setVal(G_DataType.target, -1);
                    } else {
                        GameDataManager.setVal(G_DataType.target, tmpmission.Mission_Value);
                    }
                }
                GameDataManager.setVal(G_DataType.Kill, 0);

                ModelLevel_ReadDatas.self.Data_interface.GameLevelDescPlay();
            } else {
                UIManager.instance.ShowPanel(ModelLevel_AddPhysicles.Name, 250);
            }
        }
    }

    public void onAnother() {
        // LockObj being active marks the locked state that Flush set up.
        if (LockObj.activeSelf) {
            if (ModelLevel_ReadDatas.self.Data_interface.GetGameStars() < leveldata.levelOpenCondition) {
                // Spending 20 diamonds tops the stars up to exactly the requirement: with 7 stars
                // and a requirement of 12, AddStars(5) runs. If the diamonds cannot be spent, a
                // star purchase starts with FreshStarsCallBack as its result handler.
                if (ItemManager.instance.UseItem(ItemID.DiamondItem, 20)) {
                    UIManager.instance.showAlertTip("解锁成功");
                    ModelLevel_ReadDatas.self.Data_interface.AddStars(leveldata.levelOpenCondition - ModelLevel_ReadDatas.self.Data_interface.GetGameStars());
                    LockInformation.text = leveldata.levelOpenCondition + "/" + leveldata.levelOpenCondition;
                    anotherLabel.text = GameStringConfig.self.LevelShow_OverAccount_btn_Lock;
                    AnotherBtn.GetComponent<UIButton>().enabled = false;
                } else {
                    ModelLevel_ReadDatas.self.Data_interface.getInterface().payForStars(FreshStarsCallBack,PayPos.LOCK_LEVEL);
                }
            } else {
                UIManager.instance.showAlertTip("已解锁！");
            }
        } else {
            // Unlocked: the click is forwarded with the guide flag. After a guide click the panel
            // is flushed again, and the flag is cleared.
            ModelLevel_ReadDatas.self.Data_interface.getInterface().ClickForAccept_Intensify_Update(Name,isGuidUpgrade);
            if (isGuidUpgrade) {
                Flush();
            }
            isGuidUpgrade = false;
        }
    }

    /// <summary>
    /// Result handler for payForStars. It does nothing on failure and needs at least 20 diamonds,
    /// which it spends after logging the purchase.
    /// </summary>
    public void FreshStarsCallBack(bool result,int addNum,int param2) {
        if (!result) {
            return;
        }
        if (ItemManager.instance.GetItem(ItemID.DiamondItem).Count >= 20) {
            LogSender.SaveIntentPayInfo(PayReason.RECHARGE,804,addNum,leveldata.id,PayPos.LOCK_LEVEL,"");
            ItemManager.instance.UseItem(ItemID.DiamondItem, 20);
            UIManager.instance.showAlertTip("解锁成功");
            // An addNum of -1 fills the stars to the requirement and disables the button. Any
            // other value adds that many stars, so 4 stars plus addNum 3 shows "7/required".
            if (addNum == -1) {
                ModelLevel_ReadDatas.self.Data_interface.AddStars(leveldata.levelOpenCondition - ModelLevel_ReadDatas.self.Data_interface.GetGameStars());
                LockInformation.text = leveldata.levelOpenCondition + "/" + leveldata.levelOpenCondition;
                anotherLabel.text = GameStringConfig.self.LevelShow_OverAccount_btn_Lock;
                AnotherBtn.GetComponent<UIButton>().enabled = false;
            } else {
                ModelLevel_ReadDatas.self.Data_interface.AddStars(addNum);
                LockInformation.text = ModelLevel_ReadDatas.self.Data_interface.GetGameStars() + "/" + leveldata.levelOpenCondition;
            }

        } else {
            Debug.Log(" 购买解锁关卡的钻石数不够！！！ ");
        }
    }

    /// <summary>
    /// True only while the one-time weapon guide is shown. It blocks OnClose and is passed on from
    /// onAnother.
    /// </summary>
    private bool isGuidUpgrade = false;
    /// <summary>
    /// Id of the level that triggers the weapon guide. It can be changed in the inspector.
    /// </summary>
    public int collectWeaponLevelId = 4;

    public void OnItemChange(object sender,GameEvent evt) {
        ItemID itemId = ((ItemCountChangeEvent)evt).itemId;
        // Only diamond count changes refresh the lock progress label.
        switch (itemId) {
            case ItemID.Diamond:
                LockInformation.text = ModelLevel_ReadDatas.self.Data_interface.GetGameStars() + "/" + leveldata.levelOpenCondition;
                break;
        }
    }

    public void OnItemUpdateChange(object sender, GameEvent evt) {
        int itemId = (int)((ItemUpgradeEvent)evt).itemId;

        // Reacts by Datas.type. Type 2 refreshes only when the same item is upgraded, and switches
        // to a type -1 request once that item reaches level 5. Type -1 takes its item id from
        // UpgradeWeaponId. Type 0 switches to a type 1 request. Any other type moves to a type 2
        // request when the upgraded weapon is maxed, or adopts a different upgraded item.
        if (Datas != null) {
            if (Datas.type == 2) {
                if (Datas.itemId == itemId) {
                    if (ItemManager.instance.GetItem(itemId).Level == 5) {
                        Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(-1);
                    }
                    RefreshUpgradeInfo();
                }
            } else if (Datas.type == -1) {
                Datas.itemId = GameDataManager.getVali(G_DataType.UpgradeWeaponId, false);
                RefreshUpgradeInfo();
            } else if (Datas.type == 0) {
                Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(1);
                RefreshUpgradeInfo();
            } else {
                if (Datas.itemId == itemId) {
                    if (ModelLevel_ReadDatas.self.Data_interface.getInterface().isRoleWeaponMax(itemId)) {
                        Datas = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetCurLevelShowIndex(2);
                        RefreshUpgradeInfo();
                    } else {
                        RefreshUpgradeInfo();
                    }
                } else {
                    Datas.itemId = itemId;
                    RefreshUpgradeInfo();
                }
            }
        }
    }

    /// <summary>
    /// Editor context-menu action that rebinds the serialized references from fixed child paths
    /// under games, levelID, levelstate and AnotherBtn.
    /// </summary>
    [ContextMenu("initConfig")]
    public void ConfigTest() {
        cost = games.transform.Find("cost/cost").GetComponent<UILabel>();
        target = games.transform.Find("target/target").GetComponent<UILabel>();
        droplist = games.transform.Find("drop/list").gameObject;
        levelID_name = levelID.transform.Find("Label").GetComponent<UILabel>();
        stars = levelstate.transform.GetComponentsInChildren<UISprite>();
        curLevelState = games.transform.Find("levelState").gameObject.GetComponent<UILabel>();
        gamereWard = games.transform.Find("gamereward").gameObject;
        reWardIcon = gamereWard.transform.Find("rewards").GetComponentsInChildren<UISprite>();
        reWardNum = gamereWard.transform.Find("rewards").GetComponentsInChildren<UILabel>();
        reWardNo = gamereWard.transform.Find("comp").GetComponent<UISprite>();

        int anotherNumBtn = AnotherBtn.transform.Find("express").childCount;
        anotherLabel = AnotherBtn.transform.Find("state/Label").GetComponent<UILabel>();
        needUpdateLevel = AnotherBtn.transform.Find("state/level/Label").GetComponent<UILabel>();
        
        ShowLabels = AnotherBtn.transform.Find("express").gameObject;
        // Sized by the children of "express" and filled from expression1 onward.
        // RefreshUpgradeInfo and Flush index entries 0 and 1.
        anotherBtnDesc = new UILabel[anotherNumBtn];
        for (int i = 0; i < anotherNumBtn; i++) {
            anotherBtnDesc[i] = ShowLabels.transform.Find("expression" + (i + 1)).GetComponent<UILabel>();
        }
        LockObj = AnotherBtn.transform.Find("lock").gameObject;
        SpriteObj = AnotherBtn.transform.Find("intensify").gameObject;
        PrefabObj = AnotherBtn.transform.Find("prefab").gameObject;
        LockInformation = AnotherBtn.transform.Find("lock/cur").GetComponent<UILabel>();
    }


}

/// <summary>
/// Serializable so that rlContent, the guide finger object switched by Flush and OnDisable, can be
/// assigned in the inspector.
/// </summary>
[System.Serializable]
public class FingerInDesc {
    public GameObject rlContent;
}
