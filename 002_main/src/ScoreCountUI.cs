/*
 * Runs the end-of-run score panel. Start pauses the run, hides the run panel, hands distance and
 * score to the rank manager, sends a play log while a stored counter is below 30, fills the four
 * run labels, and gives the notice area to NoticeInfoUI with onBackEvt. Until OnDestroy it
 * forwards item upgrade and count changes for role, weapon or pet items to that notice area.
 * Closing or restarting hides the panel, saves game data and shows the in-game loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreCountUI : MonoBehaviour
{
    public const string Name = "ScoreCountUI";

    public UILabel labCoin;

    public UILabel labKiller;

    public UILabel labDistance;

    public UILabel labScore;

    public NoticeInfoUI mInfo;

    void Start()
    {
        // The run stays paused while the score panel is up. This class never calls
        // setGameRunPause(false) itself.
        LTUIInterface.instance.setGameRunPause(true);
        GameRunUI.Hide(false);
        GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, OnUpgradeEvent);
        // Distance is stored as a float and truncated by the cast before saving, so 87.6 is saved
        // as 87.
        RankManager.instance.SaveDistance((int)GameDataManager.getValf(G_DataType.Run_Distance));
		RankManager.instance.HandlePlayerScoreOnGameOver(GameDataManager.getVali(G_DataType.Run_Score));
		//发送每天的游戏死亡日志量
		int deadLogNum = PlayerUtils.GetInt("dead_log_time",0);
		// Sends only while the stored counter is below 30 and raises it by one each time. A stored
		// 29 sends a log and saves 30, after which nothing is sent while the value stays at 30.
		if(deadLogNum < 30)
        {
            PlayerUtils.Save("dead_log_time",deadLogNum+1);
            AldeniaManager.instance.logSender.sendPlayLog(false);
        }
		RefreshInfo();
        mInfo.Init(gameObject, Name, NoticeFrom.ScoreCount, onBackEvt);
    }

    private void RefreshInfo() {
        labCoin.text = GameDataManager.getVali(G_DataType.Run_Coin).ToString();
        labScore.text = GameDataManager.getVali(G_DataType.Run_Score).ToString();
        labDistance.text = ((int)GameDataManager.getValf(G_DataType.Run_Distance)).ToString();
        labKiller.text = GameDataManager.getVali(G_DataType.Run_Beat).ToString();
    }

    void OnDestroy() {
        if (mInfo != null) {
            mInfo.Destroy();
        }
        GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, OnUpgradeEvent);
    }
    
    private Dictionary<int, GameObject> models = new Dictionary<int, GameObject>();

    void OnEnable() {
        // Invoke looks up ShowDoubleGiftBox by name 0.2 seconds after each enable, so renaming
        // that method breaks the call without a compile error.
        Invoke("ShowDoubleGiftBox", 0.2f);
    }

    void ShowDoubleGiftBox() {
        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.结算界面);
    }

    public void OnClose() {
        UIManager.instance.HidePanel(Name, true);
        DataController.instance.SaveGameData();
        // Data is saved before the loader is shown with argument 3, the same pair of calls the
        // pause panel's restart makes.
        LoadingInGame.Show(3);
    }

    /// <summary>
    /// Restarting behaves the same as closing.
    /// </summary>
    public void OnRestartGame() {
        OnClose();
    }

    public void ShowRank() {
        SDKManager.instance.sdkInstance.ShowRank(RankUIV2.Name);
    }

    /// <summary>
    /// Given to mInfo.Init as the return callback. It only shows this panel again.
    /// </summary>
    public void onBackEvt() {
        UIManager.instance.ShowPanel(Name);
    }
    public void OnUpgradeEvent(object sender, GameEvent evt) {
        System.Type t = evt.GetType();
        // itemId stays -1 for any other event type. Only items tagged role, weapon or pet are
        // passed on to the notice area.
        int itemId = -1;
        if (t == typeof(ItemUpgradeEvent)) {
            itemId = (int)((ItemUpgradeEvent)evt).itemId;
        } else if (t == typeof(ItemCountChangeEvent)) {
            itemId = (int)((ItemCountChangeEvent)evt).itemId;
        }

        var item = ItemManager.instance.GetItem(itemId);
        if (item.tag != "role" && item.tag != "weapon" && item.tag!="pet") {
            return;
        }

        mInfo.OnChange(itemId);
    }

    #region Auto fit
    [ContextMenu("AutoFit")]
    public void AutoFit() {
        //btnTitle
        var title = transform.Find("rlNote/btnTitle");
        mInfo.button = title.GetComponent<UIButton>();
        mInfo.labTitle = title.Find("labTitle").GetComponent<UILabel>();
        mInfo.objNum = title.Find("rlNums").gameObject;
        mInfo.labNum = title.Find("rlNums/labNums").GetComponent<UILabel>();

        var rlNotice = transform.Find("rlNote/rlInfo/rlNotice");
        mInfo.lab1 = rlNotice.Find("labLine1").GetComponent<UILabel>();
        mInfo.lab2 = rlNotice.Find("labLine2").GetComponent<UILabel>();

        mInfo.spRoleLogo = transform.Find("rlNote/rlInfo/rlContent/Sprite").GetComponent<UISprite>();
    }
    #endregion
}
