/*
 * Offers a one-time video gift panel that grants 30 of item 1 after a rewarded video. A stored
 * flag stops the panel from opening again once the gift is taken.
 */
using UnityEngine;

public class IosVideoGiftUI : MonoBehaviour
{
	private static IosVideoType m_FromPos;
	public static void Show (IosVideoType _pos=IosVideoType.视频礼包)
	{
		if (GetIsTodayBuy())
			return;
		UIManager.instance.ShowPanel ("IosVideoGiftUI",UIManager.instance.GetTopPanelZ () + 1000);
		// This is set after ShowPanel and later passed as the ad position.
		m_FromPos=_pos;
	}
	
	public void OnClose ()
	{
		UIManager.instance.HidePanel ("IosVideoGiftUI", true);
	}
	
	public void OnClickPlayVideoBtn ()
	{
		AldeniaManager.instance.logSender.SendPageLog(false, "iOS视频礼包界面", "iOS视频按钮", "");
		if (Application.isEditor)
		{
			// In the editor the reward is granted directly, skipping the video.
			SaveTodayIsBuy(true);
			OnClose();
			ItemManager.instance.AddItem(1,30);
			return;
		}
		// The flag is saved and the panel closed only when the video succeeds, so a failed ad
		// leaves the offer open.
		IosFreeVideoManager.PlayVideo((int)m_FromPos,1,30, delegate {
			SaveTodayIsBuy(true);
			OnClose();
		});
	}
	
	public static void SaveTodayIsBuy(bool _isBuy)
	{
		PlayerUtils.Save ("IOSVIDEOGIFT_ISBUY", _isBuy?1:0);
	}
	
	private static bool GetIsTodayBuy()
	{
		// This stored flag is 1 or 0, and no date is checked here.
		return PlayerUtils.GetInt ("IOSVIDEOGIFT_ISBUY", 0) == 1 ? true : false;
	}
}
