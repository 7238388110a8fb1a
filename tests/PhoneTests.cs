/*
 * Runs the game as an Android build and checks what reaches the social services: achievements,
 * leaderboard scores and the highscore download counter. Each test drives menus with commands and
 * reads the screen or the printed output.
 */
using UnityEngine;
using Xunit;

public class PhoneTests
{
	[Fact]
	public void PhoneStartsWithTouchButtonsAndReportsToPlayGames()
	{
		// The Android argument brings up PlayServices and hides Exit.
		Game.Start(null, RuntimePlatform.Android);
		Assert.NotNull(GameObject.Find("PlayServices"));
		Assert.Null(GameObject.Find("Exit"));
		Game.Do("click Settings");
		Assert.Contains("ControlBox: Touch-Buttons", Game.Screen);
		Assert.NotNull(GameObject.Find("PhoneHint"));
		// Buying a character, a block style and a pickup each prints an achievement, and
		// Achievements lists all three in that order.
		string printed = Game.Printed("type MultiplayerNameBox 13061998", "click SetCoins", "click Back", "click Shop", "click Ninja", "click Wood", "click Shield", "click Back", "click DownloadScores", "click Achievements");
		foreach (string id in new[] { "ACHIEVEMENT_ID_CHARACTER_UNLOCKED", "ACHIEVEMENT_ID_BLOCK_STYLE_UNLOCKED", "ACHIEVEMENT_ID_PLACEHOLDER" })
			Assert.Contains("Social: achievement " + id, printed);
		Assert.Contains("Achievements: ACHIEVEMENT_ID_CHARACTER_UNLOCKED, ACHIEVEMENT_ID_BLOCK_STYLE_UNLOCKED, ACHIEVEMENT_ID_PLACEHOLDER", printed);
		Assert.Contains("DownloadScores: Download GooglePlay Highscores: 0 / 6", Game.Screen);
		// Collecting coin 0 prints the coin achievement; after the crush, two frames send the
		// score of 1 to the middle classic board.
		Game.Do("click Play", "choose ClassicBox 1", "frames 1");
		Assert.Contains("Social: achievement ACHIEVEMENT_COLLECT_COIN_ID", Game.Printed(() => Game.Collect(0)));
		Game.Crush();
		printed = Game.Printed("frames 2");
		Assert.Contains("Social: score 1 on LEADERBOARD_CLASSIC_MIDDLE_ID", printed);
		Assert.Contains("Social: achievement ACHIEVEMENT_COINS_50_ID", printed);
		Game.Do("click BACK TO MAIN MENU");
		Assert.Contains("Leaderboards: LEADERBOARD_CLASSIC_MIDDLE_ID: 1", Game.Printed("click Leaderboard"));
	}

	[Fact]
	public void EachModeReportsToItsLeaderboardOnlyOnAPhone()
	{
		string[] boards = { "CLASSIC_EASY", "CLASSIC_MIDDLE", "CLASSIC_HARD", "ARCADE_EASY", "ARCADE_MIDDLE", "ARCADE_HARD", "FIT_THE_GAP" };
		string[] commands = { "choose ClassicBox 0", "choose ClassicBox 1", "choose ClassicBox 2", "choose ArcadeBox 0", "choose ArcadeBox 1", "choose ArcadeBox 2", "click FitTheGap" };
		// boards[i] and commands[i] must stay aligned, since each pass restarts on Android, starts
		// that mode and expects its board.
		for (int i = 0; i < boards.Length; i++)
		{
			Game.Start(null, RuntimePlatform.Android);
			Game.Do("click Play", commands[i], "frames 1");
			Game.Crush();
			Assert.Contains(" on LEADERBOARD_" + boards[i] + "_ID", Game.Printed("frames 2"));
		}
		// Without the Android argument, coins, the crush, the menu return and the Robot click
		// print nothing with Social.
		Game.StartGame("choose ClassicBox 0");
		Game.Crush();
		Assert.DoesNotContain("Social", Game.Printed(() => Game.Collect(0)) + Game.Printed("frames 2", "click BACK TO MAIN MENU", "click Shop", "click Robot"));
	}
}
