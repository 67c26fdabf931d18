/*
 * Config records for weapons and their levels. WeaponProperty uses weaponId as an ItemManager item
 * id to read ownership and level and to grant or upgrade the weapon. Its attack grows linearly
 * with level. WeaponLevelProperty keeps an upgrade counter in encoded form, loaded from and saved
 * to PlayerPrefs under a key built from the weapon and the level.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponProperty{
	public int weaponId;
	public string weaponName;
	public string spriteName;
	public string prefabName;
	public int maxLevel;
	public string spriteNameAtDisable;
	public string weaponShortDesc;
	public string levelInfoIds = "1,2,3,4,5";
	
	public List<int> levelInfosIds;
	
	public int nextLevelWeaponId;
	
	public int oneKeyUpgradeConfigId;
	
	public int callPayConfigId;
	
	public int skillId;

	public string showText1;
	public string showText2;
	public string levelSpriteName;
	
	

	public float attackInit;
	public float attackLevelUp;

	/// <summary>
	/// The lookup is cached after the first read; -1 means it has not been looked up yet. A
	/// negative lookup result is looked up again on every read.
	/// </summary>
	public int Index{
		get{
			if(weaponIndexForRole < 0){
				weaponIndexForRole = WeaponConfig.getWeaponIndexForRole(weaponId);
			}
			return weaponIndexForRole;
		}
	}
	
	
	private int weaponIndexForRole = -1;
	
	public int GetLevel(){
		return ItemManager.instance.GetItem (weaponId).Level;
	}

	/// <summary>
	/// Grants one copy if none is held, then sets the level to 1.
	/// </summary>
	public void Unlock(){
		Item item = ItemManager.instance.GetItem (weaponId);
		if (item.Count <= 0) {
			ItemManager.instance.AddItem(weaponId, 1);
		}
		ItemManager.instance.UpgradeItemTo (weaponId, 1);
	}
	
	public void Init(){
		
		levelInfosIds = new List<int>();
		// For example, "1,2,x,4" gives [1,2,4] and logs an error. A failed parse leaves tempId at
		// 0, so values that fail to parse or are not positive are both rejected.
		string[] ids = levelInfoIds.Split(',');
		int iLength = ids.Length;
		int tempId = -1;
		for(int i=0; i<iLength; i++){
			int.TryParse(ids[i], out tempId);
			if(tempId > 0){
				levelInfosIds.Add(tempId);
			}else{
				Debug.LogError("parse weapon property config error for weapon_id == " + weaponId);
			}
		}

	}

	public void SetLevel(int level ){
		Item item = ItemManager.instance.GetItem (weaponId);
		if (item.Count <= 0) {
			ItemManager.instance.AddItem(weaponId, 1);
		}
		ItemManager.instance.UpgradeItemTo (weaponId, level);
	}

	/// <summary>
	/// Forces the count to 1 on the item object instead of calling AddItem. Then it raises the
	/// level by the given amount rather than to it.
	/// </summary>
	public void AddLevel(int level ){
		Item item = ItemManager.instance.GetItem (weaponId);
		if (item.Count <= 0) {
			item.Count = 1;
		}
		ItemManager.instance.UpgradeItem (item.itemId, level);
	}

	
	public bool isMaxLevel(){
		return GetLevel () >= maxLevel;
	}
	
	public bool Have(){
		Item item = ItemManager.instance.GetItem (weaponId);
		return item.Count > 0;
	}
	
	/// <summary>
	/// 获取当前武器的攻击力
	/// </summary>
	/// <returns></returns>
	public float GetAttack(int level = -1){
		// A level of 0 or below means the current level. For example, attackInit 10, attackLevelUp
		// 2 and level 3 give 16. A weapon that is not owned gives 0.
		if (Have ()) {
			level = level > 0?level : GetLevel ();
			return attackInit+attackLevelUp*level;
		} else 
		return 0;
	}
	
	

}

public class WeaponLevelProperty{
	public int weaponId;
	public int levelId;
	
	public int attackLevel;
	public int powerLevel;
	
	public float attackAdd;
	public float powerAdd;
	
	public int upgradeTimes;
	
	private string upgradeTimeStr;

	/// <summary>
	/// The value is held encoded, and an empty string reads as 0. The setter only changes memory;
	/// Save writes the value out.
	/// </summary>
	public int alreadyUpgradeTimes{
		get{
			if(string.IsNullOrEmpty(upgradeTimeStr)){
				upgradeTimeStr = MD5Code.Encode("0");
			}
			return int.Parse(MD5Code.Decode(upgradeTimeStr));
		}
		set{
			upgradeTimeStr = MD5Code.Encode(value.ToString());
		}
	}
	
	
	public float cdTimes;
	public float duration;
	public float timeBetween;
	public int playTimes;
	
	public int payConfigId;
	
	public int level;
	
	
	public float scoreAddRate;
	public float coinAddRate;

	public string PropertyText1;
	public string PropertyText2;

	
	public void Initialize(){
		// The key has the form w_l_ut_<weaponId>_<level>, for example w_l_ut_3_2. The default is
		// encoded "0".
		upgradeTimeStr = PlayerPrefs.GetString("w_l_ut_"+ weaponId + "_" + level, MD5Code.Encode ("0"));
	}
	
	public void Save(){
		PlayerPrefs.SetString ("w_l_ut_" + weaponId + "_" + level, upgradeTimeStr);
	}
}
