/*
 * Runs the singleton panel that shows the seven-day login rewards and claims today's reward.
 * OnEnable caches the manager, checks whether VIP multiplies rewards, fills the VIP price labels
 * and calls UpdateRewards. UpdateRewards redraws each slot's icon, name, count and cover or effect
 * state from the manager's day count and claimed flag. OnClickGetReward grants the reward for the
 * current day, sets the claimed flag and redraws. OnClickBuyVIP redraws with multiplied counts
 * after a successful VIP purchase.
 */
using UnityEngine;

public class SevenDayLoginPanel : MonoBehaviour 
{
    public static string Name = "SevenDayLoginPanel";
    private static SevenDayLoginPanel _instance;
    public static SevenDayLoginPanel instance 
    {
        get {return SevenDayLoginPanel._instance; }
    }

	public UIAtlas AtlasDownload;
	public UIAtlas AtlasArmorHero;
    public UIAutoFitSprite[] vecLogo;
    public GameObject[] vecCover;
    public GameObject[] vecEffect;
    public GameObject _7DayWeapon;
    public UILabel[] vecCount;
    public GameObject BtnBuyVIP;
	public GameObject BtnGetReward;
    public UILabel LabGetReward;
    public GameObject HandGuide;
    public UILabel LabVIPPrice;
    public UILabel bt315Price;

    private SevenDayLoginManager mngr;

    public GameObject objVipPanel;

    public static void Show()
    {
    }

    void Awake()
    {
        SevenDayLoginPanel._instance = this;
    }

    void OnEnable()
    {
        mngr = SevenDayLoginManager.instance;

        // VIP level 1 or higher turns on the MultyRation multiplier for both the shown and the
        // granted counts.
        isVipDouble = ItemManager.instance.GetItem((ItemID)ItemID.VIP).Level >= 1;

        UpdateRewards();

        // Shows the price of the next VIP level above the current one.
        int price = VipManager.instance.getVIPShowMessage(VipManager.instance.getVipLevel() + 1).price;
        LabVIPPrice.text = "花费" + price + "元立即获得";
        bt315Price.text = price + "元购买";
        this.BtnBuyVIP.gameObject.SetActive(!this.isVipDouble && !PetManager.SharedPetManager().mInf.isYunYingShang());
    }

    private void UpdateRewards()
    {
        int nLoginTimes = mngr.nAlreadyLoginDayNum;
        // Maps the count onto a slot from 1 to 7. For example, 7 maps to 7, 9 maps to 2 and 14
        // maps to 7.
        int nLoginDays = (nLoginTimes % 7 == 0) ? 7 : nLoginTimes % 7;
				
        bool isLoginRewardGotten = mngr.bIsLoginRewardGotten;
        SevenDayRewardVO rvo = mngr.GetSevenDayRewardVO(nLoginTimes);

		BtnBuyVIP.SetActive(!isVipDouble && !PetManager.SharedPetManager().mInf.isYunYingShang());
        LabGetReward.text = isLoginRewardGotten ? "已领取" : "领取奖励";
        HandGuide.SetActive (isLoginRewardGotten ? false : true);
        for (int i = 0; i < vecLogo.Length; ++i)
        {
            // Logins 1 to 7 use the rewards keyed 1 to 7; any later count uses keys 8 to 14. Each
            // slot therefore needs a config entry under its key.
            rvo = mngr.GetSevenDayRewardVO(nLoginTimes <= 7 ? i + 1 : i + 8);
            // Items 1115, 1051 and 1052 take their sprite from the download atlas; all other items
            // use the ArmorHero atlas.
            vecLogo[i].SetNameAndAtlas(rvo.SpriteName, (1115 == rvo.ItemId || 1051 == rvo.ItemId || 1052 == rvo.ItemId) ? AtlasDownload : AtlasArmorHero);
			
			// Items 1051 and 1052 show a fixed label instead of the item name.
			if(1051 == rvo.ItemId || 1052 == rvo.ItemId) {
				vecCount[i].text = "精灵碎片";
			}
			else {
				vecCount[i].text = rvo.ItemName;
			}
			
            // The count label is hidden when nCount is 1 or less, although its text is still
            // built.
            vecCount[i].gameObject.SetActive(rvo.nCount > 1);
            if (this.isVipDouble)
            {
                // With VIP, nCount 2 and MultyRation 3 show x6. A ratio of 1 or less shows the
                // plain count.
                if (rvo.MultyRation > 1)
                    vecCount[i].text += "x" + (rvo.nCount * rvo.MultyRation);
                else
                    vecCount[i].text += "x" + rvo.nCount;
            }
            else
            {
                vecCount[i].text += "x" + rvo.nCount;
            }

            // Slots before today show the cover and no effect.
            if (i + 1 < nLoginDays)
            {
                // 前面已领的
                vecCover[i].SetActive(true);
                vecEffect[i].SetActive(false);
            }
            else if (i + 1 == nLoginDays)
            {
                // 到今天的
                if (7 == nLoginTimes && 6 == i)
                { // 如果是第7天 则显示最终大奖
                    vecCover[i].SetActive(isLoginRewardGotten);
                    vecEffect[i].SetActive(false);
                    _7DayWeapon.SetActive(true);
                    vecLogo[i].sprite.gameObject.SetActive(false);
                }
                else
                {
                    _7DayWeapon.SetActive(false);
                    vecCover[i].SetActive(isLoginRewardGotten);
                    // The effect shows only while today's reward is unclaimed.
                    vecEffect[i].SetActive(!isLoginRewardGotten);
                    vecLogo[i].sprite.gameObject.SetActive(true);
                }
            }
            else
            {
                // 后面还没有到的
                if (nLoginTimes <= 7 && 6 == i)
                {
                    vecCover[i].SetActive(false);
                    vecEffect[i].SetActive(false);
                    _7DayWeapon.SetActive(true);
                    vecLogo[i].sprite.gameObject.SetActive(false);
                }
                else
                {
                    vecCover[i].SetActive(false);
                    vecEffect[i].SetActive(false);
                    // _7DayWeapon is one shared object that every branch sets, so the last slot
                    // processed in the loop decides its final state.
                    _7DayWeapon.SetActive(false);
                    vecLogo[i].sprite.gameObject.SetActive(true);
                }
            }
        }
    }

