/*
 * Drives the event screen's presentation sequence and its entry into the event stage. Show records
 * the boss level and starts ShowPage, which plays a boss summon animation once per boss level,
 * then the idle loop. The idle step either runs a one-time left-then-right guide or goes straight
 * to opening the treasure chest and tweening its rewards. Delayed steps are chained with Invoke
 * and CancelInvoke, and bIsUILocked blocks closing and entering until the guide or chest stage
 * unlocks it. OnClickEnterGame spends the stamina item (unless endless mode) and writes the level
 * values into GameDataManager before starting the stage.
 */
using UnityEngine;

public class NewYearActivityPanel : MonoBehaviour
{
    public const string Name = "NewYearActivityPanel";

    /// <summary>
    /// Assigned in Awake; the static Show dereferences it, so the panel must have woken before Show
    /// is called.
    /// </summary>
    public static NewYearActivityPanel _instance;
    public static NewYearActivityPanel instance { get { return _instance; } }

    public SkeletonAnimation spineBoss;
    public SkeletonAnimation spineBox;

    public GameObject BoxCover;
    public GameObject BoxLight;

    public TweenScale[] tweenBoxScale;
    public TweenPosition[] tweenBoxPos;

    public UILabel LabTitleText;
    public UILabel LabDescrText;

    public UITexture[] vecObjDownload;
    public GameObject[] vecObjNative;

    public TweenPosition tweenPosGuideLeftIn;
    public TweenPosition tweenPosGuideLeftOut;
    public TweenPosition tweenPosGuideRightIn;
    public TweenPosition tweenPosGuideRightOut;
    public float fGuideStayTime;

    public UIButton BtnGuideQuick;
    /// <summary>
    /// True means that guide step is finished or skipped. Show sets both to true, and only the
    /// first-ever read of isFirstShow clears them, so the skip button and the Out methods act only
    /// during the first showing.
    /// </summary>
    private bool hasBtnLeftGuideQuicked = false;
    private bool hasBtnRightGuideQuicked = false;
    /// <summary>
    /// The getter has side effects: on the first read it saves 1 under the key and clears both
    /// guide flags, so every later read returns false and the guide plays once per saved profile.
    /// </summary>
    private bool isFirstShow
    {
        get
        {
            int cnt = PlayerUtils.GetInt("Is_First_Show_NewYearActivity", 0);
            if (0 == cnt)
            {
                PlayerUtils.Save("Is_First_Show_NewYearActivity", 1);
                this.hasBtnLeftGuideQuicked = false;
                this.hasBtnRightGuideQuicked = false;
                return true;
            }
            return false;
        }
    }

    private ModelLevel_Game_UI_Connector Inst;
    private NewYearActivityManager mngr;

    /// <summary>
    /// Set in OnEnable and cleared only when the chest stage begins, in ShowGuideLeftInto or
    /// ShowGuideRightOutEnd.
    /// </summary>
    private bool bIsUILocked = false;

    /// <summary>
    /// Snapshot of the manager's level, taken in Show.
    /// </summary>
    private int _curBossLevel;
    public int curBossLevel { get { return _curBossLevel; } }

