/*
 * Drives the activity page of the level map. It switches between a normal level view and an
 * activity view, fills four activity panels from Callarix_ReadDatas, and keeps per-day progress in
 * PlayerUtils under keys built from a prefix, an activity name and getToday(). The click handlers
 * set PauseScene to 1 before opening level, reward or egg dialogs. The static hooks gameOverSave
 * and enterGame then advance the saved counters when such a run ends or starts, and FlushPanel
 * reads those counters back into the panels. The same file also holds the level-table container
 * DatasClass and its small row types.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class CallarixUI :ModelLevel_Gamelevel {
	/// <summary>
	/// Every per-day key is this prefix plus an activity name plus getToday(). A new day therefore
	/// gets a fresh key, and its counters and flags start again at 0.
	/// </summary>
	private const string CallarixActivityPrefix = "Callarix_Prefix_";
	private const string CallarixDailyReward = "Daily_Reward";
	private const string TecnetDailyMission = "Daily_Mission";
	private const string CallarixDailyDungeons = "Daily_Dungeons";
	/// <summary>
	/// Widgets assigned in the inspector. channelOnEnable fills exclusiveObject entries 0 to 3 from
	/// the reward, dungeons, mission and HappyHit configs in that order.
	/// </summary>
	public CallarixUIContext callarixUI;

	/// <summary>
	/// completeExclusiveMission sets this when the last mission level is cleared. FlushPanel uses
	/// it to open the mission reward popup once, and getMissionReward clears it.
	/// </summary>
	public static bool shouldShowMissionTween = false;

	public static bool OpenActivity()
	{
		return false;
	}

	/// <summary>
	/// If today's reward flag is already 1, an alert is shown and nothing else happens. Otherwise
	/// the configured reward indices are mapped to DropLists entries and shown in a popup. The flag
	/// is only saved by getDailyReward, which the popup calls back.
	/// </summary>
	public void OnClickDailyReward()
	{
		if(PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyReward + getToday(), 0) == 1)
		{
			Debug.Log("今日的腾讯专版奖励已经领取过了");
			UIManager.instance.showAlertTip("今日的腾讯专版奖励已经领取过了");
			return;
		}
		List<int> rewardList = Callarix_ReadDatas.self.callarixExclusiveReward.getExclusiveReward();
		List<DropItem> dropList = new List<DropItem>();
		foreach(int index in rewardList)
		{
			// The reward indices are DropLists keys, so a missing key throws KeyNotFoundException.
			DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[index];
			dropList.Add(drop);
		}
		LevelOverRewardUI.Show(dropList,getDailyReward,RewardType.TypeQQ,true);
	}

	/// <summary>
	/// Popup callback. It logs each drop, saves today's flag as 1 so a second click is refused, and
	/// switches panel 0 to its completed state with the intro animation.
	/// </summary>
	private void getDailyReward()
	{
		List<int> rewardList = Callarix_ReadDatas.self.callarixExclusiveReward.getExclusiveReward();
		foreach(int index in rewardList)
		{
			DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[index];
			Debug.Log("领取每日奖励：" + drop.Item_ID + "\t" + drop.Item_num + "个");
		}
		PlayerUtils.Save(CallarixActivityPrefix + CallarixDailyReward + getToday(),1);
		callarixUI.exclusiveObject[0].button.SetActive(false);
		callarixUI.exclusiveObject[0].completeIcon.SetActive(true);
		callarixUI.exclusiveObject[0].completeIcon.GetComponent<LTStarAnima>().startIntro(false);
	}

	public void OnClickEnterChallengeLevel()
	{
		// Records the next dungeon number as today's count plus one; for example, two clears today
		// give RecordLevelId 3. The level opened is always the single configured dungeon level id.
		int nextLevelID = PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyDungeons + getToday(), 0) + 1;

		// PauseScene 1 marks the run as started from this page. gameOverSave and enterGame only
		// count progress when it is above zero.
		GameDataManager.setVal(G_DataType.PauseScene,1);
		GameDataManager.setVal(G_DataType.RecordLevelId,nextLevelID);

		int id =Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id;

		ModelLevel_Gamelevel.self.curSelectLevelId = id;

		GameLevelDescUI.Show(id,0);
	}

	public void OnClickEnterMission()
	{
		// PauseScene is set before the range check, so it stays set even when the method returns
		// early.
		GameDataManager.setVal(G_DataType.PauseScene,1);

		// The saved count also serves as the index of the next mission level. With 3 levels and a
		// count of 1, levelData[1] opens; once the count reaches 3, nothing opens.
		int nextLevelIndex = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + getToday(), 0);
		if(nextLevelIndex >= Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
		{
			return;
		}

		int levelid = Callarix_ReadDatas.self.callarixExclusiveMission.levelData[nextLevelIndex].id;
		ModelLevel_Gamelevel.self.curSelectLevelId = levelid;
		GameLevelDescUI.Show(levelid,0);
	}

	public void OnClickDropEgg()
	{
		// Starts from the current role's pet. If the player already owns it, a random unowned pet
		// is picked from item IDs 31 up to 31 + count - 1. If every pet in that range is owned,
		// the role's pet is kept.
		int roleId = GameDataManager.getCurrentRoleId();
		int petId = ModelLevel_ReadDatas.self.Data_interface.getInterface().getRolePet(roleId);
		if(ItemManager.instance.GetItem(petId).Count > 0)
		{
			List<int> petList = new List<int>();
			PetManager manager = PetManager.SharedPetManager();
			int count = manager.GetPetTotalCount();
			for(int i = 0; i< count; i++)
			{
				if(ItemManager.instance.GetItem((ItemID)(31 + i)).Count <= 0)
				{
					petList.Add(31 + i);
				}
			}
			if(petList.Count > 0)
			{
				petId = petList[UnityEngine.Random.Range(0,petList.Count)];
			}
		}
		Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
		PayConfigItem payConfig = PayConfigManager.getPayConfig(pet.unlockPayConfigId);

		OpenEggParam eggParam = new OpenEggParam();
		eggParam.from = OpenEggFrom.LevelMap;
		eggParam.requireItemId = petId;
		// fragmentCout is -1 when the pet is owned. Otherwise it is the number of fragments still
		// missing: a price of 30 with 12 held gives 18.
		if(ItemManager.instance.GetItem(petId).Count > 0)
			eggParam.fragmentCout = -1;
		else
			eggParam.fragmentCout = payConfig.priceInFragment - ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count;
		eggParam.fragmentId = payConfig.buyInFragmentId;
		OpenEggUI.Show(eggParam,-1,null);
	}

	/// <summary>
	/// The isCallarix argument is overwritten. Last_Enter_Type 1 forces the activity view and 0
	/// forces the normal view. Any other value picks either view with equal odds, because
	/// Range(0,100) yields 0 to 99 and 50 of those values are below 50.
	/// </summary>
	public override void ShowPage(bool isCallarix)
	{
		callarixUI.normalTitle.SetActive(false);
		if(ConstType.Last_Enter_Type == 1)
		{
			isCallarix = true;
		}
		else if(ConstType.Last_Enter_Type == 0)
		{
			isCallarix = false;
		}
		else
		{
			int rand = UnityEngine.Random.Range(0,100);
			isCallarix = rand < 50;
		}
		changeTitle(isCallarix);
	}

	/// <summary>
	/// Toggles the paired title and content objects. Only the activity branch runs CheckCompose, so
	/// the fragment prompt can appear each time the activity view opens.
	/// </summary>
	private void changeTitle(bool isCallarix)
	{
		if(isCallarix)
		{
			callarixUI.modelLevelTitle.SetActive(false);
			callarixUI.callarixActivityTitle.SetActive(true);

			callarixUI.modelLevel.SetActive(false);
			callarixUI.callarixLevel.SetActive(true);

				CheckCompose();

		}
		else
		{
			callarixUI.modelLevelTitle.SetActive(true);
			callarixUI.callarixActivityTitle.SetActive(false);
			
			callarixUI.modelLevel.SetActive(true);
			callarixUI.callarixLevel.SetActive(false);
		}

	}

	/// <summary>
	/// Fills the labels of the four panels, so exclusiveObject needs at least four entries.
	/// Whatever isCallarix is, the view is then reset to the normal content under the neutral
	/// title. isCallarix only chooses which texture set is loaded, and FlushPanel then syncs the
	/// buttons with today's progress.
	/// </summary>
	public override void channelOnEnable(bool isCallarix)
	{
		callarixUI.exclusiveObject[0].name.text = Callarix_ReadDatas.self.callarixExclusiveReward.activityName;
		callarixUI.exclusiveObject[1].name.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.activityName;
		callarixUI.exclusiveObject[2].name.text = Callarix_ReadDatas.self.callarixExclusiveMission.activityName;
		callarixUI.exclusiveObject[3].name.text = Callarix_ReadDatas.self.callarixExclusiveHappyHit.activityName;
		callarixUI.exclusiveObject[0].process.text = Callarix_ReadDatas.self.callarixExclusiveReward.description;
		callarixUI.exclusiveObject[0].desc.text = Callarix_ReadDatas.self.callarixExclusiveReward.descUp;
		callarixUI.exclusiveObject[1].desc.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.descUp;
		callarixUI.exclusiveObject[1].process.text = Callarix_ReadDatas.self.callarixExclusiveDungeons.descDown;
		callarixUI.exclusiveObject[2].desc.text = Callarix_ReadDatas.self.callarixExclusiveMission.descUp;
		callarixUI.exclusiveObject[3].desc.text = Callarix_ReadDatas.self.callarixExclusiveHappyHit.descUp;
		callarixUI.exclusiveObject[3].process.text = Callarix_ReadDatas.self.callarixExclusiveHappyHit.descDown;

		callarixUI.callarixLevel.SetActive(false);
		callarixUI.modelLevel.SetActive(true);
		callarixUI.normalTitle.SetActive(true);
		callarixUI.modelLevelTitle.SetActive(false);
		callarixUI.callarixActivityTitle.SetActive(false);

		if(isCallarix)
		{
			for(int i = 0; i < callarixUI.activityTexture.Length; i ++)
			{
				// The texture path follows the array position, so slot 2 loads
				// ActivityTexture/Callarix2. The cast with as gives null if the asset is missing
				// or is not a texture. MakePixelPerfect resizes the widget to the texture's size.
				callarixUI.activityTexture[i].mainTexture = Resources.Load("ActivityTexture/Callarix" + i) as Texture2D;
				callarixUI.activityTexture[i].GetComponent<UIWidget>().MakePixelPerfect();
			}
		}
		else
		{
			for(int i = 0; i < callarixUI.activityTexture.Length; i ++)
			{
				callarixUI.activityTexture[i].mainTexture =  Resources.Load("ActivityTexture/Other"+ i) as Texture2D;
				callarixUI.activityTexture[i].GetComponent<UIWidget>().MakePixelPerfect();
			}
		}
		FlushPanel();

	}

	/// <summary>
	/// Collects pets that are not yet owned and for which more than two fragments are held. With no
	/// candidates there is no prompt.
	/// </summary>
	private void CheckCompose()
	{
		PetManager petManager = PetManager.SharedPetManager();
		int petCount = petManager.GetPetTotalCount();
		List<ItemID> canjpetList = new List<ItemID>();
		for(int i = 0 ; i < petCount; i++)
		{
			Pet pet = petManager.getPet((ItemID)(i + 31));
			PayConfigItem payConfig = PayConfigManager.getPayConfig(pet.unlockPayConfigId);
			if(ItemManager.instance.GetItem(pet.m_PetId).Count > 0)
				continue;
			if(ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count > 2)
				canjpetList.Add((ItemID)(i + 31));
		}
		if(canjpetList.Count == 0)
			return;
		// The prompt always appears while the note flag has never been saved. After that it
		// appears with a 5% chance, because Range(0,100) must fall below 5. The flag is saved
		// before the prompt is built.
		if(HasNoteOpenEgg() == false || UnityEngine.Random.Range(0,100) < 5)
		{
			PlayerUtils.Save("note_open_egg_",1);
			ItemID compose = canjpetList[UnityEngine.Random.Range(0,canjpetList.Count)];
			Pet pet = petManager.getPet(compose);
			PayConfigItem payConfig = PayConfigManager.getPayConfig(pet.unlockPayConfigId);
			// Kept in the param field so OnOpenEggConfirmResult can open the egg UI with the same
			// data after the notice closes.
			param = new OpenEggParam();
			param.from = OpenEggFrom.LevelMap;
			param.requireItemId = (int)compose;
			if(ItemManager.instance.GetItem(compose).Count > 0)
				param.fragmentCout = -1;
			else
				param.fragmentCout = payConfig.priceInFragment - ItemManager.instance.GetItem(payConfig.buyInFragmentId).Count;
			param.fragmentId = payConfig.buyInFragmentId;
			// The notice is shown only when fragments are still missing. Its button result goes to
			// OnOpenEggConfirmResult.
			if(param.fragmentCout > 0)
			{
				ModelLevel_ReadDatas.self.Data_interface.getInterface().showNoticeUIWithSingleButton(OnOpenEggConfirmResult, "还差" + param.fragmentCout + "个碎片，即可获得" + pet.m_Name + "，快来奇迹探险，必得碎片！", "奇迹探险", null, false, -1);
			}
		}
	}

	/// <summary>
	/// Acts only when the current pet id is positive. The pet evolves when getPreEvolutionData
	/// returns info and its level is below MaxLevel, and the pay intent is logged before evolving.
	/// At max level an alert is shown; with null info below max level nothing happens.
	/// </summary>
	private void EvolvePet()
	{
		int petId = GameDataManager.getCurrentPetId();
		if(petId > 0)
		{
			Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
			EvolveInfo info = PetManager.SharedPetManager().getPreEvolutionData((ItemID)pet.m_PetId,pet.m_Level );
			if(info != null && pet.m_Level < pet.MaxLevel)
			{
				LogSender.SaveIntentPayInfo(PayReason.EvolvePet,petId,info.evolveLevel - 1,pet.m_Level,PayPos.PetTf,"3");
				PetManager.SharedPetManager().EvolvePet((ItemID)(petId));
				UIManager.instance.showAlertTip("你的宠物成功进化！");
				AldeniaManager.instance.logSender.SendTmpLog(GameDataManager.getVali(G_DataType.PauseScene),0,petId,null);
			}
			else
			{
				if(pet.m_Level >= pet.MaxLevel)
				{
					UIManager.instance.showAlertTip("您的宠物已满级！");
				}
			}
		}
	}


	private OpenEggParam param;
	/// <summary>
	/// Callback for the CheckCompose notice. It opens the egg UI with the stored param only when
	/// the player confirms.
	/// </summary>
	public void OnOpenEggConfirmResult(bool result)
	{
		if(result == true)
		{
			OpenEggUI.Show(param,-1,null);
		}
	}

	private bool HasNoteOpenEgg()
	{
		return PlayerUtils.GetInt("note_open_egg_", 0) >= 1;
	}



	public void FlushPanel()
	{
		// A mission count at or above the number of levels means all missions are done. The button
		// is then hidden and either the reward popup opens once (the flag is set) or the
		// completion icon shows.
		int exclusiveRewardLevel = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + getToday(), 0);
		if(exclusiveRewardLevel >= Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
		{
			callarixUI.exclusiveObject[2].button.SetActive(false);
			if(shouldShowMissionTween)
			{
				getMissionReward();
			}
			else
			{
				callarixUI.exclusiveObject[2].completeIcon.SetActive(true);
			}
		}
		else
		{
			callarixUI.exclusiveObject[2].button.SetActive(true);
			callarixUI.exclusiveObject[2].completeIcon.SetActive(false);
		}

		// Shows progress as a count over the total, for example 2/3.
		callarixUI.exclusiveObject[2].process.text = "当前进度：" + exclusiveRewardLevel + "/" + Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count;
		// The daily reward panel follows today's flag, the same key OnClickDailyReward checks.
		if(PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyReward + getToday(),0) == 1)
		{
			callarixUI.exclusiveObject[0].button.SetActive(false);
			callarixUI.exclusiveObject[0].completeIcon.SetActive(true);
		}
		else
		{
			callarixUI.exclusiveObject[0].button.SetActive(true);
			callarixUI.exclusiveObject[0].completeIcon.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the drops from the mission's rewardItem indices and opens the popup with
	/// trueGetMissionReward as callback. The flag is cleared at once, so a later FlushPanel does
	/// not open the popup again.
	/// </summary>
	private void getMissionReward()
	{
		List<int> rewardList = Callarix_ReadDatas.self.callarixExclusiveMission.rewardItem;
		List<DropItem> dropList = new List<DropItem>();
		foreach(int index in rewardList)
		{
			DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[index];
			dropList.Add(drop);
		}
		LevelOverRewardUI.Show(dropList,trueGetMissionReward,RewardType.TypeQQ,false);
		shouldShowMissionTween = false;
	}

	/// <summary>
	/// A one-time step guarded by a saved flag that does not include getToday(). EvolvePet is
	/// therefore tried at most once per save, and the flag is saved even if no evolution happened.
	/// </summary>
	private void checkShowEvlovePet()
	{
		if(PlayerUtils.GetInt("2014ChristmasPetLevelUpReward",0) == 0)
		{
			EvolvePet();
			PlayerUtils.Save("2014ChristmasPetLevelUpReward",1);
		}
	}

	/// <summary>
	/// Popup callback. It clones the reward items only to pass them to the log call, then shows the
	/// completion animation and runs the one-time evolve check.
	/// </summary>
	private void trueGetMissionReward()
	{
		List<int> rewardList = Callarix_ReadDatas.self.callarixExclusiveMission.rewardItem;
		List<Item> itemReward = new List<Item>();
		foreach(int index in rewardList)
		{
			DropItem drop = ModelLevel_ReadDatas.Alldata.DropLists[index];
			Item item = ItemManager.instance.CloneItem(drop.Item_ID, drop.Item_num);
			itemReward.Add(item);
			Debug.Log("领取专属任务奖励：" + drop.Item_ID + "\t" + drop.Item_num + "个");
		}
		AldeniaManager.instance.logSender.SendTmpLog(GameDataManager.getVali(G_DataType.PauseScene),Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count,-1,itemReward);
		callarixUI.exclusiveObject[2].completeIcon.SetActive(true);
		callarixUI.exclusiveObject[2].completeIcon.GetComponent<LTStarAnima>().startIntro(false);
		checkShowEvlovePet();
	}
	/// <summary>
	/// Returns the ticks of midnight of the local date. Any time within one day yields the same key
	/// suffix, and a new suffix begins at local midnight.
	/// </summary>
	public static string getToday()
	{
		System.DateTime now = System.DateTime.Now;
		return new System.DateTime(now.Year,now.Month,now.Day).Ticks.ToString();
	}
	/// <summary>
	/// Called with a finished level id. Only runs started from this page (PauseScene above zero)
	/// count, and any level id below the dungeon's id counts as one cleared mission level.
	/// </summary>
	public static void gameOverSave(int levelId)
	{
		int pauseType = GameDataManager.getVali(G_DataType.PauseScene, false);
		if(pauseType>0)
		{
			if(levelId < Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id)
			{
				completeExclusiveMission();
			}
		}
	}

	/// <summary>
	/// The dungeon is counted when the run is entered, not when it is finished.
	/// </summary>
	public static void enterGame(int levelId)
	{
		bool isSpecialGame = GameDataManager.getVali(G_DataType.PauseScene, false)>0;
		if(isSpecialGame)
		{
			if(levelId == Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id)
			{
				completeExclusiveDungeons();
			}
		}
	}

	public void OpenNormal()
	{
		changeTitle(false);
	}

	public void OpenCallarix()
	{
		changeTitle(true);
	}

	/// <summary>
	/// Increments today's dungeon counter; the first call of a day stores 1.
	/// </summary>
	public static void completeExclusiveDungeons()
	{
		int exclusiveRewardLevel = PlayerUtils.GetInt(CallarixActivityPrefix + CallarixDailyDungeons + getToday(), 0) + 1;
		PlayerUtils.Save(CallarixActivityPrefix + CallarixDailyDungeons + getToday(), exclusiveRewardLevel);
	}

	/// <summary>
	/// Increments today's mission count. Reaching exactly the level count sets the reward flag, and
	/// any other value sends a progress log. With 3 levels, a stored 2 becomes 3 and sets the flag,
	/// while a stored 0 becomes 1 and is logged. The new count is saved in both cases.
	/// </summary>
	public static void completeExclusiveMission()
	{
		int exclusiveRewardLevel = PlayerUtils.GetInt(CallarixActivityPrefix + TecnetDailyMission + getToday(), 0);
		exclusiveRewardLevel ++;
		if(exclusiveRewardLevel == Callarix_ReadDatas.self.callarixExclusiveMission.levelData.Count)
		{
			shouldShowMissionTween = true;
		}
		else
		{
			AldeniaManager.instance.logSender.SendTmpLog(GameDataManager.getVali(G_DataType.PauseScene),exclusiveRewardLevel,-1,null);
		}
		PlayerUtils.Save(CallarixActivityPrefix + TecnetDailyMission + getToday(), exclusiveRewardLevel);
	}

	/// <summary>
	/// Gate checked before a level opens. The dungeon needs IOSPageEnterType of at least 2,
	/// otherwise a notice offers the weapon page. Lower ids need an active pet (m_ActivePetId of 0
	/// or more), otherwise a notice offers the pet page. Higher ids always pass.
	/// </summary>
	public static bool enterExclusive(int id)
	{
		if(id == Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id)
		{
			if(GameDataManager.getVali(G_DataType.IOSPageEnterType) < 2)
			{
				ModelLevel_ReadDatas.self.Data_interface.getInterface().showNoticeUIWithSingleButton(changeToWeaponPage,"勇士，当前活动需要武器进化后才有资格挑战！大奖在里面等着你呢，先去进化吧！", null, null, true, -1);
				return false;
			}
		}
		else if(id < Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id && PetManager.SharedPetManager().m_ActivePetId < 0)
		{
			ModelLevel_ReadDatas.self.Data_interface.getInterface().showNoticeUIWithSingleButton(changeToPetPage,"这里是精灵的乐园，只有拥有精灵的勇士才有资格入内。快去召唤一只专属精灵吧！", null, null, true, -1);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Notice callback. On confirm it opens the weapon UI and hides the level description panel.
	/// </summary>
	public static void changeToWeaponPage(bool ischange)
	{
		if(ischange == true)
		{
			ModelLevel_ReadDatas.self.Data_interface.getInterface().showWeaponUI(1);
			UIManager.instance.HidePanel("GameLevelDescPanel", false);
		}
	}

	/// <summary>
	/// Notice callback. On confirm it opens the pet UI with the recorded level id and hides the
	/// level description panel.
	/// </summary>
	public static void changeToPetPage(bool ischange)
	{
		if(ischange == true)
		{
			UIPetMain.Show(EnterPetFrom.ActiveLevelWithoutPet, GameDataManager.getVali(G_DataType.RecordLevelId), GameDataManager.getVali(G_DataType.FirstEnter),1000, false, null, null);
			UIManager.instance.HidePanel("GameLevelDescPanel", false);
		}
	}
}

/// <summary>
/// Serializable so the inspector can assign these widgets on CallarixUI.
/// </summary>
[Serializable]
public class CallarixUIContext
{
	public GameObject normalTitle;
	public GameObject modelLevelTitle;
	public GameObject callarixActivityTitle;
	public GameObject modelLevel;
	public GameObject callarixLevel;
	public UITexture[] activityTexture;

	public List<ExclusiveObject> exclusiveObject;
}

[Serializable]
public class ExclusiveObject
{
	public UILabel name;
	public UILabel desc;
	public UILabel process;
	public GameObject button;
	public GameObject completeIcon;
}

// 游戏数据类，存放了游戏初始化时的配表数据
public class DatasClass
{
	public Dictionary<int, BigLevelData> bigDatas = new Dictionary<int, BigLevelData>();//大关卡数据
	public Dictionary<int, LittleLevelData> littleDatas = new Dictionary<int, LittleLevelData>();//小关卡数据
	public Dictionary<int ,LevelGiftInfo> giftInfos = new Dictionary<int ,LevelGiftInfo>();
	/// <summary>
	/// Activity levels are kept apart from littleDatas, so the counts and chapter lookups below
	/// never include them.
	/// </summary>
	public Dictionary<int, LittleLevelData> dicActivityLevelVO = new Dictionary<int, LittleLevelData>();
	
	/// <summary>
	/// checkData reads keys 0 and 1 of bigLevelShowDatas, so both must exist before it runs.
	/// </summary>
	public Dictionary<int, List<int>> bigLevelShowDatas = new Dictionary<int, List<int>>();
	public Dictionary<int, List<int>> littleLevelShowDatas = new Dictionary<int, List<int>>();
	public Dictionary<int, List<int>> littleLevelHideDatas = new Dictionary<int, List<int>>();
	
	public Dictionary<int, LevelConditions> conditions = new Dictionary<int,LevelConditions>();
	/// <summary>
	/// Keyed by drop index. CallarixUI looks up its reward lists here through
	/// ModelLevel_ReadDatas.Alldata.
	/// </summary>
	public Dictionary<int, DropItem> DropLists = new Dictionary<int, DropItem>();
	public Dictionary<int, LevelMission> MissionList = new Dictionary<int, LevelMission>();
	
	public List<ModelLevel_SpecialData> levelSpecialData = new List<ModelLevel_SpecialData>();
	
	/// <summary>
	/// Empties all eleven tables so the configuration can be loaded again.
	/// </summary>
	public void Clear()
	{
		MissionList.Clear();
		DropLists.Clear();
		conditions.Clear();
		
		littleLevelHideDatas.Clear();
		littleLevelShowDatas.Clear();
		bigLevelShowDatas.Clear();
		
		giftInfos.Clear();
		littleDatas.Clear();
		dicActivityLevelVO.Clear();
		bigDatas.Clear();
		levelSpecialData.Clear();
	}

	//添加大关卡数据
	public bool AddBigLevelData(BigLevelData data)
	{
		// A duplicate level id is rejected with false, and the first entry is kept.
		if (bigDatas.ContainsKey(data.levelID))
		{
			return false;
		}
		
		bigDatas.Add(data.levelID, data);
		return true;
	}

	//获取大关卡数据
	public BigLevelData GetBigLevelData(int levelId)
	{
		if (bigDatas.ContainsKey(levelId))
		{
			return bigDatas[levelId];
		}
		
		return null;
	}

	//获取开发区域
	public int GetNowChapter()
	{
		// Uses the count of unlocked levels as a level id; with 5 unlocked levels, level 5's
		// chapter is returned.
		return GetLittleLevelData(lastLevelIndex()).bigLevelId;
	}

	//获取区域关卡个数
	public int GetChapterLevelNumber(int chapterIndex)
	{
		int levelCount = 0;
		foreach (KeyValuePair<int, LittleLevelData> kvp in littleDatas)
		{
			// Keys of 0 or below are skipped by every count in this class.
			if (kvp.Key > 0)
			{
				if (kvp.Value.bigLevelId == chapterIndex)
					++levelCount;
			}
		}
		
		return levelCount;
	}

	//章节中的第一个关卡
	public int FirstLevelInChapter(int chapterIndex)
	{
		// Returns the first match in dictionary enumeration order, or 0 when the chapter has no
		// levels.
		foreach (KeyValuePair<int, LittleLevelData> kvp in littleDatas)
		{
			if (kvp.Key > 0)
			{
				if (kvp.Value.bigLevelId == chapterIndex)
					return kvp.Value.id;
			}
		}
		
		return 0;
	}

	//是否包含大关卡数据
	public bool HasBigLevel()
	{
		return bigDatas.Count > 0;
	}

	//添加小关卡数据
	public bool AddLittleLevelData(LittleLevelData data)
	{
		if (littleDatas.ContainsKey(data.id))
		{
			return false;
		}
		
		littleDatas.Add(data.id, data);
		return true;
	}

	//添加活动关卡数据
	public bool AddActivityLevelData(LittleLevelData data)
	{
		if (dicActivityLevelVO.ContainsKey(data.id))
		{
			return false;
		}
		
		dicActivityLevelVO.Add(data.id, data);
		return true;
	}

	//获取小关卡数据
	public LittleLevelData GetLittleLevelData(int levelId)
	{
		if (littleDatas.ContainsKey(levelId))
		{
			return littleDatas[levelId];
		}
		
		return null;
	}
	

	//最后一个开启的关卡
	public int lastLevelIndex()
	{
		// Counts levels whose state is not Close. It returns at least 1, so a fresh save maps to
		// level 1.
		int n = 0;
		foreach (KeyValuePair<int, LittleLevelData> kvp in littleDatas)
		{
			if (kvp.Key > 0)
			{
				if (kvp.Value.LevelStatue != LockState.Close)
				{
					n ++;
				}
			}
		}
		
		if (n == 0)
			return 1;

		return n;
	}	

	//完成关卡数量
	public int AlreadyCompleteLevel()
	{
		int n = 0;
		foreach (KeyValuePair<int, LittleLevelData> kvp in littleDatas)
		{
			if (kvp.Key > 0)
			{
				// Open levels are counted alongside Complete ones.
				if (kvp.Value.LevelStatue == LockState.Open
				    || kvp.Value.LevelStatue == LockState.Complete)
				{
					n ++;
				}
			}
		}
		
		return n;
	}

	//返回关卡列表的长度
	public int getLevelLength()
	{
		int n = 0;
		foreach (KeyValuePair<int, LittleLevelData> kvp in littleDatas)
		{
			if (kvp.Key > 0)
				n ++;
		}
		
		return n;
	}
	
	//检查数据，用于删除配置重复的大小关卡数据
	public void checkData()
	{
		// Ids are collected first because removing from bigDatas while enumerating its Keys would
		// throw.
		List<int> needRemove = new List<int>();
		foreach (int i in bigDatas.Keys)
		{
			if (!littleLevelShowDatas.ContainsKey(i))
			{
				needRemove.Add(i);
			}
		}
		
		int num = needRemove.Count;
		for (int i = 0; i < num; ++i)
		{
			int bigLevelId = needRemove[i];
			bigDatas.Remove(bigLevelId);
			
			// The indexer throws KeyNotFoundException if key 1 or key 0 is missing.
			if (bigLevelShowDatas[1].Contains(bigLevelId))
			{
				bigLevelShowDatas[1].Remove(bigLevelId);
			}
			
			if (bigLevelShowDatas[0].Contains(bigLevelId))
			{
				bigLevelShowDatas[0].Remove(bigLevelId);
			}
		}
		
		needRemove.Clear();
		needRemove = null;
	}
}

//关卡条件数据
public class LevelConditions
{
	public int Condition_Index = 0;
	public int Condition_type = 0;
	public int Condition_Value = 0;
	public string Condition_Desc = null;
}

//关卡任务数据
public class LevelMission
{
	public int Mission_Index = 0;
	public int Mission_type = 0;
	public int Mission_Value = 0;
	public int Mission_reward = 0;
	public string Mission_Desc = null;
	public string Mission_Icon = null;
}


//关卡奖励数据
public class DropItem
{
	public int Item_Index = 0;
	public int Item_ID = 0;
	public int Item_num = 0;
}

/// <summary>
/// Gets fired when the data of the level configuration table was loaded ended.
/// </summary>
public class GameLevelDataLoadEndEvent : GameEvent
{
	/// <summary>
	/// The tag passed to the GameEvent base constructor.
	/// </summary>
	public const string Event_Tag = "GameLevelDataLoadEndEvent";

	public GameLevelDataLoadEndEvent() : base(Event_Tag)
	{

	}
}
