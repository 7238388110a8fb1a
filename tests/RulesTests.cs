/*
 * Calls the game's rule helpers directly: mode names and their cycle, settings labels, pickup
 * levels, the spawner's columns and lowest column, the lobby list, gestures and the loading
 * spinner. Most tests first start a menu or a game.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void GameModesTranslateParseAndCycle()
	{
		foreach (GameManager.GameMode mode in Enum.GetValues<GameManager.GameMode>())
		{
			// The lobby's game mode caption is the translated name without the dash.
			Assert.Equal(mode, GameManager.ParseGamemode(GameManager.TranslateGameMode(mode).Replace(" - ", " ").ToUpper()));
			Assert.Equal(mode, GameManager.GetPreviosGameMode(GameManager.GetNextGameMode(mode)));
		}
		Assert.Equal("Arcade - Medium", GameManager.TranslateGameMode(GameManager.GameMode.ArcadeMiddle));
		// The dashed caption is not matched as it stands; it parses to ClassicEasy, not
		// ArcadeEasy.
		Assert.Equal(GameManager.GameMode.ClassicEasy, GameManager.ParseGamemode("Arcade - Easy"));
		GameManager.GameMode walk = GameManager.GameMode.ClassicEasy;
		string order = string.Empty;
		// Seven steps from ClassicEasy visit the other six modes once and wrap back to it.
		for (int i = 0; i < 7; i++)
			order += (walk = GameManager.GetNextGameMode(walk)) + " ";
		Assert.Equal("ClassicMiddle ClassicHard ArcadeEasy ArcadeMiddle ArcadeHard FitTheGap ClassicEasy ", order);
	}

	[Fact]
	public void SettingsLabels()
	{
		Assert.Equal("On", Settings.TranslateBool(true));
		Assert.Equal("Off", Settings.TranslateBool(false));
		// 0.1 to 0.3 in steps of 0.05 give five labels; 0.12 lies between steps and gives Error.
		Assert.Equal(new[] { "++", "+", "/", "-", "--", "Error" }, new[] { 0.1f, 0.15f, 0.2f, 0.25f, 0.3f, 0.12f }.Select(Settings.Translate_GS_Sensivity));
	}

	[Fact]
	public void PickupLevelsUpgradeUpToTheMaximumAndReset()
	{
		Game.Start();
		Pickup pickups = Game.Find<MenuNavigation>("MenuNavigation").pickupPref.GetComponent<Pickup>();
		// Shield is the second pickup: five upgrades stop it at 3, and an unknown name changes
		// nothing.
		for (int i = 0; i < 5; i++)
			pickups.UpgradePickups("Shield");
		pickups.UpgradePickups("Nothing");
		Assert.Equal(new[] { 1, 3, 1, 1 }, pickups.Pickups.Select(p => p.pickup_level));
		pickups.ResetPickups();
		Assert.All(pickups.Pickups, p => Assert.Equal(1, p.pickup_level));
	}

	[Fact]
	public void ColumnsAndTheLowestPoint()
	{
		WallSpawn spawn = Game.StartGame("choose ClassicBox 0");
		// x of -7, 0 and 7 give columns 0, 7 and 14; -8 gives 1.
		Assert.Equal(new[] { 0, 7, 14, 1 }, new[] { -7f, 0f, 7f, -8f }.Select(spawn.GetArrayIndex));
		// A flat row, or one with a single higher column, has no lowest point (-1); column 9 at 2
		// among 3s is found.
		spawn.currentheigths = new int[15];
		Assert.Equal(-1, spawn.isLowestPoint());
		spawn.currentheigths = Enumerable.Repeat(3, 15).ToArray();
		spawn.currentheigths[4] = 6;
		Assert.Equal(-1, spawn.isLowestPoint());
		spawn.currentheigths[9] = 2;
		Assert.Equal(9, spawn.isLowestPoint());
		spawn.currentheigths[11] = 1;
		// With column 9 at 2 and column 11 at 1, twenty calls return both and nothing else.
		Assert.Equal(new[] { 9, 11 }, Enumerable.Range(0, 20).Select(i => spawn.isLowestPoint()).Distinct().OrderBy(i => i));
	}

	[Fact]
	public void LobbyListAddsEveryJoinerAndRemovesTheFirstOfAName()
	{
		Game.Start();
		MenuNavigation nav = Game.Find<MenuNavigation>("MenuNavigation");
		nav.ShowPanel(nav.mpLobbyScreen);
		nav.SetPlayerList("Alice (Host)\nBob");
		nav.PlayerJoined("Bob");
		Assert.Equal(new[] { "Alice (Host)", "Bob", "Bob" }, nav.joined_players);
		nav.PlayerLeaved("Bob");
		// PlayerJoined keeps duplicates and PlayerLeaved drops one Bob; the frame lets the rows
		// update before counting.
		Game.Do("frames 1");
		Assert.Equal(new[] { "Alice (Host)", "Bob" }, nav.joined_players);
		Assert.Equal(2, nav.mpUserList.Cast<Transform>().Count());
	}

	[Fact]
	public void GesturesRaiseOneEventATouch()
	{
		Game.Start();
		Game.Do("click Settings", "choose ControlBox 3", "click Back", "click Play", "choose ClassicBox 0", "frames 1");
		PlayerController player = Game.Find<PlayerController>("Player_Obj");
		Input.SetTouches(new Touch { position = new Vector2(1500, 500), deltaPosition = new Vector2(100, 10), phase = TouchPhase.Moved });
		Game.Do("frames 1", "touch 1500 500", "frames 1");
		Assert.Equal(0, player.current_x_pos);
		// A press held three frames moves one column; thirteen taps from 0 stop at -8, not -13.
		Game.Do("release", "frames 1", "touch 100 500", "frames 3", "release", "frames 1");
		Assert.Equal(-1, player.current_x_pos);
		for (int i = 0; i < 12; i++)
			Game.Do("touch 100 500", "frames 1", "release", "frames 1");
		Assert.Equal(-8, player.current_x_pos);
	}

	[Fact]
	public void LoadingIndicatorSpinsOnTheLoadingPanel()
	{
		Game.Start();
		Game.Find<MenuNavigation>("MenuNavigation").ShowLoadingPanel();
		Game.Do("frames 10");
		// Ten frames turn the spinner to 10 degrees, one per frame.
		Assert.Equal(10f, GameObject.Find("LoadingIndicator").transform.eulerAngles.z);
	}
}
