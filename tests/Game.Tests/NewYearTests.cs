using Xunit;

// The New Year boss's level (-15, level data -14) played from its lobby: the boss's first QTE,
// the hits on its HP, the paid help, and the result that a win or a loss applies, back to the map
// and the lobby.
public class NewYearTests
{
	// A new save enters the boss level from its lobby and taps the first QTE's target (three hits of 100).
	const string Enter = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickAdventureMode\nwait 1\n"
		+ "tap RolePropertyPanel.OnClickStartGame\nwait 0.1\ntap ModelLevel_Gamelevel.OnClickNewYearActivity\nwait 12\n"
		+ "tap NewYearActivityPanel.OnClickEnterGame\nwait 8\nclick qteContainer/BossHit(Clone)\nwait 3\n";

	// A firecracker's hits anger the boss (below 1200 of 2000), whose help is offered and answers
	// unpaid; the last one takes it to its last beat (300), whose QTE beats it, and the win raises
	// the boss's level and gives a reward list.
	[Fact]
	public void TheBossBeatenRaisesItsLevelAndGivesItsRewards()
	{
		string output = Play.Run(Enter + "tap GameRunUI.OnClickYJBS\nshow btnProp5/Label\nwait 4\ntap NewYearActivityManager.get_CurOcaserBlood\n"
			+ "show bossBlood/slider\ntap GameRunUI.OnClickOcaserHelp\ntap NewYearActivityHelpPanel.OnClickAcceptHelp\ntap NoticeUI.OnConfirm\n"
			+ "wait 0.1\nshow NewYearActivityHelpPanel/labDescTxt\ntap NewYearActivityHelpPanel.OnClose\nwait 5\nclick qteContainer/BossHit(Clone)\n"
			+ "wait 13\nshow AlertTip\ntap NewYearActivityManager.get_CurOcaserLevel\ntap NewYearActivityResultPanel.OnClose\nwait 12\n"
			+ "show NewYearActivityPanel/LabTitleText\nquit\n", Play.NewDataDir());
		Assert.Contains("Label label=\"x1\"", output);
		Assert.Contains("tapped NewYearActivityManager.get_CurOcaserBlood = 700", output);
		Assert.Contains("slider value=0.35", output);
		Assert.Contains("PaymentSdk: Buy wakeRole (charge 55): unpaid", output);
		Assert.Contains("labDescTxt label=\"超级觉醒\"", output);
		Assert.Matches("AlertTip label=\"金币 x[12]00\\\\n", output);
		Assert.Contains("tapped NewYearActivityManager.get_CurOcaserLevel = 1", output);
		Assert.Contains("waited 12 s; scene 2 menu2\nscene 2 menu2\nLabTitleText label=\"New Year boss\"", output);
		Assert.DoesNotContain("Exception", output);
	}

	// The enemies the boss calls beat the player; the dizzy boss's tutorial waits for a touch (a
	// swipe across the boss: 12 more); the revive offer closed, the result adds the hits'
	// experience without a level.
	[Fact]
	public void ALostFightAddsItsHitsToTheBosssExperience()
	{
		string output = Play.Run(Enter + "wait 9\nswipe 440 360 840 360\nwait 25\ntap UIBigGifts.OnClose\ntap NoteUpgradeUI.OnClose\nwait 8\n"
			+ "show NewYearActivityResultPanel/LabFight\ntap NewYearActivityManager.get_CurOcaserExp\n"
			+ "tap NewYearActivityManager.get_CurOcaserLevel\ntap NewYearActivityResultPanel.OnClose\nwait 12\n"
			+ "show NewYearActivityPanel/LabTitleText\nquit\n", Play.NewDataDir());
		Assert.Contains("LabFight label=\"重新挑战\"", output);
		Assert.Contains("tapped NewYearActivityManager.get_CurOcaserExp = 312", output);
		Assert.Contains("tapped NewYearActivityManager.get_CurOcaserLevel = 0", output);
		Assert.Contains("LabTitleText label=\"New Year boss\"", output);
		Assert.DoesNotContain("Exception", output);
	}
}
