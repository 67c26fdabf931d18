/*
 * Drives the level-selection panel: it lays out the current chapter's stage nodes, overlays timed
 * special stages, runs the energy refill countdown and toggles the event, feature and red-dot
 * buttons. The static Show opens the panel and calls RefershNewLevelPage, which goes through
 * TrueRefresh to RefreshLevelButton for the nodes, and then, after short coroutine delays, to
 * RefershSpecialLevel and showStory for guidance, gifts and centring. The field lastLevel caches
 * the last unlocked level seen by a refresh, so a later refresh can spot new progress and play the
 * unlock animation. Awake and OnDisable pass the energy timer between sessions through
 * PlayerPrefs, and Update runs the countdown, the chapter-arrow and new-node watchers and the
 * red-dot counts every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ModelLevel_Gamelevel : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager to show, hide and look up this panel.
    /// </summary>
    public const string Name = "Game_LevelPanel";
    /// <summary>
    /// Set in Awake; the static Show, UpdateTreeTexture and OpenLittleFingerById all reach the live
    /// instance through it.
    /// </summary>
    public static ModelLevel_Gamelevel self = null;

    //对应关卡节点位置的对象
    public ModelLevelPosition levelPos;

    //拖动过场的时候的特效
    public GameObject effectOfZhuan;

    /// <summary>
    /// 0 is the normal mode and 1 the event mode; it is changed only through setGameType, which
    /// keeps the previous value in PreGameType.
    /// </summary>
    private int GameType = 0;
    private int PreGameType = 0;

    [HideInInspector]
    public int curLittleLevelIndex = 0;

    public int CurInVisibleItemNumber = 6;
    public float animaTimeDelay = 0.15f;
    public bool showScrollAnima = false;
    [HideInInspector]
    public bool ToLittleScroll = false;
    public bool isFromLevelToWeaponUI = false;

    //选中每章时的左右按钮
    public int chapterIndex;
    public string[] chapterNames; //章节名
    public UILabel chapterLabel;
    /// <summary>
    /// Index 0 is the previous-chapter arrow and index 1 the next-chapter arrow, as set by
    /// RefreshButton and onListenerNextButton.
    /// </summary>
    public GameObject[] chapterButtons;

    //用于弹出与关闭弹窗的panel
    public UIPanel levelPanel;

    public UIScrollView Big_level;
    public GameObject Big_ItemsClone;
    public GameObject Big_Items;

    public UILabel AddCoinLabel;
    public UILabel AddDiamondLabel;
    public UILabel AddEnargyLabel;

    public UILabel EnargyCountDownLabel;

    public NoteInfo mNoteInfo;

    public GameObject m_objectIsNot4399;
    public GameObject m_objectIs4399;

    //体力增加的时间 分钟
    public int StatardTimeGap;

    /// <summary>
    /// Set by OnLevelStatueChangeEvent when a just-completed level has a gift; while it is true,
    /// TrueRefresh and showStory skip their story and big-gift steps.
    /// </summary>
    private bool shouldShownGiftWhenEnable = false;
    private int showGiftLevelId = -1;

    public bool showFingerInLevelDesc = false;
    public GameObject specialLevel;
    public GameObject specialLevelContainer;

    //存储所有小关的对象
    private List<GameObject> levelContainer;
    /// <summary>
    /// NewLevel components for the current chapter, rebuilt by RefreshLevelButton; index i is the
    /// level FirstLevelInChapter(chapterIndex) + i.
    /// </summary>
    private List<NewLevel> newLevels;
    private Dictionary<int, Dictionary<int, BasicLevelItemUI>> bigLevelUIs = new Dictionary<int, Dictionary<int, BasicLevelItemUI>>();
    private Dictionary<int, Dictionary<int, LittleLevelItemUI>> littleLevelUIs = new Dictionary<int, Dictionary<int, LittleLevelItemUI>>();
    private Dictionary<int, int> indexToId = new Dictionary<int, int>();
    private int curShowBigLevelId = -1;
    private int[] Datastandard = new int[3];
    /// <summary>
    /// Last unlocked level index seen at the previous refresh; a mismatch with lastLevelIndex()
    /// tells TrueRefresh that a new level opened.
    /// </summary>
    private int lastLevel;
    /// <summary>
    /// True while energy is below ModelLevel_AddPhysicles.MaxPHY; only then does OnTime count down
    /// and grant energy.
    /// </summary>
    private bool isShowTime = false;

    [HideInInspector]
    public bool onlyLittleLevel;

    public GameObject objBtnNormal;
    public GameObject objBtnAction;

    /// <summary>
    /// 当前选中的小关卡id
    /// </summary>
    public int curSelectLevelId;

    private GameLevelAdapter mAdapter;
    /// <summary>
    /// 关卡按钮的grid
    /// </summary>
    public Transform mGrid;

    public GameObject littleLevelPrefab;

    public GameObject specialGuid;

    public GameObject specailGuidShader;

    /// <summary>
    /// Special-stage objects spawned so far, keyed by level id, so later refreshes reuse them
    /// instead of creating duplicates.
    /// </summary>
    private Dictionary<int, GameObject> specialLevelDatas;
    [HideInInspector]
    public bool isInStory = false;
    [HideInInspector]
    public bool isInForce = false;
    public GameObject maskForClick;
    [HideInInspector]
    public bool isFromRolePanel = false;

    [HideInInspector]
    public ModelLevel_BigGiftsInterface bigGiftInf;
    [HideInInspector]
    public bool isSpecialShow = false;

    public GameObject trainGuideObject;
    public GameObject TrainBtnObj;
    public GameObject RedPointTrain;
    public UILabel lblRedNumTrain;
    public GameObject RedPointBadge;
    public UILabel lblRedNumBadge;
    public GameObject RedPointEnchant;
    public UILabel lblRedNumEnchant;
    public TweenRotation TweenBtnEnchant;

    public TweenPosition tweenBtnBoss;
    public SkeletonAnimation spineBoss;
    public UITexture BossBtnTexture;
    public GameObject BossBtnSprite;

    public TweenPosition tweenPosBtnChrist;
    public SkeletonAnimation spineChrist;
    public GameObject BtnChristmas;
    public GameObject BtnSpringBoss;
    public GameObject LayerCentre;
    public GameObject LayerActivity;
    public GameObject spCoverForLevelRewardUI;
    bool isLayChristActive = false;
    public TweenPosition tweenPosBtnPVE;
    public SkeletonAnimation[] vecSpineSnowBtn;

    #region 训练功能用到的变量
    public List<GameObject> trainStarObjList;
    public UILabel trainAddStarHintLabel;
    /// <summary>
    /// Plays the stars that fly to the training button once, then hides them again.
    /// </summary>
    private System.Collections.IEnumerator ShowStarGoIntoTrainButton()
    {
        yield return new WaitForSeconds(1f);
        // The pending star count is read and then reset to 0 at once, so the same stars won't play
        // again on a later run.
        int starNum = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetNeedFlyStarNum();
        ModelLevel_ReadDatas.self.Data_interface.getInterface().SetNeedFlyStarNum(0);
        // Only the first starNum stars are shown, one every 0.5 s; a count above the list size
        // just shows every star.
        for (int i = 0; i < trainStarObjList.Count; i++)
        {
            if (i < starNum)
            {
                trainStarObjList[i].SetActive(true);
                yield return new WaitForSeconds(0.5f);
            }
        }
        yield return new WaitForSeconds(1f);
        trainAddStarHintLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        HideTrainHintEffect();
        yield return null;
    }

    /// <summary>
    /// Hides every star and the hint label; OnEnable calls this so an interrupted animation doesn't
    /// stay on screen.
    /// </summary>
    public void HideTrainHintEffect()
    {
        for (int i = 0; i < trainStarObjList.Count; i++)
        {
            trainStarObjList[i].SetActive(false);
        }
        trainAddStarHintLabel.gameObject.SetActive(false);
    }

    public void AddLittleFingerAfterFreshManGift()
    {
        // Always points at the second node of the current chapter.
        newLevels[1].finger.SetActive(true);
    }

    /// <summary>
    /// Refreshes to the chapter of the latest level, then shows the finger on the node for the
    /// given level id.
    /// </summary>
    public void OpenLittleFingerById(int id)
    {
        self.RefershNewLevelPage(true);
        int firstLevel = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
        // The id becomes a position in the chapter; for example, id 23 with the chapter starting
        // at 21 gives index 2, and ids before the chapter start clamp to 0.
        int fingerIndex = id - firstLevel;
        if (fingerIndex < 0)
            fingerIndex = 0;
        newLevels[fingerIndex].finger.SetActive(true);
    }
    #endregion

    public GameObject OnlineComplainBtnObj;
    public GameObject ActivityBtnObj;


    public UIDragScrollView textureCollider;
    public SpringPanel springPanel;
    private bool isListener = false;
    public bool canButtonClick = false;


    //大关卡按钮的对象
    //主要是一个大模型
    private GameObject bigLevelModel;

    private Dictionary<int, BasicLevelItemUI> tmpMap;
    private List<int> littleLeveLDatas;

    private DateTime lastTime = new DateTime();
    private double countGap = 0;
    private TimeSpan ts = new TimeSpan();
    private double tmp = 0;

    private bool needShowNoteForLevel5 = false;

    private int lastFinishLevelIndex;

    public GameObject objAndroidVideoBtn;
    public GameObject objandroidRedPoint;
    public GameObject objIosVideoBtn;
    public GameObject objPriceCup;
    public Transform transButtonContent;
    public GameObject objRedPoint;
    public GameObject objPVEBtn;
    public Vector3 m_AdrContentPos = Vector3.zero;
    public Vector3 m_IosContentPos = new Vector3(74, 0, 0);
    public Vector3 m_PVEBtnPos = new Vector3(-360,385,0);
    #region 方法
    /// <summary>
    /// Editor helper that prints the name and count of every item the player owns; LogError is used
    /// only for the output.
    /// </summary>
    [ContextMenu("显示玩家拥有的所有的Item")]
    public void showAllItems()
    {
        // ITEMID_NULL is skipped, and items that GetItem returns as null are not printed.
        foreach (ItemID item in Enum.GetValues(typeof(ItemID)))
        {
            if (item == ItemID.ITEMID_NULL)
                continue;
            Item target = ItemManager.instance.GetItem(item);
            if (target != null)
                Debug.LogError(target.name + "\t" + target.Count);
        }
    }

    /// <summary>
    /// 对外提供的版本 不隐藏其他界面  在exitPanel后执行
    /// </summary>
    static public void Show(bool isCallarix, bool isFromRolePanel = false)
    {
        // Opens the panel and resets its guide flags, then refreshes with isFirstEnter so the view
        // jumps to the chapter of the latest level.
        if (null != self)
            self.isFromRolePanel = isFromRolePanel;
        UIManager.instance.ShowPanel(Name, -200);
        self.isInForce = false;
        self.isInStory = false;
        self.isSpecialShow = false;
        self.isFromRolePanel = isFromRolePanel;
        self.RefershNewLevelPage(true);

        string str_isOpenLottery = ServerData.GetStringParam("islotteryopen", "0:0:0:0:0:0");
        string[] nums = str_isOpenLottery.Split(':');
        // A six-part colon-separated server value is compared against a random roll, but the
        // branch does nothing.
        if (nums.Length == 6 && UnityEngine.Random.Range(1, 100) < int.Parse(nums[5]))
        {
        }

        // The boss event button shows by default when the server parameter is missing; it loops
        // its idle animation and replays its entry tween.
        if (ServerData.GetBoolParam("isOpenBossActivity", true))
        {
            self.spineBoss.gameObject.SetActive(true);
            self.spineBoss.AnimationName = "daiji_mbj";
            self.spineBoss.loop = true;
            self.tweenBtnBoss.ResetToBeginning();
            self.tweenBtnBoss.Play();

            //动画期间使用贴图，保持期期间 spine动画等
            Texture2D springBossT2d = DownloadImageManager.instance.GetSpringBossSingleTexture();
            // A downloaded boss texture takes the place of the fallback sprite when there is one,
            // so exactly one of the two is visible.
            bool bisExit = null != springBossT2d;
            if (bisExit)
            {
                self.BossBtnTexture.mainTexture = springBossT2d;
            }
            self.BossBtnTexture.gameObject.SetActive(bisExit);
            self.BossBtnSprite.gameObject.SetActive(!bisExit);
        }
        else
        {
            self.tweenBtnBoss.gameObject.SetActive(false);
        }


        //chris Mas
        if (ServerData.GetBoolParam("isChristmasBtnShow", true))
        {
            self.BtnChristmas.SetActive(true);
            UpdateTreeTexture();
            self.tweenPosBtnChrist.ResetToBeginning();
            self.tweenPosBtnChrist.PlayForward();

        }
        else
        {
            self.tweenPosBtnChrist.gameObject.SetActive(false);
        }
        // Snow buttons follow whether the activity layer is already open.
        self.SetSpineBtmBtnValid(self.LayerActivity.active);
        self.SetFallSnowValid(false);
        // The event button is hidden while the seven-day login panel is on screen, so the two
        // don't overlap.
        if (null != SevenDayLoginPanel.instance && SevenDayLoginPanel.instance.gameObject.active)
            self.BtnChristmas.gameObject.SetActive(false);

        self.CheckIosHandle();
    }

    private void ShowDoubleGiftBox()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().TryOpenDoubleGiftBoxUI();
    }

    /// <summary>
    /// Sets every UISprite under the event button to the ended sprite once the local clock passes a
    /// fixed end moment, and to the entry sprite before it.
    /// </summary>
    public static void UpdateTreeTexture()
    {
        DateTime springBossEnd = new DateTime(2016, 3, 13, 23, 59, 59);

        if (DateTime.Compare(System.DateTime.Now, springBossEnd) > 0)
        {
            UISprite[] sprite = self.BtnChristmas.transform.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprite.Length; i++)
            {
                UISprite spr = sprite[i];
                spr.spriteName = "YaoQS_End";
            }
        }
        else
        {
            UISprite[] sprite = self.BtnChristmas.transform.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < sprite.Length; i++)
            {
                UISprite spr = sprite[i];
                spr.spriteName = "YaoQS_Enter";
            }
        }
    }
    #endregion

    public virtual void ShowPage(bool isCallarix)
    {
    }

    #region 页面的响应方法
    public virtual void channelOnEnable(bool isCallarix)
    {
    }

    /// <summary>
    /// Hides this panel and any training guide before the training screen opens, so the guide won't
    /// show again on return.
    /// </summary>
    public void OnClickItem01Train()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "精英训练", "");
        if (trainGuideObject.activeSelf)
        {
            trainGuideObject.SetActive(false);
        }
        gameObject.SetActive(false);
        ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowTrainUI(false);
    }

    /// <summary>
    /// Sets isFromLevelToWeaponUI so other screens can tell the enchant screen was opened from
    /// here; OnEnable clears it again.
    /// </summary>
    public void OnClickItem02WeaponEnchant()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "武器附魔", "");
        SetSelfValid(false);
        isFromLevelToWeaponUI = true;
        ModelLevel_ReadDatas.self.Data_interface.getInterface().OpenWeaponEnchantUI();
    }

    public void OnClickSevenDayLogin()
    {
        BtnChristmas.gameObject.SetActive(false);
        UIManager.instance.ShowPanel(SevenDayLoginPanel.Name, 0);
    }

    public void OnClickItem05VIPButton()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "VIP特权", "");
        UIManager.instance.ShowPanel("VIPShowPanel", 200);
    }

    public void OnClickItem06PrizeCup()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "荣誉勋章", "");
        // Hidden before the prize-cup screen opens, since that screen shows in its place.
        this.gameObject.SetActive(false);
        ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowPrizeCupUI();
    }

    public void OnClickNewYearActivity()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡选择界面", "年兽详情", "");
        GameDataManager.setVal(G_DataType.FIRST_OPEN_VIP_VIDEO, -16);
        NewYearActivityPanel.Show();
    }
    public void OnClickChristmasActivity()
    {
        //临时隐藏关卡选择UI用以显示其上面已打开的UI
        this.gameObject.SetActive(false);
        AldeniaManager.instance.logSender.SendPageLog(true, "关卡选择界面", "植树节界面", "");
        ActivityChristmasMainPanel.Show(() =>
        {
            //将关卡选择UI显示出来
            this.gameObject.SetActive(true);
        });
    }
    public void OnClickPVE()
    {
        AldeniaManager.instance.logSender.SendPageLog(true, "关卡选择界面", "PVE选人界面", "");
        ModelLevel_ReadDatas.self.Data_interface.getInterface().EnterPVE();
    }
    /// <summary>
    /// 回到主界面
    /// </summary>
    public void OnClickBack()
    {
        // When the activity layer is open, back only closes that layer and restores the centre
        // layer and the event buttons from the server flags; the panel itself stays open.
        if (isLayChristActive || LayerActivity.active)
        {
            SetFallSnowValid(false);
            SetSpineBtmBtnValid(false);
            LayerActivity.SetActive(false);
            BtnChristmas.gameObject.SetActive(ServerData.GetBoolParam("isChristmasBtnShow", true));
            BtnSpringBoss.gameObject.SetActive(ServerData.GetBoolParam("isOpenBossActivity", true));
            LayerCentre.gameObject.SetActive(true);
            isLayChristActive = false;
            return;
        }
        SetFallSnowValid(true);


        // Leaving the panel: RefreshBigLevels runs, the panel is hidden, the data interface is
        // told, and any open level reward view is hidden.
        RefreshBigLevels(GameType, true);
        UIManager.instance.HidePanel(Name, false);

        ModelLevel_ReadDatas.self.Data_interface.GameLevelOnBack();
        if (LevelRewardUI.instnce != null)
        {
            LevelRewardUI.instnce.Hide();
        }
    }
    #region 关卡添加属性 钻石 金币 能量
    public void OnClickBuyGold()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().OnToolsAdd1();
    }
    /// <summary>
    /// 钻石添加
    /// </summary>
    public void OnClickBuyDiamond()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().OnToolsAdd2();
    }



    public void OnClickBuyPower()
    {
        UIManager.instance.ShowPanel(ModelLevel_AddPhysicles.Name, 200);

        // Logs a purchase-entry event with fixed codes.
        AldeniaManager.instance.logSender.SendTmpLog(-116, -1, -1, null);
    }

    #endregion
    /// <summary>
    /// Close handler with a set order: the seven-day panel closes first if it is open; otherwise
    /// leaving is blocked while the training guide, a story or a forced guide is active.
    /// </summary>
    public void OnClose()
    {
        if (null != SevenDayLoginPanel.instance && SevenDayLoginPanel.instance.gameObject.active)
        {
            SevenDayLoginPanel.instance.OnClose();
        }
        else if (!trainGuideObject.activeSelf && !isInStory && !isInForce)
            OnClickBack();
    }

    public void OnClickComplain()
    {
        ModelLevel_ReadDatas.self.Data_interface.getInterface().ShowComplainUI();
    }
    #endregion

    #region 活动关卡点击切换到活动状态
    public void onAction()
    {
        // The event mode opens only when chapter list 1 of bigLevelShowDatas has entries;
        // otherwise a tip shows and GameType stays as it is.
        if (ModelLevel_ReadDatas.Alldata.bigLevelShowDatas[1].Count < 1)
        {
            UIManager.instance.showAlertTip("当前活动关卡未开启！");
        }
        else
        {
            if (GameType == 1)
                return;
            setGameType(1);
        }
    }

    public void onNormal()
    {
        if (GameType == 0)
            return;
        setGameType(0);
        RefreshBigLevels(0, true);
    }

    /// <summary>
    /// Arrows only work while springPanel is not enabled, which blocks a chapter change in the
    /// middle of a spring move.
    /// </summary>
    public void OnClickLastChapter()
    {
        if (chapterIndex > 0)
        {

            if (springPanel != null && !springPanel.enabled)
            {
                // The chapter changes before the refresh, and the first node's motion is stopped
                // so the new chapter starts from a reset position.
                chapterIndex -= 1;

                //点击左右箭头的时候，需要重置位置
                newLevels[0].ResetPositionStop();
                RefershNewLevelPage(false);
            }
        }
    }



    private IEnumerator dkasdjals()
    {
        UnityEngine.Debug.LogError("开始等待10秒");
        yield return new WaitForSeconds(10);
        RefershNewLevelPage(false);
    }
    public void OnClickNextChapter()
    {
        // This only checks against the chapter count; RefreshButton keeps the next arrow hidden on
        // the last chapter and on chapters not fully unlocked.
        if (chapterIndex < chapterNames.Length)
        {
            if (springPanel != null && !springPanel.enabled)
            {
                //点击左右箭头的时候，需要重置位置
                newLevels[0].ResetPositionStop();
                chapterIndex += 1;
                RefershNewLevelPage(false);
            }
        }
    }
    #endregion

    #region 外部使用的方法
    /// <summary>
    /// Turns each node's BoxCollider off and on again, so colliders moved by scrolling are
    /// registered again where they now are.
    /// </summary>
    public void ResetLittleLevelCollider()
    {
        foreach (var go in levelContainer)
        {
            BoxCollider tmpCollider = go.GetComponent<BoxCollider>();
            tmpCollider.enabled = false;
            tmpCollider.enabled = true;
        }
    }

    public void RegisterInf(ModelLevel_BigGiftsInterface inf)
    {
        this.bigGiftInf = inf;
    }
    #endregion

    #region unity中的驱动事件
    /// <summary>
    /// Order matters: the energy timer is restored first, then the event listeners are added, and
    /// then the chapter names and node pool are built from data that must already be loaded.
    /// </summary>
    void Awake()
    {
        {
            // Reads the saved time of the last energy tick; an empty or unparsable value falls
            // back to now, which means no offline time is added.
            string tmpTime = MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("last_physic_add_time"), MD5Code.Encode("")));
            DateTime tmpDate = DateTime.Now;
            if (!string.IsNullOrEmpty(tmpTime))
            {
                try
                {
                    tmpDate = DateTime.Parse(tmpTime);
                }
                catch (Exception)
                {
                    tmpDate = DateTime.Now;
                }
            }
            self = this;

            // Seconds already counted toward the next unit; a value that can't be parsed counts as
            // a full interval, so the first OnTime grants a unit at once.
            string tmpNum = MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("last_physic_time_gap"), MD5Code.Encode("0")));
            int tmpi = 0;
            if (!int.TryParse(tmpNum, out tmpi))
                countGap = StatardTimeGap * 60;
            else
                countGap = tmpi;

            // Seconds left until the next unit, which OnTime works out again on every frame.
            tmp = StatardTimeGap * 60 - countGap;

            // Because lastTime is the saved moment, the first OnTime adds all the time spent away
            // to countGap, which grants energy earned while offline.
            lastTime = tmpDate;
        }
        {
            // These listeners are removed in OnDestroy, so both must stay matched.
            GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemChange);
            GameEventDispatcher.addListener("LevelStatueEvent", OnLevelStatueChangeEvent);
            GameEventDispatcher.addListener("GameLevelDataLoadEndEvent", OnDataLoadEvent);
        }
        {

            chapterNames = new string[ModelLevel_ReadDatas.Alldata.bigDatas.Count];
            for (int i = 0; i < chapterNames.Length; i++)
            {
                // Chapter data is keyed from 1, so chapter i + 1 fills slot i of chapterNames.
                chapterNames[i] = ModelLevel_ReadDatas.Alldata.bigDatas[(i + 1)].levelName;
            }

            // Starts the node pool from the nodes already placed under mGrid; TrueRefresh adds
            // prefab copies when a chapter needs more.
            levelContainer = new List<GameObject>();
            for (int i = 0; i < mGrid.childCount; i++)
            {
                levelContainer.Add(mGrid.GetChild(i).gameObject);
            }

            newLevels = new List<NewLevel>();
            specialLevelDatas = new Dictionary<int, GameObject>();
        }
    }




    IEnumerator wait()
    {
        yield return 20;
    }

    /// <summary>
    /// Runs each time the panel shows again: it clears the per-visit flags, turns the energy
    /// countdown on or off from the current count, and sets the channel-dependent buttons.
    /// </summary>
    void OnEnable()
    {
        GameDataManager.CurrentGaming = false;
        isFromLevelToWeaponUI = false;

        isLayChristActive = false;
        //关卡选择界面，显示的时候将在线客服按钮关闭掉！！！
        OnlineComplainBtnObj.SetActive(false);
        TweenBtnEnchant.enabled = GameDataManager.getCurrentChannel() == GameChannel.RENREN;
        StartCoroutine("wait");
        // The countdown runs only below the energy cap; OnItemChange later turns it on or off as
        // the count changes.
        isShowTime = ItemManager.instance.GetItem(ItemID.Item_Phisics_Num).Count < ModelLevel_AddPhysicles.MaxPHY;

        bool isFirstGuid = PlayerUtils.GetInt("Special_Level_Guid_Show", 0) == 0;

        int tmp = ModelLevel_ReadDatas.Alldata.lastLevelIndex();


        DatasClass tmpD = ModelLevel_ReadDatas.Alldata;
        List<ModelLevel_SpecialData> tmpSpecialDatas = tmpD.levelSpecialData;
        if (tmpSpecialDatas.Count > 0)
        {
            // A player who is already past the first special stage never gets its first-time
            // guide, so the flag is saved as shown.
            if (isFirstGuid && tmpD.lastLevelIndex() > tmpSpecialDatas[0].levelId)
            {
                PlayerUtils.Save("Special_Level_Guid_Show", 1);
            }

        }

        // Clicks are allowed again; waitForCenterLevel turns them off for a second while a node is
        // being centred.
        canButtonClick = true;
        HideTrainHintEffect();
        if (null != ModelLevel_ReadDatas.self.Data_interface)
        {
            // The return value isn't used here; resetPrevData clears the data interface's
            // previous-state data on every show.
            ModelLevel_ReadDatas.self.Data_interface.getInterface().GetNeedFlyStarNum();
            ModelLevel_ReadDatas.self.Data_interface.getInterface().resetPrevData();
        }
        ShowDoubleGiftBox();


        if (AldeniaManager.instance.aldeniaSDK.is4399()
            && GetIntParam("is4399", 0) == 1)
        {
            m_objectIs4399.SetActive(true);
            m_objectIsNot4399.SetActive(false);
        }
        else
        {
            m_objectIs4399.SetActive(false);
            m_objectIsNot4399.SetActive(true);
            m_objectIsNot4399.SetActive(false);
        }
        // Certain SDK channels hide the activity button.
        if (AldeniaManager.instance.aldeniaSDK.IsCX() || AldeniaManager.instance.aldeniaSDK.IsCU() || AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM())
        {
            ActivityBtnObj.SetActive(false);
        }
        else
        {
            ActivityBtnObj.SetActive(true);           
        }
    }


    public void OnClick4399()
    {
        AldeniaManager.instance.aldeniaSDK.ShowSignPage();
    }


    /// <summary>
    /// Returns the server parameter as an int, or defaultVal when the parameter table is null, the
    /// key is missing (it then parses an empty string) or the text isn't a number; for example, "7"
    /// gives 7 and "abc" gives the default.
    /// </summary>
    public static int GetIntParam(string key, int defaultVal)
    {
        if (null != ServerData.Dynamicparams)
        {
            string v_Ret = "";
            if (ServerData.Dynamicparams.ContainsKey(key))
                v_Ret = ServerData.Dynamicparams[key];

            int tmpVal = -1;
            if (int.TryParse(v_Ret, out tmpVal))
                defaultVal = tmpVal;
        }
        return defaultVal;
    }

    void ScrollToBottm()
    {
        ShowLittleLevelPage(0, true);
    }

    void Start()
    {
        refreshItems();
    }

    [ContextMenu("显示颜色变化")]
    public void changeColor()
    {
        newLevels[0].PlayNextLevelTween(RefreshLevelButton, null);
    }

    /// <summary>
    /// Editor helper that writes a sample special-stage config holding the same entry twice.
    /// </summary>
    [ContextMenu("生成XML")]
    public void CreateXML()
    {
        List<ModelLevel_SpecialData> specialDatas = new List<ModelLevel_SpecialData>();
        ModelLevel_SpecialData data = new ModelLevel_SpecialData();
        data.levelId = 1;
        data.positionId = 0;
        data.typeId = 1;
        data.time = 5;
        data.enterLevelId = -2;
        data.isDestory = 1;
        data.enterType = 0;
        specialDatas.Add(data);
        specialDatas.Add(data);
        FileUtil.writeConfigToFile(@"ModelLevelSepcialData", specialDatas, false);
    }

    /// <summary>
    /// 新关卡模式 刷新总页面
    /// </summary>
    /// <param name="isFirstEnter">是否是跳转到新页面</param>
    public void RefershNewLevelPage(bool isFirstEnter = false)
    {
        //控制特殊关卡的引导按钮，每次都要隐藏
        specailGuidShader.SetActive(false);
        if (!LayerActivity.active)
            BtnChristmas.SetActive(true);
        // lastLevel is loaded only when it isn't set yet; otherwise it keeps the value from the
        // previous refresh, so TrueRefresh can still see progress made since then.
        if (lastLevel <= 0)
            lastLevel = ModelLevel_ReadDatas.Alldata.lastLevelIndex();
        if (isFirstEnter)//第一次进来，需要跳转页面
        {
            // This assumes 20 levels per chapter: for example, lastLevel 45 gives chapter (45 - 1)
            // / 20 + 1 = 3; TrueRefresh may still replace it with GetNowChapter.
            chapterIndex = (lastLevel - 1) / 20 + 1;
        }

        TrueRefresh();
	}

    /// <summary>
    /// Rebuilds the current chapter: it hides the old special stages, picks the chapter, sizes the
    /// node pool, then plays the unlock animation or redraws the nodes, and starts the delayed
    /// special-stage and story coroutines.
    /// </summary>
    private void TrueRefresh()
    {
        // The dictionary is copied to a list before the loop, and each special stage is hidden;
        // RefershSpecialLevel shows the ones that still apply.
        List<KeyValuePair<int, GameObject>> oldSpecialValues = new List<KeyValuePair<int, GameObject>>(specialLevelDatas);
        foreach (KeyValuePair<int, GameObject> oldSpecialDatas in oldSpecialValues)
        {
            if (oldSpecialDatas.Value != null)
                oldSpecialDatas.Value.SetActive(false);
        }

        // An unset chapter, or progress made since the last refresh, moves the view to the current
        // chapter.
        if (chapterIndex <= 0 || lastLevel != ModelLevel_ReadDatas.Alldata.lastLevelIndex())
        {
            chapterIndex = ModelLevel_ReadDatas.Alldata.GetNowChapter();
        }
        int levelNumber = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
        chapterLabel.text = chapterNames[chapterIndex - 1];

        //增加第一关的节点
        if (levelContainer.Count < levelNumber)
        {
            for (int i = levelContainer.Count; i < levelNumber; i++)
            {
                GameObject temp = NGUITools.AddChild(mGrid.gameObject, littleLevelPrefab);
                levelContainer.Add(temp);
            }
        }
        for (int i = 0; i < levelContainer.Count; i++)
        {
            if (i < levelNumber)
                levelContainer[i].SetActive(true);
            else
                levelContainer[i].SetActive(false);
        }


        int firstLevel = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
        // New progress when nodes exist: the node of the previous latest level plays its gift and
        // unlock tween on the old newLevels list, and RefreshLevelButton runs only as the tween
        // callback.
        if (newLevels.Count != 0 && lastLevel > 0 && lastLevel != ModelLevel_ReadDatas.Alldata.lastLevelIndex())
        {
            // For example, lastLevel 23 in a chapter starting at 21 uses node 2, and node 1 is
            // passed as the previous node; node 0 gets null.
            if (lastLevel - firstLevel >= 0)
            {
                isListener = false;
                newLevels[lastLevel - firstLevel].ShowGift(true, newLevels[lastLevel - firstLevel].levelGift.transform, true);
                if (lastLevel - firstLevel - 1 >= 0)
                    newLevels[lastLevel - firstLevel].PlayNextLevelTween(RefreshLevelButton, newLevels[lastLevel - firstLevel - 1]);
                else
                    newLevels[lastLevel - firstLevel].PlayNextLevelTween(RefreshLevelButton, null);

                // lastLevel is updated only after the tween starts, so the same progress won't
                // animate twice.
                lastLevel = ModelLevel_ReadDatas.Alldata.lastLevelIndex();

                StartCoroutine(refreshWait());

                // A pending pass gift takes priority, so the story step is skipped in that case.
                if (!shouldShownGiftWhenEnable)
                {
                    Debug.Log("没有过关礼包，显示剧情");
                    StartCoroutine("showStory", lastLevel - firstLevel);
                }
                // Returns early so the story coroutine below doesn't start a second time.
                return;
            }
            else
            {
                // The previous latest level is in an earlier chapter, so the nodes are redrawn and
                // the first node shows its new-level effect.
                lastLevel = ModelLevel_ReadDatas.Alldata.lastLevelIndex();
                RefreshLevelButton();
                newLevels[0].openNewLevelEffect.SetActive(true);
            }
        }
        else
        {
            RefreshLevelButton();
        }

        StartCoroutine(refreshWait());


        Debug.Log("lastLevel:" + lastLevel);
        Debug.Log("first:" + firstLevel);

        // Index passed to showStory is the zero-based position of the latest level inside this
        // chapter.
        StartCoroutine("showStory", lastLevel - firstLevel);
    }

    /// <summary>
    /// Centres the view on the latest level: its one-based position in the chapter is clamped to
    /// 1..level count; for example, level 25 with the chapter starting at 21 gives 5.
    /// </summary>
    private void ResetLevelToCenter()
    {
        //重置到中间位置
        int chapter = ModelLevel_ReadDatas.Alldata.lastLevelIndex() - ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex) + 1;
        if (chapter < 1)
            chapter = 1;
        if (chapter > ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex))
        {
            chapter = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
        }
        ResetLevelShowPosition(chapter, true);
    }

    /// <summary>
    /// Waits 0.05 s so the node positions from the refresh are set before special stages are placed
    /// next to them.
    /// </summary>
    private IEnumerator refreshWait()
    {
        yield return new WaitForSeconds(0.05f);
        RefershSpecialLevel();
    }

    /// <summary>
    /// After 0.3 s, the data interface chooses between a story guide and the big gift or ad that
    /// shows on entry.
    /// </summary>
    private IEnumerator showStory(int index)
    {
        yield return new WaitForSeconds(0.3f);
        if (ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayModelLevelStory())
        {
            isInStory = true;
            // The finger is not shown when the index is 1.
            if (index == 1)
            {

            }
            else
            {
                newLevels[index].finger.SetActive(true);
                Debug.LogError("显示手指");
                newLevels[index].isShowFinger = true;
                // Remembered so the finger can show again when the player comes back from the
                // level detail page.
                showFingerInLevelDesc = true;//添加这个布尔变量为了返回的上一页面显示手指
            }
        }
        else
        {
            // The big gift shows only when a gift interface is registered, no pass gift is pending
            // and no special-stage guide is showing; if it doesn't show, an ad buy position opens.
            if (null != bigGiftInf && !shouldShownGiftWhenEnable & !isSpecialShow)
            {
                Debug.Log("index:" + index);
                if (!bigGiftInf.ShowEnterChooseLevelBigGifts(isFromRolePanel))
                {
                    AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(1);
                }
            }
        }
    }

    /// <summary>
    /// Takes a one-based position and picks the node to reset so the view stays within the chapter:
    /// positions below 3 use node 2, the last position uses the second-last node, and anything else
    /// uses node index - 1.
    /// </summary>
    public void ResetLevelShowPosition(int index, bool shouldWait = false)
    {
        int tmpIndex;
        if (index < 3)
        {
            newLevels[2].ResetPosition();
            tmpIndex = 2;
        }
        else if (index > ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex) - 1)
        {
            // For example, with 20 levels, position 20 resets node 18.
            newLevels[ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex) - 2].ResetPosition();
            tmpIndex = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex) - 2;
        }
        else
        {
            newLevels[index - 1].ResetPosition();
            tmpIndex = index - 1;
        }
        if (shouldWait)
        {
            // Stopped by name first so that only one click lock runs at a time; the transform
            // argument isn't read.
            StopCoroutine("waitForCenterLevel");
            StartCoroutine("waitForCenterLevel", newLevels[tmpIndex].transform);
        }
    }

    /// <summary>
    /// Blocks node clicks for one second while the view settles.
    /// </summary>
    private IEnumerator waitForCenterLevel(Transform tran)
    {
        canButtonClick = false;
        yield return new WaitForSeconds(1f);
        canButtonClick = true;
    }

    /// <summary>
    /// 刷新按钮
    /// </summary>
    private void RefreshLevelButton()
    {
        int levelNumber = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
        //章节数是 1-n
        int firstLevel = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);


        // New list each time, so every caller sees only the nodes of the current chapter in level
        // order.
        newLevels = new List<NewLevel>();
        for (int i = 0; i < levelNumber; i++)
        {
            NewLevel level = levelContainer[i].GetComponent<NewLevel>();
            // levelNodesPos is indexed by global level, starting from 0, so level N uses slot N -
            // 1.
            Vector2 levelPosition = levelPos.levelNodesPos[firstLevel - 1 + i];
            level.RefreshLevel(firstLevel + i, levelPosition);
            newLevels.Add(level);
        }

        // Each node draws its line to the next one, and any visible new-level effect turns on the
        // per-frame listener.
        for (int i = 0; i < newLevels.Count - 1; i++)
        {

            newLevels[i].RefreshLine(newLevels[i + 1]);
            if (newLevels[i].newLevelEffect.activeSelf)
            {
                isListener = true;
            }

        }
        if (newLevels[newLevels.Count - 1].newLevelEffect.activeSelf)
        {
            isListener = true;
        }

        // The last node has no next node, so it is called without an argument.
        newLevels[newLevels.Count - 1].RefreshLine();


        RefreshButton();
    }

    /// <summary>
    /// Places the special stages of levels that are in this chapter, already completed and inside
    /// the node pool; it shows the first-time guide once, and otherwise centres the view on the
    /// latest level.
    /// </summary>
    private void RefershSpecialLevel()
    {
        bool isShowLittleGuide = true;

        int firstLevel = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
        var allSpecial = ModelLevel_ReadDatas.Alldata.levelSpecialData;

        //加载特殊关卡单向到
        foreach (ModelLevel_SpecialData levelSpecialData in allSpecial)
        {
            if (levelSpecialData.levelId >= firstLevel
                && levelSpecialData.levelId <= ModelLevel_ReadDatas.Alldata.AlreadyCompleteLevel()
                && levelSpecialData.levelId < firstLevel + levelContainer.Count)
            {
                if (specialLevelDatas.ContainsKey(levelSpecialData.levelId))
                {
                    //只有在未到期且未完成的状态下才显示在Level界面
                    if (PlayerUtils.GetInt("Special_Level_EndTime" + levelSpecialData.levelId + "Completed?", 0) != 1
                    || levelSpecialData.isDestory != 0)
                    {
                        specialLevelDatas[levelSpecialData.levelId].gameObject.SetActive(true);
                        specialLevelDatas[levelSpecialData.levelId].GetComponent<SpecialLevel>().showLevel(levelSpecialData, levelPos.specialPos[levelSpecialData.positionId].x, null);
                    }

                }
                else
                {
                    //只有在未到期且未完成的状态下才显示在Level界面
                    if (PlayerUtils.GetInt("Special_Level_EndTime" + levelSpecialData.levelId + "Completed?", 0) != 1
                        || levelSpecialData.isDestory != 0)
                    {
                        // First time this stage shows: a copy is spawned at its configured
                        // position and stored by level id.
                        GameObject temp = NGUITools.AddChild(specialLevelContainer, specialLevel);
                        SpecialLevel tempSpecialLevel = temp.GetComponent<SpecialLevel>();
                        tempSpecialLevel.showLevel(levelSpecialData, levelPos.specialPos[levelSpecialData.positionId].x, null);
                        temp.transform.localPosition = levelPos.specialPos[levelSpecialData.positionId];
                        specialLevelDatas.Add(levelSpecialData.levelId, temp);
                        // The first-time guide places a second copy with the guide shader over the
                        // real one, at 1.08 scale.
                        if (PlayerUtils.GetInt("Special_Level_Guid_Show", 0) == 0)
                        {

                            //加载新特殊关卡的引导按钮
                            var tmp = NGUITools.AddChild(specialGuid, specialLevel);
                            var scpSpecialLevel = tmp.GetComponent<SpecialLevel>();
                            scpSpecialLevel.showLevel(levelSpecialData, levelPos.specialPos[levelSpecialData.positionId].x, specailGuidShader);
                            tmp.transform.position = temp.transform.position;
                            tmp.transform.localScale = Vector3.one * 0.9f * 1.2f;
                            specailGuidShader.SetActive(true);

                            BtnChristmas.SetActive(false);
                            // It also blocks OnClose, saves the guide flag so it shows only once,
                            // suppresses centring and keeps showStory from opening the big gift.
                            isInForce = true;

                            PlayerUtils.Save("Special_Level_Guid_Show", 1);
                            isShowLittleGuide = false;
                            isSpecialShow = true;

                        }
                    }

                }

            }
        }

        if (isShowLittleGuide)
        {

            ResetLevelToCenter();
        }

    }

    /// <summary>
    /// Closes any note and saves the current time and the seconds counted toward the next unit,
    /// which Awake reads back to add the time spent away.
    /// </summary>
    void OnDisable()
    {
        hideNote(false);

        string tmpDate = "";

        int tmpYear = DateTime.Now.Year;
        int tmpMonth = DateTime.Now.Month;
        int tmpHour = DateTime.Now.Hour;
        int tmpMin = DateTime.Now.Minute;
        int tmpSec = DateTime.Now.Second;
        int tmpDay = DateTime.Now.Day;
        // Written as year-month-day hour:minute:second without zero padding; Awake reads it back
        // with DateTime.Parse.
        tmpDate = tmpYear
                            + "-" + tmpMonth
                            + "-" + tmpDay
                            + " " + tmpHour
                            + ":" + tmpMin
                            + ":" + tmpSec
                            + "";
        //保存最近的体力添加时间
        PlayerPrefs.SetString(MD5Code.Encode("last_physic_add_time"), MD5Code.Encode(tmpDate));
        // Stored as whole seconds; the fraction of a second is dropped.
        PlayerPrefs.SetString(MD5Code.Encode("last_physic_time_gap"), MD5Code.Encode(((int)countGap) + ""));
        PlayerPrefs.Save();
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemChange);
        GameEventDispatcher.removeListener("LevelStatueEvent", OnLevelStatueChangeEvent);
        GameEventDispatcher.removeListener("GameLevelDataLoadEndEvent", OnDataLoadEvent);
    }

    /// <summary>
    /// Runs every frame: it advances the energy timer, updates the next-chapter arrow and the
    /// latest-node effect from node positions, and redraws the red dots of the training, badge and
    /// enchant buttons.
    /// </summary>
    void Update()
    {
        OnTime();
        onListenerNextButton();
        onListenerNewLevel();

        //快速浏览的时候使用
        if (Input.GetKeyDown(KeyCode.O))
        {
            OnClickNextChapter();
        }

        int tmpNum = 0;
        //训练营
        bool bOk = GameDataManager.getCurrentChannel() == GameChannel.RENREN;
        tmpNum = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetTrainCanUpgradeNum();
        RedPointTrain.SetActive(tmpNum > 0);
        lblRedNumTrain.text = tmpNum+"";
        tmpNum = ModelLevel_ReadDatas.self.Data_interface.getInterface().GetOwnCupNum();
        RedPointBadge.SetActive(tmpNum > 0);
        lblRedNumBadge.text = tmpNum + "";

        RedPointEnchant.SetActive(ModelLevel_ReadDatas.self.Data_interface.getInterface().IsWeaponEnchantable());
        // The enchant red dot always shows the number 1 when it is visible.
        lblRedNumEnchant.text = "1";
    }
    #endregion

    public void RefreshBigLevels(int type, bool showAnima = true)
    {
    }

    public void ShowLittleLevelPage(int bigLevelId, bool force)
    {

    }
    /// <summary>
    /// 体力倒计时相关
    /// </summary>
    private void OnTime()
    {
        if (!isShowTime)
        {
            EnargyCountDownLabel.text = "已满";
        }
        else
        {
            EnargyCountDownLabel.gameObject.SetActive(true);
            ts = DateTime.Now - lastTime;
            countGap += ts.TotalSeconds;
            lastTime = DateTime.Now;

            if (countGap >= StatardTimeGap * 60)
            {
                int addPhy = (int)countGap / 60 / StatardTimeGap;
                countGap -= addPhy * 60 * StatardTimeGap;

                int phisicsNumber = ItemManager.instance.GetItem(ItemID.Item_Phisics_Num).Count;
                // Clamps the grant so the count doesn't go past 100, and never below 0.
                addPhy = Mathf.Max(0, Mathf.Min(addPhy, 100 - phisicsNumber));
                if (isShowTime)
                {
                    ItemManager.instance.AddItem(ItemID.Item_Phisics_Num, addPhy);

                    if (ItemManager.instance.GetItem(ItemID.Item_Phisics_Num).Count < ModelLevel_AddPhysicles.MaxPHY)
                    {
                        isShowTime = true;
                    }
                    else
                    {
                        // At the cap the timer stops and resets, so time spent full never adds up.
                        isShowTime = false;
                        countGap = 0;
                        lastTime = DateTime.Now;
                    }
                }
            }
            // Seconds left; for example, 300 - 100 = 200 shows as 03:20.
            tmp = StatardTimeGap * 60 - countGap;

            // A negative countGap would push the remaining time past one interval, so it is
            // clamped and the timer restarts.
            if (tmp > StatardTimeGap * 60)
            {
                tmp = StatardTimeGap * 60;
                lastTime = DateTime.Now;
                countGap = 0;
            }
            EnargyCountDownLabel.text = ((int)(tmp / 60)).ToString("D2") + ":" + ((int)(tmp % 60)).ToString("D2");
        }
    }

    /// <summary>
    /// A call with the same type does nothing, so PreGameType keeps the real previous mode.
    /// </summary>
    public void setGameType(int ttype)
    {
        if (GameType == ttype)
            return;

        PreGameType = GameType;
        GameType = ttype;
    }

    public int getGameType()
    {
        return GameType;
    }

    /// <summary>
    /// Fills the three counters once in Start; after that, OnItemChange keeps them current.
    /// </summary>
    private void refreshItems()
    {
        AddDiamondLabel.text = ItemManager.instance.GetItem(ItemID.Item_Diamond).Count.ToString();
        AddCoinLabel.text = ItemManager.instance.GetItem(ItemID.Item_Coin).Count.ToString();
        int phisicsNumber = ItemManager.instance.GetItem(ItemID.Item_Phisics_Num).Count;
        AddEnargyLabel.text = "x" + phisicsNumber.ToString();
    }

    public void SetSpineBtmBtnValid(bool state)
    {
        
        for (int i = 0; i < vecSpineSnowBtn.Length; i++)
        {
            self.vecSpineSnowBtn[i].gameObject.SetActive(state);
        }
    }

    public void SetFallSnowValid(bool state)
    {
    }

    public void SetSelfValid(bool state)
    {
        gameObject.SetActive(state);
    }

    #region 监听事件
    /// <summary>
    /// Big-level events call RefreshBigLevels. Little-level events flag a pass gift, may move one
    /// hidden level into the shown list, and set the level-5 note flag.
    /// </summary>
    public void OnLevelStatueChangeEvent(object sender, GameEvent evt)
    {
        LevelStatueEvent modelEvent = (LevelStatueEvent)evt;
        if (modelEvent.isBigLevel)
        {
            RefreshBigLevels(GameType, true);
        }
        else
        {
            LittleLevelData littleLevelData;
            int tmpId = modelEvent.levelId;

            int nextId = curSelectLevelId + 1;
            littleLevelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(tmpId);

            //如果通关之后是礼包关卡，那么在剧情对话出现之后显示礼包
            shouldShownGiftWhenEnable = false;
            // A completed level with a gift is remembered so TrueRefresh and showStory hold back
            // the story and big gift for it.
            if (littleLevelData.LevelStatue == LockState.Complete)
            {
                if (littleLevelData.levelGift > 0)
                {
                    showGiftLevelId = littleLevelData.id;
                    shouldShownGiftWhenEnable = true;
                }
            }

            if (ModelLevel_ReadDatas.Alldata.littleLevelHideDatas.ContainsKey(curShowBigLevelId)
                && ModelLevel_ReadDatas.Alldata.littleLevelHideDatas[curShowBigLevelId].Count > 0)
            {
                int staticNum = 0;
                int litleLevelDataCount = littleLeveLDatas.Count;
                int maxNum = litleLevelDataCount - 1;
                // Counts the Close levels at the end of the list, from the back; at the first
                // level that isn't closed, it stops.
                for (int i = maxNum; i >= 0; i--)
                {
                    littleLevelData = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(littleLeveLDatas[i]);
                    if (littleLevelData.LevelStatue == LockState.Close)
                    {
                        staticNum++;
                    }
                    else
                    {
                        break;
                    }
                }
                // With fewer than 3 closed levels at the end, the first hidden id moves to the
                // shown list; for example, two closed at the end reveals one more.
                if (staticNum < 3)
                {
                    int needMoveNum = ModelLevel_ReadDatas.Alldata.littleLevelHideDatas[curShowBigLevelId][0];

                    ModelLevel_ReadDatas.Alldata.littleLevelHideDatas[curShowBigLevelId].Remove(needMoveNum);
                    ModelLevel_ReadDatas.Alldata.littleLevelShowDatas[curShowBigLevelId].Add(needMoveNum);
                }
            }

            lastFinishLevelIndex = modelEvent.levelId;
            if (modelEvent.isSuccess)
            {
                // A successful clear of level 4 sets the flag that checkEndlessStatue reads.
                bool canShowLevel5Notice = modelEvent.levelId == 4;
                needShowNoteForLevel5 = canShowLevel5Notice;
            }
        }
    }

    public void OnItemChange(object sender, GameEvent evt)
    {
        ItemID tmpId = (evt as ItemCountChangeEvent).itemId;
        // Pet items in the range from Pet_Ye_Hua up to Pet_Baby_Long open the download view when
        // their model is missing, but only while the egg panel and this panel are both open.
        if (tmpId >= ItemID.Pet_Ye_Hua
            && tmpId < ItemID.Pet_Baby_Long
            && null != OpenEggUI.instance
            && UIManager.instance.GetPanel("OpenEggUI").activeSelf
            && UIManager.instance.GetPanel(Name).activeSelf)
        {
            PetModelManager tmpMM = PetModelManager.SharedPetModelManager();
            if (!tmpMM.HasPetModel(tmpId))
            {
                PetDownloadUI.Show(tmpId, true, -1);
            }
        }

        switch (tmpId)
        {
            case ItemID.Item_Coin:
                AddCoinLabel.text = ItemManager.instance.GetItem(tmpId).Count.ToString();
                break;
            case ItemID.Item_Diamond:
                AddDiamondLabel.text = ItemManager.instance.GetItem(tmpId).Count.ToString();
                break;
            case ItemID.Item_Phisics_Num:
                {
                    int phisicsNumber = ItemManager.instance.GetItem(ItemID.Item_Phisics_Num).Count;
                    AddEnargyLabel.text = "x" + phisicsNumber.ToString();
                    // Below the cap, the countdown starts fresh only if it was stopped, so a
                    // countdown already running keeps its progress.
                    if (phisicsNumber < ModelLevel_AddPhysicles.MaxPHY)
                    {
                        EnargyCountDownLabel.gameObject.SetActive(true);

                        if (!isShowTime)
                        {
                            lastTime = DateTime.Now;
                            countGap = 0;
                        }
                        isShowTime = true;
                    }
                    else
                    {
                        EnargyCountDownLabel.text = "已满";
                        isShowTime = false;
                    }
                    break;
                }
        }
    }



    public void OnDataLoadEvent(object sender, GameEvent evt)
    {
    }
    #endregion

    #region 特殊关卡
    /// <summary>
    /// Reads the per-level flag saved by NoteForLevel; if the text fails to parse, TryParse sets
    /// tmpi to 0, so the result is false.
    /// </summary>
    public bool hasNoticeForLevel(int level)
    {
        int tmpi = -1;
        string tmps = MD5Code.Decode(PlayerPrefs.GetString("n_level_" + level, MD5Code.Decode("-1")));
        int.TryParse(tmps, out tmpi);
        return tmpi > 0;
    }

    public void NoteForLevel(int level)
    {
        PlayerPrefs.SetString("n_level_" + level, MD5Code.Encode("1"));
    }

    /// <summary>
    /// With force, the note content object is hidden directly; otherwise the note's own hide is
    /// called if mNoteInfo is set.
    /// </summary>
    public void hideNote(bool force = false)
    {
        if (force)
        {
            mNoteInfo.rlContent.SetActive(false);
        }
        else
        {
            if (mNoteInfo != null)
                mNoteInfo.hide();
        }
    }

    private void checkEndlessStatue()
    {
        if (needShowNoteForLevel5)
        {
            if (hasNoticeForLevel(5))
            {
                mNoteInfo.show("恭喜你，已经完成教学内容，新的模式已经开启，快去试试吧。");
                NoteForLevel(5);
            }
        }
    }
    #endregion

    #region 监听体验版模式切换、新关卡的出现
	/// <summary>
	/// The next arrow shows once the last node's world y drops below 0.5 and this isn't the last
	/// chapter. It hides above 0.5 when the chapter's final level is still locked; for example,
	/// levels 21 to 40 with 35 unlocked hide it.
	/// </summary>
	private void onListenerNextButton()
    {
        int numberInChapter = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
        int firstLevelInChapter = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
        float lastTran = newLevels[numberInChapter - 1].transform.position.y;
        if (lastTran < 0.5 && !chapterButtons[1].activeSelf && chapterIndex < chapterNames.Length)
        {
            chapterButtons[1].SetActive(true);
        }
        else if (lastTran > 0.5 && chapterButtons[1].activeSelf && numberInChapter + firstLevelInChapter - 1 > ModelLevel_ReadDatas.Alldata.lastLevelIndex())
        {
            chapterButtons[1].SetActive(false);
        }
    }

    //新关卡出现时让其闪烁
    private void onListenerNewLevel()
    {
        if (isListener)
        {
            int numberInChapter = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
            int firstLevelInChapter = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
            // This local copy holds the live value and hides the lastLevel field for the rest of
            // the method.
            int lastLevel = ModelLevel_ReadDatas.Alldata.lastLevelIndex();

          
            if (lastLevel >= firstLevelInChapter && lastLevel < firstLevelInChapter + numberInChapter)
            {
                float tmpY = newLevels[lastLevel - firstLevelInChapter].transform.position.y;
                // The effect turns off while the latest node's world y is above 0.6 and back on at
                // or below it.
                if (tmpY > 0.6 && newLevels[lastLevel - firstLevelInChapter].newLevelEffect.activeSelf)
                    newLevels[lastLevel - firstLevelInChapter].controlNewLevelEffect(false);
                else if (tmpY <= 0.6 && !newLevels[lastLevel - firstLevelInChapter].newLevelEffect.activeSelf)
                    newLevels[lastLevel - firstLevelInChapter].controlNewLevelEffect(true);
            }
        }
    }

    /// <summary>
    /// 刷新章节切换按钮
    /// </summary>
    private void RefreshButton()
    {
        int numberInChapter = ModelLevel_ReadDatas.Alldata.GetChapterLevelNumber(chapterIndex);
        int firstLevelInChapter = ModelLevel_ReadDatas.Alldata.FirstLevelInChapter(chapterIndex);
        // The previous arrow hides on chapter 1 and the next arrow on the last chapter; the next
        // arrow also hides while this chapter's final level is still locked.
        if (chapterIndex == 1)
        {
            chapterButtons[0].SetActive(false);
            chapterButtons[1].SetActive(true);
        }
        else if (chapterIndex == chapterNames.Length)
        {
            chapterButtons[0].SetActive(true);
            chapterButtons[1].SetActive(false);
        }
        else
        {
            chapterButtons[0].SetActive(true);
            chapterButtons[1].SetActive(true);
        }
        if (numberInChapter + firstLevelInChapter - 1 > ModelLevel_ReadDatas.Alldata.lastLevelIndex())
        {
            chapterButtons[1].SetActive(false);
        }
    }
    #endregion

    #region "新关卡开启展示"
    /// <summary>
    /// Finds the node by parsing its id label as a number; int.Parse throws if a label isn't a
    /// number. Only the first match plays the effect.
    /// </summary>
    public void ShowOpenNewLevelEffect(int levelID)
    {
        foreach (var tmpLevel in newLevels)
        {
            if (int.Parse(tmpLevel.levelIdLabel.text) == levelID)
            {
                tmpLevel.ShowOpenNewEffect();
                break;
            }
        }
    }

    /// <summary>
    /// The iOS branch hides the prize cup, shows the video button and red dot, and moves the button
    /// row and PVE button to their iOS positions. The other branch shows the Android video button
    /// when it is available and shows the PVE button only if the server flag is on, the channel
    /// isn't excluded and there is an internet connection.
    /// </summary>
    private void CheckIosHandle()
    {
        if (ModelLevel_ReadDatas.self.Data_interface.getInterface().GetIsIos())
        {
            objPriceCup.SetActive(false);
            objIosVideoBtn.SetActive(true); 
            transButtonContent.transform.localPosition = m_IosContentPos;
            objPVEBtn.transform.localPosition = m_PVEBtnPos;
            objPVEBtn.SetActive(true);
            OnlineComplainBtnObj.SetActive(false);
            objRedPoint.SetActive(true);
            objAndroidVideoBtn.SetActive(false);
        }
        else
        {
            if (ModelLevel_ReadDatas.self.Data_interface.getInterface().IsCanPlayAndroidVideo())
            {
                objAndroidVideoBtn.SetActive(true);
                objandroidRedPoint.SetActive(true);
            }
            else
            {
                objAndroidVideoBtn.SetActive(false);
                objandroidRedPoint.SetActive(false);
            }
            objPriceCup.SetActive(true);
            objIosVideoBtn.SetActive(false);
            transButtonContent.transform.localPosition = m_AdrContentPos;
            if (ServerData.GetBoolParam("isPVEBtnShow", true) && !ModelLevel_ReadDatas.self.Data_interface.IsOppoChannel && AldeniaManager.instance.aldeniaSDK.IsHaveInternet)
            {
                self.tweenPosBtnPVE.gameObject.SetActive(true);
                self.tweenPosBtnPVE.ResetToBeginning();
                self.tweenPosBtnPVE.PlayForward();
            }
            else
            {
                self.tweenPosBtnPVE.gameObject.SetActive(false);
            }
            if (AldeniaManager.instance.aldeniaSDK.IsCM())
            {
                OnlineComplainBtnObj.SetActive(false);
            }
            else
            {
                OnlineComplainBtnObj.SetActive(true); 
                OnlineComplainBtnObj.SetActive(false);
            }
            objRedPoint.SetActive(false);
        }
    }
    public void OnClickPlayVideoBtn()
    {
        // The iOS red dot clears whenever the video callback runs.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayVideo(-7, 1, 10, () =>
        {
            objRedPoint.SetActive(false);
        });
    }
    public void OnClickPlayAndroidVideo()
    {
        // The Android red dot clears only when the video reports success.
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAndroidVideo(-7, 1, 10, (_result) =>
        {
            if (_result)
            { 
                objandroidRedPoint.SetActive(false);
            }
        });
    }
    #endregion
}
