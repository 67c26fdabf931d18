// Stand-in for the channel and account SDK reached as AldeniaManager.instance.aldeniaSDK (not the
// real SDK). It answers as the official channel (no carrier or partner channel, no validation
// UI; the channel id and the network come from the settings in SdkSupport.cs), with the player
// signed in as a local guest: each handler added to OnChannelLoginListener hears true on the
// next frame, and all of them hear it again when the game asks the channel SDK to log in.
// The nickname is kept on the device. The pages it would open (rank, service, sign-in, lottery,
// mail, activity, ads) are logged; it grants no item or reward. It redeems no code: there is no
// code server, so a code is answered through the game's registered UI callbacks (UIInf) on the
// next frame, with the game's no-network note when offline, else this stand-in's own alert
// "兑换码无效" (the code is not valid).
using System;
using System.Collections.Generic;
using LConnect;
using UnityEngine;

public class AldeniaSDK
{
	const string NickNameKey = "AldeniaSDK.nickName";

	static readonly List<Action<bool>> loginListeners = new List<Action<bool>>();

	public static event Action<bool> OnChannelLoginListener
	{
		add
		{
			if (value == null) return;
			loginListeners.Add(value);
			SdkFrameRunner.NextFrame(() =>
			{
				if (loginListeners.Contains(value))
					value(true);
			});
		}
		remove
		{
			loginListeners.Remove(value);
		}
	}

	// Tells every listener, on the next frame, that the local guest is signed in.
	internal static void SignInGuest()
	{
		SdkFrameRunner.NextFrame(() =>
		{
			foreach (Action<bool> listener in loginListeners.ToArray())
				listener(true);
		});
	}

	public string startTime;

	public bool IsHaveInternet
	{
		get { return SdkSettings.Online; }
	}

	public bool UseValidateUI() { return false; }

	public bool IsCM() { return false; }

	public bool IsCMMM() { return false; }

	public bool IsCU() { return false; }

	public bool IsCX() { return false; }

	public bool is4399() { return false; }

	public bool isPPS() { return false; }

	public string getChannelID()
	{
		return SdkSettings.ChannelId;
	}

	public string getUid()
	{
		return "guest";
	}

	public string getNickName()
	{
		return PlayerPrefs.GetString(NickNameKey, "");
	}

	// Keeps the name on the device; onResult hears true on the next frame.
	public bool UpdateNickName(string nickName, string extra, Action<bool> onResult)
	{
		PlayerPrefs.SetString(NickNameKey, nickName ?? "");
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(true);
		});
		return true;
	}

	public void addRankData(int score)
	{
		Debug.Log("AldeniaSDK: addRankData " + score);
	}

	public void openOldRank(string param, string page)
	{
		Debug.Log("AldeniaSDK: would open the rank page " + page + (string.IsNullOrEmpty(param) ? "" : " (" + param + ")"));
	}

	public void openKefu()
	{
		Debug.Log("AldeniaSDK: would open the customer service page");
	}

	public void ShowSignPage()
	{
		Debug.Log("AldeniaSDK: would open the sign-in page");
	}

	public void ShowLotteryPage()
	{
		Debug.Log("AldeniaSDK: would open the lottery page");
	}

	public void showMailDialogT(string type)
	{
		Debug.Log("AldeniaSDK: would open the mail page " + type);
	}

	public int getUnReadMailNum()
	{
		return 0;
	}

	// Answers whether an activity page was opened: there is no activity.
	public bool showActivityPage(bool show)
	{
		Debug.Log("AldeniaSDK: no activity page to open");
		return false;
	}

	public void showInitAd()
	{
		Debug.Log("AldeniaSDK: would show the start ad");
	}

	public void ShowInitAdBuyPosition(int position)
	{
		Debug.Log("AldeniaSDK: would show the ad at buy position " + position);
	}

	// There is no activity logo: onResult hears false on the next frame and texture is left as is.
	public void RegisterActLogo(UITexture texture, bool show, Action<bool> onResult)
	{
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(false);
		});
	}

	public void getCDKeyData(string code)
	{
		Debug.Log("AldeniaSDK: getCDKeyData " + code + ": no code redeemed");
		SdkFrameRunner.NextFrame(() =>
		{
			UIInf ui = AldeniaManager.instance.registeredUI;
			if (ui == null)
				return;
			if (!SdkSettings.Online)
				ui.showNotePanel(default(NOTE_FROM), NOTE_REASON.NOTE_NO_NET, code);
			else
				ui.ShowAlertTip("兑换码无效");
		});
	}

	public void addUserItem(string items)
	{
		Debug.Log("AldeniaSDK: addUserItem " + items + ": nothing granted");
	}

	public void giveUserReward(string reward)
	{
		Debug.Log("AldeniaSDK: giveUserReward " + reward + ": nothing granted");
	}

	// There is no real prize to hand out: onResult hears false on the next frame.
	public void getPuzzlePieceData(Action<bool> onResult)
	{
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(false);
		});
	}
}
