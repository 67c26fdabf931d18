/*
 * Holds the ranking event data shared by the event screens in static fields and fetches it from
 * the server. initData and AddData store one callback and hand the request to CompetitionManager;
 * in the Windows editor, initData parses the given string directly instead. getData parses the
 * reply, copies the stored nickname into the player's own entry, then fires the callback once.
 * Parsing fills one CompetitionData instance that is reused across replies. Values that must
 * survive restarts, such as the previous rank, the registration name and the per-period reward
 * flag, live in PlayerUtils storage.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using MiniJSON;

public static class UIDataSever
{
    public static CompetitionData s_data;
    /// <summary>
    /// Only one callback is kept, so a second request before the first reply replaces it.
    /// </summary>
    static CallBack_Void s_callback;
    public static string s_id;
    static CompetitionManager s_competitionManage { get { return CompetitionManager.Instance; } }
    static void UseCallback()
    {
        if (s_callback != null)
        {
            CallBack_Void _callback = s_callback;
            // Cleared before the call so a reply fires the callback at most once.
            s_callback = null;
            _callback();
        }
    }
    public static void initData(CallBack_Void callback, string stringEditor = null)
    {
        s_callback = callback;
        // In the Windows editor no request is made and the callback runs before initData returns.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            getData(stringEditor);
        else
            s_competitionManage.getCompetitionData(getData);

    }
    public static void AddData(CallBack_Void callback, Dictionary<string,object> dict)
    {
        s_callback = callback;
        s_competitionManage.addCompetitionData(getData,0,0,0,dict);

    }
    static void getData(string st)
    {
        parseCompetitionData(st, false);
        // s_data stays null only if no reply has ever been parsed with status 1, since parsing
        // never sets it back to null.
        if (s_data == null)
        {
            s_id = null;
        }
        else
        {
            if (s_data.mRankInfo != null)
                s_data.mRankInfo.nickName = s_firstName;
            s_id = s_data.id;
        }
        UseCallback();
    }
    static void getData(CompetitionData cd)
    {
        getData(cd.serverData);
    }
    public static int m_preRank
    {
        // A value of -1 means no rank has been stored yet.
        get { return PlayerUtils.GetInt("UIDataSever_pre_rank", -1); }
        set { PlayerUtils.Save("UIDataSever_pre_rank", value); }
    }
    public static int m_preScore
    {
        get { return PlayerUtils.GetInt("UIDataServer_pre_fighting", 0); }
        set { PlayerUtils.Save("UIDataServer_pre_fighting", value); }
    }

    
    public static bool isGetReward()
    {
        if(string.IsNullOrEmpty(s_stringKey))
        {
            return false;
        }
        // The key is the reply's date value, so each new period starts unflagged; without a key no
        // reward is offered.
        return PlayerUtils.GetInt(s_stringKey, 0) == 0;
    }
    public static void SetReward()
    {
        PlayerUtils.Save(s_stringKey, 1);
    }
    public static string s_firstName
    {
        get { return PlayerUtils.GetString("UIRegisteredTwoYears_isGetNetLink", ""); }
        set { PlayerUtils.Save("UIRegisteredTwoYears_isGetNetLink", value); }
    }
    public static string s_stringKey;
    public static List<int> s_listRankFingting = new List<int>();
    public static int s_rankOld = 0;
    static void parseCompetitionData(string data, bool isOnlyRank = false)
    {
        if (string.IsNullOrEmpty(data))
            return;
        Dictionary<string, object> _dic = Json.Deserialize(data) as Dictionary<string, object>;
        // Concatenating with an empty string makes numeric and text status values compare the same
        // way.
        if ("" + _dic["status"] == "1")
        {
            // Created once and then updated in place, so fields absent from a later reply keep
            // their earlier values.
            if (s_data == null)
                s_data = new CompetitionData();
            _dic = _dic["data"] as Dictionary<string, object>;
            // An empty data object leaves everything as it was, including s_rankOld and the score
            // list.
            if (_dic.Count == 0)
                return;
            if (!isOnlyRank)
            {
                s_data.overTime = int.Parse("" + _dic["time"]);
                s_data.id = "" + _dic["id"];
                s_data.imgURL = "" + _dic["images"];
                s_data.title = "" + _dic["title"];
            }
            Dictionary<string, object> _myinfo = _dic["myrank"] as Dictionary<string, object>;
            List<object> _otherinfo = _dic["rank"] as List<object>;
            if (_dic.ContainsKey("date"))
                s_stringKey = _dic["date"] as string;
            // Reset on each parse, so a reward rank exists only while the latest reply carries
            // oldrank.
            s_rankOld = 0;
            if (_dic.ContainsKey("oldrank"))
            {
                var _str= "" + _dic["oldrank"];
                int _a;
                if(int.TryParse(_str, out _a))
                {
                    s_rankOld = _a;
                }
            }
            s_listRankFingting.Clear();

            if (_dic.ContainsKey("score"))
            {
                List<object> _list=_dic["score"] as List<object>;
                if(_list != null&&_list.Count>0)
                {
                    foreach(object _o in _list)
                    {
                        int _a;
                        // Entries that do not parse as integers are skipped, which shifts later
                        // entries up a row.
                        if (int.TryParse("" + _o, out _a))
                        {
                            s_listRankFingting.Add(_a);
                        }
                    }
                }
            }
            // Only a non-empty object replaces the player's own entry; otherwise the previous
            // entry is kept.
            if (_myinfo != null &&_myinfo.Count>0&&"" + _dic["myrank"]!="False"&&"" + _dic["myrank"]!="false")
            {
				s_data.mRankInfo = new AldeniaUserInfo();
                s_data.mRankInfo.mySelf = true;
                s_data.mRankInfo.score = "" + _myinfo["score"];
                s_data.mRankInfo.rank = int.Parse("" + _myinfo["rank"]);
            }
            if (_otherinfo != null && _otherinfo.Count > 0)
            {
                // A fresh array replaces the old one. If any row fails to read, the catch stops
                // filling and the remaining slots stay null.
                s_data.otherRankInfos = new AldeniaUserInfo[_otherinfo.Count];
                try
                {
                    int index = 0;
                    foreach (Dictionary<string, object> _di in _otherinfo)
                    {
                        AldeniaUserInfo _j = new AldeniaUserInfo();
                        _j.userId = "" + _di["uid"];
                        _j.nickName = "" + _di["nickname"];
                        _j.score = "" + _di["score"];
                        _j.rank = int.Parse("" + _di["rank"]);
                        s_data.otherRankInfos[index] = _j;
                        index++;
                    }
                }
                catch
                {
                }
            }
        }
    }


}
