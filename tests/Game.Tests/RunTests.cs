using PetSystem;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The classic run, started from the role hub on a new save: its first piece is the tutorial road,
// whose prompts stop the player until the key they ask for (left, right, up, down) is pressed.
public class RunTests
{
	const string Start = "wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickClassicMode\nwait 1\ntap RolePropertyPanel.OnClickStartGame\nwait 5\n";
	const string Tutorial = "key A\nwait 1\nkey D\nwait 1\nkey W\nwait 1.5\nkey S\n";

	// The label's text each time `show` printed the object at that path.
	static int[] Shown(string output, string name)
	{
		return Regex.Matches(output, "\n *" + name + " label=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
	}

	[Fact]
	public void KeysMoveThePlayerAlongTheTrackAndTheHudCountsTheCoins()
	{
		string output = Play.Run(Start + "show labCoin\nwait 1\nshow labCoin\nkey A\nwait 1\nshow labCoin\nkey D\nwait 1\nkey W\nwait 1.5\nshow labCoin\nkey S\nwait 8\nshow Road\nquit\n", Play.NewDataDir());
		int[] coins = Shown(output, "labCoin");
		Assert.Equal(8, coins[0]);
		Assert.Equal(8, coins[1]);
		Assert.True(coins[2] > coins[1]);
		Assert.True(coins[3] > coins[2]);
		string road = output.Split("\nscene ").Last();
		Assert.Contains("scene10_", road);
		Assert.DoesNotContain("Exception", output);
	}

	// Revived after the first death and kept alive with the protect key, the run goes on past 600 m
	// (a street of four pieces at a time, the scene change between the maps) and still gives coins.
	[Fact]
	public void ARevivedRunLaysItsRoadOnAndKeepsGivingCoins()
	{
		string protect = string.Concat(Enumerable.Repeat("key Keypad0\nwait 2.5\n", 10));
		string output = Play.Run(Start + Tutorial + "wait 25\ntap UIBigGifts.OnClose\nwait 0.5\ntap NoteUpgradeUI.OnResurrect\n"
			+ protect + protect + "show labCoin\n" + protect + "show labCoin\nquit\n", Play.NewDataDir());
		int[] coins = Shown(output, "labCoin");
		Assert.True(coins[1] > coins[0]);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void APropSpendsOneOwnedAndASkillKillsTheEnemyAhead()
	{
		string output = Play.Run(Start + Tutorial + "wait 1\nshow btnProp3/Label\ntap GameRunUI.OnClickShield\nshow btnProp3/Label\ntap ItemsFactory.GetItemValue ITEM_PROTECT\n"
			+ "tap GameRunUI.OnClickShield\nshow NoticeBuyPropUI/labPrice\ntap NoticeBuyPropUI.OnClose\n"
			+ "key Keypad1\ntap ItemsFactory.GetItemValue ITEM_DOUBLEATTACK\nwait 0.8\nkey Alpha1\nwait 2\nshow labKiller\ntap ItemsFactory.UseItem ITEM_ADDBLOOD 3\nquit\n", Play.NewDataDir());
		Assert.Equal(new[] { 1, 0 }, Regex.Matches(output, "Label label=\"x(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)));
		// The shield's 10 s and the grow line's first 1 %; the double attack's key gives its 10 s.
		Assert.Equal(new[] { "10.1", "10" }, Regex.Matches(output, "tapped ItemsFactory.GetItemValue = (.*)\n").Select(m => m.Groups[1].Value));
		Assert.Equal(new[] { 1 }, Shown(output, "labKiller"));
		// A healing pickup, the last item type, has its own timer.
		Assert.Contains("tapped ItemsFactory.UseItem = True", output);
		// None left, the shield's offer: five at its pay row's 10 diamonds each.
		Assert.Equal(new[] { 50 }, Shown(output, "labPrice"));
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void APauseStopsTheRunAndLeadsBackToTheMenu()
	{
		string output = Play.Run(Start + "key A\nwait 0.5\ntap GameRunUI.OnClickPaueGame\nwait 0.1\nshow labDistance\nwait 1\nshow labDistance\ntap GamePauseUI.OnClose\nwait 1\n"
			+ "tap GameRunUI.OnClickPaueGame\nwait 0.1\nshow labDistance\ntap GamePauseUI.OnRestartGame\nwait 3\nshow\nquit\n", Play.NewDataDir());
		int[] distance = Shown(output, "labDistance");
		Assert.Equal(distance[0], distance[1]);
		Assert.True(distance[2] > distance[1]);
		string menu = output.Split("\nscene ").Last();
		Assert.StartsWith("2 menu2\n", menu);
		Assert.Contains("\n  SelectModePanel [SelectModePanel]\n", menu);
		Assert.DoesNotContain("GameRunUI", menu);
	}

	[Fact]
	public void DeathOffersTheReviveThenTheResultAndTheRunsCoinsStayInTheSave()
	{
		string dir = Play.NewDataDir();
		string output = Play.Run(Start + Tutorial + "wait 25\ntap UIBigGifts.OnClose\nwait 0.5\nshow NoteUpgradeUI/labTitle\ntap NoteUpgradeUI.OnClose\nwait 0.5\nshow ScoreCountUI\n"
			+ "tap ScoreCountUI.ShowRank\nwait 0.1\ntap RankUIV2.OnClose\ntap ScoreCountUI.OnClose\nwait 3\nquit\n", dir);
		Assert.Contains("labTitle label=\"复 活\"", output);
		int coins = Shown(output, "labCoin").Single();
		Assert.True(coins > 12);
		int distance = Shown(output, "labDistance").Single();
		Assert.True(distance > 100);
		// The run's score (a fifth of the coins and six tenths of the distance), two for each coin and
		// the score's small bonus (BufferManager.CalcScore).
		Assert.InRange(Shown(output, "labScore").Single() - (int)(2.2f * coins + 0.6f * distance), 0, 3);
		Assert.Contains("waited 3 s; scene 2 menu2", output);

		// The second run's result opens the rank again: a new panel, as the save marks it opened before.
		string restart = Play.Run("wait 4\ntap UIBigGifts.OnClose\ntap SelectModePanel.OnClickClassicMode\nwait 1\nshow labCoin\ntap RolePropertyPanel.OnClickStartGame\nwait 30.5\n"
			+ "tap NoteUpgradeUI.OnClose\nwait 0.5\ntap ScoreCountUI.ShowRank\nwait 0.1\nquit\n", dir);
		Assert.Equal(new[] { 5000 + coins }, Shown(restart, "labCoin"));
		Assert.DoesNotContain("Exception", restart);
	}

	// A new save that holds what a purchase leaves: the item's count and level (ItemManager's keys)
	// and, for a pet, the pet that goes along.
	static string SaveHolding(int itemId, bool goesAlong = false)
	{
		string dir = Play.NewDataDir(), menu = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		try
		{
			PlayerPrefs.SetString(MD5Code.Encode("ItemCount_" + itemId), MD5Code.Encode("1"));
			PlayerPrefs.SetString(MD5Code.Encode("ItemLevel_" + itemId), MD5Code.Encode("1"));
			if (goesAlong)
				PetManager.SharedPetManager().m_ActivePetId = itemId;
		}
		finally { Environment.SetEnvironmentVariable("GAME_DATA_DIR", menu); }
		return dir;
	}

	[Fact]
	public void AnOwnedMechCarriesThePlayerThroughItsSkillAndThenCoolsDown()
	{
		string output = Play.Run(Start + Tutorial + "wait 1\ntap GameRunUI.OnClickMechSkill\nwait 0.5\nshow m_mechContainer\nwait 4\nshow Player\n"
			+ "tap GameRunUI.OnClickMechSkill\nshow AlertTip\nquit\n", SaveHolding(110));
		string[] shown = output.Split("\nscene 3 game\n");
		Assert.StartsWith("m_mechContainer\n  Mech_1(Clone) [MechModelControl]\n    Player\n      m_playerContainer [ModelControl]\n", shown[1]);
		Assert.Contains("\n  m_playerContainer [ModelControl]\n", shown[2]);
		Assert.Contains("\n  petPoint\n  playerCollider\n", shown[2]);
		Assert.Contains("AlertTip label=\"道具暂时不可用\"", shown[3]);
		Assert.DoesNotContain("Exception", output);
	}

	// The pet's skill (key Alpha3) by its pet's place among the pets: the sixth and seventh pets take
	// the wave and the plane of the merged numbering.
	[Theory]
	[InlineData(34, "skill_pet_coin", 0, 15)]
	[InlineData(36, "skill_pet_wave", 1, 0)]
	[InlineData(37, "skill_pet_plane", 1, 0)]
	public void EachPetsSkillActsOnTheRoadAhead(int pet, string skill, int killed, int petCoins)
	{
		string output = Play.Run(Start + Tutorial + "wait 1.8\nshow labCoin\nkey Alpha3\nwait 0.2\nshow " + skill + "\nwait 2.3\nshow labKiller\nshow labCoin\nquit\n",
			SaveHolding(pet, true));
		Assert.Contains("\n" + skill + " [", output);
		Assert.Equal(killed, Shown(output, "labKiller").Single());
		int[] coins = Shown(output, "labCoin");
		Assert.True(coins[1] - coins[0] >= petCoins);
		Assert.DoesNotContain("Exception", output);
	}
}
