/*
 * Code-entry panel that clears its label each time it is enabled. On confirm, it sends a non-empty
 * code to getCDKeyData and closes, or shows an alert asking for a code.
 */
using UnityEngine;

public class InputCodeUI : MonoBehaviour {

	public const string Name = "InputCodeView";
	public UILabel inputText;
	
	private void OnEnable()
	{
		inputText.text = "";
	}
	public void OnSure()
	{
		Debug.Log(inputText.text);
		if((inputText.text!=null)&&(inputText.text.Length>0))
		{
			string exchangeCode = inputText.text;
			AldeniaManager.instance.aldeniaSDK.getCDKeyData(exchangeCode);

			OnClose();
		}
		else
		{
			UIManager.instance.showAlertTip("请输入兑换码！");
		}
	}
	public void OnClose() {
		UIManager.instance.HidePanel(Name, false);
	}
}
