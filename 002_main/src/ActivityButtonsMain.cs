/*
 * Chooses which activity buttons the home page shows for the current distribution channel, and
 * wires the main button's click to match. OnEnable maps the channel to a type string, filters the
 * configs held by ActivityButtonsManager, then calls RefreshButtons. With one filtered config, the
 * main button acts on it directly. With several, it spawns an ActivityButton under ButtonListObj
 * for each visible config. The main button then either takes over the single visible action or
 * becomes a toggle that opens and closes that list. Visibility rules live in NeedShow and the two
 * TryToShow methods.
 */
using UnityEngine;
using System.Collections.Generic;
public class ActivityButtonsMain : MonoBehaviour {
	string DefalutTexurePath = "Texture/ChannelIcon/";
    /// <summary>
    /// Assigned in Awake; if another copy wakes later, its Awake overwrites this.
    /// </summary>
    public static ActivityButtonsMain instance;
	public UITexture btnImg;

	ActivityButtonsManager m_ActivityBtnMgr;

	private string param_OpenURL;

	public GameObject ButtonListObj;
	public GameObject ButtonListDiKuang;
	/// <summary>
	/// Rebuilt on each OnEnable from configs whose ChannelType is ALL or equals the channel type
	/// string.
	/// </summary>
	List<ActivityButtonConfig> curChannelButtonConfigList;
	void Awake()
    {
		instance = this;
		// Read only once here, so ActivityButtonsManager's Awake must already have run. Otherwise
		// this stays null and OnEnable throws a NullReferenceException.
		m_ActivityBtnMgr = ActivityButtonsManager.instance;
    }

    void OnEnable()
    {
		curChannelButtonConfigList = new List<ActivityButtonConfig>();

		//渠道筛选
		string ctype = "";
		if (GameDataManager.getCurrentChannel() == GameChannel.Qihoo)
		{
			ctype = "Qihoo";
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.Tencent)
		{
			ctype = "Tencent";
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.QQ)
		{
			ctype = "QQ";
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.Anzhi)
		{
			ctype = "Anzhi";
		}
		else if(AldeniaManager.instance.aldeniaSDK.IsCX())
        {
			ctype = "Efun";
        }
		else if(AldeniaManager.instance.aldeniaSDK.isPPS())
        {
			ctype = "PPS";
        }
		else if(AldeniaManager.instance.aldeniaSDK.is4399())
        {
			ctype = "4399";
        }
		else if(AldeniaManager.instance.aldeniaSDK.getChannelID() == "0001671")
		{
			ctype = "YouKu";
		}

		// Looks up keys 0 to Count-1, so config ids must be exactly those values; a gap raises
		// KeyNotFoundException.
		for (int i = 0; i < m_ActivityBtnMgr.ActivityButtonConfigDict.Count;i++)
        {
			string showChannelType = m_ActivityBtnMgr.ActivityButtonConfigDict[i].ChannelType;
			// ALL rows are kept on every channel, and continue skips the channel comparison.
			if(showChannelType=="ALL")
            {
				curChannelButtonConfigList.Add(m_ActivityBtnMgr.ActivityButtonConfigDict[i]);
				continue;
            }
			
			if(showChannelType == ctype)
            {
				curChannelButtonConfigList.Add(m_ActivityBtnMgr.ActivityButtonConfigDict[i]);
            }
        }

		RefreshButtons();
    }

