// The host's part of the game: the prefab assets and the "menu" and "game" scenes, holding just the
// objects that the scripts look up or bind, wired as the Unity scenes would be. Missing art is a
// blank placeholder sprite or clip, named.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Layer numbers for Box. Masks are built from them as 1 &lt;&lt; layer, so GroundLayer 8 gives
	/// 256 and GameSetLayer 9 gives 512, the values that Pickup.ground, PlayerController.ground and
	/// PlayerController.GameSet receive below.
	/// </summary>
	public const int GroundLayer = 8;
	public const int GameSetLayer = 9;
	public const int PlayerLayer = 10;

	/// <summary>
	/// BuildAssets fills these and BuildMenu and BuildGame read them on every load of their scene.
	/// Engine.LoadLevel spares prefab assets when it clears a scene, so one set serves every load.
	/// </summary>
	static GameObject pickupAsset, wallSpawnAsset, charactersAsset, ghostAsset;
	static GameObject characterButtonAsset, blockButtonAsset, pickupButtonAsset, userListItemAsset, serverListItemAsset;

	/// <summary>Builds the assets and registers both scenes; the host then loads "menu".</summary>
	public static void Register()
	{
		// This must run before any scene is loaded, because the builders registered next copy or
		// hand out the asset fields, and those are set only here.
		BuildAssets();
		Engine.RegisterScene("menu", BuildMenu);
		Engine.RegisterScene("game", BuildGame);
	}

	/******************************************************* helpers ********************************/

	static GameObject Make(string name, Transform parent, params Type[] types)
	{
		// The object starts with the given components. With a null parent it stays at the top of
		// the scene.
		GameObject g = new GameObject(name, types);
		if (parent != null)
			g.transform.SetParent(parent);
		return g;
	}

	static GameObject UI(string name, Transform parent, params Type[] types)
	{
		// RectTransform goes first so the object gets one in place of a plain Transform.
		// Engine.Clone checks for it, so copies of UI assets keep one too.
		return Make(name, parent, new[] { typeof(RectTransform) }.Concat(types).ToArray());
	}

	static Text Label(string name, Transform parent, string text)
	{
		// The text object takes the caller's name, which Host.Screen prints before the text, as in
		// "SlotAmount_INFO: Max Players: 2".
		Text t = UI(name, parent, typeof(Text)).GetComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A button with its label (if any); the handler is set as the scene would, with an argument when one is given.</summary>
	static Button MakeButton(string name, Transform parent, string label, Object target, string method, params object[] argument)
	{
		Button b = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
		// The label is a child with the button's own name, so Host.Click can find the button by
		// either its name or its text. An empty string still makes that child, which the settings
		// buttons below need because they pass it through GetComponentInChildren<Text>. A null
		// label makes no child.
		if (label != null)
			Label(name, b.transform, label);
		// A null target leaves the click unbound, for callers that bind it afterwards with an
		// argument taken from the button itself.
		if (target != null)
			Bind(b.onClick, target, method, argument);
		return b;
	}

	static void Bind(UnityEngine.Events.UnityEventBase e, Object target, string method, params object[] argument)
	{
		// Only argument[0] is passed on, such as the play panel's Transform for "ShowPanel" or
		// 1000 for "SetCoins". With no argument the listener is added without one.
		if (argument.Length == 0)
			e.AddPersistentListener(target, method);
		else
			e.AddPersistentListener(target, method, argument[0]);
	}

	static Dropdown MakeDropdown(string name, Transform parent, string[] options, string caption)
	{
		Dropdown d = UI(name, parent, typeof(Dropdown)).GetComponent<Dropdown>();
		// The caption is a child Text named like the dropdown. Options keep their order, so
		// ControlBox value 0 is Keyboard and 3 is Swipe, the index that Host's "choose ControlBox
		// 3" sets.
		d.captionText = Label(name, d.transform, caption);
		foreach (string o in options)
			d.options.Add(new Dropdown.OptionData(o));
		return d;
	}

	static InputField MakeInput(string name, Transform parent)
	{
		return UI(name, parent, typeof(InputField)).GetComponent<InputField>();
	}

	static Slider MakeSlider(string name, Transform parent, float min, float max, float value)
	{
		Slider s = UI(name, parent, typeof(Slider)).GetComponent<Slider>();
		// Unity's Slider clamps value to its current range, which is 0 to 1 when new, so the range
		// is set first. The other order would leave MusicSlider at 1 instead of 100.
		s.minValue = min;
		s.maxValue = max;
		s.value = value;
		return s;
	}

	/// <summary>Sets a [SerializeField] field, as the scene file would.</summary>
	static void SetField(object target, string field, object value)
	{
		// Non-public fields are included because [SerializeField] fields are private. A name that
		// matches no field makes GetField return null, so SetValue throws a NullReferenceException
		// out of BuildAssets.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	static Sprite Placeholder(string name)
	{
		return new Sprite { name = name, texture = new Texture2D { name = name } };
	}

	static T Named<T>(string name) where T : Object, new()
	{
		return new T { name = name };
	}

	static GUIStyle Style(string name)
	{
		return new GUIStyle { name = name };
	}

	static BoxCollider2D Box(GameObject g, float width, float height, int layer)
	{
		g.layer = layer;
		// The collider is returned so callers can shift it, as the player and the ghost do with
		// offset (0, -0.5).
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		return box;
	}

	/******************************************************* assets *********************************/

	static void BuildAssets()
	{
		pickupAsset = Make("Pickup", null, typeof(SpriteRenderer), typeof(Pickup));
		Pickup pickup = pickupAsset.GetComponent<Pickup>();
		// 1 << 8 = 256, a mask holding the ground layer only.
		pickup.ground = 1 << GroundLayer;
		pickup.Pickups = new[]
		{
			PickupDefine("Coin", 1, Pickup.Define.SpriteEffect.Coin),
			PickupDefine("Shield", 3, Pickup.Define.SpriteEffect.Schield),
			PickupDefine("SpeedBoost", 5, Pickup.Define.SpriteEffect.SpeedBoost),
			PickupDefine("JumpBoost", 5, Pickup.Define.SpriteEffect.JumpBoost),
		};
		// The asset is marked only after its fields are set, so nothing in it is woken or updated.
		// Scripts use it only through Instantiate copies, which get the fields copied and then
		// Awake.
		Engine.MakeAsset(pickupAsset);

		GameObject single = Make("Block", null, typeof(SpriteRenderer), typeof(BlockGravity));
		Box(single, 1, 1, GroundLayer);
		Engine.MakeAsset(single);
		// The pair has no components of its own. Each Segment carries its own BlockGravity and 1×1
		// box, the first at local x 0 and the second at x 1, so the pair covers two cells side by
		// side.
		GameObject pair = Make("BlockPair", null);
		for (int i = 0; i < 2; i++)
		{
			GameObject segment = Make("Segment", pair.transform, typeof(SpriteRenderer), typeof(BlockGravity));
			segment.transform.localPosition = new Vector3(i, 0, 0);
			Box(segment, 1, 1, GroundLayer);
		}
		Engine.MakeAsset(pair);

		string[] characterNames = { "Robot", "Ninja", "Knight", "Doctor" };
		// These match characterNames by index: Robot 0, Ninja 100, Knight 5000, Doctor 0.
		int[] costs = { 0, 100, 5000, 0 };
		ghostAsset = Make("PlayerGhost", null, typeof(NetworkView), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Animator), typeof(PlayerGhost));
		Box(ghostAsset, 0.8f, 0.8f, PlayerLayer).offset = new Vector2(0, -0.5f);
		ghostAsset.GetComponent<Rigidbody2D>().gravityScale = 5f;
		// There are four clip names per character, in the order idle, walk, jump, death, so
		// character i owns indices 4i to 4i+3. Knight, at index 2, has 8 to 11.
		ghostAsset.GetComponent<PlayerGhost>().Animations = characterNames.SelectMany(n => new[] { n + "_idle", n + "_walk", n + "_jump", n + "_death" }).ToArray();
		// A TextMesh child that Host.Screen lists once it has text.
		Make("Name", ghostAsset.transform, typeof(TextMesh));
		Engine.MakeAsset(ghostAsset);

		wallSpawnAsset = Make("BlockSpawn", null, typeof(NetworkView), typeof(WallSpawn));
		WallSpawn spawn = wallSpawnAsset.GetComponent<WallSpawn>();
		spawn.BlockTypes = new[] { new FallBlock { brickobj = single }, new FallBlock { brickobj = pair } };
		spawn.Pickup = pickupAsset;
		spawn.PlayerGhostObj = ghostAsset;
		spawn.colors = new[] { Color.red, Color.green, Color.cyan };
		// Every BlockDefine gets an empty colors array rather than null, and only Candy sets
		// useColor.
		spawn.blocks = new[]
		{
			new WallSpawn.BlockDefine { name = "Stone", costs = 0, shopImage = Placeholder("Stone_shop"), sprite = Placeholder("Stone"), colors = new Color[0] },
			new WallSpawn.BlockDefine { name = "Wood", costs = 150, shopImage = Placeholder("Wood_shop"), sprite = Placeholder("Wood"), colors = new Color[0] },
			new WallSpawn.BlockDefine { name = "Candy", costs = 400, shopImage = Placeholder("Candy_shop"), sprite = Placeholder("Candy"), useColor = true, colors = new Color[0] },
		};
		Engine.MakeAsset(wallSpawnAsset);

		charactersAsset = Make("CharacterManager", null, typeof(Characters));
		// The indexed Select pairs each name with costs[i]. Doctor is the only character whose
		// unlockable is false.
		charactersAsset.GetComponent<Characters>().AllCharacters = characterNames.Select((n, i) => new Characters.CharacterDefine
		{
			CharacterName = n,
			Costs = costs[i],
			ShopSprite = Placeholder(n + "_shop"),
			unlockable = n != "Doctor",
			idleanim = Named<AnimationClip>(n + "_idle"),
			walkanim = Named<AnimationClip>(n + "_walk"),
			jumpanim = Named<AnimationClip>(n + "_jump"),
			deathanim = Named<AnimationClip>(n + "_death"),
			PlayerSpecificMusic = Named<AudioClip>(n + "_music"),
		}).ToArray();
		Engine.MakeAsset(charactersAsset);

		// ShopButton marks each of these as an asset itself.
		characterButtonAsset = ShopButton("CharacterButton", typeof(CharacterButton), "CharacterNameText", "CharacterStatusText", "CharacterImage");
		blockButtonAsset = ShopButton("BlockButton", typeof(BlockButton), "BlockNameText", "BlockStatusText", "BlockImage");
		pickupButtonAsset = ShopButton("PickupButton", typeof(PickupButton), "PickupNameText", "PickupLevelText", "PickupImage");
		PickupButton pb = pickupButtonAsset.GetComponent<PickupButton>();
		// The pickup entry has two private fields that the other entries lack, its cost text and
		// its coin image, and they are set by reflection like the rest.
		SetField(pb, "PickupCostText", Label("Cost", pickupButtonAsset.transform, string.Empty));
		SetField(pb, "CoinImage", UI("Coin", pickupButtonAsset.transform, typeof(Image)).GetComponent<Image>());

		userListItemAsset = UI("ListItem", null);
		Label("ListItem", userListItemAsset.transform, string.Empty);
		Engine.MakeAsset(userListItemAsset);
		// The empty label still gives each server entry a child Text.
		serverListItemAsset = MakeButton("ServerItem", null, string.Empty, null, null).gameObject;
		Engine.MakeAsset(serverListItemAsset);
	}

	static Pickup.Define PickupDefine(string name, int maxLevel, Pickup.Define.SpriteEffect effect)
	{
		return new Pickup.Define { PickupName = name, max_pickup_level = maxLevel, spriteEffect = effect, PickupSprite = Placeholder(name), pickupSound = Named<AudioClip>(name + "_sound") };
	}

	/// <summary>A shop entry: its texts and images as children, its Button calling its own ButtonPressed.</summary>
	static GameObject ShopButton(string name, Type script, string nameField, string statusField, string imageField)
	{
		// The button is built with no label and no target. Its listener targets the script added
		// on the next line, which sits on the same object.
		Button b = MakeButton(name, null, null, null, null);
		Component c = b.gameObject.AddComponent(script);
		b.onClick.AddPersistentListener(c, "ButtonPressed");
		// The children are named Name, Status and Icon whatever the script's field names are, so
		// Host.Screen shows "Name: ..." for every shop entry.
		SetField(c, nameField, Label("Name", b.transform, string.Empty));
		SetField(c, statusField, Label("Status", b.transform, string.Empty));
		SetField(c, imageField, UI("Icon", b.transform, typeof(Image)).GetComponent<Image>());
		SetField(c, "ButtonImage", b.GetComponent<Image>());
		Engine.MakeAsset(b.gameObject);
		return b.gameObject;
	}

	static GameObject Copy(GameObject asset, string name)
	{
		// Instantiate appends "(Clone)" to the name, so the name is set back here. SetActive(true)
		// turns the copy on whatever the asset's own flag is.
		GameObject g = Object.Instantiate(asset);
		g.name = name;
		g.SetActive(true);
		return g;
	}

	/******************************************************* menu ***********************************/

	static void BuildMenu()
	{
		// Nearly every binding below targets MenuNavigation, so it is made first.
		GameObject navObject = Make("MenuNavigation", null, typeof(NetworkView), typeof(MenuNavigation));
		MenuNavigation nav = navObject.GetComponent<MenuNavigation>();
		Transform canvas = UI("Canvas", null).transform;

		Transform initial = UI("InitialPanel", canvas).transform;
		Transform play = UI("PlayPanel", canvas).transform;
		Transform shop = UI("ShopPanel", canvas).transform;
		Transform settings = UI("SettingsPanel", canvas).transform;
		Transform multiplayer = UI("MultiplayerPanel", canvas).transform;
		Transform lobby = UI("LobbyPanel", canvas).transform;

		Label("CoinDisplay", initial, string.Empty);
		// The panel's Transform is the argument that ShowPanel receives.
		MakeButton("Play", initial, "Play", nav, "ShowPanel", play);
		Button shopButton = MakeButton("Shop", initial, "Shop", nav, "ShowPanel", shop);
		// This is a second listener on the same click as ShowPanel.
		shopButton.onClick.AddPersistentListener(nav, "UpdateShopButtons");
		MakeButton("Settings", initial, "Settings", nav, "ShowPanel", settings);
		MakeButton("Multiplayer", initial, "Multiplayer", nav, "ShowPanel", multiplayer);
		Button exit = MakeButton("Exit", initial, "Exit", nav, "ExitGame");

		// Arcade and Classic start with no options. Each dropdown, like FitTheGap, passes itself
		// to StartGameMode, so that one handler gets the control that fired.
		Dropdown arcade = MakeDropdown("ArcadeBox", play, new string[0], string.Empty);
		Bind(arcade.onValueChanged, nav, "StartGameMode", arcade);
		Dropdown classic = MakeDropdown("ClassicBox", play, new string[0], string.Empty);
		Bind(classic.onValueChanged, nav, "StartGameMode", classic);
		Button fit = MakeButton("FitTheGap", play, string.Empty, null, null);
		Bind(fit.onClick, nav, "StartGameMode", fit);
		MakeButton("Back", play, "Back", nav, "GoToInitialMenu");

		Label("CoinDisplay", shop, string.Empty);
		UI("CharacterList", shop);
		UI("BlockStyleList", shop);
		UI("PickupList", shop);
		MakeButton("Back", shop, "Back", nav, "GoToInitialMenu");

		Button graphics = MakeButton("GraphicsButton", settings, string.Empty, null, null);
		// The handler receives the button's own label, the child that MakeButton made from the
		// empty string.
		Bind(graphics.onClick, nav, "NextQualitySettings", graphics.GetComponentInChildren<Text>());
		foreach (string[] toggle in new[] { new[] { "FrameLimiter", "ToggleFrameLimiter" }, new[] { "ShowScoreLine", "ToggleScoreLine" }, new[] { "MusicButton", "ToggleMusic" }, new[] { "EffectsButton", "ToggleEffects" }, new[] { "ShowFPS", "ToggleFPS" } })
		{
			Button b = MakeButton(toggle[0], settings, string.Empty, null, null);
			Bind(b.onClick, nav, toggle[1], b.GetComponentInChildren<Text>());
		}
		Label("MusicBox", settings, string.Empty);
		Label("EffectsBox", settings, string.Empty);
		Slider music = MakeSlider("MusicSlider", settings, 0, 100, 100);
		Bind(music.onValueChanged, nav, "SetMusicVolume", music);
		Slider effects = MakeSlider("EffectsSlider", settings, 0, 100, 100);
		Bind(effects.onValueChanged, nav, "SetEffectsVolume", effects);
		Dropdown control = MakeDropdown("ControlBox", settings, new[] { "Keyboard", "Touch-Buttons", "G-Sensor", "Swipe" }, string.Empty);
		// This is bound with no argument, unlike the sliders and the name field, which pass
		// themselves.
		Bind(control.onValueChanged, nav, "SetInputMode");
		InputField playerName = MakeInput("MultiplayerNameBox", settings);
		Bind(playerName.onValueChanged, nav, "SetMultiplayername", playerName);
		Transform phoneHint = Label("PhoneHint", settings, "Touch-Buttons, G-Sensor and Swipe play on the phone").transform;
		Transform dev = UI("DevPanel", settings).transform;
		// The panel is inactive, so Engine.LoadLevel does not wake it. nav.devPanel below is the
		// script's way to reach it.
		dev.gameObject.SetActive(false);
		MakeButton("SetCoins", dev, "Set Coins: 1000", nav, "SetCoins", 1000);
		MakeButton("DoItBadAssDoctorLike", dev, "Doctor", nav, "DoItBadAssDoctorLike");
		// Settings Back has two listeners, SaveSettings first and then GoToInitialMenu.
		Button settingsBack = MakeButton("Back", settings, "Back", nav, "SaveSettings");
		settingsBack.onClick.AddPersistentListener(nav, "GoToInitialMenu");

		Toggle lan = UI("HostOnLanSwitch", multiplayer, typeof(Toggle)).GetComponent<Toggle>();
		Bind(lan.onValueChanged, nav, "ToggleMultiplayerMode");
		// The label's 2 matches the slider's start value, and the slider's range runs from 2 to 8.
		// UpdateMPSlotText is bound without an argument.
		Label("SlotAmount_INFO", multiplayer, "Max Players: 2");
		Slider slots = MakeSlider("SlotAmount_Slider", multiplayer, 2, 8, 2);
		Bind(slots.onValueChanged, nav, "UpdateMPSlotText");
		MakeInput("RoomName", multiplayer);
		// There is one option per GameMode value, named by TranslateGameMode with " - " turned
		// into a space. The first option becomes the caption, so an enum with no values would
		// throw an IndexOutOfRangeException here.
		string[] modes = Enum.GetValues<GameManager.GameMode>().Select(m => GameManager.TranslateGameMode(m).Replace(" - ", " ")).ToArray();
		MakeDropdown("GameMode", multiplayer, modes, modes[0]);
		MakeButton("Host", multiplayer, "Host", nav, "StartMultiplayerServer");
		InputField ip = MakeInput("JoinLanIP", multiplayer);
		MakeButton("Join", multiplayer, "Join", nav, "JoinServer", ip);
		MakeButton("Refresh", multiplayer, "Refresh", nav, "RefreshServerList");
		Transform servers = UI("ServerList", multiplayer).transform;
		MakeButton("Back", multiplayer, "Back", nav, "GoToInitialMenu");

		Transform users = UI("UserList", lobby).transform;
		Label("MPGameModePanel", UI("MPGameModePanel", lobby).transform, string.Empty);
		Button start = MakeButton("StartButton", lobby, "Start", nav, "StartServerWideGame");
		MakeButton("Leave", lobby, "Leave", nav, "StopMultiplayerServer");

		Transform loading = UI("LoadingPanel", canvas).transform;
		Label("LoadingIndicator", loading, "Loading ...").gameObject.AddComponent<LoadingIndicator>();
		Transform error = UI("ErrorPanel", canvas).transform;
		Text errorText = Label("ErrorText", error, string.Empty);
		MakeButton("OK", error, "OK", nav, "HideErrorMessage");

		Transform services = UI("PlayServices", canvas).transform;
		Button download = MakeButton("DownloadScores", services, "Download GooglePlay Highscores", null, null);
		Bind(download.onClick, nav, "SyncScores", download.GetComponentInChildren<Text>());
		MakeButton("Leaderboard", services, "Leaderboard", nav, "OpenLeaderboard");
		MakeButton("Achievements", services, "Achievements", nav, "OpenAchievements");

		// Each scene holds its own CharacterManager copy, and loading the other scene destroys it.
		// What one scene's Characters holds therefore reaches the other only through PlayerPrefs
		// or statics.
		GameObject characters = Copy(charactersAsset, "CharacterManager");

		// These fields are set while Engine is still building the scene and before any Awake,
		// because Engine.LoadLevel wakes the scene's scripts only after this builder returns.
		nav.initalPanel = initial;
		nav.devPanel = dev;
		// This lists six panels. The loading, error and PlayServices panels are left out and wired
		// through their own fields.
		nav.allMenuPanels = new[] { initial, play, shop, settings, multiplayer, lobby };
		nav.showWhenPlayService = new[] { services };
		nav.windowsOnly = new[] { exit.transform };
		nav.phoneOnly = new[] { phoneHint };
		nav.characters = characters.GetComponent<Characters>();
		nav.CharacterButtonPref = characterButtonAsset;
		nav.pickupPref = pickupAsset;
		nav.PickupButtonPref = pickupButtonAsset;
		nav.wallspawnPref = wallSpawnAsset;
		nav.BlockButtonPref = blockButtonAsset;
		nav.mpLobbyScreen = lobby;
		nav.mpUserList = users;
		nav.userListItem = userListItemAsset;
		nav.serverList = servers;
		nav.serverListItem = serverListItemAsset;
		nav.mpStartButton = start.transform;
		nav.loadingPanel = loading;
		nav.errorPanel = error;
		nav.errorText = errorText;
	}

	/******************************************************* game ***********************************/

	static void BuildGame()
	{
		GameObject manager = Make("GameManager", null, typeof(GameManager));
		GameManager gm = manager.GetComponent<GameManager>();
		// Each GUIStyle carries only a name. Host.Screen prints an OnGUI entry that has no text as
		// its style name in brackets, such as "[PauseButton]".
		gm.WindowStyle = Style("window");
		gm.LabelStyle = Style("label");
		gm.ButtonStyle = Style("button");
		gm.ScoreDisplay = Style("score");
		gm.PauseButton = Style("PauseButton");
		gm.PickupStyle = Style("pickup");
		gm.ScoreLine = Style("ScoreLine");
		gm.HighScoreLine = Style("HighScoreLine");

		Make("Blocks", null);
		Make("Pickups", null);
		// The floor is 17 by 1 and centred at y -1, so its top is at y -0.5 and it spans x -8.5 to
		// 8.5, out to the walls' outer edges.
		Box(Make("Floor", null), 17, 1, GroundLayer).transform.position = new Vector3(0, -1, 0);

		GameObject player = Make("Player_Obj", null, typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(Animator));
		// The box's centre is at 0.4 - 0.5 = -0.1 and its half height is 0.4, so its bottom is at
		// -0.5, the floor's top, and the player starts standing on the floor.
		player.transform.position = new Vector3(0, 0.4f, 0);
		Box(player, 0.8f, 0.8f, PlayerLayer).offset = new Vector2(0, -0.5f);
		player.GetComponent<Rigidbody2D>().gravityScale = 5f;
		// GroundMarker sits at world y 0.4 - 0.9 = -0.5, the box's bottom. HeadMarker sits at 0.4
		// - 0.1 = 0.3, the box's top.
		Transform ground = Make("GroundMarker", player.transform).transform;
		ground.localPosition = new Vector3(0, -0.9f, 0);
		Transform head = Make("HeadMarker", player.transform).transform;
		head.localPosition = new Vector3(0, -0.1f, 0);
		PlayerController pc = player.AddComponent<PlayerController>();
		// The masks are 256 and 512.
		pc.ground = 1 << GroundLayer;
		pc.GameSet = 1 << GameSetLayer;
		pc.groundHeightMarker = ground;
		pc.headHitMarker = head;
		pc.ButtonLeft = Style("ButtonLeft");
		pc.ButtonRight = Style("ButtonRight");
		pc.ButtonJump = Style("ButtonJump");
		pc.ButtonSneak = Style("ButtonSneak");
		pc.jumpsound = Named<AudioClip>("jump_sound");
		pc.gameover_sound = Named<AudioClip>("gameover_sound");

		Copy(charactersAsset, "CharacterManager");
		Make("Audio Source", null, typeof(AudioSource));
		Make("Effect Source", null, typeof(AudioSource));

		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(Follow));
		// Follow.Start records the starting gap, so the camera stays 4 - 0.4 = 3.6 above the
		// player. The walls, at y 0, stay 0.4 below it.
		camera.transform.position = new Vector3(0, 4, -10);
		camera.GetComponent<Follow>().follow_obj = player;

		Transform gameSet = Make("GameSet", null).transform;
		foreach (float x in new[] { -8f, 8f })
		{
			// The walls stand at x -8 and 8 and are 1 wide, so their inner edges are at -7.5 and
			// 7.5.
			GameObject wall = Make(x < 0 ? "LeftWall" : "RightWall", gameSet, typeof(Follow));
			wall.transform.position = new Vector3(x, 0, 0);
			// Layer 9, which the player's GameSet mask of 512 picks out.
			Box(wall, 1, 60, GameSetLayer);
			wall.GetComponent<Follow>().follow_obj = player;
		}
		GameObject spawner = Copy(wallSpawnAsset, "BlockSpawn");
		// The spawner is reparented first and then placed in world space at x -7.5, the left
		// wall's inner edge, and 11.6 above the player's start.
		spawner.transform.SetParent(gameSet);
		spawner.transform.position = new Vector3(-7.5f, 12, 0);
		// The Follow is added to the copy, not the asset, so the wallSpawnAsset that the menu uses
		// has none. Its offset is taken at the copy's first Start, after the position set above.
		spawner.AddComponent<Follow>().follow_obj = player;
	}
}
