using System.Linq;
using ItemManger;
using UnityEngine;
using Xunit;

// Adventure mode: the map of chapters and levels, its stamina, a level's detail and start, and a
// level played in the run to its end, with its stars, rewards and the next level.
public class AdventureTests
{
	const string ToTheMap = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
		+ "tap RolePropertyPanel.OnClickStartGame\nwait 6\n";

	// Level 1 (collect 50 coins, no obstacle) from the map; a new save's first level opens with the
	// boss movie and its story.
	const string PlayLevel1 = "click mGrid/littleLevelPrefab(Clone)\ntap GameLevelDescUI.OnStart\nwait 7\nshow ModelLevel_Stroy\nwait 38\n";

	// Won level 1 collected and left for the next level: back on the map.
	const string WinLevel1 = ToTheMap + PlayLevel1 + "show GameLevelOverPanel\ntap LevelOverRewardUI.OnCollect\nwait 1\n"
		+ "tap GameLevelOverUI.OnClickBtnRight\nwait 13\ntap UIBigGiftCome.OnClose\n";

	static string[] Shows(string output) { return output.Split("\nscene "); }

	[Fact]
	public void TheMapsLevelDetailShowsItsTargetAndItsStartSpendsTheStaminaAndPlaysTheLevel()
	{
		string output = Play.Run(ToTheMap + "show Game_LevelPanel/AddEnargyLabel\nclick mGrid/littleLevelPrefab(Clone)\n"
			+ "show GameLevelDescPanel\ntap GameLevelDescUI.OnStart\nwait 15\ntap GameDataManager.getVali G_CURRENT_LEVELS\n"
			+ "show mTaskItemInfo/labMsg\ntap UIManager.ShowPanel AddPhysiclePanel 0\nshow curPhys\nquit\n", Play.NewDataDir());
		Assert.Contains("AddEnargyLabel label=\"x100\"", output);
		string detail = Shows(output)[2];
		Assert.Contains("labTitle label=\"Level 1\"", detail);
		Assert.Contains("labTarget label=\"Collect 50 coins\"", detail);
		Assert.Contains("labCost label=\"消耗5点\"", detail);
		Assert.Contains("labButton label=\"挑 战\"", detail);
		Assert.Contains("drop1\n      spLogo sprite=\"suipian_1\"", detail);
		Assert.Contains("reward3\n        spLogo sprite=\"demon\"\n        labNums label=\"X5\"", detail);
		Assert.Contains("tapped GameDataManager.getVali = 0", output);
		Assert.Matches("labMsg label=\"[1-9][0-9]*/50\"", output);
		Assert.Contains("curPhys label=\"95/100\"", output);
		Assert.DoesNotContain("Exception", output);
	}

	static Item Item(ItemID id) { return ItemManager.instance.GetItem(id); }

	static void SetCount(ItemID id, int count)
	{
		ItemManager.instance.AddItem(id, count - Item(id).Count);
	}

	[Fact]
	public void TooLittleStaminaOffersTheRefillWhichDiamondsBuyAndMoneyDoesNot()
	{
		Host host = Menu.Host;
		SetCount(ItemID.phy, 2);
		SetCount(ItemID.DIAMOND, 10);
		int level = GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS);
		DataController.instance.InitUserData(-1);
		ModelLevel_Gamelevel.Show(false);
		GameLevelDescUI.Show(1);
		host.Run("tap GameLevelDescUI.OnStart");
		Assert.Equal(level, GameDataManager.getVali(G_DataType.G_CURRENT_LEVELS));
		Assert.Contains("curPhys label=\"2/100\"", host.Show("AddPhysiclePanel"));

