using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The notices (hints) the notice pages show, one per NoticeType (config "NoticeConfig", a list
/// of NoticeItem whose message is "first line|second line"), and the choice of the notice that
/// fits the current role, its weapon and its pet.
/// </summary>
public class NoticeManager {
	private static string FILE_NAME = "NoticeConfig";
	private static Dictionary<int, NoticeItem> noticesMap = new Dictionary<int, NoticeItem>();

	public static void Initialize(){
		loadFileData_Notice();
	}

	private static void loadFileData_Notice(){
		List<NoticeItem> ret = new List<NoticeItem>();
		FileUtil.loadConfig<List<NoticeItem>>(FILE_NAME, ref ret, OnCfgUpdateResult, false);
		if(ret != null && ret.Count > 0){
			for(int i = 0; i < ret.Count; i++){
				if(ret[i] != null && !noticesMap.ContainsKey(ret[i].noticeType)){
					noticesMap.Add(ret[i].noticeType, ret[i]);
				}
			}
		}else{
			Debug.LogError("notice config error");
		}
	}

	private static void OnCfgUpdateResult(string cfgName){
		if(cfgName == FILE_NAME){
			noticesMap.Clear();
			loadFileData_Notice();
		}
	}

	public static NoticeItem getNoticeItem(NoticeType type){
		if(noticesMap.ContainsKey((int)type)){
			return noticesMap[(int)type];
		}
		return null;
	}

	/// <summary>
	/// The notice for a page: the role's upgrade while the current role is under level 10, then its
	/// weapon (collect it, upgrade it) until the weapon is at its end, then the pet (collect,
	/// upgrade, at its top). A category other than None picks that part at once. The common page
	/// gets the _Common notices; a role or weapon at its top on the other pages gets NORMAL.
	/// </summary>
	public static NoticeItem getNoticeItem(NoticeFrom from, NoteCategory category = NoteCategory.None){
		bool common = from == NoticeFrom.Common_Page;
		int roleId = GameDataManager.getCurrentRoleId();
		Item role = ItemManager.instance.GetItem(roleId);
		WeaponStatus weaponStatus = RoleConfig.getRoleWeaponStatus(roleId);
		if(category == NoteCategory.None){
			if(role.Level < 10){
				category = NoteCategory.Role;
			}else if(weaponStatus != WeaponStatus.Max){
				category = NoteCategory.Weapon;
			}else{
				category = NoteCategory.Pet;
			}
		}

		NoticeType type;
		if(category == NoteCategory.Role){
			if(role.Level < 10){
				type = common ? NoticeType.Upgrade_Role_Common : NoticeType.Upgrade_Role;
			}else{
				type = common ? NoticeType.Role_Max_Common : NoticeType.NORMAL;
			}
		}else if(category == NoteCategory.Weapon){
			if(weaponStatus == WeaponStatus.None){
				type = common ? NoticeType.Collect_Weapon_Common : NoticeType.Collect_Weapon;
			}else if(weaponStatus == WeaponStatus.Max){
				type = common ? NoticeType.Weapon_Max_Common : NoticeType.NORMAL;
			}else{
				type = common ? NoticeType.Upgrade_Weapon_Common : NoticeType.Upgrade_Weapon;
			}
		}else{
			int petId = GameDataManager.getCurrentPetId();
			if(petId < 0){
				petId = RoleConfig.getRoleShownConfig(roleId).petId;
			}
			Pet pet = PetManager.SharedPetManager().getPet((ItemID)petId);
			if(ItemManager.instance.GetItem(petId).Count <= 0){
				type = common ? NoticeType.Collect_Pet_Common : NoticeType.Collect_Pet;
			}else if(pet != null && pet.m_Level < pet.MaxLevel){
				type = common ? NoticeType.Upgrade_Pet_Common : NoticeType.Upgrade_Pet;
			}else{
				type = common ? NoticeType.PET_MAX_Common : NoticeType.PET_MAX;
			}
		}
		return getNoticeItem(type);
	}

	private static string[] titles = {
		"Upgrade hero", "Upgrade weapon", "Collect weapon", "Weapon at top", "Hero at top", "Tip",
		"Upgrade hero", "Upgrade weapon", "Collect weapon", "Weapon at top", "Hero at top", "Tip",
		"Collect pet", "Upgrade pet", "Pet at top", "Collect pet", "Upgrade pet", "Pet at top",
		"Upgrade school bus", "School bus at top", "Upgrade hero", "Hero at top" };
	private static string[] messages = {
		"Upgrade your hero to win %% more often|Upgrade now",
		"Upgrade your weapon to win %% more often|Upgrade now",
		"Collect the ancient weapon to win %% more often|Collect now",
		"Your weapon is at its top|Keep running",
		"Your hero is at its top|Keep running",
		"Keep running to get further|Try again",
		"Upgrade your hero to run further|Upgrade now",
		"Upgrade your weapon to run further|Upgrade now",
		"Collect the ancient weapon to run further|Collect now",
		"Your weapon is at its top|Keep running",
		"Your hero is at its top|Keep running",
		"Keep running to get further|Try again",
		"Collect the pet to help you run|Collect now",
		"Upgrade the pet to help you more|Upgrade now",
		"Your pet is at its top|Keep running",
		"Collect the pet to win %% more often|Collect now",
		"Upgrade the pet to win %% more often|Upgrade now",
		"Your pet is at its top|Keep running",
		"Upgrade the school bus to run further|Upgrade now",
		"Your school bus is at its top|Keep running",
		"Upgrade your hero for the activity|Upgrade now",
		"Your hero is at its top for the activity|Keep going" };

	/// <summary>
	/// Editor tool: writes the default notices, one per NoticeType.
	/// </summary>
	public static void createDefaultConfig(){
		List<NoticeItem> items = new List<NoticeItem>();
		for(int i = 0; i < titles.Length; i++){
			NoticeItem item = new NoticeItem();
			item.id = i;
			item.noticeType = i;
			item.strTitle = titles[i];
			item.message = messages[i];
			items.Add(item);
		}
		FileUtil.writeConfigToFile<List<NoticeItem>>(FILE_NAME, items, false);
	}
}
