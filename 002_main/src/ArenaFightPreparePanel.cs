/*
 * Awake stores the panel as the static instance, and Show asks UIManager to display it by Name,
 * then calls ShowPage on that instance.
 */
using UnityEngine;

// 竞技战斗组件
public class ArenaFightPreparePanel : MonoBehaviour
{
    public const string Name = "Arena04_FightPreparePanel";
    public static ArenaFightPreparePanel instance;

    public UILabel Lb_MyRank;
    public GameObject btnRankList;

    void Awake()
    {
        instance = this;
    }
     
    void OnEnable()
    {
    }

    /// <summary>
    /// instance is read right after ShowPanel and stays null until an Awake has run.
    /// </summary>
    public static void Show()
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage();
    }

    public void ShowPage()
    {
    } 
     
    void Update()
    {        
    }

    void Destroy()
    {
    }


    public void OnClose()
    {
    }

}
