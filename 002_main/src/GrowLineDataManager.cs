/*
 * Turns stars into experience and a training level, and upgrades growth stats whose level and
 * progress are stored as items in ItemManager. Awake sets the singleton, marks the saved snapshots
 * as unset, seeds unlock flags in PlayerUtils and loads four config tables, which
 * OnCfgUpdateResult reloads. Total experience comes from game stars, through the passed-level
 * table, plus bought stars at a flat rate. It is matched against the level table to give the
 * training level, which gates each growth level. A type's item Level minus one is its growth
 * level, and the addition table maps it to a detail row with bonus, threshold and costs.
 */
using GameUtil;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class GrowLineDataManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until then; with several instances the last one to wake wins.
    /// </summary>
    public static GrowLineDataManager instance;

    /// <summary>
    /// Keyed by Level. A duplicate Level in the config makes Add throw on load.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, GrowData_LevelExpVO> DicLevelExpVO = new Dictionary<int, GrowData_LevelExpVO>();

    /// <summary>
    /// Keyed by PassLevel. GetExpNumByGameStarNum looks up keys from 1 upward, so stages must be
    /// present without gaps for every star owned.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, GrowData_PassedLevelExpVO> DicPassedLevelExpVO = new Dictionary<int, GrowData_PassedLevelExpVO>();

    /// <summary>
    /// Read by position (the clamped growth level) in GetDetailConfigId.
    /// </summary>
    [HideInInspector]
    public List<GrowData_AdditionConfig> growData_AdditionConfigList;

    /// <summary>
    /// Raw detail rows; lookups go through growData_DetailConfigDict, rebuilt from this list on
    /// each load.
    /// </summary>
    [HideInInspector]
    public List<GrowData_DetailConfig> growData_DetailConfigList;

    private int nPrevExpNum;    // 已购买过的经营值经验星星数目（不包括游戏剧情关的星星）
    private int nPrevLevel;     // 已升过级的等级
    private float fPrevRation;  // 已经升过级的剩余经验与升级需经验的比例系数

    /// <summary>
    /// Experience per bought star; GetExpNumByBoughtStarNum multiplies it by the bought-star item
    /// count.
    /// </summary>
    public int nBoughtExpPerStar;

    /// <summary>
    /// Growth levels per type; it bounds the seeded unlock flags and the one-key upgrade loops.
    /// GetTrainLevel caps at its own literal 30, so changing this does not move that cap.
    /// </summary>
    [HideInInspector]
    public int TRAIN_ITEM_SIZE = 30;

    /// <summary>
    /// Replaced by a new dictionary on every load. An id missing here makes
    /// GetGrowData_DetailConfig throw KeyNotFoundException.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, GrowData_DetailConfig> growData_DetailConfigDict;

    /// <summary>
    /// Item id per growth type, indexed by (int)GrowType in most methods. The item's Count is
    /// progress toward the next level and its Level minus one is the growth level.
    /// </summary>
    public List<int> GrowValueIdList;

    /// <summary>
    /// The count of this item is the number of bought stars.
    /// </summary>
    public int RmbStarItemId;

    private void Awake()
    {
        instance = this;
        // -1 marks "no snapshot", so GetTrainLevelPrev and GetPrevExpRation compute live values
        // until their setters store one.
        instance.nPrevExpNum    = -1;
        instance.nPrevLevel     = -1;
        instance.fPrevRation    = -1;
        // Seeding needs only PlayerUtils and GrowValueIdList, not the config tables, so it can run
        // before loading.
        InitGrowValues();   // 行军数值初设定
        LoadConfigXml();
    }

    // Xml的读写处理  /////////////////////////////
    private void LoadConfigXml()
    {
        // Each load registers OnCfgUpdateResult as its callback; a null result is only logged and
        // loading goes on with the next table.
        FileUtil.loadConfig("GrowData_AdditionConfigList", ref growData_AdditionConfigList, OnCfgUpdateResult, false);
        if (null == growData_AdditionConfigList)
        {
            Debug.Log("加载 growData_AdditionConfigList Error!");
        }
        // 经营等级经验
        List<GrowData_LevelExpVO> listGrowData_LevelExpVO = new List<GrowData_LevelExpVO>();
        FileUtil.loadConfig("GrowData_LevelExpConfig", ref listGrowData_LevelExpVO, OnCfgUpdateResult, false);
        if (null == listGrowData_LevelExpVO)
        {
            Debug.Log("加载 GrowData_LevelExpConfig Error!");
        }
        else
        {
            // Filled only while empty so a second call cannot hit duplicate keys in Add; reloads
            // go through OnCfgUpdateResult, which clears first.
            if (0 == DicLevelExpVO.Count)
            {
                for (int i = 0; i < listGrowData_LevelExpVO.Count; i++)
                {
                    DicLevelExpVO.Add(listGrowData_LevelExpVO[i].Level, listGrowData_LevelExpVO[i]);
                }
            }
        }
        // 每一关的经验值
        List<GrowData_PassedLevelExpVO> listGrowData_PassedLevelExpVO = new List<GrowData_PassedLevelExpVO>();
        FileUtil.loadConfig("GrowData_PassedlevelExpConfig", ref listGrowData_PassedLevelExpVO, OnCfgUpdateResult, false);
        if (null == listGrowData_PassedLevelExpVO)
        {
            Debug.Log("加载 GrowData_PassedlevelExpConfig Error!");
        }
        else
        {
            if (0 == DicPassedLevelExpVO.Count)
            {
                for (int i = 0; i < listGrowData_PassedLevelExpVO.Count; i++)
                {
                    DicPassedLevelExpVO.Add(listGrowData_PassedLevelExpVO[i].PassLevel, listGrowData_PassedLevelExpVO[i]);
                }
            }
        }

        // 等级明细
        FileUtil.loadConfig("GrowData_DetailConfigList", ref growData_DetailConfigList, OnCfgUpdateResult, false);
        if (null == growData_DetailConfigList)
        {
            Debug.Log("加载 growData_DetailConfigList Error!");
        }
        else
        {
            // A fresh dictionary each load drops ids no longer in the list; duplicate ids within
            // the list still make Add throw.
            growData_DetailConfigDict = new Dictionary<int, GrowData_DetailConfig>();
            foreach (GrowData_DetailConfig config in growData_DetailConfigList)
            {
                growData_DetailConfigDict.Add(config.id, config);
            }
        }
    }

    // 有配置文件被成功读取后的处理  /////////////////////
    private void OnCfgUpdateResult(string cfgName)
    {
        // Reloads only the named table and registers itself again as the callback; unknown names
        // are ignored. Unlike LoadConfigXml, the dictionaries are cleared before refilling so
        // updated rows replace old ones.
        if (cfgName.Equals("GrowData_AdditionConfigList"))
        {
            // The addition list needs no rebuild step because it is read by position.
            FileUtil.loadConfig("GrowData_AdditionConfigList", ref growData_AdditionConfigList, OnCfgUpdateResult, false);
        }
        else if (cfgName.Equals("GrowData_LevelExpConfig"))
        {
            List<GrowData_LevelExpVO> listGrowData_LevelExpVO = new List<GrowData_LevelExpVO>();
            FileUtil.loadConfig("GrowData_LevelExpConfig", ref listGrowData_LevelExpVO, OnCfgUpdateResult, false);
            if (null == listGrowData_LevelExpVO)
            {
                Debug.Log("加载 GrowData_LevelExpConfig Error!");
            }
            else
            {
                DicLevelExpVO.Clear();
                for (int i = 0; i < listGrowData_LevelExpVO.Count; i++)
                {
                    DicLevelExpVO.Add(listGrowData_LevelExpVO[i].Level,listGrowData_LevelExpVO[i]);
                }
            }
        }
        else if (cfgName.Equals("GrowData_PassedlevelExpConfig"))
        {
            List<GrowData_PassedLevelExpVO> listGrowData_PassedLevelExpVO = new List<GrowData_PassedLevelExpVO>();
            FileUtil.loadConfig("GrowData_PassedlevelExpConfig", ref listGrowData_PassedLevelExpVO, OnCfgUpdateResult, false);
            if (null == listGrowData_PassedLevelExpVO)
            {
                Debug.Log("加载 GrowData_PassedlevelExpConfig Error!");
            }
            else
            {
                DicPassedLevelExpVO.Clear();
                for (int i = 0; i < listGrowData_PassedLevelExpVO.Count; i++)
                {
                    DicPassedLevelExpVO.Add(listGrowData_PassedLevelExpVO[i].PassLevel, listGrowData_PassedLevelExpVO[i]);
                }
            }
        }
        else if (cfgName.Equals("GrowData_DetailConfigList"))
        {
            FileUtil.loadConfig("GrowData_DetailConfigList", ref growData_DetailConfigList, OnCfgUpdateResult, false);
            if (null == growData_DetailConfigList)
            {
                Debug.Log("加载growData_DetailConfigListError!");
            }
            else
            {
                growData_DetailConfigDict = new Dictionary<int, GrowData_DetailConfig>();
                foreach (GrowData_DetailConfig config in growData_DetailConfigList)
                {
                    growData_DetailConfigDict.Add(config.id, config);
                }
            }
        }
    }

    /// <summary>
    /// Editor context-menu action that writes addition and detail config files with one
    /// default-valued row each; the two experience tables are not written.
    /// </summary>
    [ContextMenu("CreateGrowLineConfigXml")]
    public void CreateGrowLineConfigXml()
    {
        List<GrowData_AdditionConfig> listGrowData_AdditionConfig = new List<GrowData_AdditionConfig>();
        GrowData_AdditionConfig config = new GrowData_AdditionConfig();
        listGrowData_AdditionConfig.Add(config);
        FileUtil.writeConfigToFile("GrowData_AdditionConfigList", listGrowData_AdditionConfig, false);

        List<GrowData_DetailConfig> listGrowData_DetailConfig = new List<GrowData_DetailConfig>();
        GrowData_DetailConfig config1 = new GrowData_DetailConfig();
        listGrowData_DetailConfig.Add(config1);
        FileUtil.writeConfigToFile("GrowData_DetailConfigList", listGrowData_DetailConfig, false);
    }

    // 业务逻辑　/////////////////////////
    public GrowData_DetailConfig GetGrowData_DetailConfig(GrowType type, int level)
    {
        // Two steps: the clamped growth level picks an addition row, whose field for this type is
        // the detail id.
        int id = GetDetailConfigId(type, level);
        return growData_DetailConfigDict[id];
    }

    public int GetDetailConfigId(GrowType type, int nlevel)
    {
        // Clamps into 0..Count-1: with 31 rows, -2 becomes 0 and 40 becomes 30. The list needs at
        // least one row, or indexing at -1 throws.
        int level = nlevel;
        if (level < 0)
            level = 0;
        if (level >= growData_AdditionConfigList.Count)
            level = growData_AdditionConfigList.Count - 1;
        switch (type)
        {
            case GrowType.Score:
                return growData_AdditionConfigList[level].scoreAddConfigId;
            case GrowType.Coin:
                return growData_AdditionConfigList[level].coinAddConfigId;
            case GrowType.ItemTime:
                return growData_AdditionConfigList[level].itemtimeAddConfigId;
            case GrowType.Attack:
                return growData_AdditionConfigList[level].attackAddConfigId;
            case GrowType.Crit:
                return growData_AdditionConfigList[level].critAddConfigId;
            // Any other type yields id 0, which then has to exist in the detail table.
            default:
                return 0;
        }
    }

    public float GetPrevExpRation()
    {
        // A snapshot stored by setPrevExpRation wins; otherwise the value is computed live and not
        // cached.
        if (-1 != fPrevRation)
            return fPrevRation;

        int level = GetTrainLevel();
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (level == vo.Level)
                return (GetExpNumAll() - vo.LastExp) / (float)vo.CurrExp;
        }
        return 0;
    }

    /// <summary>
    /// Stores the current fraction so GetPrevExpRation keeps returning it; if no row matches the
    /// level, the old value stays.
    /// </summary>
    public void setPrevExpRation()
    {
        int level = GetTrainLevel();
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (level == vo.Level)
                fPrevRation = (GetExpNumAll() - vo.LastExp) / (float)vo.CurrExp;
        }
    }

    public int GetExpNumByLevel(int level)
    {
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (level == vo.Level)
                return GetExpNumAll() - vo.LastExp;
        }
        return 0;
    }
    public int GetExpMaxByLevel(int level)
    {
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (level == vo.Level)
                return vo.CurrExp;
        }
        // Falls back to 1 rather than 0, so a caller dividing by the result cannot divide by zero.
        return 1;
    }

    public int GetExpNumAll()
    {
        // Reads live star counts on every call; no total is cached.
        int gameNum = GetExpNumByGameStarNum(ModelLevel_ReadDatas.self.Data_interface.GetGameStars());
        int rmbNum = GetExpNumByBoughtStarNum(GetRmbStarNum());
        return gameNum + rmbNum;
    }

    public int GetTrainLevelPrev()
    {
        // A stored level wins; -1 means no snapshot, so the current level is returned.
        if (-1 != nPrevLevel)
            return nPrevLevel;
        return GetTrainLevel();
    }
    public void SetTrainLevelPrev()
    {
        nPrevLevel = GetTrainLevel();
    }

    /// <summary>
    /// Walks level rows in load order, assuming NeedExp rises with Level. With rows 1/0, 2/100,
    /// 3/250, a total of 180 passes rows 1 and 2 and returns 3-1 = 2, and a total of 100 matches
    /// row 2 and returns 2. Past the Level 30 row it returns 30. With no rows, or without a Level
    /// 30 row and more experience than every row, it returns 1.
    /// </summary>
    public int GetTrainLevel()
    {
        int num = GetExpNumAll();
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (num == vo.NeedExp)
                return vo.Level;

            if (num < vo.NeedExp)
                return vo.Level - 1;

            if (num > vo.NeedExp && 30 == vo.Level)
                return 30;
        }
        return 1;
    }

    /// <summary>
    /// Same walk as GetTrainLevel, but for any given star counts instead of the player's own.
    /// </summary>
    public int GetTrainLevelByStarNum(int gameStar, int rmbStar)
    {
        int gameNum = GetExpNumByGameStarNum(gameStar);
        int rmbNum = GetExpNumByBoughtStarNum(rmbStar);
        int num = gameNum + rmbNum;
        foreach (KeyValuePair<int, GrowData_LevelExpVO> kvp in DicLevelExpVO)
        {
            GrowData_LevelExpVO vo = kvp.Value;
            if (num == vo.NeedExp)
                return vo.Level;

            if (num < vo.NeedExp)
                return vo.Level - 1;

            if (num > vo.NeedExp && 30 == vo.Level)
                return 30;
        }
        return 1;
    }
    public int GetExpNumByGameStarNum(int num)
    {
        // Stars fill stages three at a time from stage 1. Seven stars give stages 1 and 2 at
        // StarAllExp each plus stage 3's Star1Exp; eight would add stage 3's Star2Exp too. Zero
        // stars give 0.
        int allNum = num / 3;
        int unNum = num % 3;
        int returnNum = 0;
        for (int i = 1; i <= allNum; i++)
        {
            returnNum += DicPassedLevelExpVO[i].StarAllExp;
        }
        if (1 == unNum)
            returnNum += DicPassedLevelExpVO[allNum + 1].Star1Exp;
        else if (2 == unNum)
            returnNum += (DicPassedLevelExpVO[allNum + 1].Star1Exp + DicPassedLevelExpVO[allNum + 1].Star2Exp);

        return returnNum;
    }

    public int GetExpNumByBoughtStarNum(int num)
    {
        // Linear: 20 per star and 3 bought stars give 60.
        return nBoughtExpPerStar * num;
    }

    public int GetStarNum()
    {
        return ModelLevel_ReadDatas.self.Data_interface.GetGameStars() + GetRmbStarNum();
    }

    public int GetRmbStarNum()
    {
        return ItemManager.instance.GetItem(RmbStarItemId).Count;
    }

    /// <summary>
    /// 数值数据初始化
    /// </summary>
    private void InitGrowValues()
    {
        // Runs once, since the saved InitGrowValues flag stops later runs; types or levels added
        // afterwards are not seeded. Keys follow GrowValues_<type>_<level>, the format
        // UnLockGrowValue writes, and 0 means no stored unlock.
        if(PlayerUtils.GetInt("InitGrowValues", 0) == 0)
        {
            for(int i = 0; i < GrowValueIdList.Count; ++i)
            {
                for(int j = 0; j < TRAIN_ITEM_SIZE; ++j)
                {
                    PlayerUtils.Save("GrowValues_" + i + "_" + j, 0);
                }
            }
            PlayerUtils.Save("InitGrowValues", 1);
            Debug.Log("成长线数值初次设定完毕！");
        }
    }

    public void UnLockGrowValue(GrowType growType, int level)
    {
        // IsLockedGrowValue treats this flag as permanent.
        PlayerUtils.Save("GrowValues_" + (int)growType + "_" + level, 1);
    }

    public bool IsLockedGrowValue(GrowType growType, int level)
    {
        // A stored flag short-circuits, so an unlocked level stays unlocked even if the training
        // level later reads lower.
        if (PlayerUtils.GetInt("GrowValues_" + (int)growType + "_" + level, 0) != 0)
            return false;
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(growType, level);
        // UnLockStarNum is compared with the training level, not with a star count. Reaching it
        // stores the flag, so this query writes to PlayerUtils as a side effect.
        if (GetTrainLevel() >= dConfig.UnLockStarNum)
        {
            UnLockGrowValue(growType, level);
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// 升级数值
    /// </summary>
    public void UpgradeGrowValue(GrowType growType, int level, int add)
    {
        // level only chooses the config row; progress lives in the item's Count.
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(growType, level);
        int nowNum = ItemManager.instance.GetItem(GrowValueIdList[(int)growType]).Count;
        // Reaching NeedUpgradeTime uses up all nowNum and raises the item Level by one, and add
        // itself is not kept. With NeedUpgradeTime 10, Count 8 and add 5, 13 ≥ 10 triggers the
        // upgrade and the extra 3 is not stored.
        if (nowNum + add >= dConfig.NeedUpgradeTime)
        {
            ItemManager.instance.UseItem(GrowValueIdList[(int)growType], nowNum);
            ItemManager.instance.UpgradeItem(GrowValueIdList[(int)growType], 1);
        }
        else
        {
            ItemManager.instance.AddItem(GrowValueIdList[(int)growType], add); ;
        }
    }

    public int GetFightPoint()
    {
        int fightPoint = 0;
        for (int i = 0; i < GrowValueIdList.Count; ++i)
        {
            // A type at growth level 0 that is still locked adds nothing.
            int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[i]).Level - 1;
            if(itemLevel == 0 && IsLockedGrowValue((GrowType)i, itemLevel))
            {
                fightPoint += 0;
            }
            else
            {
                GrowData_DetailConfig dConfig = GetGrowData_DetailConfig((GrowType)i, itemLevel);
                float moreValue = 0;
                if (dConfig.NeedUpgradeTime > 0)
                    moreValue = (float)ItemManager.instance.GetItem(GrowValueIdList[i]).Count / dConfig.NeedUpgradeTime * GetFightPointRate(i);
                // Item Level times the rate, plus the fill toward the next level times the rate,
                // truncated: Level 3, Count 5, NeedUpgradeTime 10, rate 200 gives 600 + 100 = 700.
                // NeedUpgradeTime 0 or less adds no partial part.
                fightPoint += ItemManager.instance.GetItem(GrowValueIdList[i]).Level * GetFightPointRate(i) + (int)moreValue;
            }
        }
        return fightPoint;
    }

    /// <summary>
    /// Fight-point weight per growth type index; indexes outside 0 to 4 weigh 0.
    /// </summary>
    private int GetFightPointRate(int growType)
    {
        switch(growType)
        {
            case 0:
                return 100;
            case 1:
                return 200;
            case 2:
                return 300;
            case 3:
                return 400;
            case 4:
                return 450;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Editor context-menu helper that adds 50 game stars.
    /// </summary>
    [ContextMenu("TestAddStar")]
    public void TestAddStar()
    {
        ModelLevel_ReadDatas.self.Data_interface.AddStars(50);
    }

    public int GetOneKeyUpgradeNeedCoinAll()
    {
        int returnValue = 0;
        for (int i = 0; i < GrowValueIdList.Count; ++i)
        {
            int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[i]).Level - 1;
            // Walks up from the current growth level while each level is unlocked, stopping at
            // TRAIN_ITEM_SIZE; each IsLockedGrowValue call may store unlock flags.
            while(!IsLockedGrowValue((GrowType)i, itemLevel) && itemLevel != TRAIN_ITEM_SIZE)
            {
                GrowData_DetailConfig dConfig = GetGrowData_DetailConfig((GrowType)i, itemLevel);
                if(itemLevel == ItemManager.instance.GetItem(GrowValueIdList[i]).Level - 1)
                {
                    // The current level costs only its remaining progress: coinCostNum 10,
                    // NeedUpgradeTime 5, Count 2 gives 10 × 3 = 30. Each later level costs its
                    // full coinCostNum × NeedUpgradeTime.
                    returnValue += dConfig.coinCostNum * (dConfig.NeedUpgradeTime -
                        ItemManager.instance.GetItem(GrowValueIdList[i]).Count);
                }
                else
                {
                    returnValue += dConfig.coinCostNum * dConfig.NeedUpgradeTime;
                }
                itemLevel++;
            }
        }
        return returnValue;
    }

    public void DoOneKeyUpgradeGrowValues()
    {
        // Started by name, so renaming UpgradeAllGrowValues breaks this call without a compile
        // error.
        StartCoroutine("UpgradeAllGrowValues");
    }

    IEnumerator UpgradeAllGrowValues()
    {
        // Blocks panel input until all progress bars have finished at the end.
        GrowLineMainPanel.instance.canClick = false;

        // Levels and counts from before the upgrade, used later as animation start points.
        List<int> prevItemLevel = new List<int>();
        List<int> prevItemCount = new List<int>();
        for(int i = 0; i < GrowValueIdList.Count; ++i)
        {
            int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[i]).Level - 1;
            prevItemLevel.Add(itemLevel);
            prevItemCount.Add(ItemManager.instance.GetItem(GrowValueIdList[i]).Count);
            if (itemLevel == TRAIN_ITEM_SIZE)
                continue;
            // Upgrades level by level while unlocked, using up the held Count each time. The
            // training level does not change during this loop, so every lock check uses the same
            // threshold.
            for (int k = itemLevel; k < TRAIN_ITEM_SIZE; ++k)
            {
                if (!IsLockedGrowValue((GrowType)i, k))
                {
                    if(ItemManager.instance.GetItem(GrowValueIdList[i]).Count > 0)
                        ItemManager.instance.UseItem(GrowValueIdList[i], ItemManager.instance.GetItem(GrowValueIdList[i]).Count);
                    ItemManager.instance.UpgradeItem(GrowValueIdList[i], 1);
                }
                else
                {
                    break;
                }
            }
        }

        // 设置进度条
        for(int i = 0; i < GrowValueIdList.Count; ++i)
        {
            // 记录道具等级
            int itemLevel = prevItemLevel[i];
            // Types already at TRAIN_ITEM_SIZE before the upgrade get no animation.
            if (itemLevel == TRAIN_ITEM_SIZE)
                continue;

            // 进度条起始处理
            int startLevel = itemLevel; 
            int startCount = prevItemCount[i];
            GrowData_DetailConfig dStartConfig = GetGrowData_DetailConfig((GrowType)i, startLevel);
            // Start and target are a growth level plus a fill fraction, Count over that level's
            // NeedUpgradeTime.
            GrowLineMainPanel.instance.processAnimControllDict[(GrowType)i].SetStart(startLevel,
                        (float)startCount / dStartConfig.NeedUpgradeTime);

            // 进度条目的地处理
            int endLevel = ItemManager.instance.GetItem(GrowValueIdList[i]).Level - 1;
            GrowData_DetailConfig dEndConfig = GetGrowData_DetailConfig((GrowType)i, endLevel);
            int endCount = ItemManager.instance.GetItem(GrowValueIdList[i]).Count;
            GrowLineMainPanel.instance.processAnimControllDict[(GrowType)i].SetTarget(endLevel,
                        (float)endCount / dEndConfig.NeedUpgradeTime);
            // Waits a frame at a time until this bar stops, so the bars animate one type after
            // another.
            while (GrowLineMainPanel.instance.processAnimControllDict[(GrowType)i].isPlaying())
            {
                yield return 1;
            }
        }
        // Runs only after every bar has finished; input is re-enabled last.
        GrowLineMainPanel.instance.RefreshRightButton();

        GrowLineMainPanel.instance.OldGrowValueStatusSave();
        GrowLineMainPanel.instance.OldGrowValueStatusLoad();

        GrowLineMainPanel.instance.canClick = true;
        yield return null;
    }

    public float GetScoreAddRate()
    {
        // AddValue is stored in hundredths, so 15 gives 0.15. A still-locked growth level 0 gives
        // 0, though its detail row is still fetched first.
        int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[0]).Level - 1;
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(GrowType.Score, itemLevel);
        if (itemLevel == 0 && IsLockedGrowValue(GrowType.Score, itemLevel))
        {
            return 0;
        }
        else
            return dConfig.AddValue / 100f;
    }

    /// <summary>
    /// Same pattern as GetScoreAddRate, using the Coin detail row.
    /// </summary>
    public float GetCoinAddRate()
    {
        int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[2]).Level - 1;
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(GrowType.Coin, itemLevel);
        if (itemLevel == 0 && IsLockedGrowValue(GrowType.Coin, itemLevel))
        {
            return 0;
        }
        else
            return dConfig.AddValue / 100f;
    }

    public float GetItemTimeAddRate()
    {
        int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[1]).Level - 1;
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(GrowType.ItemTime, itemLevel);
        if (itemLevel == 0 && IsLockedGrowValue(GrowType.ItemTime, itemLevel))
        {
            return 0;
        }
        else
            return dConfig.AddValue / 100f;
    }

    /// <summary>
    /// Like the rate getters, but returns AddValue unscaled.
    /// </summary>
    public int GetAttackAddValue()
    {
        int itemLevel = ItemManager.instance.GetItem(GrowValueIdList[3]).Level - 1;
        GrowData_DetailConfig dConfig = GetGrowData_DetailConfig(GrowType.Attack, itemLevel);
        if (itemLevel == 0 && IsLockedGrowValue(GrowType.Attack, itemLevel))
        {
            return 0;
        }
        else
            return dConfig.AddValue;
    }
}
