// Stand-in for the App Store purchase service behind IOSPaymentManager.instance (not the real
// SDK): restoring purchases finds none, so onRestored is never called.
using UnityEngine;

public delegate void OnIOSPaySuccess(bool result, int chargeId, string productIdentifier);

public class IOSPaymentManager
{
	static IOSPaymentManager _instance;

	public static IOSPaymentManager instance
	{
		get
		{
			if (_instance == null) _instance = new IOSPaymentManager();
			return _instance;
		}
	}

	public void restoreCompletedTransactions(OnIOSPaySuccess onRestored)
	{
		Debug.Log("IOSPaymentManager: restoreCompletedTransactions: nothing to restore");
	}
}
