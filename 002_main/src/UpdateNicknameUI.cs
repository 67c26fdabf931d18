/*
 * Lets the player edit their leaderboard nickname. The current name is read from the SDK each time
 * the panel is enabled and written into the input. OnConfirm checks for a
 * connection, shows a waiting notice and submits the name. UpdateName gets the result either from
 * the SDK callback or directly when the request could not start. On success it hides this panel
 * and asks the rank panel to reload.
 */
using UnityEngine;

public class UpdateNicknameUI : MonoBehaviour {

	public static UpdateNicknameUI self;
	public static string Name = "UpdateNicknamePanel";


	public UILabel inputText;
	public UIInput input;

	/// <summary>
	/// Set the first time OnEditor runs. Until then, OnConfirm submits an empty string instead of
	/// the label text.
	/// </summary>
	private bool isEditor = false;

	private string nickName = "";

	void Awake()
	{
		self = this;
		nickName = AldeniaManager.instance.aldeniaSDK.getNickName();

		input.defaultText = "";
	}
	// Use this for initialization
	void OnEnable () 
	{
		nickName = AldeniaManager.instance.aldeniaSDK.getNickName();
		if(nickName != "")
		{
			input.text = nickName;
		}
	}

	public void OnEditor()
	{
		if(!isEditor)
		{
			isEditor = true;

			input.text = nickName;
		}
	}

	void OnClose()
	{
		UIManager.instance.GetPanel("RankUI").SendMessage("GetGameRank");
		UIManager.instance.HidePanel(Name, false);
	}

	/// <summary>
	/// 确 定
	/// </summary>
	public void OnConfirm()
	{
		if(!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.HidePanel(Name, false);
			UIManager.instance.ShowPanel("NoticeUI", 0);
			NoticeUI.instance.setOnNoticeEvent(null);
			NoticeUI.instance.SetModel(NoticePanelType.SingleButon, 1);
			NoticeUI.instance.SetMessage("网络无连接！", "确 定");
		}
		else
		{
			string changeStr = "";
			if (isEditor)
			{
				changeStr = inputText.text;
				if(inputText.text == "")
				{
					changeStr = AldeniaManager.instance.aldeniaSDK.getNickName();
				}
			}
		
			UIManager.instance.ShowPanel("NoticeUI", 0);
			NoticeUI.instance.setOnNoticeEvent(null);
			NoticeUI.instance.SetModel(NoticePanelType.SingleButon, 1);
			NoticeUI.instance.SetMessage("正在联网中，请稍后", "确 定");

			if(AldeniaManager.instance.aldeniaSDK.UpdateNickName(changeStr, "", UpdateName))
			{
				
			}
			else
			{
				// The request was refused before it started, so the callback path is reused to
				// close the waiting notice. The panel stays open because the result is false.
				UpdateName(false);
			}
		}
	}
	//回调
	public void UpdateName(bool isOk)
	{
		UIManager.instance.HidePanel("NoticeUI", false);

		if(isOk)
		{
			UIManager.instance.HidePanel(Name, false);
			UIManager.instance.GetPanel("RankUI").SendMessage("GetGameRank");
		}
	}
}
