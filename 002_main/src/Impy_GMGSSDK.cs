using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SDK callback object passed to GMGSDK.Init. Most hooks only log their arguments, while the level,
/// score and user-data queries return fixed values.
/// </summary>
public class Impy_GMGSSDK : SDKCallback
{
	
	public void OnGotServerData(string data, List<GRewardItem> items) 
	{ 
		Debug.LogError ("OnGotServerData:" + data); 
	}
	
	public void UseUIMode(int modeId) 
	{ 
		Debug.LogError ("UseUIMode:" + modeId); 
	}
	
	public void OnMailCountChanged(int count) 
	{ 
		Debug.LogError ("onMailCountChanged:" + count); 
	}
	
	public int GetGameLevel(bool isMax) //获得玩家当前的游戏等级，如果isMax = True ，表示获得最大等级
	{ 
		return 1; 
	}
	
	public int GetMaxScore() //获得当前历史最高分数
	{ 
		return 0; 
	}
	public string GetUserData() //存储时获得游戏需要保存的玩家信息。
	{
		// The same fixed string is returned for every save request, whatever the player's state.
		string data="100_1_5,101_1_3,102_1_1,103_0_0,104_0_0";
		return data;
	}
	public void JumpPage(string data)
	{
		Debug.LogError ("JumpPage(有需求的时候才需要实现该接口):" + data);
	}
	public void ShowTips(string tip)
	{
		Debug.LogError ("ShowTips:" + tip);
	}
}
