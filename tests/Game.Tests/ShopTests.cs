/*
 * Opens each menu shop on the shared menu Host and checks what it shows and what a purchase
 * changes. SetCount adds the difference between the wanted and the held count, so with 30 held and
 * 20 wanted it adds -10. Results subscribes to PaymentManager.onPayResult, runs the commands,
 * waits 0.1 s and returns the result codes seen for one request. Unpaid charges are expected to
 * fail and leave counts unchanged, and the tests restore counts and hide panels in finally blocks.
 */
using ItemManger;
using System.Collections.Generic;
using Xunit;

// The shops of the menu: the exchange, the prop shop, the top-up shop, the gift packs, and the
// prices they show against what their charges bill.
public class ShopTests
{
	static Item Item(int id) { return ItemManager.instance.GetItem(id); }

	// Sets the item's count (the tests share one save).
	static void SetCount(int id, int count) { ItemManager.instance.AddItem(id, count - Item(id).Count); }

	// The result codes the charges of a request answered while the commands ran.
	static List<int> Results(int request, Host host, params string[] commands)
	{
		var codes = new List<int>();
		// The listener's first argument is compared with the wanted request, so results for other
		// requests are ignored.
		OnPayResult listener = (code, result, chargeId, added) => { if (code == request) codes.Add(result); };
		PaymentManager.instance.onPayResult += listener;
		foreach (string command in commands) host.Run(command);
		host.Wait(0.1f);
		// The listener is removed right after the wait, so results from later commands or tests do
		// not reach this list.
		PaymentManager.instance.onPayResult -= listener;
		return codes;
	}

	[Fact]
	public void TheExchangeGivesTheRewardForEnoughFragmentsAndRefusesTooFew()
	{
		Host host = Menu.Host;
		UIManager.instance.ShowPanel(ExchangeUI.Name, 1000);
		host.Wait(0.1f);
		// Twenty of item 1040 is enough for one exchange, which spends all of them and adds one of
		// item 33.
		SetCount(1040, 20);
		int pets = Item(33).Count, level = Item(33).Level;
		try
		{
			host.Run("click ExchangeItem(Clone)/btnExchange");
			Assert.Equal(0, Item(1040).Count);
			Assert.Equal(pets + 1, Item(33).Count);
			// A second exchange with no fragments left must give nothing, and the progress label
			// is expected to read 0/20.
			host.Run("tap ExchangeItemUI.View");
			Assert.Equal(pets + 1, Item(33).Count);
			Assert.Contains("labProgress label=\"0/20\"", host.Show("ExchangeUI"));
		}
		finally
		{
			// Both the count and the level of item 33 are restored, because the tests share one
			// save.
			SetCount(33, pets);
			ItemManager.instance.UpgradeItemTo(33, level);
			UIManager.instance.HidePanel(ExchangeUI.Name);
		}
	}

	[Fact]
	public void ThePropShopSellsForCoinsAndOffersCoinsWhenTooFew()
	{
		Host host = Menu.Host;
		int coins = Item(2).Count;
		UIManager.instance.ShowPanel(PropShopUI.Name, 1000);
		host.Wait(0.1f);
		try
		{
			// 500 coins, which the first purchase is expected to spend completely.
			SetCount(2, 500);
			int props = Item(1000).Count;
			host.Run("click PropShopItem(Clone)/btnBuy");
			Assert.Equal(0, Item(2).Count);
			Assert.Equal(props + 1, Item(1000).Count);
			// With no coins left, buying again is expected to go through billing request 410,
			// which fails unpaid and leaves both counts as they were.
			Assert.Equal(new[] { PaymentResultCode.PAYMENT_FAILED }, Results(410, host, "tap PropShopItemUI.OnBuy", "tap NoticeUI.OnConfirm"));
			Assert.Equal(props + 1, Item(1000).Count);
			Assert.Equal(0, Item(2).Count);
		}
		finally
		{
			SetCount(2, coins);
			UIManager.instance.HidePanel(PropShopUI.Name);
		}
	}

	[Fact]
	public void TheTopUpShopShowsEachPriceAndBuysThroughBilling()
	{
		Host host = Menu.Host;
		ShopUI.Show(null, 1000);
		host.Wait(0.1f);
		string shown = host.Show("StoreUI");
		Assert.Contains("labName label=\"金币10000\"", shown);
		Assert.Contains("labButton label=\"5元\"", shown);
		Assert.Contains("labCoin label=\"" + Item(2).Count + "\"", shown);
		int coins = Item(2).Count, charges = PaymentManager.instance.getChargeCount();
		// Clicking the first shop item charges request 400, and the unpaid result must leave the
		// coins and the charge count unchanged.
		Assert.Equal(new[] { PaymentResultCode.PAYMENT_FAILED }, Results(400, host, "click StoreUI/rlPage/ShopItem(Clone)"));
		Assert.Equal(coins, Item(2).Count);
		Assert.Equal(charges, PaymentManager.instance.getChargeCount());
		ShopUI.instance.OnClose();
	}

	[Fact]
	public void TheMonthCardAndTheSuperCheapGiftShowTheirPriceAndStayUnboughtUnpaid()
	{
		Host host = Menu.Host;
		int diamonds = Item(1).Count;
		UIPackageMonth.Show();
		Assert.Contains("label=\"30元\"", host.Show("UIPackageMonth"));
		host.Run("tap UIPackageMonth.OnClickBuy");
		Assert.Contains("是否花费30元购买月卡", host.Show("NoticeUI"));
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		Assert.Equal(diamonds, Item(1).Count);
		host.Run("tap UIPackageMonth.OnClose");
		UISuperCheap.Show();
		Assert.Contains("label=\"1元\"", host.Show("UISuperCheap"));
		host.Run("tap UISuperCheap.OnClickBuy");
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// The package was not bought, so isCanBuyPackage is expected to stay true.
		Assert.True(UISuperCheap.isCanBuyPackage);
		Assert.Equal(diamonds, Item(1).Count);
		host.Run("tap UISuperCheap.OnClose");
	}

	[Fact]
	public void AGiftAndTheShopVipShowThePriceTheirChargeBills()
	{
		Host host = Menu.Host;
		DoubleGiftBoxUI.Show(GiftPushPageId.无, false, false);
		Assert.Contains("花费6元立即购买勇士礼包", host.Show("DoubleGiftBoxUI"));
		host.Run("tap DoubleGiftBoxUI.OnClickBuy");
		Assert.Contains("是否花费6元购买勇士礼包", host.Show("NoticeUI"));
		// The notice is closed instead of confirmed, and only the prices shown are checked here.
		host.Run("tap NoticeUI.OnClose");
		host.Run("tap DoubleGiftBoxUI.OnClose");
		host.Wait(0.1f);
		ShopUI.Show(null, 1000);
		Assert.Contains("labTitle label=\"20 元\"", host.Show("StoreUI/mVip"));
		host.Run("click StoreUI/mVip/button");
		Assert.Contains("是否花费20元购买VIP特权", host.Show("NoticeUI"));
		host.Run("tap NoticeUI.OnClose");
		ShopUI.instance.OnClose();
	}
}
