// Stand-in for the channel and account SDK's entry point AldeniaManager.instance (not the real
// SDK): it holds the SDK (aldeniaSDK), its analytics sender (logSender), whose calls only log a
// line, and the game's UI callbacks registered with RegisterUIInf (through which the SDK shows
// the game's own panels, such as its rank page). The SDK also names it
// JoymentSDK.AldeniaManager; that name reaches the same object.
using LConnect;
using UnityEngine;

public class AldeniaManager
{
	static AldeniaManager _instance;

	public static AldeniaManager instance
	{
		get
		{
			if (_instance == null) _instance = new AldeniaManager();
			return _instance;
		}
	}

	public AldeniaSDK aldeniaSDK = new AldeniaSDK();

	public AldeniaLogSender logSender = new AldeniaLogSender();

	internal UIInf uiInf;

	public void RegisterUIInf(UIInf inf)
	{
		uiInf = inf;
	}
}

public class AldeniaLogSender
{
	public void SendPageLog(bool flag, string page, string button, string extra = "")
	{
		Debug.Log("logSender: page " + flag + " " + page + " / " + button + (string.IsNullOrEmpty(extra) ? "" : " / " + extra));
	}

	public void SendTmpLog(int id, int value1 = -1, int value2 = -1, object extra = null)
	{
		Debug.Log("logSender: tmp " + id + " " + value1 + " " + value2 + (extra == null ? "" : " " + extra));
	}

	public void sendPlayLog(bool success)
	{
		Debug.Log("logSender: play " + (success ? "won" : "lost"));
	}

	// items: one item or a list of them.
	public void SendCollectInfo(object items, int from)
	{
		Debug.Log("logSender: collect " + items + " from " + from);
	}
}

namespace JoymentSDK
{
	public static class AldeniaManager
	{
		public static global::AldeniaManager instance
		{
			get { return global::AldeniaManager.instance; }
		}
	}
}
