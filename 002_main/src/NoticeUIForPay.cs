/*
 * Runs a singleton purchase dialog. Show raises the panel above the current top panel, and
 * RefreshPage fills the message, button layout and labels from a NoticeUIParam. OnEnable resets
 * labels and callbacks and may pull the role camera back; the close, cancel and confirm paths
 * bring it to the front again. The static Is_BuyCoinAndDiamond and m_BuyItemId, set from outside,
 * decide whether a free-video button replaces cancel and which reward the video asks for. Closing
 * or cancelling resets both.
 */
using UnityEngine;

public class NoticeUIForPay : MonoBehaviour 
{
	public const string Name = "NoticeUIForPay";
	/// <summary>
	/// Handed back to the OnNoticeEvent listener on close or confirm; RefreshPage always sets it to
	/// -1 through SetModel.
	/// </summary>
	private int requestCode = -1;


	public static NoticeUIForPay instance;

	private OnNoticeEvent mInf;
	public UILabel labMsg;
	public GameObject rlButton1;
	public GameObject rlBUtton2;
	public UILabel labMiddleBtn;
	public UILabel labConfirm;
	public UILabel labCancel;

	public GameObject rlButtonClose;

	private NoticeUIParam param;
	private CallBack_Void cancelCallBack;
	private CallBack_Void_B callback;
	private bool isCameraBack = false;

	public GameObject objIosVideoBtn;
	public GameObject objCancelBtn;
	public GameObject objAndroidVideoBtn;
	public static bool Is_BuyCoinAndDiamond = false;
	public static int m_BuyItemId = -1;

	/// <summary>
	/// With a negative depth, the panel goes 500 above the topmost panel. instance comes from
	/// Awake, so the panel object must have woken before Show is called.
	/// </summary>
	public static void Show(CallBack_Void_B callback, NoticeUIParam param, string btnTextL = "", string btnTextR = "", int depth = -1)
	{		
		if(depth < 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 500;
		}
		
		UIManager.instance.ShowPanel(Name, depth);
		instance.RefreshPage(callback, param, btnTextL, btnTextR);
	} 
	
	
	private void RefreshPage(CallBack_Void_B callback, NoticeUIParam param, string btnTextL = "", string btnTextR = "")
	{
		this.cancelCallBack = param.cancelCallBack;
		this.callback = callback;
		this.param = param;
		// mInf is cleared on every refresh, so setOnNoticeEvent has to be called after Show for
		// the listener to get close and confirm calls.
		this.mInf = null;
		Debug.LogError("RefreshPage___"+callback);
		this.SetModel(param.mType, -1);
		this.SetMessage(param.message);
		// Each button label uses the param title first, then a non-empty argument, then the
		// default text.
		if(!string.IsNullOrEmpty(param.confirmButtonTitle))
		{
			this.labConfirm.text = param.confirmButtonTitle;
		}
		else if( btnTextL == "" )
		{
			this.labConfirm.text = "购 买";
		}
		else
		{
			this.labConfirm.text = btnTextL;
		}
		
		if(!string.IsNullOrEmpty(param.cancelButtonTitle))
		{
			this.labCancel.text = param.cancelButtonTitle;
		}
		else if( btnTextR == "" )
		{
			this.labCancel.text = "取 消";
		}
		else
		{
			this.labCancel.text = btnTextR;
		}

		CheckIosHandle();
	}
	
	private void OnEnable()
	{
		ResetUI();	
		if(RoleCamera.instance != null)
		{
			// Records whether the camera actually moved back; the close paths call front only when
			// this is true.
			isCameraBack = RoleCamera.instance.back(2);
		}
	}
	
	void Awake () 
	{
		instance = this;
		
	}
	
	public void SetMessage(string msg, string strMidBtnText = "" )
	{
		this.labMsg.text = msg;
		if("" != strMidBtnText)
			this.labMiddleBtn.text = strMidBtnText;
	}
	
	/// <summary>
	/// Each of the four layouts sets the single-button row, the double-button row and the close
	/// button; any other type leaves them unchanged.
	/// </summary>
	public void SetModel(NoticePanelType type, int reqCode)
	{
		requestCode = reqCode;
		if(type == NoticePanelType.SingleButon)
		{
			this.rlButton1.SetActive(true);
			this.rlBUtton2.SetActive(false);
			this.rlButtonClose.SetActive(false);
		}
		else if(type == NoticePanelType.DoubleButton)
		{
			this.rlButton1.SetActive(false);
			this.rlBUtton2.SetActive(true);
			this.rlButtonClose.SetActive(false);
		}
		else if(type == NoticePanelType.SingleButton_Close)
		{
			this.rlButton1.SetActive(true);
			this.rlBUtton2.SetActive(false);
			this.rlButtonClose.SetActive(true);
		}
		else if(type == NoticePanelType.DoubleButton_Close)
		{
			this.rlButton1.SetActive(false);
			this.rlBUtton2.SetActive(true);
			this.rlButtonClose.SetActive(true);
		}
	}
	
	public void setOnNoticeEvent(OnNoticeEvent inf)
	{
		this.mInf = inf;
	}

	
	
