/*
 * Handles activity-related calls. Awake resets the saved HasLogin flag to 0, and LoginQHSuccess
 * sets it to 1 and redraws the activity buttons. The other two methods open classic mode or the
 * channel activity panel.
 */
using NorteNix.LTUI;
using UnityEngine;

public class ActivitysInterface : MonoBehaviour {

	void Awake() {
		PlayerUtils.Save("HasLogin",0);
	}

	/// <summary>
	/// 超新闯关经典模式
	/// </summary>
	 public void CXGoClassicMode()
	 {
		 if(null!=SelectModePanel.instance)
			SelectModePanel.instance.OnClickClassicMode();
	 }

	 
	public void GoLuckyPanel()
	{
		UIChannelActivityMainPanel.Show(true);
	}

    /// <summary>
    /// 目前有腾讯渠道有此需求，其他渠道无此需求
    /// 腾讯登录成功
    /// </summary>
	public void LoginQHSuccess()
	{
		PlayerUtils.Save("HasLogin",1);
		if (null != ActivityButtonsMain.instance)
		{
			ActivityButtonsMain.instance.RefreshButtons();
		}
	}
}
