/*
 * Checks the menu scene and what it keeps in PlayerPrefs. A test writes prefs or changes settings,
 * then calls Game.Start(Game.Prefs) to start again on the same file, as a new process would. It
 * reads the values back from screen lines, UI components and prefs. The shop tests first type the
 * name 13061998 and click SetCoins, which leaves 1000 coins to spend.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuOpensWithStoredValuesAndShopLists()
	{
		Game.Start();
		PlayerPrefs.SetInt("high_score_ArcadeMiddle", 7);
		PlayerPrefs.SetInt("high_score_FitTheGap", 3);
		PlayerPrefs.SetInt("Current_Coins", 42);
		PlayerPrefs.SetInt("EffectSound", 30);
		PlayerPrefs.SetString("last_lan_ip", "127.0.0.1");
		PlayerPrefs.Save();
		Game.Start(Game.Prefs);

		Assert.NotNull(GameObject.Find("InitialPanel"));
		// Only the first panel is open at start; every other panel stays hidden.
		foreach (string hidden in new[] { "PlayPanel", "ShopPanel", "SettingsPanel", "MultiplayerPanel", "LobbyPanel", "LoadingPanel", "ErrorPanel", "PlayServices" })
			Assert.Null(GameObject.Find(hidden));
		// The coin count comes from the Current_Coins key.
		Assert.Contains("CoinDisplay: Coins: 42", Game.Screen);
		Game.Do("click Play");
		Assert.Contains("ArcadeBox: Arcade", Game.Screen);
		Assert.Contains("ClassicBox: Classic", Game.Screen);
		Assert.Contains("FitTheGap: Fit the gap - Highscore: 3", Game.Screen);
		// Each dropdown option carries its stored high score: ArcadeBox option 1 is the medium
		// mode, stored as ArcadeMiddle, and a mode with no stored score shows 0.
		Assert.Equal("Arcade Medium - Highscore: 7", Game.Find<Dropdown>("ArcadeBox").options[1].text);
		Assert.Equal("Classic Hard - Highscore: 0", Game.Find<Dropdown>("ClassicBox").options[2].text);
		Game.Do("click Back", "click Settings");
		foreach (string line in new[] { "GraphicsButton: Graphics: Fastest", "FrameLimiter: Framelimiter: Off", "ShowScoreLine: Reached Height Line: Off", "MusicButton: Music: On", "EffectsButton: Effects: On", "MusicBox: Music: 100%", "EffectsBox: Effects: 30%", "ShowFPS: Show FPS: Off", "ControlBox: Keyboard", "MultiplayerNameBox: Player" })
			Assert.Contains(line, Game.Screen);
		Assert.Equal(30f, Game.Find<Slider>("EffectsSlider").value);
		// On a desktop player with the default name, neither the phone hint nor the developer
		// panel appears.
		Assert.Null(GameObject.Find("PhoneHint"));
		Assert.Null(GameObject.Find("DevPanel"));
		Game.Do("click Back", "click Multiplayer");
		Assert.Contains("JoinLanIP: 127.0.0.1", Game.Screen);
		Game.Do("click Back", "click Shop");
		// Each of the three shop lists holds three entries.
		Assert.Equal(new[] { 3, 3, 3 }, new[] { "CharacterList", "BlockStyleList", "PickupList" }.Select(l => GameObject.Find(l).transform.Cast<Transform>().Count()));
	}

	[Fact]
	public void PanelsSwitchRefreshCoinsAndExitWritesPrefs()
	{
		Game.Start();
		Game.Do("click Multiplayer");
		Assert.NotNull(GameObject.Find("MultiplayerPanel"));
		Assert.Null(GameObject.Find("InitialPanel"));
		// Coins changed outside the menu show once Back returns to the first panel.
		Settings.Coins = 5;
		Game.Do("click Back");
		Assert.Null(GameObject.Find("MultiplayerPanel"));
		Assert.Contains("CoinDisplay: Coins: 5", Game.Screen);
		Game.Find<MenuNavigation>("MenuNavigation").ShowErrorMessage("Broken");
		Assert.Contains("ErrorText: Broken", Game.Screen);
		Game.Do("click OK");
		Assert.Null(GameObject.Find("ErrorPanel"));
		PlayerPrefs.SetInt("unsaved", 1);
		// Run returns false for Exit, and the key, though never explicitly saved, is in the prefs
		// file afterwards.
		Assert.False(Host.Run("click Exit", TextWriter.Null));
		Assert.Contains("unsaved", File.ReadAllText(Game.Prefs));
	}

	[Fact]
	public void SettingsChangeSaveAndComeBack()
	{
		Game.Start();
		Game.Do("click Settings", "click GraphicsButton");
		Assert.Contains("GraphicsButton: Graphics: Fast", Game.Screen);
		Game.Do("click GraphicsButton", "click GraphicsButton", "click GraphicsButton", "click GraphicsButton", "click GraphicsButton");
		// One click moved Graphics off Fastest, and five more, six in all, bring it back, so the
		// setting cycles.
		Assert.Contains("GraphicsButton: Graphics: Fastest", Game.Screen);
		Game.Do("click FrameLimiter", "click ShowScoreLine", "click MusicButton", "slide EffectsSlider 40", "click ShowFPS", "choose ControlBox 1", "type MultiplayerNameBox Bob");
		// Turning the frame limiter on sets vSyncCount to 1 at once.
		Assert.Equal(1, QualitySettings.vSyncCount);
		Game.Do("click Back");
		Game.Start(Game.Prefs);
		Game.Do("click Settings");
		foreach (string line in new[] { "FrameLimiter: Framelimiter: On", "ShowScoreLine: Reached Height Line: On", "MusicButton: Music: Off", "EffectsBox: Effects: 40%", "ShowFPS: Show FPS: On", "ControlBox: Touch-Buttons", "MultiplayerNameBox: Bob" })
			Assert.Contains(line, Game.Screen);

		// On a desktop a stored swipe mode comes back as keyboard, a negative volume as 100.
		PlayerPrefs.SetInt("ControlMode", 3);
		PlayerPrefs.SetInt("MusicSound", -4);
		PlayerPrefs.Save();
		Game.Start(Game.Prefs);
		Game.Do("click Settings");
		Assert.Contains("ControlBox: Keyboard", Game.Screen);
		Assert.Contains("MusicBox: Music: 100%", Game.Screen);
		Game.Do("click Back", "click Play", "choose ClassicBox 0");
		// Each source plays one step below its setting, scaled by 0.1: music at 100 gives 0.1 /
		// 100 × 99 = 0.099, and effects at 40 give 0.039.
		Assert.Equal(0.1f / 100 * 99, Game.Find<AudioSource>("Audio Source").volume, 4);
		Assert.Equal(0.1f / 100 * 39, Game.Find<AudioSource>("Effect Source").volume, 4);
	}

	[Fact]
	public void CharacterShopBuysSelectsAndKeepsIt()
	{
		Game.Start();
		Game.Do("click Settings", "type MultiplayerNameBox 13061998", "click SetCoins", "click Back", "click Shop");
		Text knight = Game.EntryText("Knight", "Status");
		// Knight costs 5000 and shows red because 1000 coins cannot pay for it, while Ninja, which
		// they can, shows green.
		Assert.Equal("Locked\nCosts: 5000", knight.text);
		Assert.Equal(Color.red, knight.color);
		Assert.Equal(Color.green, Game.EntryText("Ninja", "Status").color);
		Game.Do("click Knight");
		// Clicking an entry the coins cannot pay for changes neither the entry nor the coins.
		Assert.Equal("Locked\nCosts: 5000", knight.text);
		Assert.Contains("CoinDisplay: Coins: 1000", Game.Screen);
		Game.Do("click Ninja");
		Assert.Equal("Unlocked", Game.EntryText("Ninja", "Status").text);
		// Ninja costs 100: 1000 − 100 = 900. A second click selects it, and quit ends the run so
		// the restart sees both.
		Assert.Contains("CoinDisplay: Coins: 900", Game.Screen);
		Game.Do("click Ninja", "quit");
		Game.Start(Game.Prefs);
		Game.Do("click Shop");
		Assert.Equal("Selected", Game.EntryText("Ninja", "Status").text);
		Assert.Equal("Unlocked", Game.EntryText("Robot", "Status").text);
		Assert.Contains("CoinDisplay: Coins: 900", Game.Screen);
		Game.Do("click Back", "click Play", "choose ClassicBox 0", "frames 3");
		// The selected character decides both the game's music clip and the player's animations.
		Assert.Equal("Ninja_music", Game.Find<AudioSource>("Audio Source").clip.name);
		Assert.True(Game.Find<Animator>("Player_Obj").GetCurrentAnimatorStateInfo(0).IsName("Ninja_idle"));
	}

	[Fact]
	public void BlockStyleShopSelectionStylesTheFallingBlocks()
	{
		Game.Start();
		Game.Do("click Settings", "type MultiplayerNameBox 13061998", "click SetCoins", "click Back", "click Shop", "click Candy");
		Assert.Equal("Unlocked", Game.EntryText("Candy", "Status").text);
		// Candy costs 400: 1000 − 400 = 600.
		Assert.Contains("CoinDisplay: Coins: 600", Game.Screen);
		Game.Do("click Candy");
		Assert.Equal("Selected", Game.EntryText("Candy", "Status").text);
		Assert.Equal("Unlocked", Game.EntryText("Stone", "Status").text);
		Game.Do("quit");
		Game.Start(Game.Prefs);
		Game.Do("click Shop");
		Assert.Equal("Selected", Game.EntryText("Candy", "Status").text);
		Assert.Equal("Locked\nCosts: 150", Game.EntryText("Wood", "Status").text);
		Game.Do("click Back", "click Play", "choose ClassicBox 0", "frames 300");
		BlockGravity[] blocks = Game.All<BlockGravity>();
		Assert.NotEmpty(blocks);
		// Every falling block takes the selected style's sprite and a tint other than white.
		Assert.All(blocks, b => Assert.Equal("Candy", b.GetComponent<SpriteRenderer>().sprite.name));
		Assert.All(blocks, b => Assert.NotEqual(Color.white, b.GetComponent<Renderer>().material.color));
	}

	[Fact]
	public void PickupUpgradesRaiseLevelsAndLengthenBoosts()
	{
		Game.Start();
		Game.Do("click Shop");
		// With the starting coins the upgrade cannot be paid: its cost shows red, and the click
		// leaves the level at 1 of 5.
		Assert.Equal(Color.red, Game.EntryText("SpeedBoost", "Cost").color);
		Game.Do("click SpeedBoost");
		Assert.Equal("1 / 5", Game.EntryText("SpeedBoost", "Status").text);
		Game.Do("click Back", "click Settings", "type MultiplayerNameBox 13061998", "click SetCoins", "click Back", "click Shop");
		Text cost = Game.EntryText("SpeedBoost", "Cost");
		Assert.Equal("20 x", cost.text);
		Assert.Equal(Color.green, cost.color);
		// Buying raises the level to 2, stored under pickup.SpeedBoost, and the next price rises
		// from 20 to 40, leaving 980 coins.
		Game.Do("click SpeedBoost");
		Assert.Equal("2 / 5", Game.EntryText("SpeedBoost", "Status").text);
		Assert.Equal("40 x", cost.text);
		Assert.Contains("CoinDisplay: Coins: 980", Game.Screen);
		Assert.Equal(2, PlayerPrefs.GetInt("pickup.SpeedBoost"));
		Game.Do("click Shield", "click Shield", "click Shield");
		// Three Shield clicks spend 60 coins in all (980 − 60 = 920) and reach Max, which hides
		// the cost and tints the entry cyan.
		Assert.Equal("Max", Game.EntryText("Shield", "Status").text);
		Assert.Null(Game.EntryText("Shield", "Cost"));
		Assert.Equal(Color.cyan, Game.Entry("Shield").GetComponent<Image>().color);
		Assert.Contains("CoinDisplay: Coins: 920", Game.Screen);
		Game.Do("click Back", "click Play", "choose ClassicBox 0", "frames 1");
		Game.Collect(2);
		Assert.True(PlayerController.hasSpeedBoost);
		// At level 2 the boost starts at 10, and at most a frame of it has passed.
		Assert.InRange(PlayerController.hasSpeedBoostLeft, 9.9f, 10f);
	}

	[Fact]
	public void DeveloperPanelForTheNameSetsCoinsAndSelectsTheDoctor()
	{
		Game.Start();
		Game.Do("click Settings", "type MultiplayerNameBox Alice");
		Assert.Null(GameObject.Find("DevPanel"));
		Game.Do("type MultiplayerNameBox 13061998");
		// The developer panel appears as soon as the name is typed, with no restart.
		Assert.NotNull(GameObject.Find("DevPanel"));
		// SetCoins gives 1000 coins, and DoItBadAssDoctorLike selects the doctor character, heard
		// later as Doctor_music.
		Game.Do("click SetCoins", "click DoItBadAssDoctorLike", "click Back");
		Assert.Contains("CoinDisplay: Coins: 1000", Game.Screen);
		Game.Do("quit");
		Game.Start(Game.Prefs);
		Game.Do("click Settings");
		// The name, and with it the panel, survives a restart.
		Assert.NotNull(GameObject.Find("DevPanel"));
		Game.Do("click Back", "click Play", "choose ClassicBox 0");
		Assert.Equal("Doctor_music", Game.Find<AudioSource>("Audio Source").clip.name);

		Game.Start(null, RuntimePlatform.WindowsEditor);
		Game.Do("click Settings");
		// In the editor the panel shows on a fresh prefs file, without the name.
		Assert.NotNull(GameObject.Find("DevPanel"));
	}

	[Theory]
	[InlineData("choose ClassicBox 0", GameManager.GameMode.ClassicEasy, 3f, 2f)]
	[InlineData("choose ArcadeBox 1", GameManager.GameMode.ArcadeMiddle, 2f, 2.5f)]
	[InlineData("choose ClassicBox 2", GameManager.GameMode.ClassicHard, 1f, 3f)]
	[InlineData("click FitTheGap", GameManager.GameMode.FitTheGap, 2f, 1.5f)]
	public void StartingAModeSetsTheSpawner(string command, GameManager.GameMode mode, float interval, float gravity)
	{
		Game.Start();
		PlayerPrefs.SetInt("high_score_" + mode, 9);
		Game.Do("click Play", command);
		Assert.Equal("game", Game.Level);
		Assert.Equal(mode, GameManager.CurrentGameMode);
		WallSpawn spawn = Game.Find<WallSpawn>("BlockSpawn");
		// The first spawn has taken one step of each already.
		Assert.Equal(interval, spawn.timeperbrick, 0.0011);
		// The tolerances, 0.0011 on the interval and 0.011 on gravity, allow for that first step.
		Assert.Equal(gravity, spawn.currentGravity, 0.011);
		// The high score is read from high_score_ followed by the mode's enum name.
		Assert.Equal(9, GameManager.Highscore);
		if (mode == GameManager.GameMode.FitTheGap)
		{
			Assert.Equal(8f, Game.Find<PlayerController>("Player_Obj").moveSpeed);
			// FitTheGap starts the score at -5, and the first frame adds one, giving -4; walking
			// speed is 8, with multipliers of 0.01 on gravity and 0 on the interval.
			Assert.Equal(-5 + 1, GameManager.Score);
			Assert.Equal(0.01f, spawn.gravitymultiplier);
			Assert.Equal(0f, spawn.timemultiplier);
		}
	}
}
