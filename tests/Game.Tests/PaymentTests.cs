/*
 * Exercises the billing path on the shared menu Host. BuyPhysic starts the stamina purchase,
 * confirms its price and collects the result codes of request 480. The tests compare diamonds and
 * the charge count before and after. PaymentSdk.Paid decides whether a charge succeeds, and it is
 * reset in finally so that other tests see unpaid charges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class PaymentTests
{
	// Buys 70 diamonds the way the stamina note does, the player confirming the price.
	static List<int> BuyPhysic(Host host, Action granted)
	{
		var codes = new List<int>();
		// Only results for request 480 are kept, so answers to other requests during the wait stay
		// out of the list.
		OnPayResult listener = (request, result, chargeId, added) => { if (request == 480) codes.Add(result); };
		PaymentManager.instance.onPayResult += listener;
		try
		{
			ModelLevel_ReadDatas.self.Data_interface.getInterface().BuyPhysic(() => granted(), default(PayPos));
			host.Run("tap NoticeUI.OnConfirm");
			host.Wait(0.1f);
		}
		finally { PaymentManager.instance.onPayResult -= listener; }
		return codes;
	}

	[Fact]
	public void APurchaseEndsUnpaidAndGrantsNothing()
	{
		Host host = Menu.Host;
		int diamonds = ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
		int charges = PaymentManager.instance.getChargeCount();
		bool granted = false;
		Assert.Equal(new[] { PaymentResultCode.PAYMENT_FAILED }, BuyPhysic(host, () => granted = true));
		Assert.False(granted);
		Assert.Equal(diamonds, ItemManager.instance.GetItem(ItemID.DIAMOND).Count);
		Assert.Equal(charges, PaymentManager.instance.getChargeCount());
	}

	[Fact]
	public void APaidPurchaseGrantsItsChargeAndCountsIt()
	{
		Host host = Menu.Host;
		int diamonds = ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
		int charges = PaymentManager.instance.getChargeCount();
		bool granted = false;
		PaymentSdk.Paid = true;
		try { Assert.Equal(new[] { PaymentResultCode.PAYMENT_SUCCESS }, BuyPhysic(host, () => granted = true)); }
		finally { PaymentSdk.Paid = false; }
		Assert.True(granted);
		// A paid charge is expected to add exactly 70 diamonds and count one more charge.
		Assert.Equal(diamonds + 70, ItemManager.instance.GetItem(ItemID.DIAMOND).Count);
		Assert.Equal(charges + 1, PaymentManager.instance.getChargeCount());
	}

	[Fact]
	public void AFailedVipPurchaseKeepsTheVipLevel()
	{
		Host host = Menu.Host;
		int level = VipManager.instance.getVipLevel();
		UIManager.instance.ShowPanel(SevenDayLoginPanel.Name, 100);
		host.Run("tap SevenDayLoginPanel.OnClickBuyVIP");
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// The VIP charge is unpaid, so the VIP level read before must be unchanged.
		Assert.Equal(level, VipManager.instance.getVipLevel());
	}
}
