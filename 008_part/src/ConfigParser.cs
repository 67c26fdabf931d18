/*
 * Converts intermediate config lists into runtime gift and little-level data, and is run from the
 * component's context menu. Each Parse method loads a list through FileUtil from its configured
 * path, builds one output record per entry, turns comma-separated id strings into integer lists,
 * and writes the result under the matching config name. CreateSampleGiftConfig and
 * OnLittleDataLoadResult instead write a list under that name with a suffix appended, so they
 * leave the converted output untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ConfigParser : MonoBehaviour {

	/// <summary>
	/// Output name: ParseGiftConfig writes under it as is, and CreateSampleGiftConfig writes under
	/// it plus a suffix.
	/// </summary>
	public string giftConfigName = "GiftConfig";
	public string giftConfigPath;

	public string littleLevelConfigName = "littleLevel";
	public string littleLevelConfigPath;

	#region gift
	[ContextMenu("创建大礼包配置样板")]
	public void CreateSampleGiftConfig()
	{
		// Three hand-built entries that show the source format ParseGiftConfig reads back: two
		// with comma-separated reward lists and one with a single id, a different type and a
		// pageType.
		List<GiftConfigTmp> lst = new List<GiftConfigTmp>();
		GiftConfigTmp tmp = new GiftConfigTmp();
		tmp.giftId = 1;
		tmp.rewardIds = "1,2,3";
		tmp.type = 1;
		tmp.showMsg = "哇，好多大礼啊~~~";
		tmp.pageType = -1;
		tmp.isGuide = 1;
		lst.Add(tmp);

		tmp = new GiftConfigTmp();
		tmp.giftId = 2;
		tmp.rewardIds = "2,3";
		tmp.type = 1;
		tmp.showMsg = "哇，好多大礼啊~~~";
		tmp.pageType = -1;
		tmp.isGuide = 1;
		lst.Add(tmp);

		tmp = new GiftConfigTmp();
		tmp.giftId = 3;
		tmp.rewardIds = "34";
		tmp.type = 2;
		tmp.showMsg = "只有次拉米才能使用的专属武器~~~";
		tmp.pageType = 1;
		tmp.isGuide = 1;
		lst.Add(tmp);

		FileUtil.writeConfigToFile<List<GiftConfigTmp>>(this.giftConfigName + "_smaple", lst, false);

	}

	[ContextMenu("转换大礼包配置")]
	public void ParseGiftConfig()
	{
		List<GiftConfigTmp> lst = new List<GiftConfigTmp>();
		FileUtil.getResourceAtPath<List<GiftConfigTmp>>(this.giftConfigPath, ref lst);
		int cnt = lst.Count;

		List<LevelGiftInfo> dest = new List<LevelGiftInfo>();

		Debug.Log("read : " + cnt);
	
		for(int i= 0;i<cnt;i++)
		{
	
			GiftConfigTmp tmp = lst[i];
			Debug.Log("read : " + tmp.giftId + "__" + tmp.rewardIds);
			LevelGiftInfo info = new LevelGiftInfo();
			info.rewardIds = new List<int>();
			info.giftId = tmp.giftId;
			info.showMsg = tmp.showMsg;
			info.type = tmp.type;
			info.pageId = tmp.pageType;
			// Any isGuide value other than 1 becomes false.
			info.isGuid = (tmp.isGuide == 1);
			// Split is called directly on rewardIds, so a null field throws. Only tokens that
			// parse as integers of zero or more are kept, so "1,2,x,-3" yields [1,2] and an empty
			// string yields an empty list.
			string[] ids = tmp.rewardIds.Split(",".ToCharArray());
			int idcnt = ids.Length;

			for(int j= 0;j <idcnt; j++)
			{
				Debug.Log("id : " + ids[j]);
				int val = -1;
				if(int.TryParse(ids[j],out val) && val >= 0)
				{
					info.rewardIds.Add(val);
				}
			}
	
			dest.Add(info);		
		}

		FileUtil.writeConfigToFile<List<LevelGiftInfo>>(this.giftConfigName, dest, false);
	}
	#endregion

	[ContextMenu("创建小关卡数据样板")]
	public void CreateSampleLittleLevelConfig()
	{

	}

	/// <summary>
	/// Overwrites the requirement values, sprite name and upgrade-type list on every loaded entry,
	/// changing the passed objects in place, then writes them out as a sample list. The flag
	/// argument is not read.
	/// </summary>
	public void OnLittleDataLoadResult(List<LittleConfigTmp> ret, bool flag)
	{
		List<LittleConfigTmp> lst = ret;
		foreach(LittleConfigTmp li in lst)
		{
			li.minRoleLevel = 3;
			li.minWeaponLevel = 3;
			li.minFailedTime = 4;
			li.spriteName = "coin";
			li.noticeUpgradeTypes = "1,2,3,4,5";
	
		}
		
		FileUtil.writeConfigToFile<List<LittleConfigTmp>>(this.littleLevelConfigName + "_smaple", lst, false);
	}
	

	[ContextMenu("转换小关卡配置")]
	public void ParseLittleLevelConfig()
	{
		List<LittleConfigTmp> lst = new List<LittleConfigTmp>();
		FileUtil.getResourceAtPath<List<LittleConfigTmp>>(this.littleLevelConfigPath, ref lst);
		int cnt = lst.Count;
		
		List<LittleLevelData> dest = new List<LittleLevelData>();
		
		Debug.Log("read : " + cnt);
		
		for(int i= 0;i<cnt;i++)
		{
			LittleConfigTmp tmp = lst[i];
			LittleLevelData data = new LittleLevelData();
			data.id = tmp.levelID;
			data.bigLevelId = tmp.bigLevelId;
			
			data.levelcost = tmp.levelcost;
			data.levelDifficult = tmp.levelDifficult;
			data.levelGift = tmp.levelGift;
			data.levelName = tmp.levelName;
			data.levelOpenCondition = tmp.levelOpenCondition;
			// Every converted level starts closed; the status is not taken from the source.
			data.LevelStatue = LockState.Close;
			
			// A null string field throws here, while an empty one yields no ids.
			string[] strs = tmp.droplist.Split(",".ToCharArray());
			int idcnt = strs.Length;
			// val is shared by all the id loops below. int.TryParse sets it to 0 when a token
			// fails to parse, so the val > 0 checks drop both unparsable tokens and ids of 0 or
			// less: "5,,0,-2,7" gives [5,7].
			int val = 0;
			data.curDropItemIds  = new List<int>();
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);

				if(val > 0)
				{
					data.curDropItemIds.Add(val);
				}
			}
			
			strs = tmp.condition.Split(",".ToCharArray());
			idcnt = strs.Length;
			
			data.levelConditionsIds  = new List<int>();
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);
				
				if(val > 0)
				{
					data.levelConditionsIds.Add(val);
				}
			}
			
			strs = tmp.missionString.Split(",".ToCharArray());
			idcnt = strs.Length;
			
			data.unDoneMissionIds = new List<int>();
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);

				if(val > 0)
				{
					data.unDoneMissionIds.Add(val);
				}
			}
			
			// One inner list per star count, filled in order: index 0 from star1RewardIds, 1 from
			// star2RewardIds and 2 from star3RewardIds. The outer list therefore always has three
			// entries, even when some of them are empty.
			data.levelRewardIds = new List<List<int>>();
			strs = tmp.star1RewardIds.Split(",".ToCharArray());
			idcnt = strs.Length;
			data.levelRewardIds.Add(new List<int>());
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);
				if(val > 0)
				{
					data.levelRewardIds[0].Add(val);
				}
			}
			
			strs = tmp.star2RewardIds.Split(",".ToCharArray());
			idcnt = strs.Length;
			data.levelRewardIds.Add(new List<int>());
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);
				if(val > 0)
				{
					data.levelRewardIds[1].Add(val);
				}
			}
			
			strs = tmp.star3RewardIds.Split(",".ToCharArray());
			idcnt = strs.Length;
			data.levelRewardIds.Add(new List<int>());
			for(int j=0;j<idcnt;j++)
			{
				int.TryParse(strs[j], out val);

				if(val > 0)
				{
					data.levelRewardIds[2].Add(val);
				}
			}
			dest.Add(data);
		}
		
		FileUtil.writeConfigToFile<List<LittleLevelData>>(this.littleLevelConfigName , dest, false);
	}
}
