/*
 * Drives a level detail panel that shows one level's name, per-star rewards, possible drops,
 * stamina cost, mission targets, VIP bonus rewards and a start or unlock button. Show stores the
 * level id and calls RefreshPage, which loads the level record into the shared data field that
 * every later handler reads and changes. OnStart, then CheckNeedNoteUpgrade, then dealStartGame
 * carry the start path: an upgrade reminder can defer the start by handing OnStartGame to the
 * reminder page as its callback. Unlocking spends jewels or, failing that, opens a star purchase
 * whose result comes back through OnUnlockResult. The AutoFit editor helpers fill the serializable
 * UI holders at the end of the file from the child hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLevelDescUI : MonoBehaviour {

    public const string Name = "GameLevelDescPanel";
    /// <summary>
    /// Set in Awake, so the static Show and ShowSnow work only after the panel object has woken at
    /// least once.
    /// </summary>
    public static GameLevelDescUI instance = null;
    /// <summary>
    /// Atlas for item ids 1320 to 1322 in the star rewards, and for drop items that the Christmas
    /// activity treats as tools.
    /// </summary>
    public UIAtlas AtlasDownload;
    public UIAtlas AtlasArmorHero;

    public UILabel vipLabel;

    public GameLevelUIInfo mUI = null;

    public GameObject LayerVIP;
    /// <summary>
    /// Level id used by RefreshPage; in exclusive mode it is a one-based index into the exclusive
    /// level list.
    /// </summary>
    int curLevelId = 0;
    /// <summary>
    /// Level record loaded by RefreshPage and shared by every handler below; its LevelStatue and
    /// HasNoteUpgrade are changed in place.
    /// </summary>
    LittleLevelData data = null;

    /// <summary>
    /// Greater than zero only when the caller passed a source level to Show; dealStartGame then
    /// dispatches EnterSpecialLevel with it.
    /// </summary>
    int specialFromLevel = 0;
    public SkeletonAnimation SpineSnowFight;
	private void Awake(){
		instance = this;
    }
   

    void OnEnable()
    {

        // Price of the next VIP level above the current one, shown on the buy label.
        int vipPrice = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).price;

        vipLabel.text = vipPrice + "元 购买";

        // The VIP layer is hidden whenever the SDK reports that its validation UI is in use.
        if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
        {
            GameLevelDescUI.instance.LayerVIP.SetActive(false);
        }
        else
        {
            GameLevelDescUI.instance.LayerVIP.SetActive(true);
        }


        // The payment note is hidden first and shown again only when the VIP manager still has a
        // higher level to sell.
        if (null != mUI.labPayAnnotate)
        {
            mUI.labPayAnnotate.gameObject.SetActive(false);
        }

        if (null != VipManager.instance && VipManager.instance.hasNextLevel())
        {
            ModelLevel_ReadDatas.self.Data_interface.getInterface().TryShowPaymentNote(mUI.labPayAnnotate, 0f);
        }
      

    }
	/// <summary>
	/// ShowPanel runs first, then both fields are stored before RefreshPage, because RefreshPage
	/// reads curLevelId to pick the record.
	/// </summary>
	public static void Show(int levelId,int specialFromLevel = 0)
    {
        UIManager.instance.ShowPanel(Name, 300);
        instance.specialFromLevel = specialFromLevel;
        instance.curLevelId = levelId;
        instance.RefreshPage();
    }

    public static void ShowSnow()
    {
        // Calls Reset and then Update by hand so the snow animation restarts from its first pose
        // instead of waiting for the next frame.
        instance.SpineSnowFight.gameObject.SetActive(true);
        instance.SpineSnowFight.Reset();
        instance.SpineSnowFight.Update();
    }

    /// <summary>
    /// Rebuilds every widget from the current level record; the button state it leaves is
    /// overridden at the end when exclusive mode is active.
    /// </summary>
    public void RefreshPage()
    {
        // An exclusive tool id above zero switches to the exclusive level list, indexed curLevelId
        // - 1, so level 1 reads entry 0.
        if (GameDataManager.getVali(G_DataType.ExclusiveToolID, false) > 0) data = Callarix_ReadDatas.self.exclusiveLevelData[curLevelId - 1];
        else data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(curLevelId);
        // Ids below -1 are always forced open, whatever state the record holds.
        if (curLevelId < -1) data.LevelStatue = LockState.Open;
        SetTitle(data.levelName);
        int cols = data.levelRewardIds.Count;
        // Rows come from the first reward column's item count, columns from the number of reward
        // tiers; columns past that count are never touched.
        for (int i = 0; i < mUI.mRewardUI.items[0].items.Count; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                LevelRewardForStarItemUI info = mUI.mRewardUI.items[j].items[i];
                // Cell (column j, row i) shows reward i only when j >= i, so each column lists its
                // own reward plus all lower tiers: with 3 tiers, column 0 shows reward 0 and
                // column 2 shows rewards 0, 1 and 2.
                if (j >= i && i < cols)
                {
                    List<int> ids = data.levelRewardIds[i];
                    // Only the first drop id of each tier's list is displayed.
                    DropItem di = ModelLevel_ReadDatas.Alldata.DropLists[ids[0]];
                    Item item = ItemManager.instance.GetItem(di.Item_ID);
                    info.rlContent.SetActive(true);
                    if (1320 == item.itemId 
                        || 1321 == item.itemId 
                        || 1322 == item.itemId)
                        info.spLogo.atlas = AtlasDownload;
                    else
                        info.spLogo.atlas = AtlasArmorHero;
                    info.spLogo.spriteName = item.spriteName;
                    info.labNums.text = "X" + di.Item_num;
                }
                else
                {
                    info.rlContent.SetActive(false);
                }
            }
        }
        for (int i = 0; i < cols; i++)
        {
            LevelRewardForStarUI info = mUI.mRewardUI.items[i];
            if (data.LevelStatue == LockState.Complete)
            {
                info.spState.gameObject.SetActive(true);
                // With Star = 2 on a completed level, columns 0 and 1 get the collected icon and
                // column 2 the uncollected one.
                info.spState.spriteName = data.Star > i ? "geted_icon" : "nogeted_icon";
            }
            else
            {
                info.spState.gameObject.SetActive(false);
            }
        }
        cols = data.curDropItemIds.Count;
        int rows = mUI.mTargetUI.spLogos.Count;
        // Drop slots beyond the level's drop count are hidden, so a level with 2 drops shows only
        // the first 2 slots.
        for (int i = 0; i < rows; i++)
        {
            LevelDropItemUI info = mUI.mTargetUI.spLogos[i];
            if (i < cols)
            {
                info.rlContent.SetActive(true);
                DropItem di = ModelLevel_ReadDatas.Alldata.DropLists[data.curDropItemIds[i]];
                Item item = ItemManager.instance.GetItem(di.Item_ID);
                info.spAutoLogo.SetNameAndAtlas(item.spriteName, ActivityChristmasManager.instance.isItemIDbeTool(di.Item_ID) ? AtlasDownload : AtlasArmorHero);
            }
            else
            {
                info.rlContent.SetActive(false);
            }
        }
		mUI.mTargetUI.labCost.text  ="消耗" + data.levelcost+"点";
        LevelMission mission;
        string temp = "";
        foreach (int id in data.unDoneMissionIds)
        {
            mission = ModelLevel_ReadDatas.Alldata.MissionList[id];
            // Descriptions are joined with a comma and the trailing comma is cut below; with no
            // missions the label is set to an empty string.
            temp += mission.Mission_Desc + ",";
        }
        if (temp.Length > 0)
            temp = temp.Substring(0, temp.Length - 1);
        mUI.mTargetUI.labTarget.text = temp;
        // Closed and completed levels keep the button visible; only its text differs.
        if (data.LevelStatue == LockState.Close)
        {
            mUI.btnStar.gameObject.SetActive(true);
            mUI.mUnlockInfo.rlContent.SetActive(false);
            mUI.labButton.text = "暂未开启";
        }
        else if (data.LevelStatue == LockState.Complete)
        {
            mUI.btnStar.gameObject.SetActive(true);
            mUI.mUnlockInfo.rlContent.SetActive(false);
            mUI.labButton.text = "再次挑战";
        }
		else if (data.LevelStatue == LockState.Lock) {
			// Enough collected stars turn a locked level open on the shared record, so OnStart
			// later sees it as open.
			if (ModelLevel_ReadDatas.self.Data_interface.GetGameStars () >= data.levelOpenCondition) {
				data.LevelStatue = LockState.Open;
				mUI.btnStar.gameObject.SetActive (true);
				mUI.mUnlockInfo.rlContent.SetActive (false);
				mUI.labButton.text = "挑 战";
			} else {
				mUI.btnStar.gameObject.SetActive (false);
				mUI.mUnlockInfo.rlContent.SetActive (true);
                // Shows current stars against the required count, for example 24/30, next to the
                // unlock button.
                mUI.mUnlockInfo.labNeedStar.text = ModelLevel_ReadDatas.self.Data_interface.GetGameStars () + "/" + data.levelOpenCondition;
                mUI.labButton.text = "解 锁";
			}
		} else {
			mUI.btnStar.gameObject.SetActive(true);
			mUI.mUnlockInfo.rlContent.SetActive(false);
            mUI.labButton.text = "挑 战";
        }


        RefreshVIPPanel();

        // Exclusive mode always shows the challenge button, overriding any lock state set above.
        if (GameDataManager.getVali(G_DataType.ExclusiveToolID, false) > 0)
        {
            mUI.btnStar.gameObject.SetActive(true);
            mUI.mUnlockInfo.rlContent.SetActive(false);
            mUI.labButton.text = "挑 战";
        }

        // The hint object appears only on level id 1, and only while the level model asks for the
        // finger hint.
        bool showElec = (data.id == 1 && ModelLevel_Gamelevel.self.showFingerInLevelDesc);
        mUI.hit.SetActive(showElec);

    }


    public void RefreshVIPPanel()
    {
        // Targets the VIP level one above the current one; at the top level it falls back to the
        // top level and hides the buy button.
        int vipLevel = VipManager.instance.getVipLevel() + 1;

        if (vipLevel > VipManager.instance.getVIPLevelNumber())
        {
            vipLevel--;
            mUI.mVipRewardUI.vipButton.SetActive(false);
        }
        else
        {
            mUI.mVipRewardUI.vipButton.SetActive(true);
        }

        mUI.mVipRewardUI.vipName.text = VipManager.instance.getVIPNameByLevel(vipLevel) + "额外奖励";

        // vipRewardIds is zero-based: with current VIP 0 and 5 levels, vipLevel is 1 and entry 0
        // is read; at VIP 5 it stays 5 and entry 4 is read.
        List<int> giftId = data.vipRewardIds[vipLevel-1];

        foreach (int id in giftId)
        {
            int pid = id;
            Debug.Log("VIP礼物的ID是：" + pid);
        }

        int num = giftId.Count;
        // Always walks three slots, so vipRewards needs at least three entries; slots past the
        // gift count are hidden.
        for (int i = 0; i < 3; i++)
        {
            LevelDropItemUI info = mUI.mVipRewardUI.vipRewards[i];
            if (i < num)
            {
                DropItem di = ModelLevel_ReadDatas.Alldata.DropLists[giftId[i]];
                Item item = ItemManager.instance.GetItem(di.Item_ID);
                // A null atlas is passed here, unlike the target drops, which pick an atlas
                // explicitly.
                info.spAutoLogo.SetNameAndAtlas(item.spriteName, null);
                info.labNums.text = "X" + di.Item_num;
                info.rlContent.SetActive(true);
            }
            else
            {
                info.rlContent.SetActive(false);
            }
        }
}


/// <summary>
/// Start button handler: exclusive levels start as soon as enterExclusive accepts them; normal
/// levels are checked for state and may be deferred by an upgrade reminder.
/// </summary>
public void OnStart() {
        if(mUI.hit.activeSelf) mUI.hit.SetActive(false);
        if (GameDataManager.getVali(G_DataType.ExclusiveToolID, false) > 0)
        {
            if (CallarixUI.enterExclusive(data.id))
            {
                UIManager.instance.HidePanel(Name, false);
                dealStartGame();
            }
            else return;
            
        }
        else {


            // Closed levels only raise a tip and keep the panel open.
            if (data.LevelStatue == LockState.Close)
            {
                UIManager.instance.showAlertTip("本关暂未开启");

            }
            else
            {

                // Repeats the star check from RefreshPage, in case stars changed after the page
                // was drawn.
                if (ModelLevel_ReadDatas.self.Data_interface.GetGameStars() >= data.levelOpenCondition && data.LevelStatue == LockState.Lock)
                {
                    data.LevelStatue = LockState.Open;
                }
                if (data.LevelStatue == LockState.Lock)
                {
                    UIManager.instance.showAlertTip("请先立即解锁该关卡!");
                }
                else if (data.LevelStatue == LockState.Open || data.LevelStatue == LockState.Complete)
                {
                    UIManager.instance.HidePanel(Name, false);

                
                    // When a reminder page is shown, that page calls OnStartGame later, so the
                    // game is not started here.
                    if (!CheckNeedNoteUpgrade())
                    {
                        dealStartGame();
                    }
                }
            }
        }
    }
   

    public void dealStartGame()
    {
        // Endless mode skips the stamina cost; otherwise the stamina must be spent successfully,
        // or the stamina panel opens and nothing else changes.
        if (ModelLevel_AddPhysicles.isEndless() || ItemManager.instance.UseItem(ItemID.PhysicalStrength, data.levelcost))
        {
            // The game level id is stored zero-based, one less than the record id.
            GameDataManager.setVal(G_DataType.LEVELID, data.id - 1);
            GameDataManager.setVal(G_DataType.WeaponMisID, 0);
            // WeaponNum takes the first unfinished mission's value, or -1 when there is no mission
            // or its entry is null.
            if (data.unDoneMissionIds == null || data.unDoneMissionIds.Count == 0)
            {
                GameDataManager.setVal(G_DataType.WeaponNum, -1);
            }
            else
            {
                LevelMission mis = ModelLevel_ReadDatas.Alldata.MissionList[data.unDoneMissionIds[0]];
                if (mis == null) GameDataManager.setVal(G_DataType.WeaponNum, -1);
                else GameDataManager.setVal(G_DataType.WeaponNum, mis.Mission_Value);
            }
            GameDataManager.setVal(G_DataType.WeaponReNum, 0);
            UIManager.instance.HidePanel("Game_LevelPanel", false);
            // Records the exclusive tool id (0 in normal mode) as the last entry type before the
            // game is entered.
            ConstType.Last_Enter_Type = GameDataManager.getVali(G_DataType.ExclusiveToolID, false);
            CallarixUI.enterGame(data.id);
            if (specialFromLevel > 0)
            {
                GameEventDispatcher.dispatcherEvent("EnterSpecialLevel", new EnterSpecialLevel(specialFromLevel));
            }
            
            ModelLevel_ReadDatas.self.Data_interface.GameLevelDescPlay();
        }
        else
        {
            UIManager.instance.ShowPanel(ModelLevel_AddPhysicles.Name, 250);
        }
    }

    /// <summary>
    /// Returns true when an upgrade reminder page was opened, which defers the start to
    /// OnStartGame; false lets the caller start at once.
    /// </summary>
    bool CheckNeedNoteUpgrade()
    {
        int dataId = 0;
        bool showWindow = false;
        Item mainWeapon = ItemManager.instance.GetItem(GameDataManager.getVali(G_DataType.RoleData, false));
        Item subWeapon = null;
        // An equipped secondary weapon id above zero is used with its stored level; otherwise the
        // role's first weapon is used and its level stays -1, so any minWeaponLevel above zero
        // counts as unmet.
        int subWweaponID = GameDataManager.getVali(G_DataType.WEAPON, false);
        int subWweaponLevel = -1;
        Item pet;
        int currentPetId = GameDataManager.getCurrentPetId();
        if (subWweaponID > 0)
        {
            subWeapon = ItemManager.instance.GetItem(subWweaponID);
            subWweaponLevel = ModelLevel_ReadDatas.self.Data_interface.getInterface().getLevels(subWeapon.itemId);
        }
        else
        {

            subWweaponID = ModelLevel_ReadDatas.self.Data_interface.getInterface().getRoleFirstWeaponId(mainWeapon.itemId);
            subWeapon = ItemManager.instance.GetItem(subWweaponID);
        }
        // With no current pet, the role's default pet is checked instead.
        if (currentPetId > 0)
        {
            pet = ItemManager.instance.GetItem(currentPetId);
        }
        else
        {
            currentPetId = ModelLevel_ReadDatas.self.Data_interface.getInterface().getRolePet(mainWeapon.itemId);
            pet = ItemManager.instance.GetItem(currentPetId);
        }
        // Items are resolved before this check, so the lookups above run even when the level has
        // no reminder types.
        if (data.noticeUpgradeTypes == null || data.noticeUpgradeTypes.Count == 0) return false;

        //角色条件搜查
        bool CharacterConditionCheck = false;
        bool subWeaponCheck = false;
        bool failed = false;
        bool PetCheck = false;
        // Type 1 checks role and weapon together; types 2, 3 and 6 check role, weapon and pet
        // alone; type 4 checks consecutive failures against minFailedTime.
        if (data.noticeUpgradeTypes.Contains(1))
        {

            if (
                (data.minRoleLevel > 0 && (mainWeapon.Count <= 0 || mainWeapon.Level < data.minRoleLevel))
                ||
                (data.minWeaponLevel > 0 && (subWeapon == null || subWeapon.Count <= 0 || subWweaponLevel < data.minWeaponLevel))
                )
            {
                showWindow = true;
                CharacterConditionCheck = data.minRoleLevel > 0 && (mainWeapon.Count <= 0 || mainWeapon.Level < data.minRoleLevel);
                subWeaponCheck = data.minWeaponLevel > 0 && (subWeapon == null || subWeapon.Count <= 0 || subWweaponLevel < data.minWeaponLevel);
            }
        }

        if (data.noticeUpgradeTypes.Contains(2))
        {
            if (data.minRoleLevel > 0 && (mainWeapon.Count <= 0 || mainWeapon.Level < data.minRoleLevel))
            {
                showWindow = true;
                CharacterConditionCheck = true;
            }
        }

        if (data.noticeUpgradeTypes.Contains(3))
        {
            if (data.minWeaponLevel > 0 && (subWeapon == null || subWeapon.Count <= 0 || subWweaponLevel < data.minWeaponLevel))
            {
                showWindow = true;
                subWeaponCheck = true;
            }

        }

        if (data.noticeUpgradeTypes.Contains(6))
        {
            if (data.minPetLevel > 0 && (pet == null || pet.Count <= 0 || pet.Level < data.minPetLevel))
            {
                showWindow = true;
                PetCheck = true;
            }

        }

        if (data.noticeUpgradeTypes.Contains(4))
        {
            if (data.FailedComboTimes >= data.minFailedTime)
            {
                showWindow = true;
                failed = true;
            }
        }

        if (showWindow)
        {
            // After the first reminder, later ones show only when Random.Range(0, 100), which
            // yields 0 to 99, is at most rateToNoteAtFistTimes; a rate of 30 passes 31 of the 100
            // values.
            if (data.HasNoteUpgrade)
            {
                if (UnityEngine.Random.Range(0, 100) > data.rateToNoteAtFistTimes)
                {
                    showWindow = false;
                }
            }

            if (showWindow)
            {
                data.HasNoteUpgrade = true;
                // Candidate page ids: 4 for the role, 5 for the weapon, 8 for the pet; the pet is
                // offered only when the weapon check did not fire.
                List<int> list = new List<int>();
                if (CharacterConditionCheck)
                {
                    list.Add(4);
                }
                if (subWeaponCheck)
                {
                    list.Add(5);

                }
                else if (PetCheck)
                {
                    list.Add(8);
                }
                // When only the failure count fired, all three pages become candidates.
                if (list.Count == 0)
                {
                    if (failed)
                    {
                        list.Add(4);
                        list.Add(5);
                        list.Add(8);
                    }
                }
                dataId = list[UnityEngine.Random.Range(0, list.Count)];


                int tmpId = 0;
                // Passes the item matching the chosen page, so the page opens on that role, weapon
                // or pet.
                if (dataId == 4) tmpId = mainWeapon.itemId;
                else if (dataId == 5) tmpId = subWeapon.itemId;
                else if (dataId == 8) tmpId = pet.itemId;

                ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowPage(dataId, false, OnStartGame, tmpId);
            }
        }
        return showWindow;
    }

    public void OnClickVIPButton()
    {
        // The VIP panel is redrawn in the purchase callback whatever result it reports.
        VipManager.instance.BuyVIP(PayReason.BUY_VIP, -1, PayPos.Level, (bool ret, int p1, int p2) =>
        {
            RefreshVIPPanel();
        }, "");
    }

    public void OnStartGame()
    {
        dealStartGame();
    }
    public void OnUnlockLevel()
    {
        dealUnlock(false, -1);
    }
    /// <summary>
    /// Unlocks for 20 jewels; force is true only when called from a payment result, so a forced
    /// call that still lacks jewels only logs and never reopens the purchase.
    /// </summary>
    private void dealUnlock(bool force, int addNum)
    {
        if (ItemManager.instance.GetItem(ItemID.Jewel).Count >= 20)
        {
           LogSender.SaveIntentPayInfo(PayReason.BUY_VIP, 804, addNum, data.id, PayPos.Level, "");
            ItemManager.instance.UseItem(ItemID.Jewel, 20);
            UIManager.instance.showAlertTip("解锁成功");
            data.LevelStatue = LockState.Open;
            // addNum -1 means a manual unlock: it adds exactly the missing stars, for example 6
            // when 24 of 30 are held.
            if (addNum == -1)
            {
                ModelLevel_ReadDatas.self.Data_interface.AddStars(data.levelOpenCondition - ModelLevel_ReadDatas.self.Data_interface.GetGameStars());

                mUI.btnStar.gameObject.SetActive(true);
               mUI.mUnlockInfo.rlContent.SetActive(false);
                mUI.labButton.text = "挑 战";
            }
            else
            {
                // After a payment, the star count reported by the purchase is added instead.
                ModelLevel_ReadDatas.self.Data_interface.AddStars(addNum);
                mUI.btnStar.gameObject.SetActive(true);
                mUI.mUnlockInfo.rlContent.SetActive(false);
                mUI.labButton.text = "挑 战";
            }
        }
        else
        {
            Debug.Log("钻石不足");
            if (!force)
            {
                ModelLevel_ReadDatas.self.Data_interface.getInterface().payForStars(OnUnlockResult, PayPos.Level);
            }
        }
    }

    public void OnClose()
    {
        // Clears the exclusive tool id, so the next RefreshPage and OnStart use the normal level
        // data.
        GameDataManager.setVal(G_DataType.ExclusiveToolID, 0);
        UIManager.instance.HidePanel(Name, true);
    }

    void SetTitle(string title)
    {
        mUI.labTitle.text = title;
        // Title and its background label always carry the same text.
        mUI.labTitleBg.text = title;
    }
    public void OnUnlockResult(bool result, int addNum, int param2)
    {
        // Failed payments are ignored; success forwards the purchased star count to a forced
        // unlock.
        if (!result) return;
        dealUnlock(true, addNum);
    }

    #region 编辑器界面代码辅助
    /// <summary>
    /// Editor helper that fills the mUI references from fixed child paths under this object.
    /// </summary>
    [ContextMenu("自动填充控件")]
    public void AutoFit()
    {
        AutoFitTarget();
        AutoFitReward();
        mUI.labTitle = transform.Find("rlTitle/labTitle").GetComponent<UILabel>();
        mUI.labTitleBg = transform.Find("rlTitle/labTitleBg").GetComponent<UILabel>();
        mUI.btnStar = transform.Find("rlButtons/btnStar").GetComponent<UIButton>();
        mUI.labButton = transform.Find("rlButtons/btnStar/Label").GetComponent<UILabel>();
    }


    void AutoFitTarget()
    {
        Transform tran = transform.Find("rlTop/rlInfo");
        mUI.mTargetUI.labCost = tran.Find("rlCost/labCost").GetComponent<UILabel>();
        mUI.mTargetUI.labTarget = tran.Find("rlTarget/labTarget").GetComponent<UILabel>();
        AutoFitDropItem(tran.Find("rlDrop/rlDropItems"));
    }
    void AutoFitDropItem(Transform tran)
    {
        // Rebuilds the drop slot list from every child of the drop container, in hierarchy order;
        // labNums is not assigned here.
        mUI.mTargetUI.spLogos.Clear();
        LevelDropItemUI info;
        foreach (Transform t in tran)
        {
            info = new LevelDropItemUI();
            info.rlContent = t.gameObject;
            info.spAutoLogo.sprite = t.Find("spLogo").GetComponent<UISprite>();
            mUI.mTargetUI.spLogos.Add(info);
        }
    }



    void AutoFitReward()
    {
        mUI.mRewardUI.items.Clear();
        Transform tran = transform.Find("rlBottom");
        AutoFitStarReward(tran);
    }
    void AutoFitStarReward(Transform tran)
    {
        LevelRewardForStarUI info;
        foreach (Transform t in tran)
        {
            // Only children whose names start with rlReward become reward columns, in hierarchy
            // order, which RefreshPage treats as star tiers 0, 1, 2 and so on.
            if (!t.name.StartsWith("rlReward")) continue;
            info = new LevelRewardForStarUI();
            info.rlContent = t.gameObject;
            AutoFitStarRewardForItem(t, ref info);
            mUI.mRewardUI.items.Add(info);
        }
    }
    void AutoFitStarRewardForItem(Transform tran, ref LevelRewardForStarUI data)
    {
        // Children named reward-prefixed become reward cells; the child named spFlag becomes the
        // column's star state sprite.
        data.items.Clear();
        LevelRewardForStarItemUI info;
        foreach (Transform t in tran)
        {
            if (t.name.StartsWith("reward"))
            {
                info = new LevelRewardForStarItemUI();
                info.rlContent = t.gameObject;
                info.spLogo = t.Find("spLogo").GetComponent<UISprite>();
                info.labNums = t.Find("labNums").GetComponent<UILabel>();
                data.items.Add(info);
            }
            else if (t.name.Equals("spFlag"))
            {
                data.spState = t.GetComponent<UISprite>();
            }
        }
    }
    #endregion
}
/// <summary>
/// Serializable holders below let Unity show and save these widget groups in the inspector on the
/// panel component.
/// </summary>
[Serializable]
public class LevelTargetUI
{
    public UILabel labTarget;
    public UILabel labCost;
    //条件掉落
    public List<LevelDropItemUI> spLogos = new List<LevelDropItemUI>();
}

[Serializable]
public class LevelDropItemUI
{
    public GameObject rlContent;
    public UIAutoFitSprite spAutoLogo;
    public UILabel labNums;

}

[Serializable]
public class LevelRewardForStarItemUI
{
    public GameObject rlContent;
    public UISprite spLogo;
    public UILabel labNums;
}

[Serializable]
public class GameLevelUIInfo
{
    //目标
    public LevelTargetUI mTargetUI;
    /// <summary>
    /// Star reward columns, indexed by star tier.
    /// </summary>
    public LevelRewardInDescUI mRewardUI;
    /// <summary>
    /// Shown only while a locked level lacks enough stars.
    /// </summary>
    public UnlockUIInDesc mUnlockInfo;

    public VIPRewardUI mVipRewardUI;

    //title
    public UILabel labTitle;
    public UILabel labTitleBg;

    //button
    public UIButton btnStar;
    public UILabel labButton;

    /// <summary>
    /// Hint object shown on level 1 and hidden when the start button is pressed.
    /// </summary>
    public GameObject hit;
    public UILabel labPayAnnotate;
}

/// <summary>
/// 解锁信息
/// </summary>
[Serializable]
public class UnlockUIInDesc
{
    public GameObject rlContent;
    public UILabel labNeedStar;
}

[Serializable]
public class VIPRewardUI {
    public UILabel vipName;
    public GameObject vipButton;
    /// <summary>
    /// RefreshVIPPanel reads exactly three entries from this list.
    /// </summary>
    public List<LevelDropItemUI> vipRewards = new List<LevelDropItemUI>();
}