	/// <summary>
	/// Returns as a bool the same rules the TryToShow methods apply to the active state. Login
	/// buttons show only on the channels listed here; other buttons show when the server param
	/// named ControlString equals 1, and its default of 0 hides them.
	/// </summary>
	bool NeedShow(ActivityButtonConfig ABCfg)
    {
		if (ABCfg.ButtonType == "Login")
		{
			//显示登录
			if (GameDataManager.getCurrentChannel() == GameChannel.Qihoo|| GameDataManager.getCurrentChannel() == GameChannel.Anzhi)
			{
				return PlayerUtils.GetInt("HasLogin", 0) == 0;
			}
			else if (GameDataManager.getCurrentChannel() == GameChannel.Tencent || GameDataManager.getCurrentChannel() == GameChannel.QQ)
			{
				return GameDataManager.getVali(G_DataType.G_VALI_GUIDE) == 1;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return ServerData.GetIntParam(ABCfg.ControlString, 0) == 1;
		}
	}

	void OnClickActivityMainBtn()
    {
        // Ignores clicks while the list's LTAnimation reports Outro or Looping, so a toggle cannot
        // start mid-animation. Without an LTAnimation, every click toggles.
        if (ButtonListObj.GetComponent<LTAnimation>() != null && (
            ButtonListObj.GetComponent<LTAnimation>().mStatus == LTAnimation.AnimaStatus.Outro ||
            ButtonListObj.GetComponent<LTAnimation>().mStatus == LTAnimation.AnimaStatus.Looping
            ))
            return;


        if (!ButtonListObj.activeSelf)
        {
            OpenButtonList();
        }
        else
        {
            CloseButtonList();
        }

    }
	/// <summary>
	/// Shows the backdrop before the intro starts; CloseButtonList starts the outro first and then
	/// hides the backdrop.
	/// </summary>
	public void OpenButtonList()
    {
        ButtonListDiKuang.SetActive(true);
        if (ButtonListObj.GetComponent<LTAnimation>() != null)
            ButtonListObj.GetComponent<LTAnimation>().startIntro();
    }

    public void CloseButtonList()
	{
		if (ButtonListObj.GetComponent<LTAnimation>() != null)
			ButtonListObj.GetComponent<LTAnimation>().startOutro();
        ButtonListDiKuang.SetActive(false);
    }

	/// <summary>
	/// Sets the main button image for channels that get a grouped list. Any other channel hides
	/// this object and returns false, which makes RefreshButtons stop before building the list.
	/// </summary>
	bool ShowChannelIcon()
	{
		Texture2D imgTextrue;
		if (GameDataManager.getCurrentChannel() == GameChannel.Qihoo)
		{
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_360", typeof(Texture2D));
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.Tencent || GameDataManager.getCurrentChannel() == GameChannel.QQ)
		{
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_Tencent", typeof(Texture2D));
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.BaiDu)
		{
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_Baidu", typeof(Texture2D));
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.Anzhi)
		{
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_Anzhi", typeof(Texture2D));
		}
		else if (AldeniaManager.instance.aldeniaSDK.IsCX())
		{
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath+"ChannelIcon_CX",typeof(Texture2D));
		}
		else if(AldeniaManager.instance.aldeniaSDK.isPPS())
        {
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_PPS", typeof(Texture2D));
		}
		else if(AldeniaManager.instance.aldeniaSDK.is4399())
        {
			imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "ChannelIcon_4399", typeof(Texture2D));
		}
		else
		{
			gameObject.SetActive(false);
			return false;
		}

