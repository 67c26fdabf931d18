/*
 * Drives the menu's panels through the shared menu Host. Each test opens a panel directly through
 * UIManager or a static Show, then sends tap, type and click commands by name. It waits briefly so
 * that later frames run, then checks the text that host.Show prints for a panel path or the counts
 * that ItemManager reports. The tests share one running menu and its save, so they read any counts
 * they check before acting, and most close the panels they opened.
 */
using UnityEngine;
using Xunit;

// The menu's screens that act on their data (issue 10): redeem code, rank, about, seven-day
// login, the role hub's gift page and names, the mech gift, leaving the map.
public class MenuScreenTests2
{
	[Fact]
	public void AMadeUpCodeReachesTheSdkWhichRedeemsNothing()
	{
		Host host = Menu.Host;
		// The coin count is read before acting, so the check compares against it rather than a
		// fixed number that other tests could have changed.
		int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		UIManager.instance.ShowPanel(InputCodeUI.Name, 100);
		host.Run("type InputCodeView/Input ABC123");
		host.Run("tap InputCodeUI.OnSure");
		// The 0.1 s wait advances the host, so anything the tap leaves for later frames has run
		// before the panel and the coins are checked.
		host.Wait(0.1f);
		Assert.False(UIManager.instance.GetPanel(InputCodeUI.Name).activeSelf);
		// An empty path is passed to Show, and the check looks for the alert tip anywhere in what
		// it prints.
		Assert.Contains("AlertTip label=\"兑换码无效\"", host.Show(""));
		Assert.Equal(coins, ItemManager.instance.GetItem(ItemID.COIN).Count);
	}

	[Fact]
	public void TheRankPanelListsTheLocalRecordsUnderThePlayersName()
	{
		Host host = Menu.Host;
		// Records a local score of 4321 before the rank panel opens, so the panel has an entry
		// whose score label can be checked.
		RankManager.instance.HandlePlayerScoreOnGameOver(4321);
		UIManager.instance.ShowPanel("ActivityUI", 50);
		host.Run("tap ActivityUI.OnClickShowAwardRankPanel");
		host.Wait(0.1f);
		Assert.True(UIManager.instance.GetPanel(RankUIV2.Name).activeSelf);
		// Renames the player through the nickname editor, and the rank entry's name label is then
		// expected to read Ann.
		host.Run("tap UpdateNicknameUI.OnEditor");
		host.Run("type UpdateNicknamePanel/input Ann");
		host.Run("tap UpdateNicknameUI.OnConfirm");
		host.Wait(0.1f);
		string rank = host.Show("RankUI");
		Assert.Contains("labName label=\"Ann\"", rank);
		Assert.Contains("labScore label=\"4321\"", rank);
		host.Run("tap RankUIV2.OnClose");
		// ActivityUI was shown directly through UIManager, so it is hidden the same way, while the
		// rank panel closes through its own tap.
		UIManager.instance.HidePanel("ActivityUI", false);
	}

	[Fact]
	public void AboutShowsTheBillingSdksText()
	{
		Host host = Menu.Host;
		NotePanelUI.Show(NoteType.About);
		// The expected text is taken from the payment SDK at run time, and it must be non-empty so
		// that the Contains check below tests something.
		string about = PaymentManager.instance.paymentSdk.getAbout();
		Assert.NotEqual("", about);
		// Show prints a newline inside a label as a backslash and an n, so the expected label
		// escapes its newlines the same way to match.
		Assert.Contains("labNote label=\"" + about.Replace("\n", "\\n") + "\"", host.Show("NotePanelUI"));
		host.Run("tap NotePanelUI.OnClose");
	}

	[Fact]
	public void TheSecondWeekShowsItsTilesAndGrantsItsRewardAndAnUnpaidVipKeepsTheBuyButton()
	{
		Host host = Menu.Host;
		SevenDayLoginManager days = SevenDayLoginManager.instance;
		// Sets the login state directly to day 8 with that day's reward not yet taken, which is
		// what the checks below expect the second week's tiles to show.
		days.nAlreadyLoginDayNum = 8;
		days.bIsLoginRewardGotten = false;
		int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;
		UIManager.instance.ShowPanel(SevenDayLoginPanel.Name, 100);
		host.Run("tap SevenDayLoginPanel.OnClickBuyVIP");
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// The VIP charge was confirmed but left unpaid, so the buy button is expected to stay
		// visible.
		Assert.True(SevenDayLoginPanel.instance.BtnBuyVIP.activeSelf);
		host.Run("tap SevenDayLoginPanel.OnClickGetReward");
		// Day 8's reward is checked as exactly 800 coins above the count read before.
		Assert.Equal(coins + 800, ItemManager.instance.GetItem(ItemID.COIN).Count);
		Assert.Contains("count label=\"钻石x9\"", host.Show(SevenDayLoginPanel.Name + "/day2"));

		// Stepping back to day 7 and clearing the gotten flag lets a reward be claimed a second
		// time in the same test, and that reward leaves exactly one of item 1111.
		days.nAlreadyLoginDayNum = 7;
		days.bIsLoginRewardGotten = false;
		host.Run("tap SevenDayLoginPanel.OnClickGetReward");
		Assert.Equal(1, ItemManager.instance.GetItem(1111).Count);
		host.Run("tap SevenDayLoginPanel.OnClose");
	}

