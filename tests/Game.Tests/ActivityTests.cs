/*
 * Drives the game's activities through the shared menu host with scripted commands ("tap", "type",
 * "wait", "show"), then checks the panel text from host.Show and the item counts in
 * ItemManager.instance. One test instead plays a whole script with Play.Run in a new data
 * directory and checks only its printed output. The tests share the host, so they put back what
 * they change: PaymentSdk.Paid is reset in a finally block, and the active pet and open panels are
 * restored before a test ends.
 */
using PetSystem;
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
		// The power starts at 80, below the maximum, so the later check that one spade leaves it
		// at exactly TreePowerMax shows what the spade did.
		tree.nCurrTreePower = 80;
		ActivityChristmasMainPanel.Show();
		host.Wait(2.5f);
		Assert.Equal(10, ItemManager.instance.GetItem(ActivityChristmasManager.ConstSpadeID).Count);

		// A spade takes the count from 10 to 9, fills the tree to TreePowerMax and gives one
		// mature item.
		host.Run("tap ActivityChristmasMainPanel.OnClickUseSpade");
		Assert.Equal(9, ItemManager.instance.GetItem(ActivityChristmasManager.ConstSpadeID).Count);
		Assert.Equal(tree.TreePowerMax, tree.nCurrTreePower);
		Assert.Equal(1, ItemManager.instance.GetItem(ActivityChristmasMainPanel.matureId).Count);
		host.Wait(2f);

		int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		host.Run("tap ActivityChristmasMainPanel.OnClickShakeTree");
		host.Wait(1f);
		// The shake lowers the power by one TreePowerDecreaseSpeed step within the 1 s wait, and
		// adds coins.
		Assert.Equal(tree.TreePowerMax - tree.TreePowerDecreaseSpeed, tree.nCurrTreePower);
		int shaken = ItemManager.instance.GetItem(ItemID.COIN).Count;
		Assert.True(shaken > coins);

		host.Run("tap ActivityChristmasMainPanel.OnClose");
		// Closing the panel empties the tree to 0 and pays out more coins than the shake alone
		// gave.
		Assert.Equal(0, tree.nCurrTreePower);
		Assert.True(ItemManager.instance.GetItem(ItemID.COIN).Count > shaken);
		// The host keeps panels open between tests, so the level panel is hidden before the test
		// ends.
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}

	[Fact]
	public void TheNewYearBossSpendsItsCostAndEntersItsLevel()
	{
		// The new data directory starts from an empty save, so the stamina read at the end
		// reflects only what entering the boss level cost.
		string output = Play.Run("wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
			+ "tap RolePropertyPanel.OnClickStartGame\nwait 0.1\ntap ModelLevel_Gamelevel.OnClickNewYearActivity\nwait 12\n"
			+ "show NewYearActivityPanel\ntap NewYearActivityPanel.OnClickEnterGame\n"
			+ "tap GameDataManager.getVali G_CURRENT_LEVELS\nshow LoadingInGameUI\ntap UIManager.ShowPanel AddPhysiclePanel 0\nshow curPhys\nquit\n", Play.NewDataDir());
		Assert.Contains("LabTitleText label=\"New Year boss\"", output);
		string[] stamina = output.Split('\n').Where(l => l.Contains("curPhys label=")).ToArray();
		// There must be exactly one stamina line, reading 95/100, so entering cost 5 stamina (100
		// - 95).
		Assert.Equal(new[] { "curPhys label=\"95/100\"" }, stamina);
		// A tapped getter prints its result as "tapped <name> = <value>". Here it pins the
		// current-level value after entering.
		Assert.Contains("tapped GameDataManager.getVali = -15", output);
		Assert.Contains("LoadingInGameUI [LoadingInGame]", output);
	}

	[Fact]
	public void AnOnlineRewardIsClaimedOnceItsTimeIsUp()
	{
		Host host = Menu.Host;
		// The last claim time is saved as DateTime ticks from ten minutes ago, so the reward's
		// wait has already passed when the panel next updates.
		PlayerUtils.Save(Online_Reward_Mananger.LastGetTime(), DateTime.Now.AddMinutes(-10).Ticks.ToString());
		host.Wait(0.1f);
		// The countdown label now shows the claim text, not a remaining time.
		Assert.Contains("remainTime label=\"领取\"", host.Show("OnlineReward"));
		host.Run("tap Online_Reward_Mananger.OnGetReward");
		host.Wait(0.1f);

		int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		host.Run("tap Online_Reward_Panel.OnClickNormalRewards");
		// The first normal claim adds exactly 100 coins.
		Assert.Equal(coins + 100, ItemManager.instance.GetItem(ItemID.COIN).Count);
		host.Wait(0.1f);
		// A second claim straight after is refused: the coins stay at coins + 100, and an alert
		// shows instead.
		host.Run("tap Online_Reward_Panel.OnClickNormalRewards");
		Assert.Equal(coins + 100, ItemManager.instance.GetItem(ItemID.COIN).Count);
		Assert.Contains("时间未到，不可领取", host.Show("AlertTip"));
		host.Run("tap Online_Reward_Panel.OnClickClose");
	}

	[Fact]
	public void AChargeBuysALuckyWheelTurnThatGrantsItsPrize()
	{
		Host host = Menu.Host;
		// With times at 0, the first start on the wheel must be refused.
		UIChannelActivityManager.instance.times = 0;
		// The channel SDK's message opens the activity on its lucky wheel.
		host.Run("tap ActivitysInterface.GoLuckyPanel");
		Assert.Contains("获得1次幸运转盘机会", host.Show("ActivityLabel"));
		host.Wait(0.5f);
		Assert.Contains("[UIChannelActivityLuckyPanel]", host.Show("UIChannelActivityLuckyPanel"));
		host.Run("tap UIChannelActivityLuckyPanel.OnClickStart");
		Assert.Contains("抽奖次数不足", host.Show("AlertTip"));

		// The charge is approved only while Paid is true. The finally block resets it even when a
		// step throws.
		PaymentSdk.Paid = true;
		try
		{
			PaymentManager.instance.StartBuyItem(-1, ItemID.DIAMOND, 70);
			host.Run("tap NoticeUI.OnConfirm");
			host.Wait(0.1f);
		}
		finally { PaymentSdk.Paid = false; }
		// One charge of 70 diamonds gives exactly one turn.
		Assert.Equal(1, UIChannelActivityManager.instance.times);

		// The count of each distinct prize item is taken before the spin, so the gain can be
		// checked whichever prize the wheel picks.
		Dictionary<int, int> counts = UIChannelActivityManager.instance.LuckyWheelConfigDict.Values.Select(c => c.ItemId).Distinct().ToDictionary(id => id, id => ItemManager.instance.GetItem(id).Count);
		host.Run("tap UIChannelActivityLuckyPanel.OnClickStart");
		// Starting spends the turn (1 to 0) at once, before the wheel stops.
		Assert.Equal(0, UIChannelActivityManager.instance.times);
		host.Wait(2.1f);
		// The shown line has the form ItemName label="X". Splitting on the quote mark gives X at
		// index 1.
		string prizeName = host.Show("UIChannelActivityLuckyGetItemPanel/ItemName").Split('"')[1];
		// The prize is found by its displayed name. If two configs share a name, the first one is
		// used.
		LuckyWheelConfig prize = UIChannelActivityManager.instance.LuckyWheelConfigDict.Values.First(c => c.name == prizeName);
		host.Run("tap UIChannelActivityLuckyGetItemPanel.OnOKClick");
		// For example, a prize item held 3 times with Nums 2 must now be held 5 times.
		Assert.Equal(counts[prize.ItemId] + prize.Nums, ItemManager.instance.GetItem(prize.ItemId).Count);
		host.Run("tap UIChannelActivityLuckyPanel.OnClose");
		host.Run("tap UIChannelActivityMainPanel.OnClose");
	}

	[Fact]
	public void TheTwoYearsEventRefusesAnEmptyNameAndRegistersAName()
	{
		Host host = Menu.Host;
		UIActivityTwoYears.Show();
		// The field is cleared directly, so the first confirm meets an empty name.
		UIManager.instance.GetPanel(UIRegisteredTwoYears.c_name).GetComponent<UIRegisteredTwoYears>().m_input.label.text = "";
		host.Run("tap UIRegisteredTwoYears.OnClickSure");
		Assert.Contains("昵称不能为空!", host.Show("AlertTip"));
		// After the refusal, no activity panel is open.
		Assert.DoesNotContain("Online_activity_Panel", host.Show(""));

		host.Run("type Online_registered_Panel/m_input 小明");
		host.Run("tap UIRegisteredTwoYears.OnClickSure");
		host.Wait(0.1f);
		// A typed name is stored in UIDataSever.s_firstName, and the activity panel opens with a
		// fighting-power label.
		Assert.Equal("小明", UIDataSever.s_firstName);
		Assert.Contains("m_labelFighting label=\"战力：", host.Show("Online_activity_Panel"));
		host.Run("tap UIActivityTwoYears.OnClose");
	}

	[Fact]
	public void TheExclusiveActivityGivesItsDailyRewardOnceAndOpensItsMissionLevel()
	{
		Host host = Menu.Host;
		Assert.Contains("enterButton", host.Show("Managers"));
		host.Run("tap CallarixManager.OnClickOpenCallarix");
		// The daily reward may pay diamonds or coins, so the check passes if either count grew.
		int diamonds = ItemManager.instance.GetItem(ItemID.DIAMOND).Count, coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		host.Run("tap Callarix_DailyReward.OnClickGetReward");
		host.Run("tap LevelOverRewardUI.OnCollect");
		host.Wait(1f);
		Assert.True(ItemManager.instance.GetItem(ItemID.DIAMOND).Count > diamonds || ItemManager.instance.GetItem(ItemID.COIN).Count > coins);
		host.Run("tap Callarix_DailyReward.OnClickGetReward");
		// A second claim on the same day is refused with an alert.
		Assert.Contains("今日的腾讯专版奖励已经领取过了", host.Show("AlertTip"));

		host.Run("tap Callarix_Mission.OnClickEnterMission");
		Assert.Contains("labTitle label=\"Exclusive mission 1\"", host.Show("GameLevelDescPanel"));
		// Without a pet the mission sends the player to the pet page, on the role's pet; the pet
		// called there goes along, and closing the page comes back to the mission.
		int active = PetManager.SharedPetManager().m_ActivePetId;
		// The active pet is kept aside and set to -1, so the mission finds no pet. It is restored
		// at 605.
		PetManager.SharedPetManager().m_ActivePetId = -1;
		host.Run("tap GameLevelDescUI.OnStart");
		host.Run("tap NoticeUI.OnConfirm");
		// The pet page opens on the pet from the current role's shown config, and that pet is the
		// one called.
		int pet = RoleConfig.getRoleShownConfig(GameDataManager.getCurrentRoleId()).petId;
		Assert.Contains("labPetName label=\"" + ItemManager.instance.GetItem(pet).name + "\"", host.Show("PetMainPanel"));
		PaymentSdk.Paid = true;
		try
		{
			host.Run("tap UIPetMain.CallPet " + pet);
			host.Run("tap NoticeUI.OnConfirm");
			host.Wait(0.1f);
		}
		finally { PaymentSdk.Paid = false; }
		Assert.Equal(pet, PetManager.SharedPetManager().m_ActivePetId);
		host.Run("tap UIPetMain.OnClose");
		Assert.DoesNotContain("PetMainPanel", host.Show(""));
		Assert.Contains("labTitle label=\"Exclusive mission 1\"", host.Show("GameLevelDescPanel"));
		host.Run("tap GameLevelDescUI.OnClose");
		// The shared menu gets its pets back (the pet egg tests draw for the role's pet unowned).
		ItemManager.instance.UseItem(pet, 1);
		PetManager.SharedPetManager().m_ActivePetId = active;
		host.Run("tap CallarixPanel.OnClickClose");

		// The dungeon asks the role in play for an evolved weapon (the second of its chain).
		int dungeon = Callarix_ReadDatas.self.callarixExclusiveDungeons.levelData.id;
		DataController.instance.InitUserData((int)ItemID.ROLE5);
		// With ROLE5 as the user data, entry is refused and a notice opens. The notice is closed
		// before the next step.
		Assert.False(CallarixUI.enterExclusive(dungeon));
		host.Run("tap NoticeUI.OnClose");
		// Each of the two weapons is added once if it is not held. Owning one already leaves its
		// count unchanged.
		foreach (int weapon in new[] { 1100, 1105 })
			if (ItemManager.instance.GetItem(weapon).Count <= 0) ItemManager.instance.AddItem(weapon, 1);
		DataController.instance.InitUserData((int)ItemID.ROLE1);
		// After switching back to ROLE1 with both weapons held, entry succeeds.
		Assert.True(CallarixUI.enterExclusive(dungeon));

		// Level 2 of the map won with three stars, then the mission started and lost: the mission is
		// not done, and the panel offers it again.
		DataController.instance.CurSelectGameMode = GameMode.Adventure;
		ModelLevel_Gamelevel.Show(false);
		// The level id is zero-based, so 1 is the map's second level. The heart count of 3 gives
		// the three stars.
		GameDataManager.setVal(G_DataType.LEVELID, 1);
		GameDataManager.setVal(G_DataType.TYPE_HEART, 3);
		GameConfig.gameInterface.ShowGameSuccessPanel();
		host.Wait(2f);
		host.Run("tap LevelOverRewardUI.OnCollect");
		UIManager.instance.HidePanel("GameLevelOverPanel");
		host.Run("tap CallarixManager.OnClickOpenCallarix");
		host.Run("tap Callarix_Mission.OnClickEnterMission");
		UIManager.instance.HidePanel("GameLevelDescPanel", false);
		// Level 0 with END_RESULT 0 gives the losing level-over screen that follows.
		GameDataManager.setVal(G_DataType.LEVELID, 0);
		GameDataManager.setVal(G_DataType.END_RESULT, 0);
		GameLevelOverUI.Show();
		host.Wait(1f);
		UIManager.instance.HidePanel("GameLevelOverPanel");
		host.Run("tap Callarix_Mission.OnClickEnterMission");
		// After the loss, the mission's description opens again with the same title.
		Assert.Contains("labTitle label=\"Exclusive mission 1\"", host.Show("GameLevelDescPanel"));
		host.Run("tap GameLevelDescUI.OnClose");
		host.Run("tap CallarixPanel.OnClickClose");
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}
}
