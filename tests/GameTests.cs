/*
 * Plays whole rounds through the Game helper: each test starts afresh with Game.Start or
 * Game.StartGame, which resets the game's static fields, then feeds command lines such as clicks,
 * keys, touches and runs of frames. It then checks positions, velocities, the static flags of
 * GameManager and PlayerController, prefs and screen lines. Each assertion reads the state left by
 * all earlier commands in the same test, and a second start inside a test discards that state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Both properties look the player up by name on each use, so they follow whatever player
	/// object the current scene holds, also after a restart.
	/// </summary>
	static Transform Player { get { return GameObject.Find("Player_Obj").transform; } }
	static Rigidbody2D Body { get { return Game.Find<Rigidbody2D>("Player_Obj"); } }

	[Fact]
	public void BlocksFallIntoColumnsAndStopOnTheirStacks()
	{
		// With this seed the offset walk's first step is 0: the first block still falls in column 0.
		Game.Start();
		// Seeded after Game.Start and before the first frame, so the first spawn draws from this
		// fixed sequence.
		Random.InitState(28);
		Game.Do("click Play", "choose ClassicBox 1", "frames 1");
		// Column 0 sits at x = -7, and column 14 sits at x = 7 further down, which fits index = x
		// + 7.
		Assert.Equal(-7f, Game.All<BlockGravity>().Single().transform.position.x);

		WallSpawn spawn = Game.StartGame("choose ClassicBox 1");
		Game.Do("frames 600");
		BlockGravity[] blocks = Game.All<BlockGravity>();
		Assert.True(blocks.Length >= 4);
		foreach (IGrouping<int, BlockGravity> column in blocks.GroupBy(b => spawn.GetArrayIndex(b.transform.position.x)))
		{
			// Stop heights in a column run exactly 0, 1, … n-1, and the stored height is n: three
			// blocks stop at 0, 1 and 2, and currentheigths reads 3.
			Assert.Equal(Enumerable.Range(0, column.Count()).Select(i => (float)i), column.Select(b => b.stopfalling).OrderBy(h => h));
			Assert.Equal(column.Count(), spawn.currentheigths[column.Key]);
		}
		BlockGravity landed = blocks.First();
		// A landed block ends exactly on its stop height, not merely near it.
		Assert.Equal(landed.stopfalling, landed.transform.position.y);
		// After 600 frames the spawn interval has dropped past 2 and gravity has risen past 2.5.
		Assert.True(spawn.timeperbrick < 2f);
		Assert.True(spawn.currentGravity > 2.5f);

		// A block of two segments at the right wall keeps only the segment inside the columns.
		spawn.SpawnBlock(1, new Vector3(7, 12, 0), 0.1f);
		Transform parent = GameObject.Find("Blocks").transform;
		// The new pair is taken as the newest child of Blocks before the frame runs, because after
		// that frame only one segment remains in it.
		Transform pair = parent.Cast<Transform>().Last();
		Game.Do("frames 1");
		BlockGravity kept = pair.gameObject.GetComponentsInChildren<BlockGravity>().Single();
		Assert.Equal(7f, kept.transform.position.x);
		// The stop height is one below column 14's height, because that height already counts this
		// segment, as in the loop above.
		Assert.Equal(spawn.currentheigths[14] - 1, kept.stopfalling);
		// With nothing bought in the shop, blocks use the Stone sprite.
		Assert.Equal("Stone", kept.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void FitTheGapRowsFallThroughAndEndTheRunAtTheHead()
	{
		Game.StartGame("click FitTheGap");
		BlockGravity[] row = Game.All<BlockGravity>();
		// One row of 14 blocks covers the 15 columns with one gap, and every block has stop height
		// -20, so none of them stops in view.
		Assert.Equal(14, row.Length);
		Assert.All(row, b => Assert.Equal(-20f, b.stopfalling));
		// The score starts below zero, at -4 after the first frame, while the HUD reads 0.
		Assert.Equal(-4, GameManager.Score);
		Assert.Contains("GUI Box: Score: 0", Game.Screen);
		// No key is pressed, so the run must end on its own; "found" in the output reports that
		// GAME OVER appeared.
		Assert.Contains("found", Game.Do("until GAME OVER"));
		Assert.True(GameManager.LostGame);
		Game.Do("frames 100");
		Assert.All(row, b => Assert.True(b.transform.position.y < -1f));
	}

	[Fact]
	public void KeysWalkJumpAndStopAtTheWall()
	{
		Game.StartGame("choose ClassicBox 0");
		Game.Do("key D down", "frames 1");
		// Keyboard walking speed is 5, and walking left turns the player 180 degrees about y.
		Assert.Equal(5f, Body.velocity.x);
		Assert.Equal(0f, Player.eulerAngles.y);
		Assert.True(Game.Find<Animator>("Player_Obj").GetCurrentAnimatorStateInfo(0).IsName("Robot_walk"));
		Game.Do("key D up", "key A down", "frames 1");
		Assert.Equal(-5f, Body.velocity.x);
		Assert.Equal(180f, Player.eulerAngles.y);
		Game.Do("key A up", "frames 1");
		// Releasing the key stops the player at once, with no sliding.
		Assert.Equal(0f, Body.velocity.x);

		Game.Collect(2);
		Game.Do("key D down", "frames 1");
		// Pickup 2 raises walking speed by half: 5 × 1.5 = 7.5.
		Assert.Equal(7.5f, Body.velocity.x);
		Game.Do("key D up", "key W down", "frames 1");
		float rising = Body.velocity.y;
		// A jump starts at 15, and one frame's fall of 9.81 × 5 × 0.02 = 0.981 is taken off before
		// the check, leaving 14.019.
		Assert.Equal(15f - 9.81f * 5 * 0.02f, rising, 3);
		Game.Do("frames 1");
		Assert.True(Body.velocity.y < rising);
		rising = Body.velocity.y;
		Game.Do("key W up", "frames 1");
		// Letting go of W while rising cuts the upward speed to 85% before the frame's fall: from
		// 13.0 it becomes 11.05 − 0.981 = 10.069.
		Assert.Equal(rising * 0.85f - 9.81f * 5 * 0.02f, Body.velocity.y, 3);
		Game.Do("frames 60");
		Game.Collect(3);
		Game.Do("key W down", "frames 1", "key W up");
		// After landing, pickup 3 lifts the jump by a quarter: 15 × 1.25 − 0.981 = 17.769.
		Assert.Equal(15f * 1.25f - 9.81f * 5 * 0.02f, Body.velocity.y, 3);

		Game.Do("frames 60", "key D down", "frames 150");
		// Holding D for 150 frames ends against the right wall near x = 7, with speed 0 even
		// though D is still held.
		Assert.Equal(0f, Body.velocity.x);
		Assert.InRange(Player.position.x, 6.8f, 7.1f);
	}

	[Fact]
	public void TouchTiltAndSwipeModesMoveThePlayer()
	{
		Game.Start();
		// Control mode 1 reads the touch's x: at 100 the player walks left, at 400 it walks right,
		// and at 1800 it jumps.
		Game.Do("click Settings", "choose ControlBox 1", "click Back", "click Play", "choose ClassicBox 0", "frames 1");
		Game.Do("touch 100 100", "frames 1");
		Assert.Equal(-5f, Body.velocity.x);
		Game.Do("touch 400 100", "frames 1");
		Assert.Equal(5f, Body.velocity.x);
		Game.Do("touch 1800 100", "frames 1", "release");
		Assert.True(Body.velocity.y > 10f);

		Game.Start();
		Game.Do("click Settings", "choose ControlBox 2", "click Back", "click Play", "choose ClassicBox 0", "frames 1");
		// Mode 2 reads the tilt: 0.05 leaves the player still, while -0.5 walks left at full
		// speed.
		Game.Do("tilt 0.05", "frames 1");
		Assert.Equal(0f, Body.velocity.x);
		Game.Do("tilt -0.5", "frames 1");
		Assert.Equal(-5f, Body.velocity.x);
		Game.Do("tilt 0", "touch 1800 100", "frames 1", "release");
		Assert.True(Body.velocity.y > 10f);

		Game.Start();
		Game.Do("click Settings", "choose ControlBox 3", "click Back", "click Play", "choose ClassicBox 0", "frames 1");
		// In mode 3, a held touch at x 1500 moves the player from x = 0 one column right, sets
		// current_x_pos to 1 and leaves the player standing.
		Game.Do("touch 1500 500", "frames 40", "release", "frames 40");
		Assert.Equal(1, Game.Find<PlayerController>("Player_Obj").current_x_pos);
		Assert.InRange(Player.position.x, 1f, 2f);
		Assert.Equal(0f, Body.velocity.x);
		// A finger held still for a frame and then dragged up jumps and keeps its column.
		Game.Do("touch 1500 500", "frames 1", "swipe up", "frames 5");
		Assert.True(Body.velocity.y > 5f);
		Assert.Equal(1, Game.Find<PlayerController>("Player_Obj").current_x_pos);
		// No frame runs after the downward swipe, so -15 is the speed the swipe itself sets,
		// before any fall is added.
		Game.Do("swipe down");
		Assert.Equal(-15f, Body.velocity.y);
	}

	[Fact]
	public void ClimbingScoresAndTheHudShowsIt()
	{
		Game.Start();
		// The score is stored before the mode starts; ClassicBox 0 is ClassicEasy, so the HUD
		// reads this key.
		PlayerPrefs.SetInt("high_score_ClassicEasy", 10);
		Game.Do("click Settings", "click ShowFPS", "click ShowScoreLine", "click Back", "click Play", "choose ClassicBox 0", "frames 1");
		// A block at x = 1 bars the way: walking right alone leaves x at 0, and only a jump gets
		// the player over it.
		Game.Find<WallSpawn>("BlockSpawn").SpawnBlock(0, new Vector3(1, 0.5f, 0), 1f);
		Game.Do("frames 1", "key D down", "frames 10");
		Assert.Equal(0f, Player.position.x);
		Game.Do("key W down");
		Assert.True(Game.RunUntil(() => Player.position.x >= 1f));
		Game.Do("key D up", "key W up", "frames 40");
		// Standing on one block puts the player at y = 1.4, worth 2 points, with the camera 3.6
		// above the player.
		Assert.Equal(1.4f, Player.position.y, 3);
		Assert.Equal(2, GameManager.Score);
		Assert.Equal(3.6f, GameObject.Find("Main Camera").transform.position.y - Player.position.y, 3);
		// Shows matches substrings, so each entry only needs to appear inside some screen line.
		foreach (string line in new[] { "GUI Box: Score: 2", "GUI Box: Highscore: 10", "GUI Box: Coins: 0", "GUI Box: Highscore", "GUI Box: [ScoreLine]", "GUI Label: FPS: 5" })
			Assert.True(Game.Shows(line), line);
		Game.Collect(1);
		Game.Collect(3);
		Assert.Contains("GUI Box: [pickup]", Game.Screen);
		Assert.Contains("GUI Box: 5", Game.Screen);
	}

	[Fact]
	public void PickupsFallLieAndAreCollected()
	{
		WallSpawn spawn = Game.StartGame("choose ClassicBox 0");
		spawn.SpawnPickup(new Vector3(-5, 3, 0), 0.1f);
		Pickup lying = Game.All<Pickup>().Single();
		Assert.Equal(0, lying.pickup_id);
		Game.Do("frames 40");
		float y = lying.transform.position.y;
		Assert.True(y < 0.1f);
		Game.Do("frames 400");
		// Once landed, the pickup stays still for 400 frames, and 120 frames later it is gone.
		Assert.Equal(y, lying.transform.position.y);
		Game.Do("frames 120");
		Assert.True(lying == null);

		Game.Collect(0);
		Assert.Equal(1, GameManager.CollectedCoins);
		Assert.Equal(1, GameManager.Score);
		Game.Collect(1);
		Assert.True(PlayerController.hasShield);

		spawn = Game.StartGame("choose ArcadeBox 0");
		// In Arcade mode, 30 pickups must include a coin and at least one other kind, so this
		// check rests on chance.
		for (int i = 0; i < 30; i++)
			spawn.SpawnPickup(new Vector3(-5, 8, 0), 0f);
		int[] kinds = Game.All<Pickup>().Select(p => p.pickup_id).ToArray();
		Assert.Contains(0, kinds);
		Assert.Contains(kinds, k => k > 0);
	}

	[Fact]
	public void ABlockOnTheHeadEndsTheRunUnlessShielded()
	{
		WallSpawn spawn = Game.StartGame("choose ClassicBox 0");
		// Spawning is off, so only the test's blocks fall; pickups 0 and 1 give a coin and a
		// shield.
		spawn.enabledScript = false;
		Game.Collect(0);
		Game.Collect(1);
		spawn.SpawnBlock(0, new Vector3(0, 3, 0), 0.2f);
		Game.Do("frames 40");
		// The first block on the head only uses up the shield, and the player ends up standing on
		// that block.
		Assert.False(GameManager.LostGame);
		Assert.False(PlayerController.hasShield);
		Assert.Equal(1.4f, Player.position.y, 3);
		spawn.SpawnBlock(0, new Vector3(0, 6, 0), 0.2f);
		Assert.Contains("found", Game.Do("until GAME OVER 100"));
		int score = GameManager.Score;
		Assert.True(score > 1);
		Assert.Equal(score, PlayerPrefs.GetInt("high_score_ClassicEasy"));
		Assert.Equal(1, Settings.Coins);
		Assert.Equal(1, Settings.DeathCounter);
		Assert.Contains("GUI Label: YOUR SCORE: " + score + " | HIGHSCORE: " + score + " | Coins: 1", Game.Screen);
		Game.Do("click RESTART");
		Assert.Equal("game", Game.Level);
		Assert.Equal(0, GameManager.Score);
		Assert.False(GameManager.LostGame);
		Game.Crush();
		Assert.Contains("found", Game.Do("until GAME OVER 100"));
		Game.Do("click BACK TO MAIN MENU");
		Assert.Equal("menu", Game.Level);
		// A new start on the same prefs file shows that the death count was written, one death
		// from each run.
		Game.Start(Game.Prefs);
		Assert.Equal(2, Settings.DeathCounter);
	}

	[Fact]
	public void PauseFreezesTheGameAndAsksBeforeLeaving()
	{
		WallSpawn spawn = Game.StartGame("choose ClassicBox 0");
		// The player is walking when the pause starts, so an unchanged x shows that the pause
		// stops movement too.
		Game.Do("key D down", "frames 20", "click PauseButton");
		Assert.True(GameManager.Pause);
		BlockGravity block = Game.All<BlockGravity>().First();
		float y = block.transform.position.y, x = Player.position.x;
		int count = Game.All<BlockGravity>().Length;
		Game.Do("frames 200");
		Assert.Equal(y, block.transform.position.y);
		Assert.Equal(x, Player.position.x);
		Assert.Equal(count, Game.All<BlockGravity>().Length);
		foreach (string line in new[] { "GUI Button: Resume", "GUI Button: Restart", "GUI Button: Back to main menu" })
			Assert.Contains(line, Game.Screen);
		Game.Do("click Restart");
		Assert.Contains("GUI Box: You will lose your current progress and coins!", Game.Screen);
		// Abort returns to the running game, and the frozen block falls again.
		Game.Do("click Abort", "frames 1");
		Assert.False(GameManager.Pause);
		Assert.True(block.transform.position.y < y);
		Game.Do("click PauseButton", "click Restart", "click Continue");
		Assert.Equal("game", Game.Level);
		Assert.False(GameManager.Pause);
		Game.Do("frames 1", "click PauseButton", "click Back to main menu");
		// Leaving for the menu asks the same question, and Continue goes through with it.
		Assert.Contains("GUI Box: You will lose your current progress and coins!", Game.Screen);
		Game.Do("click Continue");
		Assert.Equal("menu", Game.Level);
	}
}
