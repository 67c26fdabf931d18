/*
 * Runs an in-game pop-up for resurrect, pause, level-challenge, restart and skill screens, pairing
 * a notice message with a role, weapon, pet, school-bus or new-year model and one or two action
 * buttons. The static Show handles the resurrect gift diversion and a re-entry guard, then
 * ShowPage picks the notice and item id, subscribes to item and pet events, and calls Refresh.
 * Refresh runs RefreshPage (labels, button2 handler, model) and then a reason-specific setup that
 * sets the title and the button1 handler. Cached models are hidden in bulk whenever isDirty is
 * set, and the event handlers set it before re-rendering. ClosePage removes the listeners that
 * ShowPage adds, while payment results arrive through OnPayResult for the object's whole lifetime.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoteUpgradeUI : MonoBehaviour {

	#region UI属性
	/// <summary>
	/// Panel key passed to UIManager whenever this page is shown or hidden.
	/// </summary>
	private const string Name = "NoteUpgradeUI";
	/// <summary>
	/// Assigned in Awake; the static Show dereferences it right after ShowPanel, so it must be
	/// non-null by then.
	/// </summary>
	public static NoteUpgradeUI instace;
	public UIButton btnClose;
	/// <summary>
	/// 信息标题
	/// </summary>
	public UILabel labTitle;
	/// <summary>
	/// 信息标题背景
	/// </summary>
	public UILabel labTitleBg;
	/// <summary>
	/// 标题图片
	/// </summary>
	public UISprite spFlag;
	/// <summary>
	/// 按钮
	/// </summary>
	public UIButton button1;
	/// <summary>
	/// 按钮
	/// </summary>
	public UILabel labButton1;
	/// <summary>
	/// 按钮
	/// </summary>
	public UIButton button2;
	/// <summary>
	/// 按钮标签
	/// </summary>
	public UILabel labButton2;

	/// <summary>
	/// Hidden on every ShowPage; showUseFreeResurrect hands it to TryShowPaymentNote only when a
	/// paid resurrect offer is displayed.
	/// </summary>
	public UILabel labPayAnnotate;
	/// <summary>
	/// 升级百分比值标签
	/// </summary>
	public UILabel labRate;
	/// <summary>
	/// 升级VIP标签
	/// </summary>
	public UILabel vipLabel;
	/// <summary>
	/// 比率底框
	/// </summary>
	public GameObject rlRate;
	/// <summary>
	/// 升级描述
	/// </summary>
	public UILabel labMsg;
	/// <summary>
	/// 升级次数
	/// </summary>
	public UILabel labUpgradeNums;
	/// <summary>
	/// 升级
	/// </summary>
	public GameObject rlUpgradeNums;

	/// <summary>
	/// Each Show* method activates exactly one of these five containers and deactivates the other
	/// four; ShowSkill reuses the role container for skill models.
	/// </summary>
	public Transform mRoleModelContainer;
	public Transform mWeaponModelContainer;
	public Transform mPetModelContainer;
	public Transform mSchoolBusContainer;
	public Transform mNianShowContainer;
	/// <summary>
	/// Enabled only while a downloaded pet prefab is shown and disabled for the default pet object;
	/// the container's rotation is reset to zero in both cases.
	/// </summary>
	public LTRotateGUI mPetContainerAniam;

	public GameObject rlEffect;

	/// <summary>
	/// Layout slots for the two-button pages; single-button pages move the remaining button to
	/// Vector3.zero instead.
	/// </summary>
	public Vector3 leftButtonPos;
	public Vector3 rightButtonPos;

	/// <summary>
	/// Guide overlay; its content, finger and shader objects are switched together by
	/// ShowAsResurrect and RefreshResurrectGuid.
	/// </summary>
	public GuidUIInfo mGuid;
	/// <summary>
	/// Ordered steps consumed one per RefreshResurrectGuid call, indexed by
	/// mGuidInfos.resurrectGuidStep.
	/// </summary>
	public GuidSteps mResurrectGuidSteps;
	/// <summary>
	/// Replaced with a fresh instance in Awake, so any serialized value is discarded; holds the
	/// guide on/off flag and the step index.
	/// </summary>
	public GuidInfo mGuidInfos;

	public CurrencyUIInfo mCurrency;
	/// <summary>
	/// Disabled at the start of every ShowPage and re-enabled and replayed by showUseFreeResurrect;
	/// Refresh first puts it back at (0,-200,0).
	/// </summary>
	public TweenPosition freeResurrectPanel;
	public SchoolBusInfo mSchoolBusInfos;
	public NianShowInfo mNianShowInfos;

	/// <summary>
	/// Set only in ShowPage; decides which model page the default notice branch shows and whether
	/// OnPetEquipeEvent reacts.
	/// </summary>
	private NoteUIType curNoteType;
	private NoteUIType noteTypeInEnterPage;
	private ShowReason curShowReason;

	/// <summary>
	/// Item id whose model and texts are shown; OnItemAddEvent, OnUpgradeEvent and OnPetEquipeEvent
	/// can move it to a sibling weapon or a newly equipped pet.
	/// </summary>
	private int curNoteId;
	/// <summary>
	/// Its noticeType selects the branch RefreshPage takes, so swapping it and calling RefreshPage
	/// changes the whole layout.
	/// </summary>
	private NoticeItem mNotice;
	/// <summary>
	/// Drawn once per ShowPage, so every percentage label keeps the same number across refreshes
	/// until the page is shown again.
	/// </summary>
	private int curRandomNum;
	private Item mCurItem;

	/// <summary>
	/// Set only by ShowRole, and cleared by ShowWeapon and ShowSkill, so OnEnable replays the
	/// animation only after a role model was shown last.
	/// </summary>
	private UIRoleController controller;
	/// <summary>
	/// Supplied on each Show; run by continue, start and resurrect buttons and by OnClose on the
	/// skill page.
	/// </summary>
	private CallBack_Void callback;

	/// <summary>
	/// When false, OnClose ignores the request (apart from the J1_HELP_LEVEL special case) and the
	/// close button is hidden.
	/// </summary>
	private bool canBack = true;
	/// <summary>
	/// Shared cache for role and weapon models keyed by item id and for skill models keyed by skill
	/// id; the stored level lets ShowRole detect a stale role model.
	/// </summary>
	private Dictionary<int, ModelCacheItem> models = new Dictionary<int, ModelCacheItem>();
	/// <summary>
	/// Per-pet cache; an entry may hold a default placeholder object until the downloaded prefab
	/// becomes available.
	/// </summary>
	private Dictionary<ItemID, PetShownModel> petModels = new Dictionary<ItemID, PetShownModel>();
	/// <summary>
	/// When true, the next Show* call hides every cached model once and clears the flag, so only
	/// the current model ends up visible.
	/// </summary>
	private bool isDirty = true;

	/// <summary>
	/// Instantiated on the first school-bus page and reused afterwards.
	/// </summary>
	private GameObject schoolBusModel = null;
	/// <summary>
	/// Pause state captured at ShowPage time; ShowAsSkill writes it back, so a skill page opened
	/// during a running game does not leave it paused.
	/// </summary>
	private bool isGamePause = false;
	/// <summary>
	/// Reset to empty on each ShowPage and filled from param only for ReStart_Level;
	/// ShowAsReStartGame puts it on button1.
	/// </summary>
	private string leftButtonMsg = "";
	#endregion

	#region 生命周期
	/// <summary>
	/// Subscribes to payment results here and unsubscribes in OnDestroy, so OnPayResult fires even
	/// while the panel is hidden.
	/// </summary>
	void Awake() {
		instace = this;
		mGuidInfos = new GuidInfo();
		PaymentManager.instance.onPayResult += OnPayResult;
	}

	/// <summary>
	/// Runs again each time the object is reactivated, for example after onBackEvt or the pet
	/// screen's return callback, so the role animation and free-resurrect panel are refreshed on
	/// return.
	/// </summary>
	void OnEnable() {
		if(null != controller) {
			controller.autoPlayAnima();
		}
		// Uses the resurrect title set by Refresh as the marker for the resurrect page; changing
		// that title text breaks this check.
		if (labTitle.text == "复 活") 
		{
			showUseFreeResurrect();
		}
		// Invoke calls by method name, so renaming ShowDoubleGiftBox or invoke_show silently stops
		// these delayed calls.
		Invoke("ShowDoubleGiftBox",0.2f);
        // 弹出插屏礼包
		Invoke("invoke_show", 0.1f);
	}

    /// <summary>
    /// 弹出插屏礼包
    /// </summary>
    private void invoke_show()
    {
        // Requests the push package for the level-death resurrect position.
        PackagePushManage.Show(TypePos.关卡死亡复活界面);
    }

	private void ShowDoubleGiftBox()
	{
		{
			DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.复活界面);
		}
	}

	
	/// <summary>
	/// Allows the school-bus item purchase in dealUpgradeSchoolBus only until it succeeds once on
	/// this instance; OnBuyResult also clears it.
	/// </summary>
	private bool first = true;

	/// <summary>
	/// Shows the get label only when IsCX reports true and the VIP level is 0; otherwise shows the
	/// free-resurrect label.
	/// </summary>
	private void RefreshVIPLabel() {
		bool isCX = AldeniaManager.instance.aldeniaSDK.IsCX(); 
		bool isNoVip = VipManager.instance.getVipLevel() == 0;
		
		bool isCXPayShow = isCX && isNoVip;
		
		vipLabel.text = isCXPayShow ? "获取":"免费复活";
	}
	
	/// <summary>
	/// For resurrect calls, closes NoteBuyWeaponUI and, unless param is the string UIBigGifts, may
	/// divert to the warrior gift panel and return without showing this page. Otherwise it ignores
	/// calls while the page is already visible, except on the school-bus page, then shows the panel
	/// and fills it via ShowPage.
	/// </summary>
	public static void Show(NoteUIType type, int itemId, bool canBack, CallBack_Void callback, ShowReason reason, object param = null) {
		if(reason == ShowReason.Resurrect) {
			// 优先显示复活大礼包
			if(NoteBuyWeaponUI.instance != null)
				NoteBuyWeaponUI.instance.OnClose();
			
			// A call marked with UIBigGifts skips the gift check entirely, so the gift panel
			// cannot be reopened from that call.
			if(param != null && param is string && ((string)param).Equals("UIBigGifts")) {
				
			} else {
				// 第一次复活判定
				bool isFirstResurrect = false;
				int restartTimes = DataController.instance.getValuei("die_time");
				if(restartTimes <= 1) {
					// 当前角色ID
					int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
					if(roleId == 100) {
						// 战士当前解锁等级
						Item roleItem = ItemManager.instance.GetItem((int)ItemID.Role_Warrior);
						if(roleItem.Level == 1) {
							
							
							isFirstResurrect = true;
							
							
						}
					}
				}
				
					// When the gift may show, its open time is saved, the gift panel is shown and
					// given the same arguments through SaveResurrectParams, and the counter is
					// increased before returning, so this page is not shown on that call.
					if(UIBigGiftsManager.instance.CanShowWarriorGift(BigGiftsShowPostion.GameOver)) {
						// 保存礼包打开时间
						UIBigGiftsManager.instance.SaveGiftAlreadyOpenTime(BigGiftsShowPostion.GameOver);
						
						
						// 显示礼包界面
						UIBigGifts.Show(BigGiftsType.Warrior, BigGiftsShowPostion.GameOver);
						UIBigGifts.instance.SaveResurrectParams(type, itemId, canBack, callback, reason);
						
						UIBigGiftsManager.instance.GameOverShowGiftsTime ++;
						return;					
					}
			}
		}

		// Re-entry guard: a Show while this page is already active is dropped unless the
		// school-bus container is the visible one.
		if(null != instace && instace.gameObject.activeSelf && !instace.mSchoolBusContainer.gameObject.activeSelf) {
			// 由反应游戏效率的高并发过来的，直接会turn
			return;
		}

		UIManager.instance.ShowPanel(Name, 500);
		instace.ShowPage(type, itemId, canBack, callback, reason, param);
	}
	/// <summary>
	/// Resets per-show state, registers the four event listeners, decides notice, note type and
	/// item id, records the entry type and renders through Refresh. ClosePage is the counterpart
	/// that removes these listeners.
	/// </summary>
	private void ShowPage(NoteUIType type, int itemId, bool canBack, CallBack_Void callback, ShowReason reason, object param = null) {
		freeResurrectPanel.enabled = false;
		isGamePause = LTUIInterface.instance.getGamePauseState();
		if(labPayAnnotate != null) {
			labPayAnnotate.gameObject.SetActive(false);
		}
		leftButtonMsg = "";

		if(null != rlEffect) {
			rlEffect.SetActive(true);
		}
		if(null != mGuid && null != mGuid.rlContent) {
			mGuid.rlContent.SetActive(false);
		}
		isDirty = true;

		GameEventDispatcher.addListener(GameEventsDefine.ItemUpgradeEvent, OnUpgradeEvent);
		GameEventDispatcher.addListener(GameEventsDefine.ItemCountChangeEvent, OnItemAddEvent);
		GameEventDispatcher.addListener(GameEventsDefine.PetModelDownloadEvent, OnPetModelLoadedEvent);
		
		//遛宠事件监听
		GameEventDispatcher.addListener(GameEventsDefine.PetEquipeStatusChangeEvent, OnPetEquipeEvent);

		this.callback = callback;
		
		if(null != mCurrency.rlContent) {
			mCurrency.rlContent.SetActive(false);
		}

		// Integer Random.Range excludes the upper bound, so the value lies in 30..84; for example
		// 57 yields a label reading 57 percent.
		this.curRandomNum = Random.Range(30, 85);
		
		this.canBack = canBack;
		this.curShowReason = reason;

		// 随机显示
		if (type == NoteUIType.Random) {
			// Random mode picks the notice from a source chosen by reason; only Resurrect uses the
			// resurrect source, and every other reason uses the common page.
			if(reason == ShowReason.Game_Level){
				mNotice = NoticeManager.getNoticeItem(NoticeFrom.Common_Page, NoteCategory.None);
			}else if(reason == ShowReason.Resurrect){
				mNotice = NoticeManager.getNoticeItem(NoticeFrom.Resurrect, NoteCategory.None);
			}else if(reason == ShowReason.ReStart_Level){
				// ReStart_Level requires a non-null param, because ToString on null throws here.
				leftButtonMsg = param.ToString();
				mNotice = NoticeManager.getNoticeItem(NoticeFrom.Common_Page, NoteCategory.None);
			}
			else {
				mNotice = NoticeManager.getNoticeItem(NoticeFrom.Common_Page, NoteCategory.None);
			}
				
			// Maps the notice to the model to show; weapon and pet ids of zero or below fall back
			// to the current role's configured start weapon or pet.
			switch ((NoticeType)mNotice.noticeType) {
				case NoticeType.Upgrade_Weapon:
				case NoticeType.Collect_Weapon:
				case NoticeType.Upgrade_Weapon_Common:
				case NoticeType.Collect_Weapon_Common:
					curNoteType = NoteUIType.Weapon;
					curNoteId = GameDataManager.getVali(G_DataType.RoleCurWeaponID);
					if(curNoteId <= 0){
						int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
						RoleShownConfig property = RoleConfig.getRoleShownConfig(roleId);
						curNoteId = property.startWeaponId;
					}
					break;
				case NoticeType.Upgrade_Role:
				case NoticeType.Upgrade_Role_Common:
					curNoteType = NoteUIType.Role;
					curNoteId = GameDataManager.getVali(G_DataType.CurRoleId);
					break;
				case NoticeType.Collect_Pet_Common:
				case NoticeType.Upgrade_Pet_Common:
					curNoteType = NoteUIType.Pet;
					curNoteId = GameDataManager.getCurrentPetId();
					if(curNoteId <= 0) {
						int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
						RoleShownConfig property = RoleConfig.getRoleShownConfig(roleId);
						curNoteId = property.petId;
					}

					break;
				default:
					// Split of 0..99: below 33 shows the role (33 values), 33..66 the weapon (34
					// values), and 67..99 the pet (33 values); for example, 50 picks the weapon.
					int typeNote = Random.Range(0, 100);
					if(typeNote < 33) {
						curNoteType = NoteUIType.Role;
						curNoteId = GameDataManager.getVali(G_DataType.CurRoleId);
					} else if(typeNote < 67) {
						curNoteType = NoteUIType.Weapon;
						curNoteId = GameDataManager.getVali(G_DataType.RoleCurWeaponID);

						if(curNoteId <= 0){
							int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
							RoleShownConfig property = RoleConfig.getRoleShownConfig(roleId);
							curNoteId = property.startWeaponId;
						}
					}else{
						// If the random pet branch is reached with a Collect_Pet notice, the
						// notice is replaced by PET_MAX_Common so the pet layout gets a pet
						// notice.
						if(mNotice.noticeType == (int)NoticeType.Collect_Pet) {
							mNotice = NoticeManager.getNoticeItem(NoticeType.PET_MAX_Common);
						}
						curNoteType = NoteUIType.Pet;
						curNoteId = GameDataManager.getCurrentPetId();
						if(curNoteId <= 0) {
							int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
							RoleShownConfig property = RoleConfig.getRoleShownConfig(roleId);
							curNoteId = property.petId;
						}
					}
					break;
			}
			mCurItem = ItemManager.instance.GetItem(curNoteId);
		} else {
			// Explicit mode: the caller's itemId and type are used directly, and the notice is
			// derived from the item's state.
			curNoteId = itemId;
			curNoteType = type;
			mCurItem = ItemManager.instance.GetItem(curNoteId);

			switch (curNoteType) {
			case NoteUIType.Role:
				// Level 10 is treated as the role cap here, in RefreshPage's remaining-count label
				// and in OnUpgradeEvent.
				if (10 > mCurItem.Level) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Upgrade_Role_Common);
				} else {
					mNotice = NoticeManager.getNoticeItem(NoticeType.NORMAL_Common);
				}
				break;
			case NoteUIType.Weapon:
				// An owned weapon gets the upgrade notice; an unowned one gets the collect notice
				// only if isCanUpgradeWeapon allows it, and otherwise the normal notice.
				if (mCurItem.Count > 0) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon_Common);
				} else if (WeaponConfig.isCanUpgradeWeapon(curNoteId)) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Collect_Weapon_Common);
				} else {
					mNotice = NoticeManager.getNoticeItem(NoticeType.NORMAL_Common);
				}
				break;
			case NoteUIType.Skill:
				// Skill pages play the skill sound and build a bare NoticeItem carrying only a
				// type; RefreshPage takes the skill path and does not read its message.
				WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);
				UIMusicManager.instance.PlaySkill(w.skillId, true);
				mNotice = new NoticeItem();
				if (mCurItem.Count == 0) {
					mNotice.noticeType = (int)NoticeType.Skill_Unlock;
				} else {
					mNotice.noticeType = (int)NoticeType.Skill_Upgrade;
				}
				break;
			case NoteUIType.Pet:
				// Unowned pets get the collect notice, pets below MaxLevel the upgrade notice, and
				// the rest the max notice.
				Pet p = PetManager.SharedPetManager().getPet(((ItemID)curNoteId));
				Item petItem = ItemManager.instance.GetItem(curNoteId);
				if(!(mCurItem.Count > 0)) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Collect_Pet_Common);
				}else if(p.MaxLevel > petItem.Level){
					mNotice = NoticeManager.getNoticeItem(NoticeType.Upgrade_Pet_Common);
				}else {
					mNotice = NoticeManager.getNoticeItem(NoticeType.PET_MAX_Common);
				}
				break;
			case NoteUIType.SchoolBus:
				// Uses the max notice once item 805 is both owned and levelled, as checked in
				// isSchoolBusUpdated.
				if(isSchoolBusUpdated()){
					mNotice = NoticeManager.getNoticeItem(NoticeType.SchoolBus_Max);
					
				}else {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Update_SchoolBus);
				}
				break;
			case NoteUIType.NewYearActivity:
				// 是否拥有战士等级
				curNoteId = GameDataManager.getVali(G_DataType.CurRoleId);
				mCurItem = ItemManager.instance.GetItem(curNoteId);
				if (10 <= mCurItem.Level) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.NewYearActivity_RoleMax);
				} else {
					mNotice = NoticeManager.getNoticeItem(NoticeType.NewYearActivity_NotRoleMax);
				}

				break;
			}
		}
		noteTypeInEnterPage = curNoteType;
		Refresh();
	}
	/// <summary>
	/// RefreshPage must run first to build buttons and model, then the reason branch sets the title
	/// and rebinds button1's click handler. For skill pages the title was already set by
	/// RefreshSkillPage; for unlisted reasons the notice title is used.
	/// </summary>
	private void Refresh() {
		freeResurrectPanel.transform.localPosition = new Vector3(0,-200,0);
		RefreshPage();
		if(curShowReason == ShowReason.Resurrect) {
			// Resurrect hides the pause, prop-purchase and skill-unlock panels so none stays above
			// this page.
			UIManager.instance.HidePanel("GamePauseUI", false);
            UIManager.instance.HidePanel("NoticeBuyPropUI", false);
			UIManager.instance.HidePanel("NoteUnlockSkillUI", false);
			SetTitle("复 活");
			ShowAsResurrect();
		} else if(curShowReason == ShowReason.GamePause) {
			SetTitle("暂 停");
			ShowAsGamePause();
		} else if(curShowReason == ShowReason.Game_Level) {
			SetTitle("挑 战");
			ShowAsGameLevel();
		} else if(curShowReason == ShowReason.Show_Skill) {
			if(null != rlEffect) {
				rlEffect.SetActive(false);
			}
			ShowAsSkill();
		} else if(curShowReason == ShowReason.ReStart_Level){
			ShowAsReStartGame();
		} else {
			SetTitle(mNotice.strTitle);
		}
		// Close button visibility follows the canBack argument of the current Show.
		this.btnClose.gameObject.SetActive(canBack);
	}

	private void RefreshRolePage() {
		ShowRole();
	}
    private void RefreshNewYearPage() {
        ShowNianShow();
    }
	private void RefreshWeaponPage() {
		ShowWeapon();
	}

	/// <summary>
	/// Replays both tweens from the start on every refresh, writes fixed health texts, and hides
	/// the upgrade container when isMax is true.
	/// </summary>
	public void RefreshSchoolBusPage(bool isMax) {
		checkShowCarPrice();
		mSchoolBusInfos.updateTween.ResetToBeginning();
		mSchoolBusInfos.updateTween.PlayForward();

		mSchoolBusInfos.labelTween.ResetToBeginning();
		mSchoolBusInfos.labelTween.PlayForward();

		mSchoolBusInfos.nowBlood.text = "200";
		mSchoolBusInfos.updateBlood.text = "+500";
		mSchoolBusInfos.rlContainer.SetActive(!isMax);
		ShowSchoolBus();
	}

	/// <summary>
	/// The price object is shown only if one of the two DataController flags is set and item 805 is
	/// below level 2; RefreshPage hides it beforehand, so this is the only place it reappears.
	/// </summary>
	private void checkShowCarPrice() {
		if(DataController.instance.NeedChangeSummonToUnLock() || DataController.instance.showAnnotate) {
			Item carUnlockItem = ItemManager.instance.GetItem(805);
			if(carUnlockItem.Level < 2)
				mSchoolBusInfos.carPrice.SetActive(true);
		}
	}

	private void RefreshPetPage() {
		ShowPet();
	}
	/// <summary>
	/// Lays out labels, buttons and model for the current notice, or the skill layout on skill
	/// pages. button2's handlers are cleared before each case adds its own, so repeated refreshes
	/// never stack handlers. button1's handler is left to Refresh's reason branch, so event-driven
	/// refreshes keep the existing one.
	/// </summary>
	private void RefreshPage() {
		mSchoolBusInfos.carPrice.SetActive(false);
		if(curShowReason == ShowReason.Show_Skill) {
			RefreshSkillPage();
			CheckIosHandle();
		} else {
			//处理IOS需求
			CheckIosHandle();

			button2.onClick.Clear();
			labMsg.text = mNotice.message;
			switch ((NoticeType)mNotice.noticeType) {
			case NoticeType.Collect_Pet_Common:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴拥有该宠物";
				bool isAppStoreUseVivaleUI = AldeniaManager.instance.aldeniaSDK.UseValidateUI();
				// Button wording depends on NeedChangeSummonToUnLock and, within that, on
				// UseValidateUI.
				if(DataController.instance.NeedChangeSummonToUnLock())
					labButton2.text = isAppStoreUseVivaleUI ? "购 买" : "解 锁";
				else 
					labButton2.text = "召 唤";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				rlUpgradeNums.SetActive(false);
				EventDelegate.Add(button2.onClick, dealUpgradePet);
				RefreshPetPage();
				break;
			case NoticeType.Upgrade_Pet_Common:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴选择升级";
				labButton2.text = "升 级";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				Pet p = PetManager.SharedPetManager().getPet(((ItemID)curNoteId));
				Item petItem = ItemManager.instance.GetItem(curNoteId);
				// The remaining-count badge is shown when p.m_Level does not exceed the item
				// level, reading MaxLevel minus level; for example, MaxLevel 10 and level 4 shows
				// 6.
				if(p.m_Level > petItem.Level) {
					rlUpgradeNums.SetActive(false);
				}else {
					bool isCjchEnter = (GameDataManager.getCurrentChannel() == GameChannel.CJCH);
					labUpgradeNums.text =  (p.MaxLevel - petItem.Level) +"";
					rlUpgradeNums.SetActive(true);
				}

				EventDelegate.Add(button2.onClick, dealUpgradePet);
				RefreshPetPage();
				break;
			case NoticeType.PET_MAX_Common:
				rlRate.SetActive(false);
				// Maxed pet: rate and count hidden, only button1, centered.
				rlUpgradeNums.SetActive(false);
				
				button1.gameObject.transform.localPosition = Vector3.zero;
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				RefreshPetPage();
				break;
			case NoticeType.Collect_Weapon:
			case NoticeType.Collect_Weapon_Common:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴拥有该武器";
				bool isAppStoreUseVivale = AldeniaManager.instance.aldeniaSDK.UseValidateUI();
				if(DataController.instance.NeedChangeSummonToUnLock())
					labButton2.text = isAppStoreUseVivale ? "购 买" : "解 锁";
				else 
					labButton2.text = "召 唤";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				rlUpgradeNums.SetActive(false);
				EventDelegate.Add(button2.onClick, dealUpgradeWeapon);
				RefreshWeaponPage();
				break;
			case NoticeType.Update_SchoolBus:
				rlRate.SetActive(false);
				labRate.text = "";
				// isYunYingShang only changes the button wording; both variants bind
				// dealUpgradeSchoolBus.
				if(DataController.instance.isYunYingShang()) {
					labButton2.text = "购买一键强化";
				}else {
					labButton2.text = "一键强化";
				}
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				rlUpgradeNums.SetActive(false);
				EventDelegate.Add(button2.onClick, dealUpgradeSchoolBus);
				RefreshSchoolBusPage(false);
				break;
			case NoticeType.SchoolBus_Max:
				rlRate.SetActive(false);
				labRate.text = "";
				if(DataController.instance.isYunYingShang()) {
					labButton2.text = "购买一键强化";
				}else {
					labButton2.text = "一键强化";
				}
				// At max the handler is still attached to button2, but the button is hidden, so it
				// cannot be clicked.
				button1.gameObject.transform.localPosition = Vector3.zero;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				rlUpgradeNums.SetActive(false);
				EventDelegate.Add(button2.onClick, dealUpgradeSchoolBus);
				RefreshSchoolBusPage(true);
				break;
			case NoticeType.NewYearActivity_NotRoleMax:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴选择升级";
				labButton2.text = "战力升级";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				rlUpgradeNums.SetActive(false);
				EventDelegate.Add(button2.onClick, dealUpgradeRole);
				RefreshNewYearPage();
				break;
            case NoticeType.NewYearActivity_RoleMax:
				rlRate.SetActive(false);
				rlUpgradeNums.SetActive(false);
				
				button1.gameObject.transform.localPosition = Vector3.zero;
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				RefreshNewYearPage();
				break;
			case NoticeType.Upgrade_Weapon:
			case NoticeType.Upgrade_Weapon_Common:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴选择强化";
				labButton2.text = "强 化";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				if(WeaponConfig.isWeaponMaxLevel(curNoteId)) {
					rlUpgradeNums.SetActive(false);
				}else {
					WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);

					// Remaining upgrades are maxLevel minus the current level; for example, 20 and
					// 15 shows 5.
					labUpgradeNums.text = "" + (w.maxLevel - w.GetLevel());
					bool isCjchEnter = (GameDataManager.getCurrentChannel() == GameChannel.CJCH);
					rlUpgradeNums.SetActive(true);
				}
				EventDelegate.Add(button2.onClick, dealUpgradeWeapon);
				RefreshWeaponPage();
				break;
			
			case NoticeType.Upgrade_Role:
			case NoticeType.Upgrade_Role_Common:
				rlRate.SetActive(true);
				labRate.text = "已有" + curRandomNum + "%" + "的小伙伴选择升级";
				labButton2.text = "升 级";
				
				button1.gameObject.transform.localPosition = leftButtonPos;
				button2.gameObject.transform.localPosition = rightButtonPos;
				
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(true);
				
				// Counts toward the level-10 cap; for example, level 3 shows 7. The badge is
				// hidden on the CJCH channel.
				labUpgradeNums.text = "" + (10 - mCurItem.Level);
				rlUpgradeNums.SetActive(!((GameDataManager.getCurrentChannel() == GameChannel.CJCH)));

				EventDelegate.Add(button2.onClick, dealUpgradeRole);
				RefreshRolePage();
				break;
			case NoticeType.Role_Max:
			case NoticeType.Role_Max_Common:
				rlRate.SetActive(false);
				rlUpgradeNums.SetActive(false);
				
				button1.gameObject.transform.localPosition = Vector3.zero;
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				RefreshRolePage();
				break;
			case NoticeType.Weapon_Max:
			case NoticeType.Weapon_Max_Common:
				rlRate.SetActive(false);
				rlUpgradeNums.SetActive(false);
				
				button1.gameObject.transform.localPosition = Vector3.zero;
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				RefreshWeaponPage();
				break;
			// Any other notice gets a single centered button1; the model follows curNoteType, and
			// every type other than role and weapon falls back to the pet page.
			default:
				rlRate.SetActive(false);
				rlUpgradeNums.SetActive(false);
				
				button1.gameObject.transform.localPosition = Vector3.zero;
				button1.gameObject.SetActive(true);
				button2.gameObject.SetActive(false);
				if (curNoteType == NoteUIType.Role) {
					RefreshRolePage();
				} else if (curNoteType == NoteUIType.Weapon) {
					RefreshWeaponPage();
				} else {
					RefreshPetPage();
				}
				
				break;
			}
			
			// When IsCX reports true, button2 is hidden after every notice case.
			if(button2.gameObject.activeSelf && AldeniaManager.instance.aldeniaSDK.IsCX()) {
				button2.gameObject.SetActive(false);
			}
			
			// In Classic mode a resurrect page hides button1 once BEGIN_NUM exceeds 30; for
			// example, 31 hides it. CheckIosHandle runs afterwards, and its choice has the final
			// say over button1 on the resurrect page.
			if(curShowReason == ShowReason.Resurrect && 
			   DataController.instance.CurSelectGameMode == GameMode.Classic)
			{
				int cishu = GameDataManager.getVali(G_DataType.BEGIN_NUM);
				bool isLoseCanResurrect = cishu > 30;
				button1.gameObject.SetActive(!isLoseCanResurrect);
			}
			//处理ios需求
			CheckIosHandle();
		}
	}
	
	/// <summary>
	/// Set by RefreshSkillPage and read by OnLeftUpgrade, OnRightUpgrade and dealOneKeyUpgrade to
	/// decide what the skill-page buttons do.
	/// </summary>
	private WeaponUpgradeStep mCurStep = WeaponUpgradeStep.Step_None;
	
	/// <summary>
	/// Starts from WeaponUpgradeController.CheckStep, then overrides it: a max-level weapon forces
	/// Step_Max. Otherwise, when isPreWeaponLock returns false, it forces Step_PreView_NextWeapon.
	/// When the weapon has a previous weapon and the role lacks it, it forces
	/// Step_Call_Highest_Weapon. It then lays out the buttons per step and shows the skill model.
	/// </summary>
	private void RefreshSkillPage() {
		WeaponProperty weapon = WeaponConfig.getWeaponVO(curNoteId);
		mCurStep = WeaponUpgradeController.CheckStep(curNoteId);
		
		
		SkillProperty skillProperty = SkillConfig.getInstance().getSkill(weapon.skillId);
		SetTitle(skillProperty.skillName);
		labMsg.text = skillProperty.longDesc;
		
		// 检查弱化特殊情况
		if(weapon.isMaxLevel()) {
			mCurStep = WeaponUpgradeStep.Step_Max;
		} else {
			// 非弱化分支
			bool _preWeaponLock = WeaponConfig.isPreWeaponLock(curNoteId);
			
			if(!_preWeaponLock) {
				// 进入解锁前一把派发条件
				
				mCurStep = WeaponUpgradeStep.Step_PreView_NextWeapon;
			} else {
				// 需要部分能解锁此武器的正常逻辑
				if(WeaponConfig.preWeaponId(curNoteId) > 0 && !WeaponConfig.IsRoleHasWeapon(curNoteId)) {
					
					mCurStep = WeaponUpgradeStep.Step_Call_Highest_Weapon;
				}
			}
		}
		
		string rateTextContent;
		bool isCJCH = (GameDataManager.getCurrentChannel() == GameChannel.CJCH);
		// Steps with two buttons route button1 to OnLeftUpgrade and button2 to OnRightUpgrade, as
		// bound in ShowAsSkill; single-button steps center the one they keep.
		switch (mCurStep) {
		case WeaponUpgradeStep.Step_None:
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
			button2.transform.localPosition = Vector3.zero;
			
			bool isAppStoreUseVivaleUI = AldeniaManager.instance.aldeniaSDK.UseValidateUI();
			if(DataController.instance.NeedChangeSummonToUnLock())
				labButton2.text = isAppStoreUseVivaleUI ? "立即购买" : "立即解锁";
			else 
				labButton2.text = "立即召唤";
			
			rlRate.SetActive(true);
			labRate.text = rateTextContent = ("已有" + curRandomNum + "%" + "的小伙伴拥有该技能");
			rlUpgradeNums.SetActive(false);
			break;
			
		// The only step showing both buttons: left does the one-key upgrade and right the normal
		// upgrade.
		case WeaponUpgradeStep.Step_Upgrade_DisplayModel:
			button1.gameObject.SetActive(true);
			button2.gameObject.SetActive(true);
			button1.transform.localPosition = leftButtonPos;
			button2.transform.localPosition = rightButtonPos;
			if(DataController.instance.isYunYingShang()) {
				labButton1.text = "购买一键进化";
			}else {
				labButton1.text = "一键进化";
			}
			labButton2.text = "强 化";
			rlRate.SetActive(true);
			labRate.text = rateTextContent = ("已有" + curRandomNum + "%" + "的小伙伴选择升级该技能");
			rlUpgradeNums.SetActive(true);
			labUpgradeNums.text = "" + (weapon.maxLevel - weapon.GetLevel());
			break;
			
		case WeaponUpgradeStep.Step_Upgrade_No_DisplayModel:
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
			button2.transform.localPosition = Vector3.zero;
			
			labButton2.text = "强 化";
			rlRate.SetActive(true);
			labRate.text = rateTextContent = ("已有" + curRandomNum + "%" + "的小伙伴选择升级该技能");
			rlUpgradeNums.SetActive(true);
			labUpgradeNums.text = "" + (weapon.maxLevel - weapon.GetLevel());
			break;
			
		case WeaponUpgradeStep.Step_Evolu:
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
			button2.transform.localPosition = Vector3.zero;
			
			labButton2.text = "进 化";
			rlRate.SetActive(true);
			labRate.text = rateTextContent = ("已有" + curRandomNum + "%" + "的小伙伴选择进化");
			rlUpgradeNums.SetActive(false);
			break;
			
		case WeaponUpgradeStep.Step_Max:
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
			button2.transform.localPosition = Vector3.zero;
			
			labButton2.text = "确 定";
			rlRate.SetActive(true);
			labRate.text = rateTextContent = ("恭喜您，该技能已满级");
			rlUpgradeNums.SetActive(false);
			break;
			
		case WeaponUpgradeStep.Step_PreView_NextWeapon:
			button1.gameObject.SetActive(false);
			button2.gameObject.SetActive(true);
			button2.transform.localPosition = Vector3.zero;
			
			labButton2.text = "确 定";
			labRate.text = rateTextContent = ("请先解锁前一把武器");
			rlRate.SetActive(true);
			rlUpgradeNums.SetActive(false);
			break;
			
		// Only button1 remains, so OnLeftUpgrade runs dealOneKeyUpgrade on the previous weapon's
		// id.
		case WeaponUpgradeStep.Step_Call_Highest_Weapon:
			
			
			button2.gameObject.SetActive(false);
			button1.gameObject.SetActive(true);
			button1.transform.localPosition = Vector3.zero;
			
			bool isAvstoreUseVivaleUI = AldeniaManager.instance.aldeniaSDK.UseValidateUI();
			if(DataController.instance.NeedChangeSummonToUnLock())
				labButton1.text = isAvstoreUseVivaleUI ? "立即购买" : "立即解锁";
			else
				labButton1.text = "立即召唤";
			rlRate.SetActive(true);
			if(DataController.instance.NeedChangeSummonToUnLock())
				labRate.text = rateTextContent = ("解锁，立即拥有高级武器");
			else
				labRate.text = rateTextContent = ("召唤，立即拥有高级武器");
			rlUpgradeNums.SetActive(false);
			break;
		}
		ShowSkill(skillProperty);
	}
	// 显示小年兽
	private void ShowNianShow() {
		CheckIsDirty();
		rlEffect.SetActive(false);
		mRoleModelContainer.gameObject.SetActive(false);
		mWeaponModelContainer.gameObject.SetActive(false);
		mPetModelContainer.gameObject.SetActive(false);
		mSchoolBusContainer.gameObject.SetActive(false);

		mNianShowContainer.gameObject.SetActive(true);


		//设置怨灵血量;

		int currentOcaserLevel = NewYearActivityManager.instance.CurOcaserLevel;
		int currentOcaserBlood = NewYearActivityManager.instance.CurOcaserBlood;
		int currentOcaserBloodMax = NewYearActivityManager.instance.CurOcaserBloodMax;

		// 设置当前进度条值
		float barValue = (float)currentOcaserBlood / (float)currentOcaserBloodMax;
		mNianShowInfos.bloodSprite.value = barValue;

		// 设置Blood值标签
		mNianShowInfos.remainBlood.text = currentOcaserBlood + "/" + currentOcaserBloodMax;

	}

	/// <summary>
	/// Reuses the cached role model only if its stored level matches the item's current level;
	/// otherwise it destroys the old one and loads a new model. It then binds the model's
	/// UIRoleController to the role id.
	/// </summary>
	private void ShowRole() {
		CheckIsDirty();
		mRoleModelContainer.gameObject.SetActive(true);
		mWeaponModelContainer.gameObject.SetActive(false);
		mPetModelContainer.gameObject.SetActive(false);
		mSchoolBusContainer.gameObject.SetActive(false);
		mNianShowContainer.gameObject.SetActive(false);
		GameObject newModel = null;
		if(models.ContainsKey(curNoteId) && models[curNoteId].level == ItemManager.instance.GetItem(curNoteId).Level) {
			newModel = models[curNoteId].gameObject;
		} else {
			if(models.ContainsKey(curNoteId) ) {
				GameObject.Destroy(models[curNoteId].gameObject);
				models.Remove(curNoteId);
			}
			RoleShownConfig property = RoleConfig.getRoleShownConfig(curNoteId);
			// Index is 100 plus the last character of prefabName as a digit, minus 1; for example,
			// a name ending in 3 gives 102. A non-digit last character makes int.Parse throw.
			int index = 100 + int.Parse("" + property.prefabName[property.prefabName.Length - 1]) - 1;
			RoleModelItem tempModel = RoleModelManager.instance.loadRoleModel(index, false, false);
			
			newModel = tempModel.prefab;
			newModel.transform.parent = mRoleModelContainer;
			NGUITools.SetLayer(newModel, LayerMask.NameToLayer("UI2"));
			newModel.transform.localScale = Vector3.one * 0.71f;
			newModel.transform.localPosition = new Vector3(0, -200,-300);
			ModelCacheItem mci = new ModelCacheItem();
			mci.level = ItemManager.instance.GetItem(curNoteId).Level;
			mci.gameObject = newModel;
			models.Add(curNoteId, mci);
		}
		//角色特有的controller
		controller = newModel.GetComponent<UIRoleController>();
		
		controller.bindRoleId(curNoteId);
		newModel.SetActive(true);
	}

	/// <summary>
	/// Instantiates the school-bus model from Resources only the first time and keeps it in
	/// schoolBusModel.
	/// </summary>
	private void ShowSchoolBus() {
		CheckIsDirty();
		mRoleModelContainer.gameObject.SetActive(false);
		mWeaponModelContainer.gameObject.SetActive(false);
		mPetModelContainer.gameObject.SetActive(false);
		mSchoolBusContainer.gameObject.SetActive(true);
		mNianShowContainer.gameObject.SetActive(false);
		
		GameObject newModel = null;

		if(schoolBusModel != null) {
			newModel = schoolBusModel;
		} else {

			newModel = GameObject.Instantiate(Resources.Load("schoolbus_UI", typeof(GameObject)) as GameObject) as GameObject;
			newModel.transform.parent = mSchoolBusContainer;
			newModel.transform.localPosition = new Vector3(50, -140, 0);
			newModel.transform.localEulerAngles = new Vector3(10, -140, 0);
			newModel.transform.localScale = new Vector3(5, 5, 5);
			NGUITools.SetLayer(newModel, LayerMask.NameToLayer("UI2"));
			schoolBusModel = newModel;
		}
		
		newModel.SetActive(true);
	}

	/// <summary>
	/// Weapon models are cached by item id without a level check. They load from Resources under
	/// Weapon, falling back to RoleModelManager when no resource is found.
	/// </summary>
	private void ShowWeapon() {
		CheckIsDirty();
		mRoleModelContainer.gameObject.SetActive(false);
		mWeaponModelContainer.gameObject.SetActive(true);
		mPetModelContainer.gameObject.SetActive(false);
		mSchoolBusContainer.gameObject.SetActive(false);
		mNianShowContainer.gameObject.SetActive(false);
		
		GameObject newModel = null;
		if(models.ContainsKey(curNoteId)) {
			newModel = models[curNoteId].gameObject;
		} else {
			
			WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);
			Object loadWeaponPrefab = Resources.Load("Weapon/" + w.prefabName, typeof(GameObject));
			if(null != loadWeaponPrefab)
				newModel = GameObject.Instantiate(loadWeaponPrefab as GameObject) as GameObject;
			else
				newModel = GameObject.Instantiate(RoleModelManager.instance.LoadWeaponPrefab(w.weaponId)) as GameObject;
			// Assigning transform.parent keeps world values and rewrites the local ones, so the
			// prefab's own scale and rotation are saved here and restored after reparenting.
			Vector3 oldWeaponScale = newModel.transform.localScale;
			Vector3 oldWeaponRotation = newModel.transform.localEulerAngles;
			
			newModel.transform.parent = mWeaponModelContainer;
			NGUITools.SetLayer(newModel, LayerMask.NameToLayer("UI2"));
			newModel.transform.localScale = oldWeaponScale;
			
			newModel.transform.localPosition = new Vector3(0, -60,0);
			newModel.transform.localEulerAngles = oldWeaponRotation;
			
			ModelCacheItem mci = new ModelCacheItem();
			mci.level = w.GetLevel();
			mci.gameObject = newModel;
			models.Add(curNoteId, mci);
		}
		
		newModel.SetActive(true);
		controller = null;
	}

	/// <summary>
	/// Gets the pet's shown model from the cache or the manager. A cached placeholder is replaced,
	/// and its object destroyed, once the manager holds a downloaded prefab. The container rotation
	/// animation runs only for prefabs.
	/// </summary>
	private void ShowPet() {
		CheckIsDirty();
		mRoleModelContainer.gameObject.SetActive(false);
		mWeaponModelContainer.gameObject.SetActive(false);
		mPetModelContainer.gameObject.SetActive(true);
		mSchoolBusContainer.gameObject.SetActive(false);
		mNianShowContainer.gameObject.SetActive(false);
		
		PetShownModel petModel = null;
		// Model处理
		ItemID tempId = (ItemID)(curNoteId);
		PetModelManager petModelManager = PetModelManager.SharedPetModelManager();
		if(petModels.ContainsKey(tempId)) {
			petModel = petModels[tempId];
			if(!petModel.isPrefab) {
				// 检查使用常驻模式
				if(petModelManager.HasPetModel(tempId)) {
					// 是否下载成功的预制体
					PetShownModel newPetModel = petModelManager.getPetShownModel(tempId);
					if(newPetModel.isPrefab) {
						// 重新下载成功，则回收旧模型
						petModels[tempId] = newPetModel;
						// Detaching first removes the old object from the container immediately,
						// because Destroy takes effect only at the end of the frame.
						petModel.defaultObj.transform.parent = null;
						GameObject.Destroy(petModel.defaultObj.gameObject);
						petModel = newPetModel;
					}
				}

				
			}
		} else {
			petModel = petModelManager.getPetShownModel(tempId);
			
			petModels.Add(tempId, petModel);
		}
		GameObject petGameObject = null;
		// 开关模型



		if(petModel.isPrefab) {
			if(null != mPetContainerAniam) {
				mPetModelContainer.localEulerAngles = Vector3.zero;
				mPetContainerAniam.enabled = true;
			}
			petGameObject = petModel.petModel.gameObject;
			petGameObject.SetActive(true);

			// 设置进化模型
			Pet currentPet = PetManager.SharedPetManager().getPet(tempId);
			// Prefab pets are rebound to the pet's current evolve level on every show.
			petModel.petModel.BindPet(curNoteId, currentPet.EvolveLevel);
		} else {
			if(null != mPetContainerAniam) {
				mPetContainerAniam.enabled = false;
				mPetModelContainer.localEulerAngles = Vector3.zero;
			}
			petGameObject = petModel.defaultObj.gameObject;
			petGameObject.SetActive(true);
		}

		// 设置父对象
		if(petGameObject.transform.parent == null) {
			if(petModel.isPrefab) {
				petGameObject.transform.parent = mPetModelContainer;
				petGameObject.transform.localPosition = Vector3.zero;
				petGameObject.transform.localScale =  Vector3.one;
				petGameObject.transform.localEulerAngles = Vector3.zero;
			} else {
				// 展示pos位置不变
				Vector3 pos = petGameObject.transform.localPosition;
				petGameObject.transform.parent = mPetModelContainer;

				petGameObject.transform.localPosition = pos;
				petGameObject.transform.localScale =  Vector3.one;
				petGameObject.transform.localEulerAngles = Vector3.zero;
			}
		}
		
	}
	/// <summary>
	/// Skill models are cached by skill id with level -1, because they are never level-checked;
	/// scale and position are fixed for the role container.
	/// </summary>
	private void ShowSkill(SkillProperty skill) {
		CheckIsDirty();
		mRoleModelContainer.gameObject.SetActive(true);
		mWeaponModelContainer.gameObject.SetActive(false);
		mPetModelContainer.gameObject.SetActive(false);
		mSchoolBusContainer.gameObject.SetActive(false);
		mNianShowContainer.gameObject.SetActive(false);
		GameObject newModel = null;
		if(models.ContainsKey(skill.skillId)) {
			newModel = models[skill.skillId].gameObject;
		} else {
			newModel = GameObject.Instantiate(Resources.Load("Skill/" + skill.prefabName, typeof(GameObject)) as GameObject) as GameObject;
			
			newModel.transform.parent = mRoleModelContainer;
			NGUITools.SetLayer(newModel, LayerMask.NameToLayer("UI2"));
			newModel.transform.localScale = Vector3.one * 2.5f;
			newModel.transform.localPosition = new Vector3(0, -200,-300);
			ModelCacheItem mci = new ModelCacheItem();
			mci.level = -1;
			mci.gameObject = newModel;
			models.Add(skill.skillId, mci);
		}
		
		newModel.SetActive(true);
		controller = null;
	}

	/// <summary>
	/// Turns off every cached role, weapon and skill model, plus whichever pet object (placeholder
	/// or prefab) each entry holds. This runs only when isDirty is set, then the flag is cleared.
	/// Without it, a previously shown model, such as the weapon before a sibling switch, would stay
	/// visible.
	/// </summary>
	private void CheckIsDirty() {
		if(isDirty) {
			foreach (var item in models.Keys) {
				models[item].gameObject.SetActive(false);
			}

			// 重置宠物
			if(petModels.Count > 0) {
				PetShownModel petModel;
				foreach (ItemID item in petModels.Keys) {
					petModel = petModels[item];		
					if(!petModel.isPrefab) {	
						petModel.defaultObj.gameObject.SetActive(false);
					} else {
						petModel.petModel.gameObject.SetActive(false);
					}
				}
			}
			isDirty = false;
		}
	}
	/// <summary>
	/// Each resurrect page increments die_time before CheckResurrectGuidStep reads it. On the first
	/// death, Show's gift check reads 0 and the guide check reads 1, so both can trigger; on the
	/// second death the guide check reads 2 and the guide stays off.
	/// </summary>
	private void ShowAsResurrect() {
		// 买活记录
		DataController.instance.addValue("die_time", 1);

		// Pauses the game; OnClose does not unpause for resurrect, leaving that to the revive or
		// game-over flows.
		LTUIInterface.instance.setGameRunPause(true);

		mCurrency.rlContent.SetActive(true);
		mCurrency.spLogo.spriteName = "demon";
		mCurrency.labPrice.text = "10";
		
		labButton1.text = "继续游戏";
		button1.onClick.Clear();
		EventDelegate.Add(button1.onClick, OnResurrect);
		CheckResurrectGuidStep();

		// The guide overlay is not shown when IsCX reports true, even if the guide flag is set.
		if(mGuidInfos.isResurrectGuid && !AldeniaManager.instance.aldeniaSDK.IsCX()) {
			mGuid.rlContent.SetActive(true);
			mGuid.rlFinger.gameObject.SetActive(true);
			mGuid.rlShader.gameObject.SetActive(true);
			RefreshResurrectGuid();	
		}
		
		showUseFreeResurrect();
	}

    /// <summary>
    /// Calls modifyVIPFreeRestart before reading the remaining count. With free resurrects left, it
    /// shows the free offer. With none left, a player at VIP level 0 or below without the validate
    /// UI gets a paid offer priced from item 803's VIP message; in every other case the panel is
    /// hidden.
    /// </summary>
    private void showUseFreeResurrect() {
		freeResurrectPanel.enabled = true;
        VipManager.instance.modifyVIPFreeRestart();
        Item item = ItemManager.instance.GetItem(800);
        if (VipManager.instance.getLeftFreeResurrectNum() > 0) {
            freeResurrectPanel.gameObject.SetActive(true);
			freeResurrectPanel.ResetToBeginning();
            freeResurrectPanel.PlayForward();
            vipLabel.text = "免费复活";
            labPayAnnotate.gameObject.SetActive(false);
        } else {
            if (VipManager.instance.getVipLevel() <= 0 && !AldeniaManager.instance.aldeniaSDK.UseValidateUI()) {
				freeResurrectPanel.ResetToBeginning();
				freeResurrectPanel.gameObject.SetActive(true);
				freeResurrectPanel.PlayForward();
                Item item2 = ItemManager.instance.GetItem(803);
                VIPPanelShowMessage price2 = VipManager.instance.getVIPShowMessage(item2.Level);
                vipLabel.text = "" + price2.price + "元购买";
                DataController.instance.TryShowPaymentNote(labPayAnnotate, price2.price);
            } else {
                freeResurrectPanel.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击获取免费次数后
    /// </summary>
    public void OnClickFreeResurrect() {
        if (VipManager.instance.getVipLevel() == 0) {
            VipManager.instance.BuyVIP(PayReason.Exchange, -1, PayPos.GameOver, delegate(bool ret, int p1, int p2) {
				showUseFreeResurrect();
            }, "");
            
        } else {
            VipManager.instance.useFreeResurrectChance();
            GameDataManager.addVal(G_DataType.BEGIN_NUM, 1);
            LTUIInterface.instance.getInterface().Revive();
            DataController.AddTimesForDay(1);
            ClosePage();
        }
    }

	/// <summary>
	/// Enables the guide and rewinds it to step 0 only when die_time is at most 1, the current role
	/// id is 100 and the warrior item is at level 1. In every other case the guide is switched off
	/// and the camera call runs.
	/// </summary>
	private void CheckResurrectGuidStep() {
		int restartTimes = DataController.instance.getValuei("die_time");
		if(restartTimes <= 1) {
			// 当前角色ID
			int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
			if(roleId == 100) {
				// 战士当前解锁等级
				Item roleItem = ItemManager.instance.GetItem((int)ItemID.Role_Warrior);
				if(roleItem.Level == 1) {
					mGuidInfos.isResurrectGuid = true;
					mGuidInfos.resurrectGuidStep = 0;
					return;
				}
			}
		} 
		mGuidInfos.isResurrectGuid = false;
		
		RoleCamera.instance.front(4);
	}

	/// <summary>
	/// Each call applies the step at the current index (shader depth, finger position, target
	/// depths) and advances it; for example, with 3 steps, calls one to three apply steps 0 to 2
	/// and the fourth hides the guide. Null step items are skipped.
	/// </summary>
	public void RefreshResurrectGuid() {
		if(mGuidInfos.resurrectGuidStep < mResurrectGuidSteps.steps.Count) {
			GuidUIStep step = mResurrectGuidSteps.steps[mGuidInfos.resurrectGuidStep];
			mGuid.rlShader.depth = step.depthOfSahder;
			mGuid.rlFinger.localPosition = step.finderPos;
			int len = step.infos.Count;
			for (int i = 0; i < len; i++) {
				GuidUIStepItem info = step.infos[i];
				if(null != info) {
					info.target.depth = info.depath;
				}
			}
			mGuidInfos.resurrectGuidStep ++;
		} else {
			mGuidInfos.isResurrectGuid = false;
			mGuid.rlContent.SetActive(false);
			mGuid.rlFinger.gameObject.SetActive(false);
			mGuid.rlShader.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Pauses the game; button1 later continues via dealContineuGame, which runs the callback and
	/// then OnClose to unpause.
	/// </summary>
	private void ShowAsGamePause() {
		LTUIInterface.instance.setGameRunPause(true);

		labButton1.text = "继续游戏";
		button1.onClick.Clear();
		EventDelegate.Add(button1.onClick, dealContineuGame);
	}

	/// <summary>
	/// button1 runs the callback and closes the page without touching pause state.
	/// </summary>
	private void ShowAsGameLevel() {
		button1.onClick.Clear();
		labButton1.text = "强行挑战";
		EventDelegate.Add(button1.onClick, dealStartGame);
	}
	
	private void ShowAsReStartGame()
	{
		SetTitle("提 示");
		button1.onClick.Clear();
		labButton1.text = leftButtonMsg;
		EventDelegate.Add(button1.onClick, dealStartGame);
	}

	/// <summary>
	/// Restores the pause state captured in ShowPage and binds both buttons to the step dispatchers
	/// that read mCurStep.
	/// </summary>
	private void ShowAsSkill() {
		button1.onClick.Clear();
		button2.onClick.Clear();

		LTUIInterface.instance.setGameRunPause(isGamePause);
		
		button1.onClick.Clear();
		button2.onClick.Clear();
		EventDelegate.Add(button1.onClick, OnLeftUpgrade);
		EventDelegate.Add(button2.onClick, OnRightUpgrade);
	}

	/// <summary>
	/// Writes the same text to the title and its background label; OnEnable compares this text
	/// against the resurrect title.
	/// </summary>
	private void SetTitle(string title) {
		this.labTitle.text = title;
		this.labTitleBg.text = title;
	}

	/// <summary>
	/// Passed to NewYearActivityResultPanel as its completion callback.
	/// </summary>
	private void CallBackFuncToClosePage() {
		ClosePage();
		UIManager.instance.HidePanel(Name);
		ModelLevel_Gamelevel.self.ToLittleScroll = true;
	}
	
	/// <summary>
	/// The J1_HELP_LEVEL value -15 takes priority over everything, including canBack: it reports a
	/// failed level, closes the page and opens the new-year result panel. An active resurrect guide
	/// blocks closing unless the school-bus page is showing. Otherwise, when canBack is true, the
	/// follow-up depends on the show reason.
	/// </summary>
	public void OnClose() {

		#region 堂本剑一活动后的助力活动
		int levelID = GameDataManager.getVali(G_DataType.J1_HELP_LEVEL) ;
		
		if(levelID == -15){
			
			if(null != GameRunUI.instance)
				GameRunUI.instance.ResetOcaserHelpBtnTweenPos() ;
			
			ModelLevel_ReadDatas.self.Data_interface.getInterface().OnLevelResult(false);
			ClosePage();
			UIManager.instance.HidePanel(Name);
			ModelLevel_Gamelevel.self.ToLittleScroll = true;
			NewYearActivityResultPanel.Show(false,CallBackFuncToClosePage);
			return ;
		}
		#endregion

		if (mGuidInfos.isResurrectGuid && !mSchoolBusContainer.gameObject.activeSelf) {
			return;
		}
		if (canBack) {
			ClosePage();
			if(curShowReason == ShowReason.GamePause) {
				LTUIInterface.instance.setGameRunPause(false);
			}else if(curShowReason == ShowReason.Resurrect) {
				// Adventure mode goes to the level-over screen; other modes set isGoGame to 3 and
				// open ScoreCountUI.
				if(DataController.instance.CurSelectGameMode == GameMode.Adventure) {
					GameLevelOverUI.Show();
				}else {
					DataController.instance.isGoGame = 3;
					UIManager.instance.ShowPanel("ScoreCountUI",0);
				}
			}
			else if(curShowReason == ShowReason.Show_Skill) {
				// The skill page unpauses only while IS_GAME_RUN is non-zero, then runs the
				// callback.
				if(GameDataManager.getVali(G_DataType.IS_GAME_RUN) != 0) {
					LTUIInterface.instance.setGameRunPause(false);
				}
				
				if(null != callback) {
					callback();
				}
			}
		}
	}

	/// <summary>
	/// Removes the four listeners ShowPage added and hides the panel; it does not change pause
	/// state or run the callback.
	/// </summary>
	private void ClosePage() {
		GameEventDispatcher.removeListener(GameEventsDefine.ItemUpgradeEvent, OnUpgradeEvent);
		GameEventDispatcher.removeListener(GameEventsDefine.ItemCountChangeEvent, OnItemAddEvent);
		GameEventDispatcher.removeListener(GameEventsDefine.PetModelDownloadEvent, OnPetModelLoadedEvent);
		
		GameEventDispatcher.removeListener(GameEventsDefine.PetEquipeStatusChangeEvent, OnPetEquipeEvent);
		
		UIManager.instance.HidePanel(Name);
	}



	void OnDestroy() {
		Debug.LogError("销毁了NoteUpgradeUI");
        PaymentManager.instance.onPayResult -= OnPayResult;
	}

	/// <summary>
	/// Leaves this page for the role property panel and returns through onBackEvt, passing the
	/// guide flag along. The current role, not curNoteId, decides the tab: level 5 opens WAKE, and
	/// any other level opens UPGRADE.
	/// </summary>
	public void dealUpgradeRole() {
		AldeniaManager.instance.logSender.SendPageLog(false, "死亡复活界面", "死亡升级", "");
		UIManager.instance.HidePanel(Name, false);

		int roleId = GameDataManager.getVali(G_DataType.CurRoleId);
		Item roleItem = ItemManager.instance.GetItem(roleId);
		if(null != ModelLevel_Gamelevel.self)
			ModelLevel_Gamelevel.self.gameObject.SetActive(false);
		gameObject.SetActive(false);
		
		if(roleItem.Level == 5) {
			RolePropertyPanel.Show(SELECT_INDEX.WAKE, null,onBackEvt, false, mGuidInfos.isResurrectGuid);
		} else {
			RolePropertyPanel.Show(SELECT_INDEX.UPGRADE, null,onBackEvt, false, mGuidInfos.isResurrectGuid);
		}
		GameRunUI.Hide(false);

	}

	/// <summary>
	/// Opens the weapon panel with onBackEvt as its return path; isFromGameLevelNote is false only
	/// when the loaded scene is main11-05.
	/// </summary>
	public void dealUpgradeWeapon() {
		AldeniaManager.instance.logSender.SendPageLog(false, "死亡复活界面", "死亡升级", "");
		UIManager.instance.HidePanel(Name, false);
		if(null != ModelLevel_Gamelevel.self)
			ModelLevel_Gamelevel.self.gameObject.SetActive(false);
		WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, null, onBackEvt);
		if(Application.loadedLevelName != "main11-05") {
			WeaponPropertyPanel.instance.isFromGameLevelNote = true;
		} else {
			WeaponPropertyPanel.instance.isFromGameLevelNote = false;
		}
		
		GameRunUI.Hide(false);
	}
	
	/// <summary>
	/// Runs only while first is true. It tries to spend item 1 with count 70; on success it grants
	/// and upgrades item 805, sets SCHOOLBUS_MAX_BLOOD to 700, switches to the max notice and
	/// re-renders. On failure it starts payment request 100, and dealPayBuyCarResult re-enters this
	/// method after a successful payment to retry the spend.
	/// </summary>
	public void dealUpgradeSchoolBus() {
		AldeniaManager.instance.logSender.SendPageLog(false, "死亡复活界面", "死亡升级", "");
		
		if(first) {
			LogSender.SaveIntentPayInfo(PayReason.Exchange, 805, GameDataManager.getCurrentRoleId(), -1, PayPos.ResurrectPosActive, "");
			if(ItemManager.instance.UseItem(1, 70)) {
				UIManager.instance.showAlertTip("校车升级成功！");
				ItemManager.instance.AddItem(805, 1);
				ItemManager.instance.UpgradeItem(805, 1);
				mSchoolBusInfos.carPrice.SetActive(false);
				GameDataManager.setVal(G_DataType.SCHOOLBUS_MAX_BLOOD, 700);
				mNotice = NoticeManager.getNoticeItem(NoticeType.SchoolBus_Max);
				RefreshPage();
				first = false;
			}else {
				// 弹支付升级
				LogSender.SaveIntentPayInfo(PayReason.Exchange, 1, -1, -1, PayPos.ResurrectPosActive, "");
				PaymentManager.instance.StartBuyItem(100, 1, 70, new CallBack_Void_BII(dealPayBuyCarResult));
			}
		}
	}

	/// <summary>
	/// Only a successful payment retries the upgrade; a failure leaves first unchanged so the
	/// button can be used again.
	/// </summary>
	public void dealPayBuyCarResult(bool isOk, int param2,int param3) {
		if(isOk) {
			dealUpgradeSchoolBus();
		}

	}

	/// <summary>
	/// Clears first even when the purchase failed, so no further school-bus purchase is offered
	/// from this instance.
	/// </summary>
	public void OnBuyResult(bool result, int param1, int param2) {
		first = false;
		if(result) {
			UIManager.instance.showAlertTip("校车升级成功！");
			mNotice = NoticeManager.getNoticeItem(NoticeType.SchoolBus_Max);
			RefreshPage();
		}
		
	}
	/// <summary>
	/// Requires item 805 to be both owned and levelled above 0.
	/// </summary>
	private bool isSchoolBusUpdated() {
		Item schoolBusItem = ItemManager.instance.GetItem(805);
		return schoolBusItem.Count > 0 && schoolBusItem.Level > 0;
	}

	/// <summary>
	/// Hides this page and opens the pet screen. Its return callback reactivates the level object
	/// only when IS_GAME_RUN is 0, then reactivates this object, which runs OnEnable.
	/// </summary>
	public void dealUpgradePet() {
		AldeniaManager.instance.logSender.SendPageLog(false, "死亡复活界面", "死亡升级", "");
		gameObject.SetActive(false);
		if(null != ModelLevel_Gamelevel.self)
			ModelLevel_Gamelevel.self.gameObject.SetActive(false);
		UIPetMain.Show(EnterPetFrom.BagSelect, curNoteId, GameDataManager.getCurrentRoleId(),-1,false,() => {
			if(null != ModelLevel_Gamelevel.self && GameDataManager.getVali(G_DataType.IS_GAME_RUN) == 0)
				ModelLevel_Gamelevel.self.gameObject.SetActive(true);
			gameObject.SetActive(true);
		});
	}


	/// <summary>
	/// Runs the callback before OnClose, so on a pause page the game is unpaused after the caller's
	/// continuation.
	/// </summary>
	public void dealContineuGame() {
		if(null != callback) {
			callback();
		}
		OnClose();
	}
	public void dealStartGame() {
		if(null != callback) {
			callback();
		}
		ClosePage();
	}

	/// <summary>
	/// A supplied callback takes over the resurrect completely; only without one does the page run
	/// its own paid resurrect.
	/// </summary>
	public void OnResurrect() {
		if(null != callback) {
			callback();
		} else {
			dealResurrect(false);
		}
	}

	/// <summary>
	/// Return path from the role and weapon screens. While a game is running it reshows GameRunUI
	/// if that panel exists; otherwise it restores the level object and this page. A resurrect page
	/// with an active guide also advances the guide one step.
	/// </summary>
	public void onBackEvt() {
		if(GameDataManager.getVali(G_DataType.IS_GAME_RUN) != 0){
			if(null != UIManager.instance.GetPanel("GameRunUI")) {
				GameRunUI.Show();
			}
		} else {
			if(null != ModelLevel_Gamelevel.self)
				ModelLevel_Gamelevel.self.gameObject.SetActive(true);
			gameObject.SetActive(true);
		}
		
		if(curShowReason == ShowReason.Resurrect) {
			if(mGuidInfos.isResurrectGuid) {
				RefreshResurrectGuid();
			}
		}
		UIManager.instance.ShowPanel(Name, 500);

	}
	///
	/// 死亡复活界面点击，新的付费流程
	/// 
	private void dealResurrect(bool force) {
		LogSender.SaveIntentPayInfo(PayReason.Exchange, 800, 1 , 8, PayPos.ResurrectPosActive, "");
		RefreshResurrectGuid();
		
		if(ItemManager.instance.UseItem(1, 10)) {
			RefreshResurrectGuid();
			SDKManager.instance.sdkInstance.buy("死亡复活", 1, "2", 10);
			GameDataManager.addVal(G_DataType.BEGIN_NUM, 1);
			LTUIInterface.instance.getInterface().Revive();
			DataController.AddTimesForDay(1);
			ClosePage();
		} else {
			// 扣费
			PaymentManager.instance.StartBuyItem(450, 1, 70, OnPayForResurrect);
		}
	}
	/// <summary>
	/// The outcome of request 450 is acted on in OnPayResult.
	/// </summary>
	private void OnPayForResurrect(bool result, int param1, int param2) {
	}

	/// <summary>
	/// Both left-button steps run the one-key upgrade; in other steps the left button does nothing.
	/// </summary>
	public void OnLeftUpgrade() {
		UIMusicManager.instance.PlayButton(true);
		switch (mCurStep) {
		case WeaponUpgradeStep.Step_Call_Highest_Weapon:
			dealOneKeyUpgrade(false);
			break;
		case WeaponUpgradeStep.Step_Upgrade_DisplayModel:
			dealOneKeyUpgrade(false);
			break;
		}
	}

	/// <summary>
	/// Maps the right button by step: unlock, upgrade, evolve, or close for the max and preview
	/// steps. Step_Call_Highest_Weapon has no entry because that step hides button2.
	/// </summary>
	public void OnRightUpgrade() {
		UIMusicManager.instance.PlayButton(true);
		switch (mCurStep) {
		case WeaponUpgradeStep.Step_None:
			dealUnLock(false);

			break;
		case WeaponUpgradeStep.Step_Upgrade_DisplayModel:

			dealUpgrade(false);

			break;
		case WeaponUpgradeStep.Step_Evolu:
			dealEvolution(false);
			break;
		case WeaponUpgradeStep.Step_Upgrade_No_DisplayModel:

			dealUpgrade(false);
			break;
		case WeaponUpgradeStep.Step_Max:
			OnClose();
			break;
		case WeaponUpgradeStep.Step_PreView_NextWeapon:
			OnClose();
			break;
		}
	}

	/// <summary>
	/// Logs the intent for the current item and requests code 215 with the unlock flag.
	/// </summary>
	private void dealUnLock(bool force = false) {
		LogSender.SaveIntentPayInfo(PayReason.Exchange, curNoteId, 1, 2, PayPos.ResurrectPosActive, "");
		dealPay(curNoteId, 215, force, false, false, true);
	}

	/// <summary>
	/// Logs the next upgrade number, one more than alreadyUpgradeTimes, before requesting code 256.
	/// </summary>
	private void dealUpgrade(bool force = false) {
		WeaponLevelProperty w = WeaponConfig.getWeaponLevelInfo(curNoteId);
		LogSender.SaveIntentPayInfo(PayReason.UpLev, curNoteId, mCurItem.Level, w.alreadyUpgradeTimes + 1, PayPos.ResurrectPosActive, "");
		dealPay(curNoteId, 256, force);
	}

	/// <summary>
	/// Logs the evolved weapon's id but pays against the current weapon id with code 281 and the
	/// evolution flag.
	/// </summary>
	private void dealEvolution(bool force = false) {
		WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);
		LogSender.SaveIntentPayInfo(PayReason.Exchange, w.nextLevelWeaponId, 1, 2, PayPos.ResurrectPosActive, "");
		dealPay(w.weaponId, 281, force, true);
	}

	/// <summary>
	/// In Step_Call_Highest_Weapon the one-key upgrade targets the previous weapon; otherwise it
	/// targets the current one. Request code 271 carries the one-key flag.
	/// </summary>
	private void dealOneKeyUpgrade(bool force = false) {
		int upgradedWeaponId = -1;
		if(mCurStep == WeaponUpgradeStep.Step_Call_Highest_Weapon) {
			upgradedWeaponId = WeaponConfig.preWeaponId(curNoteId);
		} else {
			upgradedWeaponId = curNoteId;
		}
		WeaponProperty w = WeaponConfig.getWeaponVO(upgradedWeaponId);
		LogSender.SaveIntentPayInfo(PayReason.Exchange, w.nextLevelWeaponId, 1, 11, PayPos.ResurrectPosActive, "");
		dealPay(w.weaponId, 271, force, false, true);
	}

	/// <summary>
	/// Looks up the weapon and hands it by ref to WeaponUpgradeController.dealPay with the request
	/// code and flags; callers ignore the returned flag.
	/// </summary>
	private bool dealPay(int weaponId, int requestCode, bool force, bool evolution = false, bool oneKey = false, bool unlock = false) {
		WeaponProperty w = WeaponConfig.getWeaponVO(weaponId);
		bool flag = WeaponUpgradeController.dealPay(requestCode, force, evolution, oneKey, unlock, ref w);
		return flag;
	}





	/// <summary>
	/// A change to the shown item re-renders it, and for pets the notice becomes the upgrade one,
	/// since the pet is now owned. A change to a different weapon with the same owner switches the
	/// page to that weapon, keeping the current notice.
	/// </summary>
	public void OnItemAddEvent(object sender, GameEvent evt) {
		ItemCountChangeEvent countChanged = (ItemCountChangeEvent)evt;
		Item item = ItemManager.instance.GetItem(countChanged.itemId);
		if(item.itemId == curNoteId) {
			isDirty = true;
			if(item.tag == "pet") {
				mNotice = NoticeManager.getNoticeItem(NoticeType.Upgrade_Pet_Common);
			}
			RefreshPage();
		} else if(item.tag == "weapon") {
			// 如果是武器，则判断是否是同属性武器
			if(WeaponConfig.FindWeaponOwner(item.itemId) == WeaponConfig.FindWeaponOwner(curNoteId)) {
				curNoteId = item.itemId;
				mCurItem = item;
				isDirty = true;
				RefreshPage();
			}
		}
	}





	/// <summary>
	/// When the shown pet's model finishes downloading, the page re-renders so ShowPet can swap the
	/// placeholder for the prefab.
	/// </summary>
	public void OnPetModelLoadedEvent(object sender, GameEvent evt) {
		PetModelDownloadEvent petChanged = (PetModelDownloadEvent)evt;
		if(petChanged.petId == curNoteId) {
			isDirty = true;
			RefreshPage();
		}
	}


	/// <summary>
	/// Reacts only while this page is active on a pet note. The notice is replaced with a common
	/// pet notice in every case, but the page switches pet and fully re-renders only when the new
	/// equipped id is positive.
	/// </summary>
	public void OnPetEquipeEvent(object sender, GameEvent evt) {
		//复活界面宠物遛界面
		if(gameObject.activeSelf && NoteUIType.Pet == curNoteType) {
			mNotice = NoticeManager.getNoticeItem(NoticeFrom.Common_Page, NoteCategory.Pet);
			PetEquipeStatusChangeEvent countChanged = (PetEquipeStatusChangeEvent)evt;
			if(countChanged.curEquipId > 0) {
				curNoteId = countChanged.curEquipId;
				isDirty = true;
				Refresh();
			}
		}
	}

	/// <summary>
	/// Ignores upgrades of items not tagged weapon, role or pet. A same-owner weapon upgrade first
	/// moves the page to the new weapon, so the following block then treats it as the shown item.
	/// The notice is updated by type: maxed role, maxed weapon set, unlocked skill or maxed pet.
	/// Pet prefabs are refreshed to the new evolve level before RefreshPage.
	/// </summary>
	public void OnUpgradeEvent(object sender, GameEvent evt) {
		System.Type t = evt.GetType();
		ItemID itemid = ((ItemUpgradeEvent)evt).itemId;
		int upgradeId = (int)itemid;
		Item upgradeItem = ItemManager.instance.GetItem(upgradeId);
		if(upgradeItem.tag != "weapon" && upgradeItem.tag != "role" && upgradeItem.tag != "pet") {
			return;
		}
		
		
		Item oldItem = ItemManager.instance.GetItem(curNoteId);
		
		// 如果是武器，则武器只可能升阶，切换武器模型
		
		if(oldItem.tag == "weapon" && upgradeId != curNoteId) {
			// 如果是武器，则判断是否是同属性武器
			if(WeaponConfig.FindWeaponOwner(upgradeId) == WeaponConfig.FindWeaponOwner(curNoteId)) {
				curNoteId = upgradeId;
				mCurItem = upgradeItem;
				isDirty = true;
			}
			// On skill pages the skill sound replays for the weapon now shown, whether or not
			// curNoteId changed.
			if (curShowReason == ShowReason.Show_Skill) {
				WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);
				UIMusicManager.instance.PlaySkill(w.skillId, true);
			}
		}
		
		if(upgradeId == curNoteId) {
			if(curNoteType == NoteUIType.Role) {
				if(10 <= oldItem.Level) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Role_Max_Common);
				}
			} else if(curNoteType == NoteUIType.Weapon) {
				WeaponProperty w = WeaponConfig.getWeaponVO(curNoteId);
				
				
				int roleId = WeaponConfig.FindWeaponOwner(curNoteId);
				if(RoleConfig.getRoleWeaponStatus(roleId) == WeaponStatus.Max) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.Weapon_Max_Common);
				} else {

					// A skill that was just unlocked switches to the weapon-upgrade notice, so the
					// page stops offering the unlock.
					if(mNotice.noticeType == (int)NoticeType.Skill_Unlock) {
						mNotice = NoticeManager.getNoticeItem(NoticeType.Upgrade_Weapon_Common);
					}
					
				}
				
			} else if(curNoteType == NoteUIType.Pet) {
				Pet p = PetManager.SharedPetManager().getPet((ItemID)curNoteId);
				Item petItem = ItemManager.instance.GetItem(curNoteId);
				
				if(!(p.MaxLevel > petItem.Level)) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.PET_MAX_Common);
				}
				if(petModels.ContainsKey((ItemID)curNoteId) && null != petModels[(ItemID)curNoteId]) {
					PetShownModel petModel = petModels[(ItemID)curNoteId];
					if(petModel.isPrefab) {
						petModel.petModel.Refresh(p.EvolveLevel);
					}
				}
			} else if(curNoteType == NoteUIType.NewYearActivity) {
				if(10 <= oldItem.Level) {
					mNotice = NoticeManager.getNoticeItem(NoticeType.NewYearActivity_RoleMax);
				}
				
			}
			RefreshPage();
		}

	}
	/// <summary>
	/// 付费回调
	/// </summary> 
	public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData) {
		if(resultCode == 1) {
			switch (requestCode) {
				
				case 450:
					dealResurrect(false);
					


					break;
			}
		} else {
			switch (requestCode) {
				case 450:
					RefreshResurrectGuid();
				break;
			}
		}
	}

	#region ios voide需求
	/// <summary>
	/// On a resurrect page outside the guide, the iOS video button replaces button1 when an iOS ad
	/// can show, then the Android video button when ad video is open; otherwise the plain button1
	/// is used. During the guide and on other pages, both video buttons are hidden.
	/// </summary>
	private void CheckIosHandle() {
		if(curShowReason == ShowReason.Resurrect) {
			if(!mGuidInfos.isResurrectGuid) {
				// ios特殊需求
				if(DataController.IsIos && IosFreeVideoManager.IsCanShowAd())
				{
					button1.gameObject.SetActive(false);
					// The video button takes button1's current position, so it sits where button1
					// would have been.
					objIosVideoBtn.transform.localPosition = button1.transform.localPosition;
					objIosVideoBtn.SetActive(true);
					objAndroidVideoBtn.SetActive(false);
				}else{
					if(GMGSDKAssist.isADVideoOpen()){
						button1.gameObject.SetActive(false);
						objAndroidVideoBtn.transform.localPosition = button1.transform.localPosition;
						objIosVideoBtn.SetActive(false);
						objAndroidVideoBtn.SetActive(true);
					}else{
						button1.gameObject.SetActive(true);
						objIosVideoBtn.SetActive(false);
						objAndroidVideoBtn.SetActive(false);
					}

				}
			} else {
				// 处于引导过程中
				button1.gameObject.SetActive(true);
				objIosVideoBtn.SetActive(false);
				objAndroidVideoBtn.SetActive(false);
			}
		} else {
			objIosVideoBtn.SetActive(false);
			objAndroidVideoBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Video alternatives to button1 on the resurrect page, switched only by CheckIosHandle.
	/// </summary>
	public GameObject objIosVideoBtn;
	public GameObject objAndroidVideoBtn;
	/// <summary>
	/// Revives with the same BEGIN_NUM, Revive, AddTimesForDay and ClosePage sequence once the
	/// video callback runs.
	/// </summary>
	public void OnClickPlayVideoBtn()
	{
		// 播放个条视频后直接复活
		IosFreeVideoManager.PlayVideo(-6, 0, 0, delegate()
		{
					GameDataManager.addVal(G_DataType.BEGIN_NUM, 1);
					LTUIInterface.instance.getInterface().Revive();
					DataController.AddTimesForDay(1);
					ClosePage();
		});
	}
	/// <summary>
	/// Revives only if the callback reports success and ad video is still open; otherwise the page
	/// stays as it is.
	/// </summary>
	public void OnClickPlayAndroidVideoBtn()
	{
		// 播放个条视频后直接复活
		GMGSDKAssist.AndroidPlayVideo(-6,0,0,delegate(bool _result) 
		                              {
			                                  		// 视频播放成功，则直接复活
			if(_result && GMGSDKAssist.isADVideoOpen())
				{
					GameDataManager.addVal(G_DataType.BEGIN_NUM, 1);
					LTUIInterface.instance.getInterface().Revive();
					DataController.AddTimesForDay(1);
					ClosePage();
				}
		});
	}
	#endregion
	#endregion

}
