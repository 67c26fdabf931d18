using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	static Host NewHost(string dataDir)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		return new Host(new StringWriter());
	}

	static string NewDataDir() { return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")); }

	[Fact]
	public void ItemsCountUpRefuseOverspendingAndTellTheListeners()
	{
		NewHost(NewDataDir());
		var events = new List<GameEvent>();
		OnGameEvent listener = (sender, evt) => events.Add(evt);
		GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, listener);
		GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, listener);
		try
		{
			int before = ItemManager.instance.GetItem(ItemID.DIAMOND).Count;
			ItemManager.instance.AddItem(ItemID.Diamond, 5);
			Assert.Equal(before + 5, ItemManager.instance.GetItem(ItemID.钻石).Count);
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
		string dir = NewDataDir();
		NewHost(dir);
		var login = new GameObject("SevenDayLoginManager").AddComponent<SevenDayLoginManager>();
		login.ResetData();
		login.nAlreadyLoginDayNum = 4;
		login.bIsLoginRewardGotten = true;
		Assert.DoesNotContain("seven_day_login_num", File.ReadAllText(Path.Combine(dir, "prefs.json")));

		NewHost(dir);
		login = new GameObject("SevenDayLoginManager").AddComponent<SevenDayLoginManager>();
		login.ResetData();
		Assert.Equal(4, login.nAlreadyLoginDayNum);
		Assert.True(login.bIsLoginRewardGotten);
	}

	[Fact]
	public void AConfigLoadedByItsReaderGivesTheRowsOfItsFile()
	{
		NewHost(NewDataDir());
		var login = new GameObject("SevenDayLoginManager").AddComponent<SevenDayLoginManager>();
		SevenDayRewardVO day1 = login.GetSevenDayRewardVO(1);
		Assert.Equal((int)ItemID.COIN, day1.ItemId);
		Assert.Equal(100, day1.nCount);
		Assert.Equal(ItemManager.instance.GetItem(ItemID.COIN).name, day1.ItemName);
		Assert.NotNull(login.GetSevenDayRewardVO(7));
		Assert.Null(login.GetSevenDayRewardVO(8));
	}
}
