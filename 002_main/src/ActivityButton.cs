/*
 * Sets up one spawned activity button from its config. It loads the icon from the channel icon
 * folder, then binds the click either to the SDK login or to opening the config's URL.
 */
using UnityEngine;

public class ActivityButton : MonoBehaviour {
	string DefalutTexurePath = "Texture/ChannelIcon/";
	ActivityButtonConfig ABCfg;
    public UITexture imgTexture;

	string param_OpenURL;

	public void init(ActivityButtonConfig activityButtonConfig)
	{
		ABCfg = activityButtonConfig;

		imgTexture.mainTexture = (Texture2D)Resources.Load(DefalutTexurePath + ABCfg.iconName,typeof(Texture2D));

		UIButton mUIButton = gameObject.GetComponent<UIButton>();
		// Any ButtonType other than Login is treated as a URL button, which uses Params_OpenURL.
		if(ABCfg.ButtonType == "Login")
        {
			EventDelegate.Add(mUIButton.onClick, OnClickLogin);
        }
		else
		{
			param_OpenURL = ABCfg.Params_OpenURL;
			EventDelegate.Add(mUIButton.onClick, OnClickOpenURL);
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
}
