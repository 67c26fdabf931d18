/*
 * Shows the player's ranking result after a game: the current rank and score, and how far each
 * moved since the last stored values, with an arrow flipped when the number went down. The panel
 * counts as online only when the shared data holds a positive own rank; otherwise the net objects
 * are hidden and no label is written. Refresh_Rank lets other code redraw the panel after new data
 * arrives. Closing returns to role selection through the loading screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameOverTwoYears : MonoBehaviour
{
    public const string c_name = "UIGameOverTwoYears";
    private static UIGameOverTwoYears instance;
    public List<GameObject> m_listObjectNet;
    public List<GameObject> m_listObjectNetNot;
    public UILabel m_labelScore;
    public string m_stringScore;
    public UILabel m_labelScorePre;
    public UILabel m_labelRank;
    public string m_stringRank;
    public UILabel m_labelRankPre;
    public GameObject m_objectArrowScore;
    public GameObject m_objectArrowRank;
    bool m_isInternet;
    public void Awake()
    {
        instance = this;
    }
    public static void Show()
    {
        UIManager.instance.ShowPanel(c_name);
        instance.init();
    }
    void init()
    {
        // A rank of 0 or less, or missing data, is treated as offline.
        m_isInternet = UIDataSever.s_data != null && UIDataSever.s_data.mRankInfo != null && UIDataSever.s_data.mRankInfo.rank > 0;
        Refresh();

    }

    public static void Refresh_Rank()
    {
        // Does nothing until a panel instance has run Awake.
        if (instance == null)
            return;
        instance.init();
    }
    void Refresh()
    {
        RefreshObjectNet();
        RefreshData();
        RefreshDataPre();
    }

    void RefreshObjectNet()
    {
        foreach (GameObject _obj in m_listObjectNet)
        {
            _obj.SetActive(m_isInternet);
        }
        foreach (GameObject _obj in m_listObjectNetNot)
        {
            // The offline objects show only in the offline state.
            _obj.SetActive(!m_isInternet);
        }
    }

    void RefreshData()
    {
        if (!m_isInternet)
            return;
        m_labelRank.text = m_stringRank + UIDataSever.s_data.mRankInfo.rank;
        m_labelScore.text = m_stringScore + UIDataSever.s_data.mRankInfo.score;
    }
    void RefreshDataPre()
    {
        if (!m_isInternet)
            return;

        // m_preRank reads -1 when nothing was ever stored, so a first result shows 0 for both
        // changes with unflipped arrows.
        if (UIDataSever.m_preRank <= 0)
        {
            m_labelRankPre.text = m_labelScorePre.text = "0";
            m_objectArrowRank.transform.localScale = m_objectArrowScore.transform.localScale = Vector3.one;
            return;
        }
        // The label always shows the absolute difference, and the arrow is flipped vertically when
        // the rank number fell. For example, a previous rank of 10 and a current rank of 7 shows 3
        // with the arrow upside down.
        if (UIDataSever.s_data.mRankInfo.rank >= UIDataSever.m_preRank)
        {
            m_labelRankPre.text = "" + (UIDataSever.s_data.mRankInfo.rank - UIDataSever.m_preRank);
            m_objectArrowRank.transform.localScale = Vector3.one;
                
        }
        else
        
        {
            m_labelRankPre.text = "" + (UIDataSever.m_preRank - UIDataSever.s_data.mRankInfo.rank);
            m_objectArrowRank.transform.localScale = new Vector3(1,-1,1);
        }

            

        // The score is held as a string and must parse as an integer here. For example, 120
        // against a stored 150 shows 30 with the arrow flipped.
        int score=int.Parse( UIDataSever.s_data.mRankInfo.score);
        int preScore=GameDataManager.getVali(G_DataType.ACTIVITYTWOYEARSELFSCORE, false);

            
            
        if (score >= preScore)
        {
            m_labelScorePre.text = "" + (score-preScore);
            m_objectArrowScore.transform.localScale = Vector3.one;
                
        }
        else
        
        {
            m_labelScorePre.text = "" + (preScore-score );
            m_objectArrowScore.transform.localScale = new Vector3(1,-1,1);
        }
        
        
    }
    /// <summary>
    /// 购买礼包
    /// </summary>
    public void OnClickPackage()
    {
        PackagePushManage.ShowRandomPackage();

    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClose()
    {
        // Also hides the gift push panel, then flags the return to role selection before starting
        // the loading screen.
        UIManager.instance.HidePanel("UIPVEGiftPush");
        UIManager.instance.HidePanel(c_name);
        UIPVEGameRun.isBackSelectRole = true;
        LoadingInGame.Show(3);
    }
}
