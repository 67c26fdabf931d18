/*
 * Drives a tree-growing activity screen: tools raise a shared tree power value held by
 * ActivityChristmasManager, the tree's Spine animation moves through growth stages as power
 * crosses the thresholds in growthValue, and at full power the player shakes the tree (by tap or
 * by accelerometer) for coin and item drops until the power is drained. Power changes are animated
 * by coroutines that move the fill bar toward the new value and, when they finish, trigger the
 * grow animation or the shake state. Animation stages are chained with Invoke on clip durations,
 * and the flags isGrowOrLow, isUsingTool, isShakingTree and isPlayingShakingTree block input while
 * a stage is running. Shake mode, first entry and the starter-tool grant are kept in PlayerUtils
 * so they survive restarts.
 */
using UnityEngine;
using System.Collections;
using System;

public class ActivityChristmasMainPanel : MonoBehaviour
{
    /// <summary>
    /// Shows the gift panel once each time bHasDropSycee is raised; the flag is cleared before the
    /// panel opens, so repeat calls do nothing until it is set again.
    /// </summary>
    public void ShowYuanBaoReward()
    {
        if (bHasDropSycee)
        {
            bHasDropSycee = false;
            ActivityGiftPanel.Show();
        }
    }

    #region Instance
    /// <summary>
    /// Assigned in Awake, so Show and other static callers reach whichever panel instance woke most
    /// recently.
    /// </summary>
    private static ActivityChristmasMainPanel _instance;
    public static ActivityChristmasMainPanel instance
    {
        get
        {
            return _instance;
        }
    }
    
    /// <summary>
    /// Stored inverted: 0 means true and 1 means false, and the default of 1 makes the flag false
    /// before anything is saved. ShowPage reads it to restore shake mode on reopen.
    /// </summary>
    public bool isOnShakingLog
    {
        set { PlayerUtils.Save("is_on_shaking_tree", (value ? 0 : 1)); }
        get { return 0 == PlayerUtils.GetInt("is_on_shaking_tree", 1); }
    }
    /// <summary>
    /// True when the stored key is 1 or when the pet manager reports that every pet is owned.
    /// </summary>
    public bool bHasBoughtDropSycee
    {
        set { PlayerUtils.Save("YaoQianShu_2015_LiBao", 1); }
        get { return 1 == PlayerUtils.GetInt("YaoQianShu_2015_LiBao", 0) || PetSystem.PetManager.SharedPetManager().hasOwnedAllPet(); }
    }
    /// <summary>
    /// The getter stays true until any assignment writes 1 to the key; UseTreeTool clears it on the
    /// first successful tool use, which ends the first-entry guide.
    /// </summary>
    private bool isFirstShow
    {
        set { PlayerUtils.Save("is_first_enter_christmas_main_ui", 1); }
        get { return 0 == PlayerUtils.GetInt("is_first_enter_christmas_main_ui", 0); }
    }
    /// <summary>
    /// Uses the same inverted 0/1 encoding as isOnShakingLog; ShowPage sets it once the three
    /// starter tools have been granted, so the grant happens only once.
    /// </summary>
    private bool isAddTreeTools
    {
        set { PlayerUtils.Save("is_add_tree_tools", (value ? 0 : 1)); }
        get { return 0 == PlayerUtils.GetInt("is_add_tree_tools", 1); }
    }
    #endregion

    #region Property
    /// <summary>
    /// Set when an accelerometer shake fires; while true, Update no longer swaps the phone-shake
    /// guide for the hand hint. Cleared when the bar drains to zero.
    /// </summary>
    bool bHasPhoneShakeHappen = false;
    public float guideHandBucketDelayTime = 0.8f;
    public const string Name = "ActivityChristmasMainPanel";
    public const int matureId = 1330;
    private ModelLevel_Game_UI_Connector Inst;
    private ActivityChristmasManager Mngr;
    public GameObject title;

    public GameObject DropModel;
    public GameObject DropParent;
    public UIAtlas AtlasDownload;
    public UIAtlas AtlasArmourHero;
    public UILabel LabCoinNum;
    public UILabel LabDiamondNum;
    public GameObject LayPower;
    public UILabel LabPowerNum;
    public UISprite SpFore;
    public UISprite SpBack;
    public GameObject ObjCursor;
    /// <summary>
    /// Power before the last change; paired with nTempPowerShowAdd (the actual amount gained or
    /// lost) so the tween-end callbacks can animate the bar from the right start.
    /// </summary>
    private int nTempPowerShowBeg;
    private int nTempPowerShowAdd;

    public SkeletonAnimation SpineTree;
    public GameObject BtnStartShakeTree;
    public GameObject objStartShakeTreeTxt;
    public UISprite SpStartShakeTree;
    public GameObject HandTipToUseTool;
    public GameObject HandRealShakeTree;

    public GameObject PhoneShakeGuide;
    /// <summary>
    /// Seconds the phone-shake guide stays up before Update replaces it with the tap hint.
    /// </summary>
    public int nPhoneShakeWaitTimeMax;
    /// <summary>
    /// Whole seconds (Ticks / 10,000,000) at which the phone-shake guide was last shown.
    /// </summary>
    private long nPhoneShakeWaitTimeTmp;

    public GameObject LayTools;
    public ChristmasTool[] vecTools;

    public TweenScale tweenScaleBtnStart;
    public TweenScale[] tweenScaleBtnTool;
    public TweenPosition tweenPosBarShake;
    public TweenRotation tweenRotateBucket;
    public TweenPosition tweenPostMagnifer;
    public TweenScale tweenScaleMagnifier;
    public TweenRotation tweenRotateSpade;

    public GameObject guideHandBucket;
    public GameObject guideHandIncrease;
    public GameObject guideHandShakeTree;
    CallBack_Void callbackFun;
    public bool isShakingTree = false;
    public bool isPlayingShakingTree = false;
    /// <summary>
    /// Only read and cleared here, by ShowYuanBaoReward and OnClose.
    /// </summary>
    bool bHasDropSycee = false;
    /// <summary>
    /// True from a successful tool use until the bar increase finishes; OnClickShakeTree refuses to
    /// shake while it is set.
    /// </summary>
    public bool isUsingTool;
    /// <summary>
    /// Debounce for shaking: set on each shake and cleared 0.4 s later by ResetWaitingShakeAgain.
    /// </summary>
    public bool isWaitingShakeAgain = false;
    /// <summary>
    /// True while a grow, plant or lower animation is playing; tool use and the shake animation are
    /// refused until it clears.
    /// </summary>
    public bool isGrowOrLow;
    public GameObject GrowEffect;

