/*
 * Plays a rewarded video ad and grants an item when it finishes. In the editor the item and
 * callback are given at once. On device the SDK result decides between a reward with a tip and an
 * error tip.
 */
using UnityEngine;

public class IosFreeVideoManager : MonoBehaviour
{
	public static void PlayVideo(int _pos,int _itemId,int _itemCount,CallBack_Void _callBack)
	{
		if (Application.isEditor)
		{
			// The editor path checks only the item id, not the count or whether the item exists.
			if (_itemId>0)
				ItemManager.instance.AddItem(_itemId,_itemCount);
			if (_callBack != null)
				_callBack();
			return;
		}
		IOSSDKManager.instance.ShowAdAndVideo(_pos, delegate(bool _result, int _type, AdResultCode _code, float _time) {
			// The callback runs only on success. A failed ad with a type other than 1 shows
			// nothing.
			if (_result)
			{
				if (_itemId!=0 && _itemCount!=0)
				{
					Item item = ItemManager.instance.GetItem(_itemId);
					// An unknown item id gives no reward and no tip, but the callback still runs.
					if(item!=null)
					{
						ItemManager.instance.AddItem(_itemId,_itemCount);
						UIManager.instance.showAlertTip("恭喜获得"+_itemCount+item.name);
					}
				}
				if (_callBack!=null)
					_callBack();
			}
			else if (_type == 1) {
				// Each known failure code gets its own tip. Any other code reuses the load-failure
				// tip and is also logged as an error.
				switch (_code) {
				case AdResultCode.NotLoadVideoError: //未加载视频或视频已失效
					UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
					break;
				case AdResultCode.OverDayLimitError: //天数达到上限
					UIManager.instance.showAlertTip("今天视频已看完，明天再来!");
					break;
				case AdResultCode.FrequencyCapError: //cd中
					UIManager.instance.showAlertTip("广告CD正在运输途中，请稍候再试！");
					break;
				default:
					UIManager.instance.showAlertTip("视频未加载完毕或播放失败!");
					Debug.LogError("广告未正常播放： "+_code);
					break;
				}
			}
		});		
	}
	
	public static bool IsCanShowAd()
	{
		if(Application.isEditor)
			return true;
		return IOSSDKManager.instance.CanShowAd(1);
	}
}
