/*
 * Loads the channel button configs at Awake and rebuilds a dictionary keyed by id from them. It
 * reloads whenever the config loader reports an update under the same name.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityButtonsManager : MonoBehaviour {
	public static ActivityButtonsManager instance;
	public List<ActivityButtonConfig> ActivityButtonConfigList;
	/// <summary>
	/// Built from the list. Add throws on a duplicate id, and when a load returns null the previous
	/// dictionary, or null on first load, is kept.
	/// </summary>
	public Dictionary<int, ActivityButtonConfig> ActivityButtonConfigDict;

	void Awake()
	{
		instance = this;
		LoadConfigXml();
	}

	void OnCfgUpdateResult(string cfgName)
	{
		if (cfgName == "ChannelButtonConfigList")
		{
			LoadConfigXml();
		}
	}

	void LoadConfigXml()
	{
		FileUtil.loadConfig<List<ActivityButtonConfig>>("ChannelButtonConfigList", ref ActivityButtonConfigList, OnCfgUpdateResult, false);
		if (ActivityButtonConfigList == null)
		{
			Debug.Log("加载ActivityButtonConfigListError!");
			return;
		}

		ActivityButtonConfigDict = new Dictionary<int, ActivityButtonConfig>();
		foreach (ActivityButtonConfig v in ActivityButtonConfigList)
		{
			ActivityButtonConfigDict.Add(v.id,v);
		}
	}

	/// <summary>
	/// Editor context-menu entry that writes a config file holding one default entry.
	/// </summary>
	[ContextMenu("CreateChannelButtonXml")]
	public void CreateChannelButtonXml()
	{
		List<ActivityButtonConfig> tempList = new List<ActivityButtonConfig>();
		ActivityButtonConfig ABCfg = new ActivityButtonConfig();
		tempList.Add(ABCfg);

		FileUtil.writeConfigToFile<List<ActivityButtonConfig>>("ChannelButtonConfigList", tempList,false);
	}


}

public class ActivityButtonConfig
{
	public int id ;
	public string ChannelType = "";
	public string ButtonType = "";
	public string iconName = "";
	public string Params_OpenURL = "";
	public string ControlString = "";
	public string Desc = "";
}
