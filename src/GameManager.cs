/*
 * Runs one game scene: it tunes the block spawner and player for the chosen mode, draws the score
 * overlay, pause menu and game-over screens with immediate-mode GUI, and counts frames per second.
 * Score, Highscore, Pause, PauseMenu, LostGame and CurrentGameMode are static, so they outlive
 * scene loads and are shared with other classes. The buttons that load another scene reset
 * LostGame, Pause and Score first. A networked client skips mode setup and disables spawning,
 * while the server asks every peer to spawn character ghosts. High scores are kept per mode in
 * PlayerPrefs.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Declaration order does not drive cycling, because GetNextGameMode and GetPreviosGameMode
	/// spell the order out. The ToString of each value becomes part of the high-score key.
	/// </summary>
	public enum GameMode{ClassicEasy, ClassicMiddle, ClassicHard, ArcadeEasy, ArcadeMiddle, ArcadeHard, FitTheGap}
	public static int Score, Highscore;
	public static bool Pause;
	/// <summary>
	/// The value 0 shows the pause menu, 1 confirms returning to the menu and 2 confirms a restart.
	/// Any other value is reset to 0 on the next draw.
	/// </summary>
	public static int PauseMenu;
	public static int CollectedCoins;
	/// <summary>
	/// This is the world y used for the current-height line. The high-score line is drawn relative
	/// to it.
	/// </summary>
	public static int highesty;
	public static bool LostGame = false;
	public static GameMode CurrentGameMode;
	public GUIStyle WindowStyle, LabelStyle, ButtonStyle, ScoreDisplay, PauseButton, PickupStyle, ScoreLine, HighScoreLine;
	/// <summary>
	/// fpscount counts frames in the running one-second window, and hadfps holds the count of the
	/// last finished window for display.
	/// </summary>
	private int fpscount, hadfps;
	private float pasttime;
	public PlayerGhost follow_pg;
	private Vector2 scoreboard_scroll = Vector2.zero;

	private void Awake()
	{
		if (Network.isServer)
			Debug.Log("Server");
		else if (Network.isClient)
			Debug.Log("Client");
		else
			Debug.Log("Offline");

		Debug.Log(CurrentGameMode);
		// A client leaves spawning to the server, so its spawner is switched off and none of the
		// difficulty values below are applied.
		if (Network.isClient)
			GameObject.Find("BlockSpawn").GetComponent<WallSpawn>().enabledScript = false;
		else
		{
			Highscore = GetHighScore();
	
			// Each difficulty sets the seconds between bricks and the starting gravity. The
			// Classic and Arcade variants of a level share the same values.
			if (CurrentGameMode == GameMode.ClassicEasy || CurrentGameMode == GameMode.ArcadeEasy)
			{
				WallSpawn spawner = GameObject.Find("BlockSpawn").GetComponent<WallSpawn>();
				spawner.timeperbrick = 3f;
				spawner.currentGravity = 2f;
				
			}
			else if (CurrentGameMode == GameMode.ClassicMiddle || CurrentGameMode == GameMode.ArcadeMiddle)
			{
				WallSpawn spawner = GameObject.Find("BlockSpawn").GetComponent<WallSpawn>();
				spawner.timeperbrick = 2f;
				spawner.currentGravity = 2.5f;
				
			}
			else if (CurrentGameMode == GameMode.ClassicHard || CurrentGameMode == GameMode.ArcadeHard)
			{
				WallSpawn spawner = GameObject.Find("BlockSpawn").GetComponent<WallSpawn>();
				spawner.timeperbrick = 1f;
				spawner.currentGravity = 3f;
			}
			else if (CurrentGameMode == GameMode.FitTheGap)
			{
				WallSpawn spawner = GameObject.Find("BlockSpawn").GetComponent<WallSpawn>();
				PlayerController pc = GameObject.Find("Player_Obj").GetComponent<PlayerController>();
	 			pc.moveSpeed = 8f;
				// The score starts at -5 in this mode. The HUD clamps its display to 0 until the
				// score turns positive.
				Score = -5;
				spawner.timeperbrick = 2f;
				spawner.currentGravity = 1.5f;
				// Only this mode sets the two multipliers here. The other modes keep whatever the
				// spawner already holds.
				spawner.gravitymultiplier = 0.01f;
				spawner.timemultiplier = 0f;
			}
		}
		
		// RPCMode.All makes the server run SpawnCharacterGhost as well as every connected client.
		if (Network.isServer)
			GameObject.Find("BlockSpawn").GetComponent<NetworkView>().RPC("SpawnCharacterGhost", RPCMode.All, new object[]{});
	}

	void OnGUI()
	{
		// Neither the height line nor the high-score line is drawn in FitTheGap.
		if (CurrentGameMode != GameMode.FitTheGap)
		{
			Vector3 nWorldPosition = new Vector3(-7.5f, highesty - 0.5f, 0);
			// The high-score line sits Highscore - Score world units above the current line. With
			// highesty 10, Score 4 and Highscore 9, the lines fall at y 14.5 and 9.5.
			Vector3 HWorldPosition = new Vector3(-7.5f, Highscore - Score + highesty - 0.5f, 0);
			Vector3 rightEdge = new Vector3(7.5f, 0f, 0f);
			rightEdge = Camera.main.WorldToScreenPoint(rightEdge);
			nWorldPosition = Camera.main.WorldToScreenPoint(nWorldPosition);
			HWorldPosition = Camera.main.WorldToScreenPoint(HWorldPosition);
			// The line width in pixels spans world x from -7.5 to 7.5 at the current line's
			// height.
			float length = rightEdge.x - nWorldPosition.x;
	
			// WorldToScreenPoint measures y from the bottom while GUI rects measure it from the
			// top, so y is flipped before drawing.
			nWorldPosition.y = Screen.height - nWorldPosition.y;
			HWorldPosition.y = Screen.height - HWorldPosition.y;
	
			// Once Score reaches Highscore, the separate high-score line disappears. If the
			// current-height line is enabled, it takes the high-score style instead.
			if (Score < Highscore)
			{
				GUI.Box(new Rect(HWorldPosition.x, HWorldPosition.y, length, 5), "Highscore", HighScoreLine);
				if (Settings.ShowCurrentHeightLine)
					GUI.Box(new Rect(nWorldPosition.x, nWorldPosition.y, length, 5), string.Empty, ScoreLine);
			}
			else if (Settings.ShowCurrentHeightLine)
				GUI.Box(new Rect(nWorldPosition.x, nWorldPosition.y, length, 5), string.Empty, HighScoreLine);
		}
		
		if (!Pause)
		{
			if (Settings.ShowFPS)
        		GUI.Label(new Rect ((Screen.width / 2), 0, (Screen.width / 2), 100), "FPS: " + hadfps, ScoreDisplay);
			
			if (LostGame)
			{
				// In a networked game, a player who has lost sees a scoreboard of every ghost and
				// can move the camera between them, instead of the game-over window.
				if (Network.isServer || Network.isClient)
				{
					GUIStyle tmpstyle = new GUIStyle();
					tmpstyle.alignment = TextAnchor.UpperCenter;
					tmpstyle.font = LabelStyle.font;
					tmpstyle.fontSize = 50;
					tmpstyle.wordWrap = true;
					tmpstyle.normal.textColor = Color.white;
					
					GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
					scoreboard_scroll = GUILayout.BeginScrollView(scoreboard_scroll);
					
					string text = string.Empty;
					foreach (PlayerGhost pg in PlayerGhost.allGhosts)
					{
						text = text + "\n" + pg.ghost_name + ": " + pg.score;
					}
					if (WallSpawn.returntomenu)
						text = text + "\n\nBack to main menu in " + (Mathf.Round(WallSpawn.timeuntilmenu)) + " seconds";
					GUILayout.Label("Your Score: " + Score + "\n\n" + text, tmpstyle);
					
					GUILayout.EndScrollView();
					GUILayout.EndArea();
					
					// The first scoreboard frame starts by following the local player's ghost.
					if (follow_pg == null)
					{
						foreach (PlayerGhost pg in PlayerGhost.allGhosts)
						{
							if (pg.mine)
							{
								follow_pg = pg;
								break;
							}
						}
					}
					// The index wraps at both ends. With 3 ghosts, pressing < at index 0 jumps to
					// index 2, and pressing > at index 2 returns to 0.
					if (GUI.Button(new Rect(Screen.width/8, Screen.height - Screen.height / 10, Screen.width / 8, Screen.height / 10), "<", ButtonStyle))
					{
						int number = PlayerGhost.allGhosts.IndexOf(follow_pg);
						number--;
						if (number < 0)
							number = PlayerGhost.allGhosts.Count - 1;
						FollowPlayerGhost(PlayerGhost.allGhosts[number]);
					}
					GUI.Box(new Rect((Screen.width/8)*2, Screen.height - Screen.height / 10, (Screen.width/8)*4, Screen.height / 10), follow_pg.ghost_name, ButtonStyle);
					if (GUI.Button(new Rect((Screen.width/8)*6, Screen.height - Screen.height / 10, Screen.width / 8, Screen.height / 10), ">", ButtonStyle))
					{
						int number = PlayerGhost.allGhosts.IndexOf(follow_pg);
						number++;
						if (number >= PlayerGhost.allGhosts.Count)
							number = 0;
						FollowPlayerGhost(PlayerGhost.allGhosts[number]);
					}
				}
				else
					GUI.Window(0, new Rect((Screen.width / 3), (Screen.height / 4), (Screen.width / 3), (Screen.height / 2)), WindowFunction, "Game Over".ToUpper(), WindowStyle);
			}
			else
			{
				// The pause button is a square one eighth of the screen height, placed in the
				// top-right corner.
				if (GUI.Button(new Rect((Screen.width-Screen.height/8), 0, Screen.height/8, Screen.height/8), string.Empty, PauseButton))
				{
					PauseMenu = 0;
					Pause = true;
				}
				
	
				GUILayout.BeginArea(new Rect(0, 0, Screen.width - (Screen.height / 4), (Screen.height / 5)));
	
				GUILayout.BeginHorizontal();
	
				GUILayout.BeginVertical();
				// Once the running score passes the stored best, it is shown as the high score, so
				// the display climbs live.
				GUILayout.Box("Score: " + (Score < 0 ? 0 : Score), ScoreDisplay);
				GUILayout.Box("Highscore: " + (Score > Highscore ? Score : Highscore), ScoreDisplay);
				GUILayout.Box("Coins: " + CollectedCoins, ScoreDisplay);
				GUILayout.EndVertical();
	
				if (PlayerController.hasShield)
				{
					// One PickupStyle instance is shared, so its background texture is swapped
					// before each active pickup icon is drawn.
					PickupStyle.normal.background = Pickup.StaticPickups[(int)Pickup.PickupStyle.Shield].PickupSprite.texture;
					GUILayout.Box(string.Empty, PickupStyle, GUILayout.Height(Screen.height / 6), GUILayout.Width(Screen.height / 6));
				}
				if (PlayerController.hasJumpBoost)
				{
					PickupStyle.normal.background = Pickup.StaticPickups[(int)Pickup.PickupStyle.JumpBoost].PickupSprite.texture;
					GUILayout.Box(string.Empty + Mathf.RoundToInt(PlayerController.hasJumpBoostLeft), PickupStyle, GUILayout.Height(Screen.height / 6), GUILayout.Width(Screen.height / 6));
				}
				if (PlayerController.hasSpeedBoost)
				{
					PickupStyle.normal.background = Pickup.StaticPickups[(int)Pickup.PickupStyle.SpeedBoost].PickupSprite.texture;
					GUILayout.Box(string.Empty + Mathf.RoundToInt(PlayerController.hasSpeedBoostLeft), PickupStyle, GUILayout.Height(Screen.height / 6), GUILayout.Width(Screen.height / 6));
				}
				GUILayout.EndHorizontal();
	
				GUILayout.EndArea();
			}
		}
		else
		{
			switch(PauseMenu)
			{
			case 0:
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 4, Screen.width / 2, (Screen.height / 15) * 2), "Resume", ButtonStyle))
				{
					Pause = false;
				}
				// Restart is offered only in offline games.
				if (!Network.isServer && !Network.isClient)
				{
					if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 7, Screen.width / 2, (Screen.height / 15) * 2), "Restart", ButtonStyle))
					{
						PauseMenu = 2;
					}
				}
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 10, Screen.width / 2, (Screen.height / 15) * 2), "Back to main menu", ButtonStyle))
				{
					PauseMenu = 1;
				}
				break;
			// Cases 1 and 2 differ only in the scene they load: the menu or the game.
			case 1:
				GUI.Box (new Rect (Screen.width / 4, (Screen.height / 15) * 4, Screen.width / 2, (Screen.height / 15) * 3), "You will lose your current progress and coins!", LabelStyle);
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 8, Screen.width / 2, (Screen.height / 15) * 2), "Continue", ButtonStyle))
				{
					LostGame = false;
					Pause = false;
					Score = 0;
					Application.LoadLevel("menu");
					if (Network.isServer || Network.isClient)
						Network.Disconnect();
				}
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 11, Screen.width / 2, (Screen.height / 15) * 2), "Abort", ButtonStyle))
				{
					// Abort unpauses without resetting PauseMenu. Pressing the pause button again
					// sets it back to 0.
					Pause = false;
				}
				break;
			case 2:
				GUI.Box (new Rect (Screen.width / 4, (Screen.height / 15) * 4, Screen.width / 2, (Screen.height / 15) * 3), "You will lose your current progress and coins!", LabelStyle);
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 8, Screen.width / 2, (Screen.height / 15) * 2), "Continue", ButtonStyle))
				{
					LostGame = false;
					Pause = false;
					Score = 0;
					Application.LoadLevel("game");
					if (Network.isServer || Network.isClient)
						Network.Disconnect();
				}
				if (GUI.Button (new Rect (Screen.width / 4, (Screen.height / 15) * 11, Screen.width / 2, (Screen.height / 15) * 2), "Abort", ButtonStyle))
				{
					Pause = false;
				}
				break;
			default:
				PauseMenu = 0;
				break;
			}
		}
	}

	void Update()
	{
		// Frames are counted until a second of delta time has passed. The counter then restarts at
		// 0 and drops the excess time, so at a steady 50 frames per second hadfps settles near 50.
		if (pasttime < 1)
		{
			fpscount ++;
			pasttime += Time.deltaTime;
		}
		else
		{
			pasttime = 0;
			hadfps = fpscount;
			fpscount = 0;
		}
	}
	
	/// <summary>
	/// Points the main camera and every Follow under GameSet at the chosen ghost. It also records
	/// the ghost so that the label and arrow buttons continue from it.
	/// </summary>
	private void FollowPlayerGhost(PlayerGhost pg)
	{
		follow_pg = pg;
		GameObject.Find("Main Camera").GetComponent<Follow>().follow_obj = follow_pg.gameObject;
		foreach (Follow foll in GameObject.Find("GameSet").GetComponentsInChildren<Follow>())
		{
			foll.follow_obj = follow_pg.gameObject;
		}
	}

	public void WindowFunction(int windowID)
	{
		// The coins shown here are the Settings total, not the CollectedCoins from this run.
		GUI.Label(new Rect(0, 0, (Screen.width/3), (Screen.height/4)), "Your Score: ".ToUpper() + Score + "\nHighscore: ".ToUpper() + Highscore + "\nCoins: " + Settings.Coins, LabelStyle);
		
		if (GUI.Button(new Rect (0, Screen.height / 4, (Screen.width/3), (Screen.height/8)), "Back to main menu".ToUpper(), ButtonStyle))
		{
			LostGame = false;
			Pause = false;
			Score = 0;
			Application.LoadLevel("menu");
		}

		if (GUI.Button(new Rect (0, Screen.height / 4 + Screen.height/8, (Screen.width/3), (Screen.height/8)), "Restart".ToUpper(), ButtonStyle))
		{
			LostGame = false;
			Pause = false;
			Score = 0;
			Application.LoadLevel("game");
		}
	}

	/// <summary>
	/// The key joins a prefix with the mode name, for example high_score_ArcadeHard. A mode with no
	/// saved score reads as 0.
	/// </summary>
	public static int GetHighScore() { return PlayerPrefs.GetInt ("high_score_" + CurrentGameMode.ToString ()); }
	/// <summary>
	/// Writes the current Score without comparing it to the stored value.
	/// </summary>
	public static void SaveHighScore() {  PlayerPrefs.SetInt("high_score_" + CurrentGameMode.ToString(), Score); }

	/// <summary>
	/// Unity calls this on a client when its connection ends. Besides the usual resets, it empties
	/// the ghost list and restores the spawner's return-to-menu countdown to 10 seconds.
	/// </summary>
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		LostGame = false;
		Pause = false;
		Score = 0;
		PlayerGhost.allGhosts.Clear();
		WallSpawn.returntomenu = false;
		WallSpawn.timeuntilmenu = 10f;
		Application.LoadLevel("menu");
	}

	/// <summary>
	/// The final branch is reached only for a value outside the declared modes.
	/// </summary>
	public static string TranslateGameMode(GameMode gmode)
	{
		if (gmode == GameMode.ArcadeEasy)
			return "Arcade - Easy";
		else if (gmode == GameMode.ArcadeMiddle)
			return "Arcade - Medium";
		else if (gmode == GameMode.ArcadeHard)
			return "Arcade - Hard";
		else if (gmode == GameMode.ClassicEasy)
			return "Classic - Easy";
		else if (gmode == GameMode.ClassicMiddle)
			return "Classic - Medium";
		else if (gmode == GameMode.ClassicHard)
			return "Classic - Hard";
		else if (gmode == GameMode.FitTheGap)
			return "Fit the gap";
		else
			return "Fatal Error";
	}

	public static GameMode ParseGamemode(string gamemode)
	{
		// Matching ignores case, and any string not listed falls back to ClassicEasy.
		switch (gamemode.ToLower())
		{
	    case "fit the gap":
	      return GameMode.FitTheGap;
        case "arcade easy":
	    	return GameMode.ArcadeEasy;
	    case "arcade medium":
	    	return GameMode.ArcadeMiddle;
	    case "arcade hard":
	    	return GameMode.ArcadeHard;
	    case "classic easy":
	    	return GameMode.ClassicEasy;
	    case "classic medium":
	    	return GameMode.ClassicMiddle;
	    case "classic hard":
	    	return GameMode.ClassicHard;
        default: 
            return GameMode.ClassicEasy;
		}
	}

	public static GameMode GetNextGameMode(GameMode gmode)
	{
	    // Cycles through Classic easy to hard, then Arcade easy to hard, then FitTheGap, and wraps
	    // back to ClassicEasy.
	    if (gmode == GameMode.ClassicEasy)
			return GameMode.ClassicMiddle;
		else if (gmode == GameMode.ClassicMiddle)
			return GameMode.ClassicHard;
		else if (gmode == GameMode.ClassicHard)
			return GameMode.ArcadeEasy;
		else if (gmode == GameMode.ArcadeEasy)
			return GameMode.ArcadeMiddle;
		else if (gmode == GameMode.ArcadeMiddle)
			return GameMode.ArcadeHard;
		else if (gmode == GameMode.ArcadeHard)
			return GameMode.FitTheGap;
		else if (gmode == GameMode.FitTheGap)
			return GameMode.ClassicEasy;
		else
			return GameMode.ClassicEasy;
	}

	public static GameMode GetPreviosGameMode(GameMode gmode)
	{
		// Steps through the same cycle in reverse, so ClassicEasy wraps back to FitTheGap.
		if (gmode == GameMode.ClassicEasy)
			return GameMode.FitTheGap;
		else if (gmode == GameMode.ArcadeHard)
			return GameMode.ArcadeMiddle;
		else if (gmode == GameMode.ArcadeMiddle)
			return GameMode.ArcadeEasy;
		else if (gmode == GameMode.ArcadeEasy)
			return GameMode.ClassicHard;
		else if (gmode == GameMode.ClassicHard)
			return GameMode.ClassicMiddle;
		else if (gmode == GameMode.ClassicMiddle)
			return GameMode.ClassicEasy;
		else if (gmode == GameMode.FitTheGap)
			return GameMode.ArcadeHard;
		else
			return GameMode.ClassicEasy;
	}
}