		host.Run("tap ModelLevel_AddPhysicles.FillPhy");
		Assert.Equal(12, Item(ItemID.phy).Count);
		Assert.Equal(0, Item(ItemID.DIAMOND).Count);
		host.Run("tap ModelLevel_AddPhysicles.FillPhy");
		host.Run("tap ModelLevel_AddPhysicles.BuyEndless");
		host.Wait(0.5f);
		Assert.Equal(12, Item(ItemID.phy).Count);
		Assert.False(ModelLevel_AddPhysicles.isEndless());
		host.Run("tap ModelLevel_AddPhysicles.OnClose");
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
		SetCount(ItemID.phy, ModelLevel_AddPhysicles.MaxPHY);
	}

	// Level 1 won with one life left: one star, its reward, level 2 open on the map; won again
	// with three lives, only the rewards of stars two and three are given; the next start finds
	// the best stars saved.
	[Fact]
	public void ALevelWonSavesItsStarsAndOpensTheNextLevel()
	{
		string dir = Play.NewDataDir();
		string[] shows = Shows(Play.Run(WinLevel1 + "show Game_LevelPanel/mGrid\n" + PlayLevel1 + "show LevelOverRewardUI/tranRwardContainer\nquit\n", dir));
		Assert.Contains("heroDialog [LTAnimation]\n    Icon\n    talk\n      wenb label=\"Story 1: I am ready.\"", shows[1]);
		Assert.Contains("spResult sprite=\"winner\"", shows[2]);
		Assert.Contains("spStar1 [LTStarAnima] sprite=\"star\"", shows[2]);
		Assert.Contains("spStar2 [LTStarAnima] sprite=\"star_black\"", shows[2]);
		Assert.Contains("labRightButton label=\"下一关\"", shows[2]);
		Assert.StartsWith("2 menu2\nmGrid", shows[3]);
		Assert.Contains("star1 sprite=\"star\"\n    star2 sprite=\"star_black\"", shows[3]);
		Assert.Contains("levelStatus sprite=\"red_star\"\n    levelIdLabel label=\"2\"", shows[3]);
		string[] rewards = shows[5].Split('\n').Where(l => l.Contains("spLogo sprite=") || l.Contains("labNums label=")).Select(l => l.Trim()).ToArray();
		Assert.Equal(new[] { "spLogo sprite=\"shop_2\"", "labNums label=\"X100\"", "spLogo sprite=\"demon\"", "labNums label=\"X5\"" }, rewards);

		string after = Play.Run(ToTheMap + "show Game_LevelPanel/mGrid\nquit\n", dir);
		Assert.Contains("star1 sprite=\"star\"\n    star2 sprite=\"star\"\n    star3 sprite=\"star\"", after);
		Assert.Contains("levelStatus sprite=\"red_star\"\n    levelIdLabel label=\"2\"", after);
	}

	// The run reports a won level through the game interface: three lives left earn all three
	// stars' rewards, and a second such win none.
	[Fact]
	public void EachStarsRewardIsGivenOnce()
	{
		Host host = Menu.Host;
		DataController.instance.InitUserData(-1);
		DataController.instance.CurSelectGameMode = GameMode.Adventure;
		ModelLevel_Gamelevel.Show(false);
		string[] rewards = new string[2];
		for (int i = 0; i < 2; i++)
		{
			GameDataManager.setVal(G_DataType.LEVELID, 0);
			GameDataManager.setVal(G_DataType.TYPE_HEART, 3);
			GameConfig.gameInterface.ShowGameSuccessPanel();
			host.Wait(2f);
			rewards[i] = host.Show("LevelOverRewardUI/tranRwardContainer");
			host.Run("tap LevelOverRewardUI.OnCollect");
			host.Wait(1f);
			UIManager.instance.HidePanel("GameLevelOverPanel");
		}
		Assert.Equal(3, rewards[0].Split("objRewardModel(Clone)").Length - 1);
		Assert.Contains("no active object", rewards[1]);

		// Every level of the map won with three stars: their training experience, on a map that
		// keeps running.
		for (int level = 1; level < 11; level++)
		{
			GameDataManager.setVal(G_DataType.LEVELID, level);
			GameConfig.gameInterface.ShowGameSuccessPanel();
			host.Wait(0.1f);
			UIManager.instance.HidePanel("GameLevelOverPanel");
		}
		int errors = host.EngineErrorCount;
		host.Wait(0.5f);
		Assert.Equal(33 * 5, GrowLineDataManager.instance.GetExpNumByGameStarNum(ModelLevel_ReadDatas.self.Data_interface.GetGameStars()));
		Assert.Equal(errors, host.EngineErrorCount);
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}

	// Level 2 (run 500 m) played without a move: the player runs into the obstacle; the revive
	// offer is closed, the failure screen offers the retry, which plays the level again.
	[Fact]
	public void ALevelLostShowsTheFailureScreenWhoseRetryPlaysItAgain()
	{
		string output = Play.Run(WinLevel1 + "tap GameLevelDescUI.Show 2\ntap GameLevelDescUI.OnStart\nwait 30\n"
			+ "tap UIBigGifts.OnClose\nshow NoteUpgradeUI/labTitle\ntap NoteUpgradeUI.OnClose\nwait 1\nshow GameLevelOverPanel\n"
			+ "tap GameLevelOverUI.OnClickBtnLeft\nclick NoteUpgradeUI/button1\nwait 3\ntap UIManager.GetTopPanel\n"
			+ "tap GameDataManager.getVali G_CURRENT_LEVELS\nquit\n", Play.NewDataDir());
		string[] shows = Shows(output);
		Assert.Contains("labTitle label=\"复 活\"", shows[3]);
		Assert.Contains("spResult sprite=\"Notreached\"", shows[4]);
		Assert.Contains("spStar1 [LTStarAnima] sprite=\"star_black\"", shows[4]);
		Assert.Contains("labLeftButton label=\"重新挑战\"", shows[4]);
		Assert.Contains("tapped UIManager.GetTopPanel = GameRunUI", output);
		Assert.EndsWith("tapped GameDataManager.getVali = 1\nbye\n", output);
	}

	// Level 8 (run after the thief and catch the three scrolls it drops in 30 s), unlocked through
	// the save: the thief waits ahead and starts the countdown; not caught, the time runs out, the
	// revive offer is closed and the failure screen offers the retry; played again, swipes across
	// the thief drop the scrolls and win the level.
	[Fact]
	public void ARunAfterLevelIsLostWhenItsTimeRunsOutAndWonByCatchingTheScrollsInTime()
	{
		string swipes = string.Concat(Enumerable.Repeat("swipe 440 360 840 360\nwait 0.3\n", 10));
		string output = Play.Run(ToTheMap + "tap ModelLevel_ReadDatas.SaveLevelUnlockTo 8\ntap GameLevelDescUI.Show 8\n"
			+ "tap GameLevelDescUI.OnStart\nwait 40\nshow mTaskItemInfo/labMsg\ntap UIBigGifts.OnClose\nshow NoteUpgradeUI/labTitle\n"
			+ "tap NoteUpgradeUI.OnClose\nwait 1\nshow GameLevelOverPanel\ntap GameLevelOverUI.OnClickBtnLeft\nclick NoteUpgradeUI/button1\n"
			+ "wait 9\n" + swipes + "wait 15\nshow GameLevelOverPanel/rlWin/spResult\nquit\n", Play.NewDataDir());
		string[] shows = Shows(output);
		Assert.Contains("labMsg label=\"00:00\"", shows[1]);
		Assert.Contains("labTitle label=\"复 活\"", shows[2]);
		Assert.Contains("spResult sprite=\"Notreached\"", shows[3]);
		Assert.Contains("labLeftButton label=\"重新挑战\"", shows[3]);
		Assert.Contains("spResult sprite=\"winner\"", shows[4]);
		Assert.DoesNotContain("Exception", output);
	}

	// The kill level's enemies are slashed by touch: swipes across the lane ahead count them.
	[Fact]
	public void SwipesSlashTheKillLevelsEnemies()
	{
		string swipes = string.Concat(System.Linq.Enumerable.Repeat("swipe 440 360 840 360\nwait 0.2\n", 40));
		string output = Play.Run(ToTheMap + "tap ModelLevel_ReadDatas.SaveLevelUnlockTo 3\ntap GameLevelDescUI.Show 3\ntap GameLevelDescUI.OnStart\nwait 5\n"
			+ swipes + "show mTaskItemInfo/labMsg\nquit\n", Play.NewDataDir());
		Assert.Contains("labMsg label=\"3/3\"", output);
		Assert.DoesNotContain("Exception", output);
	}
}
