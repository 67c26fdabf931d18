/*
 * Drives the run start, skill unlock, weapon, training, prize cup and egg screens through taps and
 * checks the item counts they leave behind. Purchases billed in money stay unpaid unless
 * PaymentSdk.Paid is set, so each such confirm is checked to grant nothing. Tests on Menu.Host
 * share one item state, so they compare counts with values read before acting rather than with
 * fixed numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The screens that grow the player: the start of a run and the skill unlock, the weapon page,
// training, prize cups and the egg draw, each from a new save.
public class GrowthTests
{
	/// <summary>
	/// Reads a count by raw item id, which lets the checks below name items that are given only as
	/// numbers.
	/// </summary>
	static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

	[Fact]
	public void TheRoleHubStartsARunOnANewSave()
	{
		string output = Play.Run("wait 4.1\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickClassicMode\nwait 1\n"
			+ "tap RolePropertyPanel.OnClickStartGame\nwait 2\nquit\n", Play.NewDataDir());
		Assert.Contains("tapped RolePropertyPanel.OnClickStartGame\n", output);
		// The classic mode start reaches scene 3, game, within the two seconds waited.
		Assert.Contains("scene 3 game", output);
	}

	[Fact]
	public void TheSkillUnlockPageAsksItsPriceAndAnUnpaidUnlockGrantsNothing()
	{
		Host host = Menu.Host;
		host.Run("tap NoteUnlockSkillUI.Show 1102");
		Assert.Contains("labButtonMsg label=\"6元购买解锁\"", host.Show("NoteUnlockSkillUI"));
		host.Run("tap NoteUnlockSkillUI.Ungrade");
		Assert.Contains("是否花费6元购买解锁武器", host.Show("NoticeUI"));
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// The confirm was unpaid, so item 1102 stays at zero.
		Assert.Equal(0, Count(1102));
		host.Run("tap NoteUnlockSkillUI.Refuse");
	}

	[Fact]
	public void TheWeaponPageOneKeyUpgradeIsBilledAndOnlyAPaidOneRaisesTheWeapon()
	{
		Host host = Menu.Host;
		WeaponPropertyPanel.ShowForce(EnterWeaponFrom.Normal, null, null, false, 1103);
		Assert.Contains("labOneKeyPrice label=\"10元\"", host.Show("WeapPropertyPanel"));
		host.Run("tap WeaponPropertyPanel.OnClickOneKeyUpgrade");
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// Without payment the one-key upgrade leaves weapon 1103 at level 1 and grants none of
		// item 1108.
		Assert.Equal(1, ItemManager.instance.GetItem(1103).Level);
		Assert.Equal(0, Count(1108));

		// Reset in finally so that later tests see unpaid purchases again even if this one throws.
		PaymentSdk.Paid = true;
		try
		{
			host.Run("tap WeaponPropertyPanel.OnClickOneKeyUpgrade");
			host.Run("tap NoticeUI.OnConfirm");
			host.Wait(0.1f);
		}
		finally { PaymentSdk.Paid = false; }
		// The paid upgrade raises 1103 from 1 to 3, gives one of item 1108, and changes the name
		// shown on the page.
		Assert.Equal(3, ItemManager.instance.GetItem(1103).Level);
		Assert.Equal(1, Count(1108));
		Assert.Contains("labWeaponName label=\"Weapon 9\"", host.Show("WeapPropertyPanel"));
		host.Run("tap WeaponPropertyPanel.OnClose");
	}

	[Fact]
	public void TrainingShowsItsFiveValuesAndSellsStarsForCoinsNotUnpaidMoney()
	{
		Host host = Menu.Host;
		host.Run("tap GrowLineMainPanel.Show false");
		string page = host.Show("UIGrowLineMainPanel");
		foreach (string name in new[] { "分数", "道具时间", "金币", "攻击", "暴击" })
			Assert.Contains("NameLabel label=\"" + name + "\"", page);
		Assert.DoesNotContain("AddValueLabel label=\"\"", page);

		int stars = Count(1306);
		// Adding 2000 coins first covers the coin price of the star bought below, whatever the
		// shared save held.
		ItemManager.instance.AddItem(ItemID.COIN, 2000);
		int coins = Count((int)ItemID.COIN);
		host.Run("tap GrowLineMainPanel.OnClickBuyStar");
		host.Run("tap UIGrowLineBuyRmbStarPanel.OnClickBuyStar");
		Assert.Contains("是否花费6元购买40颗训练星", host.Show("NoticeUI"));
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		Assert.Equal(stars, Count(1306));

		host.Run("tap UIGrowLineBuyRmbStarPanel.OnClickLeftItem");
		host.Run("tap UIGrowLineBuyRmbStarPanel.OnClickBuyStar");
		// The left item sells one star for exactly 2000 coins, while the money star above added
		// none.
		Assert.Equal(stars + 1, Count(1306));
		Assert.Equal(coins - 2000, Count((int)ItemID.COIN));
		host.Run("tap UIGrowLineBuyRmbStarPanel.OnClickClose");
		host.Run("tap GrowLineMainPanel.OnClose");
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}

	[Fact]
	public void ThePrizeCupsOpenFromTheMapWithTheirTwentyCupsAndAnUnpaidCupStaysOpen()
	{
		string output = Play.Run("wait 4.1\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
			+ "tap RolePropertyPanel.OnClickStartGame\ntap ModelLevel_Gamelevel.OnClickItem06PrizeCup\nwait 1\n"
			+ "tap PrizeCupMainPanel.OnClickNext\nwait 1\ntap PrizeCupMainPanel.OnClickNext\nwait 1\ntap PrizeCupMainPanel.OnClickNext\nwait 1\n"
			+ "tap PrizeCupMainPanel.OnClickItem Item11\ntap NoticeUI.OnConfirm\nwait 0.1\nshow UIPrizeCupMainPanel\nquit\n", Play.NewDataDir());
		string page = output.Split("\nscene ").Last();
		// Counts which of the titles Cup 1 to Cup 20 appear on the last page shown, expecting all
		// twenty.
		Assert.Equal(20, Enumerable.Range(1, 20).Count(i => page.Contains("labTitle label=\"Cup " + i + "\"")));
		Assert.Contains("labCost label=\"6元购买\"", page);
		Assert.Contains("PaymentSdk: Buy weapon (charge 24): unpaid", output);
		// The unpaid purchase of Item11 leaves no stamp sprite on the page.
		Assert.DoesNotContain("SpriteStamp", page);
	}

	[Fact]
	public void TheSuperEggBuysDiamondsUnpaidInVainAndDrawsFragmentsOfAPet()
	{
		Host host = Menu.Host;
		int held = Count((int)ItemID.DIAMOND), nothing = Count(0);
		// Spends every held diamond so the unpaid diamond offer below can be checked against zero.
		ItemManager.instance.UseItem(ItemID.DIAMOND, held);
		host.Run("tap UIChannelActivityMainPanel.Show false");
		host.Run("tap UIChannelActivityMainPanel.OnClickMystery");
		Assert.Contains("是否花费30元购买600钻石", host.Show("NoticeUI"));
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		Assert.Equal(0, Count((int)ItemID.DIAMOND));

		ItemManager.instance.AddItem(ItemID.DIAMOND, held + 300);
		OpenEggParam param = Callarix_PetEgg.PetEggParam(OpenEggFrom.LevelMap);
		int fragments = Count(param.fragmentId);
		host.Run("tap UIChannelActivityMainPanel.OnClickMystery");
		host.Wait(0.5f);
		// Starting from held + 300, a remaining count between held and held + 10 means the draw
		// cost between 290 and 300 diamonds.
		Assert.InRange(Count((int)ItemID.DIAMOND), held, held + 10);
		Assert.InRange(Count(param.fragmentId), fragments + 9, fragments + 10);
		// The draw credits nothing to item id 0.
		Assert.Equal(nothing, Count(0));
		host.Run("tap EggRewardUI.OnClose");
		// Closing the reward also leaves the egg opening screen inactive.
		Assert.Contains("no active object at OpenEggUI", host.Show("OpenEggUI"));
		host.Run("tap UIChannelActivityMainPanel.OnClose");
	}
}
