// Stand-in for the iOS ads and alert service IOSSDKManager.instance (not the real SDK): an ad can
// always be shown, and a video asked for is reported on the next frame as watched to the end; an
// alert view is logged and answered on the next frame with its first button ("0"); the mail page
// it would open is logged.
using System;
using UnityEngine;

// The index of the alert button pressed, "0" for the first.
public delegate void OnServerCallback(string index);

// Success is the stand-in's answer for an ad watched to the end.
public enum AdResultCode
{
	Success,
	NotLoadVideoError,
	OverDayLimitError,
	FrequencyCapError
}

public class IOSSDKManager
{
	// Type reported for a video ad, and its length in seconds.
	const int VideoType = 1;
	const float AdSeconds = 30f;

	static IOSSDKManager _instance;

	public static IOSSDKManager instance
	{
		get
		{
			if (_instance == null) _instance = new IOSSDKManager();
			return _instance;
		}
	}

	public bool CanShowAd(int type)
	{
		return true;
	}

	public void ShowAdAndVideo(int pos, Action<bool, int, AdResultCode, float> onResult)
	{
		Debug.Log("IOSSDKManager: ad at position " + pos + " shown and watched");
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(true, VideoType, AdResultCode.Success, AdSeconds);
		});
	}

	public void GetMailPage()
	{
		Debug.Log("IOSSDKManager: would open the mail page");
	}

	public void ShowIOSAlertView(string title, string message, string okButton, string cancelButton, OnServerCallback onButton)
	{
		Debug.Log("IOSSDKManager: alert " + title + ": " + message + " [" + okButton + "] [" + cancelButton + "]: " + okButton);
		SdkFrameRunner.NextFrame(() =>
		{
			if (onButton != null)
				onButton("0");
		});
	}
}
