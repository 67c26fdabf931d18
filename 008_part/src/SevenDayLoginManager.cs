/*
 * Tracks the seven-day login streak in PlayerUtils storage and loads the reward table for each
 * day. When the saved date falls on an earlier calendar day, ResetData stores the current time and
 * clears the claimed flag. It advances the day count only if the previous day's reward was
 * claimed. Awake stores the instance and loads the config, and the config is loaded again when
 * FileUtil reports its name to OnCfgLoadXmlVO.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SevenDayLoginManager : MonoBehaviour
{
    private static SevenDayLoginManager _instance;

    public static SevenDayLoginManager instance
    {
        get { return _instance; }
    }

    private const string SEVEN_DAY_LOGIN_REWARD_CFG_NAME = "SevenDayLoginRewardCfg";

    // 已经登录了多少天
    public int nAlreadyLoginDayNum
    {
        // Defaults to 1, so a fresh player counts as being on day 1.
        get { return PlayerUtils.GetInt("seven_day_login_num", 1); }     // 值代表已经登录了多少天
        set { PlayerUtils.Save("seven_day_login_num", value); }
    }

    // 今天的奖励领取了没有
    public bool bIsLoginRewardGotten
    {
        get { return 1 == PlayerUtils.GetInt("seven_day_login_reward_state", 0); }    // 0 未领 1 已领
        set { PlayerUtils.Save("seven_day_login_reward_state", value ? 1 : 0); }
    }

    // 今天是否第一次进入城堡
    public bool isFirstEnterGameToday
    {
        // The stored value is inverted: 0 means first entry today and 1 means not, so the setter
        // writes 0 for true.
        get { return 0 == PlayerUtils.GetInt("seven_day_login_first_enter_today", 0); }   // 0代表第一次进入城堡 1代表不是
        set { PlayerUtils.Save("seven_day_login_first_enter_today", value ? 0 : 1); }
    }

    public void ResetData()
    {
        string day_record_string = PlayerUtils.GetString("seven_day_login_record_date", "");
        // When no date has been saved yet, this initializes the streak at day 1 with the reward
        // unclaimed.
        if ("" == day_record_string)
        {
            PlayerUtils.Save("seven_day_login_record_date", DateTime.Now.ToString());
            nAlreadyLoginDayNum = 1;
            isFirstEnterGameToday = true;
            bIsLoginRewardGotten = false;
        }
        else
        {
            DateTime prevTime = DateTime.Parse(day_record_string);
            DateTime currTime = DateTime.Now;
            // When the current time is not later than the saved one, diff is 0 or below and
            // nothing is updated.
            int diff = DateTime.Compare(currTime, prevTime);
            
            // 有新的一天的登录信息
            if (diff > 0)
            {
                // 是今天
                if (prevTime.Year == currTime.Year && prevTime.Month == currTime.Month && prevTime.Day == currTime.Day)
                    return;

                // 不是今天
                PlayerUtils.Save("seven_day_login_record_date", currTime.ToString());
                // A day without a claim does not advance the streak. For example, a player on day
                // 3 who did not claim stays on day 3.
                nAlreadyLoginDayNum += bIsLoginRewardGotten ? 1 : 0;
                isFirstEnterGameToday = true;
                bIsLoginRewardGotten = false;
            }
        }
    }

	void Awake ()
	{
        _instance = this;
        if (null != _instance)
            _instance.OnLoadXmlVO();
	}

    private Dictionary<int, SevenDayRewardVO> DicSevenDayRewardVO = new Dictionary<int,SevenDayRewardVO>();
    public void OnLoadXmlVO()
    {
        List<SevenDayRewardVO> tempVec = new List<SevenDayRewardVO>();
        // Passes OnCfgLoadXmlVO as the callback, which runs this method again when this config
        // name is reported.
        FileUtil.loadConfig(SEVEN_DAY_LOGIN_REWARD_CFG_NAME, ref tempVec, this.OnCfgLoadXmlVO, false);
        if (null != tempVec && tempVec.Count > 0)
        {
            Debug.LogError("load SevenDayRewardCfg success");
            // The table is cleared only after a load that produced entries, so a failed reload
            // keeps the previous entries.
            DicSevenDayRewardVO.Clear();
            for (int i = 0; i < tempVec.Count; i++)
            {
                // ParseVO needs ItemManager.instance. Entries are keyed by DayNum, so if two rows
                // share a DayNum, the later one wins.
                tempVec[i].ParseVO();
                this.DicSevenDayRewardVO[tempVec[i].DayNum] = tempVec[i];
            }
        }
        else
        {
            Debug.LogError("load SevenDayRewardCfg error");
        }
    }

    private void OnCfgLoadXmlVO(string cfgName)
    {
        if (SEVEN_DAY_LOGIN_REWARD_CFG_NAME == cfgName)
        {
            OnLoadXmlVO();
        }
    }

    /// <summary>
    /// Returns null for a day with no config entry.
    /// </summary>
    public SevenDayRewardVO GetSevenDayRewardVO(int nDayIndex)
    {
        if (this.DicSevenDayRewardVO.ContainsKey(nDayIndex))
        {
            return this.DicSevenDayRewardVO[nDayIndex];
        }
        return null;
    }
}
