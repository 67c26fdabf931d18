/*
 * Tracks a daily sequence of exclusive mission levels with an index saved per day.
 * OnClickEnterMission marks the activity type and opens the level at the current index.
 * gameOverSave, reached through the static instance that Awake sets, advances the index after a
 * mission level ends. OnEnable shows progress as index/count. When the index has reached the count
 * and shouldShowMissionTween is set, OnEnable opens a reward dialog whose callback shows the
 * complete icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class Callarix_Mission:Callarix_NormalActivity
{
    private const string TecnetDailyMission = "Daily_Mission";

    public UILabel process;
    public GameObject completeIcon;
    public GameObject button;
    public bool shouldShowMissionTween = false;



    private static Callarix_Mission _instance;

    void OnEnable()
    {
        activityName.text = Callarix_ReadDatas.self.callarixExclusiveMission.activityName;
        description.text = Callarix_ReadDatas.self.callarixExclusiveMission.descUp;
        logo.mainTexture = Resources.Load("ActivityTexture/UI/" + Callarix_ReadDatas.self.callarixExclusiveMission.spriteName) as Texture2D;
        logo.MakePixelPerfect();
        // The index counts both the levels cleared and the position of the next level to play. It
        // reads 0 at the start of each day because the key ends in today's ticks.
        int missionIndex = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + GetToday(), 0);
        // Once the index reaches the count (for example 3 of 3), there is no next level, so the
        // button hides. The flag is cleared before the dialog opens, so the dialog appears only on
        // the first enable after the last clear; later enables just show the icon.
        if (missionIndex >= Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
        {
            button.SetActive(false);
            if (shouldShowMissionTween)
            {
                shouldShowMissionTween = false;
                getMissionReward();
            }
            else
                completeIcon.SetActive(true);
            
        }
        else
        {
            button.SetActive(true);
            completeIcon.SetActive(false);
        }
        process.text = "当前进度：" + missionIndex + "/" + Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count;        
    }

    public void OnClickEnterMission()
    {
        // Type 1 is what gameOverSave checks for to tell that the finished level was entered from
        // this activity.
        GameDataManager.setVal(G_DataType.TecnetTmpType, 1);//专属活动类型1：关卡
        int missionIndex = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + GetToday(), 0);
        if (missionIndex < Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
        {
            int levelID = Callarix_ReadDatas.self.callarixExclusiveMission.levelData[missionIndex].id;
            ModelLevel_Gamelevel.self.curSelectLevelId = levelID;
            GameLevelDescUI.Show(levelID, 0);
        }
    }

    //真正获取每日奖励的方法
    private void getMissionReward()
    {
        //领取这个包的奖励
        List<int> rewards = Callarix_ReadDatas.self.callarixExclusiveMission.rewardItem;
        List<DropItem> tmpDrops = new List<DropItem>();
        foreach (int dropId in rewards)
        {
            DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[dropId];
            tmpDrops.Add(drop);
        }
        LevelOverRewardUI.Show(tmpDrops, trueGetMissionReward, RewardType.TypeQQ, false);
    }

    /// <summary>
    /// This is the reward dialog's callback. It clones an item for each drop, logs it, then shows
    /// the complete icon and plays its intro. The mission index was already saved, so nothing is
    /// stored here.
    /// </summary>
    private void trueGetMissionReward()
    {
        List<int> rewards = Callarix_ReadDatas.self.callarixExclusiveMission.rewardItem;
        List<Item> tmpItems = new List<Item>();
        foreach (int dropId in rewards)
        {
            DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[dropId];
            Item item = ItemManager.instance.CloneItem(drop.Item_ID, drop.Item_num);
            tmpItems.Add(item);
            Debug.Log("领取专属任务奖励：" + drop.Item_ID + "\t" + drop.Item_num + "个");

        }
        completeIcon.SetActive(true);
        completeIcon.GetComponent<LTStarAnima>().startIntro(false);
    }

    public void gameOverSave(int levelId)
    {
        // A level counts as a mission level only when its id is below the dungeon level's id. For
        // example, with a dungeon id of 500, level 120 advances the index and level 500 does not;
        // Callarix_OneDungeons.enterGame checks for the exact dungeon id instead.
        int info = GameDataManager.getVali(G_DataType.TecnetTmpType, false);
        if (info > 0 && levelId < Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id)//代表是从专属任务进入的，而且不是隐藏关结束
            completeExclusiveMission();
    }

    private void completeExclusiveMission()
    {
        int missionIndex = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + GetToday(), 0);
        missionIndex++;
        // Only the step that lands exactly on the count sets the flag (for example 2→3 of 3).
        // Every other step sends a tmp log with the activity type and the new index instead.
        if (missionIndex == Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
            shouldShowMissionTween = true;
        else
            //发送tmp日志
            AldeniaManager.instance.logSender.SendTmpLog(GameDataManager.getVali(G_DataType.TecnetTmpType, false), missionIndex, -1, null);
        // The index is saved after the check, so the next OnEnable reads the new index and the
        // flag together.
        PlayerUtils.Save(Callarix_NormalActivity.CallarixActivityPrefix + TecnetDailyMission + GetToday(), missionIndex);
    }

    public static Callarix_Mission instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }
}
