/*
 * Drives the main menu. On Start it loads settings and the character, block and pickup catalogs,
 * fills the shop lists and settings labels, and then shows the initial panel. Panels are switched
 * by activating one Transform and deactivating the rest of allMenuPanels. Most widgets are found
 * by GameObject name, so they must be active when they are looked up. Every toggle writes to the
 * shared Settings store. The multiplayer half uses Unity's legacy Network and MasterServer: the
 * host keeps joined_players, clients announce themselves by RPC, and the host pushes the full list
 * and game mode back before StartServerWideGame loads the game scene on every peer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class MenuNavigation : MonoBehaviour {

    public Transform initalPanel;
    public Transform devPanel;
    public Transform[] allMenuPanels;
    public Transform[] showWhenPlayService;
    public Transform[] windowsOnly;
    public Transform[] phoneOnly;
    /// <summary>
    /// Set only by the Android authentication callback in Start; it controls whether the
    /// showWhenPlayService panels are shown.
    /// </summary>
    bool ConnectedToPlayServices = false;

    public Characters characters;
    public GameObject CharacterButtonPref;


    public GameObject pickupPref;
    public GameObject PickupButtonPref;
    /// <summary>
    /// Taken from pickupPref in Start; wallspawn below is taken the same way from wallspawnPref.
    /// </summary>
    Pickup pickups;

    public GameObject wallspawnPref;
    public GameObject BlockButtonPref;
    WallSpawn wallspawn;

    //Multiplayer
    public Transform mpLobbyScreen;
    public Transform mpUserList;
    public GameObject userListItem;
    public Transform serverList;
    public GameObject serverListItem;
    public Transform mpStartButton;

    public Transform loadingPanel;
    public Transform errorPanel;
    public Text errorText;

    /// <summary>
    /// Fetched from this GameObject in Start; every RPC here is sent through it, so Start must run
    /// before any multiplayer call.
    /// </summary>
    NetworkView networkView;

    /// <summary>
    /// Filled by RefreshServerList from the master server poll; each entry becomes one clickable
    /// list item.
    /// </summary>
    protected HostData[] MultiplayerData;

    /// <summary>
    /// Starts at -1; SyncScores resets it to 0.
    /// </summary>
    private int sync_amount = -1;
    /// <summary>
    /// Used both to host in StartMultiplayerServer and to dial in JoinServer, so host and client
    /// must agree on this value.
    /// </summary>
    private int port = 8123;

    /// <summary>
    /// On the host this holds the caption text of the GameMode dropdown; on a client it holds the
    /// string received by SetGameMode. It is resent to each joining player.
    /// </summary>
    private string mp_gamemode = string.Empty;
    /// <summary>
    /// Display strings for the lobby list. The host's own entry carries a " (Host)" suffix, and
    /// each SetPlayerList call overwrites the whole list on a client.
    /// </summary>
    public List<string> joined_players = new List<string>();



    void Start() {
        networkView = gameObject.GetComponent<NetworkView>();
        //Load Settings
        if(!Settings.loaded)
        Settings.Load();
        pickups = pickupPref.GetComponent<Pickup>();
         wallspawn = wallspawnPref.GetComponent<WallSpawn>();

        //Load All Characters
        characters.LoadCharacters();
        pickups.LoadPickups();
        wallspawn.LoadBlocks();

        characters.gameObject.SetActive(false);
        pickups.gameObject.SetActive(false);
        wallspawn.gameObject.SetActive(false);


        //verify settings
        if (Settings.ControlMode > 3)
            Settings.ControlMode = 0;

        // Desktop allows only modes 0 and 1, so a saved 2 or 3 becomes 0. Mobile does not allow
        // the keyboard, so 0 becomes 1. Example: a phone with a saved 0 starts in Touch-Buttons.
        if (!Util.isMobile())
        {
            if (Settings.ControlMode >= 2)
                Settings.ControlMode = 0;
        }
        else
        {
            if(Settings.ControlMode == 0)
            {
                Settings.ControlMode = 1;
            }
        }

        // All menu panels are activated first because GameObject.Find only returns active objects;
        // otherwise the lookups below would return null for widgets on hidden panels. The panels
        // are hidden again after the lists are built.
        ShowPanels(allMenuPanels);
        GameObject.Find("GraphicsButton").transform.GetComponentInChildren<Text>().text = "Graphics: " + QualitySettings.names[QualitySettings.GetQualityLevel()];


        Dropdown dp = GameObject.Find("ArcadeBox").transform.GetComponentInChildren<Dropdown>();
        dp.ClearOptions();
        // Each option shows the stored high score under the key "high_score_" plus the GameMode
        // enum name; PlayerPrefs.GetInt returns 0 when the key is absent. Option order 0, 1, 2
        // must match the index switch in StartGameMode.
        dp.options.Add(new Dropdown.OptionData("Arcade Easy - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ArcadeEasy.ToString())));
        dp.options.Add(new Dropdown.OptionData("Arcade Medium - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ArcadeMiddle.ToString())));
        dp.options.Add(new Dropdown.OptionData("Arcade Hard - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ArcadeHard.ToString())));
        dp.captionText.text = "Arcade";
        
        Dropdown cp = GameObject.Find("ClassicBox").transform.GetComponentInChildren<Dropdown>();
        cp.ClearOptions();
        cp.options.Add(new Dropdown.OptionData("Classic Easy - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ClassicEasy.ToString())));
        cp.options.Add(new Dropdown.OptionData("Classic Medium - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ClassicMiddle.ToString())));
        cp.options.Add(new Dropdown.OptionData("Classic Hard - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.ClassicHard.ToString())));
        cp.captionText.text = "Classic";

        Button bp = GameObject.Find("FitTheGap").transform.GetComponentInChildren<Button>();
        bp.GetComponentInChildren<Text>().text = "Fit the gap - Highscore: " + PlayerPrefs.GetInt("high_score_" + GameManager.GameMode.FitTheGap.ToString());

        cp = GameObject.Find("ClassicBox").transform.GetComponentInChildren<Dropdown>();
        cp.captionText.text = "Classic";

        // A vSyncCount of 1 waits for every vertical blank; 0 turns vsync off.
        QualitySettings.vSyncCount = Settings.FrameLimiter ? 1 : 0;
        GameObject.Find("FrameLimiter").transform.GetComponentInChildren<Text>().text = "Framelimiter: " + (Settings.FrameLimiter ? "On" : "Off");
        GameObject.Find("ShowScoreLine").transform.GetComponentInChildren<Text>().text = "Reached Height Line: " + (Settings.ShowCurrentHeightLine ? "On" : "Off");

        GameObject.Find("MusicButton").transform.GetComponentInChildren<Text>().text = "Music: " + (Settings.MusicSound > 0 ? "On" : "Off");
        GameObject.Find("EffectsButton").transform.GetComponentInChildren<Text>().text = "Effects: " + (Settings.EffectSound > 0 ? "On" : "Off");

        GameObject.Find("MusicBox").transform.GetComponentInChildren<Text>().text = "Music: " + Settings.MusicSound + "%";
        GameObject.Find("EffectsBox").transform.GetComponentInChildren<Text>().text = "Effects: " + Settings.EffectSound + "%";

        GameObject.Find("MusicSlider").transform.GetComponentInChildren<Slider>().value = Settings.MusicSound;
        GameObject.Find("EffectsSlider").transform.GetComponentInChildren<Slider>().value = Settings.EffectSound;

        GameObject.Find("ShowFPS").transform.GetComponentInChildren<Text>().text = "Show FPS: " + (Settings.ShowFPS ? "On" : "Off");
        GameObject.Find("MultiplayerNameBox").GetComponent<InputField>().text = Settings.multiplayer_name;
        GameObject.Find("JoinLanIP").GetComponent<InputField>().text = Settings.last_lan_ip;

        // The dev panel is shown when the multiplayer name equals this fixed string or when
        // running in the Windows editor; SetMultiplayername applies the same test on later edits.
        if (Settings.multiplayer_name.Equals("13061998") || Application.platform == RuntimePlatform.WindowsEditor)
        {
            devPanel.gameObject.SetActive(true);
        }
      


        GameObject clp = GameObject.Find("CharacterList");
        // One shop button per character marked unlockable. The button gets the index into
        // AllCharacters, not a filtered position, so the manager can resolve it. SELECTED is set
        // after LOCKED or UNLOCKED, so it overrides them.
        for (int i = 0; i < characters.AllCharacters.Length; i++)
        {
            Characters.CharacterDefine cd = characters.AllCharacters[i];
            if (!cd.unlockable)
                continue;
            GameObject g = GameObject.Instantiate(CharacterButtonPref);
            g.transform.SetParent(clp.transform);
            CharacterButton bt = g.GetComponent<CharacterButton>();
            bt.SetManager(characters);
            bt.SetID(i);
            bt.SetPrice(cd.Costs);
            bt.SetSprite(cd.ShopSprite);
            bt.SetName(cd.CharacterName);
            if (cd.unlocked) bt.SetStatus(UnlockStatus.UNLOCKED);
            else bt.SetStatus(UnlockStatus.LOCKED);
            if (characters.SelectedCharacter == i) bt.SetStatus(UnlockStatus.SELECTED);
            
            // SetParent keeps the world transform by default, which can change local scale under a
            // scaled canvas; resetting to 1 keeps the button at prefab size.
            g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        GameObject blp = GameObject.Find("BlockStyleList");
        // Every block style gets a button, with no unlockable filter; the selected style comes
        // from Settings.SelectedBlockStyle rather than from the manager.
        for (int i = 0; i < wallspawn.blocks.Length; i++)
        {
            WallSpawn.BlockDefine bd = wallspawn.blocks[i];
            GameObject g = GameObject.Instantiate(BlockButtonPref);
            g.transform.SetParent(blp.transform);
            BlockButton bt = g.GetComponent<BlockButton>();
            bt.SetManager(wallspawn);
            bt.SetID(i);
            bt.SetPrice(bd.costs);
            bt.SetSprite(bd.shopImage);
            bt.SetName(bd.name);
            if (bd.unlocked) bt.SetStatus(UnlockStatus.UNLOCKED);
            else bt.SetStatus(UnlockStatus.LOCKED);
            if (Settings.SelectedBlockStyle == i) bt.SetStatus(UnlockStatus.SELECTED);

            g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        GameObject lp = GameObject.Find("PickupList");
        for (int i = 0; i < pickups.Pickups.Length; i++)
        {
            Pickup.Define pd = pickups.Pickups[i];
            // Pickups whose max level is 1 or less have nothing to upgrade, so they get no shop
            // button.
            if (pd.max_pickup_level <= 1)
                continue;
            GameObject g = GameObject.Instantiate(PickupButtonPref);
            g.transform.SetParent(lp.transform);
            PickupButton bt = g.GetComponent<PickupButton>();
            bt.SetManager(pickups);
            bt.SetID(i);
            bt.SetDefine(pd);
            g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }


        UpdateCoinDisplays();
        SetInputMode(Settings.ControlMode);
        // The panels opened for the lookups above are closed again, and the play-service panels
        // stay hidden until authentication succeeds.
        HideAllPanels(allMenuPanels);
        HideAllPanels(showWhenPlayService);
        // In the Windows editor both the windowsOnly and phoneOnly groups stay visible; on builds,
        // the group for the other platform is hidden.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            if (Util.isMobile())
            {
                foreach (Transform tr in windowsOnly)
                    tr.gameObject.SetActive(false);
            }
            else
            {
                foreach (Transform tr in phoneOnly)
                    tr.gameObject.SetActive(false);
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!ConnectedToPlayServices)
            {
                // Authenticate completes later through the callback, which shows the play-service
                // panels with hideRest false so the current menu stays open.
                Social.localUser.Authenticate((bool success) =>
                {
                    ConnectedToPlayServices = success;
                     if(ConnectedToPlayServices)
                        ShowPanels(showWhenPlayService, false);
               });
            }
        }

        HideLoadingPanel();
        HideErrorMessage();
        // Start ends by showing only initalPanel, after all the name lookups are done.
        GoToInitialMenu();
    }

    public void ExitGame() {
        Application.Quit();
    }

    public void GoToInitialMenu() {
        ShowPanel(initalPanel);
    }

    /// <summary>
    /// Deactivates each panel in the given array and touches no other panels.
    /// </summary>
    public void HideAllPanels(Transform[] panels) {
        foreach (Transform tr in panels)
            tr.gameObject.SetActive(false);
    }

    public void HideAllPanels() {
        HideAllPanels(allMenuPanels);
    }
    
    public void ShowPanel(Transform transform) {
        ShowPanel(transform, true);
    }
    
    /// <summary>
    /// With hideRest true, every panel in allMenuPanels is closed first, so only the given one
    /// stays open. Coin labels are refreshed because a newly shown panel may hold a CoinDisplay
    /// that was inactive during the last update.
    /// </summary>
    public void ShowPanel(Transform transform, bool hideRest) {
        if (hideRest) {
            HideAllPanels();
        }
        transform.gameObject.SetActive(true);
        UpdateCoinDisplays();
    }

    public void ShowPanels(Transform[] panels) {
        ShowPanels(panels, true);
    }

    /// <summary>
    /// Unlike ShowPanel, this does not refresh the coin displays.
    /// </summary>
    public void ShowPanels(Transform[] panels,bool hideRest) {
        if (hideRest) {
            HideAllPanels();
        }
        foreach (Transform tr in panels) {
            tr.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Static so other components, such as PickupButton, can call it without a reference. It scans
    /// every active GameObject for the name "CoinDisplay" and writes Settings.Coins into its Text.
    /// Inactive displays are skipped, which is why ShowPanel calls it again.
    /// </summary>
    public static void UpdateCoinDisplays() {
        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (g.name.Equals("CoinDisplay"))
            {
                Text t = g.GetComponent<Text>();
                if (t != null)
                    t.text = "Coins: " + Settings.Coins;
            }
        }
    }

 
    //SettingsMenu
    public void SaveSettings() {
        Settings.Save();
    }

    public void NextQualitySettings(Text buttonDisplay) {
        // Cycles through the quality levels and wraps. Example: with six levels at index 5, 5 plus
        // 1 equals 6, which is not below the length, so level 0 is set.
        if (QualitySettings.GetQualityLevel() + 1 >= QualitySettings.names.Length) {
            QualitySettings.SetQualityLevel(0);
        } else {
            QualitySettings.SetQualityLevel(QualitySettings.GetQualityLevel() + 1);
        }
        buttonDisplay.text = "Graphics: " + QualitySettings.names[QualitySettings.GetQualityLevel()];
    }

    public void ToggleFrameLimiter(Text buttonDisplay) {
        // The new flag is applied to vSync at once, so the change takes effect without a restart.
        Settings.FrameLimiter = !Settings.FrameLimiter;
        QualitySettings.vSyncCount = Settings.FrameLimiter ? 1 : 0;
        GameObject.Find("FrameLimiter").transform.GetComponentInChildren<Text>().text = "Framelimiter: " + (Settings.FrameLimiter ? "On" : "Off");
    }

    public void ToggleScoreLine(Text buttonDisplay) {
        Settings.ShowCurrentHeightLine = !Settings.ShowCurrentHeightLine;
        GameObject.Find("ShowScoreLine").transform.GetComponentInChildren<Text>().text = "Reached Height Line: " + (Settings.ShowCurrentHeightLine ? "On" : "Off");
    }

    public void ToggleMusic(Text buttonDisplay) {
        // Acts as mute and unmute: any nonzero volume becomes 0, and 0 becomes 100, so a slider
        // level such as 35 is not restored.
        Settings.MusicSound = Settings.MusicSound > 0 ? 0 : 100;
        buttonDisplay.text = "Music: " + (Settings.MusicSound > 0 ? "On" : "Off");
    }

  

    public void SetMusicVolume(Slider slider) {
        // Slider values are floats; rounding stores whole percents, so 42.6 becomes 43.
        Settings.MusicSound = Mathf.RoundToInt(slider.value);
        GameObject.Find("MusicBox").transform.GetComponentInChildren<Text>().text = "Music: " + Settings.MusicSound + "%";
    }

    public void ToggleEffects(Text buttonDisplay) {
        Settings.EffectSound = Settings.EffectSound > 0 ? 0 : 100;
        buttonDisplay.text = "Effects: " + (Settings.EffectSound > 0 ? "On" : "Off");
    }

    public void SetEffectsVolume(Slider slider) {
        Settings.EffectSound = Mathf.RoundToInt(slider.value);
        GameObject.Find("EffectsBox").transform.GetComponentInChildren<Text>().text = "Effects: " + Settings.EffectSound + "%";
    }

    /// <summary>
    /// Stores the mode and writes its name into the ControlBox label; a mode outside 0 to 3 is
    /// still stored but leaves the label empty.
    /// </summary>
    public void SetInputMode(int mode) {
        string curMode = string.Empty;
        Settings.ControlMode = mode;
        switch (Settings.ControlMode) {
            case 0:
                curMode = "Keyboard";
                break;
            case 1:
                curMode = "Touch-Buttons";
                break;
            case 2:
                curMode = "G-Sensor";
                break;
            case 3:
                curMode = "Swipe";
                break;
        }
        GameObject.Find("ControlBox").transform.GetComponentInChildren<Text>().text = curMode;
    }

    public void SetMultiplayername(InputField textBox)
    {
        // Edits that arrive before Settings is loaded are ignored. Otherwise the name is stored
        // and the dev panel is re-evaluated: it is hidden first and shown again only for the fixed
        // string or in the editor.
        if (Settings.loaded)
        {
            Settings.multiplayer_name = textBox.text;

            devPanel.gameObject.SetActive(false);
            if ("13061998".Equals(Settings.multiplayer_name) || Application.platform == RuntimePlatform.WindowsEditor)
            {
                devPanel.gameObject.SetActive(true);
            }
            else
            {
                devPanel.gameObject.SetActive(false);
            }
        }
    }

    public void SetCoins(int amount) {
        Settings.Coins = amount;
    }

    /// <summary>
    /// Sets the selected character to index 3 in the character manager and saves the character
    /// data.
    /// </summary>
    public void DoItBadAssDoctorLike() {
        characters.SelectedCharacter = 3;
        characters.SaveCharacters();
    }

    public void ToggleFPS(Text buttonDisplay) {
        Settings.ShowFPS = !Settings.ShowFPS;
        buttonDisplay.text = "Show FPS: " + (Settings.ShowFPS ? "On" : "Off");
    }

    public void SyncScores(Text buttonDisplay) {
        // Resets the counter to 0 and shows a 0 of 6 progress label on the DownloadScores button.
        sync_amount = 0;
        GameObject.Find("DownloadScores").GetComponentInChildren<Text>().text = "Download GooglePlay Highscores: 0 / 6";
    }

    public void OpenLeaderboard() {
        Social.ShowLeaderboardUI();
    }


    public void OpenAchievements() {
        Social.ShowAchievementsUI();
    }

    /******************************************************* [Start Game] ***************************/

    public void StartGameMode(Button button) {
        // Buttons carry no index, so 1 is passed. Only the FitTheGap case ignores the index, so a
        // button named ArcadeBox or ClassicBox would start the medium mode.
        StartGameMode(button.name, 1);
    }

    public void StartGameMode(Dropdown dropdown) {
        StartGameMode(dropdown.name, dropdown.value);
    }

    /// <summary>
    /// The UI object's name picks the mode family and the dropdown index picks the difficulty. An
    /// unknown name or index returns without changing CurrentGameMode or loading a scene. Example:
    /// ClassicBox with index 2 sets ClassicHard.
    /// </summary>
    public void StartGameMode(string mode_name,int index) {
        switch (mode_name)
        {
            case "ArcadeBox":
                switch (index)
                {
                    case 0:
                        GameManager.CurrentGameMode = GameManager.GameMode.ArcadeEasy;
                        break;
                    case 1:
                        GameManager.CurrentGameMode = GameManager.GameMode.ArcadeMiddle;
                        break;
                    case 2:
                        GameManager.CurrentGameMode = GameManager.GameMode.ArcadeHard;
                        break;
                    default:
                        return;
                }
                break;
            case "ClassicBox":
                switch (index)
                {
                    case 0:
                        GameManager.CurrentGameMode = GameManager.GameMode.ClassicEasy;
                        break;
                    case 1:
                        GameManager.CurrentGameMode = GameManager.GameMode.ClassicMiddle;
                        break;
                    case 2:
                        GameManager.CurrentGameMode = GameManager.GameMode.ClassicHard;
                        break;
                    default:
                        return;
                }
                break;
            case "FitTheGap":
                GameManager.CurrentGameMode = GameManager.GameMode.FitTheGap;
                break;
            default:
                return;
        }
        // The static shield flag is cleared before the game scene loads, so each run starts
        // without a shield.
        PlayerController.hasShield = false;
		Application.LoadLevel("game");
	}

    public void UpdateShopButtons() {
        Util.UpdateButtons();
    }

    public void ShowLoadingPanel()
    {
        loadingPanel.gameObject.SetActive(true);
    }
    public void HideLoadingPanel()
    {
        loadingPanel.gameObject.SetActive(false);
    }
    public void ShowErrorMessage(string text)
    {
        errorText.text = text;
        errorPanel.gameObject.SetActive(true);
    }
    public void HideErrorMessage()
    {
        errorPanel.gameObject.SetActive(false);
    }

    /**************************************************************** MULTIPLAYER SCREEN *******************/

    public void UpdateMPSlotText() {
        // Shows the slot slider as a whole number; StartMultiplayerServer rounds the same slider
        // the same way.
        GameObject.Find("SlotAmount_INFO").GetComponentInChildren<Text>().text = "Max Players: " + Mathf.RoundToInt(GameObject.Find("SlotAmount_Slider").GetComponent<Slider>().value);
    }

    public void RefreshServerList()
    {

        // Old entries are destroyed first; Destroy takes effect at the end of the frame, so they
        // disappear in the same rebuild.
        foreach(Transform tr in serverList.transform)
        {
             Destroy(tr.gameObject);
        }


        // Requests the hosts registered under this game type string and reads whatever list is
        // available at this moment.
        MasterServer.RequestHostList("WallFall_AldeTec");
        MultiplayerData = MasterServer.PollHostList();

        // When no hosts are returned, a single line built from the user list prefab says so, with
        // no click handler added.
        if (MultiplayerData.Length == 0)
        {
            GameObject listitem = GameObject.Instantiate(userListItem, serverList);
            listitem.GetComponentInChildren<Text>().text = "--- No lobbys found ---";
        }

        // List all the specified game servers, and allow direct connect by mouse clicks
        foreach (HostData hd in MultiplayerData)
        {
            GameObject listitem = GameObject.Instantiate(serverListItem, serverList);
            listitem.GetComponentInChildren<Text>().text = hd.gameName + " (" + hd.connectedPlayers + " / " + hd.playerLimit + ")";
            // Each click shows the loading panel and connects to that host; the lambda captures
            // the loop's own hd.
            listitem.GetComponent<Button>().onClick.AddListener(() =>
            {
                ShowLoadingPanel();
                JoinHost(hd);
            });
        }
 
    }

    public void JoinHost(HostData hd)
    {
        Network.Connect(hd);
    }



    /// <summary>
    /// Only sets the HostOnLanSwitch toggle; StartMultiplayerServer reads it when hosting.
    /// </summary>
    public void ToggleMultiplayerMode(bool active) {

        Toggle lanSwitch = GameObject.Find("HostOnLanSwitch").GetComponent<Toggle>();
        lanSwitch.isOn = active;
    }


    public void StartMultiplayerServer() {
        bool hostmode = GameObject.Find("HostOnLanSwitch").GetComponent<Toggle>().isOn;
        int maxplayer = Mathf.RoundToInt(GameObject.Find("SlotAmount_Slider").GetComponent<Slider>().value);
        string roomName = GameObject.Find("RoomName").GetComponent<InputField>().text;

        mp_gamemode = GameObject.Find("GameMode").GetComponent<Dropdown>().captionText.text;

        if(roomName.Length == 0)
        {
            roomName = "Random Room";
        }
            

        // NAT punchthrough is requested only when this machine has no public address, and never
        // for LAN hosting.
        var usenat = !Network.HavePublicAddress();
        if (hostmode)
            usenat = false;

        // The host counts as one player, so the number of incoming connections is the slot value
        // minus one. Example: a slider at 4 allows 3 clients.
        Network.InitializeServer(maxplayer - 1, port, usenat);

        // Only internet games are registered with the master server, so LAN rooms never appear in
        // RefreshServerList and must be joined by IP.
        if(!hostmode )
            MasterServer.RegisterHost("WallFall_AldeTec", roomName);


        mpStartButton.gameObject.SetActive(true);

        ShowPanel(mpLobbyScreen);

        // The host's list restarts with just itself, so the start button stays disabled until a
        // client joins.
        joined_players.Clear();
        joined_players.Add(Settings.multiplayer_name +  " (Host)" );

        UpdateJoinedPlayerList();

        // Applies the chosen mode locally too; clients receive the same string through
        // PlayerJoined.
        SetGameMode(mp_gamemode);
    }

  

    public void StopMultiplayerServer()
    {
        // A client tells the host it is leaving before Network.Disconnect, while the connection
        // still exists to carry the RPC.
        if(Network.isClient)
             networkView.RPC("PlayerLeaved", RPCMode.Server, new object[] { Settings.multiplayer_name });



        Network.Disconnect();
        GoToInitialMenu();
    }


    /// <summary>
    /// Rebuilds the lobby list from joined_players, one item per entry in list order, then
    /// re-checks the start button.
    /// </summary>
    public void UpdateJoinedPlayerList() {

        foreach (Transform tr in mpUserList.transform)
        {
            Destroy(tr.gameObject);
        }


        foreach(string s in joined_players)
        {
               GameObject listitem = GameObject.Instantiate(userListItem, mpUserList);
               listitem.GetComponentInChildren<Text>().text = s;
        }

        CheckStartButton();
    }

    /******************************************************* MULTIPLAYER ********************************/
    public void JoinServer(InputField text) {

        ShowLoadingPanel();
        Settings.last_lan_ip = text.text.Length == 0 ? string.Empty : text.text;
        Settings.Save();

        Network.Connect(text.text.Length == 0 ? "127.0.0.1" : text.text, port);
    }

    /// <summary>
    /// Called by Unity when a connect attempt fails. It hides the loading panel and shows a
    /// readable message for three known errors; any other error shows its enum name.
    /// </summary>
    void OnFailedToConnect(NetworkConnectionError error)
    {
        HideLoadingPanel();

        string s = error.ToString();
        switch (error)
        {
            case NetworkConnectionError.TooManyConnectedPlayers:
                s = "The server is at full capacity, failed to connect";
                break;
            case NetworkConnectionError.ConnectionFailed:
                s = "Connection attempt failed, please check your firewall";
                break;
            case NetworkConnectionError.NoError:
                s = "Unexpected Error";
                break;
        }
        ShowErrorMessage("Could not connect to server:\n" + s);
    }

    /// <summary>
    /// The host sends this to the other peers. The client-only guard means a server that receives
    /// it does not load the scene, since StartServerWideGame already loads it on the host.
    /// </summary>
    [RPC]
    public void StartGame()
    {
        if (Network.isClient)
        {
            Application.LoadLevel("game");
        }
    }


    public void CheckStartButton()
    {
        // Only the host's start button is updated. It needs at least two entries: the host plus
        // one client.
        if (Network.isServer)
        {
            if (joined_players.Count >= 2)
            {
                mpStartButton.GetComponent<Button>().interactable = true;
            }
            else {
                mpStartButton.GetComponent<Button>().interactable = false;
            }
        }
    }

    public void StartServerWideGame()
    {
        // The static ghost list is cleared before the scene loads. The RPC goes to every other
        // peer first, then the host loads its own copy.
        PlayerGhost.allGhosts.Clear();
        networkView.RPC("StartGame", RPCMode.Others);
        Application.LoadLevel("game");
    }

    /// <summary>
    /// Runs on the host when a client announces itself. After adding the name, it pushes the whole
    /// newline-joined list and the current mode to all clients, so newcomers and existing clients
    /// see the same lobby.
    /// </summary>
    [RPC]
    public void PlayerJoined(string playername)
    {    
        joined_players.Add(playername);
        UpdateJoinedPlayerList();
        

        networkView.RPC("SetPlayerList", RPCMode.Others, new object[] { string.Join("\n",joined_players.ToArray())});
        networkView.RPC("SetGameMode", RPCMode.Others, new object[] { mp_gamemode});
    }

    [RPC]
    public void PlayerLeaved(string playername)
    {
        // List.Remove drops only the first entry equal to the name, so if names are duplicated,
        // one entry remains. The host's entry has its suffix and does not match its bare name.
        joined_players.Remove(playername);
        UpdateJoinedPlayerList();

        networkView.RPC("SetPlayerList", RPCMode.Others, new object[] { string.Join("\n", joined_players.ToArray())});
    }

    /// <summary>
    /// Replaces the client's list with the host's. Splitting on newline reverses the join in
    /// PlayerJoined and PlayerLeaved, which holds only while names contain no newline.
    /// </summary>
    [RPC]
    public void SetPlayerList(string playername)
    {
        joined_players.Clear();
       string[] splits = playername.Split('\n');
        foreach (string s in splits)
            joined_players.Add(s);
        UpdateJoinedPlayerList();
    }

    [RPC]
    public void SetGameMode(string gamemode)
    {
        mp_gamemode = gamemode;
        // ParseGamemode turns the caption string into the mode the game scene will use.
        GameManager.CurrentGameMode = GameManager.ParseGamemode(mp_gamemode);
        GameObject.Find("MPGameModePanel").GetComponentInChildren<Text>().text = "Gamemode: " + gamemode;
    }

	/// <summary>
	/// Called on the client once it is connected: it hides the host-only start button, opens the
	/// lobby and announces its name to the host, which answers with the list and the mode.
	/// </summary>
	void OnConnectedToServer()
	{
        mpStartButton.gameObject.SetActive(false);
        ShowPanel(mpLobbyScreen);
        HideLoadingPanel();


        if (Network.isClient)
        {
            networkView.RPC("PlayerJoined", RPCMode.Server, new object[] { Settings.multiplayer_name});
        }

    }

    /// <summary>
    /// Any disconnect, including the host ending the session, returns to the initial menu.
    /// </summary>
    void OnDisconnectedFromServer()
    {
        GoToInitialMenu();
    }


    /// <summary>
    /// A client that is still connected announces its departure to the host when the app closes.
    /// </summary>
    void OnApplicationQuit()
    {
        if (Network.isClient)
            networkView.RPC("PlayerLeaved", RPCMode.Server, new object[] { Settings.multiplayer_name});
    }
}
