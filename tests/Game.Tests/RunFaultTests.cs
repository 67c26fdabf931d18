using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Faults of the run found by playing it.
public class RunFaultTests
{
	// Level 2 (run 500 m) lost and retried from the failure screen: the retry starts the run in its
	// scene again (Player.Restart shows the start road, whose StartManager clears the run's values
	// as it is enabled), so the level's distance, the coins and the lives start over.
	[Fact]
	public void ALevelsRetryStartsItsDistanceCoinsAndLivesOver()
	{
		string output = Play.Run("wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\ntap RolePropertyPanel.OnClickStartGame\nwait 6\n"
			+ "tap ModelLevel_ReadDatas.SaveLevelUnlockTo 2\ntap GameLevelDescUI.Show 2\ntap GameLevelDescUI.OnStart\nwait 6\nshow GameRunUI/Top\nwait 26\n"
			+ "show GameRunUI/Top\nshow mTaskItemInfo/labMsg\ntap UIBigGifts.OnClose\ntap NoteUpgradeUI.OnClose\nwait 1\ntap GameLevelOverUI.OnClickBtnLeft\n"
			+ "click NoteUpgradeUI/button1\nwait 2.5\nshow GameRunUI/Top\nshow mTaskItemInfo/labMsg\nquit\n", Play.NewDataDir());
		int[] lives = Regex.Matches(output, "\nTop\n(.*\n)*?  labKiller").Select(m => Regex.Matches(m.Value, "sprite=\"geme_level\"").Count).ToArray();
		int[] coins = Regex.Matches(output, "labCoin label=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		int[] metres = Regex.Matches(output, "labMsg label=\"(\\d+)/500\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.Equal(0, lives[1]);
		Assert.True(lives[2] >= lives[0] && lives[0] > 0);
		Assert.True(coins[2] < coins[1]);
		Assert.True(metres[1] < metres[0]);
		Assert.DoesNotContain("Exception", output);
	}
}
