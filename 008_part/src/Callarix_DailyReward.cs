/*
 * Shows a reward card that can be claimed once per day. On enable, it fills the labels and logo
 * from the exclusive-reward config and toggles the claim button against a saved flag for the day.
 * Clicking the button turns the configured drop ids into drop entries and opens a reward dialog
 * with getDailyReward as its callback. That callback logs each drop, sets the day's flag to 1,
 * swaps the button for the complete icon and plays the icon's animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Callarix_DailyReward:Callarix_NormalActivity
{
    private const string CallarixDailyReward = "Daily_Reward";

    public UILabel rewardMsgs;
    public GameObject button;
    public GameObject completeIcon;

    void OnEnable()
    {
        activityName.text = Callarix_ReadDatas.self.callarixExclusiveReward.activityName;
        description.text = Callarix_ReadDatas.self.callarixExclusiveReward.descUp;
        rewardMsgs.text = Callarix_ReadDatas.self.callarixExclusiveReward.description;
        logo.mainTexture = Resources.Load("ActivityTexture/UI/" + Callarix_ReadDatas.self.callarixExclusiveReward.spriteName) as Texture2D;
        logo.MakePixelPerfect();
        // The key is the prefix + "Daily_Reward" + today's midnight ticks. A new day therefore
        // gives a fresh key that reads as the default 0, which makes the button visible again.
        AlreadyGetReward(PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyReward + GetToday(),0)==1);        
    }

    public void OnClickGetReward()
    {
        if (PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyReward + GetToday(), 0) == 1)
        {
            Debug.Log("今日的腾讯专版奖励已经领取过了");
            UIManager.instance.showAlertTip("今日的腾讯专版奖励已经领取过了");
            return;
        }
        List<int> rewards =Callarix_ReadDatas.self.callarixExclusiveReward.getExclusiveReward();
        List<DropItem> tmpDrops = new List<DropItem>();
        foreach (int dropId in rewards)
        {
            DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[dropId];
            tmpDrops.Add(drop);
        }
        LevelOverRewardUI.Show(tmpDrops, getDailyReward, RewardType.TypeQQ, true);
    }
    //真正获取每日奖励的方法
    private void getDailyReward()
    {
        //领取这个包的奖励
        List<int> rewards = Callarix_ReadDatas.self.callarixExclusiveReward.getExclusiveReward();
        foreach (int dropId in rewards)
        {
            DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[dropId];
            Debug.Log("领取每日奖励：" + drop.Item_ID +"\t" + drop.Item_num +"个" );

        }
        // This callback is the only place that writes the flag. Until LevelOverRewardUI invokes
        // it, both OnEnable and OnClickGetReward still treat the day as unclaimed.
        PlayerUtils.Save(CallarixActivityPrefix + CallarixDailyReward + GetToday(), 1);
        AlreadyGetReward(true);
        completeIcon.GetComponent<LTStarAnima>().startIntro(false);
    }

    private void AlreadyGetReward(bool isGet)
    {
        button.SetActive(!isGet);
        completeIcon.SetActive(isGet);
    }
}