	/// <summary>
	/// Resets the purchase flags and hides the panel. It then notifies the listener with
	/// requestCode and restores the camera.
	/// </summary>
	public void OnClose()
	{
		Is_BuyCoinAndDiamond = false;
		m_BuyItemId = -1;
		UIMusicManager.instance.PlayButton();
		UIManager.instance.HidePanel(Name);
		if(mInf != null)
		{
			Debug.LogError("mInf");
			mInf.OnClosePanel(requestCode);
		}
		if(isCameraBack && RoleCamera.instance != null)
		{
			Debug.LogError("front");
			RoleCamera.instance.front(4);
		}
	}
	
	public void OnCancel()
	{
		// With a cancel callback it does the same teardown as OnClose and then invokes the
		// callback; without one it is plain OnClose.
		if(this.cancelCallBack != null)
		{
            Is_BuyCoinAndDiamond = false;
            m_BuyItemId = -1;
			UIMusicManager.instance.PlayButton();
			UIManager.instance.HidePanel(Name);
			if(mInf != null)
				mInf.OnClosePanel(requestCode);
			if(isCameraBack && RoleCamera.instance != null)
				RoleCamera.instance.front(4);
			this.cancelCallBack();
		}
		else
			this.OnClose();
	}
	
	public void OnConfirm()
	{
        // When the SDK's IsCU check is true, confirm acts like cancel and then opens the shop 1000
        // above the top panel. Otherwise it hides the panel, restores the camera, and calls the
        // listener and the callback with true.
        if (AldeniaManager.instance.aldeniaSDK.IsCU())
        {
            if (this.cancelCallBack != null)
            {
                Is_BuyCoinAndDiamond = false;
                m_BuyItemId = -1;
                UIMusicManager.instance.PlayButton();
                UIManager.instance.HidePanel(Name);
                this.cancelCallBack();
            }
            else
                this.OnClose();
            ShopUI.Show(null, UIManager.instance.GetTopPanelZ() + 1000, null);
        }
        else
        {

		UIMusicManager.instance.PlayButton();
		UIManager.instance.HidePanel(Name, false);
		if(isCameraBack && RoleCamera.instance != null)
		{
			RoleCamera.instance.front(4);
		}
		if(mInf != null)
		{ 
			Debug.LogError("Notice UI : _____mInf");
			this.mInf.OnConfirm(requestCode);

		}
		if(callback!=null)
		{
			Debug.LogError("Notice UI : _____callback");
			this.callback(true);
		}
        }
	}
	/// <summary>
	/// 处理由多办法－产生_弹板时_那个背景被缓存的问题
	/// </summary>
	public void ResetUI()
	{
		// Leaves mInf and the button layout as they are; only the callbacks, param and the two
		// labels are reset.
		this.param = null;
		this.callback = null;
		this.cancelCallBack = null;
		this.labConfirm.text = "购 买";
		this.labCancel.text = "取 消";
	}

	//苹果安卓都用到的
	//处理苹果和安卓的“取消”“免费领取钻石”、“免费领取卡币”按钮问题
	private void CheckIosHandle()
	{
		// In coin or diamond mode, iOS always swaps cancel for the iOS video button. Android or
		// the editor swaps it for the Android button only while the ad switch is on. Any other
		// platform in that mode keeps the buttons' previous state.
		if(Is_BuyCoinAndDiamond)
		{
			if(DataController.IsIos)
			{
				this.objCancelBtn.SetActive(false);
				this.objIosVideoBtn.SetActive(true);
				this.objAndroidVideoBtn.SetActive(false);
			}
			else if(Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				//广告平台开关
				if(GMGSDKAssist.isADVideoOpen())
				{
					this.objCancelBtn.SetActive(false);
					this.objIosVideoBtn.SetActive(false);
					this.objAndroidVideoBtn.SetActive(true);
				}
				else
				{
					this.objCancelBtn.SetActive(true);
					this.objIosVideoBtn.SetActive(false);
					this.objAndroidVideoBtn.SetActive(false);
				}
			}
		}
		else
		{
			this.objCancelBtn.SetActive(true);
			this.objIosVideoBtn.SetActive(false);
			this.objAndroidVideoBtn.SetActive(false);
		}
	}
	//IOS用到的方法
	public void OnClickPlayVideoBtn()
	{
		// m_BuyItemId 1 and 2 pass different reward arguments to the video; -1 or any other id
		// shows the alert tip instead.
		if(m_BuyItemId != -1)
		{
			if(m_BuyItemId == 1)
			{
				IosFreeVideoManager.PlayVideo(-8,1,10,null);
			}
            else if (m_BuyItemId == 2)
            {
				IosFreeVideoManager.PlayVideo(-8,2,500,null);
			}
			else
			{
				UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
			}
		}
		else
		{
			UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
		}
	}
	//Android用到的方法
	public void OnClickPlayAndroidVideoBtn()
	{
		if(m_BuyItemId != -1)
		{
			if(m_BuyItemId == 1)
			{
				GMGSDKAssist.AndroidPlayVideo(-8,1,10,null);
			}
			else if(m_BuyItemId == 2)
			{
				GMGSDKAssist.AndroidPlayVideo(-8,2,500,null);
			}
			else
			{
				UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
			}
		}
		else
		{
			UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
		}
	}
}
