/*
 * Drives a loading panel that starts an asynchronous scene load chosen by
 * DataController.instance.isGoGame and mirrors its progress on a fill sprite, a percentage label
 * and a sliding marker. Show stores the mode before opening the panel, and Start, Update and
 * OnFinish all switch on that same value, so it must not change while loading. Start runs
 * LoadScene, which tears down menu panels or saves state and begins the load. Update polls
 * progress each frame and calls OnFinish once it reaches 1, which sets music, panels and the
 * IS_NEW_GAME value, then hides this panel and saves PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
public class LoadingInGame : MonoBehaviour
{
    /// <summary>
    /// Panel key used both to open the panel in Show and to close it in OnFinish.
    /// </summary>
    protected const string Name = "LoadingInGameUI";
    public UISprite spProgress;
    public UILabel labProgress;
    public Transform tran;

    /// <summary>
    /// Two resting positions for the marker; Update picks one by comparing the marker's x with
    /// divider, and only their y values differ once Awake copies the starting x into both.
    /// </summary>
    Vector3 v1 = new Vector3(0, -530, 0);
    Vector3 v2 = new Vector3(0, -545, 0);
    float divider = -50f;

    AsyncOperation asyn;
    float width;
    bool isNewYearActivity = false;//元旦世界boss是否击杀标志
    private void Awake()
    {
        spProgress.fillAmount = 0;
        // Full bar width in pixels, captured before any fill so the marker can travel width *
        // progress from its start.
        width = spProgress.width;
        v2.x = v1.x = tran.localPosition.x;
        labProgress.text = "0";
    }

    public static void Show(int flag)
    {
        // Set before ShowPanel because Awake, Start and Update on the new panel read this mode.
        DataController.instance.isGoGame = flag;
        UIManager.instance.ShowPanel(Name, 0);
    }

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // Reset on every load so a flag from an earlier load never carries into OnFinish.
        this.isNewYearActivity = false;//修正元旦boss状态
        UIMusicManager.instance.Stop();
        switch (DataController.instance.isGoGame)
        {
            case 3:
                saveData();
                GameRunUI.Hide(true);
                // LoadLevelAsync runs synchronously before the coroutine's first yield, so asyn is
                // assigned by the time Update first reads it.
                asyn = Application.LoadLevelAsync(2);
                DataController.instance.IsNextLevel = false;
                break;
            case 2:
                // Only this mode sets isNewYearActivity, and only when LEVEL_ENDLESS equals -15;
                // OnFinish then opens NewYearActivityPanel after the level shows.
                if (GameDataManager.getVali(G_DataType.LEVEL_ENDLESS) == -15)
                {
                    this.isNewYearActivity = true;
                }
                saveData();
                GameRunUI.Hide(true);
                asyn = Application.LoadLevelAsync(2);
                DataController.instance.IsNextLevel = true;
                Debug.Log("关卡id：" + GameDataManager.getVali(G_DataType.LEVEL_ENDLESS));
                break;
            case 1:
                if (RolePropertyPanel.instance != null) RolePropertyPanel.instance.DestroyPanel();
                //时装面板
                if (UIPetMain.instance != null) UIPetMain.instance.OnDisable();
                if (WeaponPropertyPanel.instance != null) WeaponPropertyPanel.instance.DestoryModel();
                UIBgMusicManager.instance.Stop();

                DataController.instance.ResurrectCount = 0;
                loadData();

                // The panel is shown and then hidden without destruction, and trueRefresh forces
                // it to refresh its contents when next displayed.
                UIManager.instance.ShowPanel("GameRunUI", 0);
                UIManager.instance.HidePanel("GameRunUI", false);
                GameRunUI.instance.trueRefresh = true;//强制刷新

                asyn = Application.LoadLevelAsync(3);
                DataController.instance.IsNextLevel = false;
                break;
            case 4:
                //时装面板
                if (RolePropertyPanel.instance != null) RolePropertyPanel.instance.DestroyPanel();
                if (UIPetMain.instance != null) UIPetMain.instance.OnDisable();
                if (WeaponPropertyPanel.instance != null) WeaponPropertyPanel.instance.DestoryModel();
                UIBgMusicManager.instance.Stop();
                DataController.instance.ResurrectCount = 0;
                loadData();
                asyn = Application.LoadLevelAsync(4);
                DataController.instance.IsNextLevel = false;
                break;
            case 5:
                //时装面板
                if (RolePropertyPanel.instance != null) RolePropertyPanel.instance.DestroyPanel();
                if (UIPetMain.instance != null) UIPetMain.instance.OnDisable();
                if (WeaponPropertyPanel.instance != null) WeaponPropertyPanel.instance.DestoryModel();
                UIBgMusicManager.instance.Stop();
                loadData();
                asyn = Application.LoadLevelAsync(5);
                DataController.instance.IsNextLevel = false;
                break;
        }
        // Yielding a float just waits one frame; progress is tracked in Update, not here.
        yield return asyn.progress;
    }

    float progress2;
    float progress;
    void Update()
    {
        if (LTUIInterface.instance != null)
        {
            // When LTUIInterface.instance is null, progress2 keeps its last value, which starts at
            // 0.
            progress2 = LTUIInterface.instance.getInterface().Getprogress();
        }

        switch (DataController.instance.isGoGame)
        {
            case 3:
                progress = Mathf.Clamp01(asyn.progress);
                break;
            case 2:
                progress = Mathf.Clamp01(asyn.progress);
                break;
            case 1:
                // Blends the interface's progress at 30% with the scene load at 70%, so both must
                // reach 1 before OnFinish runs; e.g. progress2 0.5 and asyn 0.8 give 0.15 + 0.56 =
                // 0.71, shown as "71%".
                progress = Mathf.Clamp01(progress2 * 0.3f + asyn.progress * 0.7f);
                break;
            case 4:
                progress = Mathf.Clamp01(progress2 * 0.3f + asyn.progress * 0.7f);
                break;
            case 5:
                progress = Mathf.Clamp01(progress2 * 0.3f + asyn.progress * 0.7f);
                break;
        }

        spProgress.fillAmount = progress;
        // Truncates toward zero, so 0.999 shows "99%" and only a full load shows "100%".
        labProgress.text = ((int)(progress * 100)).ToString() + "%";

        if (this.tran.localPosition.x >= this.divider)
        {
            // With width 400 and progress 0.5, the marker sits 200 units right of its start x on
            // the v2 row.
            this.tran.localPosition = this.v2 + Vector3.right * width * progress;
        }
        else
        {
            this.tran.localPosition = this.v1 + Vector3.right * width * progress;
        }

        if (progress >= 1f)
        {
            OnFinish();
        }
    }

    void OnFinish()
    {
        // Modes 2 and 3 fall to default; mode 2 set IsNextLevel true in LoadScene, while mode 3
        // left it false.
        switch (DataController.instance.isGoGame)
        {
            case 1:  //回主城
                if (null != ModelLevel_Gamelevel.self) ModelLevel_Gamelevel.self.SetFallSnowValid(false);
                LTUIInterface.instance.getInterface().StartAnimation();
                GameDataManager.setVal(G_DataType.IS_NEW_GAME, 1);//只用来判断是否为新进游戏
                break;
            case 4:  //回主副本
                if (null != ModelLevel_Gamelevel.self) ModelLevel_Gamelevel.self.SetFallSnowValid(false);
                GameDataManager.setVal(G_DataType.IS_NEW_GAME, 1);//只用来判断是否为新进游戏
                break;
            case 5:  //回元旦副本活动世界boss
                if (null != ModelLevel_Gamelevel.self) ModelLevel_Gamelevel.self.SetFallSnowValid(false);
                GameDataManager.setVal(G_DataType.IS_NEW_GAME, 1);//只用来判断是否为新进游戏
                break;
            default:
                GameDataManager.setVal(G_DataType.IS_NEW_GAME, 0);//只用来判断是否为新进游戏
                if (DataController.instance.isGoGame == 3)
                {
                    //下雪
                    if (null != ModelLevel_Gamelevel.self) ModelLevel_Gamelevel.self.SetFallSnowValid(true);
                }
                if (DataController.instance.IsNextLevel)
                {
                    UIBgMusicManager.instance.Play(false);
                    ModelLevel_Gamelevel.Show(false);
                    if (this.isNewYearActivity)
                    {
                        NewYearActivityPanel.Show();
                    }
                }
                else
                {
                    //冒险模式点击角色--小地图--返回按钮，返回出来之后就直接进关卡
                    if (UIPVEGameRun.isBackSelectRole)
                    {
                        UIPVEGameRun.isBackSelectRole = false;
                        SelectModePanel.instance.OnClickAdventureMode();
                        // This break leaves the switch early, skipping the menu music and
                        // SelectModePanel, but the panel is still hidden and PlayerPrefs saved
                        // below.
                        break;
                    }
                    UIBgMusicManager.instance.Play(true);
                    UIManager.instance.ShowPanel("SelectModePanel", 0);
                }
                break;
        }

        UIManager.instance.HidePanel(Name, true);

        // Writes the IS_NEW_GAME value and any other PlayerPrefs changes to disk.
        PlayerPrefs.Save();
        if (GameDataManager.getVali(G_DataType.LEVEL_ENDLESS) == -15)
        {
            NewYearActivityPanel panel = NewYearActivityPanel.instance;
            NewYearActivityManager nManager = NewYearActivityManager.instance;
            // Shows the page again only when the panel exists and its boss level differs from the
            // manager's current level.
            if ( null!=panel && panel.curBossLevel != nManager.CurOcaserLevel)
                NewYearActivityPanel.instance.ShowPage();
        }
    }

    #region 保存和加载数据
    void saveData()
    {
    }

    void loadData()
    {
        //读取最高排行榜分数
        int num = GameDataManager.getVali(G_DataType.LEVEL_ENDLESS);
        // DISTANCE is copied from RankManager only when LEVEL_ENDLESS is -1; SCORE below is copied
        // on every load.
        if (num == -1)
        {
            GameDataManager.setVal(G_DataType.DISTANCE, RankManager.instance.highestDistance);
        }

        //读取分数
        int num1 = RankManager.instance.highestScore;
        GameDataManager.setVal(G_DataType.SCORE, num1);
    }
    #endregion
}
