/*
 * Activity panel that shows the player's uid and opens the lottery, code-entry, exchange and rank
 * screens from its buttons. The lottery, exchange and rank clicks also send a SendTmpLog entry,
 * each with its own negative code. When IsCM returns true, Start hides the activity object.
 */
using UnityEngine;

public class ActivityUI : MonoBehaviour {
	public const string Name = "ActivityUI";

    public GameObject rewardCenter;

	public UILabel uidLabel;

    public GameObject objActivity;

	private void Start()
	{
		if(AldeniaManager.instance.aldeniaSDK.IsCM())
		{
			objActivity.SetActive(false);
		}
	}

	private void OnEnable()
	{
		string uid = AldeniaManager.instance.aldeniaSDK.getUid();
		// OnEnable runs on every showing, so a null or empty uid blanks the label instead of
		// leaving an earlier value.
		if(uid!=null && uid!="")
			uidLabel.text = uid;
		else
			uidLabel.text = "";
	}

	public void OnClickShowLottery()
	{
		UIManager.instance.ShowPanel("LotteryUI",200);
		AldeniaManager.instance.logSender.SendTmpLog(-112,-1,-1,null);
	}

	public void OnClickShowExchangeCodePanel()
	{
		UIManager.instance.ShowPanel("InputCodeView",1210);
	}

	public void OnClickShowExchangeCenter()
	{
		UIManager.instance.ShowPanel("ExchangeUI", 1000);
		AldeniaManager.instance.logSender.SendTmpLog(-113,-1,-1,null);
	}

	public void OnClickShowAwardRankPanel()
	{
		SDKManager.instance.sdkInstance.ShowRank("RankUI");
		AldeniaManager.instance.logSender.SendTmpLog(-114,-1,-1,null);
	}
	
	public void OnClickShowAcceptAwardCenter()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank("","reward");
	}



	public void OnClose() {
		// Hides by the Name constant, which must match the name the panel was shown with.
		UIManager.instance.HidePanel(Name, false);
	}


}
