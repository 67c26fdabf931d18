/*
 * Charges for weapon upgrades, evolutions, one-key upgrades and unlocks. dealPay picks a pay
 * config from the flags and spends coin or diamond when possible, or diverts to the warrior gift
 * when that offer is active. Otherwise it applies the change if forced, starts a money payment, or
 * sends the player to buy currency. The static wId carries the weapon to the gift callback.
 * CheckStep separately maps ownership and level state to a guide step.
 */
using UnityEngine;
using NorteNix.LTUI;

public class WeaponUpgradeController
{
	/// <summary>
	/// Set only before a warrior gift payment, so OnPayCheapBuyWeaponResult knows which weapon to
	/// upgrade.
	/// </summary>
	private static WeaponID wId;

	/// <summary>
	/// 处理付费
	/// </summary>
	/// <returns>如果付费有效果。若在此处生效则返回false，若在外面则返回true，如弹窗。</returns>
	public static bool dealPay(int requestCode, bool force, bool evolution, bool oneKey, bool unlock, ref WeaponProperty weapon, CallBack_Void_B call = null)
	{
		PayConfigItem payConfig = null;
		// Flag priority is evolution, then oneKey, then unlock, and otherwise a plain level-up
		// from the current level info.
		if (evolution)
		{
			var vo = WeaponConfig.getWeaponVO(weapon.nextLevelWeaponId);
			payConfig = PayManager.getConfig(vo.callPayConfigId);
		}
		else
			if (oneKey)
			{
				payConfig = PayManager.getConfig(weapon.oneKeyUpgradeConfigId);
			}
			else if (unlock)
			{
				payConfig = PayManager.getConfig(weapon.callPayConfigId);
			}
			else
			{
				var levelInfo = WeaponConfig.getWeaponLevelInfo(weapon.weaponId, -1);
				payConfig = PayManager.getConfig(levelInfo.payConfigId);
			}
		

		ItemID itemId = ItemID.NONE;
		int price = 0;
		// Coin wins when both coin and diamond prices are positive. itemId stays NONE for
		// money-only configs, which skips the spend block.
		if (payConfig.priceInCoin>0)
		{
			itemId = ItemID.GOLD;
			price = payConfig.priceInCoin;
		}
		else if (payConfig.priceInDiamond>0)
		{
			itemId = ItemID.DIAMOND;
			price = payConfig.priceInDiamond;
		}

		if (itemId != ItemID.NONE)
		{
			bool needBuy =false;
			if (null != WeaponPropertyPanel.instance)
			{
				needBuy = WeaponPropertyPanel.instance.m_CheapBuy != null && WeaponPropertyPanel.instance.m_CheapBuy == WeaponPropertyPanel.instance.CheapBuy_BuyWeapon;
			}
			// The gift replaces the spend only when the saved NeedShowCheapBtn is 1 and the open
			// panel's cheap-buy mode is the buy-weapon one. With no panel, needBuy stays false.
			if (PlayerUtils.GetInt("NeedShowCheapBtn") == 1 && needBuy)
			{
				wId = (WeaponID)weapon.weaponId;

				LogSender.SaveIntentPayInfo(PayReason.PayReason_WeaponPromotion,
					weapon.weaponId, 1, 2,PayPos.PayPos_EquipShop_WarriorGift_OnBut_BuyWeapon, "");
				
				PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapBuyWeaponResult);
				return true;
			}
			else if (ItemManager.instance.UseItem(itemId, price))
			{
				if (oneKey)
				{
					var currentWeaponId = weapon.weaponId;
					// weapon is a ref parameter, so the caller receives the next-level weapon, and
					// the quick upgrade uses the id captured before the swap.
					weapon = WeaponConfig.getWeaponVO(weapon.nextLevelWeaponId);
					WeaponConfig.QuickUpgradeWeapon((WeaponID)currentWeaponId);
					if (itemId == ItemID.GOLD)
						SDKManager.instance.sdkInstance.buy("一键升级武器", 1, "1", price);
					else
						SDKManager.instance.sdkInstance.buy("一键升级武器", 1, "2", price);
				}
				else
				{
					if (evolution)
					{
						weapon = WeaponConfig.getWeaponVO(weapon.nextLevelWeaponId);
						if (itemId == ItemID.GOLD)
							SDKManager.instance.sdkInstance.buy("进化武器", 1, "1", price);
						else
							SDKManager.instance.sdkInstance.buy("进化武器", 1, "2", price);
					}
					else
					{
						if (unlock)
						{
							if (itemId == ItemID.GOLD)
								SDKManager.instance.sdkInstance.buy("召唤武器", 1, "1", price);
							else
								SDKManager.instance.sdkInstance.buy("召唤武器", 1, "2", price);

							if (null != call)
								call.Invoke(true);
						}
						else
						{
							if (itemId == ItemID.GOLD)
								SDKManager.instance.sdkInstance.buy("升级武器", 1, "1", price);
							else
								SDKManager.instance.sdkInstance.buy("升级武器", 1, "2", price);
						}
					}
					// After an evolution, weapon already holds the next weapon, so that id is
					// upgraded. The flag is true for both unlock and evolution.
					WeaponConfig.UpgradeWeapon((WeaponID)weapon.weaponId, unlock ? true : evolution);
					if (null != WeaponPropertyPanel.instance)
					{
						if (WeaponPropertyPanel.instance.from == EnterWeaponFrom.GameLevelPanel)
						{
							WeaponPropertyPanel.instance.OnClickShowEnchantPage();
						}
					}
				}
				return true;
			}
		}

