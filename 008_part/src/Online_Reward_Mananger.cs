/*
 * Runs the timed online reward button. Every frame it counts down from the last claim time to the
 * wait configured for the next claim, then shows mm:ss or the claim label and toggles the red dot
 * once the wait is over. The claim count, last claim time and per-claim double flags are kept in
 * PlayerUtils under keys that embed today's date string, so each new day starts again from the
 * first config entry. The wait table loads from config in Awake and is rebuilt when the config
 * update callback names this file. OnGetReward opens Online_Reward_Panel and passes this manager
 * to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Online_Reward_Mananger : MonoBehaviour
{
    public const string File_Name = "Online_Reward_Config";
    public static string Online_Prefix = "OnlineReward";
    public static string Online_Last_Get_Time = "Last_Get_Time";
    public static string Online_Get_Time = "Get_Time";
    public static string Online_Double_Reward = "Get_Double_Reward";


    public UILabel remainTime;

    public GameObject effect;

    public GameObject redpointSprite;

    public List<OnlineRewardData> rewardDatas;

    void Awake()
    {
        rewardDatas = new List<OnlineRewardData>();
        LoadConfig();
    }

    /// <summary>
    /// Appends to rewardDatas rather than replacing it, so callers reset the list first. Each entry
    /// runs anaylseData before it is stored.
    /// </summary>
    public void LoadConfig()
    {
        List<OnlineRewardData> data = new List<OnlineRewardData>();
        bool useCfg = FileUtil.loadConfig<List<OnlineRewardData>>(File_Name, ref data, OnCfgUpdateResult, false);

        foreach (OnlineRewardData d in data)
        {
            d.anaylseData();
            rewardDatas.Add(d);
        }
    }

    /// <summary>
    /// Reloads only when the updated config is this one. The list is replaced first because
    /// LoadConfig appends.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == File_Name)
        {
            rewardDatas = new List<OnlineRewardData>();
            LoadConfig();
        }
    }

    void Update()
    {
        RefreshTime();
    }


    public void OnGetReward()
    {
        GameDataManager.setVal(G_DataType.OnlineReward, -18);
        Online_Reward_Panel.Show(this, -1);
    }

    /// <summary>
    /// Counts one more claim for today and stamps now as the last claim time, which restarts the
    /// countdown in RefreshTime.
    /// </summary>
    public void TrueGetNormalReward()
    {
        int times = PlayerUtils.GetInt(GetTime(), 0) + 1;
        PlayerUtils.Save(GetTime(), times);

        PlayerUtils.Save(LastGetTime(), DateTime.Now.Ticks.ToString());

    }

    /// <summary>
    /// Flags the claim about to be made (stored count + 1) as doubled. It must run before
    /// TrueGetNormalReward, because that call moves the count on.
    /// </summary>
    public void TryeGetDoubleReward()
    {
        int times = PlayerUtils.GetInt(GetTime(), 0) + 1;
        PlayerUtils.Save(GetDouble(times), 1);
    }

    /// <summary>
    /// Reads the same upcoming claim number as TryeGetDoubleReward, so it returns true between
    /// doubling and the normal claim.
    /// </summary>
    public bool isGetDouble()
    {
        int times = PlayerUtils.GetInt(GetTime(), 0) + 1;
        int isdouble = PlayerUtils.GetInt(GetDouble(times), 0);

        return isdouble == 0 ? false : true;
    }

    public void RefreshTime()
    {
        int times = PlayerUtils.GetInt(GetTime(), 0) + 1;
        // With three entries and no claims yet, times is 1 and the wait is rewardDatas[0].time
        // minutes. From times 3 onward, the last entry's wait is reused.
        int consume_time = times < rewardDatas.Count ? rewardDatas[times - 1].time : rewardDatas[rewardDatas.Count - 1].time;
        string end_time = PlayerUtils.GetString(LastGetTime(), "");
        DateTime start;
        if (end_time != "")
        {
            start = new DateTime(long.Parse(end_time));
        }
        else
        {
            // The first look of the day finds no stamp, so now is stored and the full wait begins.
            PlayerUtils.Save(LastGetTime(), DateTime.Now.Ticks.ToString());
            start = DateTime.Now;
        }

        // Converts the wait from minutes to seconds and subtracts the elapsed time. A 5 minute
        // wait after 70 s gives 230, shown as 03:50.
        int remain = consume_time * 60 - (int)(DateTime.Now - start).TotalSeconds;

        remainTime.text = remain > 0 ? (remain / 60).ToString("D2") + ":" + (remain % 60).ToString("D2") : "领取";

        if (remain <= 0)
        {
            effect.SetActive(false);
            if (redpointSprite != null)
            {
                redpointSprite.gameObject.SetActive(true);
            }
        }
        else
        {
            effect.SetActive(false);
            if (redpointSprite != null)
            {
                redpointSprite.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Year, month and day are joined without padding. The result only scopes the save keys to the
    /// current day.
    /// </summary>
    public static string getToday()
    {
        return System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
    }

    public static string LastGetTime()
    {
        string key = Online_Prefix + getToday() + Online_Last_Get_Time;
        return key;
    }

    public static string GetTime()
    {
        string key = Online_Prefix + getToday() + Online_Get_Time;
        return key;
    }

    public static string GetDouble(int number)
    {
        string key = Online_Prefix + getToday() + Online_Double_Reward + number;
        return key;
    }

}
