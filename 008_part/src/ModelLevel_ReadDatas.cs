/*
 * Loads the level config tables (missions, conditions, drops, big levels, little levels, gifts and
 * special data) into the shared static Alldata. It also keeps each little level's lock state,
 * stars and counters in PlayerPrefs and provides the level list UI items. Initialize fills
 * everything through readAllDatas. Each table loader passes OnCfgUpdateResult to
 * FileUtil.loadConfig, so when a table name is reported back, only that part of Alldata is cleared
 * and reloaded. Unlocking writes Open states and then reloads all data. An ITEM_LEVEL_UP count
 * change unlocks levels up to the new count, unless SaveState has just set a one-shot skip flag.
 */
using UnityEngine;
using System.Collections.Generic;

//该脚本拿来写加载历史数据、加载配置配表，最长使用一次加载三个代码模块所用到的历史与配表数据
public class ModelLevel_ReadDatas: MonoBehaviour
{
    /// <summary>
    /// Static and shared with the UI item classes. readAllDatas clears and refills it, and each
    /// reload builds new LittleLevelData objects from PlayerPrefs.
    /// </summary>
    public static DatasClass Alldata=new DatasClass();//存放所有的历史记录
    /// <summary>
    /// Null until Initialize runs, so RefreshCurLevelState must not be called before Initialize.
    /// </summary>
    public ModelLevel_Interface Data_interface;//获取自身游戏存档历史记录或计算得到的数据的接口
    /// <summary>
    /// Set in Awake. The static unlock methods reload data through it only when it is non-null.
    /// </summary>
    public static ModelLevel_ReadDatas self;
    /// <summary>
    /// Set to true in Initialize when Alldata holds no big level; nothing here sets it back to
    /// false.
    /// </summary>
    [HideInInspector]
    public bool onlyLittleLevel = false;

    /// <summary>
    /// Only stored and returned through setEndlessPermit and getPermission; it starts as true.
    /// </summary>
    [HideInInspector]
    private bool EndlessPermit = true;

