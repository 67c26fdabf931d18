/*
 * Boots the game from a new data directory and checks the loading scene partway through, the menu
 * scene it ends in, and the configs and error count of the shared menu host.
 */
using System.Linq;
using Xunit;

public class BootTests
{
	[Fact]
	public void LoadingGameShowsTheLoadAndLoadsTheMenuScene()
	{
		string output = Play.Run("wait 2.2\nshow\nwait 0.8\nshow\nquit\n", Play.NewDataDir());
		string[] shows = output.Split("\nscene ");
		// Each piece after the split begins with the scene's index and name, so the loading
		// scene's show is found by that prefix.
		string loading = shows.First(s => s.StartsWith("0 loading\n"));
		Assert.Contains("labProgress label=\"50 %\"", loading);
		Assert.Contains("spProgress sprite=\"\" fill=0.50", loading);
		Assert.StartsWith("1 menu\n", shows.Last());
		Assert.DoesNotContain("LoadingGame", shows.Last());
		Assert.Contains("StepLoggerManager: SendStep 3", output);
	}

	[Fact]
	public void TheMenuSceneShowsTheMainMenuWithTheConfigsLoaded()
	{
		string output = Play.Run("wait 4\nshow\ntap UIBigGifts.OnClose\ntap UIManager.GetTopPanel\nquit\n", Play.NewDataDir());
		Assert.Contains("\n  SelectModePanel [SelectModePanel]\n", output.Split("\nscene ").Last());
		Assert.Contains("tapped UIManager.GetTopPanel = SelectModePanel", output);
		Assert.DoesNotContain("Exception", output);

		Host host = Menu.Host;
		// Menu.Host is shared between tests, and this counts the engine errors logged while it
		// booted.
		Assert.Equal(0, Menu.EngineErrorsAfterBoot);
		Assert.Equal(6, RoleConfig.RoleCount);
		Assert.Equal((int)ItemID.ROLE1, RoleConfig.getRoleShownConfig(ItemID.ROLE1).roleId);
		Assert.NotNull(SevenDayLoginManager.instance.GetSevenDayRewardVO(1));
	}
}
