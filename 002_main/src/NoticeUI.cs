/*
 * Shows a shared modal notice panel with one or two buttons and an optional close button, and
 * routes the player's choice back to the caller. Show raises the panel above the current top panel
 * and calls RefreshPage. RefreshPage stores the callbacks, lays out the buttons, fills the message
 * and labels, and picks which of the cancel or video buttons is visible. Confirm, cancel and close
 * hide the panel, restore the role camera if OnEnable moved it, and notify the OnNoticeEvent
 * listener and the callbacks. The static purchase fields are read when the page refreshes and when
 * a video button is clicked, and are cleared on close or cancel.
 */
using UnityEngine;

public class NoticeUI : MonoBehaviour
{
    /// <summary>
    /// Read by CheckIosHandle during RefreshPage, so callers set it before Show; OnClose and the
    /// cancel path reset it to false.
    /// </summary>
    public static bool Is_BuyCoinAndDiamond = false;   //是否是购买钻石和金币
    /// <summary>
    /// Picks the argument set in the two video click handlers: 1 and 2 each start a video, while
    /// any other value, including the reset value -1, shows an alert tip.
    /// </summary>
    public static int m_BuyItemId = -1;  //购买钻石和金币的ID

    public const string Name = "NoticeUI";
    /// <summary>
    /// Assigned in Awake; Show reaches the panel through it, so Show only works once the panel
    /// object has woken.
    /// </summary>
    public static NoticeUI instance;
    /// <summary>
    /// Optional listener told of close and confirm; RefreshPage clears it, so setOnNoticeEvent
    /// takes effect only when called after Show.
    /// </summary>
    private OnNoticeEvent mInf;
    /// <summary>
    /// Handed to the listener; RefreshPage sets it to -1 through SetModel, so only a later SetModel
    /// call changes what the listener receives.
    /// </summary>
    private int requestCode = -1;
    /// <summary>
    /// True only when OnEnable's RoleCamera.back(2) call returned true; the exit handlers then call
    /// front(4) to undo it.
    /// </summary>
    private bool isCameraBack = false;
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

    public GameObject objIosVideoBtn; //观看视频获取钻石
    public GameObject objCancelBtn;
    public GameObject objAndroidVideoBtn;


    //---------------------弹窗接口----------------------------------
    public static void Show(CallBack_Void_B callback, NoticeUIParam param, string btnTextL = "", string btnTextR = "", int depth = -1)
    {
        // Example: with the top panel at Z 1200 the notice opens at depth 1700, so a negative
        // depth places it above the current top panel.
        if (depth < 0)
            depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        // RefreshPage runs after ShowPanel: if ShowPanel enables the panel, OnEnable's ResetUI
        // clears callbacks and labels, so filling them first would lose them.
        instance.RefreshPage(callback, param, btnTextL, btnTextR);
    }

    private void RefreshPage(CallBack_Void_B callback, NoticeUIParam param, string btnTextL = "", string btnTextR = "")
    {
        cancelCallBack = param.cancelCallBack;
        this.callback = callback;
        this.param = param;
        // Drops any listener from an earlier popup so it does not receive this popup's events.
        mInf = null;
        Debug.LogError("RefreshPage___" + callback);

        SetModel(param.mType, -1);
        // Passing an empty middle-button text keeps whatever the middle label last showed.
        SetMessage(param.message, "");
   

        // Label order of precedence: the param's title, then btnTextL when it is not "", then the
        // default buy label; the cancel label below follows the same order with btnTextR.
        if (!string.IsNullOrEmpty(param.confirmButtonTitle))
        {
            labConfirm.text = param.confirmButtonTitle;
        }
        else if ("" == btnTextL)
        {
            labConfirm.text = "购 买";
        }
        else
        {
            labConfirm.text = btnTextL;
        }

        if (!string.IsNullOrEmpty(param.cancelButtonTitle))
        {
            labCancel.text = param.cancelButtonTitle;
        }
        else if ("" == btnTextR)
        {
            labCancel.text = "取 消";
        }
        else
        {
            labCancel.text = btnTextR;
        }

       // Uses the static purchase flag, which the caller must set before Show, to decide whether a
       // video button replaces cancel.
       CheckIosHandle();
    }

    private void OnEnable()
    {
        // Clears the previous popup's callbacks and restores the default labels each time the
        // panel is enabled.
        ResetUI();
        if (RoleCamera.instance != null)
        {
            isCameraBack = RoleCamera.instance.back(2);
        }
    }
    void Awake()
    {
        instance = this;

    }



    public void SetMessage(string msg, string strMidBtnText = "")
    {
        labMsg.text = msg;
        if ("" != strMidBtnText)
            labMiddleBtn.text = strMidBtnText;
    }

    public void SetModel(NoticePanelType type, int reqCode)
    {
        requestCode = reqCode;

        // Each of the four types shows either the one-button row or the two-button row and toggles
        // the close button; any other value leaves the three objects as they were.
        if (type == NoticePanelType.SingleButon)
        {

            rlButton1.SetActive(true);
            rlBUtton2.SetActive(false);
            rlButtonClose.SetActive(false);
        }
        else if (type == NoticePanelType.DoubleButton)
        {


            rlButton1.SetActive(false);
            rlBUtton2.SetActive(true);
            rlButtonClose.SetActive(false);
        }
        else if (type == NoticePanelType.SingleButton_Close)
        {

            rlButton1.SetActive(true);
            rlBUtton2.SetActive(false);
            rlButtonClose.SetActive(true);
        }
        else if (type == NoticePanelType.DoubleButton_Close)
        {

            rlButton1.SetActive(false);
            rlBUtton2.SetActive(true);
            rlButtonClose.SetActive(true);
        }
    }

