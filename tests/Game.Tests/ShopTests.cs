using ItemManger;
using Xunit;

// The shops of the menu: the exchange, the prop shop, the top-up shop, the gift packs, and the
// prices they show against what their charges bill.
public class ShopTests
{
	static Item Item(int id) { return ItemManager.instance.GetItem(id); }

	// Sets the item's count (the tests share one save).
	static void SetCount(int id, int count) { ItemManager.instance.AddItem(id, count - Item(id).Count); }

	[Fact]
	public void TheExchangeGivesTheRewardForEnoughFragmentsAndRefusesTooFew()
	{
		Host host = Menu.Host;
		UIManager.instance.ShowPanel(ExchangeUI.Name, 1000);
		host.Wait(0.1f);
		SetCount(1040, 20);
		int pets = Item(33).Count, level = Item(33).Level;
		try
		{
			host.Run("tap ExchangeItemUI.View");
			Assert.Equal(0, Item(1040).Count);
			Assert.Equal(pets + 1, Item(33).Count);
			host.Run("tap ExchangeItemUI.View");
			Assert.Equal(pets + 1, Item(33).Count);
			Assert.Contains("labProgress label=\"0/20\"", host.Show("ExchangeUI"));
		}
		finally
		{
			SetCount(33, pets);
			ItemManager.instance.UpgradeItemTo(33, level);
			UIManager.instance.HidePanel(ExchangeUI.Name);
		}
	}
}