    public void OnClose()
    {
        // Shows the Christmas button again when the level scene object exists.
        if (null != ModelLevel_Gamelevel.self)
            ModelLevel_Gamelevel.self.BtnChristmas.gameObject.SetActive(true);

        UIManager.instance.HidePanel(SevenDayLoginPanel.Name, false);
    }

    public void OnClickBuyVIP()
    {
		LogSender.SaveIntentPayInfo(PayReason.BUY_ITEM,(int)ItemID.VIP, VipManager.instance.getVipLevel() + 1, -1, PayPos.PAY_ACTIVE_SEVEN_DAY_LOGIN, "");
		// On success this sets isVipDouble directly and redraws; on failure the panel is left as
		// it was.
		VipManager.instance.BuyVIP(PayReason.BUY_ITEM, -1, PayPos.Other_Advent_VIP_Select, delegate(bool ret, int p1, int p2) {
            if (!ret)
                return;
            isVipDouble = true;
            UpdateRewards();
		}, "");
    }
	
	private bool isVipDouble = false;

    /// <summary>
    /// 领取登录奖励
    /// </summary>
    public void OnClickGetReward()
    {
        if (mngr.bIsLoginRewardGotten)
        {
            UIManager.instance.showAlertTip("今日奖励已领取，请明天再来");
            return;
        }

        int nLoginTimes = mngr.nAlreadyLoginDayNum;

        // 超过14天后按7天循环，天数保持在8-14之间
        if (nLoginTimes > 14)
        {
            // Keeps the key between 8 and 14. For example, 15 becomes 1 and then 8, 21 becomes 0,
            // then 7, then 14, and 20 becomes 6 and then 13.
            nLoginTimes = nLoginTimes % 7;
            if (0 == nLoginTimes)
                nLoginTimes = 7;
            nLoginTimes += 7;
        }

        SevenDayRewardVO rvo = mngr.GetSevenDayRewardVO(nLoginTimes);
        // 今日首次领奖
        if (rvo != null && !mngr.bIsLoginRewardGotten)
        {
            // 第7天开启一个新武器
            if (7 == mngr.nAlreadyLoginDayNum)
            {
                if (ItemManager.instance.GetItem(1111).Count < 1)
                {
                    ItemManager.instance.AddItem(1111, 1);
                    UIManager.instance.showAlertTip("恭喜你获得了拿瓦专属高级武器:\n焰炬熔麟煞");
                }
                else
                { 
                   UIManager.instance.showAlertTip("你已经拥有拿瓦专属高级武器:\n焰炬熔麟煞");
                }
            }
            else
            {
                Debug.LogError("isVipDouble: " + isVipDouble.ToString());
                Debug.LogError("rvo.nCount: " + rvo.nCount.ToString());
                Debug.LogError("rvo.MultyRation: " + rvo.MultyRation.ToString());
                Debug.LogError("rvo.nCount: " + rvo.nCount.ToString());
                // With VIP, nCount 2 and MultyRation 2 grant 4.
                int nCount = isVipDouble ? rvo.nCount * rvo.MultyRation : rvo.nCount;
                ItemManager.instance.AddItem(rvo.ItemId, nCount);
                UIManager.instance.showAlertTip("恭喜你获得了:" + rvo.ItemName + " x" + nCount);
            }

            // 领取完目前的登录奖励
            mngr.bIsLoginRewardGotten = true;
            UpdateRewards();
        }
        else
        {
            // Reached when no config entry exists for the computed day.
            UIManager.instance.showAlertTip("领奖失败");
        }
    }
}
