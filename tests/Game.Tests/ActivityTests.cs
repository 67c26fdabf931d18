using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The activities, each from its entry as a player reaches it.
public class ActivityTests
{
	[Fact]
	public void ATreeToolGrowsTheTreeAndShakingItAddsCoins()
	{
		Host host = Menu.Host;
		ActivityChristmasManager tree = ActivityChristmasManager.instance;
		tree.nCurrTreePower = 80;
		ActivityChristmasMainPanel.Show();
		host.Wait(2.5f);
		Assert.Equal(10, ItemManager.instance.GetItem(ActivityChristmasManager.ConstSpadeID).Count);

		host.Run("tap ActivityChristmasMainPanel.OnClickUseSpade");
		Assert.Equal(9, ItemManager.instance.GetItem(ActivityChristmasManager.ConstSpadeID).Count);
		Assert.Equal(tree.TreePowerMax, tree.nCurrTreePower);
		Assert.Equal(1, ItemManager.instance.GetItem(ActivityChristmasMainPanel.matureId).Count);
		host.Wait(2f);

		int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		host.Run("tap ActivityChristmasMainPanel.OnClickShakeTree");
		host.Wait(1f);
		Assert.Equal(tree.TreePowerMax - tree.TreePowerDecreaseSpeed, tree.nCurrTreePower);
		int shaken = ItemManager.instance.GetItem(ItemID.COIN).Count;
		Assert.True(shaken > coins);

		host.Run("tap ActivityChristmasMainPanel.OnClose");
		Assert.Equal(0, tree.nCurrTreePower);
		Assert.True(ItemManager.instance.GetItem(ItemID.COIN).Count > shaken);
	}
}