    private bool __SpineA = true;
    /// <summary>
    /// Picks the animation set by parity, e.g. level 2 uses the huangsejingling names and level 3
    /// the lansejingling names.
    /// </summary>
    private bool bShowBossSpine1
    {
        get
        {
            return 0 == NewYearActivityManager.instance.CurOcaserLevel % 2;
        }
    }
    /// <summary>
    /// Holds CurOcaserLevel + 1 for the last level whose summon was shown. The +1 keeps level 0
    /// distinct from the initial 0: at level 0 the tag 1 differs from 0, so the getter is true, and
    /// the setter stores 1, making it false until the level changes.
    /// </summary>
    private int __tagBossLevel = 0;
    private bool bShowBossZhaoHuan
    {
        get
        {
            int tag = NewYearActivityManager.instance.CurOcaserLevel + 1;
            return __tagBossLevel != tag;
        }
        set
        {
            int tag = NewYearActivityManager.instance.CurOcaserLevel + 1;
            if (__tagBossLevel != tag)
            {
                __tagBossLevel = tag;
            }
        }
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Locks the UI and picks downloaded art where a texture exists, otherwise the built-in object
    /// at the same index.
    /// </summary>
    void OnEnable()
    {
        Inst = ModelLevel_ReadDatas.self.Data_interface.getInterface();
        mngr = NewYearActivityManager.instance;
        BtnGuideQuick.gameObject.SetActive(false);

        this.bIsUILocked = true;

        LabTitleText.text = DownloadImageManager.instance.GetSpringBossTitle();
        LabDescrText.text = DownloadImageManager.instance.GetSpringBossDescr();

        // vecObjNative is indexed with the same i, so it must be at least as long as
        // vecObjDownload.
        for (int i = 0; i < this.vecObjDownload.Length; ++i)
        {
            Texture2D tex = DownloadImageManager.instance.GetSpringBossTexture(i);
            bool hasDownLoad = null != tex;
            if (hasDownLoad)
            {
                this.vecObjDownload[i].mainTexture = tex;
            }
            this.vecObjDownload[i].gameObject.SetActive(hasDownLoad);
            this.vecObjNative[i].gameObject.SetActive(!hasDownLoad);
        }
    }
    /// <summary>
    /// The guide flags are preset to true so that only isFirstShow can reopen the guide.
    /// </summary>
    public static void Show()
    {
        UIManager.instance.ShowPanel(NewYearActivityPanel.Name, 0);
        NewYearActivityPanel.instance.hasBtnLeftGuideQuicked = true;
        NewYearActivityPanel.instance.hasBtnRightGuideQuicked = true;

        NewYearActivityPanel.instance._curBossLevel = NewYearActivityPanel.instance.mngr.CurOcaserLevel;

        NewYearActivityPanel.instance.ShowPage();
    }

    public void ShowPage()
    {
        this.BoxLight.SetActive(false);
        // Read before ShowBossSpine, which clears the summon flag.
        this.BoxCover.SetActive(this.bShowBossZhaoHuan);

        this.ShowBossSpine();
    }

    private void ShowBossSpine()
    {
        // Drops callbacks pending from an earlier showing so two sequences cannot overlap.
        base.CancelInvoke("PlayBossAnim_ZhaoHuan");
        base.CancelInvoke("PlayBossAnim_Daiji");
        spineBox.gameObject.SetActive(true);
        spineBox.loop = false;
        spineBox.Update();
        spineBoss.gameObject.SetActive(true);
        spineBoss.Reset();
        spineBoss.loop = true;
        if ( this.bShowBossZhaoHuan)
        {
            // Assigning through the setter records the current level, so the summon plays only
            // once per level.
            this.bShowBossZhaoHuan = false;
            ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAnimEffect(4);
            this.PlayBossAnim_ZhaoHuan();
            // The idle step waits for the length of the skeleton's animation at index 4.
            base.Invoke("PlayBossAnim_Daiji", spineBoss.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[4].Duration);
        }
        else
        {
            this.PlayBossAnim_Daiji();
        }
    }

    private void ShowGuideLeftInto()
    {
        // On the first showing the left guide tween starts; otherwise the guide is skipped and the
        // chest stage begins at once.
        if (isFirstShow)
        {
            this.tweenPosGuideLeftIn.PlayForward();
        }
        else
        {
            this.BoxCover.SetActive(false);
            this.bIsUILocked = false;
            this.PlayBoxAnim_KeepClose();
            // The chest holds its closed pose for 0.7 s before opening.
            base.Invoke("ShowBoxSpine", 0.7f);
        }
    }
    /// <summary>
    /// Opens the chest, then after the duration of the chest skeleton's animation at index 1 lights
    /// it and tweens the rewards.
    /// </summary>
    public void ShowBoxSpine()
    {
        base.CancelInvoke("PlayBoxAnim_Open");
        base.CancelInvoke("PlayBoxAnim_KeepOpen");
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayAnimEffect(1);
        this.PlayBoxAnim_Open();
        base.Invoke("PlayBoxAnim_KeepOpen", spineBox.skeletonDataAsset.GetAnimationStateData().SkeletonData.Animations[1].Duration);
    }

    private void PlayBossAnim_ZhaoHuan()
    {
        spineBoss.AnimationName = this.bShowBossSpine1 ? "zhaohuan_huangsejingling" : "zhaohuan_lansejingling";
        this.spineBoss.Reset();
    }
    private void PlayBossAnim_Daiji()
    {
        spineBoss.AnimationName = this.bShowBossSpine1 ? "daiji_huangsejingling" : "daiji_lansejingling";
        this.spineBoss.Reset();

        this.ShowGuideLeftInto();
    }

    /// <summary>
    /// Shows the skip button and schedules the left exit after fGuideStayTime seconds.
    /// </summary>
    public void ShowGuideLeftStay()
    {
        this.BtnGuideQuick.gameObject.SetActive(true);
        base.Invoke("ShowGuideLeftOut", fGuideStayTime);
    }
    public void ShowGuideLeftOut()
    {
        // Does nothing if the skip button already ran this exit, so the tween is not played twice.
        if (!hasBtnLeftGuideQuicked)
        {
            this.BtnGuideQuick.gameObject.SetActive(false);
            hasBtnLeftGuideQuicked = true;
            this.tweenPosGuideLeftOut.PlayForward();
        }
    }

    public void ShowGuideRightInto()
    {
        this.tweenPosGuideRightIn.PlayForward();
    }
    public void ShowGuideRightStay()
    {
        this.BtnGuideQuick.gameObject.SetActive(true);
        base.Invoke("ShowGuideRightOut", fGuideStayTime);
    }
    public void ShowGuideRightOut()
    {
        if (!hasBtnRightGuideQuicked)
        {
            this.BtnGuideQuick.gameObject.SetActive(false);
            hasBtnRightGuideQuicked = true;
            this.tweenPosGuideRightOut.PlayForward();
        }
    }
    /// <summary>
    /// Ends the guide with the same chest sequence as the non-first branch of ShowGuideLeftInto.
    /// </summary>
    public void ShowGuideRightOutEnd()
    {
        this.BoxCover.SetActive(false);
        this.bIsUILocked = false;
        PlayBoxAnim_KeepClose();
        base.Invoke("ShowBoxSpine", 0.7f);
    }

    private void PlayBoxAnim_KeepClose()
    {
        this.spineBox.Reset();
        this.spineBox.AnimationName = "daiji";
        this.spineBox.loop = false;
        this.spineBox.Update();
    }
    private void PlayBoxAnim_Open()
    {
        this.spineBox.Reset();
        this.spineBox.AnimationName = "dakai";
        this.spineBox.loop = false;
        this.spineBox.Update();
    }
    private void PlayBoxAnim_KeepOpen()
    {
        this.BoxLight.SetActive(true);
        this.PlayBoxRewardsTween();
    }

    /// <summary>
    /// tweenBoxScale is indexed alongside tweenBoxPos, so it must be at least as long. Each tween
    /// is rewound first so it replays from its start.
    /// </summary>
    private void PlayBoxRewardsTween()
    {
        for (int i = 0; i < this.tweenBoxPos.Length; ++i)
        {
            this.tweenBoxPos[i].ResetToBeginning();
            this.tweenBoxPos[i].PlayForward();
            this.tweenBoxScale[i].ResetToBeginning();
            this.tweenBoxScale[i].PlayForward();
        }
        Debug.LogWarning("----------|宝箱物品展开|--------");
    }

    public void OnClose()
    {
        // Closing is ignored while the intro or guide is still running.
        if (this.bIsUILocked) return;

        // Cancelled so the chest does not reopen or light up after the panel is hidden.
        base.CancelInvoke("PlayBoxAnim_KeepOpen");
        base.CancelInvoke("ShowBoxSpine");
        this.PlayBoxAnim_KeepClose();
        for (int i = 0; i < this.tweenBoxPos.Length; ++i)
        {
            this.tweenBoxScale[i].ResetToBeginning();
            this.tweenBoxPos[i].ResetToBeginning();
        }
        Debug.LogWarning("----------|OnClose：宝箱物品清空|--------");

        UIManager.instance.HidePanel(NewYearActivityPanel.Name, false);
        GameDataManager.setVal(G_DataType.SPRING_PANEL_OR_NEW_PANEL, -3);
    }

    //跳过欣赏动画，直接执行引导动画
    public void OnClickGuideQuick()
    {
        // Skips whichever guide step is current: the left exit first, then the right.
        if (!hasBtnLeftGuideQuicked)
        {
            this.BtnGuideQuick.gameObject.SetActive(false);
            hasBtnLeftGuideQuicked = true;
            this.tweenPosGuideLeftOut.PlayForward();
        }
        else if (!hasBtnRightGuideQuicked)
        {
            this.BtnGuideQuick.gameObject.SetActive(false);
            hasBtnRightGuideQuicked = true;
            this.tweenPosGuideRightOut.PlayForward();
        }

    }

    public void OnClickEnterGame()
    {
        if (this.bIsUILocked) return;
        // In endless mode the check short-circuits and no stamina item is spent. Otherwise UseItem
        // must succeed with the manager's current cost.
        if (ModelLevel_AddPhysicles.isEndless() || ItemManager.instance.UseItem(ItemID.SPRING_HAT, mngr.GetCurPhysicalNeed()))
        {
            // Every pending animation callback is cancelled so none fires after the panel hides.
            base.CancelInvoke("PlayBossAnim_ZhaoHuan");
            base.CancelInvoke("PlayBossAnim_Daiji");
            base.CancelInvoke("PlayBoxAnim_KeepClose");
            base.CancelInvoke("PlayBoxAnim_KeepOpen");
            base.CancelInvoke("PlayBoxAnim_Open");
            base.CancelInvoke("ShowBoxSpine");
            PlayBoxAnim_KeepClose();

            for (int i = 0; i < this.tweenBoxPos.Length; ++i)
            {
                this.tweenBoxScale[i].ResetToBeginning();
                this.tweenBoxPos[i].ResetToBeginning();
            }

            SendTempLogEnterGame();

            //****副本从此进入****
            LittleLevelData data = ModelLevel_ReadDatas.Alldata.GetLittleLevelData(-14);
            // Takes the first undone mission of level data -14, which must have at least one
            // entry.
            LevelMission mission = ModelLevel_ReadDatas.Alldata.MissionList[data.unDoneMissionIds[0]];
            GameDataManager.setVal(G_DataType.SPRING_PANEL_OR_NEW_PANEL, -15);
            GameDataManager.setVal(G_DataType.NEW_LEVEL_COUNTER, mission.Mission_Value);
            GameDataManager.setVal(G_DataType.NORMAL_LEVEL_ID, 0);
            GameDataManager.setVal(G_DataType.SPRING_PANEL_OR_NEW_PANEL_SELECTED_HERO, 0);
            //进入副本
            ModelLevel_ReadDatas.self.Data_interface.GameLevelDescPlay();

            // The chest is reset again after GameLevelDescPlay, before both panels are hidden.
            PlayBoxAnim_KeepClose();

            for (int i = 0; i < this.tweenBoxPos.Length; ++i)
            {
                this.tweenBoxScale[i].ResetToBeginning();
                this.tweenBoxPos[i].ResetToBeginning();
            }
            Debug.LogWarning("----------|enterGame：宝箱物品清空|--------");

            UIManager.instance.HidePanel("Game_LevelPanel", false);
            UIManager.instance.HidePanel(NewYearActivityPanel.Name, false);
        }
        else
        {
            // With too few stamina items, the stamina panel opens instead of the stage.
            UIManager.instance.ShowPanel(ModelLevel_AddPhysicles.Name, (int)Popup_Type.PopMessage_NormalPanel);
        }
    }

    //传统活动体力消耗 统计玩家花费
    private void SendTempLogEnterGame()
    {
        // Logs only at event level 0.
        if (NewYearActivityManager.instance.CurOcaserLevel == 0)
        {
            AldeniaManager.instance.logSender.SendTmpLog(4,0,0,null);
        }
    }

}
