// Stand-in for the ads and cross-promotion SDK GMGSDK (not the real SDK): every ad type is
// available, and an ad or video asked for is reported on the next frame as watched to the end;
// there are no games to promote (an empty list). The callback object given to Init is kept; the
// stand-in has no server data, mail or page to report through it. Logs are only written out.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum PushType
{
	PT_VIDEO,
	PT_INTERSTITIAL
}

// RC_SUCCESS is the stand-in's answer for an ad watched to the end.
public enum AdPlayResultCode
{
	RC_SUCCESS,
	RC_AD_NEED_COOLDOWN,
	RC_VIDEO_PLAY_MUCH,
	RC_VIDEO_PLAY_FAILURE
}

// A game the SDK promotes.
public class GameShowData
{
	public int id;
	public string title;
	public string description;
	public string downloadUrl;
	public string icon;
	public string img;
	public string banner;
	public Action<int> clickEvt;
}

// A reward the SDK's server sends with its data.
public class GRewardItem
{
}

// What the SDK asks of the game (Impy_GMGSSDK).
public interface SDKCallback
{
	void OnGotServerData(string data, List<GRewardItem> items);

	void UseUIMode(int modeId);

	void OnMailCountChanged(int count);

	int GetGameLevel(bool isMax);

	int GetMaxScore();

	string GetUserData();

	void JumpPage(string data);

	void ShowTips(string tip);
}

public static class GMGSDK
{
	// Length reported for an ad watched to the end, in seconds.
	const int AdSeconds = 30;

	static SDKCallback callback;

	public static void Init(SDKCallback sdkCallback)
	{
		callback = sdkCallback;
		Debug.Log("GMGSDK: Init");
	}

	public static void SendStartGameLog()
	{
		Debug.Log("GMGSDK: start game");
	}

	public static bool hasAdType(PushType type)
	{
		return true;
	}

	public static void ShowAdAndVideo(int pos, Action<bool, PushType, AdPlayResultCode, int> onResult)
	{
		Debug.Log("GMGSDK: ad at position " + pos + " shown and watched");
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(true, PushType.PT_VIDEO, AdPlayResultCode.RC_SUCCESS, AdSeconds);
		});
	}

	public static void GetGamePromotionData(bool refresh, int type, Action<List<GameShowData>> onData)
	{
		SdkFrameRunner.NextFrame(() =>
		{
			if (onData != null)
				onData(new List<GameShowData>());
		});
	}

	public static void SendGamePromotionLog(int pos, int id)
	{
		Debug.Log("GMGSDK: promotion " + id + " shown at position " + pos);
	}
}