    /// <summary>
    /// The listener added here is removed in OnDestroy, so a destroyed instance stops reacting to
    /// item count changes.
    /// </summary>
    void Awake()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemAddEvent);
        self = this;
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemAddEvent);
    }

    public void setEndlessPermit(bool isPermit)
    {
        EndlessPermit = isPermit;
    }

    public bool getPermission()
    {
        return EndlessPermit;
    }

    /// <summary>
    /// Order matters: Data_interface exists before any later state check, Alldata is filled before
    /// onlyLittleLevel is judged, and Callarix_ReadDatas starts only after this data is loaded.
    /// </summary>
    public void Initialize()
    {
        Data_interface = new ModelLevel_Interface();
        readAllDatas();
        // if配表存在小关卡且表里不存在大关卡时
        if (!Alldata.HasBigLevel())
        {
            onlyLittleLevel = true;
        }
		// Needs Callarix_ReadDatas.self to be set already, or this line throws.
		Callarix_ReadDatas.self.Initialize();
    }

    /// <summary>
    /// Alldata is cleared first so the keyed Add calls below do not meet keys left from an earlier
    /// load. readBigLevels also loads little levels and dispatches GameLevelDataLoadEndEvent, and
    /// that happens before the gift and special-data tables are read here.
    /// </summary>
    void readAllDatas()
    {
        Alldata.Clear();
        readAllMissionConfig();
        readAllConditionConfig();
        readAllDropConfig();

        this.readBigLevels();
		
		LoadGiftConfig();
        readLevelSpecialData();
    }



    /// <summary>
    /// Appends to levelSpecialData without clearing it, so a reload must clear the list first, as
    /// OnCfgUpdateResult does.
    /// </summary>
    void readLevelSpecialData()
    {
        List<ModelLevel_SpecialData> cfgData = new List<ModelLevel_SpecialData>();
        // FileUtil.loadConfig fills cfgData by ref and also takes OnCfgUpdateResult, which is
        // later called with a config name so the matching table can be rebuilt.
        FileUtil.loadConfig("ModelLevelSepcialData", ref cfgData, OnCfgUpdateResult);
        
        foreach (var levelSpecialData in cfgData)
        {
            Alldata.levelSpecialData.Add(levelSpecialData);
        }
    }

    /// <summary>
    /// Routes a reported config name to its loader. Each branch first clears exactly the
    /// collections that loader refills; a name matching no branch is ignored.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "ModelLevelSepcialData")
        {
            Alldata.levelSpecialData.Clear();
            readLevelSpecialData();
        }
        else if (cfgName == "MissionConfig")
        {
            Alldata.MissionList.Clear();
            onLoadLevelMissionsResult();
        }
        else if (cfgName == "LevelConditionConfig")
        {
            Alldata.conditions.Clear();
            onLoadConditionsResult();
        }
        else if (cfgName == "DropConfig")
        {
            Alldata.DropLists.Clear();
            onLoadLevelDropResult();
        }
        else if (cfgName == "biglevel")
        {
            // The little-level collections are cleared too, because onLoadBigLevelResult ends by
            // calling readLittleLevels, which refills them. bigLevelShowDatas must be empty
            // because keys 0 and 1 are added without a check.
            Alldata.bigDatas.Clear();
            Alldata.bigLevelShowDatas.Clear();
            Alldata.littleDatas.Clear();
            Alldata.littleLevelShowDatas.Clear();
            Alldata.littleLevelHideDatas.Clear();
            onLoadBigLevelResult();
        }
        else if (cfgName == "littleLevel")
        {
            // Only the little-level collections are cleared; the big-level data stays as it is.
            Alldata.littleDatas.Clear();
            Alldata.littleLevelShowDatas.Clear();
            Alldata.littleLevelHideDatas.Clear();
            onLoadLittleLevelResult();
        }
		else if (cfgName == "GiftConfig")
        {
            Alldata.giftInfos.Clear();
            OnLoadGiftConfigResult();
        }
    }

    void readAllMissionConfig()
    {
        onLoadLevelMissionsResult();
    }

    /// <summary>
    /// Adds one entry per MissionConfig row, keyed by Mission_Index.
    /// </summary>
    public void onLoadLevelMissionsResult()
    {
        List<LevelMission> cfgData = new List<LevelMission>();
        FileUtil.loadConfig("MissionConfig", ref cfgData, OnCfgUpdateResult);
        int count = cfgData.Count;
        int vali = GameDataManager.getVali(G_DataType.TEMP_7, false);
        for (int i = 0; i < count; i++)
        {
            LevelMission Data = cfgData[i];
            Alldata.MissionList.Add(Data.Mission_Index, Data);
        }
    }

    void readAllConditionConfig()
    {
        onLoadConditionsResult();
    }

    public void onLoadConditionsResult()
    { 
        List<LevelConditions> cfgData = new List<LevelConditions>();
        FileUtil.loadConfig("LevelConditionConfig", ref cfgData, OnCfgUpdateResult);
        
        // Walks the rows with an explicit enumerator and disposes it after the loop; each row goes
        // in under its Condition_Index.
        List<LevelConditions>.Enumerator enu = cfgData.GetEnumerator();
        while (enu.MoveNext())
        { 
            LevelConditions Data = enu.Current;
            Alldata.conditions.Add(Data.Condition_Index, Data);        
        }
        enu.Dispose();
    }

    void readAllDropConfig()
    {
        onLoadLevelDropResult();
    }

    public void onLoadLevelDropResult()
    {
        // Same pattern as the condition loader, keyed by Item_Index.
        List<DropItem> cfgData = new List<DropItem>();
        FileUtil.loadConfig("DropConfig", ref cfgData, OnCfgUpdateResult);
        
        List<DropItem>.Enumerator enu = cfgData.GetEnumerator();
        while (enu.MoveNext())
        {
            DropItem Data = enu.Current;
            Alldata.DropLists.Add(Data.Item_Index, Data);
        }
        enu.Dispose();
    }

    void readAllRewardConfig()
    {
    }

    public void onLoadLevelRewardsResult(List<DropItem> ret, bool flag=false)
    {
    }

    void readBigLevels()
    {
        onLoadBigLevelResult();
    }

    /// <summary>
    /// Groups big level ids by type in bigLevelShowDatas. Keys 0 and 1 (TYPE_NORMAL, TYPE_ACTIVITY)
    /// always exist, even if they stay empty; other types get a list the first time they appear.
    /// Example: rows (levelID 1, type 0), (2, 0), (3, 1) give {0:[1,2], 1:[3]}.
    /// </summary>
    public void onLoadBigLevelResult()
    {
        List<BigLevelData> cfgData = new List<BigLevelData>();
        FileUtil.loadConfig("biglevel", ref cfgData, OnCfgUpdateResult);
        int count = cfgData.Count;
        Alldata.bigLevelShowDatas.Add(0, new List<int>());
        Alldata.bigLevelShowDatas.Add(1, new List<int>());
        for (int i = 0; i < count; i++)
        {
            BigLevelData data = cfgData[i];
            Alldata.AddBigLevelData(data);
            if (!Alldata.bigLevelShowDatas.ContainsKey(data.type))
            {
                Alldata.bigLevelShowDatas.Add(data.type, new List<int>());
            }
            Alldata.bigLevelShowDatas[data.type].Add(data.levelID);
        }
        // Chained here, so every big-level reload also rebuilds all little levels.
        readLittleLevels();
    }

    void readLittleLevels()
    {
        onLoadLittleLevelResult();
    }

    /// <summary>
    /// Builds a LittleLevelData for each row, then sorts level ids per big level into shown and
    /// hidden lists. Open and Complete levels are always shown. Of the other levels, only the first
    /// three per big level, in row order, are shown and the rest are hidden. Example: big level 5
    /// with 10 Complete, 11 Open and 12 to 15 in other states gives shown [10,11,12,13,14] and
    /// hidden [15].
    /// </summary>
    public void onLoadLittleLevelResult()
    {
        List<LittleConfigTmp> cfgData = new List<LittleConfigTmp>();
        FileUtil.loadConfig("littleLevel", ref cfgData, OnCfgUpdateResult);
        
        LittleConfigTmp tmp;
        LittleLevelData data;
        // Local to this call, so the limit of three counts afresh on each load.
        Dictionary<int, int> bigLvNum = new Dictionary<int, int>();
        for (int i = 0; i < cfgData.Count; i++)
        {
            data = new LittleLevelData();
            tmp = cfgData[i];
            // Passing false makes parse run Init, which reads the saved state, stars and counters
            // from PlayerPrefs.
            data.parse(tmp, false);

            // Level 1 is never left Close. Assigning through LevelStatue saves the state through
            // SaveState and dispatches a LevelStatueEvent.
            if (1 == data.id&&data.LevelStatue == LockState.Close)
            {
                data.LevelStatue = LockState.Open;
            }

            Alldata.AddLittleLevelData(data);
            if (!Alldata.littleLevelShowDatas.ContainsKey(data.bigLevelId))
                Alldata.littleLevelShowDatas.Add(data.bigLevelId, new List<int>());
            if (data.LevelStatue == LockState.Open || data.LevelStatue == LockState.Complete)
                Alldata.littleLevelShowDatas[data.bigLevelId].Add(data.id);
            else
            {
                if (!bigLvNum.ContainsKey(data.bigLevelId))
                {
                    bigLvNum.Add(data.bigLevelId, 0);
                }
                if (bigLvNum[data.bigLevelId] < 3)
                {
                    bigLvNum[data.bigLevelId]++;
                    Alldata.littleLevelShowDatas[data.bigLevelId].Add(data.id);
                }
                else
                {
                    if (!Alldata.littleLevelHideDatas.ContainsKey(data.bigLevelId))
                        Alldata.littleLevelHideDatas.Add(data.bigLevelId, new List<int>());
                    Alldata.littleLevelHideDatas[data.bigLevelId].Add(data.id);
                }
            }
        }

        // Dispatched after every little level is loaded; in a full readAllDatas, this happens
        // before gifts and special data are read.
        GameEventDispatcher.dispatcherEvent("GameLevelDataLoadEndEvent", new GameLevelDataLoadEndEvent());
    }

    /// <summary>
    /// 读取礼包数据
    /// </summary>
    private void LoadGiftConfig()
    {
        OnLoadGiftConfigResult();
    }

    /// <summary>
    /// Converts each GiftConfig row into a LevelGiftInfo keyed by giftId. rewardIds is split on
    /// commas and only positive integers are kept, so "3,abc,0,7" gives [3,7]. isGuid is true only
    /// when isGuide equals 1.
    /// </summary>
    public void OnLoadGiftConfigResult()
    {
        List<GiftConfigTmp> cfgData = new List<GiftConfigTmp>();
        FileUtil.loadConfig("GiftConfig", ref cfgData, OnCfgUpdateResult);
        int count = cfgData.Count;
        for (int i = 0; i < count; i ++)
        {
            GiftConfigTmp data = cfgData[i];
            LevelGiftInfo info = new LevelGiftInfo();
            info.rewardIds = new List<int>();
            info.giftId = data.giftId;
            info.showMsg = data.showMsg;
            info.type = data.type;
            info.pageId = data.pageType;
            info.isGuid = data.isGuide == 1;
            string[] strs = data.rewardIds.Split(',');
            for (int j = 0, k = strs.Length; j < k; j ++)
            {
                int n = -1;
                // int.TryParse sets n to 0 on failure, and the n > 0 test then drops it.
                int.TryParse(strs[j], out n);
                if (n > 0)
                {
                    info.rewardIds.Add(n);
                }
            }
            
            Alldata.giftInfos.Add(info.giftId, info);
        }
    }
	
    /// <summary>
    /// levelIndex is a zero-based index into levellist and must be in range. A Close level becomes
    /// Open if it is first in the list, Lock if the level before it is Complete, and otherwise
    /// stays Close. A Lock level then opens once levelOpenCondition is at most the stars from
    /// Data_interface. Example: index 2, previous Complete, condition 20, stars 25 goes from Close
    /// to Lock to Open in one call, and each step is saved and dispatched.
    /// </summary>
    public void RefreshCurLevelState(int levelIndex, List<LittleLevelData> levellist)
    {
        LittleLevelData data = levellist[levelIndex];
        if (data.LevelStatue == LockState.Close)
        {
            data.LevelStatue = levelIndex > 0 ? 
                    (levellist[levelIndex - 1].LevelStatue == LockState.Complete ? LockState.Lock : LockState.Close) : LockState.Open;
        }
        if (data.LevelStatue == LockState.Lock&&
            data.levelOpenCondition <= Data_interface.GetGameStars())
        {
            data.LevelStatue = LockState.Open;
        }
    }

    /// <summary>
    /// Opens each existing level with id 1 to level that is Close or Lock; Open and Complete levels
    /// stay untouched and missing ids are skipped. SaveState runs with no event, and the full
    /// reload afterwards rebuilds the data, even when level is 0 or below and nothing changed.
    /// </summary>
    public static void SaveLevelUnlockTo(int level)
    {
        int i = 1;
        LittleLevelData data;
        for (; i <= level; i++)
        {
            data = Alldata.GetLittleLevelData(i);
            if (data != null)
            {
                if (data.LevelStatue == LockState.Close
                    || data.LevelStatue == LockState.Lock)
                {
                    data.SaveState(LockState.Open, false);
                }
            }
        }

        if (self != null) self.readAllDatas();
    }

    /// <summary>
    /// Opens the level-1 ids after the current completed level. Example: current 10 and level 4
    /// opens 11, 12 and 13; a level of 1 or less opens none but still reloads.
    /// </summary>
    public static void SaveLevelUnlockBy(int level)
    {
        int curLevelId = ModelLevel_Interface.getCurComplevelId();
        LittleLevelData data;
        for (int i = 1; i < level; i ++)
        {
            data = Alldata.GetLittleLevelData(curLevelId + i);
            if (data != null)
            {
                if (data.LevelStatue == LockState.Close
                    || data.LevelStatue == LockState.Lock)
                {
                    data.SaveState(LockState.Open, false);
                }
            }
        }

        if (self != null) self.readAllDatas();
    }

    /// <summary>
    /// evt must be an ItemCountChangeEvent, or the cast throws. The DontDoGameLevelAddEvent flag
    /// that SaveState stores makes this skip one ITEM_LEVEL_UP change and clear the flag. Otherwise
    /// levels up to the item's count are unlocked.
    /// </summary>
    public void OnItemAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        ItemID id = e.itemId;
        Item item = ItemManager.instance.GetItem(id);
        if (id == ItemID.ITEM_LEVEL_UP)
        {
            if (PlayerUtils.GetInt("DontDoGameLevelAddEvent", 0) == 1)
            {
                PlayerUtils.Save("DontDoGameLevelAddEvent", 0);
            }
            else
            {
                SaveLevelUnlockTo(item.Count);
            }
        }
    }
}

