/*
 * Drives the death screen, which offers to continue the run or to upgrade the role or weapon
 * first. Start rolls a display percentage, decides whether continuing is allowed, builds the page
 * from the notice chosen for NoticeFrom.Resurrect, counts the death in die_time, and subscribes to
 * item upgrades and payment results. The page shows one of three layouts: a weapon model with
 * level stars, a role model with the number of levels left, or a plain page. The upgrade button
 * opens the weapon or role panel, whose back callback returns to this panel, and OnUpgradeEvent
 * picks a new notice and redraws afterwards. Continuing first tries a continue item, then 10
 * RUBY_SCORE, then starts purchase request 450; a successful result for that request revives
 * through the forced path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Serializable group of the widgets ResurrectUI drives. AutoFit fills it from fixed child paths,
/// and checkFinger and onBackEvt swap the depths of the two buttons' backgrounds and labels to lift
/// one button above the dark mask.
/// </summary>
[System.Serializable]
public class ResurrectUIInfo {
    public UIButton btnUpgrade;
    public UILabel labUpgradeMsg;
    public UIButton btnContinue;
    public UILabel labPrice;

    public UISprite spCurrencyLogo;
    public GameObject rlNums;
    public UILabel labNum;

    public Transform tranModel;
    public Transform tranWeapon;
    public GameObject rlLevel;
    /// <summary>
    /// Star sprites under rlLevel, kept in child order. RefreshWeaponModel lights as many of them
    /// as the weapon's level.
    /// </summary>
    public List<UISprite> levels;

    public UILabel labMsg;
    public UILabel labRate;
    public UILabel labNote;

    public GameObject objFinger;     // 指导的手指
    public GameObject objFingerBg;   // 背后的遮罩 背影压黑
    public UISprite spUpgradeBg;     // 更改层级的 升级按钮背景
    public UISprite spContinueBg;    // 更改层级的 继续按钮背景
    public UILabel labUpgrade;       // 升级文本
    public UILabel labContineuNote;  // 继续按钮文本
}

/// <summary>
/// Pairs a spawned model object with its role controller. For weapon models only obj is set.
/// </summary>
public class ResurrectUIRoleModel {
	public GameObject obj;
	public UIRoleController controller;
}

public class ResurrectUI : MonoBehaviour {
    public const string Name = "ResurrectUI";

    public ResurrectUIInfo mInfo;
	private NoticeItem mNoticeItem;
	/// <summary>
	/// Percentage shown beside the note text. Start rolls it once, and the integer Random.Range
	/// excludes the maximum, so the value is 40 to 89. Every redraw reuses the same number.
	/// </summary>
	private int lastRandom = -1;

    /// <summary>
    /// Weapon models keyed by weaponId. It holds at most one entry, because loading a new weapon
    /// first destroys and clears the others.
    /// </summary>
    private Dictionary<int, ResurrectUIRoleModel> models = new Dictionary<int, ResurrectUIRoleModel>();
    /// <summary>
    /// Controller of the last role model built. OnEnable replays its animation when the panel is
    /// enabled again.
    /// </summary>
    private UIRoleController controller = null;

    /// <summary>
    /// Does nothing while the forced upgrade guide is active. Otherwise it closes the death screen
    /// and ends the run: Adventure mode goes to its game-over timing, while any other mode sets
    /// isGoGame to 3 and shows the score panel.
    /// </summary>
    public void OnClose() {
        if(forceUpgrade) {
            return;
        }
        UIManager.instance.HidePanel(ResurrectUI.Name, true);
        if (DataController.instance.CurSelectGameMode == GameMode.Adventure) {
            ModelLevel_GameOver.GameOverShowTime();
        }
        else {
            DataController.instance.isGoGame = 3;
            UIManager.instance.ShowPanel(ScoreCountUI.Name);
        }
        
    }

    /// <summary>
    /// Controls whether the continue button is shown. Only Classic mode can set it to false, based
    /// on the day's count for key 1.
    /// </summary>
    bool canResurrect = true;

    //是否是强制的升级剩余生命
    bool forceUpgrade = false;

    //根据游戏进度决定 是否显示手指指引按钮
    private void checkFinger() {
        // The guide appears only when die_time is at most 1, the stored used id equals 100, and
        // WEAPON_1 is still at level 1; in every other case front is called and the guide stays
        // off. When shown, it sets forceUpgrade, drops the continue button's parts to depths 3 and
        // 4, lifts the upgrade button's parts to 20–23 above the mask, moves the finger onto the
        // upgrade button and calls back.
        if (DataController.instance.getValuei("die_time") > 1) {
            RoleCamera.instance.front();
            return;
        }
        int curWeaponTag = GameDataManager.getVali(G_DataType.Used_Weapon_Id);
        if (curWeaponTag != 100) {
            RoleCamera.instance.front();
            return;
        }
        Item curWeaponItem = ItemManager.instance.GetItem((int)ItemID.WEAPON_1);
        if (curWeaponItem.Level != 1) {
            RoleCamera.instance.front();
            return;
        }
        forceUpgrade = true;
        mInfo.objFingerBg.SetActive(true);
        mInfo.objFinger.SetActive(true);
        mInfo.spContinueBg.depth = 3;
        mInfo.spCurrencyLogo.depth = 4;
        mInfo.labPrice.depth = 4;
        mInfo.labContineuNote.depth = 4;

        mInfo.spUpgradeBg.depth = 20;
        mInfo.labUpgrade.depth = 21;
        mInfo.rlNums.transform.GetComponent<UISprite>().depth = 21;
        mInfo.labNum.depth = 23;

        mInfo.objFinger.transform.parent = mInfo.btnUpgrade.transform;
        mInfo.objFinger.transform.localPosition = new Vector3(100, 0, 0);
        RoleCamera.instance.back();
    }

    /// <summary>
    /// Sets the game state to started, hides any pause panel and unpauses the run before
    /// checkFinger decides on the guide. This runs again each time the panel is enabled.
    /// </summary>
    private void OnEnable() {
        GameDataManager.setVal(G_DataType.Game_State, GameData.Game_State_Start);
        if (controller != null) {
            controller.autoPlayAnima();
        }
        UIManager.instance.HidePanel(GamePauseUI.Name);
        LTUIInterface.instance.setGameRunPause(false);
        // On the first showing OnEnable runs before Start, so die_time read here counts only
        // earlier deaths, not the one Start is about to add.
        checkFinger();
    }

    void Start() {
        lastRandom = UnityEngine.Random.Range(40, 90);
        canResurrect = true;
        if (DataController.instance.CurSelectGameMode == GameMode.Classic)
        {
            // Classic mode allows continuing only while the day's count for key 1 is 30 or less.
            // Each revive in dealContinue adds 1 to that count.
            canResurrect = DataController.getTimesForDay(1) <= 30;
        }
        RefreshPage ();
        GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        // Added after RefreshPage has drawn the page. checkFinger reads it on later showings.
        DataController.instance.addValue("die_time", 1);

        // Paired with the unsubscribe in OnDestroy. OnPayResult ignores every request code except
        // 450.
        PaymentManager.instance.onPayResult += this.OnPayResult;
    }

    void OnDestroy() {
        GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        PaymentManager.instance.onPayResult -= this.OnPayResult;
    }

    private void RefreshPage() {
        // The value stored under Used_Weapon_Id serves as a role item id throughout this class.
        int roleTag = GameDataManager.getVali(G_DataType.Used_Weapon_Id);
		var role = ItemManager.instance.GetItem(roleTag);
        RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(role.itemId);

        WeaponID weaponId = RoleConfig.getRoleWeaponId(roleTag);
        WeaponProperty weapon = WeaponConfig.getWeaponVO((int)weaponId);
        WeaponLevelProperty weaponLevelProperty = WeaponConfig.getWeaponLevelInfo(weaponId);
        mInfo.spCurrencyLogo.gameObject.SetActive(true);
        // The continue button's price label is fixed at 10 with the demon sprite, whatever payment
        // path dealContinue later takes.
        mInfo.spCurrencyLogo.spriteName = "demon";
        mInfo.labPrice.text = "10";
		
		mNoticeItem = NoticeManager.getNoticeItem(NoticeFrom.Resurrect);
		// type picks the note music: 0 for Collect_Weapon, 1 for Upgrade_Weapon, 2 for
		// Upgrade_Role or NORMAL, and -1 for any other notice, which also leaves the layout
		// untouched.
		int type = -1;
		switch ((NoticeType)mNoticeItem.noticeType) {
		case NoticeType.Collect_Weapon:
            RefreshWeaponModel(weapon);
			type = 0;
			break;
		case NoticeType.Upgrade_Weapon:
            RefreshWeaponModel(weapon);
			type = 1;
			break;
		case NoticeType.Upgrade_Role:
            RefreshRoleModel(role);
			type = 2;
			break;
		case NoticeType.NORMAL:
			RefreshNormalPage();
			type = 2;
			break;
		}
		// The flag limits the note music to one play per component instance.
		if (!hasAlreadyPlayedMusic) {
			hasAlreadyPlayedMusic = true;
			UIMusicManager.instance.PlayNoteMusic(type, true);
		}
        if (canResurrect)
        {
            mInfo.btnContinue.gameObject.SetActive(true);

        }
        else {
            mInfo.btnContinue.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Builds the role model only while tranModel has no child, so later redraws only update the
    /// texts and buttons.
    /// </summary>
    private void RefreshRoleModel(Item mRole) {
        mInfo.rlLevel.SetActive(false);
        mInfo.tranWeapon.gameObject.SetActive(false);
        mInfo.tranModel.gameObject.SetActive(true);
        if (mInfo.tranModel.childCount == 0) {

            RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(mRole.itemId);
            // Takes the last character of prefabName as a digit and maps it to 100 + digit - 1, so
            // a name ending in 3 gives model id 102. A last character that is not a digit makes
            // int.Parse throw.
            int po = 100 + int.Parse("" + roleShownConfig.prefabName[roleShownConfig.prefabName.Length - 1]) - 1;

            RoleModelItem roleItem = RoleModelManager.instance.loadRoleModel(po);
            GameObject go = roleItem.prefab;

            go.SetActive(true);
            go.transform.parent = mInfo.tranModel;
            // Moves the whole hierarchy onto the UI2 layer, then places the model at a fixed scale
            // and offset under tranModel.
            NGUITools.SetLayer(go, LayerMask.NameToLayer("UI2"));
            go.transform.localScale = Vector3.one * 0.71f;
            go.transform.localPosition = new Vector3(0, -320, -300);

            controller = go.GetComponent<UIRoleController>();
            controller.bindRoleId(mRole.itemId);

            go.SetActive(true);
        }

        // Below level 5 the upgrade button stays and shows the levels left, so level 2 shows 3. At
        // level 5 or above, the upgrade button and rate texts are hidden and continue moves to its
        // parent's origin.
        if (mRole.Level < 5) {

            mInfo.labRate.text = lastRandom + "%";
            mInfo.labNote.text = "的小伙伴选择升级";
            mInfo.labUpgradeMsg.text = "升  级";
            mInfo.labMsg.text = "只有升级才能让我变得更强大，你愿意帮助我吗？";
            mInfo.rlNums.SetActive(true);
            mInfo.labNum.text = (5 - mRole.Level).ToString();

            // Clearing before adding keeps exactly one click handler, even when the page is
            // redrawn after an upgrade.
            mInfo.btnUpgrade.onClick.Clear();
            EventDelegate.Add(mInfo.btnUpgrade.onClick, new EventDelegate.Callback(OnDealRole));
        }
        else {
            mInfo.btnUpgrade.gameObject.SetActive(false);
            mInfo.btnContinue.transform.localPosition = Vector3.zero;
            mInfo.labRate.gameObject.SetActive(false);
            mInfo.labNote.gameObject.SetActive(false);
            mInfo.labMsg.text = "当前英雄，已经达到最高级别。";
        }
    }

    private void RefreshWeaponModel(WeaponProperty weapon) {
        mInfo.rlLevel.SetActive(true);
        mInfo.rlLevel.SetActive(true);
        mInfo.tranModel.gameObject.SetActive(false);
        mInfo.tranWeapon.gameObject.SetActive(true);
        // Reuses the model when its weaponId is already stored. Otherwise it destroys every stored
        // model, loads Weapon/ plus prefabName from Resources and keeps only the new one.
        if (!models.ContainsKey(weapon.weaponId)) {
            // 清除所有已创建的武器模型
            Dictionary<int, ResurrectUIRoleModel>.KeyCollection er = models.Keys;
            IEnumerator<int> eri = er.GetEnumerator();
            while (eri.MoveNext()) {
                GameObject obj = models[eri.Current].obj;
                if (obj != null) {
                    // Detaching first removes the object from its parent at once, because Destroy
                    // itself completes later in the frame.
                    obj.transform.parent = null;
                    Destroy(obj);
                }
            }
            models.Clear();

            GameObject go = Instantiate(Resources.Load("Weapon/"+weapon.prefabName, typeof(GameObject))) as GameObject;
            // Setting transform.parent keeps the world transform and changes the local values.
            // Saving the prefab's scale and rotation and setting them again keeps them as local
            // values under tranWeapon.
            Vector3 scale = go.transform.localScale;
            Vector3 euler = go.transform.localEulerAngles;
            go.transform.parent = mInfo.tranWeapon;
            NGUITools.SetLayer(go, LayerMask.NameToLayer("UI2"));
            go.transform.localScale = scale;
            go.transform.localPosition = new Vector3(0, -120f, 0);
            go.transform.localEulerAngles = euler;
            go.SetActive(true);
			ResurrectUIRoleModel model = new ResurrectUIRoleModel();
			model.obj = go;
            models.Add(weapon.weaponId, model);
        }
        // Stars up to the weapon's level are lit, so level 2 with five star sprites gives two star
        // and three star_black.
        int count = mInfo.levels.Count;
        for (int i = 0; i < count; i++) {
            if (i < weapon.GetLevel()) {
                mInfo.levels[i].spriteName = "star";
            }
            else {
                mInfo.levels[i].spriteName = "star_black";
            }
        }

        // At level 0 the count is hidden and the collect texts are used. Above 0 the count shows
        // maxLevel minus the level, so a max of 5 at level 3 shows 2, and it is hidden once the
        // maximum is reached.
        if (weapon.GetLevel() == 0) {
            mInfo.labRate.text = lastRandom + "%";
            mInfo.labNote.text = "的小伙伴已经领取";
            mInfo.rlNums.SetActive(false);
            mInfo.labUpgradeMsg.text = "领  取";
            mInfo.labMsg.text="此武器能让前方的欧克瑟闻风丧胆，领取后即可拥有超强威力。";
        }
        else {
            mInfo.labRate.text = lastRandom + "%";
            mInfo.labNote.text = "的小伙伴选择强化";
            mInfo.labUpgradeMsg.text = "强  化";
            mInfo.labMsg.text = "强化武器能提升你的战斗力变大更加强大，快去试试。";
            mInfo.rlNums.SetActive(true);
            if (weapon.maxLevel == weapon.GetLevel()) {
                mInfo.rlNums.SetActive(false);
            }
            else {
                mInfo.rlNums.SetActive(true);
                mInfo.labNum.text = (weapon.maxLevel - weapon.GetLevel()).ToString();
            }
        }
        mInfo.btnUpgrade.onClick.Clear();
        EventDelegate.Add(mInfo.btnUpgrade.onClick, new EventDelegate.Callback(OnDealWeapon));
    }

    /// <summary>
    /// Shows the role model without stars, count, rate texts or upgrade button, and moves continue
    /// to its parent's origin in place of the two-button row.
    /// </summary>
    private void RefreshNormalPage() {
        mInfo.rlNums.SetActive(false);

        mInfo.rlLevel.SetActive(false);
        mInfo.tranWeapon.gameObject.SetActive(false);
        mInfo.tranModel.gameObject.SetActive(true);
        if (mInfo.tranModel.childCount == 0) {
            int roleTag = GameDataManager.getVali(G_DataType.Used_Weapon_Id);
            var role = ItemManager.instance.GetItem(roleTag);
            RoleShownConfig roleShownConfig = RoleConfig.getRoleShownConfig(role.itemId);

            // Unlike RefreshRoleModel, the stored id itself is passed as the model id instead of
            // one derived from the prefab name.
            RoleModelItem roleItem = RoleModelManager.instance.loadRoleModel(roleTag);
            GameObject go = roleItem.prefab;

            go.SetActive(true);
            go.transform.parent = mInfo.tranModel;
            NGUITools.SetLayer(go, LayerMask.NameToLayer("UI2"));
            go.transform.localScale = Vector3.one * 0.71f;
            go.transform.localPosition = new Vector3(0, -320, -300);

            controller = go.GetComponent<UIRoleController>();
            controller.bindRoleId(role.itemId);

            go.SetActive(true);
        }
        
        mInfo.labRate.gameObject.SetActive(false);
        mInfo.labNote.gameObject.SetActive(false);
        mInfo.btnUpgrade.gameObject.SetActive(false);
        mInfo.labMsg.text = "当前英雄，已经达到最高级别。";
        mInfo.btnContinue.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Called when the weapon or role panel returns. It restores the run panel if it exists and
    /// shows this panel again. During the forced guide it reverses checkFinger's depths, putting
    /// continue above the mask and upgrade below it, and moves the finger to the continue button.
    /// </summary>
    public void onBackEvt() {
        if (UIManager.instance.GetPanel(GameRunUI.Name) != null) {
            GameRunUI.Show();
        }
        UIManager.instance.ShowPanel(Name);

		if (forceUpgrade) { //强制升级时 讲按钮的前端显示切回原来的状态
			mInfo.spContinueBg.depth = 20;
			mInfo.spCurrencyLogo.depth = 21;
			mInfo.labPrice.depth = 21;
			mInfo.labContineuNote.depth = 21;

			mInfo.spUpgradeBg.depth = 3;
			mInfo.labUpgrade.depth = 4;
			mInfo.rlNums.GetComponent<UISprite>().depth = 4;
			mInfo.labNum.depth = 5;
			mInfo.objFinger.transform.parent = mInfo.btnContinue.transform;
			mInfo.objFinger.transform.localPosition = new Vector3(100, 0, 0);
		}
	}

	public void OnContinue() {
		dealContinue(false);
	}

    /// <summary>
    /// force is true only when called from OnPayResult after a successful charge; that path revives
    /// without spending and also raises ResurrectCount. Otherwise a continue item is tried first,
    /// then 10 RUBY_SCORE. Each success counts the revive, adds to the day's count, revives and
    /// hides the panel. The pay intent is logged before any branch runs.
    /// </summary>
    private void dealContinue(bool force) {
        LogSender.SaveIntentPayInfo(PayReason.Continue, ItemManager.Continue_Item_ID, GameDataManager.getCurrentRoleId(), 8, PayPos.死亡复活, "");
        if (force) {
            DataController.instance.ResurrectCount += 1;
            UIManager.instance.HidePanel(ResurrectUI.Name, true);
            GameDataManager.addVal(G_DataType.Role_Revive_Num, 1);
            LTUIInterface.instance.getInterface().Revive();
            DataController.AddTimesForDay(1);
        }
        else {
            if (ItemManager.instance.UseItem(ItemManager.Continue_Item_ID, 1)) {
                UIManager.instance.showAlertTip("免费复活");
                GameDataManager.addVal(G_DataType.Role_Revive_Num, 1);
                DataController.AddTimesForDay(1);
                LTUIInterface.instance.getInterface().Revive();
                UIManager.instance.HidePanel(ResurrectUI.Name, true);
            } else if (ItemManager.instance.UseItem(ItemID.RUBY_SCORE, 10)) {
                SDKManager.instance.sdkInstance.buy("死亡复活", 1, "2", 10);
                GameDataManager.addVal(G_DataType.Role_Revive_Num, 1);
                DataController.AddTimesForDay(1);
                LTUIInterface.instance.getInterface().Revive();
                UIManager.instance.HidePanel(ResurrectUI.Name, true);
            } else {
                // When neither item nor currency can be spent, the panel stays open and purchase
                // request 450 starts. OnPayResult waits for that same request code.
                PaymentManager.instance.StartBuyItem(450, ItemID.RUBY_SCORE, 70);
            }
        }
    }
    /// <summary>
    /// Hides this panel and the run panel and opens the weapon panel, with onBackEvt as its return
    /// callback.
    /// </summary>
    public void OnDealWeapon() {
        UIManager.instance.HidePanel(Name, false);
        WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, null, this.onBackEvt);
        GameRunUI.Hide(false);
    }

    public void OnDealRole() {
        UIManager.instance.HidePanel(Name, false);
        // forceUpgrade is passed on to the role panel, so that panel also knows the guide is
        // active.
        RolePropertyPanel.Show(SELECT_INDEX.UPGRADE, null, this.onBackEvt, false, forceUpgrade);
        GameRunUI.Hide(false);
    }

    public void OnUpgradeEvent(object sender, GameEvent evt) {
        System.Type t = evt.GetType();
        int itemTag = -1;
        if (t == typeof(ItemCountChangeEvent)) {
            itemTag = (int)((ItemCountChangeEvent)evt).itemId;
        }
        else if (t == typeof(ItemUpgradeEvent)) {
            itemTag = (int)((ItemUpgradeEvent)evt).itemId;
        }
		var item = ItemManager.instance.GetItem(itemTag);
        // Only weapon and role items change this page. Although Start subscribes only to
        // ItemUpgradeEvent, count-change events are also decoded here.
        if (item.tag != "weapon" && item.tag != "role") {
            return;
        }

		int roleTag = GameDataManager.getVali(G_DataType.Used_Weapon_Id);
		var role = ItemManager.instance.GetItem(roleTag);
        WeaponID weaponId = RoleConfig.getRoleWeaponId(roleTag);
        WeaponProperty weapon = WeaponConfig.getWeaponVO((int)weaponId);

        // With a Collect_Weapon notice, a new notice is picked only when the changed item is the
        // current role and it reaches level 5. The role's weapon status then decides: Max gives
        // NORMAL, None gives Collect_Weapon, and anything else gives Upgrade_Weapon.
        if (mNoticeItem != null) {
            if ((NoticeType)mNoticeItem.noticeType == NoticeType.Collect_Weapon) {
                if (roleTag == itemTag) {
                    if (ItemManager.instance.GetItem(itemTag).Level == 5) {
                        var weaponStatus = RoleConfig.getRoleWeaponStatus(itemTag);
                        if (weaponStatus == WeaponStatus.Max) {
                            mNoticeItem = NoticeManager.getNoticeItem(NoticeType.NORMAL);
                        } else if (weaponStatus == WeaponStatus.None) {
                            mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Collect_Weapon);
                        } else {
                            mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
                        }
                    }
                }
            }
            else {
                // An End_Boss notice is kept and Collect_Pet switches to Upgrade_Weapon. Any other
                // notice changes only once the weapon status is Max: NORMAL for a level-5 role,
                // otherwise Upgrade_Role.
                if ((NoticeType)mNoticeItem.noticeType == NoticeType.End_Boss) {
                }
                else if ((NoticeType)mNoticeItem.noticeType == NoticeType.Collect_Pet) {
                    mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon);
                }
                else {
                    if (RoleConfig.getRoleWeaponStatus(roleTag) == WeaponStatus.Max) {
                        if (role.Level == 5) {
                            mNoticeItem = NoticeManager.getNoticeItem(NoticeType.NORMAL);
                        }
                        else {
                            mNoticeItem = NoticeManager.getNoticeItem(NoticeType.Upgrade_Role); 
                        }
                    }
                }
            }
        }

        // Same layout choice as RefreshPage, without the music and without the type value.
        switch ((NoticeType)mNoticeItem.noticeType) {
            case NoticeType.Collect_Weapon:
                RefreshWeaponModel(weapon);
                break;
            case NoticeType.Upgrade_Weapon:
                RefreshWeaponModel(weapon);
                break;
            case NoticeType.Upgrade_Role:
                RefreshRoleModel(role);
                break;
            case NoticeType.NORMAL:
                RefreshNormalPage();
                break;
        }
    }

    #region Auto fit
    [ContextMenu("AutoFit")]
    public void AutoFit() {

        //btnButtons
        var btnButtons = transform.Find("Bottom/rlButtons");
        mInfo.labUpgradeMsg = btnButtons.Find("btnUpgrade/Label").GetComponent<UILabel>();
        mInfo.btnUpgrade = btnButtons.Find("btnUpgrade").GetComponent<UIButton>();
        mInfo.rlNums = btnButtons.Find("btnUpgrade/spNumsBg").gameObject;
        mInfo.labNum = btnButtons.Find("btnUpgrade/spNumsBg/labNums").GetComponent<UILabel>();

        mInfo.btnContinue = btnButtons.Find("btnContinue").GetComponent<UIButton>();
        mInfo.labPrice = btnButtons.Find("btnContinue/labPrice").GetComponent<UILabel>();
        mInfo.spCurrencyLogo = btnButtons.Find("btnContinue/spCurrencyLogo").GetComponent<UISprite>();

        //rlContent
        var rlContent = transform.Find("rlContent");
        mInfo.tranModel = rlContent.Find("rlModel/rlRole");
        mInfo.tranWeapon = rlContent.Find("rlModel/rlWeapon");
        var rlLevel = rlContent.Find("rlModel/rlLevel");
        mInfo.rlLevel = rlLevel.gameObject;
        mInfo.levels.Clear();
        foreach (Transform sp in rlLevel) {
            mInfo.levels.Add(sp.GetComponent<UISprite>());
        }
        mInfo.labMsg = transform.Find("rlContent/rlInfo/labMsg").GetComponent<UILabel>();

        //rlSelect
        mInfo.labNote = transform.Find("rlContent/rlSelect/labSelect").GetComponent<UILabel>();
        mInfo.labRate = transform.Find("rlContent/rlSelect/labNums").GetComponent<UILabel>();

        //rlFinger
        mInfo.objFingerBg = transform.Find("rlFinger/fingerShader").gameObject;
        mInfo.objFinger = transform.Find("rlFinger/spFinger").gameObject;


        mInfo.spUpgradeBg = transform.Find("Bottom/rlButtons/btnUpgrade/Background").GetComponent<UISprite>();
        mInfo.spContinueBg = transform.Find("Bottom/rlButtons/btnContinue/Background").GetComponent<UISprite>();

        mInfo.labUpgrade = transform.Find("Bottom/rlButtons/btnUpgrade/Label").GetComponent<UILabel>();
        mInfo.labContineuNote = transform.Find("Bottom/rlButtons/btnContinue/Label").GetComponent<UILabel>();
    }
    #endregion

	/// <summary>
	/// Set by the first RefreshPage call.
	/// </summary>
	private bool hasAlreadyPlayedMusic = false;

    /// <summary>
    /// Ignores every request except 450. Any result for that request ends the forced guide by
    /// hiding the finger and mask and clearing forceUpgrade, so OnClose works again. Only
    /// CHARGE_SUCCESS revives, through the forced branch of dealContinue.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData) {
        if (requestCode != 450) {
            return;
        }
        mInfo.objFingerBg.SetActive(false);
        mInfo.objFinger.SetActive(false);
        forceUpgrade = false;
        if (resultCode == PaymentResult.CHARGE_SUCCESS) {
            dealContinue(true);
        }
    }
}
