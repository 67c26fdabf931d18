/*
 * Exercises item counts and their events, a value kept across two runs over one data directory,
 * and a config read into reward rows. The item test adds its listener to the global dispatcher and
 * removes it in finally, so later item changes don't reach its list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void ItemsCountUpRefuseOverspendingAndTellTheListeners()
	{
		Host host = Menu.Host;
		var events = new List<GameEvent>();
		OnGameEvent listener = (sender, evt) => events.Add(evt);
		GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, listener);
		GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, listener);
		try
		{
			int before = ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
			// Added through ItemID.Diamond and read through ItemID.钻石, yet compared with the count
			// taken through DIAMOND, so the test expects all three names to reach one item.
			ItemManager.instance.AddItem(ItemID.Diamond, 5);
			Assert.Equal(before + 5, ItemManager.instance.GetItem(ItemID.钻石).Count);
			// Asking for one more than the before + 5 held is refused and leaves the count
			// unchanged. With the add and the successful use this makes the two events counted
			// below, so the refused use raises none.
			Assert.False(ItemManager.instance.UseItem(ItemID.DIAMOND, before + 6));
			Assert.Equal(before + 5, ItemManager.instance.GetItem(ItemID.DIAMOND).Count);
			Assert.True(ItemManager.instance.UseItem(ItemID.DIAMOND, 2));
			Assert.Equal(before + 3, ItemManager.instance.GetItem(ItemID.DIAMOND).Count);
			Assert.Equal(2, events.Count);
			Assert.All(events, e => Assert.Equal(ItemID.DIAMOND, ((ItemCountChangeEvent)e).itemId));

			int level = ItemManager.instance.GetItem(1201).Level;
			ItemManager.instance.UpgradeItem(1201, 1);
			Assert.Equal(level + 1, ItemManager.instance.GetItem(1201).Level);
			Assert.IsType<ItemUpgradeEvent>(events[2]);
		}
		finally
		{
			GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, listener);
			GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, listener);
		}
	}

	[Fact]
	public void ValuesSavedThroughPlayerUtilsComeBackAfterARestart()
	{
		string dir = Play.NewDataDir();
		Play.Run("wait 4\ntap SevenDayLoginManager.set_nAlreadyLoginDayNum 4\nquit\n", dir);
		// The second run over the same directory reads the value back, though prefs.json does not
		// hold that name as text.
		Assert.DoesNotContain("seven_day_login_num", File.ReadAllText(Path.Combine(dir, "prefs.json")));
		string output = Play.Run("wait 4\ntap SevenDayLoginManager.get_nAlreadyLoginDayNum\nquit\n", dir);
		Assert.Contains("tapped SevenDayLoginManager.get_nAlreadyLoginDayNum = 4", output);
	}

	[Fact]
	public void AConfigLoadedByItsReaderGivesTheRowsOfItsFile()
	{
		Host host = Menu.Host;
		SevenDayRewardVO day1 = SevenDayLoginManager.instance.GetSevenDayRewardVO(1);
		Assert.Equal((int)ItemID.COIN, day1.ItemId);
		Assert.Equal(100, day1.nCount);
		Assert.Equal(ItemManager.instance.GetItem(ItemID.COIN).name, day1.ItemName);
		// Rows reach day 14, and day 15 gives null.
		Assert.NotNull(SevenDayLoginManager.instance.GetSevenDayRewardVO(14));
		Assert.Null(SevenDayLoginManager.instance.GetSevenDayRewardVO(15));
	}
}