/// <summary>
/// One big level row. BigLevelItemUI shows the completed texts when levelState is 100, and type
/// chooses the bigLevelShowDatas group.
/// </summary>
public class BigLevelData
{
    public int levelID;
    public string levelName;
    public int levelState;

    public const int TYPE_NORMAL = 0;
    public const int TYPE_ACTIVITY = 1;
    public int type = TYPE_NORMAL;
}

/// <summary>
/// Filled from GiftConfig rows in OnLoadGiftConfigResult; pageId comes from the row's pageType.
/// </summary>
public class LevelGiftInfo
{
    public const int TYPE_NORMAL = 1;
    public const int TYPE_GO_PAGE = 2;

    public int giftId;
    public int type;
    public int pageId;
    public string showMsg;
    public List<int> rewardIds;
    public bool isGuid;
}

/// <summary>
/// One reward icon with a count label, placed and shown by Show.
/// </summary>
public class LevelRewardItemUI : MonoBehaviour
{
    public UIAtlas AtlasDownload;
    public UIAtlas AtlasArmorHero; 

    public bool autoFitPicture = true;

    public UISprite spLogo;

    public UILabel labNums;

    private Transform tran;

    /// <summary>
    /// tran is cached here and then used in Show before SetActive, so Awake must have run before
    /// Show is first called.
    /// </summary>
    void Awake()
    {
        tran = transform;
    }