    public void setOnNoticeEvent(OnNoticeEvent inf)
    {
        mInf = inf;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        // Clears the purchase state so the next popup shows the cancel button unless a caller sets
        // the flag again.
        Is_BuyCoinAndDiamond = false;
        m_BuyItemId = -1;
        UIMusicManager.instance.PlayButton(true);
        UIManager.instance.HidePanel(Name, true);
        if (mInf != null)
        {
            Debug.LogError("mInf");
            mInf.OnClosePanel(requestCode);
        }
        if (isCameraBack && RoleCamera.instance != null)
        {
            Debug.LogError("front");
            RoleCamera.instance.front(4);
        }
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void OnCancel()
    {
        // With a cancel callback this repeats OnClose's steps and then calls the callback last,
        // after the panel is hidden and the camera restored; without one, cancel is a plain close.
        if (cancelCallBack != null)
        {
            Is_BuyCoinAndDiamond = false;
            m_BuyItemId = -1;
            UIMusicManager.instance.PlayButton(true);
            UIManager.instance.HidePanel(Name, true);
            if (mInf != null)
                mInf.OnClosePanel(requestCode);
            if (isCameraBack && RoleCamera.instance != null)
                RoleCamera.instance.front(4);
            cancelCallBack();
        }
        else
            OnClose();
    }

    public void OnConfirm()
    {
        UIMusicManager.instance.PlayButton(true);
        // Unlike OnClose and OnCancel, confirm does not reset Is_BuyCoinAndDiamond or m_BuyItemId.
        UIManager.instance.HidePanel(Name, false);
        if (isCameraBack && RoleCamera.instance != null)
            RoleCamera.instance.front(4);
        // Order: panel hidden, camera restored, listener's OnConfirm, then the stored callback
        // with true; both run when both are set.
        if (mInf != null)
        {
            Debug.LogError("Notice UI : _____mInf");
            mInf.OnConfirm(requestCode);
        }
        if (callback != null)
        {
            Debug.LogError("Notice UI : _____callback");

            callback(true);
        }
    }

    /// <summary>
    /// 重置page
    /// </summary>
    public void ResetUI()
    {
        param = null;
        callback = null;
        cancelCallBack = null;
        labConfirm.text = "购 买";
        labCancel.text = "取 消";
    }

    private void CheckIosHandle()
    {
       
        
        // On iOS, Android and the editor exactly one of the three buttons ends up shown; on other
        // platforms while buying, none of the three is touched and they keep their previous state.
        if (Is_BuyCoinAndDiamond)  //购卖钻石和金币
        {
            //IOS视屏广告配置
            if (DataController.IsIos)
            {
                objCancelBtn.SetActive(false);
                objIosVideoBtn.SetActive(true);
                objAndroidVideoBtn.SetActive(false);

            }
            else if (Application.platform == RuntimePlatform.Android || Application.isEditor)
            {

                // The video button replaces cancel only while the SDK helper reports ad video as
                // open.
                if (GMGSDKAssist.isADVideoOpen())
                {
                    objCancelBtn.SetActive(false);
                    objIosVideoBtn.SetActive(false);
                    objAndroidVideoBtn.SetActive(true);

                }
                else
                {
                    objCancelBtn.SetActive(true);
                    objIosVideoBtn.SetActive(false);
                    objAndroidVideoBtn.SetActive(false);
                }
            }
        }
        else
        {
            objCancelBtn.SetActive(true);
            objIosVideoBtn.SetActive(false);
            objAndroidVideoBtn.SetActive(false);
        }
    }
    //IOS视屏点击
    public void OnClickPlayVideoBtn()
    {
        #region IOS视屏配置
        // Ids 1 and 2 pass different second and third arguments to PlayVideo; any other id, or
        // none, shows the "videos used up today" alert instead.
        if (m_BuyItemId != -1)
        {
            if (m_BuyItemId == 1)
            {
                IosFreeVideoManager.PlayVideo(-8, 1, 10, null);
                
            }
            else if (m_BuyItemId == 2)
            {
                IosFreeVideoManager.PlayVideo(-8, 2, 500, null);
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
        #endregion
    }
    //Android视屏点击
    public void OnClickPlayAndroidVideoBtn()
    {
        #region Android视频配置
        if (m_BuyItemId != -1)
        {
            if (m_BuyItemId == 1)
            {

                GMGSDKAssist.AndroidPlayVideo(-8, 1, 10, null);
            }
            else if (m_BuyItemId == 2)
            {

                GMGSDKAssist.AndroidPlayVideo(-8, 2, 500, null);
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
        #endregion
    }
}

/// <summary>
/// 弹窗参数
/// </summary>
public class NoticeUIParam
{
    public NoticePanelType mType;
    public string message;
    public string confirmButtonTitle;
    public string cancelButtonTitle;
    /// <summary>
    /// When set, OnCancel calls it after hiding the panel; when null, cancel behaves like close.
    /// </summary>
    public CallBack_Void cancelCallBack;

    public NoticeUIParam(NoticePanelType type, string message)
    {
        mType = type;
        this.message = message;
    }
}
