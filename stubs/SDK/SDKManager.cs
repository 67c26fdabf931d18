// Stand-in for the channel SDK behind SDKManager.instance (not the real SDK): buy only logs the
// purchase it is told of (it has no answer, and nothing is paid), Login signs in the local guest
// (AldeniaSDK.OnChannelLoginListener hears it on the next frame), the rank page is the game's own
// panel, shown through the UI callbacks the game registered with AldeniaManager, and the banners,
// ads and the exit dialog it would show are logged. scriptDefineSymbol is "" (not an iOS build).
using UnityEngine;

public class SDKManager
{
	static SDKManager _instance;

	public static SDKManager instance
	{
		get
		{
			if (_instance == null) _instance = new SDKManager();
			return _instance;
		}
	}

	public ChannelSdk sdkInstance = new ChannelSdk();

	public string scriptDefineSymbol = "";
}

public class ChannelSdk
{
	// typeStr "1" or "2": the currency the price is in.
	public void buy(string desc, int count, string typeStr, int price)
	{
		Debug.Log("SDKManager: buy " + desc + " x" + count + " (type " + typeStr + ", price " + price + "): logged, unpaid");
	}

	public void Login()
	{
		Debug.Log("SDKManager: Login (local guest)");
		AldeniaSDK.SignInGuest();
	}

	public void OnGamePause()
	{
		Debug.Log("SDKManager: OnGamePause");
	}

	// The rank page is the game's panel of that name, shown through the game's UI callbacks.
	public void ShowRank(string panelName)
	{
		Debug.Log("SDKManager: ShowRank " + panelName);
		if (AldeniaManager.instance.uiInf != null) AldeniaManager.instance.uiInf.ShowPanel(panelName, 0);
	}

	// Answers whether a banner was shown (or hidden): there is none.
	public bool ShowInitBanner(bool show)
	{
		Debug.Log("SDKManager: ShowInitBanner " + show + " (no banner)");
		return false;
	}

	public void ShowBannerAd(bool show)
	{
		Debug.Log("SDKManager: ShowBannerAd " + show);
	}

	public void ShowAD()
	{
		Debug.Log("SDKManager: ShowAD");
	}

	public void ExitGame()
	{
		Debug.Log("SDKManager: would show the exit dialog");
	}
}
