using System.Linq;
using ItemManger;
using UnityEngine;
using Xunit;

// Adventure mode: the map of chapters and levels, its stamina, a level's detail and start, and a
// level's end with its stars, rewards and the next level.
public class AdventureTests
{
	const string ToTheMap = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
		+ "tap RolePropertyPanel.OnClickStartGame\nwait 6\n";

	[Fact]
	public void TheMapsLevelDetailShowsItsTargetAndItsStartSpendsTheStamina()
	{
		string output = Play.Run(ToTheMap + "show Game_LevelPanel/AddEnargyLabel\nclick mGrid/littleLevelPrefab(Clone)\n"
			+ "show GameLevelDescPanel\ntap GameLevelDescUI.OnStart\nwait 0.5\ntap GameDataManager.getVali G_CURRENT_LEVELS\n"
			+ "tap UIManager.ShowPanel AddPhysiclePanel 0\nshow curPhys\nquit\n", Play.NewDataDir());
		Assert.Contains("AddEnargyLabel label=\"x100\"", output);
		string detail = output.Split("\nscene ")[2];
		Assert.Contains("labTitle label=\"Level 1\"", detail);
		Assert.Contains("labTarget label=\"Collect 100 coins\"", detail);
		Assert.Contains("labCost label=\"消耗5点\"", detail);
		Assert.Contains("labButton label=\"挑 战\"", detail);
		Assert.Contains("drop1\n      spLogo sprite=\"suipian_1\"", detail);
		Assert.Contains("reward3\n        spLogo sprite=\"demon\"\n        labNums label=\"X5\"", detail);
		Assert.Contains("tapped GameDataManager.getVali = 0", output);
		Assert.Contains("scene 3 game\ncurPhys label=\"95/100\"", output);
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

	// The run reports a won level through the game interface (LevelManager's exit door, then
	// Player.SetGameSuccess): three lives left earn three stars, whose rewards are given once.
	[Fact]
	public void ALevelWonSavesItsStarsAndOpensTheNextLevel()
	{
		Host host = Menu.Host;
		DataController.instance.InitUserData(-1);
		DataController.instance.CurSelectGameMode = GameMode.Adventure;
		ModelLevel_Gamelevel.Show(false);
		host.Wait(6f);
		int stars = ModelLevel_ReadDatas.self.Data_interface.GetGameStars(), coins = Item(ItemID.COIN).Count;
		GameDataManager.setVal(G_DataType.LEVELID, 0);
		GameDataManager.setVal(G_DataType.TYPE_HEART, 3);
		GameConfig.gameInterface.ShowGameSuccessPanel();
		host.Wait(2f);
		Assert.Contains("labRightButton label=\"下一关\"", host.Show("GameLevelOverPanel"));
		host.Run("tap LevelOverRewardUI.OnCollect");
		Assert.Equal(coins + 200, Item(ItemID.COIN).Count);
		Assert.Equal(stars + 3, ModelLevel_ReadDatas.self.Data_interface.GetGameStars());
		Assert.Equal(LockState.Open, ModelLevel_ReadDatas.Alldata.GetLittleLevelData(2).LevelStatue);

		UIManager.instance.HidePanel("GameLevelOverPanel");
		ModelLevel_Gamelevel.Show(false);
		host.Wait(2f);
		Assert.Contains("wenb label=\"Story 2: the enemy is ahead.\"", host.Show("storyCheck"));
		host.Wait(6f);
		string map = host.Show("Game_LevelPanel/mGrid");
		Assert.Contains("star3 sprite=\"star\"", map);
		Assert.Contains("levelStatus sprite=\"red_star\"\n    levelIdLabel label=\"2\"", map);
		host.Run("tap UIBigGiftCome.OnClose");

		GameDataManager.setVal(G_DataType.LEVELID, 0);
		GameConfig.gameInterface.ShowGameSuccessPanel();
		host.Wait(2f);
		Assert.Contains("no active object", host.Show("LevelOverRewardUI"));
		UIManager.instance.HidePanel("GameLevelOverPanel");
		UIManager.instance.HidePanel(ModelLevel_Gamelevel.Name, false);
	}
}