    /// <summary>
    /// Three named sprites come from AtlasDownload and all others from AtlasArmorHero. The atlas is
    /// set before spriteName so the name is looked up in the chosen atlas; nums 3 shows "X3".
    /// </summary>
    public void Show(string spriteName, int nums, Vector3 pos)
    {
        tran.localPosition = pos;
        gameObject.SetActive(true);
		if("christ_kettle" == spriteName || "christ_magnifier" == spriteName || "christ_shovel" == spriteName)
			spLogo.atlas = AtlasDownload;
		else
        	spLogo.atlas = AtlasArmorHero;
        spLogo.spriteName = spriteName;
        if (autoFitPicture)
        {
            spLogo.MakePixelPerfect();
        }
        labNums.text = "X" + nums;
    }
}

/// <summary>
/// One raw littleLevel row. Its comma-separated strings are turned into id lists by
/// LittleLevelData.parse, and vipRewardIds also uses '#' between groups.
/// </summary>
public class LittleConfigTmp
{
    public int levelID;
    public string levelName;
    public int levelcost;
    public string levelDifficult;
    public string condition;
    public string missionString;
    public string droplist;
    public string star1RewardIds, star2RewardIds, star3RewardIds;

    public int levelOpenCondition;
    public int levelGift;
    public int bigLevelId;
    public string noticeUpgradeTypes;
    public int minRoleLevel;
    public int minWeaponLevel;
    public int minFailedTime;
    public int minPetLevel;
    public int rateToNoteAtFistTimes;
    public string spriteName;
    public string vipRewardIds;
}

