using Xunit;

// The map's third chapter, whose level 9 puts the school bus on the road ahead of the player and
// protects it for 30 s: won, and lost when the bus is destroyed (the revive offer closed, the
// failure screen).
public class BossLevelTests
{
	const string ToTheMap = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
		+ "tap RolePropertyPanel.OnClickStartGame\nwait 6\ntap ModelLevel_ReadDatas.SaveLevelUnlockTo 11\n";

	const string Lost = "tap UIBigGifts.OnClose\nshow NoteUpgradeUI/labTitle\ntap NoteUpgradeUI.OnClose\nwait 1\n"
		+ "show GameLevelOverPanel/rlWin/spResult\n";

	static string[] Shows(string output) { return output.Split("\nscene "); }

	// Three bombs reach the bus in the 30 s, each taking 10 of its 25 HP; the shield takes the
	// second's blow and the bus is kept to the end. Played again without the shield, the third
	// destroys it.
	[Fact]
	public void TheProtectLevelIsWonWhenTheBusLastsItsTimeAndLostWhenItIsDestroyed()
	{
		string output = Play.Run(ToTheMap + "tap GameLevelDescUI.Show 9\nshow GameLevelDescPanel/mUI/labTarget\n"
			+ "tap GameLevelDescUI.OnStart\nwait 9\ntap GameRunUI.OnClickShield\nwait 40\nshow GameLevelOverPanel/rlWin/spResult\n"
			+ "tap LevelOverRewardUI.OnCollect\nwait 1\ntap GameLevelOverUI.OnClickBtnRight\nwait 13\ntap UIBigGifts.OnClose\n"
			+ "tap GameLevelDescUI.Show 9\ntap GameLevelDescUI.OnStart\nwait 30\n" + Lost + "quit\n", Play.NewDataDir());
		string[] shows = Shows(output);
		Assert.Contains("labTarget label=\"Protect the school bus for 30 s\"", shows[1]);
		Assert.Contains("spResult sprite=\"winner\"", shows[2]);
		Assert.Contains("labTitle label=\"复 活\"", shows[3]);
		Assert.Contains("spResult sprite=\"Notreached\"", shows[4]);
		Assert.DoesNotContain("Exception", output);
	}
}
