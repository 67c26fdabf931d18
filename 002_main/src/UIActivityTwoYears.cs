/*
 * Drives the anniversary ranking panel. It shows the player's own name, power and score, the
 * leaderboard rows and a countdown, and it grants a rank reward once per period. Show picks a path
 * by connectivity, going through the registration or mobile-data prompt first when needed, and
 * every path ends in Show1, which opens the panel and calls init. init draws from whatever
 * UIDataSever already holds, then asks UIDataSever for fresh data and redraws in RefreshGet when
 * the reply arrives. All data is read from UIDataSever's static fields, so this panel only
 * displays and rewards and never parses server data itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using MiniJSON;

public class UIActivityTwoYears : MonoBehaviour
{
    private const string c_name = "Online_activity_Panel";
    private static UIActivityTwoYears instance;
    /// <summary>
    /// Reads through to the shared static store each time, so a reply that replaces
    /// UIDataSever.s_data is seen here without keeping a copy.
    /// </summary>
    private CompetitionData m_data { get { return UIDataSever.s_data; } }
    public string m_stringName;
    public UILabel m_labelName;
    public string m_stringFighting;
    public UILabel m_labelFighting;
    public string m_stringScore;
    public UILabel m_labelScore;
    public List<UILabel> m_listLabelName;
    public List<UILabel> m_listLabelFighting;
    public List<UILabel> m_listLabelScore;
    public UILabel m_labelTime;
    public string m_stringTime;
    public List<GameObject> m_listObjectInternet;
    public GameObject m_objectNoRank;
    public List<GameObject> m_listObjectInternetNot;
    /// <summary>
    /// Set from the flag passed to Show1. False means the player declined mobile data, and every
    /// refresh step then writes placeholders or leaves labels as they are.
    /// </summary>
    bool m_isInternet;
    public static void Show()
    {
        // With no stored first name the player must register first, and the registration screen
        // gets Show1 as its callback.
        if (AldeniaManager.instance.aldeniaSDK.IsHaveInternet)
        {
            if (string.IsNullOrEmpty(UIDataSever.s_firstName))
            {
                UIRegisteredTwoYears.Show(Show1);
            }
            else
            {
                Show1(true);

            }
        }
        else
        {
            // When offline, the mobile-data prompt calls Show1 with true once a connection
            // appears, or with false when it is closed.
            UINetworkingTwoYears.Show(Show1);
        }
    }
    static void Show1(bool isInternet)
    {
        // instance is set in Awake, so the panel must be shown before init can be reached through
        // it.
        UIManager.instance.ShowPanel(c_name);
        instance.init(isInternet);
    }
    public void Awake()
    {
        instance = this;
    }
    void init(bool isInternet)
    {
        m_isInternet = isInternet;
        // Drawn once before the request so the panel fills at once from cached data; RefreshGet
        // redraws after the reply.
        Refresh();
        // In the Windows editor UIDataSever parses the test string instead of contacting the
        // server.
        UIDataSever.initData(instance.RefreshGet,DataController.instance.testData);
    }
    void RefreshGet()
    {
        // True only when the reply carried a period key whose stored flag is still 0. The flag is
        // saved before the items are added, so a later reply in the same period finds 1 and grants
        // nothing.
        if(UIDataSever.isGetReward())
        {
            UIDataSever.SetReward();
            GetReward();

        }
        Refresh();
    }

    void GetReward()
    {
        // s_rankOld is reset to 0 on every parse and is only set from an oldrank field, so without
        // a past rank nothing is granted and no alert appears.
        if (UIDataSever.s_rankOld <= 0)
        {
            return;
        }
        string str = "恭喜您获得:";
        int a;
        if (UIDataSever.s_rankOld == 1)
        {
            // The int overload of Random.Range excludes the upper bound, so first place gets 5 to
            // 20 diamonds and second place, with (5, 11), gets 5 to 10.
            a = Random.Range(5, 21);
            ItemManager.instance.AddItem(ItemID.Diamond, a);
            ItemManager.instance.AddItem(ItemID.DoubleAttackPoisonSnake, 10);
            ItemManager.instance.AddItem(ItemID.KillPoisonSnake, 5);
            ItemManager.instance.AddItem(ItemID.Coin, 5000);
            str = str + "钻石x" + a + "\n双倍攻击x" + 10 + "\n一击必杀x" + 5 + "\n金币x" + 5000;
        }
        else if (UIDataSever.s_rankOld == 2)
        {
            a = Random.Range(5, 11);
            ItemManager.instance.AddItem(ItemID.Diamond, a);
            ItemManager.instance.AddItem(ItemID.DoubleAttackPoisonSnake, 5);
            ItemManager.instance.AddItem(ItemID.KillPoisonSnake, 5);
            ItemManager.instance.AddItem(ItemID.Coin, 3000);
            str = str + "钻石x" + a + "\n双倍攻击x" + 5 + "\n一击必杀x" + 5 + "\n金币x" + 3000;
        }
        else if (UIDataSever.s_rankOld == 3)
        {
            ItemManager.instance.AddItem(ItemID.DoubleAttackPoisonSnake, 5);
            ItemManager.instance.AddItem(ItemID.KillPoisonSnake, 2);
            ItemManager.instance.AddItem(ItemID.Coin, 2000);
            str = str +"金币x" + 2000 + "\n双倍攻击x" + 5 + "\n一击必杀x" + 2 + "\n";
        }
        else if (UIDataSever.s_rankOld <= 20)
        {
            ItemManager.instance.AddItem(ItemID.Coin, 3000);
            str = str + "金币x" + 3000;
        }
        else if (UIDataSever.s_rankOld <= 100)
        {
            ItemManager.instance.AddItem(ItemID.Coin, 2000);
            str = str + "金币x" + 2000;
        }
        else
        {
            return;
        }
        UIManager.instance.showAlertTip(str);
    }
    /// <summary>
    /// Covers three states: offline shows only the offline objects, online with at least one
    /// leaderboard entry shows the ranking objects, and online with none shows the no-rank marker
    /// instead.
    /// </summary>
    void RefreshObject()
    {
        foreach (GameObject _obj in m_listObjectInternetNot)
        {
            _obj.SetActive(!m_isInternet);
        }
        if (m_isInternet)
        {
            if (UIDataSever.s_data!=null&&UIDataSever.s_data.otherRankInfos != null && UIDataSever.s_data.otherRankInfos.Length > 0)
            {
                foreach (GameObject _obj in m_listObjectInternet)
                {
                    _obj.SetActive(true);
                }
                m_objectNoRank.SetActive(false);
            }
            else
            {
                foreach (GameObject _obj in m_listObjectInternet)
                {
                    _obj.SetActive(false);
                }
                m_objectNoRank.SetActive(true);
            }
        }
        else
        {
            m_objectNoRank.SetActive(false);
            foreach (GameObject _obj in m_listObjectInternet)
            {
                _obj.SetActive(false);
            }
        }
    }

    void Refresh()
    {
        RefreshObject();
        RefreshMy();
        RefreshOthers();
        RefreshTime();
    }
    float m_Ftime;
    void RefreshTime()
    {
        // Missing data gives 0 seconds, so the coroutine writes the placeholder at once.
        m_Ftime = m_data == null ? 0 : UIDataSever.s_data.overTime;
        // The string form of StopCoroutine only stops coroutines started by name, which is why
        // StartCoroutine also uses the name. Each Refresh restarts a single countdown instead of
        // stacking several.
        StopCoroutine("RefreshTime1");
        StartCoroutine("RefreshTime1");
    }
    IEnumerator RefreshTime1()
    {
        while (m_Ftime > 0)
        {

            // Splits the remaining seconds into days, hours and minutes. For example, 90125 seconds
            // gives _m = 2, _h = 1 and _d = 1, shown as 1:1:2.
            int _s = (int)m_Ftime;
            _s = _s / 60;
            int _m = _s % 60;
            _s = _s / 60;
            int _h = _s % 24;
            int _d = _s / 24;
            string _str = _d + ":" + _h + ":" + _m;
            m_labelTime.text = string.Format(m_stringTime, _str);
            // Counts down locally once per second; the server value is only read again when
            // Refresh runs.
            m_Ftime -= 1;
            yield return new WaitForSeconds(1);
        }
        m_labelTime.text = string.Format(m_stringTime, "---");


    }
    void RefreshMy()
    {
        // The name comes from the locally stored registration name; the server data only decides
        // whether it is shown.
        m_labelName.text = string.Format(m_stringName, m_isInternet && m_data != null ? UIDataSever.s_firstName : "--");
        float _fighting = 0;
        // A power value left by UIPVESelect takes priority; otherwise power is computed for the
        // current role and pet.
        if (UIPVESelect.s_fighting <= 0)
        {

            int roleid = GameDataManager.getCurrentRoleId();
            int petid = GameDataManager.getCurrentPetId();
            _fighting = LTUIInterface.instance.getInterface().GetFightById(roleid, petid);
        }
        else
        {
            _fighting = UIPVESelect.s_fighting;
        }
        m_labelFighting.text = string.Format(m_stringFighting, m_isInternet ? _fighting.ToString() : "--");
        m_labelScore.text = string.Format(m_stringScore, m_isInternet && m_data != null && m_data.mRankInfo != null ? m_data.mRankInfo.score : "--");

    }
    void RefreshOthers()
    {
        // When offline or without data the labels keep their previous text, unlike RefreshMy,
        // which writes placeholders.
        if (!m_isInternet || m_data == null || m_data.otherRankInfos == null)
            return;
        for (int i = 0; i < m_listLabelName.Count; i++)
        {
            if (i < m_data.otherRankInfos.Length)
                m_listLabelName[i].text = m_data.otherRankInfos[i].nickName;
            else
                m_listLabelName[i].text = "---";
        }
        for (int i = 0; i < m_listLabelFighting.Count; i++)
        {
            // Power for each leaderboard row comes from a separate list parsed from the reply's
            // score array and is matched to rows by position only.
            if (UIDataSever.s_listRankFingting != null && i < UIDataSever.s_listRankFingting.Count)
                m_listLabelFighting[i].text = "" + UIDataSever.s_listRankFingting[i];
            else
                m_listLabelFighting[i].text = "---";
        }
        for (int i = 0; i < m_listLabelScore.Count; i++)
        {
            if (i < m_data.otherRankInfos.Length)
                m_listLabelScore[i].text = m_data.otherRankInfos[i].score;
            else
                m_listLabelScore[i].text = "---";
        }

    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name);
		
    }
    /// <summary>
    /// 点击确定
    /// </summary>
    public void OnClickSure()
    {
        UIManager.instance.HidePanel(c_name);
        UIPVESelect.Show();
    }
    /// <summary>
    /// 点击关于
    /// </summary>
    public void OnClickAbout()
    {
        UIActivityAbout.Show();
    }
    /// <summary>
    /// 点击购买排行礼包
    /// </summary>
    public void OnClickBuyRoleGift()
    {
        PackagePushManage.ShowRandomPackage();
    }

    /// <summary>
    /// Each box button passes its own index to the box panel.
    /// </summary>
    public void OnClickBox0()
    {
        UIActivityBoxTwoYears.Show(0);
    }
    public void OnClickBox1()
    {
        UIActivityBoxTwoYears.Show(1);
    }
    public void OnClickBox2()
    {
        UIActivityBoxTwoYears.Show(2);
    }
}
