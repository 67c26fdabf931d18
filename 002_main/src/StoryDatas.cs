using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stories shown before a level (config "StoryDatas", a list of storyConstruct); story n
/// (counting from 1, StoryInterface's index) is datas[n - 1].
/// </summary>
public class StoryDatas {
	private static string FILE_NAME = "StoryDatas";
	private static StoryDatas mSelf;

	public static StoryDatas self {
		get {
			if (mSelf == null) {
				mSelf = new StoryDatas();
				mSelf.Load();
			}
			return mSelf;
		}
	}

	public List<storyConstruct> datas = new List<storyConstruct>();

	private void Load() {
		List<storyConstruct> ret = new List<storyConstruct>();
		FileUtil.loadConfig<List<storyConstruct>>(FILE_NAME, ref ret, OnCfgUpdateResult, false);
		if (ret != null && ret.Count > 0) {
			datas = ret;
		} else {
			Debug.LogError("Load " + FILE_NAME + ".xml file fail.");
		}
	}

	private void OnCfgUpdateResult(string cfgName) {
		if (cfgName == FILE_NAME) {
			Load();
		}
	}
}
