/*
 * Reward screen shown after an event stage. Each time it is enabled, it picks that stage's config
 * entry, fills the reward slots and adds the rewards to the inventory. Closing hides the panel and
 * moves on to the next level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class NewYearLevelWinPanel : MonoBehaviour {


	public const string Name = "NewYearLevelWinPanel";
	public List<RewardItem> rewardItems;
	private static NewYearLevelWinPanel _instance;


	public static bool showEndReward;
	void OnEnable()
	{
		RefreshPanel();
	}

	void SendTempLog(){
		AldeniaManager.instance.logSender.SendTmpLog(TempLogId.CLASSIC_LEVEL_Ended, 0, 0, null);
	}

	void RefreshPanel()
	{
		// Example: a level of 2 gives Index 1. A level of 0 gives -1, which falls back to entry 2,
		// sends the end log, calls InitSave and sets showEndReward.
		int Index = NewYearActivityManager.instance.GetActivityLevel()-1;
		if(Index < 0){
			Index = 2;
			SendTempLog();
			NewYearActivityManager.instance.InitSave();
			showEndReward = true;
		}else{
			showEndReward = false;
		}
		List<NewYearReward> rewards = NewYearActivityManager.instance.config.messages[Index].rewards;
		for (int i = 0; i < rewardItems.Count; i++)
		{
            // Slots beyond the reward count are hidden, and a reward with id 1 uses a fixed sprite
            // instead of its item sprite.
            if (i < rewards.Count)
            {
                rewardItems[i].rlContainer.SetActive(true);
                if (rewards[i].id == 1)
                    rewardItems[i].type.spriteName = "shop_4";
                else
                    rewardItems[i].type.spriteName = rewards[i].getItem().spriteName;
                rewardItems[i].number.text = "X " + rewards[i].number;
                ItemManager.instance.AddItem(rewards[i].id, rewards[i].number);
            }
            else
            {
                rewardItems[i].rlContainer.SetActive(false);
            }

		}
	}

	void OnClose()
	{
		UIManager.instance.HidePanel(Name,true);
		ModelLevel_ReadDatas.self.Data_interface.getInterface ().NextLevel ();
	}
	public void OnClickBack()
	{
		OnClose();
	}
	
	private void Awake()
	{
		_instance = this;
	}
	
	public static NewYearLevelWinPanel instance
	{
		get { return _instance; }
	}
}
