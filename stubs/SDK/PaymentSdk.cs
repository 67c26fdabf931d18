// Stand-in for the carrier billing SDK behind PaymentManager.instance.paymentSdk (not the real
// SDK). The carrier checks answer from the settings in SdkSupport.cs (online, no CM/CU/CT card,
// sound on, no "more games" page); the pages it would open are logged. The about and help texts
// it gives the game's note panel are its own plain texts (the build's channel id and carrier, and
// what this stand-in does), not a carrier's. A purchase is never paid: Buy answers false on the
// next frame, as a store that declined would. Only a test sets Paid.
using System;
using UnityEngine;

public class PaymentSdk
{
	// Set only by tests (Stubs is visible to Game.Tests): Buy then answers paid.
	internal static bool Paid;

	public bool isHaveInternet
	{
		get { return SdkSettings.Online; }
	}

	public bool isCTCard()
	{
		return SdkSettings.IsCarrier("CT");
	}

	public bool isCUCard()
	{
		return SdkSettings.IsCarrier("CU");
	}

	public bool IsCMUser()
	{
		return SdkSettings.IsCarrier("CM");
	}

	public void InitOperator()
	{
		Debug.Log("PaymentSdk: InitOperator");
	}

	public void CallInitSDK()
	{
		Debug.Log("PaymentSdk: CallInitSDK");
	}

	public void SetMobileNet(bool on)
	{
		Debug.Log("PaymentSdk: SetMobileNet " + on + " (would open the phone's network settings)");
	}

	public bool haveMoreGame()
	{
		return SdkSettings.MoreGames;
	}

	public void startMoreGame()
	{
		Debug.Log("PaymentSdk: would open the more-games page");
	}

	public bool isMusic()
	{
		return SdkSettings.Music;
	}

	public string getAbout()
	{
		string carrier = IsCMUser() ? "CM" : isCUCard() ? "CU" : isCTCard() ? "CT" : "无";
		return "计费 SDK 替身\n\n渠道号：" + SdkSettings.ChannelId + "\n\n运营商：" + carrier;
	}

	public string getHelp()
	{
		return "计费 SDK 替身：不连接运营商，购买一律答未支付。";
	}

	// Asks the carrier to charge for productTag (chargeId); onResult gets true only when paid.
	public void Buy(string productTag, int chargeId, Action<bool> onResult)
	{
		bool paid = Paid;
		Debug.Log("PaymentSdk: Buy " + productTag + " (charge " + chargeId + "): " + (paid ? "paid" : "unpaid"));
		SdkFrameRunner.NextFrame(() =>
		{
			if (onResult != null)
				onResult(paid);
		});
	}
}
