/*
 * Runs the local player: Awake loads the selected character, scales the audio and lays out
 * on-screen controls for the control mode, and FixedUpdate reads input and moves the Rigidbody2D.
 * Settings.ControlMode chooses the extra input beside the keyboard: 1 uses touch buttons, 2 a jump
 * button plus device tilt, and 3 swipes that set a target column. Boost and shield state lives in
 * static fields that Pickup sets and this class counts down or uses up. FixedUpdate also scores
 * climbed height. A head hit on the ground layer ends the round, saves coins and the death count,
 * and removes the Rigidbody2D.
 */
using UnityEngine;

public class PlayerController : UnityEngine.MonoBehaviour
{

    protected Rigidbody2D rigbody;
    protected BoxCollider2D boxcoll;
    protected SpriteRenderer spriterend;
    protected Animator anim;
    /// <summary>
    /// Layer mask for terrain: used for the head hit, the grounded test, scoring and wall checks.
    /// </summary>
    public LayerMask ground;
    /// <summary>
    /// A second layer mask, checked only by the wall rays in MoveRight and MoveLeft.
    /// </summary>
    public LayerMask GameSet;
    public Transform groundHeightMarker;
    public Transform headHitMarker;
    public GUIStyle ButtonRight;
    public GUIStyle ButtonLeft;
    public GUIStyle ButtonJump;
    public GUIStyle ButtonSneak;

    protected AudioSource effectSource;
    protected AudioSource musicSource;

    public AudioClip jumpsound;
    public AudioClip gameover_sound;

    public float moveSpeed = 5;
    public float jumpheigth = 15;
    /// <summary>
    /// Name of the animation last started. It keeps each animation from restarting every physics
    /// step, and Jump uses it to decide whether to play the jump sound.
    /// </summary>
    public string c_animation = string.Empty;

    public static bool hasSpeedBoost;
    /// <summary>
    /// Seconds left on the speed boost, set by Pickup and reduced by the fixed step in FixedUpdate.
    /// </summary>
    public static float hasSpeedBoostLeft;
    public static bool hasJumpBoost;
    public static float hasJumpBoostLeft;

    /// <summary>
    /// These touch areas stay zero-sized unless Awake sizes them for control modes 1 or 2. A
    /// zero-sized rect never contains a touch, and its button draws nothing.
    /// </summary>
    Rect leftmoventRect = new Rect(0, 0, 0, 0);
    Rect rightmoventRect = new Rect(0, 0, 0, 0);
    Rect jumpmovementRect = new Rect(0, 0, 0, 0);
    /// <summary>
    /// Stays true unless a jump key or the jump touch area is held during the current step;
    /// FixedUpdate uses it to cut a rising jump short.
    /// </summary>
    private bool jumpReleased;

    public Characters.CharacterDefine currentcharacter;