        btnImg.mainTexture = imgTextrue;
		return true;
	}

	/// <summary>
	/// Active only when the server integer param named controlstr is 1; a missing param defaults to
	/// 0 and hides the button.
	/// </summary>
	void TryToShowOpenURLButton(string controlstr)
    {
		gameObject.SetActive(ServerData.GetIntParam(controlstr,0) ==1);
	}

	/// <summary>
	/// Applies the same channel rules as NeedShow's login branch directly to this object's active
	/// state.
	/// </summary>
	void TryToShowLoginButton() {
		
		if (GameDataManager.getCurrentChannel() == GameChannel.Qihoo||GameDataManager.getCurrentChannel() == GameChannel.Anzhi)
		{
			Debug.Log("这是360渠道..................");
			this.gameObject.SetActive(PlayerUtils.GetInt("HasLogin", 0) == 0);
		}
		else if (GameDataManager.getCurrentChannel() == GameChannel.Tencent || GameDataManager.getCurrentChannel() == GameChannel.QQ)
		{
			gameObject.SetActive(GameDataManager.getVali(G_DataType.G_VALI_GUIDE)==1);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void OnClickOpenURL()
    {
		AldeniaManager.instance.aldeniaSDK.openOldRank( "", param_OpenURL);
	}

	void OnClickLogin()
    {
		SDKManager.instance.sdkInstance.Login();
	}

	public void RefreshButtons()
    {

        // The backdrop starts hidden on every refresh, whichever branch runs below.
        ButtonListDiKuang.SetActive(false);

		// Branches on the filtered count: none hides the button, one binds it directly, and more
		// than one builds a sub-list.
		if (curChannelButtonConfigList.Count == 0)
        {
			this.gameObject.SetActive(false);
		}
		else if (curChannelButtonConfigList.Count == 1)
		{
			ActivityButtonConfig ABCfg = curChannelButtonConfigList[0];

			Texture2D imgTextrue;
			// For the same channel ID string checked in OnEnable, a fixed texture replaces the
			// config's icon.
			if (AldeniaManager.instance.aldeniaSDK.getChannelID() == "0001671")
			{
				imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + "youkutelmoney", typeof(Texture2D));
			}
			else
				imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + ABCfg.iconName, typeof(Texture2D));

			btnImg.mainTexture = imgTextrue;

			UIButton mUIButton = this.gameObject.GetComponent<UIButton>();
			if (ABCfg.ButtonType == "Login")
			{
				EventDelegate.Add(mUIButton.onClick, OnClickLogin);
				TryToShowLoginButton();
			}
			else
			{
				param_OpenURL = ABCfg.Params_OpenURL;
				EventDelegate.Add(mUIButton.onClick, OnClickOpenURL);
				TryToShowOpenURLButton(ABCfg.ControlString);
			}
		}
		else
		{
			if (!ShowChannelIcon()) return;
			// Only children carrying a UIButton are destroyed, so any other children of
			// ButtonListObj stay.
			foreach (Transform child in ButtonListObj.transform)
			{
				if (child.gameObject.GetComponent<UIButton>() != null)
				{
					GameObject.Destroy(child.gameObject);
				}
			}


			int JJDcount = 0;
			for (int i = 0; i < curChannelButtonConfigList.Count; i++)
			{
				ActivityButtonConfig ABCfg = curChannelButtonConfigList[i];
				if (NeedShow(ABCfg))
				{
					// Spawns one prefab per visible config. The index suffix keeps names distinct,
					// and zero position with unit scale after reparenting leaves placement to the
					// UIGrid pass below.
					GameObject tempObj = (GameObject)Instantiate(Resources.Load("UI/HomePageActivityButton", typeof(GameObject)));
					tempObj.transform.parent = ButtonListObj.transform;
					tempObj.name = tempObj.name + i.ToString();
					tempObj.transform.localPosition = Vector3.zero;
					tempObj.transform.localScale = Vector3.one;
					tempObj.GetComponent<ActivityButton>().init(ABCfg);
					JJDcount++;
				}
			}
			// Requests a grid layout pass, then keeps the list and backdrop hidden until
			// OpenButtonList runs.
			ButtonListObj.GetComponent<UIGrid>().repositionNow = true;
			ButtonListObj.SetActive(false);
			ButtonListDiKuang.SetActive(false);


			// JJDcount counts the buttons spawned. Example: three filtered configs with only one
			// visible give 1, so the main button itself takes that config's action, and its
			// spawned copy stays in the hidden list.
			if(JJDcount==0)
            {
				this.gameObject.SetActive(false);
			}
			else if (JJDcount == 1)
			{
				//累计只有1个按钮显示原样
				ActivityButtonConfig ABCfg = new ActivityButtonConfig();

				// Repeats the NeedShow scan to recover the first visible config.
				for (int i = 0; i < curChannelButtonConfigList.Count; i++)
				{
					ActivityButtonConfig cfg = curChannelButtonConfigList[i];
					if (NeedShow(cfg))
					{
						ABCfg = cfg;
						break;
					}

				}
				Texture2D imgTextrue = (Texture2D)Resources.Load(DefalutTexurePath + ABCfg.iconName, typeof(Texture2D));
				btnImg.mainTexture = imgTextrue;

				UIButton mUIButton = this.gameObject.GetComponent<UIButton>();
				// Removes all three handlers before adding one, so a handler bound by an earlier
				// refresh is not left attached alongside the new one.
				EventDelegate.Remove(mUIButton.onClick, OnClickActivityMainBtn);
				EventDelegate.Remove(mUIButton.onClick, OnClickLogin);
				EventDelegate.Remove(mUIButton.onClick, OnClickOpenURL);
				if (ABCfg.ButtonType == "Login")
				{
					EventDelegate.Add(mUIButton.onClick, OnClickLogin);
					TryToShowLoginButton();
				}
				else
				{
					param_OpenURL = ABCfg.Params_OpenURL;
					EventDelegate.Add(mUIButton.onClick, OnClickOpenURL);

					TryToShowOpenURLButton(ABCfg.ControlString);
				}
			}
			else
			{
				//主按钮响应
				UIButton mUIButton = this.gameObject.GetComponent<UIButton>();
				// With several visible buttons, the main button only toggles the list, so
				// direct-action handlers from an earlier refresh are dropped.
				EventDelegate.Remove(mUIButton.onClick, OnClickLogin);
				EventDelegate.Remove(mUIButton.onClick, OnClickOpenURL);
				EventDelegate.Add(mUIButton.onClick, OnClickActivityMainBtn);
			}
		}
    }
}
