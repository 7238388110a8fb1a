/*
 * Gives each pickup a kind when it wakes, based on the current game mode, and drops it until it
 * rests on the ground layer. It is collected when the object named Player_Obj comes within 0.5
 * units, and the pickup is removed after lying on the ground for too long. Collecting a pickup
 * applies its effect to static counters on GameManager and to static flags on PlayerController,
 * which that class counts down. The Pickups array also holds upgrade levels per kind, which are
 * kept in PlayerPrefs under the key "pickup." followed by the kind's name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pickup : UnityEngine.MonoBehaviour
{
    protected GameObject Player;

    [System.Serializable]
    public class Define
    {
        /// <summary>
        /// Chooses which branch FixedUpdate runs on collection; several Define entries may share
        /// one effect.
        /// </summary>
        public enum SpriteEffect
        {
            None,
            Coin,
            Schield,
            SpeedBoost,
            JumpBoost,
        }
        public Sprite PickupSprite;
        public string PickupName = string.Empty;
        /// <summary>
        /// Scales boost duration on collection: each level adds 5 seconds to the jump or speed
        /// boost.
        /// </summary>
        public int pickup_level = 1;
        /// <summary>
        /// UpgradePickups never raises pickup_level past this, so with the default of 1 upgrades
        /// have no effect.
        /// </summary>
        public int max_pickup_level = 1;
        public SpriteEffect spriteEffect;
        public AudioClip pickupSound;
    }

    /// <summary>
    /// Index of each kind in Pickups; Awake takes index 0 as the coin.
    /// </summary>
    public enum PickupStyle { Coin, Shield, SpeedBoost, JumpBoost }

    public Define[] Pickups;
    public static Define[] StaticPickups;
    public LayerMask ground;
    public int pickup_id;

    protected AudioSource effectSource;

    public void Awake()
    {
        // Every pickup's Awake overwrites this static field, so it holds the array of whichever
        // pickup woke last.
        StaticPickups = Pickups;
        effectSource = GameObject.Find("Effect Source").GetComponent<AudioSource>();
        //Classic
        if (GameManager.CurrentGameMode == GameManager.GameMode.ClassicEasy || GameManager.CurrentGameMode == GameManager.GameMode.ClassicMiddle || GameManager.CurrentGameMode == GameManager.GameMode.ClassicHard || GameManager.CurrentGameMode == GameManager.GameMode.FitTheGap)
        {
            GetComponent<SpriteRenderer>().sprite = Pickups[0].PickupSprite; //Coins
            pickup_id = 0;
            print("Coin - Classic/Hardcore");
        }
        else if (GameManager.CurrentGameMode == GameManager.GameMode.ArcadeEasy || GameManager.CurrentGameMode == GameManager.GameMode.ArcadeMiddle || GameManager.CurrentGameMode == GameManager.GameMode.ArcadeHard) //Arcade - Pickup - And Coin
        {
            // The integer overload excludes the upper bound, so this draws 0, 1 or 2, and only 1
            // gives a special pickup: one chance in three.
            if (UnityEngine.Random.Range(0, 3) == 1)//0->2 33%
            {
                // Starts at 1 so the coin at index 0 is never drawn here; with four entries the
                // result is 1, 2 or 3.
                pickup_id = UnityEngine.Random.Range(1, Pickups.Length);
                GetComponent<SpriteRenderer>().sprite = Pickups[pickup_id].PickupSprite;
                print("Pickup - Arcade");
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = Pickups[0].PickupSprite;
                pickup_id = 0;
                print("Coin - Arcade");
            }
        }
        // Game modes outside both lists keep the serialized pickup_id and sprite.
        Player = GameObject.Find("Player_Obj");
    }
    public void ChangeToPickup(int index)
    {
        pickup_id = index;
        GetComponent<SpriteRenderer>().sprite = Pickups[index].PickupSprite;
    }

    public float gravity = 0.06f;
    protected float timetolife = 10;

    public void FixedUpdate()
    {
        //If the Player is near enougth 
        if (Vector2.Distance(Player.transform.position, this.transform.position) < 0.5f)
        {
            // With level 2, for example, a jump or speed boost gets 5*2 = 10 seconds, which
            // PlayerController reduces by the fixed step each physics tick.
            int pickuplevel = Pickups[pickup_id].pickup_level;
            effectSource.PlayOneShot(Pickups[pickup_id].pickupSound);
            switch (Pickups[pickup_id].spriteEffect)
            {
                case Define.SpriteEffect.None:
                    break;

                case Define.SpriteEffect.Coin:
                    GameManager.CollectedCoins++;
                    GameManager.Score++;
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        Social.ReportProgress("ACHIEVEMENT_COLLECT_COIN_ID", 100.0, success => { });
                    }
                    break;

                case Define.SpriteEffect.Schield:
                // The shield has no duration; it lasts until PlayerController uses it up on a head
                // hit.
                PlayerController.hasShield = true;
                    break;

                case Define.SpriteEffect.JumpBoost:
                    PlayerController.hasJumpBoost = true;
                    PlayerController.hasJumpBoostLeft = 5*pickuplevel;
                    break;

                case Define.SpriteEffect.SpeedBoost:
                    PlayerController.hasSpeedBoost = true;
                    PlayerController.hasSpeedBoostLeft = 5*pickuplevel;
                    break;

                default:
                    break;
            }
            // Destroy is deferred to the end of the frame, so the ground check below still runs
            // once, and the script is disabled so that a second physics step in the same frame
            // does not collect it again.
            Destroy(this.gameObject);
            this.enabled = false;
        }

        //If on the ground, decrease timetolife
        RaycastHit2D hit = Physics2D.Raycast(this.transform.position, -Vector2.up, 0.5f ,ground);
        // The ray reaches 0.5 units down against the ground mask only, so the pickup falls until
        // ground lies within that distance.
        if (hit.collider != null)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timetolife counts down
            // in seconds of game time. It also keeps counting while the game is paused.
            timetolife -= Time.deltaTime;
            if (timetolife < 0)
            {
                Destroy(this.gameObject);
            }

        }
        else if(!GameManager.Pause)
        {
            // The pickup drops a fixed 0.06 units per physics step rather than per second; at
            // Unity's default 0.02 s step that is 3 units per second. A paused game stops the
            // fall.
            this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y - gravity, this.transform.position.z);
        }
    }

    public void SavePickups()
    {
        foreach (Define pickup in Pickups)
        {
            // Pickups with the same name share one key, so the last one in the array decides the
            // stored level.
            PlayerPrefs.SetInt("pickup." + pickup.PickupName, pickup.pickup_level);
        }
    }

    public void LoadPickups()
    {
        //Load Settings data
        List<Define> tmppickups = new List<Define>();
        foreach (Define player_pickup in Pickups)
        {
            // GetInt without a default returns 0 for a missing key, which the check below turns
            // into level 1.
            player_pickup.pickup_level = PlayerPrefs.GetInt("pickup." + player_pickup.PickupName);
            //If Pickup level < 0 -> To low now 1

            if (player_pickup.pickup_level <= 0)
            {
                player_pickup.pickup_level = 1;
            }
            tmppickups.Add(player_pickup);
        }
        // The new array holds the same Define objects, whose levels have already been changed in
        // place.
        Pickups = tmppickups.ToArray();

    }

    public void ResetPickups()
    {
        List<Define> tmppickups = new List<Define>();
        foreach (Define player_pickup in Pickups)
        {
            player_pickup.pickup_level = 1;
            tmppickups.Add(player_pickup);
        }
        Pickups = tmppickups.ToArray();
    }

    public void UpgradePickups(string pickup_name)
    {
        List<Define> tmppickups = new List<Define>();
        foreach (Define player_pickup in Pickups)
        {
            // Every entry with a matching name is upgraded; a name that matches nothing leaves all
            // levels unchanged.
            if (player_pickup.PickupName == pickup_name)
            {
                if (player_pickup.pickup_level < player_pickup.max_pickup_level)
                {
                    player_pickup.pickup_level++;
                }
            }
            tmppickups.Add(player_pickup);
        }
        Pickups = tmppickups.ToArray();
    }

    [RPC]
    public void SpawnPickup()
    {
    }
}
