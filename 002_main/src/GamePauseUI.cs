/*
 * Runs the pause panel. Each time it is enabled it marks the run as paused, notifies the SDK and
 * stores the pause state. On start it fills the coin, score, distance and kill labels from the run
 * data and gives the notice area to NoticeInfoUI, with onBackEvt as its return callback. While the
 * panel exists it forwards item upgrade and count changes for role, weapon or pet items to that
 * notice area. OnDestroy removes those listeners. OnClose resumes the run, and OnRestartGame
 * resumes it, hides the run panel and shows the in-game loader.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamePauseUI : MonoBehaviour {
    public const string Name = "GamePauseUI";
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened pause panel.
    /// </summary>
    public static GamePauseUI instance;
    public UILabel labCoin;

    public UILabel labKiller;

    public UILabel labDistance;

    public UILabel labScore;

    public NoticeInfoUI mInfo;

    private void Awake() {
        instance = this;
    }

    void Start() {
        // Both event types go to the same handler, which tells them apart by runtime type.
        // OnDestroy removes exactly this pair.
        GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, OnUpgradeEvent);
        RefreshInfo();
        
        mInfo.Init(gameObject,Name,NoticeFrom.GamePause,onBackEvt);
        LTUIInterface.instance.getInterface().OnGamePauseUI(true);
    }
    /// <summary>
    /// Runs on every activation, not only the first, so showing the panel again after a sub-panel
    /// returns marks the run as paused again.
    /// </summary>
    private void OnEnable() {
        LTUIInterface.instance.setGameRunPause(true);
        SDKManager.instance.sdkInstance.OnGamePause();
        GameDataManager.setVal(G_DataType.Game_State, GameData.Game_State_Pause);
    }

    void OnDestroy() {
        if (mInfo != null) {
            mInfo.Destroy();
        }
        GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, OnUpgradeEvent);
        GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, OnUpgradeEvent);
        // Mirrors the OnGamePauseUI(true) call in Start.
        LTUIInterface.instance.getInterface().OnGamePauseUI(false);
    }
    
    private void RefreshInfo() {
        // CalcScore is called before Run_Score is read, so the score label is filled after that
        // calculation.
        LTUIInterface.instance.getInterface().CalcScore();
        labCoin.text = GameDataManager.getVali(G_DataType.Run_Coin).ToString();
        labScore.text = GameDataManager.getVali(G_DataType.Run_Score).ToString();
        // Distance is stored as a float and the cast truncates it toward zero, so 123.9 shows as
        // 123.
        labDistance.text = ((int)GameDataManager.getValf(G_DataType.Run_Distance)).ToString();
        labKiller.text = GameDataManager.getVali(G_DataType.Run_Beat).ToString();
    }

    private Dictionary<int, GameObject> models = new Dictionary<int, GameObject>();

    /// <summary>
    /// Return callback given to mInfo.Init. It restores the run panel only if that panel has been
    /// created, then shows this panel again, passing 200 as the second ShowPanel argument.
    /// </summary>
    public void onBackEvt() {
        if (UIManager.instance.GetPanel(GameRunUI.Name) != null) {
            GameRunUI.Show();
        }
        UIManager.instance.ShowPanel(Name, 200);
    }
    /// <summary>
    /// Besides hiding the panel and resuming the run, this also lifts the boss battle pause.
    /// </summary>
    public void OnClose() {
        UIManager.instance.HidePanel(Name, true);
        LTUIInterface.instance.setGameRunPause(false);
        BossBattleManager.instance.GamePause(false);
    }
    /// <summary>
    /// When the activity manager exists, its current blood is reset to its maximum before the run
    /// is unpaused. Both this panel and the run panel are then hidden, the loader is shown with
    /// argument 3, and game data is saved.
    /// </summary>
    public void OnRestartGame() {
        if (null != NewYearActivityManager.instance) NewYearActivityManager.instance.CurOcaserBlood = NewYearActivityManager.instance.CurOcaserBloodMax;
        LTUIInterface.instance.setGameRunPause(false);
        UIManager.instance.HidePanel(Name, true);
        GameRunUI.Hide(true);
        LoadingInGame.Show(3);
        DataController.instance.SaveGameData();
    }

    public void OnUpgradeEvent(object sender, GameEvent evt) {
        System.Type t = evt.GetType();
        // itemId stays -1 when the event is of neither type. It is still looked up, and only items
        // tagged role, weapon or pet reach the notice area.
        int itemId = -1;
        if (t == typeof(ItemUpgradeEvent)) {
            itemId = (int)((ItemUpgradeEvent)evt).itemId;
        } else if (t == typeof(ItemCountChangeEvent)) {
            itemId = (int)((ItemCountChangeEvent)evt).itemId;
        }

        var item = ItemManager.instance.GetItem(itemId);
        if (item.tag != "role" && item.tag != "weapon" && item.tag != "pet") {
            return;
        }

        mInfo.OnChange(itemId);
    }
    #region Auto fit
    /// <summary>
    /// Editor context-menu helper that wires the NoticeInfoUI fields by finding children at fixed
    /// paths under rlNote. If a child is renamed or moved, Find returns null and the chained call
    /// throws.
    /// </summary>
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
