using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The data of the old hero screens (config "UIReadData", a UIReadDataConfig): the missions the
/// equipment cards ask for, the in-run tools, the hero skills and levels, the in-run missions,
/// and the equipment cards of each hero. gameMissionsList holds the in-run missions of the last
/// run, keyed "1", "2" ...
/// </summary>
public class UIReadData {
	private static string FILE_NAME = "UIReadData";
	private static UIReadData mInstance;

	public static UIReadData instance {
		get {
			if (mInstance == null) {
				mInstance = new UIReadData();
				mInstance.Load();
			}
			return mInstance;
		}
	}

	public static Dictionary<string, UIGameMisson_State> gameMissionsList = new Dictionary<string, UIGameMisson_State>();

	public UIMissonConstruct[] mission_cons = new UIMissonConstruct[0];
	public UIToolsConstruct[] tools_cons = new UIToolsConstruct[0];
	public UISkillDataConstruct[] skill_cons = new UISkillDataConstruct[0];
	public UIGameMisson[] gameMissions = new UIGameMisson[0];

	private UIReadDataConfig config = new UIReadDataConfig();

	private void Load() {
		UIReadDataConfig ret = new UIReadDataConfig();
		FileUtil.loadConfig<UIReadDataConfig>(FILE_NAME, ref ret, OnCfgUpdateResult, false);
		if (ret != null) {
			config = ret;
			mission_cons = ret.missions.ToArray();
			tools_cons = ret.tools.ToArray();
			gameMissions = ret.gameMissions.ToArray();
			skill_cons = new UISkillDataConstruct[ret.skills.Count];
			for (int i = 0; i < ret.skills.Count; i++) {
				skill_cons[i] = ret.skills[i].data;
			}
		}
	}

	private void OnCfgUpdateResult(string cfgName) {
		if (cfgName == FILE_NAME) {
			Load();
		}
	}

	/// <summary>The equipment card index (from 0) of hero heroId (from 0).</summary>
	public UIEquipConstruct getCurrentEquipData(int heroId, int index) {
		for (int i = 0; i < config.equips.Count; i++) {
			UIEquipRecord r = config.equips[i];
			if (r.hero == heroId && r.index == index) {
				UIEquipConstruct equip = new UIEquipConstruct();
				equip.Conditions = r.Conditions;
				equip.Rewards = new int[r.RewardKinds.Length, 2];
				for (int j = 0; j < r.RewardKinds.Length; j++) {
					equip.Rewards[j, 0] = r.RewardKinds[j];
					equip.Rewards[j, 1] = r.RewardValues[j];
				}
				return equip;
			}
		}
		return null;
	}

	/// <summary>Skill skillId of hero heroId (both as the callers count them) at level (from 1).</summary>
	public UISkillDataConstruct getCurSkillData(int heroId, int skillId, int level) {
		for (int i = 0; i < config.skills.Count; i++) {
			UISkillRecord r = config.skills[i];
			if (r.hero == heroId && r.skill == skillId && r.level == level) {
				return r.data;
			}
		}
		return null;
	}

	/// <summary>Hero heroId (from 1) at level (from 1).</summary>
	public UIRoleDataConstruct getCurrentRoleData(int heroId, int level) {
		for (int i = 0; i < config.roles.Count; i++) {
			UIRoleRecord r = config.roles[i];
			if (r.hero == heroId && r.level == level) {
				return r.data;
			}
		}
		return null;
	}

	/// <summary>
	/// The texts of an equipment reward kind: its name, the sign before the amount and the unit
	/// after it (1 attack, 2 max life, 3 skill cost, 4 tool time, 5 revive, 6 mana regain,
	/// 7 life regain, 8 damage cut).
	/// </summary>
	public string[] checkRewardType(int kind) {
		switch (kind) {
			case 1: return new string[] { "普通攻击：", "+", "" };
			case 2: return new string[] { "生命最大：", "+", "" };
			case 3: return new string[] { "技能消耗：", "-", "%" };
			case 4: return new string[] { "道具时间：", "+", "%" };
			case 5: return new string[] { "死亡复活：", "+", "" };
			case 6: return new string[] { "自动回蓝：", "+", "" };
			case 7: return new string[] { "自动回血：", "+", "" };
			case 8: return new string[] { "减免伤害：", "", "%" };
		}
		return new string[] { "", "", "" };
	}
}

/// <summary>The config of UIReadData.</summary>
public class UIReadDataConfig {
	public List<UIMissonConstruct> missions = new List<UIMissonConstruct>();
	public List<UIToolsConstruct> tools = new List<UIToolsConstruct>();
	public List<UIGameMisson> gameMissions = new List<UIGameMisson>();
	public List<UIEquipRecord> equips = new List<UIEquipRecord>();
	public List<UISkillRecord> skills = new List<UISkillRecord>();
	public List<UIRoleRecord> roles = new List<UIRoleRecord>();
}

/// <summary>One equipment card as the config holds it (rewards as two rows of kinds and amounts).</summary>
public class UIEquipRecord {
	public int hero;
	public int index;
	public int[] Conditions;
	public int[] RewardKinds;
	public int[] RewardValues;
}

public class UISkillRecord {
	public int hero;
	public int skill;
	public int level;
	public UISkillDataConstruct data;
}

public class UIRoleRecord {
	public int hero;
	public int level;
	public UIRoleDataConstruct data;
}
