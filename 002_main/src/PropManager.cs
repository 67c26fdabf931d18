using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The props sold and used in a run (config "PropShopConfig", a list of PropShopItem): 1 double
/// coin, 2 double attack, 3 shield, 4 the one-key prop, 5 the new-year activity's prop.
/// </summary>
public class PropManager {
	private static PropManager instance;
	private string FILE_NAME = "PropShopConfig";
	private List<PropShopItem> items = new List<PropShopItem>();

	private PropManager(){
	}

	public static PropManager getInstance(){
		if(instance == null){
			instance = new PropManager();
		}
		return instance;
	}

	public void Initialize(){
		List<PropShopItem> ret = new List<PropShopItem>();
		FileUtil.loadConfig<List<PropShopItem>>(FILE_NAME, ref ret, OnCfgUpdateResult, false);
		if(ret != null && ret.Count > 0){
			items = ret;
		}else{
			Debug.LogError("Load " + FILE_NAME + ".xml file fail.");
		}
	}

	private void OnCfgUpdateResult(string cfgName){
		if(cfgName == FILE_NAME){
			items.Clear();
			Initialize();
		}
	}

	public List<PropShopItem> getItems(){
		return items;
	}

	public PropShopItem getPropItem(int id){
		for(int i = 0; i < items.Count; i++){
			if(items[i].id == id){
				return items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Editor tool: writes the default props.
	/// </summary>
	public void createDefaultConfig(){
		int[] itemIds = { 1000, 1001, 1002, 1344, 1003 };
		int[] payConfigIds = { 81, 82, 83, 84, 85 };
		float[] times = { 10, 10, 10, 5, 5 };
		List<PropShopItem> ret = new List<PropShopItem>();
		for(int i = 0; i < itemIds.Length; i++){
			PropShopItem item = new PropShopItem();
			item.id = i + 1;
			item.itemId = itemIds[i];
			item.nums = 1;
			item.payConfigId = payConfigIds[i];
			item.time = times[i];
			ret.Add(item);
		}
		FileUtil.writeConfigToFile<List<PropShopItem>>(FILE_NAME, ret, false);
	}
}
