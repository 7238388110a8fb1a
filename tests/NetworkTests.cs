/*
 * Exercises multiplayer across processes: this process drives one side through Game while each
 * Peer drives another. Each connection step is awaited with Game.RunUntil or a peer's Until, since
 * joining, listing and starting take many frames on both sides. Peers are made in using blocks so
 * they are disposed when each test ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test plays one side here and runs the other peers as example processes.</summary>
public class NetworkTests
{
	/// <summary>
	/// Gives this side a fresh start with the player name set and the multiplayer panel open.
	/// </summary>
	static void Named(string name)
	{
		Game.Start();
		Game.Do("click Settings", "type MultiplayerNameBox " + name, "click Back", "click Multiplayer");
	}

	[Fact]
	public void HostOnLanAllowsTheSlotsAndStartsWithASecondPlayer()
	{
		Named("Alice");
		Game.Do("toggle HostOnLanSwitch on", "slide SlotAmount_Slider 3");
		Assert.Contains("SlotAmount_INFO: Max Players: 3", Game.Screen);
		// Max players is set to 2, so only one peer may join the host; GameMode option 3 shows as
		// Arcade Easy.
		Game.Do("slide SlotAmount_Slider 2", "choose GameMode 3", "click Host");
		Assert.Contains("ListItem: Alice (Host)", Game.Screen);
		Assert.Contains("MPGameModePanel: Gamemode: Arcade Easy", Game.Screen);
		// Start stays disabled until a second player is listed, and again once that player leaves.
		Assert.False(Game.Find<Button>("StartButton").interactable);
		using (Peer bob = new Peer("Bob"))
		using (Peer carol = new Peer("Carol"))
		{
			bob.Do("click Join");
			Assert.True(Game.RunUntil(() => Game.Shows("ListItem: Bob")));
			Assert.True(Game.Find<Button>("StartButton").interactable);
			Assert.True(bob.Until("Gamemode: Arcade Easy"));
			carol.Do("click Join");
			// The third peer is refused because both slots are taken.
			Assert.True(carol.Until("The server is at full capacity, failed to connect"));
			bob.Do("click Leave");
			Assert.True(Game.RunUntil(() => !Game.Shows("ListItem: Bob")));
			Assert.False(Game.Find<Button>("StartButton").interactable);
		}
	}

	[Fact]
	public void LobbyListShowsRegisteredRoomsAndJoinsOne()
	{
		Named("Bob");
		Game.Do("click Refresh");
		Assert.Contains("ListItem: --- No lobbys found ---", Game.Screen);
		using (Peer alice = new Peer("Alice"))
		{
			// Hosted without the LAN switch, the room appears on Refresh as Random Room, with one
			// of its four slots taken.
			alice.Do("slide SlotAmount_Slider 4", "click Host");
			Assert.True(alice.Until("Alice (Host)"));
			Game.Do("click Refresh");
			Assert.Contains("ServerItem: Random Room (1 / 4)", Game.Screen);
			// The room is joined by invoking its entry's click handler, and the loading panel
			// shows until both names are listed.
			Game.Entry("Random Room (1 / 4)").onClick.Invoke();
			Assert.NotNull(GameObject.Find("LoadingPanel"));
			Assert.True(Game.RunUntil(() => Game.Shows("ListItem: Alice (Host)") && Game.Shows("ListItem: Bob")));
		}
	}

	[Fact]
	public void JoinByAddressReportsFailureListsEveryoneAndLeaves()
	{
		Named("Bob");
		Game.Do("click Join");
		// A join before any host exists fails with the connection error.
		Assert.True(Game.RunUntil(() => Game.Shows("ErrorText: Could not connect to server: | Connection attempt failed, please check your firewall")));
		Game.Do("click OK", "type JoinLanIP 127.0.0.1");
		using (Peer alice = new Peer("Alice"))
		{
			alice.Do("toggle HostOnLanSwitch on", "choose GameMode 6", "click Host");
			Assert.True(alice.Until("Alice (Host)"));
			Game.Do("click Join");
			// Joining stores the typed address under last_lan_ip, which the menu fills back into
			// JoinLanIP.
			Assert.Equal("127.0.0.1", PlayerPrefs.GetString("last_lan_ip"));
			Assert.True(Game.RunUntil(() => Game.Shows("ListItem: Alice (Host)") && Game.Shows("ListItem: Bob") && Game.Shows("Gamemode: Fit the gap")));
			// A joined peer has no Start button and takes the host's mode, here option 6, Fit the
			// gap.
			Assert.Null(GameObject.Find("StartButton"));
			Assert.Equal(GameManager.GameMode.FitTheGap, GameManager.CurrentGameMode);
			Assert.True(alice.Until("ListItem: Bob"));
			Game.Do("click Leave");
			Assert.NotNull(GameObject.Find("InitialPanel"));
			// Until fails within 50: the host no longer lists the peer that left.
			Assert.False(alice.Until("ListItem: Bob", 50));
		}
	}

	[Fact]
	public void TheHostsStartPlaysOnEveryPeerWithNamedGhosts()
	{
		Named("Bob");
		using (Peer host = new Peer("13061998"))
		{
			// The host uses the developer name so it can select the doctor, whose idle animation
			// then shows on its ghost here.
			host.Do("click Back", "click Settings", "click DoItBadAssDoctorLike", "click Back", "click Multiplayer", "toggle HostOnLanSwitch on", "click Host");
			Assert.True(host.Until("(Host)"));
			Game.Do("click Join");
			Assert.True(host.Until("ListItem: Bob"));
			host.Do("click StartButton");
			Assert.True(Game.RunUntil(() => Game.Level == "game" && Game.All<BlockGravity>().Length > 0 && Game.Shows("Name: 13061998") && Game.All<PlayerGhost>().Length == 2));
			// On a joined peer the spawner is off, each player has one ghost, and this side's own
			// ghost is not drawn.
			Assert.False(Game.Find<WallSpawn>("BlockSpawn").enabledScript);
			PlayerGhost other = PlayerGhost.allGhosts.Single(g => !g.mine);
			Assert.False(PlayerGhost.allGhosts.Single(g => g.mine).GetComponent<SpriteRenderer>().enabled);
			Assert.True(Game.RunUntil(() => other.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Doctor_idle")));
			float x = other.transform.position.x;
			host.Do("key D down");
			Assert.True(Game.RunUntil(() => other.transform.position.x > x + 1));

			Game.Do("click PauseButton", "key A down", "frames 5");
			// Pausing on a joined peer does not freeze play: A still moves the player left.
			Assert.True(Game.Find<Rigidbody2D>("Player_Obj").velocity.x < 0);
			host.Do("click PauseButton", "click Back to main menu", "click Continue");
			Assert.True(Game.RunUntil(() => Game.Level == "menu"));
			// The host's return to the menu brings this side back too and ends its client
			// connection.
			Assert.False(Network.isClient);

			// The next networked game lists each player once.
			host.Do("click Multiplayer", "toggle HostOnLanSwitch on", "click Host");
			Assert.True(host.Until("(Host)"));
			Game.Do("click Multiplayer", "click Join");
			Assert.True(host.Until("ListItem: Bob"));
			host.Do("click StartButton");
			Assert.True(Game.RunUntil(() => Game.Level == "game" && Game.All<PlayerGhost>().Length == 2));
			// A second session lists each player's ghost once, not carrying ghosts over from the
			// first.
			Assert.Equal(2, PlayerGhost.allGhosts.Count);
		}
	}

	[Fact]
	public void WhenAllAreDeadEveryPeerCountsDownBackToTheMenu()
	{
		Named("Alice");
		Game.Do("toggle HostOnLanSwitch on", "click Host");
		using (Peer bob = new Peer("Bob"))
		{
			bob.Do("click Join");
			Assert.True(Game.RunUntil(() => Game.Shows("ListItem: Bob")));
			Game.Do("click StartButton");
			Assert.True(bob.Until("Name: Alice"));
			WallSpawn spawn = Game.Find<WallSpawn>("BlockSpawn");
			Game.Crush();
			Assert.True(Game.RunUntil(() => Game.Shows("Your Score: 0") && Game.Shows("Alice: 0") && Game.Shows("Bob: 0")));
			// Crushed, this side watches with a score list; the other player still lives, so not
			// all are dead, and > moves the camera to that player's ghost.
			Assert.False(spawn.CheckIfAllAreDead());
			Game.Do("click >");
			Assert.Equal(PlayerGhost.allGhosts.Single(g => !g.mine).gameObject, Game.Find<Follow>("Main Camera").follow_obj);

			// The block sent to every peer ends the other run too, after which each peer counts
			// down to the menu and the server stops.
			spawn.network_View.RPC("SpawnBlock", RPCMode.All, 0, new Vector3(0, 0.7f, 0), 1f);
			Assert.True(bob.Until("Back to main menu in"));
			Assert.True(Game.Shows("Back to main menu in"));
			Assert.True(Game.RunUntil(() => Game.Level == "menu"));
			Assert.False(Network.isServer);
			Assert.True(bob.Until("Multiplayer: Multiplayer"));
			// Back in single-player, the peer plays normally: no game over soon after the start,
			// and its pause menu offers Restart.
			bob.Do("click Play", "choose ClassicBox 0", "frames 10");
			Assert.True(bob.Until("GUI Box: Score: 0", 1));
			Assert.False(bob.Until("GAME OVER", 1));
			bob.Do("click PauseButton");
			Assert.True(bob.Until("GUI Button: Restart", 1));
		}
	}
}
