/*
 * Runs the hero-selection screen. The player pages through heroes and sees each hero's model, or a
 * Spine animation or head icon when the model is not available, together with the active pet. The
 * screen switches between a normal page, an upgrade page and a wake page chosen by
 * mCurSelectIndex. Show stores the caller's context on the static instance and calls
 * SetCurrentSelectIndex, which redraws through RefreshRolePanelData and then ShowRoleModel.
 * Unlock, upgrade, one-key upgrade and wake first try to spend coins or diamonds, then fall back
 * to a paid request whose success, through OnPayResult or a direct callback, re-enters the same
 * deal method with force set to true. Item events subscribed in Awake keep labels, pet choice and
 * page dots in step, and a timed discount button is tracked through m_CheapBuy and saved
 * PlayerUtils flags and driven in LateUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements OnNoticeEvent so that NoticeUI dialogs, after setOnNoticeEvent(this), report the
/// player's choice back through OnConfirm or OnClosePanel, together with the request code given to
/// SetModel.
/// </summary>
public class RolePropertyPanel : MonoBehaviour , OnNoticeEvent
{
    public const string Name = "RolePropertyPanel";
    /// <summary>
    /// Request codes handed to NoticeUI.SetModel. OnConfirm and OnClosePanel switch on the same
    /// values to decide what a confirmed or closed dialog does, so a code only has an effect where
    /// those switches have a case for it.
    /// </summary>
    private const int REQ_SPRITE_PAGE = 1;
    private const int REQ_CALL_ROLE = 2;
    private const int REQ_ROLE_FLAG = 3;
    private const int REQ_UNLOCK_ROLEE = 4;
    /// <summary>
    /// Assigned in Awake and read by the static members. Show dereferences it right after
    /// UIManager.ShowPanel, so the panel object must have awakened by then; GetRoleID checks it for
    /// null before use.
    /// </summary>
    public static RolePropertyPanel instance;

    /// <summary>
    /// Skill rate of the selected hero's current level. RefreshRoleProperty writes it, using 0 when
    /// that level has no config, and RefreshUpgradeInfo writes it too. Being static, it stays
    /// readable by other code after the panel closes.
    /// </summary>
    public static int wingValue;

    /// <summary>
    /// True while the panel owns the screen. RefreshActitvityPet and RefreshModels return at once
    /// when it is false, so pet models are not rebuilt while the pet page or another panel is open.
    /// OnEnable, Show and the pet-page return callback set it back to true.
    /// </summary>
    public bool isUIActive;

    /// <summary>
    /// PointCntrObj parents the page dots built by InitRolePoint. PointModelObj is a template that
    /// InitRolePoint activates briefly and then hides. RefreshRolePanelData hides the whole
    /// container on the upgrade and wake pages.
    /// </summary>
    public GameObject PointCntrObj;
    public UISprite PointModelObj;
    /// <summary>
    /// Dots in display order. Index i stands for hero ROLE1 + i, and when a gift dot exists it is
    /// the last element, which is why the gift page highlights Count - 1.
    /// </summary>
    [HideInInspector]
    public List<UISprite>  vecSpritePoint = new List<UISprite>();

	// 停止触摸超时时间
	private float lastTouchTime=-1;
	// 一定时间内无操作播放音乐（秒为单位）;
	public float playSoundTimeDelay = 10;

    /// <summary>
    /// Holds the normal page and the gift page that ShowNormal and ShowExtra swap, plus the gift
    /// button label and its payment note that Awake and OnItemCountChange rewrite.
    /// </summary>
    public ExtraUpdate mExtraMsg;

    /// <summary>
    /// Gift-pack button. checkGift shows it while RoleConfig or PetManager reports that some hero
    /// or pet is still unowned.
    /// </summary>
    public GameObject rlButtonRoleFlag;

    // 相关显示对象
    public TopUIInfo mTopInfo;
    // 左边人物属性信息
    public RoleInfoItem mRoleInfo;
    // 右边 属性和按钮
    public ButtonAreaItem mButtonsAreaInfo;
    // 中间装饰 and 角色选择标示
    public LeftRightItem mCenterInfo;
    // 升级页面
    public UpgradeItem mUpgradeInfo;
    // 人物平台
    public PlatFormInfo mPlatFormInfo;
    // 左右箭头控件
    public ArrowSelect mArrow;
    // 觉醒
    public RoleWakePanel mWakeup;
    /// <summary>
    /// OnItemEvent clones upgradeEffect under mEffectContainer after each level-up of the selected
    /// hero. rlBackEffect is hidden while the shop opened from the currency buttons is up, and
    /// OnBackFromShop restores it.
    /// </summary>
    public EffectInfo mEffectInfo;
    /// <summary>
    /// RefreshUpgradeInfo and RefreshWakeupInfo show it, and the two normal-page refreshes hide it.
    /// Tapping it opens RoleWakeUI for the selected hero through OnClickWakeIcon.
    /// </summary>
    public GameObject wakeUpIcon;


    /// <summary>
    /// Which sub-page is shown. Because it starts at None, RefreshRolePanelData matches no case
    /// until Show, a button or OnEnable supplies a page. OnEnable re-applies whatever value is held
    /// when the panel reappears.
    /// </summary>
    private SELECT_INDEX mCurSelectIndex = SELECT_INDEX.None;
    /// <summary>
    /// Selected hero as an ItemID. Besides ROLE1 .. ROLE1 + RoleCount - 1 it can hold ROLE1 +
    /// RoleCount, one past the last hero, which the arrow handlers use to mean the gift page.
    /// GetRoleID excludes that value.
    /// </summary>
    private ItemID mCurSelectRoleId = ItemID.ROLE1;
    /// <summary>
    /// Panel that OnClose shows again when the player backs out. It is cleared together with
    /// onBackEvt after use, so a later close does not repeat the previous caller's return.
    /// </summary>
    [HideInInspector]
    protected string fromPanelName;
    /// <summary>
    /// Callback from Show. OnClose invokes it once when the panel actually closes, not when it only
    /// leaves a sub-page, and then clears it.
    /// </summary>
    [HideInInspector]
    protected CallBack_Void onBackEvt;
    public GuidItemInfo mGuidItem;
    public PetUIInRolePanel petUI;
    /// <summary>
    /// Cache of hero models already placed on the platform, keyed by hero. ShowRoleModel adds
    /// entries and replaces a default entry once the real model is available. DestroyPanel destroys
    /// every cached object and empties the cache.
    /// </summary>
    Dictionary<ItemID, RoleModelInfo> roleModels = new Dictionary<ItemID, RoleModelInfo>();
    public GameObject BtnDownLoadRoleModel;
    /// <summary>
    /// Shown only when the current channel equals one particular GameChannel value, checked both in
    /// Show and in OnEnable.
    /// </summary>
    public GameObject ObjLiBaoTeJia;
    /// <summary>
    /// Shown config of the selected hero. SetCurrentSelectIndex sets it before the refreshes read
    /// it; OnItemCountChange, ShowRoleModel, the pet checks and OnClickShowPetPage also read its
    /// roleId and petId.
    /// </summary>
    RoleShownConfig mCurRoleShownConfig;
    /// <summary>
    /// Fallback visuals. ShowRoleModel hides both, then shows the Spine animation when a skeleton
    /// can be loaded for the hero and the head icon otherwise.
    /// </summary>
    public UISprite HeroIconWhenNoModel;
    public SkeletonAnimation HeroSpineWhenNoModel;
    /// <summary>
    /// Set by Show. When false, OnClose skips the return from the upgrade or wake sub-page and
    /// closes outright, Update ignores keys and swipes, and pet item changes refresh only the pet
    /// flag. OnClose resets it to true.
    /// </summary>
    bool canGoStart;
    /// <summary>
    /// With 0, the wake page shows the regular wake block priced by wingUpPayConfigId; with 1 it
    /// shows the super wake block priced by wakeUpPayConfigId. WakeUpRole reads it to choose
    /// between a single upgrade and a one-key wake.
    /// </summary>
    int wakeState;
    /// <summary>
    /// Maps each section id to its GameObject and optional LTAnimation, filled once in Awake.
    /// setObjectVisiable uses the indexer, so an id without an entry here throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<ObjectId, ObjectMap> objMaps = new Dictionary<ObjectId, ObjectMap>();
    /// <summary>
    /// One progress message per hero, keyed 100 + i and built in Awake with a whole-number rate
    /// from Random.Range(30, 70), which gives 30 to 69. ChangePoint looks it up with
    /// (int)mCurSelectRoleId, so the lookup succeeds only for ids 100 to 100 + RoleCount - 1.
    /// </summary>
    Dictionary<int, string> rateMsgs = new Dictionary<int, string>();
    /// <summary>
    /// Local position of the price label in the priced upgrade layout. The free and max-level
    /// layouts move the label to the origin, so RefreshUpgradeInfo puts it back here first.
    /// </summary>
    Vector3 vecTmp = new Vector3(-25, 0, 0);
    public GameObject OnlineComplainBtnObj;

    /// <summary>
    /// Set by Show. While isForceUpgrade is true and isUpgrade is false, OnClose returns early, and
    /// dealUpgradeRole levels up for free and points the guide at Back. OnItemEvent sets isUpgrade
    /// to true on every event it receives, which ends that state.
    /// </summary>
    private static bool isForceUpgrade = false;
    private static bool isUpgrade = true;//是否点了立即升级
    /// <summary>
    /// The two discount buttons. m_CheapBuy refers to whichever one the current page chose, or is
    /// null, and LateUpdate shows only that one.
    /// </summary>
    public CheapBuy CheapBuy_WakeUp;
    public CheapBuy CheapBuy_UnLock;
    private CheapBuy m_CheapBuy;
    /// <summary>
    /// Snow effects that ShowSnow starts at most once each. The matching flags are cleared by
    /// ClearSnowTag, which every path that hides the panel calls.
    /// </summary>
    public SkeletonAnimation SpineSnowUpgradeLeft;
    public SkeletonAnimation SpineSnowUpgradeMidd;
    public SkeletonAnimation SpineSnowWakeup;
    public SkeletonAnimation SpineSnowUnlock;
    public SkeletonAnimation spineBtnStart;
    /// <summary>
    /// Countdown in seconds for the discount button, reduced in LateUpdate only while a discount
    /// button is on screen.
    /// </summary>
    public float remainTime = 120;

    private bool bHasShowedSpineSnowUpgradeLeft = false;
    private bool bHasShowedSpineSnowUpgradeMidd = false;
    private bool bHasShowedSpineSnowWakeup = false;
    private bool bHasShowedSpineSnowUnlock = false;

    /// <summary>
    /// Tween replayed from its start each time ShowExtra opens the gift page.
    /// </summary>
    public UITweener m_tweenerPackage;
    /// <summary>
    /// GameLevel value saved by OnClickBuyAllRole before it writes -20 for the duration of the
    /// payment. RspBuyAllRole writes it back whatever the payment result.
    /// </summary>
    private int tempGameLevel;
    /// <summary>
    /// Last hero model shown; ShowRoleModel hides it before the next one appears.
    /// </summary>
    private GameObject preShownModel;
    /// <summary>
    /// Controller of the shown hero model. It is null for models without a UIRoleController, which
    /// is why every use is null-checked.
    /// </summary>
    private UIRoleController curController;
    /// <summary>
    /// Last pet model shown. RefreshModels compares the new model with it to decide between
    /// replaying the current one and swapping models.
    /// </summary>
    private PetShownModel preGameObj;
    private Pet mPet;
    private PetManager m_PetMgr;
    /// <summary>
    /// Pet models already placed, keyed by pet. A default entry is replaced by the prefab entry
    /// once PetModelManager has one.
    /// </summary>
    private Dictionary<ItemID, PetShownModel> petModels = new Dictionary<ItemID, PetShownModel>();
    private PetModelManager m_PetMdoelMgr = PetModelManager.SharedPetModelManager();

    public GameObject objAndroidVideoBtn;
    public GameObject objAndroidRedPoint;
    public GameObject objIosVideoBtn;
    public GameObject objRedPoint;

    /// <summary>
    /// Swipe state for Update. mouse holds the touch start, with zero meaning none yet, and active
    /// is cleared after a page change so one touch turns at most one page. A swipe counts when the
    /// dot product of its direction with up lies strictly between -0.6 and 0.6, which is more than
    /// about 53 degrees from vertical, and it has moved at least length (20) pixels horizontally.
    /// </summary>
    private Vector2 mouse = Vector2.zero;
    private Vector2 mouseUp = Vector2.up;
    private float angleValue = 0.6f;
    private float length = 20f;
    private bool active = false;

    /// <summary>
    /// Returns the hero shown here when the panel is active, the id is below ROLE1 + RoleCount (so
    /// not the gift page) and its model is downloaded. Otherwise it falls back to GameDataManager's
    /// current role; for example, while the gift page is shown the saved role is returned.
    /// </summary>
    public static int GetRoleID()
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            if ((int)instance.mCurSelectRoleId < (int)ItemID.ROLE1 + RoleConfig.RoleCount && RoleModelManager.instance.HasRoleModel((int)instance.mCurSelectRoleId))
            {
                return (int)instance.mCurSelectRoleId;
            }
        }
        return GameDataManager.getCurrentRoleId();
    }

    public GameObject m_objectMonth;
    public void OnClickMonth()
    {
        UIPackageMonth.Show();
    }
    /// <summary>
    /// 点击机械相关
    /// </summary>
    public GameObject mechPackageButton;
    public void OnClickMech()
    {
        UIPackageMech.Show();
    }
    /// <summary>
    /// 月卡按钮
    /// </summary>
    public GameObject m_objectCU;

    /// <summary>
    /// Clearing these flags lets ShowSnow replay every effect the next time the panel opens.
    /// </summary>
    private void ClearSnowTag()
    {
        bHasShowedSpineSnowUpgradeLeft = false;
        bHasShowedSpineSnowUpgradeMidd = false;
        bHasShowedSpineSnowWakeup = false;
        bHasShowedSpineSnowUnlock = false;
    }

    /// <summary>
    /// Each effect starts once, when its button is visible and its flag is clear. Reset followed by
    /// Update restarts the Spine animation and applies its first pose in the same frame.
    /// </summary>
    private void ShowSnow()
    {
        if (!bHasShowedSpineSnowUpgradeLeft && mButtonsAreaInfo.levelup.activeSelf)
        {
            bHasShowedSpineSnowUpgradeLeft = true;
            SpineSnowUpgradeLeft.gameObject.SetActive(true);
            SpineSnowUpgradeLeft.Reset();
            SpineSnowUpgradeLeft.Update();
        }

        if (!bHasShowedSpineSnowWakeup && mButtonsAreaInfo.levelup.activeSelf)
        {
            bHasShowedSpineSnowWakeup = true;
            SpineSnowWakeup.gameObject.SetActive(true);
            SpineSnowWakeup.Reset();
            SpineSnowWakeup.Update();
        }

        if (!bHasShowedSpineSnowUpgradeMidd && mButtonsAreaInfo.btnUpgrade.activeSelf)
        {
            bHasShowedSpineSnowUpgradeMidd = true;
            SpineSnowUpgradeMidd.gameObject.SetActive(true);
            SpineSnowUpgradeMidd.Reset();
            SpineSnowUpgradeMidd.Update();
        }

        if (!bHasShowedSpineSnowUnlock && mButtonsAreaInfo.btnUnlock.activeSelf)
        {
            bHasShowedSpineSnowUnlock = true;
            SpineSnowUnlock.gameObject.SetActive(true);
            SpineSnowUnlock.Reset();
            SpineSnowUnlock.Update();
        }
    }

    /// <summary>
    /// Drives the discount button each frame. When the saved NeedShowCheapBtn flag is 0 or no
    /// button was chosen, both revert to their regular buttons. Otherwise the chosen button is
    /// shown, the wake variant scheduling CheapBuyAniEnd after its entrance clip, its regular
    /// button is hidden and the countdown runs. Once the countdown reaches zero both flags are
    /// saved, so the next frame takes the first branch.
    /// </summary>
    void LateUpdate()
    {
        if (PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 0 || m_CheapBuy == null)
        {
            //没有打开界面的时候
            CheapBuy_WakeUp.cheapBuyObj.SetActive(false);
            CheapBuy_UnLock.cheapBuyObj.SetActive(false);
            CheapBuy_WakeUp.OldBtnObj.SetActive(true);
            CheapBuy_UnLock.OldBtnObj.SetActive(true);
        }
        else
        {
            // The activeSelf test makes the show-and-schedule step run once per appearance instead
            // of every frame.
            if (!m_CheapBuy.cheapBuyObj.activeSelf)
            {
                m_CheapBuy.cheapBuyObj.SetActive(true);
                if (m_CheapBuy == CheapBuy_WakeUp)
                    Invoke("CheapBuyAniEnd", m_CheapBuy.cheapBuyObj.animation.clip.length);
            }
            m_CheapBuy.OldBtnObj.SetActive(false);
            //显示时间倒计时
            remainTime -= Time.deltaTime;
            // The cast truncates toward zero, so the test holds for any remainTime between -1 and
            // 1; for example, 0.7 and -0.3 both give 0. Saving HadShownCheapBtn also stops
            // SetCurrentSelectIndex and OnClickShowSuperWakeUp from choosing a discount button
            // again.
            if ((int)remainTime == 0)
            {
                PlayerUtils.Save("HadShownCheapBtn", 1);
                PlayerUtils.Save("NeedShowCheapBtn", 0);
            }
            RefreshRemainTime();
        }
    }

    /// <summary>
    /// Called by name through Invoke from LateUpdate, so renaming it breaks the call without a
    /// compile error. It shakes the discount button briefly and plays its sound.
    /// </summary>
    private void CheapBuyAniEnd()
    {
        iTween.ShakePosition(m_CheapBuy.cheapBuyObj, new Vector3(0.02f, 0.01f, 0), 0.5f);
        //播放动效的音效
        UIMusicManager2.instance.PlayEffect(UIMusicManager2.instance.cheapBuyBtnAudio);
    }

    /// <summary>
    /// Formats the countdown as zero-padded mm:ss. For 75.4 seconds, (int)75 / 60 = 1 and 75 % 60 =
    /// 15, shown as 01:15.
    /// </summary>
    private void RefreshRemainTime()
    {
        int min = (int)remainTime / 60;
        int second = (int)remainTime % 60;
        m_CheapBuy.timeLeftLabel.text = (min < 10 ? "0" : "") + min + ":" + (second < 10 ? "0" : "") + second;
    }
    public void OnClickComplain()
    {
        UIOnlineComplain.Show();
    }

    /// <summary>
    /// Static entry point. The forced-upgrade statics and the caller context are stored before
    /// SetCurrentSelectIndex, because the refresh it runs reads them: RefreshUpgradeInfo checks
    /// isForceUpgrade and isUpgrade. After the page is set up, a lottery page or a warrior gift
    /// popup may open on top.
    /// </summary>
    public static void Show(SELECT_INDEX index, string fromName, CallBack_Void onCloseEvt = null, bool canGoStart = true, bool forceUpgrade = false)
    {
        isForceUpgrade = forceUpgrade;
        isUpgrade = !isForceUpgrade;
        UIManager.instance.ShowPanel(Name, 0);
        instance.isUIActive = true;
        instance.canGoStart = canGoStart;
        instance.fromPanelName = fromName;
        instance.onBackEvt = onCloseEvt;
        instance.forceUpgrade(forceUpgrade);
        instance.SetCurrentSelectIndex(index);

        // The server parameter is six colon-separated integers, defaulting to all zeros; the third
        // one is used as a percentage threshold.
        string lotteryParam = ServerData.GetStringParam("islotteryopen", "0:0:0:0:0:0");
        string[] lotteryValues = lotteryParam.Split(':');
        SevenDayLoginManager sevenDayManager = SevenDayLoginManager.instance;
        // Random.Range with int arguments excludes the upper bound, so the roll is 1..99. With a
        // third field of 30, the lottery opens when the roll is 1..29, which is 29 chances in 99.
        // int.Parse throws FormatException if that field is not an integer. The gift popup is
        // considered only when the lottery is not shown.
        if (lotteryValues.Length == 6 && UnityEngine.Random.Range(1, 100) < int.Parse(lotteryValues[2]))
        {
            AldeniaManager.instance.aldeniaSDK.ShowLotteryPage();
        }
        else if (UIBigGiftsManager.instance.CanShowWarriorGift(BigGiftsShowPostion.RoleChooseUI))
        {
            UIBigGiftsManager.instance.SaveGiftAlreadyOpenTime(BigGiftsShowPostion.RoleChooseUI);
            UIBigGifts.Show(BigGiftsType.Warrior, BigGiftsShowPostion.RoleChooseUI);
        }

        bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.MM;
        instance.ObjLiBaoTeJia.gameObject.SetActive(hasOp);
    }

    /// <summary>
    /// Only true has an effect: it puts the guide finger on the upgrade button. Calls with false,
    /// as from OnClose and OnItemEvent, leave the finger as it is.
    /// </summary>
    public void forceUpgrade(bool force)
    {
        if (force)
        {
            checkFinger(NoteStep.Upgrade);
        }
    }

    /// <summary>
    /// One-time setup in a fixed order. It makes sure the first hero is owned, publishes instance,
    /// builds objMaps for setObjectVisiable, subscribes to item and payment events, builds the rate
    /// messages, writes channel- and platform-dependent labels and builds the page dots. Awake runs
    /// before OnEnable, so mCurSelectRoleId is still ROLE1 throughout.
    /// </summary>
    void Awake()
    {
        // Seeds the saved selection with ROLE1. With FromMode set to 0 on the next line, OnEnable
        // restores the selection from this saved value.
        DataController.instance.CurSelectRoleIdInUI = (int)mCurSelectRoleId;
        GameDataManager.setVal(G_DataType.FromMode, 0);
        // A player always starts with at least one hero, so the default selection has something to
        // play with.
        if (ItemManager.instance.GetItem(ItemID.ROLE1).Count <= 0)
        {
            ItemManager.instance.AddItem(ItemID.ROLE1,1);
        }
        instance = this;

        // The arrow entry added below has no animation, so setObjectVisiable always toggles it
        // directly.
        LTAnimation leftLTAnimation = mCenterInfo.rlLeft.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.LEFT, new ObjectMap(mCenterInfo.rlLeft,leftLTAnimation));

        LTAnimation rightLTAnimation = mCenterInfo.rlRight.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.RIGHT, new ObjectMap(mCenterInfo.rlRight, rightLTAnimation));

        LTAnimation infoLTAnimation = mRoleInfo.rlInfo.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.INFO, new ObjectMap(mRoleInfo.rlInfo, infoLTAnimation));

        LTAnimation upgradeLTAnimation = mUpgradeInfo.rlUpgrade.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.UPGRADE, new ObjectMap(mUpgradeInfo.rlUpgrade, upgradeLTAnimation));

        LTAnimation buttonsLTAnimation = mButtonsAreaInfo.rlButton.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.BUTTONS, new ObjectMap(mButtonsAreaInfo.rlButton, buttonsLTAnimation));

        LTAnimation platFormLTAnimation = mPlatFormInfo.rlContent.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.PlatForm, new ObjectMap(mPlatFormInfo.rlContent, platFormLTAnimation));
        mPlatFormInfo.anima = platFormLTAnimation;

        LTAnimation centerLTAnimation = mCenterInfo.rlRoleFlags.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.Center, new ObjectMap(mCenterInfo.rlRoleFlags, centerLTAnimation));

        LTAnimation wakeLTAnimation = mWakeup.wakeContent.GetComponent<LTAnimation>();
        objMaps.Add(ObjectId.Wake, new ObjectMap(mWakeup.wakeContent, wakeLTAnimation));

        // 左右箭头
        objMaps.Add(ObjectId.Arrow, new ObjectMap(mArrow.rlContent, null));


        // The three item subscriptions and the payment subscription each have a matching removal
        // in OnDestroy.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeListener);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChange);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemEvent);
        PaymentManager.instance.onPayResult += OnPayResult;

        DataController.instance.saveEnterPage(Name);



        // One message per hero keyed 100 + i; see rateMsgs for the lookup this implies.
        for (int i = 0; i < RoleConfig.RoleCount; i++)
        {
            int rate = UnityEngine.Random.Range(30,70);

            rateMsgs.Add(100 + i,"已有" + rate + "%的小伙伴已满级");
        }
 
        bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.CMGame;
        if(hasOp)
        {
            mCenterInfo.spLogo.spriteName = "main-jingling";
        }
        else
        {
            mCenterInfo.spLogo.spriteName = "main-jingling-normal";
        }
        mCenterInfo.spLogo.MakePixelPerfect();

        // The gift button names either unlocking or summoning, depending on
        // NeedChangeSummonToUnLock. The price comes from the first content entry of the "rolegift"
        // charge item. In validate-UI mode, or on the flagged channel, the payment note gets 0 and
        // the price goes into the label instead.
        if (DataController.instance.NeedChangeSummonToUnLock())
        {
            //若合体召唤状态为 “未合体” ，需要将“礼包”选项卡标签的“合体召唤”改成“解锁人物”。
            ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag("rolegift");
            if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0)
            {
                int payId = chargeItem.content[0].chargeId;
                chargeConfig config = PaymentManager.instance.getChargeItem(payId);
                if (config != null)
                {
                    if (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || DataController.instance.IsOppoChannel)
                    {
                        DataController.instance.TryShowPaymentNote(mExtraMsg.labGiftPayAnnotate, 0, 1);
                        mExtraMsg.buyLabel.text = (config.money + "元购买人物礼包");
                    }
                    else
                    {
                        DataController.instance.TryShowPaymentNote(mExtraMsg.labGiftPayAnnotate, config.money, 1);
                        mExtraMsg.buyLabel.text = "解锁人物礼包";
                    }
                }
            }
        }
        else
        {
            mExtraMsg.buyLabel.text = "合体召唤";
        }
        // The super wake label uses ROLE1's wake pay config, since the selection has not changed
        // yet. On iOS the first nonzero price among coins, diamonds and money decides the text,
        // and an error is logged when all three are zero.
        RoleShownConfig config0 = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
        PayConfigItem payConfig = PayManager.getConfig(config0.wakeUpPayConfigId);

        if (DataController.IsIos)
        {
            if (payConfig.priceInCoin > 0)
            {
                mWakeup.superWakeup.GetComponent<UILabel>().text = payConfig.priceInCoin + "金币超级觉醒";
            }
            else if (payConfig.priceInDiamond > 0)
            {
                mWakeup.superWakeup.GetComponent<UILabel>().text = payConfig.priceInDiamond + "钻石超级觉醒";
            }
            else if (payConfig.priceInMoney > 0)
            {
                mWakeup.superWakeup.GetComponent<UILabel>().text = payConfig.priceInMoney + "元超级觉醒";
            }
            else
            {
                Debug.LogError("there is wrong !");
            }
            DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, 0, 1);

        }
        else
        {
            // Outside iOS, the price is either written into the label (validate-UI mode, with the
            // note given 0) or passed to the payment note with a plain label.
            if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
            {
                DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, 0, 1);
                mWakeup.superWakeup.GetComponent<UILabel>().text = payConfig.priceInMoney + "元购买超级觉醒";
            }
            else
            {
                DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, payConfig.priceInMoney, 1);
                mWakeup.superWakeup.GetComponent<UILabel>().text = "超级觉醒";
            }
            if (DataController.instance.IsOppoChannel)
            {
                mWakeup.labSuperWakeupPayAnnotate.text += "购买";
            }
        }

        bool ctCard = PaymentManager.instance.paymentSdk.isCTCard();
        if (mExtraMsg.titleObj != null)
        {
            mExtraMsg.titleObj.SetActive(true);
        }
        mExtraMsg.CTCardTexture.gameObject.SetActive(false);

        InitRolePoint();
    }

    /// <summary>
    /// Rebuilds the dots from scratch: one per hero, plus one for the gift page while some hero is
    /// unowned and the role gift is unbought. Dots are 50 apart. With an even count x = Offset + (i
    /// - half) * 50, and with an odd count another 25 is added. With six heroes and no gift dot, 20
    /// + (i - 3) * 50 gives -130, -80, -30, 20, 70 and 120; with the gift dot, seven dots run from
    /// -125 to 175.
    /// </summary>
    public void InitRolePoint()
    {
        //First delete
        for (int i = 0; i < vecSpritePoint.Count; ++i)
        {
            // Old dots are destroyed first, so callers can run this again after ownership changes,
            // as OnItemCountChange and OnPayResult do.
            Destroy(vecSpritePoint[i].gameObject);
        }
        vecSpritePoint.Clear();
        float Offset = 20;
        int nPointCount = RoleConfig.RoleCount;
        // Offset drops to 0 when the extra dot is added.
        if(!hasOwnedAllRole() && !RoleConfig.hasBoughtRoleGift())
        {
            nPointCount += 1;
            Offset = 0;
        }
        int nHalf = nPointCount / 2;
        int n = nPointCount % 2;
        int nSpace = 50;
        // The template is shown only while the dots are created and is hidden again at the end.
        PointModelObj.gameObject.SetActive(true);
        for (int i = 0; i < nPointCount; ++i)
        {
            UISprite sprite = new UISprite();
            if (null == sprite)
                sprite = Instantiate(PointModelObj) as UISprite;

            sprite.name = "point_"+ i;
            sprite.spriteName = "hero_point";
            sprite.width = 30;
            sprite.height = 30;

            // Parenting under PointCntrObj and resetting the scale keeps every dot at unit scale
            // in the container's space.
            sprite.transform.parent = PointCntrObj.transform;
            sprite.transform.localScale = Vector3.one;

            Vector3 vecTemp = sprite.transform.localPosition;
            if(0 == n)
                sprite.transform.localPosition = new Vector3(Offset + (i - nHalf) * nSpace, 0, 0);
            else
                sprite.transform.localPosition = new Vector3(Offset + (i - nHalf) * nSpace + nSpace / 2f, 0, 0);
            vecSpritePoint.Add(sprite);
        
        }

        PointModelObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Lights the dot at nFocus and dims all others; MakePixelPerfect resizes each dot to its new
    /// sprite. An index outside the list lights none. Callers pass the hero offset (ChangePoint) or
    /// Count - 1 for the gift page.
    /// </summary>
    void UpdateRoleRoint(int nFocus)
    {
        for(int i = 0; i < vecSpritePoint.Count; ++i)
        {
            if (i == nFocus)
            {
                vecSpritePoint[i].spriteName = "hero_pointok";
            }
            else
            {
                vecSpritePoint[i].spriteName = "hero_point";
            }
            vecSpritePoint[i].MakePixelPerfect();
        }
    }

    /// <summary>
    /// Handles count changes for the selected hero's own pet and for heroes. For that pet, nothing
    /// changes while the egg reward panel or the pet main page is showing. When the PVE select
    /// panel exists but is inactive, the hero's pet becomes active if its model is available, and
    /// PET1 otherwise. When that panel does not exist, the hero's pet is chosen either way. When it
    /// is active, the choice is left alone.
    /// </summary>
    public void OnItemCountChange(object sender, GameEvent evt)
    {
        ItemID itemId = ((ItemCountChangeEvent)evt).itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Relies on mCurRoleShownConfig having been set by SetCurrentSelectIndex.
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurRoleShownConfig.roleId);
        if ((int)itemId == rscText.petId)
        {
            if ((EggRewardUI.instance != null && UIManager.instance.GetPanel("EggRewardUI").activeSelf) || (UIPetMain.instance != null && UIPetMain.instance.gameObject.active)) 
            {
            }else
            {
                if (PetModelManager.SharedPetModelManager().HasPetModel((ItemID)rscText.petId))
                {
                    if (UIPVESelect.instance != null && !UIPVESelect.instance.gameObject.activeInHierarchy)
                    {
                        PetManager.SharedPetManager().m_ActivePetId = rscText.petId;
                    }
                    else if (UIPVESelect.instance == null)
                    {
                        PetManager.SharedPetManager().m_ActivePetId = rscText.petId;
                    }

                }
                else
                {
                    if (UIPVESelect.instance != null && !UIPVESelect.instance.gameObject.activeInHierarchy)
                    {
                        PetManager.SharedPetManager().m_ActivePetId = (int)ItemID.PET1;
                    }
                    else if (UIPVESelect.instance == null)
                    {
                        PetManager.SharedPetManager().m_ActivePetId = rscText.petId;
                    }

                }
                Debug.LogError("更换了激活的宠物" + PetManager.SharedPetManager().m_ActivePetId);
            }
            
        }
        // With every hero owned, the gift label switches to its bought, unlocked or summoned
        // wording, chosen by the same flags Awake used.
        if(hasOwnedAllRole())
        {
            if(mExtraMsg.extraPage.activeSelf)
            {
                if(null != mExtraMsg.labGiftPayAnnotate)
                {
                    mExtraMsg.labGiftPayAnnotate.gameObject.SetActive(false);
                }

                if (DataController.instance.NeedChangeSummonToUnLock())
                {
                    mExtraMsg.buyLabel.text = (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || DataController.instance.IsOppoChannel) ? "已购买" : "已解锁";
                }
                else
                {
                    mExtraMsg.buyLabel.text = "已召唤";
                }
            }
            //更新人物索引
            if (vecSpritePoint.Count > RoleConfig.RoleCount)
                InitRolePoint();
        }
    }
    /// <summary>
    /// Second listener for the same event. Currency changes refresh the top bar. Pet items refresh
    /// the role page, or only the pet flag when canGoStart is false. Hero items refresh the role
    /// page except when ROLE1 + 6 is selected. checkGift runs at the end in every case.
    /// </summary>
    public void OnItemCountChangeListener(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        if (e.itemId == ItemID.COIN || e.itemId == ItemID.DIAMOND)
        {
            RefreshUserCurrency();
        }
        else
        {
            // GetItem is used here for its tag, so any item id arriving here must resolve to an
            // item.
            if (item.tag == "pet")
            {
                if (canGoStart)
                {
                    RefreshRoleProperty();
                }
                else
                {
                    bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.MM;
                    Debug.Log("step 1 = " + hasOp);

                    RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
                    Debug.Log("step 2 = " + rscText);
                    mCenterInfo.rlPetFlag.SetActive(ItemManager.instance.GetItem(rscText.petId).Count <= 0);
                    Debug.Log("step 3 = ");
                }
                checkGift();
            }
            else if (item.tag == "role")
            {
                if (mCurSelectRoleId != ItemID.ROLE1 + 6)
                {
                    RefreshRoleProperty();
                }
            }
        }
        checkGift();
    }

    /// <summary>
    /// Each subscription made in Awake is removed here.
    /// </summary>
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeListener);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChange);
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

    /// <summary>
    /// Leaving the screen clears the chosen discount button and restores both regular buttons.
    /// LateUpdate does not run while the panel is disabled, so the reset has to happen here.
    /// PlayerPrefs.Save writes pending preferences to disk.
    /// </summary>
    void OnDisable()
    {
        RoleCamera.instance.front(4);
        PlayerPrefs.Save();
        m_CheapBuy = null;
        CheapBuy_WakeUp.cheapBuyObj.SetActive(false);
        CheapBuy_UnLock.cheapBuyObj.SetActive(false);
        CheapBuy_WakeUp.OldBtnObj.SetActive(true);
        CheapBuy_UnLock.OldBtnObj.SetActive(true);
    }

    /// <summary>
    /// Runs each time the panel reappears. It sets the platform buttons, restores the hero,
    /// reapplies the current page and schedules deferred popups. Because SetCurrentSelectIndex
    /// reads mCurSelectRoleId, the restore must come before it.
    /// </summary>
    private void OnEnable()
    {
        CheckIosHandle();
        isUIActive = true;
        bool ctCard = AldeniaManager.instance.aldeniaSDK.IsCM();
        bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.MM;

        OnlineComplainBtnObj.SetActive(!ctCard);

        ObjLiBaoTeJia.gameObject.SetActive(hasOp);
        AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(2);

        lastTouchTime = Time.realtimeSinceStartup;

        checkRoleStatue();

        // FromMode is 0 after Awake, so the selection comes from DataController's saved id. Any
        // other value takes the selection from the stored UserId instead.
        bool useLastSave = GameDataManager.getVali(G_DataType.FromMode, false) == 0;
        mCurSelectRoleId = (ItemID) (useLastSave?DataController.instance.CurSelectRoleIdInUI :GameDataManager.getVali(G_DataType.UserId, false));
        SetCurrentSelectIndex(mCurSelectIndex);

        RefreshUserCurrency();

        ChangePoint();
        UIMusicManager.instance.PlayRoleEnter(mCurSelectRoleId, true);
        
        if (curController != null)
        {
            curController.autoPlayAnima();
        }
        ShowNormal();
        // Invoke by method name with delays of 0.2 and 0.1 seconds, so the package push opens
        // before the double gift box.
        Invoke("ShowDoubleGiftBox", 0.2f);
        Invoke("invoke_showPackage", 0.1f);
        m_objectMonth.SetActive(UIPackageMonth.isCardCU);
       ShowSnowButton();
        //ios
        if (DataController.IsIos)
        {
            IosFreeVideoManager.PlayVideo(3, 0, 0, null);
        }
        //Android
        else if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (GMGSDKAssist.isAdsOpen())
            {
                GMGSDKAssist.AndroidPlayVideo(3, 0, 0, null);
            }
        }
    }


    /// <summary>
    /// 点击CU的标记为其他渠道屏蔽
    /// </summary>
    private bool isCUMonthBtnShow()
    {
        // In the Windows editor the month-card button is always shown. Otherwise it needs isCUCard
        // from the payment SDK, and when isYunYingShang is true the channel must also be
        // GameChannel.CT.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return true;
        }

        //#623
        if (DataController.instance.isYunYingShang())
        {
            if (PaymentManager.instance.paymentSdk.isCUCard() && GameDataManager.getCurrentChannel() == GameChannel.CT)
            {
                return true;
            }
        }
        else
        {
            if (PaymentManager.instance.paymentSdk.isCUCard())
            {
                return true;
            }
        }
        

        return false;
    }

    /// <summary>
    /// Restarts the start button's Spine animation from its first frame each time the panel is
    /// enabled.
    /// </summary>
    private void ShowSnowButton()
    {
        spineBtnStart.gameObject.SetActive(true);
        spineBtnStart.Reset();
        spineBtnStart.Update();
    }

    /// <summary>
    /// Called by name through Invoke from OnEnable.
    /// </summary>
    private void invoke_showPackage()
    {
        PackagePushManage.Show(TypePos.角色选择界面);
    }


    private void ShowDoubleGiftBox()
    {
        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.选人界面);
    }

    public int GetWakeState()
    {
        return wakeState;
    }

    /// <summary>
    /// Called from OnEnable. It brings the camera forward, re-enables the button effects that the
    /// shop handlers hide and updates the gift button.
    /// </summary>
    private void checkRoleStatue()
    {
        RoleCamera.instance.front(4);
        for (int i = 0; i < mButtonsAreaInfo.effects.Count; ++i)
        {
            mButtonsAreaInfo.effects[i].SetActive(true);
        }
        checkGift();

    }

    private void checkGift()
    {
        rlButtonRoleFlag.SetActive(!RoleConfig.hasOwnedAllRole() || !PetManager.SharedPetManager().hasOwnedAllPet());
    }

    /// <summary>
    /// The normal page and the gift page are exclusive. ShowExtra also plays the gift voice and
    /// replays the tween.
    /// </summary>
    private void ShowNormal()
    {
        mExtraMsg.normalPage.SetActive(true);
        mExtraMsg.extraPage.SetActive(false);
    }

    private void ShowExtra()
    {
        UIMusicManager.instance.PlayRoleGift(true);
        mExtraMsg.normalPage.SetActive(false);
        mExtraMsg.extraPage.SetActive(true);
        m_tweenerPackage.ResetToBeginning();
        m_tweenerPackage.PlayForward();
        // Any exception while looking up the charge item or writing the note is swallowed, so the
        // gift page still opens, without the note.
        try
        {
            ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag("rolegift");
            if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0)
            {
                int payId = chargeItem.content[0].chargeId;
                chargeConfig config = PaymentManager.instance.getChargeItem(payId);
                if (config != null)
                {
                    if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                    {
                        DataController.instance.TryShowPaymentNote(mExtraMsg.labGiftPayAnnotate, 0, 1);
                    }
                    else
                    {
                        DataController.instance.TryShowPaymentNote(mExtraMsg.labGiftPayAnnotate, config.money, 1);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Checks ownership by item count in ItemManager. With RoleCount 0 the loop is skipped and it
    /// returns true.
    /// </summary>
    private bool hasOwnedAllRole()
    {
        for(int i = 0;i < RoleConfig.RoleCount; ++ i)
        {
            if (ItemManager.instance.GetItem(ItemID.ROLE1 + i).Count <= 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Places the guide finger. StartGame shows it on the start button only for a new player (no
    /// recorded game time, page entered at most once) who owns the selected hero, and hides it
    /// otherwise. Upgrade and Back show it with the shaded background on the upgrade or back button
    /// and open the matching guide text.
    /// </summary>
    private void checkFinger(NoteStep step)
    {
        switch (step)
        {
            case NoteStep.StartGame:
                {
                    if (DataController.instance.getValuei("game_time") <= 0 && DataController.instance.getEnterPageTime(RolePropertyPanel.Name) <= 1)
                    {
                        if (ItemManager.instance.GetItem(mCurSelectRoleId).Count > 0)
                        {
                            mButtonsAreaInfo.objFinger.transform.parent = mButtonsAreaInfo.btnStartGame.transform;
                            mButtonsAreaInfo.objFingerBg.SetActive(false);
                            mButtonsAreaInfo.objFinger.SetActive(true);
                            mButtonsAreaInfo.objFinger.transform.localPosition = new Vector3(165, -25, 0);
                            // This break leaves the switch and skips the hide below.
                            break;
                        }
                    }
                    mButtonsAreaInfo.objFingerBg.SetActive(false);
                    mButtonsAreaInfo.objFinger.SetActive(false);
                }
                break;
            case NoteStep.Upgrade:
                {
                    mButtonsAreaInfo.objFingerBg.SetActive(true);
                    mButtonsAreaInfo.objFinger.SetActive(true);
                    mButtonsAreaInfo.objFinger.transform.parent = mUpgradeInfo.btnUpgrade.transform;
                    mButtonsAreaInfo.objFinger.transform.localPosition = new Vector3(138, -32, 0);
                    mGuidItem.ShowUpgrade();
                }
                break;
            case NoteStep.Back:
                {
                    mButtonsAreaInfo.objFingerBg.SetActive(true);
                    mButtonsAreaInfo.objFinger.SetActive(true);
                    mButtonsAreaInfo.objFinger.transform.parent = mTopInfo.btnBack.transform;
                    mButtonsAreaInfo.objFinger.transform.localPosition = Vector3.zero;
                    mGuidItem.ShowBack();
                }
                break;
        }

    }

    /// <summary>
    /// Returns false and asks to download when the pet's game model is missing. The answer goes to
    /// OnConfirmPetModelResult, which downloads PetManager's active pet.
    /// </summary>
    private Boolean checkPetModel(int petId)
    {
        if (!PetModelManager.SharedPetModelManager().HasPetGameModel(petId))
        {
            NoticeUIParam param = new NoticeUIParam(NoticePanelType.DoubleButton, "当前携带的宠物还没有下载，是否下载该宠物?");
            // Shown 1500 above the current top panel's depth so the dialog sits over it.
            NoticeUI.Show(OnConfirmPetModelResult, param, "", "", UIManager.instance.GetTopPanelZ() + 1500);
            return false;
        }
        return true;
    }

    private void OnConfirmPetModelResult(bool result)
    {
        if (result)
        {
            PetDownloadUI.Show((ItemID)PetManager.SharedPetManager().m_ActivePetId, false);
        }
    }

    public void CloseNoticeUI()
    {
        UIManager.instance.HidePanel("NoticeUI");
    }

    /// <summary>
    /// Returns true when the selected hero's own pet has a count of zero or less, and false when it
    /// is owned.
    /// </summary>
    private Boolean isPrivPetUnLock()
    {
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurRoleShownConfig.roleId);
        Item item = ItemManager.instance.GetItem(rscText.petId);
        Boolean unLock = item.Count > 0;
        if (unLock)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Walks pet ids PET1 .. PET1 + total - 1 and returns false at the first unlocked pet; with no
    /// pets it returns true.
    /// </summary>
    private Boolean isAllPetLock()
    {
        int basicPetId = (int)ItemID.PET1;
        for (int i = basicPetId; i < basicPetId + PetManager.SharedPetManager().GetPetTotalCount(); i++)
        {
            if(PetManager.SharedPetManager().IsPetUnlock((ItemID)i))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Purchase callback. On success it calls the selected hero's pet through UIPetMain, which must
    /// exist at that point.
    /// </summary>
    void EnterGameDownloadPet(bool isBuy)
    {
        if (isBuy)
        {
            RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurRoleShownConfig.roleId);
            UIPetMain.instance.CallPet(rscText.petId);
        }
    }

    /// <summary>
    /// Central refresh for a page change. It records the page (ROLE5 becomes NORMAL once ROLE5 has
    /// a level), loads the hero's shown config and logo, redraws through RefreshRolePanelData and
    /// swaps the model through ShowRoleModel. It then adjusts per-page extras: the video and mech
    /// buttons, the wake animation or wing, and, on the normal page, the choice of discount button.
    /// </summary>
    private void SetCurrentSelectIndex(SELECT_INDEX index)
    {
        if (DataController.IsIos)
        {
            objIosVideoBtn.SetActive(true);
        }

        // The mech package button stays up only while UIPackageMech has no items.
        if (mechPackageButton != null)
        {
            mechPackageButton.SetActive(UIPackageMech.s_item.Count <= 0);
        }
        mCurSelectIndex = index;
        if (index == SELECT_INDEX.ROLE5)
        {
            if (ItemManager.instance.GetItem(ItemID.ROLE5).Level > 0)
            {
                mCurSelectIndex = SELECT_INDEX.NORMAL;
            }
        }
        mCurRoleShownConfig = RoleConfig.getRoleShownConfig((int)mCurSelectRoleId);
		// Ids below 105 take their logo from the old hero atlas, the rest from the new one.
		if ((int)mCurSelectRoleId < 105) mPlatFormInfo.spRoleLogo.atlas = SelectModePanel.instance.OldHeroAtlas;
		else mPlatFormInfo.spRoleLogo.atlas = SelectModePanel.instance.NewHeroAtlas;
        mPlatFormInfo.spRoleLogo.spriteName = mCurRoleShownConfig.logoNameAtDisable;

        RefreshRolePanelData();
        ShowRoleModel();

        if (index == SELECT_INDEX.UPGRADE)
        {
            if (DataController.IsIos)
            {
                if (objIosVideoBtn.activeSelf)
                {
                    objIosVideoBtn.SetActive(false);
                }
            }
            if (mechPackageButton.activeSelf)
            {
                mechPackageButton.SetActive(false);
            }
        }

        // Outside the wake page the wing shows for levels above 5; for example, level 6 shows it
        // and level 5 hides it.
        if (index == SELECT_INDEX.WAKE)
        {
            if (curController != null)
            {
                curController.PlayWakeUp();
            }
            if (DataController.IsIos)
            {
                if (objIosVideoBtn.activeSelf)
                {
                    objIosVideoBtn.SetActive(false);
                }
            }
        }
        else
        {
            Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
            if (curController != null)
            {
                curController.wingAnima.gameObject.SetActive(item.Level > 5);
            }
        }

        // The checks below test the index argument, so a ROLE5 request that was turned into NORMAL
        // above does not enter this block.
        if (index == SELECT_INDEX.NORMAL)
        {
            // Each of ROLE2 to ROLE5 enables the unlock discount only for its own ShowCheapPos
            // value: ROLE2 needs 2, ROLE3 needs 3, ROLE4 needs 4 and ROLE5 needs 5. The warrior
            // gift must also be buyable, the discount never shown before and nothing ever charged.
            // The first time, the lucky animation is shown; afterwards NeedShowCheapBtn is saved
            // so that LateUpdate displays the button. m_CheapBuy is set in both cases.
            m_CheapBuy = null;
            if (mCurSelectRoleId == ItemID.ROLE2)
            {
                if (ServerData.GetIntParam("ShowCheapPos", 0) == 2 && UIBigGiftsManager.instance.CanBuyWarriorGift() &&
                    PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0)
                {
                    if (PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0)
                        LuckyComeAni.Show();
                    else
                        PlayerUtils.Save("NeedShowCheapBtn", 1);
                    m_CheapBuy = CheapBuy_UnLock;
                }
            }
            else if (mCurSelectRoleId == ItemID.ROLE5)
            {
                if (ServerData.GetIntParam("ShowCheapPos", 0) == 5 && UIBigGiftsManager.instance.CanBuyWarriorGift() &&
                    PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0)
                {
                    if (PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0)
                        LuckyComeAni.Show();
                    else
                        PlayerUtils.Save("NeedShowCheapBtn", 1);
                    m_CheapBuy = CheapBuy_UnLock;
                }
            }
            else if (mCurSelectRoleId == ItemID.ROLE3)
            {
                if (ServerData.GetIntParam("ShowCheapPos", 0) == 3 && UIBigGiftsManager.instance.CanBuyWarriorGift() &&
                    PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0)
                {
                    if (PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0)
                        LuckyComeAni.Show();
                    else
                        PlayerUtils.Save("NeedShowCheapBtn", 1);
                    m_CheapBuy = CheapBuy_UnLock;
                }
            }
            else if (mCurSelectRoleId == ItemID.ROLE4)
            {
                if (ServerData.GetIntParam("ShowCheapPos", 0) == 4 && UIBigGiftsManager.instance.CanBuyWarriorGift() &&
                    PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 && PaymentManager.instance.getChargeCount() == 0)
                {
                    if (PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0)
                        LuckyComeAni.Show();
                    else
                        PlayerUtils.Save("NeedShowCheapBtn", 1);
                    m_CheapBuy = CheapBuy_UnLock;
                }
            }

            if (mechPackageButton != null && mechPackageButton.activeSelf)
            {
                mechPackageButton.SetActive(UIPackageMech.s_item.Count <= 0);
            }
        }


    }


    /// <summary>
    /// Back button. During a forced upgrade that has not happened yet, it only plays the sound.
    /// From the upgrade or wake sub-page, with canGoStart set, it returns to the normal page.
    /// Otherwise it shows the calling panel again, hides this one, runs onBackEvt once and clears
    /// the caller context.
    /// </summary>
    public void OnClose()
    {
        UIMusicManager.instance.PlayButton(true);
        if (isForceUpgrade && !isUpgrade) return;
        m_CheapBuy = null;
        bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.MM;

        if (canGoStart && mCurSelectIndex == SELECT_INDEX.UPGRADE)
        {
            PointCntrObj.gameObject.SetActive(true);
            SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
        }
        else if (canGoStart && mCurSelectIndex == SELECT_INDEX.WAKE)
        {
            PointCntrObj.gameObject.SetActive(true);
            SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
        }
        else
        {
            if (!string.IsNullOrEmpty(fromPanelName))
            {
                // The level panel is reopened at depth -200. The mode panel is not reopened while
                // ModelLevel_Gamelevel exists and is active.
                if (fromPanelName == "Game_LevelPanel")
                    UIManager.instance.ShowPanel(fromPanelName, -200);
                else
                {
                    if (fromPanelName == "SelectModePanel" && ModelLevel_Gamelevel.self != null && ModelLevel_Gamelevel.self.gameObject.activeSelf)
                    { }
                    else
                        UIManager.instance.ShowPanel(fromPanelName);                    
                }
            }
            // onBackEvt runs after the panel is hidden but before the resets below, so
            // fromPanelName and canGoStart still hold the caller's values while it runs.
            instance.isUIActive = false;
            UIManager.instance.HidePanel(Name);
            ClearSnowTag();
            if (null != onBackEvt)
            {
                onBackEvt();
            }
            canGoStart = true;
            fromPanelName = null;
            onBackEvt = null;

            forceUpgrade(false);
        }
    }



    /// <summary>
    /// The shop opens at depth 1000 with OnBackFromShop as its return callback, which re-enables
    /// what is hidden here.
    /// </summary>
    public void OnClickBuyCoin()
    {
        UIMusicManager.instance.PlayButton(true);
        for (int i = 0; i < mButtonsAreaInfo.effects.Count; ++i)
        {
            mButtonsAreaInfo.effects[i].SetActive(false);
        }
        ShopUI.Show(null, 1000, OnBackFromShop);
        if (mEffectInfo.rlBackEffect != null)
        {
            mEffectInfo.rlBackEffect.SetActive(false);
        }
    }

    public void OnClickBuyDiamond()
    {
        UIMusicManager.instance.PlayButton(true);
        for (int i = 0; i < mButtonsAreaInfo.effects.Count; ++i)
        {
            mButtonsAreaInfo.effects[i].SetActive(false);
        }
        ShopUI.Show(null, 1000, OnBackFromShop);
        if (mEffectInfo.rlBackEffect != null)
        {
            mEffectInfo.rlBackEffect.SetActive(false);
        }
    }

    private void OnBackFromShop()
    {
        if (mEffectInfo.rlBackEffect != null)
        {
            mEffectInfo.rlBackEffect.SetActive(true);
        }
        for (int i = 0; i < mButtonsAreaInfo.effects.Count; ++i)
        {
            mButtonsAreaInfo.effects[i].SetActive(true);
        }
    }

    /// <summary>
    /// Opens the hero pack or the pet pack at random among the sets that are not yet complete; if
    /// both sets are complete, it chooses between both. Random.Range(0, Count) with ints gives
    /// 0..Count-1, so with two entries each has an even chance.
    /// </summary>
    public void OnClickBuyRoleGift()
    {
        UIMusicManager.instance.PlayButton(true);
        for (int i = 0; i < mButtonsAreaInfo.effects.Count; ++i)
        {
            mButtonsAreaInfo.effects[i].SetActive(false);
        }
        List<CallBack_Void> vecCallback = new List<CallBack_Void>();
        if (!RoleConfig.hasOwnedAllRole())
        {
            vecCallback.Add(UIPackageRole.Show);
        }
        if (!PetManager.SharedPetManager().hasOwnedAllPet())
        {
            vecCallback.Add(UIPackagePet.Show);
        }
        if (vecCallback.Count > 0)
        {
            vecCallback[UnityEngine.Random.Range(0, vecCallback.Count)]();
        }
        else
        {
            vecCallback.Add(UIPackageRole.Show);
            vecCallback.Add(UIPackagePet.Show);
            vecCallback[UnityEngine.Random.Range(0, vecCallback.Count)]();
        }
        RoleCamera.instance.back(2);
        AldeniaManager.instance.logSender.SendTmpLog(-117, -1, -1, null);
    }

    /// <summary>
    /// Hands the screen to the pet page. isUIActive goes false first so pet refreshes are ignored
    /// meanwhile, and deactivating the panel triggers OnDisable. On return, the first callback sets
    /// isUIActive and calls RefreshActitvityPet, which reactivates this GameObject. The second
    /// callback shows the pet container when an active pet exists.
    /// </summary>
    public void OnClickShowPetPage()
    {
        UIMusicManager.instance.PlayButton(true);
        petUI.rlModelContainer.SetActive(false);
        isUIActive = false;
        bool isSuccess = UIPetMain.Show(EnterPetFrom.Manual, mCurRoleShownConfig.petId,(int) mCurSelectRoleId, 1500, true, 
            delegate{
                isUIActive = true;
                RefreshActitvityPet();
            },
            DoActionAfterReturnFromPetUI);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the pet model container only when asked to and a pet is active (id above 0).
    /// </summary>
    public void SetPetModelValid(bool state)
    {
        int nPetId = PetManager.SharedPetManager().m_ActivePetId;
        this.petUI.rlModelContainer.SetActive(state && nPetId > 0);
    }
    private void DoActionAfterReturnFromPetUI()
    {
        int nPetId = PetManager.SharedPetManager().m_ActivePetId;
        this.petUI.rlModelContainer.SetActive(nPetId > 0);
    }
    /// <summary>
    /// Hides this panel and opens the weapon panel, passing this panel's Name as the place to come
    /// back to.
    /// </summary>
    public void OnClickShowWeaponPage()
    {
        UIMusicManager.instance.PlayButton(true);
        instance.isUIActive = false;
        UIManager.instance.HidePanel(Name);
        ClearSnowTag();
        WeaponPropertyPanel.Show(EnterWeaponFrom.Normal, Name, null, false);
    }

    /// <summary>
    /// Steps back one hero. Going below ROLE1 wraps to the last hero once every hero is owned or
    /// the role gift is bought, and to the gift slot ROLE1 + RoleCount otherwise. With six heroes
    /// and neither condition true, pressing it on ROLE1 lands on ROLE1 + 6, which opens the gift
    /// page with the last dot lit.
    /// </summary>
    public void OnClickShowPreRole()
    {
        UIMusicManager.instance.PlayButton(true);
        mCurSelectRoleId -= 1;
        if ((int) mCurSelectRoleId < (int)ItemID.ROLE1)
        {
            if(hasOwnedAllRole() || RoleConfig.hasBoughtRoleGift())
            {
                mCurSelectRoleId = (ItemID.ROLE1 + RoleConfig.RoleCount - 1);
            }else
            {
                mCurSelectRoleId = (ItemID.ROLE1 + RoleConfig.RoleCount);
            }
        }

        if ((int)mCurSelectRoleId == (int)ItemID.ROLE1 + RoleConfig.RoleCount)
        {
            ShowExtra();
            UpdateRoleRoint(vecSpritePoint.Count - 1);
        }
        else
        {
            // A hero slot goes through the full refresh and is saved to DataController so OnEnable
            // can restore it.
            ShowNormal();
            SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
            DataController.instance.CurSelectRoleIdInUI = (int)mCurSelectRoleId;
            ChangePoint();
            UIMusicManager.instance.PlayRoleEnter(mCurSelectRoleId, true);
        }
    }

    /// <summary>
    /// Steps forward one hero. Past the last hero it wraps to ROLE1 when every hero is owned or the
    /// gift is bought, and otherwise stops once on the gift slot. One more step from the gift slot
    /// exceeds ROLE1 + RoleCount and wraps to ROLE1.
    /// </summary>
    public void OnClickShowNextRole()
    {
        UIMusicManager.instance.PlayButton(true);
        mCurSelectRoleId += 1;
        if ((int)mCurSelectRoleId > ((int)ItemID.ROLE1 + RoleConfig.RoleCount - 1) && (hasOwnedAllRole() || RoleConfig.hasBoughtRoleGift()))
        {
            mCurSelectRoleId = ItemID.ROLE1;
        }
        if ((int)mCurSelectRoleId > ((int)ItemID.ROLE1 + RoleConfig.RoleCount))
        {
            mCurSelectRoleId = ItemID.ROLE1;
        }

        if ((int)mCurSelectRoleId == (int)ItemID.ROLE1 + RoleConfig.RoleCount)
        {
            ShowExtra();
            UpdateRoleRoint(vecSpritePoint.Count - 1);
        }
        else
        {
            ShowNormal();
            SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
            DataController.instance.CurSelectRoleIdInUI = (int)mCurSelectRoleId;
            ChangePoint();
            UIMusicManager.instance.PlayRoleEnter(mCurSelectRoleId, true);
        }
    }

    /// <summary>
    /// Starts the non-forced unlock for the selected hero through dealUnlockRole.
    /// </summary>
    public void OnClickUnlockRole()
    {
        UIMusicManager.instance.PlayButton(true);
        if (ItemID.ROLE1 + RoleConfig.RoleCount - 1 == mCurSelectRoleId)
        {
            dealUnlockRole(false);
        }
        else
        {
            dealUnlockRole(false);
        }
    }

    /// <summary>
    /// Without internet an alert is shown. Otherwise the download dialog opens only when the hero's
    /// model is missing.
    /// </summary>
    public void OnClickDownLoadModel()
    {
        if (!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，模型下载失败！");
        }
        else if (!RoleModelManager.instance.HasRoleModel((int)mCurSelectRoleId))
        {
            RoleDownloadUI.Show(mCurSelectRoleId);
        }
    }

    /// <summary>
    /// Sets wakeState to 1 before the page change so RefreshWakeupInfo shows the super wake block.
    /// With ShowCheapPos 1, the wake discount button is offered for ROLE1 and ROLE3 under the same
    /// conditions as the unlock discount.
    /// </summary>
    public void OnClickShowSuperWakeUp()
    {
        PointCntrObj.gameObject.SetActive(false);
        UIMusicManager.instance.PlayButton(true);
        UIMusicManager.instance.PlayRolePage(true);

        wakeState = 1;
        SetCurrentSelectIndex(SELECT_INDEX.WAKE);

        if (ServerData.GetIntParam("ShowCheapPos", 0) == 1 && UIBigGiftsManager.instance.CanBuyWarriorGift() &&
                    PlayerUtils.GetInt("HadShownCheapBtn", 0) == 0 &&
                    (mCurSelectRoleId == ItemID.ROLE1 || mCurSelectRoleId == ItemID.ROLE3) && PaymentManager.instance.getChargeCount() == 0)
        {
            if (PlayerUtils.GetInt("HadShownLuckyComeAni", 0) == 0)
                LuckyComeAni.Show();
            else
                PlayerUtils.Save("NeedShowCheapBtn", 1);
            m_CheapBuy = CheapBuy_WakeUp;
        }
    }

    /// <summary>
    /// At level 5 the next step is waking, so the wake page opens with the regular block (wakeState
    /// 0). At any other level the upgrade page opens.
    /// </summary>
    public void OnClickShowUpgradePage()
    {
        UIMusicManager.instance.PlayButton(true);
        UIMusicManager.instance.PlayRolePage(true);
        if (ItemManager.instance.GetItem(mCurSelectRoleId).Level == 5)
        {
            wakeState = 0;
            SetCurrentSelectIndex(SELECT_INDEX.WAKE);
        }
        else
        {
            SetCurrentSelectIndex(SELECT_INDEX.UPGRADE);
        }
    }

    /// <summary>
    /// Summon check: every hero below the last one must have a level above 0, since the loop stops
    /// at ROLE1 + RoleCount - 2. If so, the selected hero is granted and raised one level directly.
    /// Otherwise a two-button dialog offers to pay the level-1 money price, and a confirm reaches
    /// dealCallRole(false) through OnConfirm.
    /// </summary>
    public void OnClickCallRole()
    {
        UIMusicManager.instance.PlayButton(true);
        bool flag = true;
        ItemID tempItemId;
        for (tempItemId = ItemID.ROLE1; tempItemId < ItemID.ROLE1 + RoleConfig.RoleCount - 1; ++tempItemId)
        {
            if (ItemManager.instance.GetItem(tempItemId).Level <= 0)
            {
                flag = false;
                break;
            }
        }

        if (flag)
        {
            ItemManager.instance.AddItem(mCurSelectRoleId, 1);
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 1);
        }
        else
        {
            RoleCamera.instance.back(2);
            UIManager.instance.ShowPanel("NoticeUI", 1000);
            Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
            RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo((int)mCurSelectRoleId, 1);
            PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
            // The wording switches between unlock and summon with NeedChangeSummonToUnLock, and
            // the verb also depends on the channel flag.
            if (DataController.instance.NeedChangeSummonToUnLock())
            {
                string msg = "你当前未集齐4元素精华，是否花费" + config.priceInMoney + " 元立即";
                if (DataController.instance.IsOppoChannel)
                {
                    msg += "购买";
                }else
                {
                    msg +="解锁";
                }
                NoticeUI.instance.SetMessage(msg + "?", "");
            }else
            {
                 NoticeUI.instance.SetMessage("你当前未集齐4元素精华，是否花费" + config.priceInMoney + " 元立即召唤?", "");
            }
            
            // REQ_CALL_ROLE routes a confirm to dealCallRole and a close to bringing the camera
            // forward.
            NoticeUI.instance.SetModel(NoticePanelType.DoubleButton, REQ_CALL_ROLE);
            NoticeUI.instance.setOnNoticeEvent(this);
        }
    }

    public void UpgradeRole()
    {
        UIMusicManager.instance.PlayButton(true);
        dealUpgradeRole(false);
    }

    /// <summary>
    /// Above level 5 the one-key action takes the hero to level 10; at 5 or below it is the one-key
    /// wake to level 6.
    /// </summary>
    public void OneKeyUpgrade()
    {
        UIMusicManager.instance.PlayButton(true);
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        if (item.Level > 5)
        {
            dealOneKeyUpgrade(false);
        }
        else
        {
            dealOneKeyWakeUp(false);
        }
    }

    /// <summary>
    /// wakeState 0 does a single upgrade (5 to 6) and 1 does the one-key wake; any other value does
    /// nothing.
    /// </summary>
    public void WakeUpRole()
    {
        if (wakeState == 0)
        {
            dealUpgradeRole(false);
        }
        else if (wakeState == 1)
        {
            dealOneKeyWakeUp(false);
        }
    }

    public void OneKeyWakeUp()
    {
        UIMusicManager.instance.PlayButton(true);
        dealOneKeyWakeUp(false);
    }

    private void RspStartGameToUnlockRole(bool result)
    {
        if (result)
        {
            dealUnlockRole(false);
        }
    }

    private void RspStartGameToDownLoadRoleModel(bool result)
    {
        if (result)
        {
            RoleDownloadUI.Show(mCurSelectRoleId);
        }
    }

    /// <summary>
    /// Enters the game only when CheckRoleModel confirms that the hero is both downloaded and
    /// owned.
    /// </summary>
    public void OnClickStartGame()
    {
        if (!CheckRoleModel())
            return;// 中途皮肤未加载完成不能进游戏
        dealRealIntoGame();
    }

    /// <summary>
    /// Plays the button sound and returns true only when the selected hero's model is downloaded
    /// and the hero is owned. With the model missing but the hero owned, it offers a download. When
    /// the hero is not owned, validate-UI mode alerts and switches back to ROLE1. Other modes offer
    /// a purchase priced by the first nonzero of coins, diamonds or money, and unlock on yes. Every
    /// other path returns false.
    /// </summary>
    private Boolean CheckRoleModel()
    {
        NoticeUIParam param;
        UIMusicManager.instance.PlayButton(true);
        // 玩家是否有此人物的模型，模型是否存在
        if (!RoleModelManager.instance.HasRoleModel((int)mCurSelectRoleId))
        {
            if (ItemManager.instance.GetItem(mCurSelectRoleId).Count > 0)
            {
                param = new NoticeUIParam(NoticePanelType.DoubleButton, "当前人物还未下载，是否立即下载?");
                NoticeUI.Show(RspStartGameToDownLoadRoleModel, param, "确定", "", 2000);
            }
            else
            {
                if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                {
                    UIManager.instance.showAlertTip("当前人物未购买");
                    // The same steps the arrow handlers run for a hero slot, applied to ROLE1.
                    mCurSelectRoleId = ItemID.ROLE1;
                    ShowNormal();
                    SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
                    DataController.instance.CurSelectRoleIdInUI = (int)mCurSelectRoleId;
                    ChangePoint();
                    UIMusicManager.instance.PlayRoleEnter(mCurSelectRoleId, true);
                }
                else
                {
                    // If all three prices are zero, the generic question is kept.
                    string msg = "当前人物未购买，现在去购买人物?";
                    RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(mCurSelectRoleId, 1);
                    PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
                    if (config.priceInCoin > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInCoin + "金币购买人物?";
                    }
                    else if (config.priceInDiamond > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInDiamond + "钻石购买人物?";
                    }
                    else if (config.priceInMoney > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInMoney + "元购买人物?";
                    }
                    param = new NoticeUIParam(NoticePanelType.DoubleButton, msg);
                    NoticeUI.Show(delegate(bool result)
                    {
                        if (result)
                        {
                            dealUnlockRole(false);
                        }
                    }
                    , param, "", "", 2000);
                }
                
            }
            return false;
        }
        else
        {
            // 玩家是否有此人物
            Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
            if (item.Count <= 0)
            {
                if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                {
                    UIManager.instance.showAlertTip("当前人物未购买");
                    mCurSelectRoleId = ItemID.ROLE1;
                    ShowNormal();
                    SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
                    DataController.instance.CurSelectRoleIdInUI = (int)mCurSelectRoleId;
                    ChangePoint();
                    UIMusicManager.instance.PlayRoleEnter(mCurSelectRoleId, true);
                    return false;
                }
                else
                {
                    RoleCamera.instance.back(2);
                    string msg = "当前人物未购买，现在去购买人物?";
                    RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(mCurSelectRoleId, 1);
                    PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
                    if (config.priceInCoin > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInCoin + "金币购买人物?";
                    }
                    else if (config.priceInDiamond > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInDiamond + "钻石购买人物?";
                    }
                    else if (config.priceInMoney > 0)
                    {
                        msg = "当前人物未购买，是否花费\n" + config.priceInMoney + "元购买人物?";
                    }
                    param = new NoticeUIParam(NoticePanelType.DoubleButton, msg);
                    NoticeUI.Show(delegate(bool result)
                    {
                        if (result)
                        {
                            dealUnlockRole(false);
                        }
                    }
                    , param, "", "", 2000);
                    return false;
                }
                
            }
        }
        return true;
    }

    /// <summary>
    /// Runs the same ownership and model check as starting a game, then swaps this panel for the
    /// PVP panel.
    /// </summary>
    public void OnClickEnterPVP()
    {
        if (!CheckRoleModel())
            return;// 中途皮肤未加载完成不能进游戏
        instance.isUIActive = false;
        UIManager.instance.HidePanel(Name);
        ClearSnowTag();
        PvpMainPanel.Show();
    }

    /// <summary>
    /// Request 460 is handled in OnPayResult, which grants every hero. GameLevel is parked at -20
    /// during the payment and restored by RspBuyAllRole.
    /// </summary>
    public void OnClickBuyAllRole()
    {
        if (hasOwnedAllRole())
        {
            UIManager.instance.showAlertTip("已经购买全部角色");
        }
        else
        {
            UIMusicManager.instance.PlayButton(true);
            tempGameLevel = GameDataManager.getVali(G_DataType.GameLevel, false);
            GameDataManager.setVal(G_DataType.GameLevel, -20);

            Debug.LogError("准备发送日志了");
            LogSender.SaveIntentPayInfo(PayReason.Buy, -2, -1, -1, PayPos.Pos_Role_Detail);
            PaymentManager.instance.StartPayByTag(460, "rolegift", 1, RspBuyAllRole);

        } 
    }

    /// <summary>
    /// Unlocks the selected hero. A coin or diamond price is tried first; if UseItem succeeds, the
    /// hero is granted, raised to its minimum level and downloaded if needed. Otherwise a money
    /// price starts a payment (the discount warrior gift or request 200), and its success re-enters
    /// with force true to grant. Without a money price, the player is sent to buy coins or
    /// diamonds, and the purchase callback retries this method.
    /// </summary>
    private void dealUnlockRole(bool force)
    {
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo((int)mCurSelectRoleId, 1);

        LogSender.SaveIntentPayInfo(PayReason.Buy, item.itemId, 1, 1, PayPos.Pos_Role_Detail);
        ItemID tempItemId = 0;
        int itemNum = 0;
        PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
        // When a config has both a coin or diamond price and a money price, a shortfall goes to
        // the money branch below rather than to a currency top-up.
        if (config.priceInCoin > 0)
        {
            tempItemId = ItemID.COIN;
            itemNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            tempItemId = ItemID.DIAMOND;
            itemNum = config.priceInDiamond;
        }
        if (tempItemId != 0)
        {
            if (ItemManager.instance.UseItem(tempItemId, itemNum))
            {
                bool isCoin = tempItemId == ItemID.COIN;
                SDKManager.instance.sdkInstance.buy("解锁人物", 1, isCoin ? "1" : "2", itemNum);

                ItemManager.instance.AddItem(item.itemId, 1);
                RoleShownConfig rscText = RoleConfig.getRoleShownConfig(item.itemId);
                ItemManager.instance.UpgradeItemTo(item.itemId, rscText.minLevel);
                if (!RoleModelManager.instance.HasRoleModel(item.itemId))
                {
                    RoleDownloadUI.Show((ItemID)(item.itemId));
                }
                return;
            }
        }
        int payId = 200;
        if (config.priceInMoney > 0)
        {
            if (force)
            {
                ItemManager.instance.AddItem(item.itemId, 1);
                RoleShownConfig rscText = RoleConfig.getRoleShownConfig(item.itemId);
                ItemManager.instance.UpgradeItemTo(item.itemId, rscText.minLevel);
                if (!RoleModelManager.instance.HasRoleModel(item.itemId))
                {
                    RoleDownloadUI.Show((ItemID)(item.itemId));
                }
            }
            else
            {
                // The discount applies only while NeedShowCheapBtn is 1 and the unlock discount
                // button is the chosen one; its success goes to OnPayCheapUnLockResult.
                if (PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1 && m_CheapBuy != null &&
                    m_CheapBuy == CheapBuy_UnLock)
                {
                    // PayPos is derived from the hero id: for id 103 it is 100 + (103 - 101) =
                    // 102.
                    LogSender.SaveIntentPayInfo(PayReason.Buy, item.itemId, 1, 1, 
                        (PayPos)(100 + ((int)mCurSelectRoleId - 101)));

                    PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapUnLockResult);
                }
                else
                    PaymentManager.instance.StartUpgrade(payId, 1, item.itemId, RspUnlockRole);
            }
            
        }
        else if (config.priceInCoin > 0)
        {
            UIManager.instance.showAlertTip("金币不足");
            // Buys 30000 coins; RspUnlockLackCoinOrDiamond retries the unlock after a successful
            // purchase.
            PaymentManager.instance.StartBuyItem(payId, (int)ItemID.COIN, 30000, RspUnlockLackCoinOrDiamond);
        }
        else if (config.priceInDiamond > 0)
        {
            UIManager.instance.showAlertTip("钻石不足");
            // A configured priceInLess wins. Otherwise the pack is 70 diamonds when the shortfall
            // is 70 or less, and 180 when it is larger. For a price of 150 with 100 owned, the
            // shortfall is 50, which gives 70.
            int count = -1;
            if(config.priceInLess > 0)
            {
                count = config.priceInLess;
            }
            else
            {
                int need = config.priceInDiamond - ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
                if (need <= 70)
                {
                    count = 70;
                }
                else
                {
                    count = 180;
                }
            }
            PaymentManager.instance.StartBuyItem(payId, (int)ItemID.DIAMOND, count, RspUnlockLackCoinOrDiamond);
        }
        
    }

    private void RspUnlockLackCoinOrDiamond(Boolean ret, int param1, int param2)
    {
        if (ret)
        {
            dealUnlockRole(false);
        }
    }

    private void RspUnlockRole(Boolean ret, int param1, int param2)
    {
        if (ret)
        {
            dealUnlockRole(true);
        }
    }

    /// <summary>
    /// With force true (request 300 succeeded) the hero is granted directly. Otherwise the same
    /// check as OnClickCallRole runs, and a failure falls back to dealUnlockRole(false). Unlike
    /// OnClickCallRole, a grant here raises the hero to its configured minimum level.
    /// </summary>
    private void dealCallRole(bool force)
    {
        bool hasAllRole = force;
        if (!hasAllRole)
        {
            hasAllRole = true;
            ItemID tempItemId;
            for (tempItemId = ItemID.ROLE1; tempItemId < ItemID.ROLE1 + RoleConfig.RoleCount - 1; ++tempItemId)
            {
                if (ItemManager.instance.GetItem(tempItemId).Level <= 0)
                {
                    hasAllRole = false;
                    break;
                }
            }
        }
        if (hasAllRole)
        {
            ItemManager.instance.AddItem(mCurSelectRoleId, 1);
            RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);

            ItemManager.instance.UpgradeItemTo(mCurSelectRoleId, rscText.minLevel);
        }else
        {
            dealUnlockRole(false);
        }
    }

    /// <summary>
    /// Raises the selected hero to level 10 in one step with UpgradeItem by 10 - Level, so level 7
    /// gains 3. Coins or diamonds are tried first. A money price starts request 260, whose success
    /// in OnPayResult re-enters with force true and applies the upgrade. A shortfall without a
    /// money price opens a 10000-coin or 70-diamond purchase with no retry callback.
    /// </summary>
    private void dealOneKeyUpgrade(bool force)
    {
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
        PayConfigItem config = PayManager.getConfig(rscText.oneKeyPayConfigId);
        LogSender.SaveIntentPayInfo(PayReason.Upgrade, item.itemId, 5, 10, PayPos.Pos_Role_Detail);
        ItemID tempItemId = 0;
        int itemNum = 0;
        if (config.priceInCoin > 0)
        {
            tempItemId = ItemID.COIN;
            itemNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            tempItemId = ItemID.DIAMOND;
            itemNum = config.priceInDiamond;
        }
        if (tempItemId != 0)
        {
            if (ItemManager.instance.UseItem(tempItemId, itemNum))
            {
                ItemManager.instance.UpgradeItem(mCurSelectRoleId, 10 - item.Level);
                if (tempItemId == ItemID.COIN)
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "1", itemNum);
                else
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "2", itemNum);
                return;
            }
        }
        int payId = 260;
        if (config.priceInMoney <= 0)
        {
            if (tempItemId == ItemID.COIN)
            {
                UIManager.instance.showAlertTip("金币不足");
                PaymentManager.instance.StartBuyItem(payId, ItemID.COIN, 10000);
                return;
            }
            else if (tempItemId == ItemID.DIAMOND)
            {
                UIManager.instance.showAlertTip("钻石不足");
                PaymentManager.instance.StartBuyItem(payId, ItemID.DIAMOND, 70);
                return;
            }

        }
        if (!force)
        {
            PaymentManager.instance.StartOneUpgrade(260, item.itemId);
        }
        else
        {
            //游戏时间打点，快速升级
            DataController.instance.SaveUpgradeItemId(DealReason.QuickUpgrade, item.itemId);
            UnityEngine.Debug.LogError("QuickUpgrade " + item.itemId);
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 10 - item.Level);
        }
    }

    /// <summary>
    /// Raises the selected hero one level. During a pending forced upgrade this is free and moves
    /// the guide finger to Back. A config with no price at all also upgrades for free, and coins or
    /// diamonds are spent when the player has enough. Otherwise a money price starts requests 250
    /// to 253, which OnPayResult sends back with force true to apply the level.
    /// </summary>
    private void dealUpgradeRole(bool force)
    {
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level + 1);
        LogSender.SaveIntentPayInfo(PayReason.Upgrade, item.itemId, item.Level + 1, 3, PayPos.Pos_Role_Detail);
        if (isForceUpgrade && !isUpgrade)
        {
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 1);
            checkFinger(NoteStep.Back);
            return;
        }
        ItemID tempItemId = 0;
        int itemNum = 0;
        PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
        if (config.priceInCoin > 0)
        {
            tempItemId = ItemID.COIN;
            itemNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            tempItemId = ItemID.DIAMOND;
            itemNum = config.priceInDiamond;
        }else if(config.priceInMoney <= 0)
        {
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 1);
            return;
        }
        if (tempItemId != 0)
        {
            if (ItemManager.instance.UseItem(tempItemId, itemNum))
            {
                if (tempItemId == ItemID.COIN)
                    SDKManager.instance.sdkInstance.buy("升级人物", 1, "1", itemNum);
                else
                    SDKManager.instance.sdkInstance.buy("升级人物", 1, "2", itemNum);

                ItemManager.instance.UpgradeItem(mCurSelectRoleId, 1);
                return;
            }
        }
        // Request code by current level: 1 gives 250 (to level 2), 2 gives 251, 3 gives 252 and 4
        // gives 253 (to level 5). Other levels keep 250 with newLevel 1.
        int payId = 250;
        int newLevel = 1;
        if (item.Level == 1)
        {
            payId = 250;
            newLevel = 2;
        }
        if (item.Level == 2)
        {
            payId = 251;
            newLevel = 3;
        }
        if (item.Level == 3)
        {
            payId = 252;
            newLevel = 4;
        }
        if (item.Level == 4)
        {
            payId = 253;
            newLevel = 5;
        }
        if (config.priceInMoney <= 0)
        {
            if (tempItemId == ItemID.COIN)
            {
                UIManager.instance.showAlertTip("金币不足");
                PaymentManager.instance.StartBuyItem(payId, ItemID.COIN, 10000);
                return;
            }
            else if (tempItemId == ItemID.DIAMOND)
            {
                UIManager.instance.showAlertTip("钻石不足");
                
                PaymentManager.instance.StartBuyItem(payId, ItemID.DIAMOND, 70);
                return;
            }
            
        }

        if (!force)
        {
            PaymentManager.instance.StartUpgrade(payId, newLevel, item.itemId);
        }
        else
        {
            // Only paid upgrades to level 4 or 5 are recorded for game-time tracking.
            if ((newLevel == 4 || newLevel == 5) && config.priceInMoney > 0)
            {
                //游戏时间打点，付费升级
                DataController.instance.SaveUpgradeItemId(DealReason.Upgrade, item.itemId,newLevel);
                UnityEngine.Debug.LogError("tolv :" + newLevel);
            }
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 1);
        }
        
    }

    /// <summary>
    /// Sets the upgrade note. At level 2 and below it says free or plain upgrade, depending on
    /// whether the next level has a money price. Levels 3 and 4 name the target level, and higher
    /// levels leave the note unchanged.
    /// </summary>
    public void levelLableControl(){
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level + 1);
        PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
        int currentLevel = item.Level;
        if (currentLevel <= 5)
        {
            if (currentLevel <= 2)
            {
                if(config.priceInMoney <=0){
                    mUpgradeInfo.labNote.text ="免费升级";
                }
                else{
                    mUpgradeInfo.labNote.text ="升级";
                }
            }
            else
            {
                if (currentLevel == 3){
                    mUpgradeInfo.labNote.text = "人物升到4级";
                }
                else if (currentLevel == 4) {
                    mUpgradeInfo.labNote.text = "人物升到5级";
                }
            }
        }
    }

    /// <summary>
    /// One-key wake to level 6, using UpgradeItem by 6 - Level, so level 5 gains 1. With force,
    /// which comes from request 261 or the discount callback, it first restores the page: from the
    /// wake page it returns to normal with the wake animation, and at level 5 and below it only
    /// plays the animation. It then resets wakeState and RoleWakeUI to page 6. Payment mirrors
    /// dealOneKeyUpgrade, using request 261 or the discount warrior gift.
    /// </summary>
    private void dealOneKeyWakeUp(bool force)
    {
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
        PayConfigItem config = PayManager.getConfig(rscText.wakeUpPayConfigId);
        LogSender.SaveIntentPayInfo(PayReason.Upgrade, item.itemId, 5, 20, PayPos.Pos_Role_Detail);
        if (force)
        {
            if (mCurSelectIndex == SELECT_INDEX.WAKE)
            {
                SetCurrentSelectIndex(SELECT_INDEX.NORMAL);
                if (curController != null)
                {
                    PointCntrObj.gameObject.SetActive(true);
                    curController.PlayWakeUp();
                }
            }
            else if (item.Level <= 5)
            {
                if (curController != null)
                {
                    curController.PlayWakeUp();
                }
            }
            wakeState = 0;
            if (RoleWakeUI.instance != null)
            {
                RoleWakeUI.instance.RefreshPage(6);
            }
        }
        ItemID tempItemId = 0;
        int itemNum = 0;
        if (config.priceInCoin > 0)
        {
            tempItemId = ItemID.COIN;
            itemNum = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            tempItemId = ItemID.DIAMOND;
            itemNum = config.priceInDiamond;
        }
        if (tempItemId != 0)
        {
            if (ItemManager.instance.UseItem(tempItemId, itemNum))
            {
                ItemManager.instance.UpgradeItem(mCurSelectRoleId, 6 - item.Level);
                if (tempItemId == ItemID.COIN)
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "1", itemNum);
                else
                    SDKManager.instance.sdkInstance.buy("一键解锁人物", 1, "2", itemNum);
                return;
            }
        }
        int payId = 261;

        // 提示金币和钻石不足
        if (config.priceInMoney <= 0)
        {
            if (tempItemId == ItemID.COIN)
            {
                UIManager.instance.showAlertTip("金币不足");
                // A shortfall buys priceInLess of the missing currency, with no retry callback.
                PaymentManager.instance.StartBuyItem(payId, ItemID.COIN, config.priceInLess);
                return;
            }
            else if (tempItemId == ItemID.DIAMOND)
            {
                UIManager.instance.showAlertTip("钻石不足");
                PaymentManager.instance.StartBuyItem(payId, ItemID.DIAMOND, config.priceInLess);
                return;
            }
        }

        if (!force)
        {
            // The discount is used only while NeedShowCheapBtn is 1 and the wake discount button
            // is the chosen one; ROLE1 and ROLE3 get their own PayPos for the intent log.
            if (PlayerUtils.GetInt("NeedShowCheapBtn", 0) == 1 && m_CheapBuy != null &&
                    m_CheapBuy == CheapBuy_WakeUp)
            {
                if (mCurSelectRoleId == ItemID.ROLE1)
                {
                    LogSender.SaveIntentPayInfo(PayReason.Upgrade, item.itemId, 6, 20, PayPos.Pos_Role_6Di);
                }
                else if (mCurSelectRoleId == ItemID.ROLE3)
                {
                    LogSender.SaveIntentPayInfo(PayReason.Upgrade, item.itemId, 6, 20, PayPos.Pos_Role_6Di3);
                }
                PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapOneKeyWakeUpResult);
            }
            else
                PaymentManager.instance.StartPayByTag(payId, "wakeRole", 1);
        }
        else
        {
            //游戏时间打点，快速升级
            DataController.instance.SaveUpgradeItemId(DealReason.QuickEnchant, item.itemId);
            UnityEngine.Debug.LogError("QuickEnchant " + item.itemId);
            ItemManager.instance.UpgradeItem(mCurSelectRoleId, 6 - item.Level);
        }
    }

    /// <summary>
    /// Leaves for the game with the selected hero. It flags the transition, hides this panel and
    /// prepares user data for the hero. In Adventure mode it then opens the level map; otherwise it
    /// sets GameLevel to -1 and starts loading.
    /// </summary>
    private void dealRealIntoGame()
    {
        DataController.instance.isGoGame = 1;
        instance.isUIActive = false;
        UIManager.instance.HidePanel(Name);
        ClearSnowTag();
        DataController.instance.InitUserData((int)mCurSelectRoleId);
        if (DataController.instance.CurSelectGameMode == GameMode.Adventure)
        {
            ModelLevel_Gamelevel.Show(false, true);
            if (ModelLevel_Gamelevel.self != null) 
                ModelLevel_Gamelevel.self.RegisterInf(new ModelLevelBigGiftInfImpl());
        }
        else
        {
            GameDataManager.setVal(G_DataType.GameLevel, -1);
            LoadingInGame.Show(1);
        }
    }

    /// <summary>
    /// On success it marks the warrior gift bought and clears NeedShowCheapBtn, so LateUpdate
    /// restores the regular buttons, then finishes the wake through the forced path.
    /// </summary>
    private void OnPayCheapOneKeyWakeUpResult(Boolean result, int param2, int param3)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            PlayerUtils.Save("NeedShowCheapBtn", 0);
            dealOneKeyWakeUp(true);
        }
    }
    /// <summary>
    /// Same as the wake discount callback, but finishing through dealUnlockRole(true).
    /// </summary>
    private void OnPayCheapUnLockResult(Boolean result, int param2, int param3)
    {
        if (result)
        {
            UIBigGiftsManager.instance.MarkBuyWarriorGift();
            PlayerUtils.Save("NeedShowCheapBtn", 0);
            dealUnlockRole(true);
        }
    }

    public void RspBuyAllRole(bool param1, int param2, int param3)
    {
        GameDataManager.setVal(G_DataType.GameLevel, tempGameLevel);
    }

    public void OnClickRoleFlag1()
    {
        UIMusicManager.instance.PlayButton(true);
        OnClickRoleFlag(ItemID.ROLE1);
    }

    public void OnClickRoleFlag2()
    {
        UIMusicManager.instance.PlayButton(true);
        OnClickRoleFlag(ItemID.ROLE2);
    }

    public void OnClickRoleFlag3()
    {
        UIMusicManager.instance.PlayButton(true);
        OnClickRoleFlag(ItemID.ROLE3);
    }

    public void OnClickRoleFlag4()
    {
        UIMusicManager.instance.PlayButton(true);
        OnClickRoleFlag(ItemID.ROLE4);
    }

    /// <summary>
    /// Shows a single-button dialog naming the element this hero provides and how to obtain it.
    /// REQ_ROLE_FLAG makes both confirm and close bring the camera forward again.
    /// </summary>
    public void OnClickRoleFlag(ItemID roleId)
    {
        //ST96 选择不同人物的语音*************************
        UIMusicManager.instance.PlayRoleEnter(roleId, true);
        //ST96 选择不同人物的语音*************************
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(roleId);
        RoleCamera.instance.back(2);
        UIManager.instance.ShowPanel("NoticeUI", 1000);
        string desc = "";
        if (DataController.instance.IsOppoChannel)
        {
            desc = "" + rscText.shortDesc + " 元素精华\n\n购买相应人物可获得";
        }else
        {
            desc = "" + rscText.shortDesc + " 元素精华\n\n解锁相应人物可获得";
        }
        NoticeUI.instance.SetMessage(desc, "");
        NoticeUI.instance.SetModel(NoticePanelType.SingleButon, REQ_ROLE_FLAG);
        NoticeUI.instance.setOnNoticeEvent(this);
    }

    /// <summary>
    /// Moves the camera back and opens RoleWakeUI at depth 1500 for the selected hero.
    /// </summary>
    public void OnClickWakeIcon()
    {
        UIMusicManager.instance.PlayButton(true);
        RoleCamera.instance.back(2);
        UIManager.instance.ShowPanel("RoleWakeUI", 1500);
        RoleWakeUI.instance.Initalization(mCurSelectRoleId);
    }

    /// <summary>
    /// Destroys every cached hero model and empties the cache; null entries and already destroyed
    /// objects are skipped.
    /// </summary>
    public void DestroyPanel()
    {
        Dictionary<ItemID, RoleModelInfo>.KeyCollection keys = roleModels.Keys;
        foreach (ItemID key in keys)
        {
            RoleModelInfo info = roleModels[key];
            if (info != null && info.obj!=null)
            {
                Destroy(info.obj);
            }
        }
        roleModels.Clear();
    }

    /// <summary>
    /// Shows or hides one section. With an animation and no force, showing plays the intro only
    /// when the section is in or entering its outro, and hiding plays the outro only when it is in
    /// or entering its intro, so repeated calls do not restart animations. With force, or with no
    /// animation, the object is toggled directly, and the animation is reset only when the active
    /// state actually changes.
    /// </summary>
    public void setObjectVisiable(ObjectId id, bool isVisiable, bool force = false)
    {
        ObjectMap om = objMaps[id];
        if(isVisiable)
        {
            if (om.anima != null && !force)
            {
                if(om.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_END || om.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_START)
                    om.anima.startIntro(false);
            }
            else
            {
                if (!om.obj.activeSelf)
                {
                    om.obj.SetActive(true);
                    if (om.anima != null)
                    {
                        om.anima.reset();
                    }
                }
            }
        }else
        {
            if (om.anima != null && !force)
            {
                if (om.anima.mStatus == LTAnimation.AnimaStatus.INTRO_END || om.anima.mStatus == LTAnimation.AnimaStatus.INTRO_START)
                    om.anima.startOutro();
            }
            else
            {
                if (om.obj.activeSelf)
                {
                    om.obj.SetActive(false);
                    if (om.anima != null)
                    {
                        om.anima.reset();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Registered for ItemUpgradeEvent, and the count-change branch lets it accept that event type
    /// too. Every call sets isUpgrade, ending a pending forced upgrade. For the selected hero it
    /// alerts which of attack, defense and life rose since the previous level, plays the upgrade
    /// voice, moves between pages, refreshes the page and spawns the upgrade effect.
    /// </summary>
    public void OnItemEvent(object sender, GameEvent evt)
    {
        ItemID itemId = 0;
        Type eventType = evt.GetType();
        if (eventType == typeof(ItemUpgradeEvent))
        {
            ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
            itemId = e.itemId;
        }
        else if (eventType == typeof(ItemCountChangeEvent))
        {
            ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
            itemId = e.itemId;
        }
        isUpgrade = true;
        if (itemId == mCurSelectRoleId)
        {
            Item item = ItemManager.instance.GetItem(itemId);
            RoleLevelProperty lastLevelInfo = RoleConfig.getRoleLevelInfo(mCurSelectRoleId, item.Level - 1);
            RoleLevelProperty cLevelInfo = RoleConfig.getRoleLevelInfo(mCurSelectRoleId, item.Level);
            string tishi = "";
            // Level 1 has no previous level to compare with, so no tip is shown for it.
            if (item.Level > 1 && lastLevelInfo != null)
            {
                if (cLevelInfo != null)
                {
                    if (cLevelInfo.attackLevel > lastLevelInfo.attackLevel)
                        tishi += "攻击提升\n";
                    if (cLevelInfo.defenseLevel > lastLevelInfo.defenseLevel)
                        tishi += "防御提升\n";
                    if (cLevelInfo.lifeLevel > lastLevelInfo.lifeLevel)
                        tishi += "生命提升\n";

                }
            }
            if (!String.IsNullOrEmpty(tishi))
            {
                UIManager.instance.showAlertTip(tishi);
            }

            UIMusicManager.instance.PlayRoleUpgrade(item.itemId,true);
            // A level-up on the wake page lands on the upgrade page with the wake animation, and
            // reaching level 5 elsewhere moves to the wake page with the regular block. For
            // example, waking from 5 to 6 on the wake page refreshes the upgrade page with the
            // awakened stat labels.
            if (mCurSelectIndex == SELECT_INDEX.WAKE)
            {
                mCurSelectIndex = SELECT_INDEX.UPGRADE;
                if (curController != null)
                {
                    curController.PlayWakeUp();
                }
            }
            else if (item.Level == 5)
            {
                wakeState = 0;
                mCurSelectIndex = SELECT_INDEX.WAKE;
            }
            if (RoleWakeUI.instance != null)
            {
                RoleWakeUI.instance.RefreshPage(item.Level + 1);
            }
            RefreshRolePanelData();
            if (mEffectInfo.upgradeEffect != null)
            {
                // Setting transform.parent keeps the world placement and rewrites the local
                // values, so the prefab's local scale and position are saved first and restored
                // after parenting.
                GameObject effectObj = Instantiate(mEffectInfo.upgradeEffect) as GameObject;
                Vector3 tempScale = effectObj.transform.localScale;
                Vector3 tempPos = effectObj.transform.localPosition;
                effectObj.transform.parent = mEffectInfo.mEffectContainer.transform;
                effectObj.transform.localScale = tempScale;
                effectObj.transform.localPosition = tempPos;
                NGUITools.SetLayer(effectObj, LayerMask.NameToLayer("Role"));
                effectObj.SetActive(true);

            }
            checkGift();
            forceUpgrade(false);
        }
    }


    private void RefreshUserCurrency()
    {
        mTopInfo.labCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
        mTopInfo.labDiamon.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
    }

    /// <summary>
    /// Builds the normal page for the selected hero. Stats come from the current level, or from the
    /// minimum level when the level is 0. Buttons follow the level. Below 5 and unowned, the unlock
    /// button shows with its price; below 5 and owned, the level-up block shows 5 - Level remaining
    /// to wake. From 5 to 9 the upgrade button shows, labelled wake at 5 and otherwise with 10 -
    /// Level remaining, so level 7 shows 3. At 10 or more it shows as maxed.
    /// </summary>
    private void RefreshRoleProperty()
    {
        setObjectVisiable(ObjectId.BUTTONS, true);
        setObjectVisiable(ObjectId.INFO, true);
        setObjectVisiable(ObjectId.LEFT, true);
        setObjectVisiable(ObjectId.RIGHT, true);
        setObjectVisiable(ObjectId.UPGRADE, false);
        setObjectVisiable(ObjectId.Center, false, true);
        setObjectVisiable(ObjectId.PlatForm, true, true);

		setObjectVisiable(ObjectId.Arrow, true, true);
        setObjectVisiable(ObjectId.Wake, false);
        
        if(null != mExtraMsg.labGiftPayAnnotate)
        {
            mExtraMsg.labGiftPayAnnotate.gameObject.SetActive(false);
        }

        if (null != mButtonsAreaInfo.labUnlockPayAnnotate)
        {
            mButtonsAreaInfo.labUnlockPayAnnotate.gameObject.SetActive(false);
        }

        if (mPlatFormInfo.anima != null 
            && (mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_END || mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_START) )
        {
            mPlatFormInfo.anima.startIntro(false);
        }
        wakeUpIcon.SetActive(false);
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level);
        bool hasOp = GameDataManager.getCurrentChannel() == GameChannel.MM;
        RoleShownConfig RscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
        mCenterInfo.rlPetFlag.SetActive(ItemManager.instance.GetItem(RscText.petId).Count <= 0);
        mRoleInfo.labDesc.text = item.description;
        mRoleInfo.labName.text = item.name;
        mRoleInfo.spFloag.spriteName = RscText.m_Flag;
        if (null != levelInfo)
        {
            RoleLevelProperty rlp = null;
            
            if(levelInfo.level == 0)
            {
                rlp = RoleConfig.getRoleLevelInfo(item.itemId, RscText.minLevel);
            }else
            {
                rlp = levelInfo;
            }
            FillLevelInfo(mRoleInfo.property, rlp);
        }

        levelInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level);
        if (item.Level < 5)
        {
            if (item.Count <= 0)
            {
                Boolean needIcon = false;
                mButtonsAreaInfo.btnCallRole.SetActive(false);
                mButtonsAreaInfo.btnUpgrade.SetActive(false);
                mButtonsAreaInfo.btnUnlock.SetActive(true);
                mButtonsAreaInfo.levelup.SetActive(false);



                // The first nonzero of the coin and diamond prices decides the icon. With neither,
                // the price and icon are hidden and the label is centred.
                PayConfigItem config = PayManager.getConfig(levelInfo.payConfigId);
                if (config.priceInCoin > 0)
                {
                    mButtonsAreaInfo.labPrice.gameObject.SetActive(true);
                    mButtonsAreaInfo.labUnlockNote.transform.localPosition = new Vector3(84, 3, 0);
                    mButtonsAreaInfo.spCurrencyLogo.gameObject.SetActive(true);
                    mButtonsAreaInfo.spCurrencyLogo.spriteName = "coin";
                    mButtonsAreaInfo.labPrice.text = "" + config.priceInCoin;
                    mButtonsAreaInfo.labUnlockNote.text = AldeniaManager.instance.aldeniaSDK.UseValidateUI() ? "购 买" : "解 锁";
                    needIcon = true;
                }
                else if (config.priceInDiamond > 0)
                {
                    mButtonsAreaInfo.labPrice.gameObject.SetActive(true);
                    mButtonsAreaInfo.labUnlockNote.transform.localPosition = new Vector3(84, 3, 0);
                    mButtonsAreaInfo.spCurrencyLogo.gameObject.SetActive(true);
                    mButtonsAreaInfo.spCurrencyLogo.spriteName = "demon";
                    mButtonsAreaInfo.labPrice.text = "" + config.priceInDiamond;
                    mButtonsAreaInfo.labUnlockNote.text = AldeniaManager.instance.aldeniaSDK.UseValidateUI() ? "购 买" : "解 锁";
                    needIcon = true;
                }
                else
                {
                    mButtonsAreaInfo.labPrice.gameObject.SetActive(false);
                    mButtonsAreaInfo.labUnlockNote.transform.localPosition = new Vector3(0, 0, 0);
                    mButtonsAreaInfo.spCurrencyLogo.gameObject.SetActive(false);
                    mButtonsAreaInfo.labPrice.text = "";
                    mButtonsAreaInfo.labUnlockNote.text = (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || DataController.instance.IsOppoChannel) ? "购 买" : "解 锁";
                }
                // A money price is shown as an alternative beside a currency price. When there is
                // no currency price, it becomes the only price and is shown with its payment note.
                if (config.priceInMoney > 0)
                {
                    if (needIcon)
                    {
                        mButtonsAreaInfo.labPriceInMoney.gameObject.SetActive(true);
                        mButtonsAreaInfo.labPriceInMoney.text = "或 " + config.priceInMoney + "元";
                    }
                    else
                    {
                        mButtonsAreaInfo.labPriceInMoney.gameObject.SetActive(false);
                        mButtonsAreaInfo.labPrice.gameObject.SetActive(false);
                        mButtonsAreaInfo.labUnlockNote.transform.localPosition = new Vector3(0, 0, 0);
                        if (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || DataController.instance.IsOppoChannel)
                        {
                            DataController.instance.TryShowPaymentNote(mButtonsAreaInfo.labUnlockPayAnnotate, 0, 1);
                            mButtonsAreaInfo.labUnlockNote.text = config.priceInMoney + "元 购买";
                        }
                        else
                        {
                            DataController.instance.TryShowPaymentNote(mButtonsAreaInfo.labUnlockPayAnnotate, config.priceInMoney, 1);
                            mButtonsAreaInfo.labUnlockNote.text = "解锁";
                        }
                    }
                    mRoleInfo.labName.text = "解锁" + item.name;
                }
                else
                {
                    mButtonsAreaInfo.labPriceInMoney.gameObject.SetActive(false);
                }
                mButtonsAreaInfo.rlNums.SetActive(false);
            }else
            {
                mButtonsAreaInfo.btnCallRole.SetActive(false);
                mButtonsAreaInfo.btnUpgrade.SetActive(false);
                mButtonsAreaInfo.btnUnlock.SetActive(false);
                mButtonsAreaInfo.levelup.SetActive(true);
                mButtonsAreaInfo.wakeLabel.text = "" + (5 - item.Level);
            }
        }else if (item.Level < 10)
        {
            if (item.Level == 5)
            {
                mButtonsAreaInfo.labUpgrade.text = "觉   醒";
                mButtonsAreaInfo.rlNums.SetActive(false);
            }
            else
            {
                mButtonsAreaInfo.labUpgrade.text = "升  级";
                mButtonsAreaInfo.rlNums.SetActive(true);
                mButtonsAreaInfo.labNums.text = "" + (10 - item.Level);
            }
            mButtonsAreaInfo.btnCallRole.SetActive(false);
            mButtonsAreaInfo.btnUpgrade.SetActive(true);
            mButtonsAreaInfo.btnUnlock.SetActive(false);
            mButtonsAreaInfo.levelup.SetActive(false);

        }else
        {
            mButtonsAreaInfo.btnCallRole.SetActive(false);
            mButtonsAreaInfo.btnUpgrade.SetActive(true);
            mButtonsAreaInfo.rlNums.SetActive(false);
            mButtonsAreaInfo.labUpgrade.text = "已 满 级";
            mButtonsAreaInfo.btnUnlock.SetActive(false);
            mButtonsAreaInfo.levelup.SetActive(false);
        }
        if (null != levelInfo)
        {
            wingValue = levelInfo.skillRate;
        }
        else
        {
            wingValue = 0;
        }
    }

    /// <summary>
    /// Page for the ROLE5 index. An owned hero with a level shows the side panels and the upgrade
    /// button, with 5 - Level left while below 5. Otherwise the centre flags and the call button
    /// appear, labelled unlock, buy or summon. Each flag is lit once its hero has a level.
    /// </summary>
    private void RefreshRole5Property()
    {
        
        setObjectVisiable(ObjectId.BUTTONS, true, true);
        setObjectVisiable(ObjectId.INFO, false);
        setObjectVisiable(ObjectId.UPGRADE, false, true);
        setObjectVisiable(ObjectId.PlatForm, true, true);

		setObjectVisiable(ObjectId.Arrow, true, true);
        setObjectVisiable(ObjectId.Wake, false);

        
        if (mPlatFormInfo.anima != null
            && (mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_END || mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.OUTRO_START))
        {
            mPlatFormInfo.anima.startIntro(false);
        }

        wakeUpIcon.SetActive(false);
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);        
        if (item.Count > 0 && item.Level > 0)
        {
            setObjectVisiable(ObjectId.LEFT, true, true);
            setObjectVisiable(ObjectId.RIGHT, true, true);
            setObjectVisiable(ObjectId.Center, false, true);
            mButtonsAreaInfo.btnCallRole.SetActive(false);
            mButtonsAreaInfo.btnUpgrade.SetActive(true);
            mButtonsAreaInfo.btnUnlock.SetActive(false);

            if (item.Level >= 5)
            {
                mButtonsAreaInfo.rlNums.SetActive(false);
            }
            else
            {
                mButtonsAreaInfo.rlNums.SetActive(true);
                mButtonsAreaInfo.labNums.text = (5 - item.Level).ToString();
            }
        }
        else
        {
            setObjectVisiable(ObjectId.LEFT, false, true);
            setObjectVisiable(ObjectId.RIGHT, false, true);
            setObjectVisiable(ObjectId.Center, true, true);           
            mButtonsAreaInfo.btnCallRole.SetActive(true);
            mButtonsAreaInfo.btnUpgrade.SetActive(false);
            mButtonsAreaInfo.btnUnlock.SetActive(false);
            
            if (DataController.instance.NeedChangeSummonToUnLock())
            {
                mButtonsAreaInfo.labCall.text = (AldeniaManager.instance.aldeniaSDK.UseValidateUI() || DataController.instance.IsOppoChannel) ? "一键购买" : "一键解锁";
            }else
            {
                mButtonsAreaInfo.labCall.text = "一键召唤";
            }
        }

        // One flag per entry built by FitRoleFlags, matched to heroes ROLE1 + i.
        int nSum = mCenterInfo.RoleFlags.Count;
        for (int i = 0; i < nSum; ++i)
        {
            RoleShownConfig tempText = RoleConfig.getRoleShownConfig(ItemID.ROLE1 + i);
            ItemFlag ef = mCenterInfo.RoleFlags[i];
            ef.labDesc.text = tempText.shortDesc;
            ef.spLogo.spriteName = ItemManager.instance.GetItem(tempText.roleId).Level > 0 ? tempText.logoName : tempText.logoNameAtDisable;
        }

        Item item1 = ItemManager.instance.GetItem(mCurSelectRoleId);
        mRoleInfo.labDesc.text = item1.description;
        mRoleInfo.labName.text = item1.name;
    }

    /// <summary>
    /// Builds the upgrade page. The before and after columns use life, attack and defense bars up
    /// to level 5 and the wake bars above it. When a next level exists and no forced upgrade is
    /// pending, prices and the one-key button come from configs. During a pending forced upgrade
    /// the upgrade is offered free with quick upgrade disabled. With no next level both buttons are
    /// disabled and the label says max level.
    /// </summary>
    private void RefreshUpgradeInfo()
    {
        setObjectVisiable(ObjectId.BUTTONS,false);
        setObjectVisiable(ObjectId.INFO, false);
        setObjectVisiable(ObjectId.LEFT, false);
        setObjectVisiable(ObjectId.RIGHT, false);
        setObjectVisiable(ObjectId.UPGRADE, true);
        setObjectVisiable(ObjectId.Center, false, true);
        setObjectVisiable(ObjectId.PlatForm, true, true);

        setObjectVisiable(ObjectId.Arrow, false, true);
        setObjectVisiable(ObjectId.Wake, false);
        
        if (mPlatFormInfo.anima != null
            && (mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.INTRO_END || mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.INTRO_START))
        {
            mPlatFormInfo.anima.startOutro();
        }

        wakeUpIcon.SetActive(true);
        Item item = ItemManager.instance.GetItem(mCurSelectRoleId);
        RoleLevelProperty levelInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level);
        if (item.Level <= 5)
        {
            mUpgradeInfo.propertyBefore.upgradeLabel.liftLabel.text = "生命:";
            mUpgradeInfo.propertyBefore.upgradeLabel.attackLabel.text = "攻击:";
            mUpgradeInfo.propertyBefore.upgradeLabel.defenseLabel.text = "防御:";

            mUpgradeInfo.propertyAfter.upgradeLabel.liftLabel.text = "生命:";
            mUpgradeInfo.propertyAfter.upgradeLabel.attackLabel.text = "攻击:";
            mUpgradeInfo.propertyAfter.upgradeLabel.defenseLabel.text = "防御:";
        }else
        {
            mUpgradeInfo.propertyBefore.upgradeLabel.liftLabel.text = "觉醒:";
            mUpgradeInfo.propertyBefore.upgradeLabel.attackLabel.text = "威力:";
            mUpgradeInfo.propertyBefore.upgradeLabel.defenseLabel.text = "加成:";

            mUpgradeInfo.propertyAfter.upgradeLabel.liftLabel.text = "觉醒:";
            mUpgradeInfo.propertyAfter.upgradeLabel.attackLabel.text = "威力:";
            mUpgradeInfo.propertyAfter.upgradeLabel.defenseLabel.text = "加成:";
        }
        if (null != levelInfo)
        {
            if (item.Level <= 5)
            {
                FillLevelInfo(mUpgradeInfo.propertyBefore, levelInfo);
            }else
            {
                FillWakeLevelInfo(mUpgradeInfo.propertyBefore, levelInfo);
            }
        }

        if(null != mUpgradeInfo.labUpgradePayAnnotate)
        {
            mUpgradeInfo.labUpgradePayAnnotate.gameObject.SetActive(false);
        }

        if (null != mUpgradeInfo.labQuickUpgradePayAnnotate)
        {
            mUpgradeInfo.labQuickUpgradePayAnnotate.gameObject.SetActive(false);
        }

        RoleLevelProperty levelNewInfo = RoleConfig.getRoleLevelInfo(item.itemId, item.Level + 1);

        // The test reduces to isUpgrade or not isForceUpgrade, so it fails only during a pending
        // forced upgrade or at max level.
        if (null!= levelNewInfo && ((isForceUpgrade && isUpgrade) || !isForceUpgrade))
        {
            mUpgradeInfo.labNote.gameObject.SetActive(true);

            mUpgradeInfo.btnUpgrade.isEnabled = true;
            mUpgradeInfo.btnQuickUpgrade.isEnabled = true;

            mUpgradeInfo.labPriceNormal.transform.localPosition = vecTmp;

            RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);

            PayConfigItem config;
            // Up to level 5 the one-key button offers the super wake, and above it the one-key max
            // level; each label takes the price from its own config.
            if (item.Level <= 5)
            {
                config = PayManager.getConfig(rscText.wakeUpPayConfigId);
                if (DataController.IsIos)
                {
                    if (config.priceInCoin > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInCoin + "金币超级觉醒";
                    }
                    else if (config.priceInDiamond > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInDiamond + "钻石超级觉醒";
                    }
                    else if (config.priceInMoney > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元超级觉醒";
                    }
                    else
                    {
                        Debug.LogError("there is wrong !");
                    }
                }else
                {
                    if (config != null && config.priceInMoney > 0)
                    {
                        if (DataController.instance.IsOppoChannel)
                        {
                            mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元购买\n超级觉醒";
                        }
                        else
                        {
                            if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                            {
                                mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元购买\n超级觉醒";
                            }
                            else
                            {
                                mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元\n超级觉醒";
                            }
                        }
                    }
                }
            }else
            {
                config = PayManager.getConfig(rscText.oneKeyPayConfigId);
                if (DataController.IsIos)
                {
                    if (config.priceInCoin > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInCoin + "金币一键满级";
                    }
                    else if (config.priceInDiamond > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInDiamond + "钻石一键满级";
                    }
                    else if (config.priceInMoney > 0)
                    {
                        mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元一键满级";
                    }
                    else
                    {
                        Debug.LogError("there is wrong !");
                    }
                }else
                {
                    if (config != null && config.priceInMoney > 0)
                    {
                        if (DataController.instance.IsOppoChannel)
                        {
                            mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元购买\n一键满级";
                        }
                        else
                        {
                            if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                            {
                                mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元购买\n人物一键满级";
                            }
                            else
                            {
                                mUpgradeInfo.onekeyLabel.text = config.priceInMoney + "元\n一键满级";
                            }
                        }
                    }
                }
            }

            

            // Price of the next level: coins or diamonds show an icon, a money price shows a money
            // amount and names the target for levels 3 and 4, and a config with no price shows the
            // free layout.
            PayConfigItem item2 = PayManager.getConfig(levelNewInfo.payConfigId);
            if (item2.priceInCoin > 0)
            {
                mUpgradeInfo.spPriceCurrencyNormal.gameObject.SetActive(true);
                mUpgradeInfo.spPriceCurrencyNormal.spriteName = "coin";
                mUpgradeInfo.labPriceNormal.text = item2.priceInCoin.ToString();
                mUpgradeInfo.labNote.text ="升级";
            }
            else if (item2.priceInDiamond > 0)
            {
                mUpgradeInfo.spPriceCurrencyNormal.gameObject.SetActive(true);
                mUpgradeInfo.spPriceCurrencyNormal.spriteName = "demon";
                mUpgradeInfo.labPriceNormal.text = item2.priceInDiamond.ToString();
                mUpgradeInfo.labNote.text ="升级";
            }
            else if (item2.priceInMoney > 0)
            {
                DataController.instance.TryShowPaymentNote(mUpgradeInfo.labUpgradePayAnnotate, 0, 1);
                mUpgradeInfo.spPriceCurrencyNormal.gameObject.SetActive(false);
                mUpgradeInfo.labPriceNormal.text = item2.priceInMoney + "元";

                if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                {
                    mUpgradeInfo.labPriceNormal.text += "购买";
                }
                if (item.Level == 3){
                    mUpgradeInfo.labNote.text = "人物升到4级";
                }
                if (item.Level == 4){
                    mUpgradeInfo.labNote.text = "人物升到5级";
                }
            }
            else
            {
                if ((isForceUpgrade && !isUpgrade) || !isForceUpgrade)
                {
                    mUpgradeInfo.btnUpgrade.isEnabled = true;
                    mUpgradeInfo.labPriceNormal.text = "免费升级";
                }else
                {
                    mUpgradeInfo.btnUpgrade.isEnabled = false;
                    mUpgradeInfo.btnQuickUpgrade.isEnabled = false;
                    mUpgradeInfo.labPriceNormal.text = "已满级"; 
                }
                mUpgradeInfo.labPriceNormal.transform.localPosition = new Vector3(0, 0, 0);
                mUpgradeInfo.labNote.gameObject.SetActive(false);
                mUpgradeInfo.spPriceCurrencyNormal.gameObject.SetActive(false);
            }
        }
        else
        {
            if (null != levelNewInfo)
            {
                mUpgradeInfo.btnUpgrade.isEnabled = true;
                mUpgradeInfo.btnQuickUpgrade.isEnabled = false;
                mUpgradeInfo.labPriceNormal.text = "免费升级";
            }
            else
            {
                mUpgradeInfo.btnUpgrade.isEnabled = false;
                mUpgradeInfo.btnQuickUpgrade.isEnabled = false;
                mUpgradeInfo.labPriceNormal.text = "已满级";
            }
            
            mUpgradeInfo.labPriceNormal.transform.localPosition = new Vector3(0, 0, 0);
            mUpgradeInfo.labNote.gameObject.SetActive(false);
            mUpgradeInfo.spPriceCurrencyNormal.gameObject.SetActive(false);
        }

        // At max level there is no next level, so the after column repeats the current one.
        if(null == levelNewInfo)
            levelNewInfo = levelInfo;

        if (item.Level <= 5)
        {
            FillLevelInfo(mUpgradeInfo.propertyAfter, levelNewInfo);
        }
        else
        {
            FillWakeLevelInfo(mUpgradeInfo.propertyAfter, levelNewInfo);            
        }
	    wingValue = levelInfo.skillRate;
    }

    /// <summary>
    /// Builds the wake page. wakeState 0 shows the regular block with the wing-up price: coins and
    /// diamonds with an icon, money as text with a payment note. wakeState 1 shows the super wake
    /// block with the wake price note. The skill, power and score texts come from the hero's shown
    /// config.
    /// </summary>
    private void RefreshWakeupInfo()
    {
        setObjectVisiable(ObjectId.BUTTONS, false);
        setObjectVisiable(ObjectId.INFO, false);
        setObjectVisiable(ObjectId.LEFT, false);
        setObjectVisiable(ObjectId.RIGHT, false);
        setObjectVisiable(ObjectId.UPGRADE, false);
        setObjectVisiable(ObjectId.Center, false, true);
        setObjectVisiable(ObjectId.PlatForm, true, true);

        setObjectVisiable(ObjectId.Arrow, false, true);
        setObjectVisiable(ObjectId.Wake, true);
        
        if (mPlatFormInfo.anima != null
            && (mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.INTRO_END || mPlatFormInfo.anima.mStatus == LTAnimation.AnimaStatus.INTRO_START))
        {
            mPlatFormInfo.anima.startOutro();
        }

        wakeUpIcon.SetActive(true);
        if (wakeState == 0)
        {
            mWakeup.wakeup.SetActive(true);
            mWakeup.superWakeup.SetActive(false);
            RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);

            PayConfigItem payConfig = PayManager.getConfig(rscText.wingUpPayConfigId);

            if (payConfig.priceInCoin > 0)
            {
                mWakeup.icon.gameObject.SetActive(true);
                mWakeup.icon.spriteName = "coin";
                mWakeup.price.text = payConfig.priceInCoin.ToString();
            }
            else if (payConfig.priceInDiamond > 0)
            {
                mWakeup.icon.gameObject.SetActive(true);
                mWakeup.icon.spriteName = "demon";
                mWakeup.price.text = payConfig.priceInDiamond.ToString();
                mWakeup.labSuperWakeupPayAnnotate.gameObject.SetActive(false);
            }
            else if (payConfig.priceInMoney > 0)
            {
                mWakeup.icon.gameObject.SetActive(false);
                mWakeup.price.text = payConfig.priceInMoney + " 元";
                if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
                {
                    DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, 0, 1);
                }
                else
                {
                    DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, payConfig.priceInMoney, 1);
                }
                if (DataController.instance.IsOppoChannel)
                {
                    mWakeup.labSuperWakeupPayAnnotate.text += "购买";
                }
            }
        }else if (wakeState == 1)
        {
            RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
            PayConfigItem payConfig = PayManager.getConfig(rscText.wakeUpPayConfigId);
            if (AldeniaManager.instance.aldeniaSDK.UseValidateUI())
            {
                DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, 0, 1);
            }
            else
            {
                DataController.instance.TryShowPaymentNote(mWakeup.labSuperWakeupPayAnnotate, payConfig.priceInMoney, 1);
            }
            if (DataController.instance.IsOppoChannel)
            {
                mWakeup.labSuperWakeupPayAnnotate.text += "购买";
            }
            mWakeup.wakeup.SetActive(false);
            mWakeup.superWakeup.SetActive(true);
        }
        
        int focusIndex = (int)mCurSelectRoleId - (int)ItemID.ROLE1;

        RoleShownConfig tempText1 = RoleConfig.getRoleShownConfig(mCurSelectRoleId);
        mWakeup.skillName.text = "觉醒技能:";
        mWakeup.skillText.text = tempText1.wakeupDesc;
        mWakeup.powerName.text = "觉醒威力:";
        mWakeup.powerText.text = tempText1.wakeupPower;
        mWakeup.additionName.text = "分数加成:";
        mWakeup.additionText.text = tempText1.wakeupScore;
    }

    /// <summary>
    /// Lights the dot for the selected hero (its offset from ROLE1), re-evaluates the start-game
    /// guide finger and shows the hero's progress message.
    /// </summary>
    private void ChangePoint()
    {
        int nFocus = (int)mCurSelectRoleId - (int)ItemID.ROLE1;
        UpdateRoleRoint(nFocus);
        checkFinger(NoteStep.StartGame);

        mUpgradeInfo.labRate.text = rateMsgs[(int)mCurSelectRoleId];
    }
   
    /// <summary>
    /// Per-frame input. On the upgrade page a page sound plays every playSoundTimeDelay seconds of
    /// real time. Elsewhere lastTouchTime keeps moving, so the first sound comes that many seconds
    /// after entering the upgrade page. Navigation is ignored unless canGoStart is set, a hero page
    /// is showing and this panel is the top panel.
    /// </summary>
    void Update()
    {
        if (mCurSelectIndex == SELECT_INDEX.UPGRADE)
        {
            if (Time.realtimeSinceStartup - lastTouchTime >= playSoundTimeDelay)
            {
                lastTouchTime = Time.realtimeSinceStartup;
                UIMusicManager.instance.PlayRolePage(true);
            }
        }else
        {
            lastTouchTime = Time.realtimeSinceStartup;
        }

        if (!canGoStart || mCurSelectIndex == SELECT_INDEX.UPGRADE || mCurSelectIndex == SELECT_INDEX.WAKE)
        {
            return;
        }

        // When another panel is on top, any swipe in progress is dropped, and a new one cannot
        // start until all fingers lift.
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            mouse = Vector2.zero;
            active = false;
        }
        else
        { 
            if(Input.GetKeyDown(KeyCode.A))
            {
                OnClickShowPreRole(); 
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                OnClickShowNextRole(); 
            }

            int count = Input.touchCount;
            if(count > 0)
            {
                lastTouchTime = Time.realtimeSinceStartup;
            }
            // Lifting all fingers resets the start point and re-arms swiping.
            if (count == 0)
            {
                mouse = Vector2.zero;
                active = true;
            }
            else if (count == 1 && active)
            {
                // The first frame with one finger stores the start point, and later frames compare
                // the current point with it. For a start of (100, 300) and a current point of (70,
                // 305), the direction is about (-0.99, 0.16) and its dot with up is 0.16, inside
                // ±0.6. The 30-pixel leftward move exceeds 20, so the next hero is shown.
                Touch t = Input.GetTouch(0);
                if (mouse != Vector2.zero)
                {
                    Vector2 up = t.position;
                    float cos = Vector2.Dot(mouseUp, (up - mouse).normalized);
                    if (cos > -angleValue && cos < angleValue)
                    {
                        if (mouse.x - up.x >= length)
                        {
                            OnClickShowNextRole();
                            active = false;
                            return;
                        }
                        else if (up.x - mouse.x >= length)
                        {
                            OnClickShowPreRole();
                            active = false;
                        }
                    }
                }else
                {
                    mouse = t.position;
                }
            }
        }
    }
    

    /// <summary>
    /// Puts the selected hero on the platform. It hides the previous model, then reuses the cached
    /// one. It loads a new one when none is cached, or when the cached one is a default and the
    /// real model is now available. A prefab goes to mPosModel and a default object to mPosDefault,
    /// both on layer UI2. For a default, a Spine animation plays when one loads, and the hero's
    /// head icon shows otherwise. Finally it refreshes the pet, binds the controller and records
    /// the shown object.
    /// </summary>
    public void ShowRoleModel()
    {
        BtnDownLoadRoleModel.gameObject.SetActive(!RoleModelManager.instance.HasRoleModel((int)mCurSelectRoleId));
        RoleModelInfo roleInfo = null;

        // 先隐藏之前的模型
        if (preShownModel != null)
        {
            preShownModel.SetActive(false);
        }
        if (roleModels.ContainsKey(mCurSelectRoleId))
        {
            roleInfo = roleModels[mCurSelectRoleId];
        }
        HeroSpineWhenNoModel.gameObject.SetActive(false);
        HeroIconWhenNoModel.gameObject.SetActive(false);
        // 如果未加载模型或者 默认模型且已有实际模型，都需要重新加载
        if (roleInfo == null || (roleInfo.isDefault && RoleModelManager.instance.HasRoleModel((int)mCurSelectRoleId)))
        {
            // 销毁前一个
            if (roleInfo != null)
            {
                // The stale default is destroyed, and its entry is overwritten below with the new
                // model.
                GameObject.Destroy(roleInfo.obj);
                roleModels[mCurSelectRoleId] = null;
            }
            
            // 初始化
            UIPosInfo relayPos = null;
            GameObject objectModel = null;
            // 获取相应的模型
            RoleModelItem rsmgbase = RoleModelManager.instance.loadRoleModel((int)mCurSelectRoleId, false);
            if (rsmgbase.isPrefab)
            {
                objectModel = rsmgbase.prefab;
                relayPos = mPlatFormInfo.mPosModel;
            }
            else
            {
                objectModel = rsmgbase.defaultObj.gameObject;
                relayPos = mPlatFormInfo.mPosDefault;
            }
            Vector3 vecTempScale = objectModel.transform.localScale;
            Vector3 vecTempPos = objectModel.transform.localPosition;
            Vector3 vecTempEuler = objectModel.transform.localEulerAngles;
            objectModel.transform.parent = mPlatFormInfo.rlRoleContainer.transform;
            NGUITools.SetLayer(objectModel, LayerMask.NameToLayer("UI2"));
            // Placement comes from the platform's UIPosInfo: position, uniform scale from size,
            // and rotation.
            objectModel.transform.localPosition = relayPos.position;
            objectModel.transform.localScale = relayPos.size * Vector3.one;
            objectModel.transform.localEulerAngles = relayPos.rotate;
            objectModel.SetActive(true);
            roleInfo = new RoleModelInfo();
            roleInfo.obj = objectModel;
            roleInfo.isDefault = !rsmgbase.isPrefab;
            roleInfo.controller = objectModel.GetComponent<UIRoleController>();
            roleModels[mCurSelectRoleId] = roleInfo;
            if (roleInfo.isDefault)
            {
                bool bPlaySpineAnim = PetSpineAnimationManager.instance.LoadRoleSpineAnimAsset(HeroSpineWhenNoModel, (int)mCurSelectRoleId - (int)ItemID.ROLE1);
                if (bPlaySpineAnim)
                {
                    ResetAnim();
                    HeroSpineWhenNoModel.gameObject.SetActive(true);
                }
                else
                {
                    HeroIconWhenNoModel.atlas = SelectModePanel.instance.NewHeroAtlas;
                    // The sprite name is built from the numeric hero id, for example "hero_head_"
                    // + 103.
                    HeroIconWhenNoModel.spriteName = "hero_head_" + ((int)mCurSelectRoleId).ToString();

                    HeroIconWhenNoModel.gameObject.SetActive(true);
                }

            }
        }
        else
        {   // 加载过则直接显示
            if (roleInfo.isDefault)
            {
                bool bPlaySpineAnim = PetSpineAnimationManager.instance.LoadRoleSpineAnimAsset(HeroSpineWhenNoModel, (int)mCurSelectRoleId - (int)ItemID.ROLE1);
                if (bPlaySpineAnim)
                {
                    ResetAnim();
                    HeroSpineWhenNoModel.gameObject.SetActive(true);
                }
                else
                {
                    HeroIconWhenNoModel.atlas = SelectModePanel.instance.NewHeroAtlas;
                    HeroIconWhenNoModel.spriteName = "hero_head_" + ((int)mCurSelectRoleId).ToString();
                    HeroIconWhenNoModel.gameObject.SetActive(true);
                }
            }
            else
            {
                roleInfo = roleModels[mCurSelectRoleId];
                roleInfo.obj.SetActive(true);
            }
            
        }

        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurRoleShownConfig.roleId);
        Item item = ItemManager.instance.GetItem(mCurRoleShownConfig.petId);

        Item item1 = ItemManager.instance.GetItem(rscText.petId);

        RefreshActitvityPet();

        curController = roleInfo.controller;
        if (curController != null)
        {
            curController.bindRoleId((int)mCurSelectRoleId);
        }
        preShownModel = roleInfo.obj;
    }

    /// <summary>
    /// Plays "zhaohuan" for the length of the skeleton's second animation, then hands back to the
    /// idle step. Both steps run by name through Invoke and cancel their own pending call first.
    /// </summary>
    void PlayRoleSkeAnim_Daiji2()
    {
        CancelInvoke("PlayRoleSkeAnim_Daiji2");
        HeroSpineWhenNoModel.AnimationName = "zhaohuan";
        Invoke("PlayRoleSkeAnim_Daiji", HeroSpineWhenNoModel.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[1].Duration);
    }

    /// <summary>
    /// Plays "daiji" for six times the length of the skeleton's first animation before switching,
    /// so a 1.5-second first animation gives 9 seconds. The timing requires the skeleton to list
    /// these animations in that order.
    /// </summary>
    void PlayRoleSkeAnim_Daiji()
    {
        CancelInvoke("PlayRoleSkeAnim_Daiji");
        HeroSpineWhenNoModel.AnimationName = "daiji";
        Invoke("PlayRoleSkeAnim_Daiji2", HeroSpineWhenNoModel.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[0].Duration * 6);
    }
    /// <summary>
    /// Cancels both pending switches so only one cycle runs, reloads the hero's skeleton, then
    /// starts with the "zhaohuan" step.
    /// </summary>
    void ResetAnim()
    {
        CancelInvoke("PlayRoleSkeAnim_Daiji2");
        CancelInvoke("PlayRoleSkeAnim_Daiji");
        PetSpineAnimationManager.instance.LoadRoleSpineAnimAsset(HeroSpineWhenNoModel, (int)mCurSelectRoleId - (int)ItemID.ROLE1);
        HeroSpineWhenNoModel.gameObject.SetActive(true);
        HeroSpineWhenNoModel.loop = true;
        PlayRoleSkeAnim_Daiji2();
    }
    /// <summary>
    /// Ignored while isUIActive is false. Otherwise it reactivates the panel object and hides the
    /// pet container, then shows it again through RefreshModels only when an active pet id above 0
    /// is set.
    /// </summary>
    public void RefreshActitvityPet()
    {
        if (!isUIActive) return;
        gameObject.SetActive(isUIActive);
        petUI.rlModelContainer.SetActive(false);
        int nPetId = PetManager.SharedPetManager().m_ActivePetId;
        if (nPetId > 0)
        {
            {
                petUI.rlModelContainer.SetActive(true);
                RefreshModels((ItemID)nPetId);
            }
        }
        else
        {
            petUI.rlModelContainer.SetActive(false);
        }
       
    }

    /// <summary>
    /// True when the selected hero or its own pet is unlocked.
    /// </summary>
    private Boolean checkShowPetInRolePanel()
    {
        return isRoleUnLock() || isPetUnLock();
    }

    private Boolean isPetUnLock()
    {
        RoleShownConfig rscText = RoleConfig.getRoleShownConfig(mCurRoleShownConfig.roleId);
		return PetManager.SharedPetManager().IsPetUnlock((ItemID)rscText.petId);
    }

    private Boolean isRoleUnLock()
    {
        Item item = ItemManager.instance.GetItem(mCurRoleShownConfig.roleId);
        return item.Count > 0;
    }

    /// <summary>
    /// Shows the active pet, doing nothing while the panel is inactive or the pet has no model. A
    /// cached default is swapped for the prefab once one is available, and new pets are cached.
    /// Prefabs enable the rotation animation and defaults stop it. If the model is the same as last
    /// time, it is rebound and replays its selection animation after two seconds. A different model
    /// is attached to the container and bound, the previous one is cancelled and hidden, and the
    /// replay is scheduled if the panel is active.
    /// </summary>
    private void RefreshModels(ItemID petId)
    {
        if (!instance.isUIActive) return; 

        // 缓存对象管理器
        m_PetMgr = PetManager.SharedPetManager();
        mPet = m_PetMgr.getPet(petId);
        GameObject relayObj = null;
        PetShownModel rsg = null;
        if (!m_PetMdoelMgr.HasPetModel(petId))
        {
            return;
        }

        // 有相应的对象信息
        if (petModels.ContainsKey(petId))
        {
            rsg = petModels[petId];
            // 防止默认模型进来
            // 根据 缓存的模型信息 和 模型管理器的模型信息对比，若模型管理器已经保存了新的模型信息，则更新现有模型
            if (!rsg.isPrefab)
            {
                if (m_PetMdoelMgr.HasPetModel(petId))
                {
                    PetShownModel tempShownModel = m_PetMdoelMgr.getPetShownModel(petId);
                    if (tempShownModel.isPrefab)
                    {
                        petModels[petId] = tempShownModel;
                        rsg.defaultObj.transform.parent = null;
                        Destroy(rsg.defaultObj.gameObject);
                        rsg = tempShownModel;
                    }
                }
            }
        }// 如果还没添加过，则直接添加到petGameModels对象缓存里
        else
        {
            rsg = m_PetMdoelMgr.getPetShownModel(petId);
            petModels.Add(petId, rsg);
        }

        if (rsg.isPrefab)
        {
            if (petUI.rotateAnima != null)
            {
                petUI.rlModelContainer.transform.localEulerAngles = Vector3.zero;
                petUI.rotateAnima.enabled = true;
            }
            relayObj = rsg.petModel.gameObject;
        }
        else
        {
            if (petUI.rotateAnima != null)
            {
                petUI.rotateAnima.enabled = false;
                petUI.rlModelContainer.transform.localEulerAngles = Vector3.zero;
            }
            relayObj = rsg.defaultObj.gameObject;
        }

        // 如果新的对象缓存和过去的对象缓存一样，无须重新绑定模型
        if (rsg == preGameObj)
        {
            if (rsg.isPrefab)
            {
                rsg.petModel.BindPet(mPet.m_PetId, mPet.EvolveLevel);
            }
			StartCoroutine(bindPetInPanel(rsg));
        }
        else // 不能重绑定模型就绑定对应的模型
        {
            // Only a model without a parent is attached. Its local position is kept, while scale
            // and rotation are reset.
            if (relayObj.transform.parent == null)
            {
                Vector3 vecTemp = relayObj.transform.localPosition;
                relayObj.transform.parent = petUI.rlModelContainer.transform;
                relayObj.transform.localPosition = vecTemp;
                relayObj.transform.localScale = Vector3.one;
                relayObj.transform.localEulerAngles = Vector3.zero;
            }
            relayObj.SetActive(true);
            if (rsg.isPrefab)
            {
                rsg.petModel.BindPet(mPet.m_PetId, mPet.EvolveLevel);
                rsg.petModel.changeAuto(true);
            }

            // 如果原先有对象，隐藏掉，并且取消模型播放。
            if (preGameObj != null)
            {
                if (preGameObj.isPrefab)
                {
                    preGameObj.petModel.Cancel();
                    preGameObj.petModel.gameObject.SetActive(false);
                }
                else
                {
                    preGameObj.defaultObj.gameObject.SetActive(false);
                }

            }
            preGameObj = rsg;

            //修改如果是发射机甲宠物，隐藏渲染效果
            if (petId == ItemID.PET1)
            {
                // These child paths must exist in PET1's model, since Transform.Find returns null
                // for a missing path and the following call would throw.
                rsg.petModel.transform.Find("Pet/shui_blue").gameObject.SetActive(false);
                rsg.petModel.transform.Find("Pet/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 Head/shuihuahua").gameObject.SetActive(false);
            }
            // StartCoroutine needs an active GameObject, hence the check.
            if (gameObject.activeSelf)
            {
				StartCoroutine(bindPetInPanel(rsg));
            }
        }
    }

	/// <summary>
	/// Waits two seconds before playing the pet's weapon-select animation. It needs a prefab model,
	/// since it goes through petModel.
	/// </summary>
	IEnumerator bindPetInPanel(PetShownModel obj){
		yield return new WaitForSeconds (2);
		obj.petModel.PlayWeaponSelect ();

	}

	/// <summary>
	/// Waits two seconds, then plays the given Animation.
	/// </summary>
	IEnumerator playPetTween(Animation temp){
		yield return new WaitForSeconds (2);
		temp.Play ();
	}

    /// <summary>
    /// Chooses the refresh for the current page. The normal and ROLE5 pages show the dots, the
    /// upgrade and wake pages hide them, and None matches no case.
    /// </summary>
    void RefreshRolePanelData()
    {
        switch (mCurSelectIndex)
        {
            case SELECT_INDEX.NORMAL:
                {
                    PointCntrObj.gameObject.SetActive(true);
                    RefreshRoleProperty();
                }
                break;

            case SELECT_INDEX.ROLE5:
                {
                    PointCntrObj.gameObject.SetActive(true);
                    RefreshRole5Property();
                }
                break;
            case SELECT_INDEX.UPGRADE:
                {
                    PointCntrObj.gameObject.SetActive(false);
                    RefreshUpgradeInfo();
                }

                break;

            case SELECT_INDEX.WAKE:
                {
                    PointCntrObj.gameObject.SetActive(false);
                    RefreshWakeupInfo();
                }
                break;
        }
    }

    /// <summary>
    /// Normal stats: the star row from the level, and bars for attack, defense and life.
    /// </summary>
    private void FillLevelInfo(RolePropertyUI rp, RoleLevelProperty levelInfo)
    {
        if (rp.spStarLevel != null)
        {
            setStarts(rp.spStarLevel, levelInfo.level);
        }
        setLevel(rp.spAttackLevel, levelInfo.attackLevel);
        setLevel(rp.spDefenseLevel, levelInfo.defenseLevel);
        setLevel(rp.spLifeLevel, levelInfo.lifeLevel);
    }

    /// <summary>
    /// Wake stats use the same three bar rows: skill in the attack row, power in the defense row
    /// and addition in the life row.
    /// </summary>
    private void FillWakeLevelInfo(RolePropertyUI rp, RoleLevelProperty levelInfo)
    {
        if (rp.spStarLevel != null)
        {
            setStarts(rp.spStarLevel, levelInfo.level);
        }
        setLevel(rp.spAttackLevel, levelInfo.skillLevel);
        setLevel(rp.spDefenseLevel, levelInfo.powerLevel);
        setLevel(rp.spLifeLevel, levelInfo.additionLevel);
    }
	/// <summary>
	/// Lights the first level bars and darkens the rest. For 5 bars and level 3, bars 0 to 2 are
	/// lit and 3 to 4 are dark. Level 0 or less darkens all bars, and a level at or above the count
	/// lights all of them.
	/// </summary>
	void setLevel(List<UISprite>  sprites, int level)
    {
        int size = sprites.Count;
        for (int i = 0; i < size; i++)
        {
            if (i < level)
            {
                sprites[i].spriteName = "level_bar";
            }
            else
            {
                sprites[i].spriteName = "level_bar_black";
            }
        }
    }

    /// <summary>
    /// Same rule as setLevel, using star sprites.
    /// </summary>
    void setStarts(List<UISprite>  sprites, int level)
    {
        int size = sprites.Count;
        for (int i = 0; i < size; i++)
        {
            if (i < level)
            {
                sprites[i].spriteName = "star";
            }
            else
            {
                sprites[i].spriteName = "star_black";
            }
        }
    }

    /// <summary>
    /// Handles only successful results (resultCode 1), routed by request code. Codes 300 (summon),
    /// 250 to 253 (single upgrade), 260 (one-key upgrade) and 261 (one-key wake) go through their
    /// forced paths. 460 grants all heroes and 461 all pets. The mech button is rechecked first.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, Boolean alreadyAddToUserData)
    {
        if (resultCode == 1)
        {
            if (mechPackageButton != null && mechPackageButton.activeSelf)
            {
                mechPackageButton.SetActive(UIPackageMech.s_item.Count <= 0);
            }
            if (requestCode == 300)
            {
                dealCallRole(true);
            }
            else if (requestCode >= 250 && requestCode <= 253)
            {
                dealUpgradeRole(true);
            }
            else if (requestCode == 260)
            {
                dealOneKeyUpgrade(true);
            }
            else if (requestCode == 261)
            {
                dealOneKeyWakeUp(true);
            }
            else if (requestCode == 460)
            {
                //召唤全人物
                for (int i = 0; i < RoleConfig.RoleCount; ++i)
                {
                    // Each hero with no count gets one, and each below its minimum level is raised
                    // to it, so heroes already owned keep any higher level.
                    Item item = ItemManager.instance.GetItem(ItemID.ROLE1 + i);
                    RoleShownConfig config = RoleConfig.getRoleShownConfig(item.itemId);
                    if (item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(item.itemId, 1);
                    }
                    if (item.Level < config.minLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(item.itemId, config.minLevel);
                    }

                }

                if (RoleGiftUI.instance != null)
                {
                    RoleGiftUI.instance.OnClose();
                }
                // Once every hero has a count, InitRolePoint builds no gift dot, so the last dot
                // lit here belongs to the last hero.
                InitRolePoint();
                UpdateRoleRoint(vecSpritePoint.Count - 1);
            }
            else if (requestCode == 461)
            {
                // Each missing pet is granted together with its skill item, and any pet below
                // level 1 is raised to 1.
                int petTotalCount = PetManager.SharedPetManager().GetPetTotalCount();
                for (int i = 0; i < petTotalCount; ++i)
                {
                    Item item = ItemManager.instance.GetItem(ItemID.PET1 + i);
                    if (item.Count <= 0)
                    {
                        ItemManager.instance.AddItem(item.itemId, 1);
                        PetSkill petSkill = PetManager.SharedPetManager().getPetSkill((ItemID)item.itemId);
                        ItemManager.instance.AddItem(petSkill.itemId, 1);
                    }
                    if (item.Level < 1)
                    {
                        ItemManager.instance.UpgradeItemTo(item.itemId, 1);
                    }
                }
                if (RoleGiftUI.instance != null)
                {
                    RoleGiftUI.instance.OnClose();
                }
            }
        }
    }

    /// <summary>
    /// Records a VIP purchase and attempts its reward through DataController.
    /// </summary>
    private void dealAddCT_7VIP()
    {
        DataController.instance.saveBuyVip();
        DataController.instance.tryGiveReward();
    }

    /// <summary>
    /// Editor helper run from the component's context menu; it rebinds the panel's references by
    /// hierarchy path. Every path must exist, because Find returns null for a missing one and the
    /// next access throws.
    /// </summary>
    [ContextMenu("AutoFit")]
    public void AutoFit()
    {
        // 牵扯到 左边人物信息
        Transform t1 = this.gameObject.transform.Find("Top/rlDesc/");
        mRoleInfo.rlInfo = t1.gameObject;
        FitInfo(t1, mRoleInfo.property);
        mRoleInfo.labDesc = t1.Find("rlDesc/labDesc").GetComponent<UILabel>() as UILabel;
        mRoleInfo.labName = t1.Find("rlRoleName/labRoleName").GetComponent<UILabel>() as UILabel;


        mUpgradeInfo.rlUpgrade = this.transform.Find("Bottom/rlContent/rlUpgradeInfo").gameObject;
        mUpgradeInfo.labRate = this.transform.Find("Bottom/rlContent/rlUpgradeInfo/rlButtons/btnOneKeyUpgrade/labRate/").GetComponent<UILabel>() as UILabel;

        Transform beforePos = this.gameObject.transform.Find("Bottom/rlContent/rlUpgradeInfo/rlProperty/rlBefore");
        FitInfo(beforePos, mUpgradeInfo.propertyBefore);

        Transform afterPos = this.gameObject.transform.Find("Bottom/rlContent/rlUpgradeInfo/rlProperty/rlAfter");
        FitInfo(afterPos, mUpgradeInfo.propertyAfter);
        // 右边按钮信息部分并解析
        AutoFitButtons();
        // 初始化角色选择标示控件
        FitRoleFlags();
        // 初始化顶部标题栏
        AutoFitTopInfo();
        // 人物模型 平台
        AutoFitFlatFormInfo();
        // 左右箭头
        AutoFitArrow();
    }

    private void AutoFitTopInfo()
    {
        Transform t1 = transform.Find("Top/rlTitle");
        mTopInfo.rlContent = t1.gameObject;
        mTopInfo.btnBack = t1.Find("btnBack").gameObject as GameObject;
        mTopInfo.labCoin = t1.Find("rlCoin/labCoin").GetComponent<UILabel>() as UILabel;
        mTopInfo.labDiamon = t1.Find("rlDiamond/labDiamond").GetComponent<UILabel>() as UILabel;
    }

    public void AutoFitArrow()
    {
        Transform t1 = transform.Find("Bottom/rlArrow");
        mArrow.rlContent = t1.gameObject;
        mArrow.btnLeft = t1.Find("btnLeft").gameObject as GameObject;
        mArrow.btnRight = t1.Find("btnRight").gameObject as GameObject;
    }
    private void AutoFitFlatFormInfo()
    {
        Transform t1 = transform.Find("Center/Content/rlPlatform");
        mPlatFormInfo.rlContent = t1.gameObject;
        mPlatFormInfo.rlRoleContainer = t1.Find("rlRole").gameObject as GameObject;
        mPlatFormInfo.spRoleLogo = t1.Find("rlLogo/spLogo").GetComponent<UISprite>() as UISprite;

    }

    private void AutoFitButtons()
    {
        Transform t2 = transform.Find("Bottom/rlContent/rlButtons");
        mButtonsAreaInfo.rlButton = t2.gameObject;

        mButtonsAreaInfo.btnUpgrade = t2.Find("rlUpgrade/btnShowUpgrade").gameObject as GameObject;
        mButtonsAreaInfo.labUpgrade = t2.Find("rlUpgrade/btnShowUpgrade/Label").GetComponent<UILabel>() as UILabel;
        mButtonsAreaInfo.rlNums = t2.Find("rlUpgrade/btnShowUpgrade/rlNum").gameObject as GameObject;
        mButtonsAreaInfo.labNums = t2.Find("rlUpgrade/btnShowUpgrade/rlNum/spBg/Label").GetComponent<UILabel>() as UILabel;

        mButtonsAreaInfo.btnUnlock = t2.Find("rlUpgrade/btnUnlock").gameObject as GameObject;
        mButtonsAreaInfo.labPriceInMoney = t2.Find("rlUpgrade/btnUnlock/labPriceInMoney").GetComponent<UILabel>() as UILabel;
        mButtonsAreaInfo.labPrice = t2.Find("rlUpgrade/btnUnlock/labPrice").GetComponent<UILabel>() as UILabel;
        mButtonsAreaInfo.spCurrencyLogo = t2.Find("rlUpgrade/btnUnlock/spCurrency").GetComponent<UISprite>() as UISprite;

        mButtonsAreaInfo.btnCallRole = t2.Find("rlUpgrade/btnCall").gameObject as GameObject;
        mButtonsAreaInfo.labCall = t2.Find("rlUpgrade/btnCall/Label").GetComponent<UILabel>() as UILabel;

		mButtonsAreaInfo.btnStartGame = t2.Find("rlStart").gameObject as GameObject;
        mButtonsAreaInfo.objFinger = this.transform.Find("rlFinger/spFinger").gameObject as GameObject;
        mButtonsAreaInfo.objFingerBg = this.transform.Find("rlFinger/spFingerShader").gameObject as GameObject;
    }

    /// <summary>
    /// Fills a property view's four sprite lists from the children of its level, attack, defense
    /// and life containers, in child order. A missing container leaves that list unchanged.
    /// </summary>
    private void FitInfo(Transform parent, RolePropertyUI rp)
    {
        string[] keys = new string[]
        {
            "levels/rlFuel",
            "rlAttack/rlFuel",
            "rlDefense/rlFuel",
            "rlLife/rlFuel"
        };
        Transform rlRoles = parent.Find(keys[0]);
        if (rlRoles != null)
        {
            // 清空内容
            rp.spStarLevel.Clear();
            foreach (Transform t in rlRoles)
            {
                rp.spStarLevel.Add(t.GetComponent<UISprite>());
            }
        }
        rlRoles = parent.Find(keys[1]);
        if (rlRoles != null)
        {
            // 清空内容
            rp.spAttackLevel.Clear();
            foreach (Transform t in rlRoles)
            {
                rp.spAttackLevel.Add(t.GetComponent<UISprite>());
            }
        }

        rlRoles = parent.Find(keys[2]);
        if (rlRoles != null)
        {
            // 清空内容
            rp.spDefenseLevel.Clear();
            foreach (Transform t in rlRoles)
            {
                rp.spDefenseLevel.Add(t.GetComponent<UISprite>());
            }
        }
        rlRoles = parent.Find(keys[3]);
        if (rlRoles != null)
        {
            // 清空内容
            rp.spLifeLevel.Clear();
            foreach (Transform t in rlRoles)
            {
                rp.spLifeLevel.Add(t.GetComponent<UISprite>());
            }
        }
    }
   
    /// <summary>
    /// Builds exactly four flags from rlRole1 .. rlRole4, then binds the left and right buttons
    /// that objMaps uses for LEFT and RIGHT.
    /// </summary>
    private void FitRoleFlags()
    {
        Transform t2 = this.transform.Find("Center/Content/rlCall/");
        mCenterInfo.rlRoleFlags = t2.gameObject;

        mCenterInfo.RoleFlags.Clear();
        for (int i = 0; i < 4; ++i)
        {
            ItemFlag rlFlag = new ItemFlag();
            rlFlag.button = t2.Find("rlRole" + (i + 1) + "/btnRole").GetComponent<UIButton>() as UIButton;
            rlFlag.spLogo = t2.Find("rlRole" + (i + 1) + "/btnRole/Background").GetComponent<UISprite>() as UISprite;
            rlFlag.labDesc = t2.Find("rlRole" + (i + 1) + "/labDesc").GetComponent<UILabel>() as UILabel;
            mCenterInfo.RoleFlags.Add(rlFlag);
        }

        mCenterInfo.rlLeft = this.transform.Find("Left/btnSprite").gameObject as GameObject;
        mCenterInfo.rlRight = this.transform.Find("Right/btnWeapon").gameObject as GameObject;
    }

    /// <summary>
    /// Confirm handling: the call dialog resumes dealCallRole, the info dialogs only bring the
    /// camera forward, and the unlock code starts dealUnlockRole.
    /// </summary>
    public void OnConfirm(int requestCode)
    {
        switch(requestCode)
        {
            case REQ_CALL_ROLE:
                RoleCamera.instance.front(4);
                dealCallRole(false);
                break;

            case REQ_SPRITE_PAGE:
            case REQ_ROLE_FLAG:
                RoleCamera.instance.front(4);
                break;
            case REQ_UNLOCK_ROLEE:
                dealUnlockRole(false);
                break;
        }
    }
    /// <summary>
    /// Closing any of the first three dialogs just brings the camera forward.
    /// </summary>
    public void OnClosePanel(int requestCode)
    {
        switch (requestCode)
        {
            case REQ_SPRITE_PAGE:
            case REQ_CALL_ROLE:
            case REQ_ROLE_FLAG:
                RoleCamera.instance.front(4);
                break;
        }
    }

    /// <summary>
    /// Plays a rewarded Android video and hides the red dot after a successful result.
    /// </summary>
    public void OnClickPlayAndroidVideoBtn()
    {
        GMGSDKAssist.AndroidPlayVideo(-2, 1, 10, (bool _result) =>
        {
            if (_result)
            {
                objRedPoint.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Sets the platform buttons. iOS hides the month card and shows its own video button. Android
    /// or the editor hides the iOS button and the red dot, shows the month card according to
    /// isCUMonthBtnShow, and shows the Android video button only when the ad video is open.
    /// </summary>
    private void CheckIosHandle()
    {
        if (DataController.IsIos)
        {
            m_objectCU.SetActive(false);
            objIosVideoBtn.SetActive(true);
            objAndroidVideoBtn.SetActive(false);
        }
        else if (Application.platform == RuntimePlatform.Android || Application.isEditor)
        {
            if (GMGSDKAssist.isADVideoOpen())

            {
                m_objectCU.SetActive(isCUMonthBtnShow());
                objIosVideoBtn.SetActive(false);
                objRedPoint.SetActive(false);
                objAndroidVideoBtn.SetActive(true);
            }
            else
            {
                m_objectCU.SetActive(isCUMonthBtnShow());
                objIosVideoBtn.SetActive(false);
                objRedPoint.SetActive(false);
                objAndroidVideoBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// iOS counterpart of the video button: plays the video and hides the red dot in its callback.
    /// </summary>
    public void OnClickPlayVideoBtn()
    {
        IosFreeVideoManager.PlayVideo(-2, 1, 10, delegate
        {
            objRedPoint.SetActive(false);
        });
    }
}