		// Reached for money prices, or when coin or diamond could not be spent. force applies the
		// change without charging and returns true. Otherwise a payment flow starts and false is
		// returned, because the outcome arrives later.
		if (payConfig.priceInMoney > 0)
		{
            if (force)
            {
                if (oneKey)
                {
                    var currentWeaponId = weapon.weaponId;
                    weapon = WeaponConfig.getWeaponVO(weapon.nextLevelWeaponId);
                    WeaponConfig.QuickUpgradeWeapon((WeaponID)currentWeaponId);
                }
                else
                {
                    if (evolution)
                    {
                        weapon = WeaponConfig.getWeaponVO(weapon.nextLevelWeaponId);
                    }
                    WeaponConfig.UpgradeWeapon((WeaponID)weapon.weaponId, unlock ? true : evolution);
                }

                if (null != call)
                    call.Invoke(true);

                return true;
            }
            else
            {
				if(oneKey)
				{
					if (PlayerUtils.GetInt("NeedShowCheapBtn") == 1 &&
						WeaponPropertyPanel.instance.m_CheapBuy != null &&
						WeaponPropertyPanel.instance.m_CheapBuy == WeaponPropertyPanel.instance.CheapBuy_OneKey)
					{
						LogSender.SaveIntentPayInfo(PayReason.PayReason_WeaponPromotion,
							weapon.nextLevelWeaponId, 1, 11,PayPos.PayPos_EquipShop_WarriorGift_OnBut_OneKeyUp, "");
						
						PaymentManager.instance.StartPayByTag(-1, "warriorgift", 1, OnPayCheapOneKeyUpResult);
					}
					else
					PaymentManager.instance.StartOneUpgrade(requestCode, 1100);
				}
				else
				{
					PaymentManager.instance.StartUpgrade(requestCode, 1, 1100);
				}
                return false;
            }
		}
		else if (payConfig.priceInCoin > 0)
		{
			// Only configs with no money price reach this shortage path, which shows a tip and
			// opens a currency purchase under the same request code.
			UIManager.instance.showAlertTip("金币不足");
			PaymentManager.instance.StartBuyItem(requestCode, ItemID.GOLD, 10000);
			return false;
		}
		else if (payConfig.priceInDiamond > 0)
		{
			UIManager.instance.showAlertTip("钻石不足");
			PaymentManager.instance.StartBuyItem(requestCode, ItemID.DIAMOND, 70);
			return false;
		}

		return false;
	}

	/// <summary>
	/// On success, marks the gift bought and clears NeedShowCheapBtn so the gift path is not taken
	/// again. It then upgrades wId with the unlock-or-evolve flag set.
	/// </summary>
	private static void OnPayCheapBuyWeaponResult(bool result, int param2, int param3)
	{
		if (result)
		{
			UIBigGiftsManager.instance.MarkBuyWarriorGift();
			PlayerUtils.Save("NeedShowCheapBtn", 0);
			WeaponConfig.UpgradeWeapon(wId, true);
		}
	}

	private static void OnPayCheapOneKeyUpResult(bool result, int param2, int param3)
	{
		if (result)
		{
			UIBigGiftsManager.instance.MarkBuyWarriorGift();
			PlayerUtils.Save("NeedShowCheapBtn", 0);
			WeaponPropertyPanel.instance.dealOneKeyUpgrade(true);
		}
	}

	/// <summary>
	/// 检查当前的武器引导步骤
	/// </summary>
	/// <returns>The step.</returns>
	public static WeaponUpgradeStep CheckStep(int weaponId)
	{
		// A weapon whose owner role lacks it gives Step_None. Otherwise, a next weapon at max
		// level gives Step_Evolu, a next weapon below max gives the display-model upgrade, no next
		// weapon at max gives Step_Max, and neither gives the no-display-model upgrade.
		WeaponUpgradeStep step = WeaponUpgradeStep.Step_None;
		bool isMaxLevel = WeaponConfig.isWeaponMaxLevel(weaponId);
		int weaponOwnerRoleId = WeaponConfig.FindWeaponOwner(weaponId);
		bool isRoleHasThisWeapon = RoleConfig.IsRoleHasWeapon(weaponOwnerRoleId);

		if (!isRoleHasThisWeapon)
		{
			step = WeaponUpgradeStep.Step_None;
		}
		else
		{
			if (WeaponConfig.HasNextWeapon(weaponId))
			{
				if (isMaxLevel)
				{
					step = WeaponUpgradeStep.Step_Evolu;
				}
				else
					step = WeaponUpgradeStep.Step_Upgrade_DisplayModel;
			}
			else
			{
				if (isMaxLevel)
				{
					step = WeaponUpgradeStep.Step_Max;
				}
				else
					step = WeaponUpgradeStep.Step_Upgrade_No_DisplayModel;
			}
		}
		return step;
	}

}
