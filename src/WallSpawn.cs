using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blocks and pickups are parented under scene objects named Blocks and Pickups, which Start looks
/// up. Each spawn shortens the interval and raises gravity.
/// </summary>
public class WallSpawn : MonoBehaviour {
    public FallBlock[] BlockTypes;
	public static int sGameSceenWidth;
	public GameObject Pickup;
	public float timeperbrick = 3f;
	public float timemultiplier = 0.001f;
	public float gravitymultiplier = 0.004f;
	public float currentGravity = 1f;
	private Transform parentobj_block;
	private Transform parentobj_pickup;
	private Transform spawnpoint;
	/// <summary>
	/// Starts high so the first Update spawns a block straight away.
	/// </summary>
	private float pasttime = 100f;
	private int lastoffset = 1;
	public int GameSceenWidth = 15;
	public int[] currentheigths;
	// Bit of a hack to get a reference to the instantiated (by the server) character backt to the server
	[HideInInspector]
	public NetworkView network_View;
	public GameObject PlayerGhostObj;
	public static bool returntomenu = false;
	public static float timeuntilmenu = 10f;
	[HideInInspector]
	public bool enabledScript = true;
	
    // Not putting these into BlockTypes[] means I can edit the arrays without having to reassign all the settings each time
    // I realise this makes implementing a 'shop' harder money wise, but, let's cross that bridge when we come to it!
    public Color[] colors;

    // List of block styles
    public BlockDefine[] blocks;

    [System.Serializable]
    public class BlockDefine
    {
        public string name;
        public Sprite shopImage;

        public Sprite sprite;

        public int costs;
        public bool useColor;
        public Color[] colors;
        // Whether the block is unlocked
        public bool unlocked;
    }
	
	void Awake() {
		// Copied in Awake so other scripts can read the width before any Start runs.
		sGameSceenWidth = GameSceenWidth;
	}

	// Use this for initialization
	void Start () {
		spawnpoint = this.gameObject.transform;
		parentobj_block = GameObject.Find ("Blocks").transform;
		parentobj_pickup = GameObject.Find ("Pickups").transform;
		currentheigths = new int[GameSceenWidth];
		
		// Offline, the NetworkView is removed and network_View stays null. Every RPC sent through
		// it here is behind Network.isServer.
		if(Network.isClient || Network.isServer) {
			network_View = this.gameObject.GetComponent<NetworkView>();
		}
		else {
			Destroy(this.GetComponent<NetworkView>());
		}
	}
	
	[RPC]
	public void DisconnectAll() {
		// These statics outlive the scene load, so they are reset before leaving. Otherwise the
		// next game would start mid-countdown.
		WallSpawn.returntomenu = false;
		WallSpawn.timeuntilmenu = 10f;
		
		// This fixes the issue where everyone is disconnected when the host goes back to the menu
		PlayerGhost.allGhosts.Clear();
		
		Network.Disconnect();
		Application.LoadLevel("menu");
	}
	
