using System.Linq;
using Xunit;

// The map's third chapter, whose levels put the school bus on the road ahead of the player: level 9
// protects it for 30 s, level 10 fights the boss that rides ahead of it, level 11 the QTE boss; each
// won, and lost when the bus is destroyed (the revive offer closed, the failure screen).
public class BossLevelTests
{
	const string ToTheMap = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
		+ "tap RolePropertyPanel.OnClickStartGame\nwait 6\ntap ModelLevel_ReadDatas.SaveLevelUnlockTo 11\n";

	const string Lost = "tap UIBigGifts.OnClose\nshow NoteUpgradeUI/labTitle\ntap NoteUpgradeUI.OnClose\nwait 1\n"
		+ "show GameLevelOverPanel/rlWin/spResult\n";

	const string Retry = "tap GameLevelOverUI.OnClickBtnLeft\nclick NoteUpgradeUI/button1\n";

	static string[] Shows(string output) { return output.Split("\nscene "); }

	static void AssertLostThenWon(string[] shows, int lost)
	{
		Assert.Contains("labTitle label=\"复 活\"", shows[lost]);
		Assert.Contains("spResult sprite=\"Notreached\"", shows[lost + 1]);
		Assert.Contains("spResult sprite=\"winner\"", shows[shows.Length - 1]);
	}

	// Three bombs reach the bus in the 30 s, each taking 10 of its 25 HP; the shield takes the
	// second's blow and the bus is kept to the end. Played again without the shield, the third
	// destroys it.
	[Fact]
	public void TheProtectLevelIsWonWhenTheBusLastsItsTimeAndLostWhenItIsDestroyed()
	{
		string output = Play.Run(ToTheMap + "tap GameLevelDescUI.Show 9\nshow GameLevelDescPanel/mUI/labTarget\n"
			+ "tap GameLevelDescUI.OnStart\nwait 14\ntap GameRunUI.OnClickShield\nwait 40\nshow GameLevelOverPanel/rlWin/spResult\n"
			+ "tap LevelOverRewardUI.OnCollect\nwait 1\ntap GameLevelOverUI.OnClickBtnRight\nwait 13\ntap UIBigGifts.OnClose\n"
			+ "tap GameLevelDescUI.Show 9\ntap GameLevelDescUI.OnStart\nwait 35\n" + Lost + "quit\n", Play.NewDataDir());
		string[] shows = Shows(output);
		Assert.Contains("labTarget label=\"Protect the school bus for 30 s\"", shows[1]);
		Assert.Contains("spResult sprite=\"winner\"", shows[2]);
		Assert.Contains("labTitle label=\"复 活\"", shows[3]);
		Assert.Contains("spResult sprite=\"Notreached\"", shows[4]);
		Assert.DoesNotContain("Exception", output);
	}

	// The boss falls ahead of the bus and strikes it every 4 s, three blows destroy it; retried, a
	// fire arrow (Alpha1) while it winds up takes half its 250 HP, and five swipes across it in its
	// next wind-up the rest: it dies and the level is won.
	[Fact]
	public void TheBossLevelsBossDestroysTheBusAndTheSkillsAndSwipesBeatIt()
	{
		string swipes = string.Concat(Enumerable.Repeat("swipe 640 20 640 700\n", 8));
		string output = Play.Run(ToTheMap + "tap GameLevelDescUI.Show 10\ntap GameLevelDescUI.OnStart\nwait 20\n" + Lost + Retry
			+ "wait 3.5\nkey Alpha1\nwait 3\nshow bossBlood/slider\nwait 2.4\n" + swipes + "wait 15\nshow GameLevelOverPanel/rlWin/spResult\nquit\n",
			Play.NewDataDir());
		string[] shows = Shows(output);
		AssertLostThenWon(shows, 1);
		Assert.Matches("slider value=0\\.4[0-9]", shows[3]);
		Assert.DoesNotContain("Exception", output);
	}

	// The QTE boss's first QTE (a new save's, which waits) tapped: the player's blow takes most of
	// its HP; the next one missed, the stones it drops destroy the bus. Retried, its two QTEs tapped
	// in time beat it.
	[Fact]
	public void TheQteBossIsBeatenThroughItsQtesAndItsStonesDestroyTheBus()
	{
		const string Tap = "click qteContainer/BossHit(Clone)\n";
		string output = Play.Run(ToTheMap + "tap GameLevelDescUI.Show 11\ntap GameLevelDescUI.OnStart\nwait 10\n" + Tap
			+ "wait 3\nshow bossBlood/slider\nwait 17\n" + Lost + Retry + "wait 9.2\n" + Tap + "wait 11.5\n" + Tap
			+ "wait 15\nshow GameLevelOverPanel/rlWin/spResult\nquit\n", Play.NewDataDir());
		string[] shows = Shows(output);
		Assert.Matches("slider value=0\\.1[0-9]", shows[1]);
		AssertLostThenWon(shows, 2);
		Assert.DoesNotContain("Exception", output);
	}
}