    public UILabel LabMatured;
    private int curCollectedCoinNum;
    /// <summary>
    /// Per growth stage, the x..y range of coins paid for one shake; the last entry is also used
    /// when OnClose settles the remaining shakes.
    /// </summary>
    public Vector2[] allCollectedCoinNum = new Vector2[4];
    /// <summary>
    /// Per stage, a comma list of "itemId-count" entries; DropThings spawns one visual per known
    /// item and SetTreeShakeTimeOut grants the counts.
    /// </summary>
    public string[] allCollectedRewards;
    public Vector3[] dropVectorFix = new Vector3[0];
    /// <summary>
    /// Ascending power thresholds for the growth stages; isDropThings reads indices 0 to 3
    /// directly, so at least four entries are required.
    /// </summary>
    public int[] growthValue;
    public Vector2[] dropGoldNums;

    TweenRotation curTweenRot;
    /// <summary>
    /// The bar that the running power coroutine is animating; setting it to null ends that
    /// coroutine's loop.
    /// </summary>
    private UISprite spFocusCurrBar;
    /// <summary>
    /// Fraction of the bar still left to animate, counted down by one step per frame.
    /// </summary>
    private float fFocusCurrAdd;
    public float fPowerAddSpeed = 0.01f;

    /// <summary>
    /// Spine clip names: stateN loops for growth stage N, stateN_M are one-shot transitions,
    /// state3_click is the shake reaction, and state3_0 shrinks the mature tree back to a sprout.
    /// </summary>
    private string plant = "chuchang";
    private string state0 = "shuya_xunhuan";
    private string state0_1 = "shumiao";
    private string state1 = "shumiao_xunhuan";
    private string state1_2 = "xiaoshu";
    private string state2 = "xiaoshu_xunhuan";
    private string state2_3 = "dashu";
    private string state3 = "dashu_xunhuan";
    private string state3_click = "dashu_dianji";
    private string state3_0 = "shuya";

    /// <summary>
    /// The highest growth threshold already reached; isDropThings compares against it so each stage
    /// is entered only once, and FindMyState maps it back to a stage index.
    /// </summary>
    private int valueMark = 0;
    /// <summary>
    /// Delay in seconds between a drop's visuals and the reward grant in SetTreeShakeTimeOut.
    /// </summary>
    private float clickSpeed = 0.3f;

    public TweenScale CritSprite;
    /// <summary>
    /// Per stage, a comma list of "min-max" coin bases matched by index to the CritProbability
    /// entries; used for every stage except 0.
    /// </summary>
    public string[] CritBase;
    /// <summary>
    /// Per stage, a comma list of "threshold-multiplier" entries in ascending threshold order, read
    /// by isCrit.
    /// </summary>
    public string[] CritProbability;
    /// <summary>
    /// Allows only one 100x crit in the final stage per grow cycle; cleared by TreeLowEnd and
    /// OnClose.
    /// </summary>
    private bool isMaxCritRolled = false;
    #endregion

