/*
 * Static helpers around GMGSDK. InitSDK registers the Impy_GMGSSDK callback object and sends the
 * start-game log, and the other calls query or show ads. In the editor every ad reports as
 * available and a rewarded video succeeds at once, so rewards can be tested without the SDK.
 */
using UnityEngine;

public class GMGSDKAssist
{
	 
	public static void InitSDK()
	{
		GMGSDK.Init(new Impy_GMGSSDK());

		GMGSDK.SendStartGameLog();
	}

	public static bool isAdsOpen()
	{
		if (Application.isEditor)
		{
			return true;
		}
		return GMGSDK.hasAdType(PushType.PT_INTERSTITIAL);
	}

	public static bool isADVideoOpen()
	{
		if (Application.isEditor)
		{
			return true;
		}
		return GMGSDK.hasAdType(PushType.PT_VIDEO);
	}

	/// <summary>
	/// Grants _itemCount of _itemId only when the video reports success and the item exists. The
	/// result is then passed to _callBack if one is given.
	/// </summary>
	public static void AndroidPlayVideo(int _pos,int _itemId,int _itemCount,CallBack_Void_B _callBack)
	{
		if(Application.isEditor)
		{
			if(_itemId > 0)
			{
				Item _item = ItemManager.instance.GetItem(_itemId);
				if(_item != null)
				{
					ItemManager.instance.AddItem(_itemId,_itemCount);//刷新内存物品
					//增加弹框
					UIManager.instance.showAlertTip("恭喜获得" + _itemCount + _item.name);
				}
			}

			if(_callBack != null)
			{
				_callBack(true);
			}
		}
		else
		{
			GMGSDK.ShowAdAndVideo(_pos,  delegate(bool _result, PushType _type, AdPlayResultCode _code, int _time)
			                       {
				Debug.LogError("ADPOs=="+_pos);
				if(_result)
				{
					// The editor path requires _itemId above zero, while this path requires a
					// nonzero id and count.
					if(_itemId!=0 && _itemCount!=0)
					{
						Item _item = ItemManager.instance.GetItem(_itemId);
						if(_item != null)
						{
							ItemManager.instance.AddItem(_itemId,_itemCount);//刷新内存物品
							//增加弹框
							UIManager.instance.showAlertTip("恭喜获得" + _itemCount + _item.name);
						}
					}
				}
				else
				{
					// Failures of other ad types show no tip.
					if(_type==PushType.PT_VIDEO)
					{
						switch(_code)
						{
						case AdPlayResultCode.RC_AD_NEED_COOLDOWN:
							UIManager.instance.showAlertTip("广告CD正在运输途中，请稍候再试！");
							break;
						case AdPlayResultCode.RC_VIDEO_PLAY_MUCH:
							UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
							break;
						case AdPlayResultCode.RC_VIDEO_PLAY_FAILURE:
							UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
							break;
						default:
							UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
							break;
						}
					}
				}
				if(_callBack != null)
				{
					_callBack(_result);
				}
			});
		}
	}



}//end