	void Update () {
		if(returntomenu)
			timeuntilmenu -= Time.deltaTime;
		
		// This runs before the enabledScript check so the return to menu still happens after
		// spawning has stopped. Clients have no branch here; they leave only when the host's
		// DisconnectAll arrives.
		if(timeuntilmenu < 0f) {
			if(Network.isServer) {
				// Give it a few seconds to let everyone know its quitting
				// I don't really like hardcoding this stuff
				network_View.RPC("DisconnectAll", RPCMode.Others);
				
				// This fixes the issue where everyone is disconnected when the host goes back to the menu
				PlayerGhost.allGhosts.Clear();
				
				returntomenu = false;
				timeuntilmenu = 10f;
				Network.Disconnect();
				
				Application.LoadLevel("menu");
			}
			else if(!Network.isClient) {
				returntomenu = false;
				timeuntilmenu = 10f;
				
				Application.LoadLevel("menu");
			}
		}
		
		// it would be confusing if blocks carried on spawning after the game was lost
		if(!enabledScript) {
			return;
		}
		
		else if(!Network.isServer) {
			if(GameManager.LostGame) {
				return;
			}
			if(GameManager.Pause) {
				return;
			}
		}
		// Check if local player is only dead player - if they are dead, we go back to main menu
		// Check that there are other players associated with this ghost
		else if(!returntomenu && CheckIfAllAreDead()) {
			if(GameManager.LostGame) {
				returntomenu = true;
				timeuntilmenu = 10f;
			
				network_View.RPC("GoToMenu", RPCMode.Others);
			}
		}
	
		pasttime += Time.deltaTime;
		if(timeperbrick <= pasttime) {
			if(GameManager.CurrentGameMode == GameManager.GameMode.FitTheGap) {
				// spawn a whole row with a single random gap.
				int randomgap = Random.Range(0, GameSceenWidth);
				
				// Create a row with answers
				for(int i = 0; i < GameSceenWidth; i++) {
					Vector3 instance = spawnpoint.position + new Vector3(i + 0.5f, 0f, 0f);
					if(i == randomgap) {
						// 20% chance To spawn a pickup
						if(Random.Range(0, 5) == 2) 
							SpawnPickup(instance, this.currentGravity * 0.02f);
					}
					else {
						BlockGravity blockgravity = SpawnBlock(0, instance, this.currentGravity * 0.02f);
						// Overrides the stack height SpawnBlock gave this row block, but the
						// column count in currentheigths has still been incremented.
						blockgravity.stopfalling = -20f;
					}
				}
				
				// We did it boys, we survived another turn.
				GameManager.Score++;
			}
			else {
				// We only need the server's RNG results
				int blockid = Mathf.RoundToInt(Random.Range(0f, BlockTypes.Length - 1));
			
				//Set offset
				lastoffset += Mathf.RoundToInt((Random.Range(1f, GameSceenWidth * 10 + 1f) - 1f) / 10f);
			
				// Each step is 0 to GameSceenWidth, so after this wrap lastoffset stays within
				// 1..GameSceenWidth, the columns. With width 15, an offset of 12 plus a step of 9
				// gives 21, which wraps to 6.
				while (lastoffset > GameSceenWidth)
					lastoffset -= GameSceenWidth;
			
				Vector3 instant = spawnpoint.position;
				instant.x += lastoffset - 0.5f;
				// 10% chance to spawn a pickup
				if(Random.Range(0, 10) == 2) 
					SpawnPickup(instant, this.currentGravity * 0.02f);
				else {
					// Make the highest cube go down more often than others
					int lowest = isLowestPoint();
					if(lowest >= 0){
						//To force the block, to spawn exactly there.
						instant.x += lowest + 1f;
						instant.x -= lastoffset;
					}
				
					if(Network.isServer)
						network_View.RPC("SpawnBlock", RPCMode.All, blockid, instant, this.currentGravity * 0.02f);
					else
						SpawnBlock(blockid, instant, this.currentGravity * 0.02f);
				
				}
			}
			// The interval shrinks only while it is above 1 second; with the defaults, going from
			// 3 to 1 takes 2000 spawns. Gravity rises with no cap, and blocks get 0.02 of it,
			// starting at 0.02.
			if(timeperbrick > 1f) {
				timeperbrick -= timemultiplier;
			}
			this.currentGravity += gravitymultiplier;
			pasttime = 0;
		}
	}

