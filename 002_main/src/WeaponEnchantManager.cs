/*
 * Loads weapon enchant configs at Awake into a list and a dictionary keyed by WeaponId. It reloads
 * both when the loader reports an update for the same config name.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponEnchantManager : MonoBehaviour {
	public static WeaponEnchantManager instance;

	public Dictionary<int,WeaponEnchantConfig> WeaponEnchantConfigDict;
	public List<WeaponEnchantConfig> WeaponEnchantConfigList;

	void Awake()
	{
		instance = this;
		LoadEnchantConfig();
	}

	void LoadEnchantConfig()
	{
		FileUtil.loadConfig<List<WeaponEnchantConfig>>("WeaponEnchantConfigList", ref WeaponEnchantConfigList, OnCfgUpdateResult, false);
		if (WeaponEnchantConfigList == null)
		{
			Debug.Log("加载WeaponEnchantConfigListError!");
			return;
		}

		WeaponEnchantConfigDict = new Dictionary<int, WeaponEnchantConfig>();
		foreach (WeaponEnchantConfig v in WeaponEnchantConfigList)
		{
			// Add throws ArgumentException if two configs share a WeaponId. A null load skips this
			// rebuild and keeps the old dictionary.
			WeaponEnchantConfigDict.Add(v.WeaponId,v);
		}
	}

	void OnCfgUpdateResult(string cfgName)
	{
		if (cfgName == "WeaponEnchantConfigList")
		{
			LoadEnchantConfig();
		}
	}

	/// <summary>
	/// Editor context-menu entry that writes a config file with one default WeaponEnchantConfig.
	/// </summary>
	[ContextMenu("CreateEnchantConfig")]
	public void CreateEnchantConfigFile(){
		List<WeaponEnchantConfig> tempList = new List<WeaponEnchantConfig>();
		WeaponEnchantConfig tempItemConfig = new WeaponEnchantConfig();
		tempList.Add(tempItemConfig);

		FileUtil.writeConfigToFile<List<WeaponEnchantConfig>>("WeaponEnchantConfigList", tempList, false);
	}
}

public class WeaponEnchantConfig
{
	public int WeaponId;
	public int costFragmentId;
	public string costFragmentNums = "";
	public int PayId;
	public string WeaponEnchantIds = "";	
}
