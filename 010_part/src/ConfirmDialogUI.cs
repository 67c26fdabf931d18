/*
 * Shows one modal confirm dialog and reports the user's choice to a stored callback: true on
 * confirm, false on close. Show raises the dialog above the top panel, then sets the message and
 * the button layout. It reaches the dialog through the static instance set in Awake, so the panel
 * must have woken before Show runs. Hide closes the dialog only while it is active.
 */
using UnityEngine;

public class ConfirmDialogUI : MonoBehaviour
{
	private const string Name = "ConfirmDialogUI";

	private CallBack_Void_B callback;

	private static ConfirmDialogUI instance;

	private DialogType mType;

	public UILabel labMessage;

	public GameObject rlButton2Area;

	public GameObject rlButton1Area;

	private void Awake()
	{
		instance = this;
	}

	public static void Show(CallBack_Void_B callback, DialogType type, string message, int depth = -1)
	{
		if (depth < 0)
		{
			// The default depth is the top panel's absolute z plus 500, so a z of -300 gives 800.
			depth = (int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z) + 500;
		}
		UIManager.instance.ShowPanel("ConfirmDialogUI", depth);
		instance.RefreshPage(callback, type, message);
	}

	public static void Hide()
	{
		if (instance != null && instance.gameObject.activeSelf)
		{
			instance.OnClose();
		}
	}

	private void RefreshPage(CallBack_Void_B callback, DialogType type, string message)
	{
		mType = type;
		this.callback = callback;
		labMessage.text = message;
		switch (mType)
		{
		// Any type other than Double_Button shows the single-button area.
		default:
			rlButton1Area.SetActive(true);
			rlButton2Area.SetActive(false);
			break;
		case DialogType.Double_Button:
			rlButton1Area.SetActive(false);
			rlButton2Area.SetActive(true);
			break;
		}
	}

	public void OnConfirm()
	{
		UIManager.instance.HidePanel("ConfirmDialogUI", false);
		if (callback != null)
		{
			callback(param1: true);
		}
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel("ConfirmDialogUI", false);
		if (callback != null)
		{
			// The callback is cleared before it is invoked, so a close triggered from inside it
			// does not invoke it again.
			CallBack_Void_B closeCallback = callback;
			callback = null;
			closeCallback(param1: false);
		}
	}
}
