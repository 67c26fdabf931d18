/*
 * Keeps the state of the big gifts (the warrior gift and the freshman gift): whether the warrior
 * gift is still for sale, where and when it was last offered, which offer positions the server
 * opens, and the gift configs (the goods of each gift, the levels after which the gift comes).
 * Created on first access. Saves through PlayerUtils under "BigGifts." keys, beside the keys the
 * run code reads ("BigGifts.HadBuyBigGifts", "BigGifts.GetBigGiftInGameLevel", "BigGifts.FreshMan").
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIBigGiftsManager
{
    private static UIBigGiftsManager _instance = null;
    public static UIBigGiftsManager instance
    {
        get { return SharedUIBigGiftsManager(); }
    }

    public static UIBigGiftsManager SharedUIBigGiftsManager()
    {
        if (_instance == null)
        {
            _instance = new UIBigGiftsManager();
        }
        return _instance;
    }

    /// <summary>
    /// The goods of each gift by config id: "itemId_num,itemId_num". 1 is the freshman gift, 4 the
    /// warrior gift, 5 the warrior gift as an order re-delivers it.
    /// </summary>
    public Dictionary<int, BigGiftsOtherConfig> bigGiftsOtherConfigDict = new Dictionary<int, BigGiftsOtherConfig>();
    /// <summary>The levels after which a gift found in the run is offered.</summary>
    public Dictionary<int, BigGiftsLevelConfig> bigGiftsLevelConfigDict = new Dictionary<int, BigGiftsLevelConfig>();

    /// <summary>Whether the big gifts are still offered; false once the warrior gift is bought.</summary>
    public bool NeedShowBigGifts;
    /// <summary>Set when the level map is entered from the role panel; cleared once the gift shows there.</summary>
    public bool isFirstFromRolePanel = true;
    /// <summary>How often the gift was offered at the end of a run today.</summary>
    public int GameOverShowGiftsTime
    {
        get { return PlayerUtils.GetInt("BigGifts.GameOverShowGiftsTime", 0); }
        set { PlayerUtils.Save("BigGifts.GameOverShowGiftsTime", value); }
    }

    private bool[] openPositions = new bool[(int)BigGiftsShowPostion._End];

    private UIBigGiftsManager()
    {
        LoadConfig();
        LoadOpenGiftSvrCtrl(false);
        NeedShowBigGifts = CanBuyWarriorGift();
    }

    private void LoadConfig()
    {
        List<BigGiftsOtherConfig> otherList = new List<BigGiftsOtherConfig>();
        FileUtil.loadConfig<List<BigGiftsOtherConfig>>("BigGiftsOtherConfigList", ref otherList, OnCfgUpdateResult);
        bigGiftsOtherConfigDict = new Dictionary<int, BigGiftsOtherConfig>();
        foreach (BigGiftsOtherConfig config in otherList)
        {
            bigGiftsOtherConfigDict[config.id] = config;
        }

        List<BigGiftsLevelConfig> levelList = new List<BigGiftsLevelConfig>();
        FileUtil.loadConfig<List<BigGiftsLevelConfig>>("BigGiftsLevelConfigList", ref levelList, OnCfgUpdateResult);
        bigGiftsLevelConfigDict = new Dictionary<int, BigGiftsLevelConfig>();
        foreach (BigGiftsLevelConfig config in levelList)
        {
            bigGiftsLevelConfigDict[config.level] = config;
        }
    }

    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "BigGiftsOtherConfigList" || cfgName == "BigGiftsLevelConfigList")
        {
            LoadConfig();
        }
    }

    /// <summary>
    /// Reads which positions the server opens for the gift ("BigGiftsOpenPos", one 0/1 per
    /// position from AfterFreshMan on, ':'-separated). On a new day the end-of-run count restarts.
    /// </summary>
    public void LoadOpenGiftSvrCtrl(bool isNewDay)
    {
        string[] vals = ServerData.GetStringParam("BigGiftsOpenPos", "1:1:1:1:1:1").Split(':');
        for (int i = 1; i < openPositions.Length; i++)
        {
            openPositions[i] = i - 1 < vals.Length && vals[i - 1] == "1";
        }
        if (isNewDay)
        {
            GameOverShowGiftsTime = 0;
        }
    }

    public bool CanBuyWarriorGift()
    {
        return PlayerUtils.GetInt("BigGifts.HadBuyWarriorGift", 0) == 0;
    }

    /// <summary>
    /// The warrior gift is bought (once): it is no longer sold, and it counts among the big gifts
    /// bought.
    /// </summary>
    public void MarkBuyWarriorGift()
    {
        if (CanBuyWarriorGift())
        {
            PlayerUtils.Save("BigGifts.HadBuyWarriorGift", 1);
            PlayerUtils.Save("BigGifts.HadBuyBigGifts", PlayerUtils.GetInt("BigGifts.HadBuyBigGifts", 0) + 1);
        }
        NeedShowBigGifts = false;
    }

    /// <summary>
    /// The warrior gift is offered at a position while it is for sale, the server opens the
    /// position, and it was last offered there a day or more ago (at the end of a run: at most
    /// "BigGiftsGameOverTimes" times a day).
    /// </summary>
    public bool CanShowWarriorGift(BigGiftsShowPostion pos)
    {
        if (!NeedShowBigGifts || !CanBuyWarriorGift())
            return false;
        if ((int)pos <= 0 || (int)pos >= openPositions.Length || !openPositions[(int)pos])
            return false;
        if (pos == BigGiftsShowPostion.GameOver)
            return GameOverShowGiftsTime < ServerData.GetIntParam("BigGiftsGameOverTimes", 1);
        string last = PlayerUtils.GetString("BigGifts.OpenTime_" + (int)pos, "");
        DateTime lastTime;
        if (string.IsNullOrEmpty(last) || !DateTime.TryParse(last, out lastTime))
            return true;
        return (DateTime.Now - lastTime).TotalDays >= 1;
    }

    public void SaveGiftAlreadyOpenTime(BigGiftsShowPostion pos)
    {
        PlayerUtils.Save("BigGifts.OpenTime_" + (int)pos, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    /// <summary>The goods of a gift config as items ("itemId_num,..."); empty when not configured.</summary>
    public List<BigGiftsItem> GetGiftItems(int configId)
    {
        List<BigGiftsItem> items = new List<BigGiftsItem>();
        BigGiftsOtherConfig config;
        if (!bigGiftsOtherConfigDict.TryGetValue(configId, out config) || string.IsNullOrEmpty(config.Items))
            return items;
        foreach (string good in config.Items.Split(','))
        {
            string[] keyPair = good.Split('_');
            BigGiftsItem item = new BigGiftsItem();
            item.ItemId = int.Parse(keyPair[0]);
            item.Num = int.Parse(keyPair[1]);
            items.Add(item);
        }
        return items;
    }
}

/// <summary>One good of a big gift.</summary>
public class BigGiftsItem
{
    public int ItemId;
    public int Num;
}

/// <summary>A gift's goods (config BigGiftsOtherConfigList).</summary>
public class BigGiftsOtherConfig
{
    public int id;
    public string Items = "";
    public string Desc = "";
}

/// <summary>A level after which the gift found in the run is offered (config BigGiftsLevelConfigList).</summary>
public class BigGiftsLevelConfig
{
    public int level;
}