/// <summary>
/// Base for level list items. BindLevel caches the transform, the id and the slide animation, then
/// calls Refresh, so it must run before ShowAnima.
/// </summary>
public abstract class BasicLevelItemUI : MonoBehaviour
{
    protected LTSlideAnima2 anima;
	protected Transform tran;

	protected int levelId = 0;

    public virtual void Refresh()
    {

    }

	public virtual void BindLevel(int levelId)
	{
        tran = transform;
		this.levelId = levelId;
        anima = GetComponent<LTSlideAnima2>();
		Refresh();
	}

    /// <summary>
    /// Returns true right away when there is no LTSlideAnima2. Showing runs the intro only when
    /// forced or when the outro has finished: it starts from x 600 when forced, otherwise from the
    /// current x, and ends at 0. The result is whether the item sits right of 0 after reset. Hiding
    /// runs the outro only when forced or when the intro has finished. Exceptions are logged, and
    /// the result so far is returned.
    /// </summary>
    public virtual bool ShowAnima(bool show, float delay, bool slideToLeft, bool force)
    {
        bool ret = true;
        if (anima == null)
        {
            return ret;
        }
        try
        {
            anima.timeToShow = delay;
            anima.timerToEnd = 0;
            if (show)
            {
                if (force || anima.mStatus == LTAnimation.AnimaStatus.Outroed || anima.mStatus == LTAnimation.AnimaStatus.OutroComplete)
                {
                    if (force)
                    {
                        anima.startPos.x = 600f;
                    }
                    else
                    {
                        anima.startPos.x = gameObject.transform.localPosition.x;
                    }
                    anima.endPos.x = 0;
                    anima.reset();
                    ret = tran.localPosition.x > 0;
                    anima.startIntro();
                }
            }
            else
            {
                if (force || anima.mStatus == LTAnimation.AnimaStatus.Inroed || anima.mStatus == LTAnimation.AnimaStatus.IntroComplete)
                {
                    // Replaced straight away by -600 or 600, depending on slideToLeft.
                    anima.startPos.x = 0;
                    if (slideToLeft)
                    {
                        anima.startPos.x = -600f;
                    }
                    else
                    {
                        anima.startPos.x = 600;
                    }
                    anima.reset();
                    anima.startOutro();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("ShowAnima Exception : " + e.Message);
        }

        return ret;
    }
}

public class BigLevelItemUI : BasicLevelItemUI
{
	public UISprite spBg1;

	public UISprite spBgTopLeft;

	public UILabel labName;

	public UILabel labState;

	public UILabel labBtn;
    public Transform aniArrow;

    /// <summary>
    /// A levelState of 100 gives the completed texts and select_bg sprites and hides the arrow; any
    /// other value shows the start texts and the arrow. aniArrow may be left unassigned.
    /// </summary>
    public override void Refresh()
	{
		BigLevelData stat = ModelLevel_ReadDatas.Alldata.GetBigLevelData(levelId);

		labName.text = stat.levelName;

		if (stat.levelState == 100)
		{
			labState.text = GameStringConfig.self.gameComplete;
			labBtn.text = GameStringConfig.self.gameAgain;
			spBg1.spriteName = "select_bg";
			spBgTopLeft.spriteName = "selecttitle_bg";
            if (aniArrow != null)
            {
                aniArrow.gameObject.SetActive(false);
            }
		}
		else
		{
			labState.text = GameStringConfig.self.gameStart;
			labBtn.text = GameStringConfig.self.gameOpen;
			spBg1.spriteName = "select_topbg";
			spBgTopLeft.spriteName = "selecttitle_bg1";
            if (aniArrow != null)
            {
                aniArrow.gameObject.SetActive(true);
            }
		}
	}

	/// <summary>
	/// Opens the little-level page for this item's big level.
	/// </summary>
	public void OnClick ()
	{
		ModelLevel_Gamelevel.self.ShowLittleLevelPage(levelId, true);
	}
}


public class DailyLevelItemUI : BasicLevelItemUI
{
    /// <summary>
    /// Empty, so BindLevel on a daily item only stores the id and animation.
    /// </summary>
    public override void Refresh()
    {

    }
}

/// <summary>
/// Holds one little level's config, copied by parse, plus its saved progress. Lock state, stars and
/// counters go through MD5Code into PlayerPrefs under keys built from id-1. The gift-shown flag and
/// the per-star reward flags use plain keys with the raw id.
/// </summary>
public class LittleLevelData
{
    public const int Note_Base_Role_And_Weapon_Level = 1;
    public const int Note_Base_Role_Level = 2;
    public const int Note_Baes_Weapon_Level = 3;
    public const int Note_Base_Fail_Combo = 4;
    public const int Note_Base_Fail_Times = 5;
    public const int Note_Base_Pet_Level = 6;
    public int id;
    public int bigLevelId;
    public string levelName;
    public int levelcost;
    public string levelDifficult;
    public int levelGift;
    public int levelOpenCondition;
    public string spriteName;
    public List<int> noticeUpgradeTypes;
    public int minRoleLevel;
    public int minWeaponLevel;
    public int minFailedTime;
    public int minPetLevel;
    public int rateToNoteAtFistTimes;

    public List<int> levelConditionsIds = new List<int>();
    public List<int> curDropItemIds = new List<int>();
    public List<List<int>> levelRewardIds = new List<List<int>>();
    public List<List<int>> vipRewardIds = new List<List<int>>();
    public List<int> rewardItemIds = new List<int>();
    public List<int> unDoneMissionIds = new List<int>();

    /// <summary>
    /// Backs ChallengeTimes.
    /// </summary>
    private int starTimes;
    private int failedTimes;
    private int successTimes;
    private int failedCombo;
    private bool isLastFailed = false;
    private bool hasShown = false;

    /// <summary>
    /// Backs LevelStatue. Init sets it directly, without saving; every other change goes through
    /// SaveState.
    /// </summary>
    private LockState levelState;
    private int star;
    private bool hasNoteUpgrade;

    /// <summary>
    /// Copies the scalar fields, then turns each comma-separated string into a list of positive
    /// integers, dropping empty, non-numeric and non-positive parts. noticeUpgradeTypes stays null
    /// when its string is null. The other list strings are split without a null check, so they must
    /// be non-null.
    /// </summary>
    public void parse(LittleConfigTmp tmp, bool isCallarix = false)
    {
        this.id = tmp.levelID;
        this.bigLevelId = tmp.bigLevelId;
        this.levelcost = tmp.levelcost;
        this.levelDifficult = tmp.levelDifficult;
        this.levelGift = tmp.levelGift;
        this.levelName = tmp.levelName;
        this.levelOpenCondition = tmp.levelOpenCondition;
        this.minRoleLevel = tmp.minRoleLevel;
        this.minWeaponLevel = tmp.minWeaponLevel;
        this.minPetLevel = tmp.minPetLevel;
        this.minFailedTime = tmp.minFailedTime;
        this.rateToNoteAtFistTimes = tmp.rateToNoteAtFistTimes;
        this.spriteName = tmp.spriteName;

        int intTmp;
        string[] strs;
        int n, i;
        if (tmp.noticeUpgradeTypes != null)
        {
            strs = tmp.noticeUpgradeTypes.Split(',');
            n = strs.Length;
            noticeUpgradeTypes = new List<int>();
            for (i = 0; i < n; i++)
            {
                // Only this loop presets -1; the later loops rely on TryParse writing 0 on
                // failure, which the > 0 test then drops.
                intTmp = -1;
                int.TryParse(strs[i], out intTmp);
                if (intTmp > 0)
                {
                    noticeUpgradeTypes.Add(intTmp);
                }
            }
        }
        strs = tmp.droplist.Split(',');
        n = strs.Length;
        curDropItemIds = new List<int>();
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                curDropItemIds.Add(intTmp);
            }
        }
        strs = tmp.condition.Split(',');
        n = strs.Length;
        levelConditionsIds = new List<int>();
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                levelConditionsIds.Add(intTmp);
            }
        }
        strs = tmp.missionString.Split(',');
        n = strs.Length;
        unDoneMissionIds = new List<int>();
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                unDoneMissionIds.Add(intTmp);
            }
        }



        // Always three lists, indexes 0 to 2 for one to three stars, even when empty.
        levelRewardIds = new List<List<int>>();
        strs = tmp.star1RewardIds.Split(',');
        n = strs.Length;
        levelRewardIds.Add(new List<int>());
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                levelRewardIds[0].Add(intTmp);
            }
        }
        strs = tmp.star2RewardIds.Split(',');
        n = strs.Length;
        levelRewardIds.Add(new List<int>());
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                levelRewardIds[1].Add(intTmp);
            }
        }
        strs = tmp.star3RewardIds.Split(',');
        n = strs.Length;
        levelRewardIds.Add(new List<int>());
        for (i = 0; i < n; i++)
        {
            int.TryParse(strs[i], out intTmp);
            if (intTmp > 0)
            {
                levelRewardIds[2].Add(intTmp);
            }
        }

        //vipreward
        vipRewardIds = new List<List<int>>();
        // '#' separates groups and ',' separates ids, with one list per group even when empty:
        // "5,6#7" gives [[5,6],[7]], and an empty string gives [[]].
        string[] rawVipRewardIds = tmp.vipRewardIds.Split('#');
        for (int j = 0; j < rawVipRewardIds.Length; ++j)
        {
            strs = rawVipRewardIds[j].Split(',');
            vipRewardIds.Add(new List<int>());
            for (i = 0; i < strs.Length; i++)
            {
                int.TryParse(strs[i], out intTmp);
                if (intTmp > 0)
                {
                    vipRewardIds[j].Add(intTmp);
                }
            }
        }

        // A Callarix parse skips Init, so saved state is not read and the fields keep their
        // defaults.
        if(!isCallarix)
          Init();
    }

    /// <summary>
    /// An unchanged state returns early, with no write and no event. Opening a level with id above
    /// 0 raises the ITEM_LEVEL_UP count to at least id-1. Example: id 8 and count 5 sets the skip
    /// flag and adds 2. The flag is set even for ids of 145 and up, where nothing is added.
    /// </summary>
    public void SaveState(LockState state, bool sendEvent=true)
    {
        if (state == this.levelState)
        {
            return;
        }
        this.levelState = state;

        PlayerPrefs.SetString(getStateKey(this.id), MD5Code.Encode(((int)state).ToString()));
        PlayerPrefs.Save();
        //!注意!需要数据完成才是该发出的事件,否则会出问题
        if (state == LockState.Open && this.id > 0)
        {
            Item item = ItemManager.instance.GetItem(ItemID.ITEM_LEVEL_UP);
            if (this.id - 1 > item.Count)
            {
                PlayerUtils.Save("DontDoGameLevelAddEvent", 1);
                if( this.id < 145 )
                    ItemManager.instance.AddItem(ItemID.ITEM_LEVEL_UP, this.id - 1 - item.Count);
            }
            
        }
        if (sendEvent)
        {
            LevelStatueEvent evt = new LevelStatueEvent(this.id, state == LockState.Complete, false);
            GameEventDispatcher.dispatcherEvent(null, evt);
        }
    }

    /// <summary>
    /// Each value is read with an encoded default: the state is -1 when missing or unreadable,
    /// stars and counters are 0, and the flags are false unless the stored number is above 0.
    /// </summary>
    private void Init()
    {
        int defaultItemId = -1;
        // Assigned -1 again after a failed parse, because TryParse would have left 0.
        if (!int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getStateKey(this.id), MD5Code.Encode(defaultItemId.ToString()))), out defaultItemId)) defaultItemId = -1;
        levelState = (LockState)defaultItemId;

        defaultItemId = 0;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getStarKey(this.id), MD5Code.Encode("0"))), out defaultItemId);
        this.star = defaultItemId;

        int flag = -1;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString("level_gift_flag_" + id, MD5Code.Encode("0"))), out flag);
        hasShown = flag > 0;

        defaultItemId = -1;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("hasNoteUpgrade", this.id), MD5Code.Encode("0"))), out defaultItemId);
        hasNoteUpgrade = defaultItemId > 0;

        defaultItemId = 0;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("starTimes", this.id), MD5Code.Encode("0"))), out defaultItemId);
        starTimes = defaultItemId;
        defaultItemId = 0;
        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("failedTimes", this.id), MD5Code.Encode("0"))), out defaultItemId);
        failedTimes = defaultItemId;
        defaultItemId = 0;

        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("successTimes", this.id), MD5Code.Encode("0"))), out defaultItemId);
        successTimes = defaultItemId;
        defaultItemId = 0;

        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("failedCombo", this.id), MD5Code.Encode("0"))), out defaultItemId);
        failedCombo = defaultItemId;
        defaultItemId = 0;

        int.TryParse(MD5Code.Decode(PlayerPrefs.GetString(getKey("isLastFailed", this.id), MD5Code.Encode("0"))), out defaultItemId);
        isLastFailed = defaultItemId > 0;
    }

    /// <summary>
    /// Setting this persists the state and dispatches a LevelStatueEvent, since SaveState runs with
    /// sendEvent true.
    /// </summary>
    public LockState LevelStatue
    {
        get
        {
            return levelState;
        }

        set
        {
            SaveState(value);
        }
    }

    /// <summary>
    /// Keys use id-1, so level 1 is stored under the encoded "LittleLevelState_0".
    /// </summary>
    private static string getStateKey(int levelId)
    {
        return MD5Code.Encode("LittleLevelState_" + (levelId - 1));
    }

    private static string getStarKey(int levelId)
    {
        return MD5Code.Encode("LittleLevel_level_" + (levelId - 1));
    }

    private static string getKey(string key, int levelId)
    {
        return MD5Code.Encode(key + "_" + (levelId - 1));
    }

    /// <summary>
    /// Only raises the stored stars: with 2 saved, setting 1 keeps 2.
    /// </summary>
    private void SaveStar(int star)
    {
        if (this.star < star)
        {
            this.star = star;
            PlayerPrefs.SetString(getStarKey(this.id), MD5Code.Encode(star.ToString()));
        }
    }

    private void SaveChallengeTimes(int times)
    {
        starTimes = times;
        PlayerPrefs.SetString(getKey("starTimes", this.id), MD5Code.Encode(starTimes.ToString()));
    }

    /// <summary>
    /// A failure right after a failure adds to the combo, jumping from 0 or less straight to 2 so
    /// both failures count. After that, each further failure adds 1. Example: fail, fail, fail
    /// gives combo 0, 2, 3.
    /// </summary>
    private void SaveFailedTimes(int times)
    {
        if (IsLastFailed)
        {
            if (FailedComboTimes <= 0)
                FailedComboTimes += 2;
            else
                FailedComboTimes += 1;
        }
        failedTimes = times;
        PlayerPrefs.SetString(getKey("failedTimes", this.id), MD5Code.Encode(failedTimes.ToString()));
        IsLastFailed = true;
    }

    /// <summary>
    /// Clears IsLastFailed but leaves FailedComboTimes as it is.
    /// </summary>
    private void SaveSuccessTimes(int times)
    {
        successTimes = times;
        PlayerPrefs.SetString(getKey("successTimes", this.id), MD5Code.Encode(successTimes.ToString()));
        IsLastFailed = false;
    }

    private void SaveFailedComboTimes(int times)
    {
        failedCombo = times;
        PlayerPrefs.SetString(getKey("failedCombo", this.id), MD5Code.Encode(failedCombo.ToString()));
    }

    private void SaveIsLastFailed(bool isFailed)
    {
        isLastFailed = isFailed;
        PlayerPrefs.SetString(getKey("isLastFailed", this.id), MD5Code.Encode((isLastFailed ? 1 : 0).ToString()));
    }

    private void SaveHasNoteUpgrade(bool hasNote = true)
    {
        hasNoteUpgrade = hasNote;
        PlayerPrefs.SetString(getKey("hasNoteUpgrade", this.id), MD5Code.Encode((hasNoteUpgrade ? 1 : 0).ToString()));
    }

    public int Star
    {
        get
        {
            return star;
        }
        set
        {
            SaveStar(value);
        }
    }

    public int ChallengeTimes
    {
        get
        {
            return starTimes;
        }
        set
        {
            SaveChallengeTimes(value);
        }
    }

    public int FailedTimes
    {
        get
        {
            return failedTimes;
        }
        set
        {
            SaveFailedTimes(value);
        }
    }

    public int FailedComboTimes
    {
        get
        {
            return failedCombo;
        }
        set
        {
            SaveFailedComboTimes(value);
        }
    }

    public int SuccessTimes
    {
        get
        {
            return successTimes;
        }
        set
        {
            SaveSuccessTimes(value);
        }
    }

    public bool IsLastFailed
    {
        get
        {
            return isLastFailed;
        }
        set
        {
            SaveIsLastFailed(value);
        }
    }

    /// <summary>
    /// Reads the plain key "l_r_f_s_" + id + "_" + star; a missing key decodes to 0 and returns
    /// false.
    /// </summary>
    public bool HasCollectRewardForStar(int star)
    {
        int defaultItemId = -1;
        string tmp = PlayerPrefs.GetString("l_r_f_s_" + id + "_" + star, MD5Code.Encode("0"));
        string t = MD5Code.Decode(tmp);
        int.TryParse(t, out defaultItemId);
        return defaultItemId > 0;
    }

    public void SaveCollectedRewardForStar(int star, bool isCollected = true)
    {
        string key = "l_r_f_s_" + id + "_" + star;
        PlayerPrefs.SetString(key, MD5Code.Encode(isCollected ? "1" : "0"));
    }

    public bool HasShown
    {
        get
        {
            return hasShown;
        }
        // Writes "1" or "-1"; Init treats only values above 0 as shown, so -1 reads back as false.
        set
        {
            hasShown = value;
            if (value)
                PlayerPrefs.SetString("level_gift_flag_" + id, MD5Code.Encode("1"));
            else
                PlayerPrefs.SetString("level_gift_flag_" + id, MD5Code.Encode("-1"));
        }
    }

    public bool HasNoteUpgrade
    {
        get
        {
            return hasNoteUpgrade;
        }
        set
        {
            SaveHasNoteUpgrade(value);            
        }
    }
}
