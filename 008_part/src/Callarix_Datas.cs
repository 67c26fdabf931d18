/*
 * Loads the activity config and the activity level config, and turns the level rows into
 * LittleLevelData. It then builds one activity object per config row, chosen by the row's id (1 to
 * 4). CallarixUI reads these objects through the static self property, so Initialize must run
 * before that.
 */
using System.Collections.Generic;
using UnityEngine;


public class Callarix_ReadDatas : MonoBehaviour 
{
	private const string Callarix_Activity_File		= "Callarix_Activity_Config";
	private const string Callarix_Activity_Level		= "Callarix_Activity_Level_Config";
	
	private List<Callarix_DatasClass> datas;
	private List<LittleConfigTmp> tempExclusiveLevelData ;
	public List<LittleLevelData> exclusiveLevelData ;
	public Callarix_Exclusive_Reward callarixExclusiveReward;
	public Callarix_Exclusive_Dungeons callarixExclusiveDungeons;
	public Callarix_Exclusive_Mission callarixExclusiveMission;
	public Callarix_Exclusive_HappyHit callarixExclusiveHappyHit;
	public void Initialize () {

		datas = new List<Callarix_DatasClass>();
		exclusiveLevelData = new List<LittleLevelData>();
		readAllData();
	}	
	private void readAllData()
	{
		LoadConfig ();
	}

	#region Get Data
	private void LoadConfig()
	{
		// OnCfgUpdateResult is passed as the update callback for both files.
		FileUtil.loadConfig<List<Callarix_DatasClass>>(Callarix_Activity_File, ref datas, OnCfgUpdateResult, false);
		FileUtil.loadConfig<List<LittleConfigTmp>>(Callarix_Activity_Level, ref tempExclusiveLevelData, OnCfgUpdateResult, false);
		foreach(LittleConfigTmp tmp in tempExclusiveLevelData)
		{
			LittleLevelData data = new LittleLevelData();
			data.parse(tmp, true);
			exclusiveLevelData.Add(data);
		}
		foreach(Callarix_DatasClass info in datas)
		{
			// Ids other than 1 to 4 are ignored. An id absent from the config leaves its field
			// null.
			switch(info.id)
			{
			case 1:
				callarixExclusiveReward= new Callarix_Exclusive_Reward(info);
				break;
			case 2:
				// Dungeons and Mission both receive the full converted level list.
				callarixExclusiveDungeons = new Callarix_Exclusive_Dungeons(info,exclusiveLevelData);
				break;
			case 3:
				callarixExclusiveMission = new Callarix_Exclusive_Mission(info,exclusiveLevelData);
				break;
			case 4:
				callarixExclusiveHappyHit = new Callarix_Exclusive_HappyHit(info);
				break;
			}
		}
	}
	private void OnCfgUpdateResult( string cfgName )
	{
		// When either file updates, Initialize replaces both lists and reloads everything.
		if( cfgName == Callarix_Activity_File || cfgName == Callarix_Activity_Level )
		{
			exclusiveLevelData.Clear();
			Initialize();
		}
	}
	#endregion

	private static Callarix_ReadDatas _self;

	void Awake() {
		_self = this;
	}

	private Callarix_ReadDatas() {
	}

	/// <summary>
	/// Gets the current instance of the Callarix_ReadDatas in the scene.
	/// </summary>
	public static Callarix_ReadDatas self{
		get{
			// Uses the instance cached by Awake, and searches the scene only when none is cached
			// yet.
			if(_self == null)
			{
				_self = FindObjectOfType<Callarix_ReadDatas>() as Callarix_ReadDatas;
			}
			
			return _self;
		}
	}
	
	[ContextMenu("腾讯专版")]
	public void changeChannelToCallarix()
	{
		GameDataManager.setCurrentChannel(GameChannel.Callarix);
	}

	[ContextMenu("圣诞专版")]
	public void changeActivityToChristmas()
	{
		GameDataManager.setVal(G_DataType.ActivityTag,2);
	}

	[ContextMenu("圣诞关卡至最后一关")]
	public void changeMissionToLast()
	{
		// Writes today's mission count directly. The key text equals CallarixUI's prefix plus its
		// mission activity name.
		PlayerUtils.Save("Callarix_Prefix_Daily_Mission" + CallarixUI.getToday(),9);
	}
}

public class Callarix_DatasClass
{
	public int id;
	public string activityName;
	public string spriteName;
	public string rewardStr;
	public string rewardRateStr;
	public string rewardDescStr;
	public string descUp;
	public string descDown;
}
