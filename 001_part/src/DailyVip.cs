/*
 * Sets a separate VIP first-play flag to 1 the first time Start runs on a new day of year,
 * tracking the day under its own PlayerPrefs keys so it does not share DailyOnLine's record.
 */
using UnityEngine;
using System;

public class DailyVip : MonoBehaviour {
   
    public static DailyVip self;

    void Awake() {
        DailyVip.self = this; 
    }

	// Use this for initialization
	void Start () { 
          // The stored day defaults to -1, so the first ever run counts as a new day; this
          // component only ever sets the flag to 1.
          if (DateTime.Now.DayOfYear != DailyDate)
          {
            DailyDate = DateTime.Now.DayOfYear; // 今天日期
            FirstPlayToday = 1; 
        }
	} 

    /// <summary>
    /// 今天是否第1次玩
    /// </summary>
    public int FirstPlayToday
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("vip_first_play_today"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("vip_first_play_today"), MD5Code.Encode(value + ""));
        }
    }

    /// <summary>
    /// 记录日期
    /// </summary>
    int DailyDate
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("vip_daily_date"), MD5Code.Encode("-1"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("vip_daily_date"), MD5Code.Encode(value + ""));
        }
    }
}