    /// <summary>
    /// Target column for swipe control: OnGesture shifts it and FixedUpdate walks the player toward
    /// it.
    /// </summary>
    public int current_x_pos;
    
   
    void Awake()
    {
        rigbody = GetComponent<Rigidbody2D>();
        spriterend = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        boxcoll = GetComponent<BoxCollider2D>();
        // Starts the swipe target at the player's own column, so there is no movement until the
        // first swipe.
        current_x_pos = Mathf.RoundToInt(transform.position.x);
        // These flags are static, so they would carry over from a previous round unless cleared
        // here.
        hasShield = false;
        hasSpeedBoost = false;
        hasJumpBoost = false;
        Characters mcharacter = GameObject.Find("CharacterManager").GetComponent<Characters>();
        mcharacter.LoadCharacters();

        currentcharacter = mcharacter.AllCharacters[mcharacter.SelectedCharacter];


        //Music
        musicSource = GameObject.Find("Audio Source").GetComponent<AudioSource>();
        musicSource.clip = currentcharacter.PlayerSpecificMusic;
        effectSource = GameObject.Find("Effect Source").GetComponent<AudioSource>();

        // On platforms that are not mobile both sources start at 0.1 before scaling. On mobile
        // they keep whatever volume they already had.
        if (!Util.isMobile())
        {
            musicSource.volume = 0.1f;
            effectSource.volume = 0.1f;
        }
        //Volume by Settings.. 
        musicSource.volume = musicSource.volume / 100 * (Settings.MusicSound - 1);
        effectSource.volume = effectSource.volume / 100 * (Settings.EffectSound - 1);

        musicSource.Play();

        // Resets the height-scoring baseline that FixedUpdate raises as the player climbs.
        GameManager.highesty = 0; //Reset That
        //Load Controls...
        if (Settings.ControlMode == 1 || Settings.ControlMode == 2)
        {
            if (Settings.ControlMode == 2)
            {
                // Screen.height / 4 is integer division, so each button is a square one quarter of
                // the screen height. On a 1920x1080 screen the side is 270 and the jump square
                // sits at (1650, 810) in GUI coordinates, whose origin is the top left.
                jumpmovementRect = new Rect(Screen.width - Screen.height / 4, Screen.height - Screen.height / 4, Screen.height / 4, Screen.height / 4);
                //Tilt
            }
            else
            {
                // The left button fills the bottom-left square and the right button sits next to
                // it at x = 270 on a 1080-pixel-high screen. Mode 2 sizes only the jump button,
                // because tilt takes care of moving sideways.
                leftmoventRect = new Rect(0, Screen.height - Screen.height / 4, Screen.height / 4, Screen.height / 4);
                rightmoventRect = new Rect(Screen.height / 4, Screen.height - Screen.height / 4, Screen.height / 4, Screen.height / 4);
                jumpmovementRect = new Rect(Screen.width - Screen.height / 4, Screen.height - Screen.height / 4, Screen.height / 4, Screen.height / 4);
                //Buttons
            }
        }
        else
        {
            if (Settings.ControlMode == 3)
            {
                // Only swipe mode gets a recognizer. Any other control mode beside 1 and 2 is left
                // with the keyboard alone.
                GestureRecognizer r_recognizer = this.gameObject.AddComponent<GestureRecognizer>();
                r_recognizer.Swipe += OnGesture;
            }
            //Swipes
        }
    }
    /// <summary>
    /// Shared by every instance; Pickup sets it, and FixedUpdate clears it when it absorbs a head
    /// hit.
    /// </summary>
    public static bool hasShield = false;

    void OnGesture(GestureRecognizer.SwipeDirection direction)
    {
        switch (direction)
        {
            case GestureRecognizer.SwipeDirection.Up:
                JumpIfGrounded();
                break;

            case GestureRecognizer.SwipeDirection.Down:
                ForceDown();
                break;

            case GestureRecognizer.SwipeDirection.Left:
                // The column is clamped to the range from -(width/2 + 1) to width/2; with a width
                // of 10 that is -6 to 5. FixedUpdate then moves the body until it reaches that
                // column.
                current_x_pos--;
                if (current_x_pos < -(WallSpawn.sGameSceenWidth / 2 + 1))
                {
                    current_x_pos = -(WallSpawn.sGameSceenWidth / 2 + 1);
                }
                break;

            case GestureRecognizer.SwipeDirection.Right:
                current_x_pos++;
                if (current_x_pos > WallSpawn.sGameSceenWidth / 2)
                {
                    current_x_pos = WallSpawn.sGameSceenWidth / 2;
                }
                break;

            default:
                break;
        }

    }

