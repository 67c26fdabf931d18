using System;
using System.Linq;
using Xunit;

// The boss battle (scene 5) from its line-up to both results, and the arena lobby.
public class PveTests
{
	// A new save's first battle, as its guide leads: helper hero 104 and pet 32, the boss's QTE
	// tapped, the helper's skill, then finger taps on the boss; the rewards, the gift push and the
	// event rank, and back to the menu (scene 2).
	static readonly string FirstBattle = "wait 4\ntap UIBigGifts.OnClose\ntap UIPVESelect.Show\n"
		+ "tap UIPVESelect.OnClickShowAllHero\ntap UIPVESelect.OnClickTeachHero 104\n"
		+ "tap UIPVESelect.OnClickShowAllPet\ntap UIPVESelect.OnClickTeachPet 32\nwait 1\n"
		+ "tap UIPVESelect.OnClickEnterGame\nwait 20\nshow QTEContainer\n"
		+ string.Concat(Enumerable.Repeat("tap BossHitPve.OnClickBoss\n", 5))
		+ "wait 5\nshow UIPVEGameRun\ntap UIPVEGameRun.OnClickUseRole2Skill1\nwait 3\nshow BloodBoss\n"
		+ string.Concat(Enumerable.Repeat("key Mouse0\nwait 0.1\n", 10))
		+ "wait 6\ntap UIPVEFightAccount.OnClickWinGetBox\nwait 3\nshow UIPVEFightAccount\n"
		+ "tap UIPVEFightAccount.OnClose\ntap UIPVEGiftPush.OnClickAgain\ntap UIGameOverTwoYears.OnClose\nwait 4\n";

	// The won battle's event rank (UIGameOverTwoYears) shows the player's rank and score as the
	// ranking-event server answers them a frame after the score was sent.
	[Fact]
	public void TheFirstBattleIsWonAndItsRewardsAreKeptInTheSave()
	{
		string dir = Play.NewDataDir();
		string[] shows = Play.Run(FirstBattle.Replace("tap UIGameOverTwoYears.OnClose", "wait 0.1\nshow UIGameOverTwoYears\ntap UIGameOverTwoYears.OnClose")
			+ "show\nquit\n", dir).Split("\nscene ");
		Assert.Contains("UIPVEQTE(Clone) [BossHitPve]", shows[1]);
		Assert.Contains("BloodRole2\n    icon sprite=\"hero5_large\"\n    progress sprite=\"\" fill=0.00\n    blood label=\"1/1000\"", shows[2]);
		Assert.Contains("blood label=\"10000/100000\"", shows[3]);
		Assert.Contains("spIcon sprite=\"coin\"\n          labCount label=\"x2000\"", shows[4]);
		Assert.Contains("m_labelScore label=\"当前积分：0\"", shows[5]);
		Assert.Contains("m_labelRank label=\"当前排名：1\"", shows[5]);
		Assert.StartsWith("2 menu2\n", shows[6]);
		Assert.DoesNotContain("Exception", string.Join("", shows));

		string after = Play.Run("wait 4\ntap UIPVESelect.Show\nshow UIPVESelect/labCoin\nquit\n", dir);
		Assert.Contains("labCoin label=\"7000\"", after);
	}

	// The second battle, after the role hub has given the first hero (a line-up of 132): lost, its
	// gift push offers (with this seed) the sixth hero, 105, at its unlock price; back in the menu,
	// the event rank shows the best score the ranking-event server kept.
	[Fact]
	public void ASecondBattleActsOnSkillsAndPauseAndIsLostBackToTheMenu()
	{
		string output;
		Environment.SetEnvironmentVariable("GAME_SEED", "8");
		try
		{
			output = Play.Run(FirstBattle + "tap UIBigGifts.OnClose\ntap SelectModePanel.OnClickClassicMode\ntap UIBigGifts.OnClose\n"
				+ "tap RolePropertyPanel.OnClose\ntap UIPVESelect.Show\nshow TotalFight\ntap UIPVESelect.OnClickEnterGame\n"
				+ "wait 5\ntap UIPVEGameRun.OnClickUseRole1Skill1\nwait 1\nshow BloodBoss\n"
				+ "tap UIPVEGameRun.OnPause\ntap UIManager.GetTopPanel\nwait 1\ntap UnityEngine.Time.get_timeScale\n"
				+ "tap UIPVEPause.OnContinue\nwait 1\ntap UnityEngine.Time.get_timeScale\n"
				+ "wait 60\nshow UIPVEGiftPush\ntap UIPVEGiftPush.OnClose\nwait 4\nshow\ntap UIActivityTwoYears.Show\n"
				+ "type Online_registered_Panel/m_input 小明\ntap UIRegisteredTwoYears.OnClickSure\nwait 0.1\nshow Online_activity_Panel\nquit\n", Play.NewDataDir());
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SEED", null);
		}
		string[] shows = output.Split("\nscene ");
		Assert.Contains("TotalFight label=\"132\"", shows[5]);
		Assert.Contains("blood label=\"90000/100000\"", shows[6]);
		Assert.Contains("tapped UIManager.GetTopPanel = UIPVEPause", output);
		Assert.Contains("tapped UnityEngine.Time.get_timeScale = 0\ntapped UIPVEPause.OnContinue", output);
		Assert.Contains("role6_UI [UIRoleController]", shows[7]);
		Assert.Contains("bt_label_1 label=\"再次挑战\"", shows[7]);
		Assert.Contains("label_littleTip label=\"是否花费18元立即召唤Hero 6即可复活继续战斗！\"", shows[7]);
		Assert.StartsWith("2 menu2\n", shows[8]);
		Assert.Contains("labCoin label=\"7000\"", shows[8]);
		Assert.Contains("name0 label=\"小明\"\n    fighting0 label=\"132\"\n    score0 label=\"132\"", shows[9]);
		Assert.Contains("m_labelScore label=\"积分：132\"", shows[9]);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void TheArenaLobbysButtonsActAndItsCloseReturnsToTheRoleHub()
	{
		string output = Play.Run("wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickClassicMode\ntap UIBigGifts.OnClose\n"
			+ "tap RolePropertyPanel.OnClickEnterPVP\ntap UIManager.GetTopPanel\ntap PvpMainPanel.OnClickRank\nshow AlertTip\n"
			+ "tap PvpMainPanel.OnClickFight Rival2\nshow AlertTip\ntap PvpMainPanel.OnClickShop\ntap UIManager.GetTopPanel\n"
			+ "tap ShopUI.OnClose\ntap PvpMainPanel.OnClose\ntap UIManager.GetTopPanel\n"
			+ "tap RolePropertyPanel.OnClickEnterPVP\ntap PvpMainPanel.OnClickBatchUp\ntap UIManager.GetTopPanel\nquit\n", Play.NewDataDir());
		Assert.Contains("tapped UIManager.GetTopPanel = Arena01_PvpMainPanel", output);
		Assert.Contains("AlertTip label=\"进入排行榜界面\"", output);
		Assert.Contains("AlertTip label=\"挑战Rival2\"", output);
		Assert.Contains("tapped UIManager.GetTopPanel = StoreUI", output);
		Assert.Contains("tapped PvpMainPanel.OnClose\ntapped UIManager.GetTopPanel = RolePropertyPanel", output);
		Assert.Contains("tapped PvpMainPanel.OnClickBatchUp\ntapped UIManager.GetTopPanel = Arena04_FightPreparePanel", output);
	}
}
