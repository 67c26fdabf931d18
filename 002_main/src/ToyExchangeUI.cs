/*
 * Shows the points exchange panel. When the SDK's IsCM check is true, it shows the exchange label
 * and hides the exchange button, otherwise the reverse. The button opens the SDK's exchange page.
 */
using UnityEngine;

/// <summary>
/// 积分站界面
/// </summary>
public class ToyExchangeUI : MonoBehaviour {

    public static string Name = "ToyExchangePanel";

    public UILabel toyCard1Num;
    public UILabel toyCard2Num;
    public UILabel toyCard3Num;
    public UILabel toyCard4Num;
    public UILabel exchangeLabel;
    public UIButton exchageButton;
	void OnEnable () {
		exchangeLabel.gameObject.SetActive (AldeniaManager.instance.aldeniaSDK.IsCM());
		exchageButton.gameObject.SetActive (!AldeniaManager.instance.aldeniaSDK.IsCM());
	}
	#region 积分站
	public void OnExchange()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank ("", "exchange");
	}
	#endregion
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