	[Fact]
	public void TheRoleHubShowsItsRoleByNameAndItsGiftPageLeftOfTheFirstRole()
	{
		Host host = Menu.Host;
		host.Run("tap SelectModePanel.OnClickClassicMode");
		// Classic mode opens the role hub, and the 0.5 s wait lets it load before its role info is
		// read.
		host.Wait(0.5f);
		string role = host.Show("RolePropertyPanel/mRoleInfo");
		Assert.Contains("labName label=\"Hero 1\"", role);
		Assert.Contains("labDesc label=\"第一位英雄，开始游戏即可使用。\"", role);
		host.Run("tap RolePropertyPanel.OnClickWakeIcon");
		Assert.Contains("nameLabel label=\"Wing of hero 1\"", host.Show("RoleWakeUI"));
		host.Run("tap RoleWakeUI.OnClose");
		// Stepping left of the first role starts the package tweener and shows the extra gift
		// page, and the next tap returns to the first role.
		host.Run("tap RolePropertyPanel.OnClickShowPreRole");
		Assert.True(RolePropertyPanel.instance.m_tweenerPackage.enabled);
		Assert.Contains("extraPage", host.Show("RolePropertyPanel/mExtraMsg"));
		host.Run("tap RolePropertyPanel.OnClickShowNextRole");

		// Hero 5's unlock charges the price its pay row shows.
		for (int i = 0; i < 4; i++)
			host.Run("tap RolePropertyPanel.OnClickShowNextRole");
		// Four more steps from the first role reach Hero 5, whose start asks twice: once for the
		// purchase and once for the price.
		host.Run("tap RolePropertyPanel.OnClickStartGame");
		Assert.Contains("15元购买人物?", host.Show("NoticeUI/labMsg"));
		host.Run("tap NoticeUI.OnConfirm");
		Assert.Contains("是否花费15元购买解锁人物？", host.Show("NoticeUI/labMsg"));
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		// The charge is unpaid, so item 104 is expected to stay at zero.
		Assert.Equal(0, ItemManager.instance.GetItem(104).Count);
		host.Run("tap RolePropertyPanel.OnClose");
		host.Wait(0.5f);
	}

	[Fact]
	public void TheMechGiftShowsTheRoleOnItsMech()
	{
		Host host = Menu.Host;
		// Engine errors are counted first, so only errors logged while the mech gift loads its
		// model fail the check below.
		int errors = host.EngineErrorCount;
		UIPackageMech.Show();
		host.Wait(0.1f);
		// The path runs through the clone of Mech_1 to its Player child, and the ModelControl
		// component there shows that the role was placed on the mech.
		Assert.Contains("[ModelControl]", host.Show("UIPackageMech/m_transformParent/Mech_1(Clone)/Player"));
		Assert.Equal(errors, host.EngineErrorCount);
		Assert.Contains("m_labelPrice label=\"6元\"", host.Show("UIPackageMech"));
		host.Run("tap UIPackageMech.OnClickBuy");
		host.Run("tap NoticeUI.OnConfirm");
		host.Wait(0.1f);
		Assert.Equal(0, ItemManager.instance.GetItem(110).Count);
		host.Run("tap UIPackageMech.OnClose");
	}

	[Fact]
	public void BackOnTheMapThePhysicalStrengthCountsDown()
	{
		Host host = Menu.Host;
		// Spends five physical strength, so the map has a refill for its countdown label to time.
		ItemManager.instance.UseItem(ItemID.phy, 5);
		ModelLevel_Gamelevel.Show(false);
		host.Wait(0.2f);
		host.Run("tap ModelLevel_Gamelevel.OnClickItem01Train");
		// Errors are counted after the train tap, so only those raised by closing the grow line
		// panel and returning to the map are compared.
		int errors = host.EngineErrorCount;
		host.Run("tap GrowLineMainPanel.OnClose");
		host.Wait(1f);
		Assert.Equal(errors, host.EngineErrorCount);
		// The pattern accepts any time from 00:00 to 04:59.
		Assert.Matches("EnargyCountDownLabel label=\"0[0-4]:[0-5][0-9]\"", host.Show("Game_LevelPanel/EnargyCountDownLabel"));
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}
}