    #region Unity
    void Awake()
    {
        _instance = this;
        // Removed again in OnDestroy, so a destroyed panel no longer receives item events.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemChange);
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemChange);
    }
    #endregion

    #region Event
    /// <summary>
    /// Refreshes only the coin and diamond labels; changes to any other item are ignored.
    /// </summary>
    public void OnItemChange(object sender, GameEvent evt)
    {
        ItemID evt_itemId = (evt as ItemCountChangeEvent).itemId;
        switch (evt_itemId)
        {
            case ItemID.Coin:
                LabCoinNum.text = ItemManager.instance.GetItem(evt_itemId).Count.ToString();
                break;
            case ItemID.Diamond:
                LabDiamondNum.text = ItemManager.instance.GetItem(evt_itemId).Count.ToString();
                break;
        }
    }
    #endregion

    #region Func

    /// <summary>
    /// Runs before the first Update, so Mngr is set before Update reads the tree power. Input flags
    /// and guide hands are reset on each enable so nothing stale from a previous visit blocks
    /// interaction.
    /// </summary>
    void OnEnable()
    {
        Inst = ModelLevel_ReadDatas.self.Data_interface.getInterface();
        Mngr = ActivityChristmasManager.instance;
        isUsingTool = false;
        isWaitingShakeAgain = false;
        guideHandBucket.SetActive(false);
        guideHandIncrease.SetActive(false);
        guideHandShakeTree.SetActive(false);
        LabDiamondNum.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
        LabCoinNum.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
    }
    /// <summary>
    /// Refuses to close (returns without hiding) during the first-entry guide, while the shake
    /// guide hand is showing, or when in shake mode with one shake or less of power left. With more
    /// power left in shake mode, the remaining shakes are paid out at once, for example power 45 at
    /// 10 per shake gives 45 / 10 = 4 draws from the last coin range, and the tree is reset to
    /// non-shaking.
    /// </summary>
    public void OnClose()
    {	//保存当前摇树状态
        if (isFirstShow) return;
        if (guideHandShakeTree.active) return;
        if (isShakingTree && Mngr.nCurrTreePower <= Mngr.TreePowerDecreaseSpeed) return;
        if (isShakingTree && Mngr.nCurrTreePower > 0)
        {
            // Stops the pending shake animation chain so it does not fire after the state has been
            // reset below.
            base.CancelInvoke("PlayTreeShaking");
            base.CancelInvoke("PlayTreeShakingEnd");
            base.CancelInvoke("PlayTreeShakingStop");
            int time = Mngr.nCurrTreePower / Mngr.TreePowerDecreaseSpeed;
            int coinCount = 0;
            for (int i = 0; i < time; i++)
            {
                coinCount += (int)UnityEngine.Random.Range(allCollectedCoinNum[allCollectedCoinNum.Length - 1].x, allCollectedCoinNum[allCollectedCoinNum.Length - 1].y);
            }
            ItemManager.instance.AddItem((int)ItemID.Coin, coinCount);
            string alertText = "恭喜你获得了：\n金币 x" + coinCount;
            Mngr.nCurrTreePower = 0;
            UIManager.instance.showAlertTip(alertText);
            isGrowOrLow = false;
            isPlayingShakingTree = false;
            isMaxCritRolled = false;
            isShakingTree = false;
            isOnShakingLog = isShakingTree;
            bHasDropSycee = false;
        }

        // The callback given to Show runs once and is then cleared, so a later close does not
        // invoke it again.
        if (null != callbackFun)
        {
            callbackFun();
            callbackFun = null;
        }
        ModelLevel_Gamelevel.UpdateTreeTexture();
        UIManager.instance.HidePanel(Name, true);
    }

    public void OnClickToShop()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().OnToolsAdd1();
    }

    /// <summary>
    /// Stores the callback on the instance before ShowPage, so OnClose can run it when the panel is
    /// dismissed.
    /// </summary>
    public static void Show(CallBack_Void callback = null)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.callbackFun = callback;
        instance.ShowPage();
    }

    /// <summary>
    /// Syncs the bar, cursor, tool counts and matured-item label with the manager's power, then
    /// picks one of two paths: a first-entry guide that grants starter tools and plays the planting
    /// animation, or a restore that pulses a random tool button and puts the tree into either its
    /// growth stage or the mature shaking state.
    /// </summary>
    public void ShowPage()
    {
        nTempPowerShowBeg = Mngr.nCurrTreePower;
        SpFore.fillAmount = (float)nTempPowerShowBeg / (float)Mngr.TreePowerMax;
        DateTime endtime = new DateTime(2016, 3, 13, 23, 59, 59);
        // The title is shown only until a fixed end time has passed.
        if (DateTime.Compare(DateTime.Now, endtime) > 0)
        {
            title.SetActive(false);
        }
        else
        {
            title.SetActive(true);
        }
        LabMatured.text = ItemManager.instance.GetItem(matureId).Count.ToString();
        UpdateCursorValid();
        LayTools.SetActive(SpFore.fillAmount < 1);
        HandRealShakeTree.SetActive(false);
        PhoneShakeGuide.SetActive(false);
        // At full power the phone-shake guide appears and its timer starts; Update swaps it for
        // the tap hint after nPhoneShakeWaitTimeMax seconds.
        if (SpFore.fillAmount >= 1)
        {
            PhoneShakeGuide.SetActive(true);
            nPhoneShakeWaitTimeTmp = DateTime.Now.Ticks / 10000000;
        }

        if (isFirstShow)
        {
            isGrowOrLow = true;
            if (!isAddTreeTools)
            {
                ItemManager.instance.AddItem(1320, 10);
                ItemManager.instance.AddItem(1321, 10);
                ItemManager.instance.AddItem(1322, 10);
                isAddTreeTools = true;
            }
            tweenScaleBtnTool[2].enabled = true;
            tweenScaleBtnTool[2].ResetToBeginning();
            tweenScaleBtnTool[2].PlayForward();
            Invoke("FristTreeAnimationShow", 1.0f);
        }
        else
        {
            for (int i = 0; i < tweenScaleBtnTool.Length; i++) tweenScaleBtnTool[i].enabled = false;
            // Range(10, 25) returns 10..24, and % 3 maps that to 0..2, so one of the first three
            // tool buttons pulses.
            int aniIndex = UnityEngine.Random.Range(10, 25) % 3;
            tweenScaleBtnTool[aniIndex].enabled = true;
            tweenScaleBtnTool[aniIndex].ResetToBeginning();
            tweenScaleBtnTool[aniIndex].PlayForward();
            // The saved shake flag is overridden at the extremes: full power always means shaking,
            // and zero power always means not shaking.
            isShakingTree = isOnShakingLog;
            if (Mngr.nCurrTreePower == Mngr.TreePowerMax)
            {
                isShakingTree = true;
                isOnShakingLog = isShakingTree;
            }
            else if (Mngr.nCurrTreePower == 0)
            {
                isShakingTree = false;
                isOnShakingLog = isShakingTree;
            }

            if (!isShakingTree) UpdateTreeState();
            else
            {
                SpineTree.gameObject.SetActive(true);
                SpineTree.AnimationName = state3;
                SpineTree.Update();
                // Setting valueMark to the top threshold makes FindMyState return the last stage,
                // so drops and coins use the mature tables.
                valueMark = growthValue[growthValue.Length - 1];
                ShowShakeState();
            }
        }
        UpdateToolState();
    }

    private void FristTreeAnimationShow()
    {
        SpineTree.AnimationName = plant;
        SpineTree.Update();
        // Waits for the planting clip's duration before switching to the sprout loop.
        Invoke("FristTreeAnimationPlant", SpineTree.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(plant).Duration);
    }

    /// <summary>
    /// valueMark is normally still 0 here, so FindMyState returns 0 and the stage-0 loop plays. The
    /// bucket guide hand turned on here blocks OnClickShakeTree until a tool is used.
    /// </summary>
    private void FristTreeAnimationPlant()
    {
        guideHandBucket.SetActive(true);
        string changeName = stateGetTreeAniName(false, FindMyState());
        SpineTree.AnimationName = changeName;
        SpineTree.Update();
        isGrowOrLow = false;
    }

    public void UpdateToolState()
    {
        for (int i = 0; i < vecTools.Length; i++)
        {
            Item item = ItemManager.instance.GetItem(vecTools[i].ItemID);
            vecTools[i].actObj.SetActive(false);
            vecTools[i].labNum.text = "x " + item.Count;
        }
    }

    /// <summary>
    /// Finds the highest threshold at or below the current power, scanning upward and stopping at
    /// the first threshold above it. With thresholds {10, 30, 60, 100} and power 35 the index is 1,
    /// so valueMark becomes 30 and the stage-2 loop plays; below the first threshold, the stage-0
    /// loop plays.
    /// </summary>
    private void UpdateTreeState()
    {
        valueMark = 0;
        int index = -1;
        for (int i = 0; i < growthValue.Length; i++)
        {
            if (Mngr.nCurrTreePower >= growthValue[i])
            {
                valueMark = growthValue[i];
                index = i;
            }
            else
            {
                break;
            }
        }
        if (index == -1)
        {
            string changeName = stateGetTreeAniName(false, 0);
            SpineTree.AnimationName = changeName;
            SpineTree.Update();
        }
        else
        {
            SpineTree.AnimationName = stateGetTreeAniName(false, index + 1);
            SpineTree.Update();
        }
    }

    private void UpdateCursorValid()
    {
        LabPowerNum.text = Mngr.nCurrTreePower + "/" + Mngr.TreePowerMax;
        // The cursor is visible only while the bar is strictly between empty and full, and it sits
        // at height × fill.
        ObjCursor.SetActive(SpFore.fillAmount > 0 && SpFore.fillAmount < 1);
        Vector3 tempPos = ObjCursor.transform.localPosition;
        ObjCursor.transform.localPosition = new Vector3(tempPos.x, SpFore.height * SpFore.fillAmount, tempPos.z);
    }

    /// <summary>
    /// Also sets SpineTree.loop as a side effect (transitions play once, stage loops repeat), so it
    /// must be called before the clip is assigned and Update is run.
    /// </summary>
    private string stateGetTreeAniName(bool isChange, int state)
    {
        SpineTree.loop = !isChange;
        switch (state)
        {
            case 0:
                return isChange ? state0_1 : state0;
            case 1:
                return isChange ? state1_2 : state1;
            case 2:
                return isChange ? state2_3 : state2;
            case 3:
                return isChange ? state3_0 : state3;
            default:
                return state0;
        }
    }

    private void ShowShakeState()
    {
        guideHandIncrease.SetActive(false);
        HandRealShakeTree.SetActive(false);
        nPhoneShakeWaitTimeTmp = DateTime.Now.Ticks / 10000000;
        PhoneShakeGuide.SetActive(true);
        LayTools.SetActive(false);
    }

    public void OnClickOpenPackage()
    {
        // Logs a page-view event; the purchase panel opens only once the first-entry guide is
        // over.
        JoymentSDK.AldeniaManager.instance.logSender.SendPageLog(true, "植树节界面", "辛勤礼包界面", "");
        if (!isFirstShow) ActivityChristmasBuyPanel.Show();
    }
    public void OnClickUseBucket()
    {
        UseTreeTool(0, ETreeToolEffectType.Type_Bucket, "使用水壶道具", Mngr.BucketPowerAdd, EActivityVoiceType.tishajuan_UIgundong, tweenRotateBucket, null, null);
    }


    public void OnClickUseMagnifier()
    {
        UseTreeTool(1, ETreeToolEffectType.Type_Magnifier, "使用放大镜道具", Mngr.MagnifierPowerAdd, EActivityVoiceType.tishajuan_UIsuofang, null, tweenScaleMagnifier, tweenPostMagnifer);
    }


    public void OnClickUseSpade()
    {
        // While the increase guide hand is visible, the spade does nothing.
        if (guideHandIncrease.active) return;
        UseTreeTool(2, ETreeToolEffectType.Type_Spade, "使用铁锹道具", Mngr.SpadePowerAdd, EActivityVoiceType.tishajuan_UIchanzi, tweenRotateSpade, null, null);
    }

    /// <summary>
    /// Shared handler for the three tools. It refuses use during grow/lower animations or shake
    /// mode and shows an alert at most once per second; otherwise it consumes the tool, adds power
    /// clamped to the maximum, and checks whether a new growth threshold was crossed, then plays
    /// the tool's sound and tween. The tween-end methods later animate the bar using the saved
    /// start and gain values.
    /// </summary>
    private void UseTreeTool(int index, ETreeToolEffectType toolType, string toolExtra, int powerAdd, EActivityVoiceType soundType, TweenRotation tweenRot, TweenScale tweenScale, TweenPosition tweenPos)
    {
        HandTipToUseTool.SetActive(false);
        if (isGrowOrLow) //显示提示：树木生长，请勿培育
        {
            if (!isLimetAlertTip3)
            {
                isLimetAlertTip3 = true;
                UIManager.instance.showAlertTip("树木生长，请勿培育");
                Invoke("LimetShowAlertTip3", 1.0f);
            }
            return;
        }

        // The button pulse stops as soon as any tool is tapped, even if the use is refused below.
        for (int i = 0; i < tweenScaleBtnTool.Length; i++) tweenScaleBtnTool[i].enabled = false;
        if (isShakingTree) //显示提示：摇树不能终止，请继续摇树
        {
            if (!isLimetAlertTip2)
            {
                isLimetAlertTip2 = true;
                UIManager.instance.showAlertTip("摇树不能终止，请继续摇树");
                Invoke("LimetShowAlertTip2", 1.0f);
            }
            return;
        }

        if (isPlayingShakingTree) //显示提示：摇树不能终止，请继续摇树
        {
            if (!isLimetAlertTip2)
            {
                isLimetAlertTip2 = true;
                UIManager.instance.showAlertTip("摇树不能终止，请继续摇树");
                Invoke("LimetShowAlertTip2", 1.0f);
            }
            return;
        }

        // Nothing changes unless the tool reports that it was consumed.
        if (!vecTools[index].UseTool(toolType, toolExtra)) return;

        isUsingTool = true;
        UIManager.instance.showAlertTip("小树能量 +" + powerAdd);
        // Stops a running increase and snaps the bar to the real value, so the new animation
        // starts from the correct fill.
        StopCoroutine("updatePowerValueIncrease");
        SpFore.fillAmount = (float)Mngr.nCurrTreePower / (float)Mngr.TreePowerMax;
        UpdateCursorValid();
        if (isFirstShow)
        {
            isFirstShow = false;
        }

        nTempPowerShowBeg = Mngr.nCurrTreePower;
        // For example, power 90 with max 100 and +20 becomes 100, and nTempPowerShowAdd records
        // the real gain of 10.
        Mngr.nCurrTreePower = Mngr.nCurrTreePower + powerAdd > Mngr.TreePowerMax ? Mngr.TreePowerMax : Mngr.nCurrTreePower + powerAdd;
        nTempPowerShowAdd = Mngr.nCurrTreePower - nTempPowerShowBeg;

        if (isDropThings())
        {
            // A threshold below the top is a growth step: the flag makes the increase coroutine
            // play the grow animation when it finishes. Reaching the top threshold enters shake
            // mode instead and grants one matured item.
            if (Mngr.nCurrTreePower < growthValue[growthValue.Length - 1])
            {
                isGrowOrLow = true;
            }
            else
            {
                UIManager.instance.showAlertTip("能量值已满，可以摇树了");
                tweenPosBarShake.ResetToBeginning();
                tweenPosBarShake.PlayForward();
                isShakingTree = true;
                isOnShakingLog = isShakingTree;
                ItemManager.instance.AddItem(matureId, 1);
                LabMatured.text = ItemManager.instance.GetItem(matureId).Count.ToString();
            }
        }

        if (EActivityVoiceType.Null != soundType)
            ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayChiristmasActivitySound(soundType, true);
        guideHandBucket.SetActive(false);
        if (null != tweenRot)
        {
            tweenRot.gameObject.SetActive(true);
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
        }

        if (null != tweenScale)
        {
            tweenScale.gameObject.SetActive(true);
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }

        if (null != tweenPos)
        {
            tweenPos.gameObject.SetActive(true);
            tweenPos.ResetToBeginning();
            tweenPos.PlayForward();
        }
    }

    /// <summary>
    /// Resets and hides the tool's tween object, then starts the bar increase for the stored gain.
    /// The magnifier variant does the same for both of its tweens.
    /// </summary>
    public void EndPlayTweenBucket()
    {
        tweenRotateBucket.ResetToBeginning();
        tweenRotateBucket.gameObject.SetActive(false);
        PlayPowerChange(true, nTempPowerShowBeg, nTempPowerShowAdd);
    }
    public void EndPlayTweenMagnifier()
    {
        tweenPostMagnifer.ResetToBeginning();
        tweenScaleMagnifier.ResetToBeginning();
        tweenPostMagnifer.gameObject.SetActive(false);
        PlayPowerChange(true, nTempPowerShowBeg, nTempPowerShowAdd);
    }
    public void EndPlayTweenSpade()
    {
        tweenRotateSpade.ResetToBeginning();
        tweenRotateSpade.gameObject.SetActive(false);
        PlayPowerChange(true, nTempPowerShowBeg, nTempPowerShowAdd);
    }

    /// <summary>
    /// Converts a change in power into a bar fraction to animate, clamped to the space left (on
    /// add) or to the starting value (on decrease). Gains up to 2.5% of the bar step at 3×
    /// fPowerAddSpeed per frame, up to 5% at 4×, and larger gains at 10×; decreases always step at
    /// 3×.
    /// </summary>
    private void PlayPowerChange(bool isAdd, int nBegValue, int count)
    {
        if (isAdd)
        {
            spFocusCurrBar = SpFore;
            fFocusCurrAdd = nBegValue + count >= Mngr.TreePowerMax ? (float)(Mngr.TreePowerMax - nBegValue) / (float)Mngr.TreePowerMax : (float)count / (float)Mngr.TreePowerMax;
            UpdateCursorValid();
            tweenPosBarShake.ResetToBeginning();
            tweenPosBarShake.PlayForward();
            if (fFocusCurrAdd <= 0.025f) StartCoroutine("updatePowerValueIncrease", fPowerAddSpeed * 3);
            else if (fFocusCurrAdd <= 0.05f) StartCoroutine("updatePowerValueIncrease", fPowerAddSpeed * 4);
            else StartCoroutine("updatePowerValueIncrease", fPowerAddSpeed * 10);
        }
        else
        {
            spFocusCurrBar = SpFore;
            fFocusCurrAdd = nBegValue - count <= 0 ? (float)nBegValue / (float)Mngr.TreePowerMax : (float)count / (float)Mngr.TreePowerMax;
            UpdateCursorValid();
            StartCoroutine("updatePowerValueDecrease", fPowerAddSpeed * 3);
        }
    }

    /// <summary>
    /// Each pass adds one step and moves the cursor. When the remaining fraction is used up or the
    /// bar is full, the bar is snapped to the exact power (removing any overshoot), the shake state
    /// or the grow animation is started as needed, and isUsingTool is cleared. Clearing
    /// spFocusCurrBar ends the loop; yielding a float only waits one frame.
    /// </summary>
    IEnumerator updatePowerValueIncrease(float fStep)
    {
        while (null != spFocusCurrBar)
        {
            if (fFocusCurrAdd > 0)
            {
                spFocusCurrBar.fillAmount += fStep;
                fFocusCurrAdd -= fStep;
                Vector3 tempPos = ObjCursor.transform.localPosition;
                ObjCursor.transform.localPosition = new Vector3(tempPos.x, SpFore.height * spFocusCurrBar.fillAmount, tempPos.z);

                if (fFocusCurrAdd <= 0 || spFocusCurrBar.fillAmount >= 1)
                {
                    fFocusCurrAdd = 0;
                    spFocusCurrBar.fillAmount = (float)(Mngr.nCurrTreePower) / (float)Mngr.TreePowerMax;
                    spFocusCurrBar = null;

                    if (Mngr.nCurrTreePower == Mngr.TreePowerMax)
                    {
                        ShowShakeState();
                    }
                    if (isGrowOrLow) PlayTreeGrowing();
                    isUsingTool = false;
                    UpdateCursorValid();
                }
                yield return 0.5f;
            }
            else
            {
                spFocusCurrBar.fillAmount = (float)Mngr.nCurrTreePower / (float)Mngr.TreePowerMax;
                spFocusCurrBar = null;
                UpdateCursorValid();
            }
        }
    }

    /// <summary>
    /// Removes one step per frame. On reaching the target or zero, if both the bar and the power
    /// are empty, the shake UI is cleared and the tool panel is restored; the final fill is not
    /// snapped to the exact power.
    /// </summary>
    IEnumerator updatePowerValueDecrease(float fStep)
    {
        while (null != spFocusCurrBar)
        {
            if (fFocusCurrAdd > 0)
            {
                float fValueAfterMinus = spFocusCurrBar.fillAmount - fStep;
                fFocusCurrAdd -= fStep;
                if (fFocusCurrAdd <= 0 || fValueAfterMinus <= 0)
                {
                    spFocusCurrBar.fillAmount = fValueAfterMinus;
                    UpdateCursorValid();
                    if (spFocusCurrBar.fillAmount <= 0 && Mngr.nCurrTreePower <= 0)
                    {
                        spFocusCurrBar.fillAmount = 0f;
                        HandRealShakeTree.SetActive(false);
                        PhoneShakeGuide.SetActive(false);
                        bHasPhoneShakeHappen = false;
                        LayTools.SetActive(true);

                        ObjCursor.SetActive(SpFore.fillAmount > 0 && SpFore.fillAmount < 1);
                    }
                    fFocusCurrAdd = 0;
                    spFocusCurrBar = null;
                }
                else
                {
                    spFocusCurrBar.fillAmount = fValueAfterMinus;
                    Vector3 tempPos = ObjCursor.transform.localPosition;
                    ObjCursor.transform.localPosition = new Vector3(tempPos.x, SpFore.height * fValueAfterMinus, tempPos.z);
                }
                yield return 0.5f;
            }
            else
            {
                spFocusCurrBar = null;
            }
        }
    }

    /// <summary>
    /// Returns true, and raises valueMark, only when the power sits in a band whose lower threshold
    /// is above the current valueMark. With thresholds {10, 30, 60, 100}, valueMark 0 and power 35,
    /// the second branch sets valueMark to 30. A large gain can skip a band, and a band already
    /// marked never fires again until valueMark is reset.
    /// </summary>
    private bool isDropThings()
    {
        if (Mngr.nCurrTreePower < growthValue[1] && Mngr.nCurrTreePower >= growthValue[0] && valueMark < growthValue[0])
        {
            valueMark = growthValue[0];
            return true;
        }
        else if (Mngr.nCurrTreePower < growthValue[2] && Mngr.nCurrTreePower >= growthValue[1] && valueMark < growthValue[1])
        {
            valueMark = growthValue[1];
            return true;
        }
        else if (Mngr.nCurrTreePower < growthValue[3] && Mngr.nCurrTreePower >= growthValue[2] && valueMark < growthValue[2])
        {
            valueMark = growthValue[2];
            return true;
        }
        else if (Mngr.nCurrTreePower >= growthValue[3] && valueMark < growthValue[3])
        {
            valueMark = growthValue[3];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Spawns visual drops only: a random number of coin objects in [min, max) from dropGoldNums
    /// for the current stage, plus one object per configured reward item with a known id. The real
    /// rewards are granted clickSpeed seconds later by SetTreeShakeTimeOut.
    /// </summary>
    private void DropThings()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayChiristmasActivitySound(EActivityVoiceType.tishajuan_UIzhengzhao, true);
        Invoke("SetTreeShakeTimeOut", clickSpeed);

        int currState = FindMyState();
        int minGoldNum = (int)dropGoldNums[currState].x;
        int maxGoldNum = (int)dropGoldNums[currState].y;
        int goldNums = UnityEngine.Random.Range(minGoldNum, maxGoldNum);
        for (int j = 0; j < goldNums; j++)
        {
            GameObject droping = GameObject.Instantiate(DropModel) as GameObject;
            droping.transform.parent = DropParent.transform;
            TreeDrop drop = droping.GetComponent<TreeDrop>();
            drop.InitPos(dropVectorFix[currState], "", null);
        }

        string[] rewardLists = allCollectedRewards[currState].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int j = 0; j < rewardLists.Length; j++)
        {
            string[] item = rewardLists[j].Split('-');
            Item itemDrop = ItemManager.instance.GetItem(int.Parse(item[0]));
            if (null != itemDrop)
            {
                GameObject droping = GameObject.Instantiate(DropModel) as GameObject;
                droping.transform.parent = DropParent.transform;
                TreeDrop drop = droping.GetComponent<TreeDrop>();
                drop.InitPos(dropVectorFix[currState], itemDrop.spriteName, AtlasArmourHero);
            }
        }
    }
    /// <summary>
    /// The stage is read again when this runs, so the payout uses valueMark as it is 0.3 s after
    /// the drop. The float Range result is truncated to an int coin amount and may be replaced by a
    /// crit; configured items are added with the count after the dash.
    /// </summary>
    private void SetTreeShakeTimeOut()
    {
        int currState = FindMyState();
        curCollectedCoinNum = (int)UnityEngine.Random.Range(allCollectedCoinNum[currState].x, allCollectedCoinNum[currState].y);
        curCollectedCoinNum = isCrit(currState, curCollectedCoinNum);
        string alertText = "";
        if (curCollectedCoinNum > 0)
        {
            alertText += "金币 x" + curCollectedCoinNum + "\n";
            ItemManager.instance.AddItem((int)ItemID.Coin, curCollectedCoinNum);
            curCollectedCoinNum = 0;
        }
        UIManager.instance.showAlertTip(alertText);

        alertText = "";
        string[] rewardLists = allCollectedRewards[currState].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        if (rewardLists.Length > 0)
        {
            for (int i = 0; i < rewardLists.Length; i++)
            {
                string[] item = rewardLists[i].Split('-');
                Item itemDrop = ItemManager.instance.GetItem(int.Parse(item[0]));
                if (null != itemDrop)
                {
                    alertText += itemDrop.name + " x" + item[1] + "\n";
                    ItemManager.instance.AddItem(itemDrop.itemId, int.Parse(item[1]));
                }
            }
        }
        if ("" != alertText) UIManager.instance.showAlertTip(alertText);
    }

    /// <summary>
    /// Rolls 1..100 and, scanning the "threshold-multiplier" entries from last to first, takes the
    /// first whose threshold is below the roll (index 0 if none). With "0-0,80-2,95-5" a roll of 90
    /// picks index 1, multiplier 2. Multiplier 0 keeps the original roll. Stage 0 multiplies the
    /// roll itself; other stages discard it and multiply a base drawn from CritBase at the same
    /// index, e.g. "10-20" gives 10..19 × 2.
    /// </summary>
    private int isCrit(int state, int roll)
    {
        string[] probabilityGroup = CritProbability[state].Split(',');
        int caiJi = UnityEngine.Random.Range(1, 101);
        int resultIndex = 0;
        for (int i = probabilityGroup.Length - 1; i >= 0; i--)
        {
            string pGroup = probabilityGroup[i];
            if (int.Parse(pGroup.Split('-')[0]) < caiJi)
            {
                resultIndex = i;
                break;
            }
        }

        if (int.Parse(probabilityGroup[resultIndex].Split('-')[1]) == 0)
        {
            return roll;
        }
        else
        {
            // In the final stage a 100x crit is allowed only once per cycle; later hits fall back
            // to the plain roll.
            if (state == growthValue.Length - 1)
            {
                if (int.Parse(probabilityGroup[resultIndex].Split('-')[1]) == 100)
                {
                    if (isMaxCritRolled) return roll;
                    else isMaxCritRolled = true;
                }
            }
            // Cancelling the pending hide before restarting the sprite keeps a quick second crit
            // visible for its full second.
            CancelInvoke("CritShowEnd");
            CritSprite.GetComponent<UISprite>().spriteName = "Crit" + probabilityGroup[resultIndex].Split('-')[1];
            CritSprite.GetComponent<UISprite>().MakePixelPerfect();
            CritSprite.gameObject.SetActive(true);
            CritSprite.ResetToBeginning();
            CritSprite.PlayForward();

            Invoke("CritShowEnd", 1.0f);
            if (state == 0) return roll * int.Parse(probabilityGroup[resultIndex].Split('-')[1]);
            else
            {
                string[] results = CritBase[state].Split(',');
                int minValue = int.Parse(results[resultIndex].Split('-')[0]);
                int maxValue = int.Parse(results[resultIndex].Split('-')[1]);
                float rate = UnityEngine.Random.Range(minValue, maxValue);
                return (int)rate * int.Parse(probabilityGroup[resultIndex].Split('-')[1]);
            }
        }
    }

    private void CritShowEnd()
    {
        CritSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the transition out of the current stage and, after its duration, TreeGrowEnd shows the
    /// next stage's loop and drops rewards. For example, valueMark at growthValue[1] plays state1_2
    /// and then the state2 loop. isGrowOrLow blocks tools and shaking until then.
    /// </summary>
    private void PlayTreeGrowing()
    {
        isGrowOrLow = true;
        int currState = FindMyState();
        string changeName = stateGetTreeAniName(true, currState);
        SpineTree.AnimationName = changeName;
        SpineTree.Update();
        Invoke("TreeGrowEnd", SpineTree.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(changeName).Duration);

        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayChiristmasActivitySound(EActivityVoiceType.tishajuan_UIshuguangchufa, true);

        GameObject growing = GameObject.Instantiate(GrowEffect) as GameObject;
        Vector3 tempScale = new Vector3(640.0f, 640.0f, 640.0f);
        growing.transform.parent = DropParent.transform;
        growing.transform.localScale = tempScale;
        growing.transform.localPosition = new Vector3(0, 0, 0);
        growing.SetActive(true);
    }

    /// <summary>
    /// Plays the mature-to-sprout clip once the power is drained; TreeLowEnd then resets the growth
    /// cycle.
    /// </summary>
    private void PlayTreeLowing()
    {
        isGrowOrLow = true;
        string changeName = state3_0;
        SpineTree.loop = false;
        SpineTree.AnimationName = changeName;
        SpineTree.Update();

        Invoke("TreeLowEnd", SpineTree.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(changeName).Duration);
    }

    private void TreeGrowEnd()
    {
        int currState = FindMyState();

        string changeName = stateGetTreeAniName(false, currState + 1);

        SpineTree.AnimationName = changeName;
        SpineTree.Update();

        DropThings();
        isGrowOrLow = false;
    }

    /// <summary>
    /// Resets valueMark and the crit flag so isDropThings can fire from the first threshold again,
    /// and saves shake mode as off.
    /// </summary>
    private void TreeLowEnd()
    {
        valueMark = 0;
        isMaxCritRolled = false;
        string changeName = stateGetTreeAniName(false, 0);
        SpineTree.AnimationName = changeName;
        isGrowOrLow = false;
        isShakingTree = false;
        isOnShakingLog = isShakingTree;
    }

    /// <summary>
    /// Returns the index of valueMark in growthValue, or 0 when it matches none (including the
    /// initial 0 unless the first threshold is 0).
    /// </summary>
    private int FindMyState()
    {
        for (int i = 0; i < growthValue.Length; i++)
        {
            if (valueMark == growthValue[i]) return i;
        }
        return 0;
    }

    /// <summary>
    /// Skipped while growing or lowering, while the click clip is already playing, or when there is
    /// no power. In OnClickShakeTree this runs before the power is reduced, so the final shake
    /// still animates.
    /// </summary>
    private void PlayTreeShaking()
    {
        if (isGrowOrLow) return;
        SpineTree.loop = false;
        string changeName = state3_click;
        if (SpineTree.AnimationName == changeName || Mngr.nCurrTreePower == 0) return;
        SpineTree.AnimationName = changeName;
        SpineTree.Update();

        Invoke("PlayTreeShakingEnd", SpineTree.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(changeName).Duration);
    }

    /// <summary>
    /// Does nothing if the lowering clip has already taken over. Otherwise it returns to the mature
    /// loop and checks for exhaustion after one loop length.
    /// </summary>
    private void PlayTreeShakingEnd()
    {
        if (SpineTree.AnimationName == state3_0) return;
        SpineTree.loop = true;
        string changeName = state3;
        SpineTree.AnimationName = changeName;
        SpineTree.Update();

        Invoke("PlayTreeShakingStop", SpineTree.skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(changeName).Duration);
    }

    /// <summary>
    /// Clears the playing flag so tools are no longer refused on its account; with no power left,
    /// it starts lowering the tree back to a sprout.
    /// </summary>
    private void PlayTreeShakingStop()
    {
        isPlayingShakingTree = false;
        if (Mngr.nCurrTreePower <= 0)
        {
            SpineTree.loop = false;
            SpineTree.Update();
            PlayTreeLowing();
        }
    }

    //每次滚动记次，达到次数后开始摇树
    float lastX = 0.0f;
    float lastY = 0.0f;
    float lastZ = 0.0f;

    /// <summary>
    /// A per-frame rise in any acceleration axis above rollValidValue counts as one roll; with
    /// maxRollCount 1, a single jolt triggers a shake. The count is reset 2.5 s (cd) after the last
    /// roll.
    /// </summary>
    float rollValidValue = 0.80f;
    int rollCount = 0;
    int maxRollCount = 1;
    float cd = 2.5f;
    float curCD = 0.0f;

    /// <summary>
    /// Only positive changes above the threshold count; a drop of the same size is ignored.
    /// </summary>
    private bool CheckRollValue(float value)
    {
        if (value > rollValidValue)
        {
            rollCount++;
            curCD = cd;
            if (rollCount >= maxRollCount)
            {
                StartShake();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Goes through the same guards as a tap, so an accelerometer shake is ignored while a tool is
    /// animating or during the 0.4 s debounce.
    /// </summary>
    void StartShake()
    {
        ResetRoll();
        bHasPhoneShakeHappen = true;
        OnClickShakeTree();
    }

    void OnGUI()
    {
    }

    void ResetRoll()
    {
        rollCount = 0;
        curCD = 0.0f;
    }

    private bool isLimetAlertTip1 = false;
    private bool isLimetAlertTip2 = false;
    private bool isLimetAlertTip3 = false;
    /// <summary>
    /// Does nothing while there is no power. Otherwise it times out the phone-shake guide in favour
    /// of the tap hint, runs down the roll cooldown, and feeds the frame-to-frame acceleration
    /// deltas to CheckRollValue, testing X, then Y, then Z and stopping at the first axis that
    /// counts.
    /// </summary>
    public void Update()
    {
        if (Mngr.nCurrTreePower <= 0) return;
        if (PhoneShakeGuide.active && !bHasPhoneShakeHappen)
        {
            if (nPhoneShakeWaitTimeTmp + nPhoneShakeWaitTimeMax <= DateTime.Now.Ticks / 10000000)
            {
                PhoneShakeGuide.SetActive(false);
                HandRealShakeTree.SetActive(true);
            }
        }

        if (curCD > 0.0f)
        {
            curCD -= Time.deltaTime;
            if (curCD <= 0.0f)
            {
                ResetRoll();
            }
        }

        newX = Input.acceleration.x;
        newY = Input.acceleration.y;
        newZ = Input.acceleration.z;

        deltaX = newX - lastX;
        deltaY = newY - lastY;
        deltaZ = newZ - lastZ;
        // The last values are stored every frame, so each delta covers one frame only.
        lastX = newX;
        lastY = newY;
        lastZ = newZ;

        if (!CheckRollValue(deltaX))
        {
            if (!CheckRollValue(deltaY))
            {
                if (!CheckRollValue(deltaZ))
                {
                    return;
                }
            }
        }
    }

    float newX = 0.0f;
    float newY = 0.0f;
    float newZ = 0.0f;
    float deltaX = 0.0f;
    float deltaY = 0.0f;
    float deltaZ = 0.0f;

    /// <summary>
    /// With no power, or below full while not in shake mode, it only shows the tools and a
    /// throttled hint. Otherwise each shake drops rewards, plays the shake animation and subtracts
    /// TreePowerDecreaseSpeed clamped at 0: for example, 25 at 10 per shake leaves 15 with a change
    /// of 10, while 5 leaves 0 with a change of 5. The bar then animates down by that change.
    /// </summary>
    public void OnClickShakeTree()
    {
        if (guideHandBucket.active) return;
        if (isUsingTool) return;
        if (isWaitingShakeAgain) return;
        if (Mngr.nCurrTreePower <= 0 || (Mngr.nCurrTreePower < Mngr.TreePowerMax && !isShakingTree))
        {
            LayTools.SetActive(true);
            HandTipToUseTool.SetActive(true);
            if (!isLimetAlertTip1)
            {
                isLimetAlertTip1 = true;
                UIManager.instance.showAlertTip("使用右侧道具,可加快小树成长");
                Invoke("LimetShowAlertTip1", 1.0f);
            }
            return;
        }

        // Stops any running bar animation so the decrease starts from the fill set just below.
        StopCoroutine("updatePowerValueIncrease");
        StopCoroutine("updatePowerValueDecrease");
        ShowShakeState();
        isPlayingShakingTree = true;
        isWaitingShakeAgain = true;
        Invoke("ResetWaitingShakeAgain", 0.4f);
        DropThings();
        PlayTreeShaking();

        nTempPowerShowBeg = Mngr.nCurrTreePower;
        SpFore.fillAmount = (float)nTempPowerShowBeg / (float)Mngr.TreePowerMax;
        Mngr.nCurrTreePower = Mngr.nCurrTreePower - Mngr.TreePowerDecreaseSpeed < 0 ? 0 : Mngr.nCurrTreePower - Mngr.TreePowerDecreaseSpeed;
        nTempPowerShowAdd = nTempPowerShowBeg - Mngr.nCurrTreePower;
        PlayPowerChange(false, nTempPowerShowBeg, nTempPowerShowAdd);
    }

    private void ResetWaitingShakeAgain()
    {
        isWaitingShakeAgain = false;
    }

    /// <summary>
    /// Each LimetShowAlertTip method is invoked one second after its alert, re-allowing that alert
    /// so repeated taps show it at most once per second.
    /// </summary>
    private void LimetShowAlertTip1()
    {
        isLimetAlertTip1 = false;
    }

    private void LimetShowAlertTip2()
    {
        isLimetAlertTip2 = false;
    }

    private void LimetShowAlertTip3()
    {
        isLimetAlertTip3 = false;
    }
    #endregion
}
