/*
 * Once per day of year, resets the daily first-play flag and mission-complete flag and draws three
 * different daily mission indices, all stored in PlayerPrefs through MD5Code. Start compares
 * today's DayOfYear with the saved DailyDate, and only on a mismatch does it write the new day and
 * redraw, so later loads on the same day keep the same three missions. Awake stores the instance
 * in the static self so other code can read the properties.
 */
using UnityEngine;
using System;

public class DailyOnLine : MonoBehaviour {

    public static DailyOnLine self;

    void Awake() {
        self = this;
    }

	// Use this for initialization
	void Start () {  
       
        // DailyDate defaults to -1 when never saved, and DayOfYear is never below 1, so the very
        // first run always takes this branch.
        if (DateTime.Now.DayOfYear != DailyDate)
        {
            DailyDate = DateTime.Now.DayOfYear; // 今天日期
            FirstPlayToday = 1; //第1次玩
            DailyMissionComplete = 0; //任务未完成

            int _missionID1 = this.GetMissionIndex();
            int _missionID2 = _missionID1;
            // Redraws until the second index differs from the first.
            while (_missionID1 == _missionID2)
            {
                _missionID2 = this.GetMissionIndex();
            }
            int _missionID3 = _missionID1;
            // Redraws until the third index differs from both others; with 29 candidate values a
            // repeat is rare.
            while (_missionID3 == _missionID1 ||  _missionID3 == _missionID2)
            {
                _missionID3 = this.GetMissionIndex();
            }
            DailyMissionIndex1 = _missionID1;
            DailyMissionIndex2 = _missionID2;
            DailyMissionIndex3 = _missionID3;
        }
	}

    /// <summary>
    /// 获取新任务序号
    /// </summary>
    int GetMissionIndex() {
        // The integer Random.Range excludes its upper bound, so indices run from 2 to 30.
        return UnityEngine.Random.Range(2, 31);
    }

    /// <summary>
    /// 今天是否第1次玩
    /// </summary>
    public int FirstPlayToday
    {
        get
        {
            // Start sets this to 1 on a new day; it reads 0 when the key was never written.
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("first_play_today"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("first_play_today"), MD5Code.Encode(value + ""));
        }
    }


    /// <summary>
    /// 今天是否完成随机任务
    /// </summary>
    public int DailyMissionComplete
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("daily_mission_complete"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("daily_mission_complete"), MD5Code.Encode(value + ""));
        }
    }

    // 第1个:在线每日随机任务序列
    public int DailyMissionIndex1
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("daily_mission_index1"), MD5Code.Encode("0"))));
        } 
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("daily_mission_index1"), MD5Code.Encode(value + ""));
        } 
    }

    //第2个:在线每日随机任务序列
    public int DailyMissionIndex2
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("daily_mission_index2"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("daily_mission_index2"), MD5Code.Encode(value + ""));
        }
    }

    //第3个:在线每日随机任务序列
    public int DailyMissionIndex3
    {
        get
        {
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("daily_mission_index3"), MD5Code.Encode("0"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("daily_mission_index3"), MD5Code.Encode(value + ""));
        }
    }

    /// <summary>
    /// 记录日期
    /// </summary>
    int DailyDate
    {
        get
        {
            // The -1 default cannot equal any DayOfYear, which is what forces the reset on first
            // launch.
            return int.Parse(MD5Code.Decode(PlayerPrefs.GetString(MD5Code.Encode("daily_date"), MD5Code.Encode("-1"))));
        }
        set
        {
            PlayerPrefs.SetString(MD5Code.Encode("daily_date"), MD5Code.Encode(value + ""));
        }
    }

}
