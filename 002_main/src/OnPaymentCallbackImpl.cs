/*
 * Asks the player to confirm a payment and relays the answer to the stored listener. Request code
 * 400 confirms at once; other codes open a single-button notice. The notice result, or OnConfirm
 * and OnClosePanel carrying Notice_UI_Reqest_Code, then calls the listener.
 */
using UnityEngine;
using NorteNix.LTUI;

/// <summary>
/// 支付效果回调实现
/// </summary>
public class OnPaymentCallbackImpl : OnPaymentCallBack,OnNoticeEvent {
	/// <summary>
	/// The notic_ U i_ reqest_ code.
	/// </summary>
	public  const int Notice_UI_Reqest_Code=12375;
	/// <summary>
	/// Overwritten by each ShowConfirm, so answers always go to the most recent listener.
	/// </summary>
	private OnConfirmPaymentListener onConfirmResult;

	public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null) {
        onConfirmResult = listener;

		if (requestCode == 400) {
			listener.OnConfirm();
		} else {
			NoticeUIParam param=new NoticeUIParam(NoticePanelType.SingleButton_Close,msg);
			NoticeUI.Show(OnDialogResult,param);
		}
	}
    
	public void OnConfirm(int requestCode) {
		if (requestCode == Notice_UI_Reqest_Code) {
			onConfirmResult.OnConfirm();
		}
	}

	public void OnClosePanel(int requestCode) {
		if (requestCode == Notice_UI_Reqest_Code) {
			onConfirmResult.OnCancel();
		}
	}

    public void OnDialogResult(bool result)
    {
        if (result)
        {
            onConfirmResult.OnConfirm();
        }
        else
        {
            onConfirmResult.OnCancel();
        }
    }
}
