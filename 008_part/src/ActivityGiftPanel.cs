/*
 * Runs the singleton gift-pack panel. Show opens it, plays the gift-panel voice and restarts its
 * scale tween. Closing hides the panel and asks the main activity panel to show its reward. A
 * successful purchase marks the pet gift as bought and sets bHasBoughtDropSycee before doing the
 * same.
 */
using UnityEngine;

public class ActivityGiftPanel : MonoBehaviour
{
    public const string Name = "ActivityGiftPanel";
    private static ActivityGiftPanel _instance;
    public static ActivityGiftPanel instance
    {
        get { return ActivityGiftPanel._instance; }
    }
    void Awake()
    {
        ActivityGiftPanel._instance = this;
    }
	
	void OnEnable()
	{
	}
    public TweenScale tweenScale;
    public static void Show()
    {
        UIManager.instance.ShowPanel(ActivityGiftPanel.Name, 100);
        ModelLevel_ReadDatas.self.Data_interface.getInterface().PlayChiristmasActivitySound(EActivityVoiceType.eActivityVoiceType_GiftPanel, true);
        // Rewinding before PlayForward makes each Show replay the pop-in from its starting scale.
        ActivityGiftPanel.instance.tweenScale.ResetToBeginning();
        ActivityGiftPanel.instance.tweenScale.PlayForward();
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(ActivityGiftPanel.Name, false);
        ActivityChristmasMainPanel.instance.ShowYuanBaoReward();
    }
    public void OnClickBuyLiBao()
    {
		LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,-2, -1, -1, PayPos.PAY_ACTIVE_ZHISHUJIE, "");
        // Only a successful payment changes any state; on failure the panel stays open.
        PaymentManager.instance.StartPayByTag(461, "petgift", 1, delegate(bool ret, int param1, int param2) {
            if (ret)
            {
				PetManager.SharedPetManager().setPetGiftHasBought();
				UIManager.instance.HidePanel(ActivityGiftPanel.Name, false);
				ActivityChristmasMainPanel.instance.bHasBoughtDropSycee = true;
				UIManager.instance.showAlertTip("恭喜你得到了新春大礼包");
				ActivityChristmasMainPanel.instance.ShowYuanBaoReward();
            }
        });
    }
}
