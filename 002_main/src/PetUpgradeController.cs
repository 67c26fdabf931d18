using UnityEngine;

/// <summary>
/// Pays for a pet: unlocking it, raising it to toLevel at once (quick, the one-key evolution),
/// evolving it, or one level up. Fragments go first, then coin or diamond; a money price starts a
/// payment, and one short of coin or diamond buys priceInLess of it; after a successful payment
/// the pay is dealt with again, forced.
/// </summary>
public class PetUpgradeController
{
	private static PayConfigItem t_config;
	private static ItemID t_petId;
	private static bool t_unlock;
	private static bool t_quick;
	private static bool t_evolve;
	private static int t_toLevel;

	public static void dealPay(PayConfigItem config, ItemID petId, bool unlock, bool quick, bool evolve, int toLevel, bool force = false)
	{
		t_config = config;
		t_petId = petId;
		t_unlock = unlock;
		t_quick = quick;
		t_evolve = evolve;
		t_toLevel = toLevel;

		if (config.buyInFragmentId > 0 && ItemManager.instance.UseItem(config.buyInFragmentId, config.priceInFragment))
		{
			apply();
			return;
		}

		ItemID buyKey = ItemID.NONE;
		int buyValue = 0;
		if (config.priceInCoin > 0)
		{
			buyKey = ItemID.COIN;
			buyValue = config.priceInCoin;
		}
		else if (config.priceInDiamond > 0)
		{
			buyKey = ItemID.DIAMOND;
			buyValue = config.priceInDiamond;
		}

		if (buyKey != ItemID.NONE && ItemManager.instance.UseItem(buyKey, buyValue))
		{
			apply();
			return;
		}

		if (config.priceInMoney > 0)
		{
			if (force)
			{
				apply();
			}
			else if (unlock)
			{
				PaymentManager.instance.StartUpgrade(-1, 1, (int)petId, OnPayResult);
			}
			else
			{
				PaymentManager.instance.StartOneUpgrade(-1, (int)petId, OnPayResult);
			}
		}
		else if (buyKey != ItemID.NONE)
		{
			UIManager.instance.showAlertTip(buyKey == ItemID.COIN ? "金币不足" : "钻石不足");
			PaymentManager.instance.StartBuyItem(-1, buyKey, config.priceInLess, OnPayResult);
		}
		else if (config.buyInFragmentId <= 0)
		{
			apply();
		}
	}

	private static void apply()
	{
		PetManager pm = PetManager.SharedPetManager();
		if (t_unlock)
			ItemManager.instance.AddItem(t_petId, 1);
		else if (t_quick)
			pm.QuickUpgradePet(t_petId, t_toLevel);
		else if (t_evolve)
			pm.EvolvePet(t_petId);
		else
			pm.UpgradePet(t_petId, 1);
	}

	private static void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
		{
			dealPay(t_config, t_petId, t_unlock, t_quick, t_evolve, t_toLevel, true);
		}
	}
}