    void FixedUpdate()
    {

        // After a loss the Rigidbody2D has been destroyed, so returning here keeps later steps
        // from using it.
        if (GameManager.LostGame)
        {
            return;
        }

        //Info: Using Fixed Update makes the Movement looks unprecice, so My best solution is : While Moving/jumping use WakeUp 
        //If u Stopped..
        //Kill Rigbody

        //Collide with Head and Game is Over
        if (Physics2D.OverlapCircle(headHitMarker.position, 0.025f, ground))
        {

            if (hasShield) //If u have an Shield u can ignore the collision
            {
                // The shield is used up and the player is lifted 0.75 units at a time, all within
                // this step, until the head marker is clear. Returning skips input and scoring for
                // this step.
                hasShield = false;
                
                while (Physics2D.OverlapCircle(headHitMarker.position, 0.025f, ground))
                {
                    
                    transform.position += new Vector3(0, 0.75f, 0);
                }
                return;
            }
            //If u are falling the high score will be checked and safed
            if (GameManager.Score > GameManager.Highscore)
            {
                GameManager.SaveHighScore();
                GameManager.Highscore = GameManager.Score;
            }

            //Report High ScorE - Accounting For Same leagure
            if (Util.isMobile())
            {
                // Game modes without a case leave the string empty, and the length check below
                // then skips the leaderboard report.
                string t_string = string.Empty;
                switch (GameManager.CurrentGameMode)
                {
                    case GameManager.GameMode.ArcadeEasy:
                        t_string = "LEADERBOARD_ARCADE_EASY_ID";
                        break;
                    case GameManager.GameMode.ArcadeMiddle:
                        t_string = "LEADERBOARD_ARCADE_MIDDLE_ID";
                        break;
                    case GameManager.GameMode.ArcadeHard:
                        t_string = "LEADERBOARD_ARCADE_HARD_ID";
                        break;
                    case GameManager.GameMode.ClassicEasy:
                        t_string = "LEADERBOARD_CLASSIC_EASY_ID";
                        break;
                    case GameManager.GameMode.ClassicMiddle:
                        t_string = "LEADERBOARD_CLASSIC_MIDDLE_ID";
                        break;
                    case GameManager.GameMode.ClassicHard:
                        t_string = "LEADERBOARD_CLASSIC_HARD_ID";
                        break;
                    case GameManager.GameMode.FitTheGap:
                        t_string = "LEADERBOARD_FIT_THE_GAP_ID";
                        break;
                    default:
                        break;
                }
                if (t_string.Length > 1)
                {
                    Social.ReportScore(GameManager.Score, t_string, success => { });
                }
            }

            GameManager.LostGame = true;
            // Offline the music stops. Online it keeps playing, and this player's own ghost is
            // moved to the crash point so the other players see where it ended.
            if (!Network.isClient && !Network.isServer)
            {
                musicSource.Stop();
            }
            else
            {
                foreach (PlayerGhost r_ghost in PlayerGhost.allGhosts)
                {
                    if (r_ghost.mine)
                    {
                        r_ghost.transform.position = this.transform.position;
                    }
                }
            }
            musicSource.PlayOneShot(gameover_sound);
            anim.Play(currentcharacter.deathanim.name);
            c_animation = "death";

            if (GameManager.Score < 0)
            {
                GameManager.Score = 0;
            }
            // Round coins are added to the saved total and reset to zero before Settings.Save, so
            // they are counted only once.
            Settings.Coins = Settings.Coins + GameManager.CollectedCoins;
            Settings.DeathCounter++;
            GameManager.CollectedCoins = 0;

            if (Settings.Coins >= 50)
            {
                if (Application.platform == RuntimePlatform.Android)
                {
                    Social.ReportProgress("ACHIEVEMENT_COINS_50_ID", 100.0, success => { });
                }
            }
            Settings.Save();
            // Destroy takes effect at the end of the frame, so the Sleep call further down still
            // finds the body during this step.
            Destroy(GetComponent<Rigidbody2D>());
        }
        if (!GameManager.LostGame)
        {
            // In a networked session movement keeps running while paused, so a pause only freezes
            // offline play.
            if ((!GameManager.Pause || Network.isServer || Network.isClient))
            {
                bool isAnimtionActive = false;
                rigbody.WakeUp();
                if (hasJumpBoost)
                {
                    // At boost level 1 the five seconds run down in about 250 steps of 0.02 s.
                    // Once the counter goes negative the flag is cleared.
                    hasJumpBoostLeft -= Time.fixedDeltaTime;
                    if (hasJumpBoostLeft < 0)
                    {
                        hasJumpBoost = false;
                    }
                }
                if (hasSpeedBoost)
                {
                    hasSpeedBoostLeft -= Time.fixedDeltaTime;
                    if (hasSpeedBoostLeft < 0)
                    {
                        hasSpeedBoost = false;
                    }
                }
                jumpReleased = true;
                if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.W))
                {
                    //Jump
                    jumpReleased = false;
                    JumpIfGrounded();
                    isAnimtionActive = true;
                }

                // A wins over D when both are held; with neither key held, horizontal speed is set
                // to zero so the player stops.
                if (Input.GetKey(KeyCode.A))
                {
                    isAnimtionActive = true;
                    MoveLeft();
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    isAnimtionActive = true;
                    MoveRight();
                }
                else
                {
                    if ((rigbody.velocity.x < moveSpeed || rigbody.velocity.x > -moveSpeed))
                    {
                        rigbody.velocity = new Vector2(0, rigbody.velocity.y);
                    }
                }

                foreach (Touch touch in Input.touches)
                {
                    Vector2 t_pos = touch.position;
                    // Touch positions start at the bottom left and GUI rects at the top left, so y
                    // is flipped before the test. Each touch may pick left or right, and it can
                    // also hit jump.
                    t_pos.y = Screen.height - t_pos.y;
                    if (leftmoventRect.Contains(t_pos))
                    {
                        isAnimtionActive = true;
                        MoveLeft();
                    }
                    else if (rightmoventRect.Contains(t_pos))
                    {
                        isAnimtionActive = true;
                        MoveRight();
                    }
                    if (jumpmovementRect.Contains(t_pos))
                    {
                        isAnimtionActive = true;
                        jumpReleased = false;
                        JumpIfGrounded();
                    }
                }
                // While the player is airborne and no jump input is held, upward speed shrinks by
                // 15% each step, for example 15, then 12.75, then about 10.84. This gives a short
                // hop when the jump is released early. Swipe mode is excluded because a swipe has
                // no held state.
                if (jumpReleased && !isGrounded())
                {
                    if (rigbody.velocity.y > 0 && Settings.ControlMode != 3)
                    {

                        rigbody.velocity = new Vector2(rigbody.velocity.x, rigbody.velocity.y * 0.85f);
                    }
                }

                if (Settings.ControlMode == 2)
                {
                    float GS_Tilt = Settings.GetTilt();
                    // Tilt inside the plus-or-minus sensitivity band is a dead zone and does not
                    // move the player.
                    if (GS_Tilt > Settings.GS_Sensivity)
                    {
                        isAnimtionActive = true;
                        MoveRight();
                    }
                    else if (GS_Tilt < -Settings.GS_Sensivity)
                    {
                        isAnimtionActive = true;
                        MoveLeft();
                    }
                }
                else
                {
                    //Smooth Jump OutAnimation on Swipe
                    if (Settings.ControlMode == 3)
                    {
                        //Move Left/Right by Distance
                        if (Mathf.RoundToInt(transform.position.x - 0.5f) > current_x_pos)
                        {
                            isAnimtionActive = true;
                            MoveLeft();
                        }
                        else if (Mathf.RoundToInt(transform.position.x - 0.5f) < current_x_pos)
                        {
                            isAnimtionActive = true;
                            MoveRight();
                        }
                    }

                }
                if (GameManager.CurrentGameMode != GameManager.GameMode.FitTheGap)
                {
                    //Score
                    if (transform.position.y > GameManager.highesty + 0.9f && Physics2D.OverlapCircle(groundHeightMarker.position, 0.05f, ground))
                    {//Balance RoundUP/DownBug
                        GameManager.Score = GameManager.Score + Mathf.Abs(Mathf.RoundToInt(transform.position.y - GameManager.highesty + 0.5f));
                        GameManager.highesty = Mathf.RoundToInt(transform.position.y + 0.5f);
                    }
                }

                //Animation
                if (!isAnimtionActive && isGrounded() && c_animation != "idle")
                {
                    anim.Play(currentcharacter.idleanim.name);
                    c_animation = "idle";
                }
            }
            else
            {
                rigbody.Sleep();
            }
        }
        else
        {
            rigbody.Sleep();
        }
    }

    public void MoveRight()
    {
        // A 0.2-unit ray runs right from the collider's right edge, at a height of half the box
        // size plus 0.3 below the center. It checks the ground layer first and then GameSet, and
        // any hit stops horizontal motion. The box size is used as is, without offset or scale.
        RaycastHit2D groundhit = Physics2D.Raycast(new Vector2(transform.position.x + boxcoll.size.x / 2, transform.position.y - (boxcoll.size.y / 2 + 0.3f)), Vector2.right, 0.2f, ground);

        //Other Hit
        if (groundhit.collider == null)
        {
            groundhit = Physics2D.Raycast(new Vector2(transform.position.x + boxcoll.size.x / 2, transform.position.y - (boxcoll.size.y / 2 + 0.3f)), Vector2.right, 0.2f, GameSet);
        }

        if (groundhit.collider != null)
        {
            rigbody.velocity = new Vector2(0, rigbody.velocity.y);
            return;
        }

        rigbody.velocity = new Vector2(moveSpeed, rigbody.velocity.y);
        if (hasSpeedBoost)
        {
            // With the default moveSpeed of 5 a speed boost gives 7.5 units per second.
            rigbody.velocity = new Vector2(rigbody.velocity.x + (moveSpeed / 2), rigbody.velocity.y);
        }
        // Zero rotation faces right. MoveLeft turns the player 180 degrees about y to mirror the
        // sprite.
        transform.eulerAngles = Vector3.zero;

        //Animation
        if (c_animation != "walk" && isGrounded())
        {
            anim.Play(currentcharacter.walkanim.name);
            c_animation = "walk";

        }
    }
    public void MoveLeft()
    {
        RaycastHit2D groundhit = Physics2D.Raycast(new Vector2(transform.position.x - boxcoll.size.x / 2, transform.position.y - (boxcoll.size.y / 2 + 0.3f)), -Vector2.right, 0.2f, ground);

        if (groundhit.collider == null)
        {
            groundhit = Physics2D.Raycast(new Vector2(transform.position.x - boxcoll.size.x / 2, transform.position.y - (boxcoll.size.y / 2 + 0.3f)), -Vector2.right, 0.2f, GameSet);
        }

        if (groundhit.collider != null)
        {
            //WallHit
            rigbody.velocity = new Vector2(0, rigbody.velocity.y);
            return;
        }

        rigbody.velocity = new Vector2(-moveSpeed, rigbody.velocity.y);
        if (hasSpeedBoost)
        {
            rigbody.velocity = new Vector2(rigbody.velocity.x - (moveSpeed / 2), rigbody.velocity.y);
        }
        transform.eulerAngles = new Vector3(0, 180, 0);

        //Animation
        if (c_animation != "walk" && isGrounded())
        {
            anim.Play(currentcharacter.walkanim.name);
            c_animation = "walk";
        }
    }

    protected void Jump()
    {
        rigbody.velocity = new Vector2(rigbody.velocity.x, jumpheigth);
        if (hasJumpBoost)
        {
            // With the default jumpheigth of 15 a jump boost adds 3.75, for a launch speed of
            // 18.75.
            rigbody.velocity = new Vector2(rigbody.velocity.x, rigbody.velocity.y + (jumpheigth / 4));
        }
        anim.Play(currentcharacter.jumpanim.name);

        // c_animation changes back only through walk, idle or death, so jumps chained while
        // staying in the jump state play no sound.
        if (c_animation != "jump")
        {
            effectSource.PlayOneShot(jumpsound);
        }
        c_animation = "jump";
    }

    //Looks Better while TimeScale is down...
    public void JumpIfGrounded()
    {
        if (isGrounded())
            Jump();
    }
    /// <summary>
    /// Airborne, this drives the player down at jumpheigth speed and returns true. Grounded, it
    /// only clears vertical speed and returns false.
    /// </summary>
    public bool ForceDown()
    {
        if (!isGrounded())
        {
            rigbody.velocity = new Vector2(rigbody.velocity.x, -(jumpheigth));
            return true;
        }
        else
        {
            rigbody.velocity = new Vector2(rigbody.velocity.x, 0);
            return false;
        }
    }


    protected bool isGrounded()
    {
        // A thin box rotated -90 degrees at the foot marker, tested against the ground layer only,
        // so standing on GameSet alone does not count as grounded.
        if (Physics2D.OverlapBox(groundHeightMarker.position, new Vector2(0.05f, 0.0546875f), -90f, ground))
        {
            return true;
        }
        return false;
    }

    void OnGUI()
    {
        if (!GameManager.Pause && !GameManager.LostGame)
        {
            // The return values are ignored: the buttons are only drawn, and FixedUpdate handles
            // the touches in the same rects.
            GUI.RepeatButton(leftmoventRect, string.Empty, ButtonLeft);
            GUI.RepeatButton(rightmoventRect, string.Empty, ButtonRight);
            GUI.RepeatButton(jumpmovementRect, string.Empty, ButtonJump);
        }
    }
}