	public bool CheckIfAllAreDead()
	{
		foreach (PlayerGhost ghost in PlayerGhost.allGhosts) {
			if (!ghost.dead) {
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Maps a world x to a column. A row block at spawn.x + i + 0.5 gives index i, and a single
	/// drop at spawn.x + k - 0.5 gives k - 1. Abs means this never returns a negative index.
	/// </summary>
	public int GetArrayIndex(float x_pos) {
		return Mathf.RoundToInt(Mathf.Abs(this.gameObject.transform.position.x - x_pos + 0.5f));
	}
	
	/// <summary>
	/// Returns a column at least 4 below the tallest stack, so drops fill gaps. Returns -1 when the
	/// tallest stack is under 4 or no column is that low. Heights {6,2,5} give a threshold of 2 and
	/// return 1.
	/// </summary>
	public int isLowestPoint() {
		// step 1: find highest point.
		int heighestpoints = 0;
		foreach(int j in currentheigths) {
			if(j > heighestpoints)
				heighestpoints = j;
		}
		// step 2: see if there is any lower points
		if(heighestpoints >= 4) {
			// step 3: collect all low points in a list, and return a random value
			List<int> lowpointslist = new List<int>();
			for(int i = 0; i < currentheigths.Length; i++) {
				if(currentheigths[i] <= heighestpoints - 4)
					lowpointslist.Add(i);
			}
			// step 4: return an empty row
			if(lowpointslist.Count > 0) {
				if(lowpointslist.Count == 1){
					return lowpointslist[0];
				}
				else {
					return lowpointslist[Random.Range(0, lowpointslist.Count)];
				}
			}
		}
		// cant find any point to return
		return -1;
	}
	
	/// <summary>
	/// The server tells clients which pickup it built, so every peer shows the same kind.
	/// </summary>
	public void SpawnPickup(Vector3 spawn, float gravity) {
		GameObject instance = Instantiate(this.Pickup, spawn, Quaternion.identity);
		instance.SetActive(true);
		instance.transform.parent = parentobj_pickup;
		Pickup pick = instance.GetComponent<Pickup>();
		pick.gravity = gravity;
		if(Network.isServer)
			network_View.RPC("RPCSpawnPickup", RPCMode.Others, pick.pickup_id, spawn, gravity);
	}
	
	[RPC]
	public void RPCSpawnPickup(int pickup_id, Vector3 spawn, float gravity) {
		GameObject instance = Instantiate(this.Pickup, spawn, Quaternion.identity);
		instance.SetActive(true);
		instance.transform.parent = parentobj_pickup;
		Pickup pick = instance.GetComponent<Pickup>();
		pick.gravity = gravity;
		pick.ChangeToPickup(pickup_id);
	}
	
	[RPC]
	public BlockGravity SpawnBlock(int brickid, Vector3 postion, float gravity) {
		GameObject instance = Instantiate(BlockTypes[brickid].brickobj, postion, Quaternion.identity);
		instance.transform.parent = parentobj_block;
		// Try to get a brickgravity add to the parent
		BlockGravity blockgravity = instance.GetComponent<BlockGravity>();
		SpriteRenderer spriter = instance.GetComponent<SpriteRenderer>();

        // Get the current select style
        int selectedBlock = Settings.SelectedBlockStyle;
        Color colour = Color.white;

        // Check if the block uses colors
        if (blocks[selectedBlock].useColor)
        {
            // Choose which colors to use from a passed array, or random
            if (blocks[selectedBlock].colors.Length == 0)
            {
                colour = colors[Random.Range(0, colors.Length)];
            }
            else
            {
                colour = blocks[selectedBlock].colors[Random.Range(0, blocks[selectedBlock].colors.Length)];
            }
        }

        // Apply sprites
        if (spriter != null)
        {
            spriter.sprite = blocks[selectedBlock].sprite;
        }
		
		if(blockgravity != null) {
            blockgravity.gravity = gravity;
            if (blocks[selectedBlock].useColor)
            {
                blockgravity.GetComponent<Renderer>().material.color = colour;
            }
            // This relies on the drop x mapping to a column below GameSceenWidth; only the child
            // path checks bounds.
            int pos = GetArrayIndex(blockgravity.gameObject.transform.position.x);
			// The block stops at the current stack height, and the column grows by one for the
			// next block.
			blockgravity.stopfalling = currentheigths[pos];
			currentheigths[pos]++;
		}
		// We need to get all children objects with a brickgravity
		else {
			foreach(BlockGravity grav in instance.GetComponentsInChildren<BlockGravity>()) {
				grav.gravity = gravity;
                if (blocks[selectedBlock].useColor)
                {
                    grav.GetComponent<Renderer>().material.color = colour;
                }
                int pos = GetArrayIndex(grav.gameObject.transform.position.x);
				// Segments outside the columns are destroyed so currentheigths is never indexed
				// past its length. Segments that share a column stack on each other.
				if(pos < 0) {
					Destroy(grav.gameObject);
				}
				else if(pos < GameSceenWidth) {
					grav.stopfalling = currentheigths[pos];
					currentheigths[pos]++;
				}
				else  {
					Destroy(grav.gameObject);
				}
			}

            // Apply sprites to each segment
            foreach(SpriteRenderer child_spriter in instance.GetComponentsInChildren<SpriteRenderer>())
            {
                child_spriter.sprite = blocks[selectedBlock].sprite;
            }
		}
		// Returns null for prefabs whose BlockGravity sits only on children.
		return blockgravity;
	}

	// Gets the player instantiates the GhostPrefab with
	[RPC]
	public void SpawnCharacterGhost()
	{
		// Needs a scene object named Player_Obj. SetGhost is sent to every peer, including this
		// one.
		GameObject ob = (GameObject)Network.Instantiate(PlayerGhostObj, GameObject.Find("Player_Obj").transform.position, Quaternion.identity, 2);
		NetworkView nview = ob.GetComponent<NetworkView>();
		nview.RPC("SetGhost", RPCMode.All, nview.viewID.ToString(), Settings.multiplayer_name, PlayerPrefs.GetInt("selected_character"));
	}
	
	[RPC]
	public void GoToMenu() {
		WallSpawn.timeuntilmenu = 10f;
		WallSpawn.returntomenu = true;
	}

    public void SaveBlocks()
    {
        // Keyed by array index, so reordering blocks moves saved unlocks onto other styles.
        for (int i=0; i<blocks.Length; i++)
        {
            BlockDefine block = blocks[i];

            // Save each block's unlock status
            PlayerPrefs.SetInt("blocks."+i, (block.unlocked)?1:0);
        }
    }

    public void LoadBlocks()
    {
        // Style 0 is always unlocked and its saved value is ignored. Missing keys read as 0, which
        // means locked.
        blocks[0].unlocked = true;
        for (int i = 1; i < blocks.Length; i++)
        {
            BlockDefine block = blocks[i];
            block.unlocked = (PlayerPrefs.GetInt("blocks."+i) > 0);
        }
    }
}
