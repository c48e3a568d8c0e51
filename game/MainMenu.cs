/*
 * Runs the game's menu flow and switches rendering between a menu camera, the first-person camera
 * and a game-over room camera. The static fields hold menu state and player settings, and the
 * new-game and restart paths set them before Application.LoadLevel reloads the scene; Start then
 * reads them to decide what to show. Menu widgets call menuDoItem with their text key and read
 * toggle states through getOptions. Settings are stored in PlayerPrefs as the strings "True" or
 * "False" and applied to the first-person camera's rendering path and image effects. menuON
 * records which camera was live in gameOverCameraStatus, and menuOFF relies on that to restore it.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public Texture2D menuOverlayTexture;
    public Transform menuCamera;
    public Transform FPScamera;
    public Transform gameOverTransform;
    public Transform gameOverCamera;
    public Transform FPSInput;
    public SaveGame m_SaveGame;
    public Transform m_Letter;
    /// <summary>
    /// The menu page shown this frame, where -1 means no menu: the overlay in OnGUI draws only
    /// above -1, and Escape is checked only at -1. Values used in this file are 0, 1, 2, 3, 4, 6,
    /// 8, 11 and 12.
    /// </summary>
    public static int menuStatus;
    /// <summary>
    /// The page requested for the next frame, copied into menuStatus at the start of each Update,
    /// so the first frame shows page 20.
    /// </summary>
    public static int nextMenuStatus = 20;
    public static bool menuRestart;
    /// <summary>
    /// One saved page that MENU_BACK returns to; only the openers of play, options and credits
    /// write it.
    /// </summary>
    public static int prevMenuStatus;
    /// <summary>
    /// Start reads this after a reload and skips the menu once it is true.
    /// </summary>
    public static bool playingStatus;
    public static bool loading;
    public static bool settingScreenEffects;
    public static bool settingVoiceOver;
    public static bool settingParents;
    public static bool settingSubtitles;
    /// <summary>
    /// Written by menuON from the game-over camera's active state, and read by menuOFF and by Start
    /// after a reload.
    /// </summary>
    public static bool gameOverCameraStatus;
    /// <summary>
    /// Makes Start read PlayerPrefs once per run, since the static stays false across scene
    /// reloads.
    /// </summary>
    public static bool firstRun = true;
    public static bool settingRealTimeShadows = true;
    public Transform[] m_LoadMenus;
    public GameObject m_Menus;
    /// <summary>
    /// Seconds since the last reset. It starts at 1 so getLoading is false at launch, and resetting
    /// it to 0 makes getLoading report true for one second.
    /// </summary>
    private float m_LoadTimer = 1f;
    private bool finalRoomHatmanGameOver;
    private GoBetween m_GoBetween;
    private InputHandler m_InputHandler;
    public JournalGuiItem m_Journal;
    private SteamStatsAndAchievements m_Achievements;

    public void Start()
    {
        // Find all we need
        GameObject _FPS = GameObject.Find("_FPSPlayer");
        // GoBetween comes from FPSInput, and the other two come from the object named
        // "_FPSPlayer"; if that object is absent, GameObject.Find returns null and the next line
        // throws.
        this.m_GoBetween = this.FPSInput.GetComponent<GoBetween>();
        this.m_InputHandler = _FPS.GetComponent<InputHandler>();
        this.m_Achievements = _FPS.GetComponent<SteamStatsAndAchievements>();

        // Before a game has begun the menu camera is shown; after the new-game or load path sets
        // playingStatus, the menu camera is turned off instead.
        if (!MainMenu.playingStatus)
        {        	
            this.turnCameraOn(this.menuCamera);

            // Allow game over room
            if (MainMenu.gameOverCameraStatus)
            {
				// The game-over room camera is hidden so that only the menu camera renders behind
				// the menu.
				Camera _gameOverCamera = this.gameOverCamera.GetComponent(typeof(Camera)) as Camera;
                _gameOverCamera.gameObject.SetActive(false);
            }
            else
            {
                this.turnFPScameraOff();

                if (MainMenu.firstRun)
                {
                    // Init player preferences
                    MainMenu.firstRun = false;

                    // get saved preferences (if any)
					MainMenu.settingRealTimeShadows = (PlayerPrefs.GetString("RealTimeShadows", MainMenu.settingRealTimeShadows.ToString()) == "True");
					MainMenu.settingScreenEffects = (PlayerPrefs.GetString("ScreenEffects", MainMenu.settingScreenEffects.ToString()) == "True");
					MainMenu.settingVoiceOver = (PlayerPrefs.GetString("AutoVO", MainMenu.settingVoiceOver.ToString()) == "True");
					MainMenu.settingParents = (PlayerPrefs.GetString("ParentsVO", MainMenu.settingParents.ToString()) == "True");
					MainMenu.settingSubtitles = (PlayerPrefs.GetString("Subtitles", MainMenu.settingSubtitles.ToString()) == "True");

                    this.m_GoBetween.SetGameOn(false);
                    this.m_GoBetween.SetMenuOn(true);
                }
            }
        }
        else
        {
            this.turnCameraOff(this.menuCamera);
        }

        // Runs on both branches, so the first-person camera always matches the stored settings,
        // whether or not the menu is showing.
        this.setOptionsOnStart();
        // Run at every Start so the Load entry follows whether a save file exists at that moment.
        this.SetLoadStatus();
    }

    /// <summary>
    /// Expects a Camera and an AudioListener on the same transform and turns both on; turnCameraOff
    /// mirrors this.
    /// </summary>
    public void turnCameraOn(Transform pCamera)
    {
        Camera _camera = pCamera.GetComponent(typeof(Camera)) as Camera;
        _camera.gameObject.SetActive(true);

        AudioListener _listener = pCamera.GetComponent(typeof(AudioListener)) as AudioListener;
        _listener.enabled = true;
    }

    public void turnCameraOff(Transform pCamera)
    {
    	Camera _camera = pCamera.GetComponent(typeof(Camera)) as Camera;
        _camera.gameObject.SetActive(false);

		AudioListener _listener = pCamera.GetComponent(typeof(AudioListener)) as AudioListener;
        _listener.enabled = false;
    }

    /// <summary>
    /// The camera is turned on before the cursor is locked, and turnFPScameraOff unlocks the cursor
    /// before the camera goes off. SendMessage reaches every component on FPSInput that has a
    /// method of that name.
    /// </summary>
    public void turnFPScameraOn()
    {
        this.turnCameraOn(this.FPScamera);

        this.FPSInput.SendMessage("LockCursor");
        this.FPSInput.SendMessage("GameOn");
    }

    public void turnFPScameraOff()
    {
        this.FPSInput.SendMessage("UnlockCursor");
        this.FPSInput.SendMessage("GameOff");

        this.turnCameraOff(this.FPScamera);
    }

    public void setOptionsOnStart()
    {
        // Real-time shadows select deferred lighting and otherwise forward rendering; the same
        // code runs again when the option is toggled in menuDoItem.
        if (MainMenu.settingRealTimeShadows)
        {
            this.FPScamera.GetComponent<Camera>().renderingPath = RenderingPath.DeferredLighting;
        }
        else
        {
            this.FPScamera.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
        }

        // All three image effects follow the single screen-effects flag.
        SSAOEffect _ssao = this.FPScamera.gameObject.GetComponent(typeof(SSAOEffect)) as SSAOEffect;
        _ssao.enabled = MainMenu.settingScreenEffects;

		Vignetting _vig = this.FPScamera.gameObject.GetComponent(typeof(Vignetting)) as Vignetting;
        _vig.enabled = MainMenu.settingScreenEffects;

		NoiseEffect _noise = this.FPScamera.gameObject.GetComponent(typeof(NoiseEffect)) as NoiseEffect;
        _noise.enabled = MainMenu.settingScreenEffects;
    }

    public void SetLoadStatus()
    {
        bool _saveFileExists = SaveFile.FileExists();

        // In each load-menu object, only the first MenuItemText whose key is "MENU_MAIN_LOAD" is
        // enabled or disabled; the break stops the search there.
        for(int i=0; i<this.m_LoadMenus.Length; ++i)
        {
            MenuItemText[] _menus = this.m_LoadMenus[i].GetComponents<MenuItemText>();

            for(int j=0; j<_menus.Length; ++j)
            {
                if(_menus[j].text == "MENU_MAIN_LOAD")
                {
                    _menus[j].itemEnabled = _saveFileExists;
                    
                    break;
                }
            }
        }
    }

    public void Update()
    {
        this.m_LoadTimer += Time.deltaTime;

        // Changes requested through menuDoItem during this frame take effect here, so menuStatus
        // stays the same for every OnGUI pass in between.
        MainMenu.menuStatus = MainMenu.nextMenuStatus;

        // Bring up pause menu
        if (MainMenu.menuStatus == -1 && this.m_GoBetween.GetGameOn() && Input.GetKeyDown(KeyCode.Escape))
        {  
            // If we are game over when we hit escape show game over menu
            if(this.m_Journal.IsGameOver())
            {
                this.menuON(0);
            }
            else
            {
                // show normal pause menu
                this.menuON(1);
            }
        }
    }

    public void OnGUI()
    {
        // The overlay is stretched over the whole screen under every menu page.
        if (MainMenu.menuStatus > -1 && this.menuOverlayTexture != null)
        {
            Rect rect = new Rect(0, 0, Screen.width, Screen.height);
            GUI.DrawTexture(rect, this.menuOverlayTexture, ScaleMode.StretchToFill);
        }
    }

    public void menuON(int status)
    {
        // The menu hierarchy is activated before the status is set, so its widgets are live when
        // the page changes on the next Update.
        this.m_Menus.SetActive(true);

        // This is to exit the final room
        if (status == 5)
        {
            status = 4;
            this.finalRoomHatmanGameOver = true;
        }

        MainMenu.nextMenuStatus = status;

        this.turnCameraOn(this.menuCamera);

        // activeInHierarchy is false if any parent of the camera is inactive. This flag is what
        // menuOFF later uses to choose which view to restore.
        MainMenu.gameOverCameraStatus = this.gameOverCamera.gameObject.activeInHierarchy;

        if (MainMenu.gameOverCameraStatus)
        {
            // In the game-over room the first-person camera is left alone; only its input gets the
            // unlock and game-off messages.
            this.turnCameraOff(this.gameOverCamera);

            this.FPSInput.SendMessage("UnlockCursor");
            this.FPSInput.SendMessage("GameOff");

            // Hidden while the menu is on; menuOFF shows it again on resuming.
            this.gameOverTransform.gameObject.SetActive(false);
        }
        else
        {
            // Unlocks the cursor and stops game input before the first-person camera goes off.
            this.turnFPScameraOff();
        }

        this.m_GoBetween.SetGameOn(false);
        this.m_GoBetween.SetMenuOn(true);
    }

    public void menuOFF()
    {
        this.m_Menus.SetActive(false);

        this.turnCameraOff(this.menuCamera);

        // menuON kept which camera was on; the game-over room comes back only on resuming from
        // the pause menu, as the died page's Load and Restart go on with the player's camera.
        MainMenu.gameOverCameraStatus = MainMenu.gameOverCameraStatus && MainMenu.menuStatus == 1;

        if (MainMenu.gameOverCameraStatus)
        {
            this.gameOverTransform.gameObject.SetActive(true);
            this.turnCameraOn(this.gameOverCamera);
        }
        else
        {
            this.turnFPScameraOn();
        }

        // Returning to -1 on the next Update hides the overlay and turns the Escape check back on.
        MainMenu.nextMenuStatus = -1;

        this.m_GoBetween.SetGameOn(true);
        this.m_GoBetween.SetMenuOn(false);
    }

    public int getCurrentMenu()
    {
        return MainMenu.menuStatus;
    }

    public bool getLoading()
    {
        // For example, after the timer is reset to 0 at 60 frames per second, this returns true
        // for about 60 frames.
        return (MainMenu.loading || m_LoadTimer < 1.0f);
    }

    /// <summary>
    /// The keys match the toggle names in menuDoItem, and any other name returns false, so a
    /// checkbox with that key never shows a mark.
    /// </summary>
    public bool getOptions(string pName)
    {
        if (pName == "MENU_SETTINGS_REALTIMESHADOWS")
        {
            return MainMenu.settingRealTimeShadows;
        }
        else if (pName == "MENU_SETTINGS_SCREENEFFECTS")
        {
            return MainMenu.settingScreenEffects;
        }
        else if (pName == "MENU_SETTINGS_VOICEOVER")
        {
            return MainMenu.settingVoiceOver;
        }
        else if (pName == "MENU_SETTINGS_PARENTS")
        {
            return MainMenu.settingParents;
        }
        else if (pName == "MENU_SETTINGS_SUBTITLES")
        {
            return MainMenu.settingSubtitles;
        }

        return false;
    }

    /// <summary>
    /// Dispatches on the widget's text key, and a name that matches no branch does nothing. Page
    /// changes only set nextMenuStatus and show on the next Update.
    /// </summary>
    public void menuDoItem(string pName)
    {
        if (pName == "MENU_PARENT_FATHER")
        {
            // Begin game
            MainMenu.playingStatus = true;
            MainMenu.menuRestart = false;
            MainMenu.loading = false;
            this.m_LoadTimer = 0f;

            this.menuOFF();

            this.m_Letter.gameObject.SetActive(true);
            this.m_GoBetween.SetGameOn(true);
            this.m_GoBetween.SetMenuOn(false);

            // set gender
            this.m_GoBetween.SetIsMale(true);
            this.m_Achievements.SetPlayingFather(true);
            this.m_Achievements.SetLoadGame(false);
            this.m_Achievements.SetSaveGame(false);

            // Reloads the current scene to begin a fresh game with the chosen parent.
            Application.LoadLevel(Application.loadedLevel);
        }
        else if (pName == "MENU_PARENT_MOTHER")
        {
            // Begin game
            MainMenu.playingStatus = true;
            MainMenu.menuRestart = false;
            MainMenu.loading = false;
            this.m_LoadTimer = 0f;

            this.menuOFF();

            this.m_Letter.gameObject.SetActive(true);
            this.m_GoBetween.SetGameOn(true);
            this.m_GoBetween.SetMenuOn(false);

            // set gender
            this.m_GoBetween.SetIsMale(false);
            this.m_Achievements.SetPlayingFather(false);
            this.m_Achievements.SetLoadGame(false);
            this.m_Achievements.SetSaveGame(false);

            Application.LoadLevel(Application.loadedLevel);
        }
        else if (pName == "MENU_BACK")
        {
            // Only one page is remembered. The controls and settings pages return to options
            // through their own keys, which set page 2 directly.
            MainMenu.nextMenuStatus = MainMenu.prevMenuStatus;
        }

        // MAIN MENU ITEMS
        else if (pName == "MENU_MAIN_PLAY")
        {
            MainMenu.prevMenuStatus = MainMenu.menuStatus;
            MainMenu.nextMenuStatus = 8;
        }
        else if (pName == "MENU_MAIN_LOAD")
        {
            // Begin saved game
            MainMenu.playingStatus = true;
            MainMenu.menuRestart = false;
            this.menuOFF();

            MainMenu.loading = true;
            // The letter is hidden for a loaded game but shown on the new-game and restart paths.
            this.m_Letter.gameObject.SetActive(false);
            this.m_GoBetween.SetGameOn(true);
            this.m_GoBetween.SetMenuOn(false);

            this.m_Achievements.SetLoadGame(true);
            this.m_SaveGame.Load();

            MainMenu.loading = false;
            this.m_LoadTimer = 0f;
        }
        else if (pName == "MENU_MAIN_OPTIONS")
        {
            MainMenu.prevMenuStatus = MainMenu.menuStatus;
            MainMenu.nextMenuStatus = 2;
        }
        else if (pName == "MENU_EXIT")
        {
            // RAGE-QUIT
            Application.Quit();
        }
        else if (pName == "MENU_MAIN_CREDITS")
        {
            MainMenu.prevMenuStatus = MainMenu.menuStatus;
            MainMenu.nextMenuStatus = 3;
        }

        // OPTIONS MENU ITEMS
        else if (pName == "MENU_SETTINGS_REALTIMESHADOWS")
        {
            // Each toggle flips its flag, stores it right away as "True" or "False", and applies
            // rendering changes to the first-person camera at once.
            MainMenu.settingRealTimeShadows = !MainMenu.settingRealTimeShadows;
            PlayerPrefs.SetString("RealTimeShadows", MainMenu.settingRealTimeShadows.ToString());

            if (MainMenu.settingRealTimeShadows)
            {
                this.FPScamera.GetComponent<Camera>().renderingPath = RenderingPath.DeferredLighting;
            }
            else
            {
                this.FPScamera.GetComponent<Camera>().renderingPath = RenderingPath.Forward;
            }
        }
        else if (pName == "MENU_SETTINGS_SCREENEFFECTS")
        {
            MainMenu.settingScreenEffects = !MainMenu.settingScreenEffects;
            PlayerPrefs.SetString("ScreenEffects", MainMenu.settingScreenEffects.ToString());

            SSAOEffect _ssao = this.FPScamera.gameObject.GetComponent(typeof(SSAOEffect)) as SSAOEffect;
            _ssao.enabled = MainMenu.settingScreenEffects;

			Vignetting _vig = this.FPScamera.gameObject.GetComponent(typeof(Vignetting)) as Vignetting;
            _vig.enabled = MainMenu.settingScreenEffects;

			NoiseEffect _noise = this.FPScamera.gameObject.GetComponent(typeof(NoiseEffect)) as NoiseEffect;
            _noise.enabled = MainMenu.settingScreenEffects;
        }
        else if (pName == "MENU_SETTINGS_VOICEOVER")
        {
            MainMenu.settingVoiceOver = !MainMenu.settingVoiceOver;
            PlayerPrefs.SetString("AutoVO", MainMenu.settingVoiceOver.ToString());
        }
        else if (pName == "MENU_SETTINGS_PARENTS")
        {
            MainMenu.settingParents = !MainMenu.settingParents;
            PlayerPrefs.SetString("ParentsVO", MainMenu.settingParents.ToString());
        }
        else if (pName == "MENU_SETTINGS_SUBTITLES")
        {
            MainMenu.settingSubtitles = !MainMenu.settingSubtitles;
            PlayerPrefs.SetString("Subtitles", MainMenu.settingSubtitles.ToString());
        }
        else if (pName == "MENU_OPTIONS_BACK")
        {
            MainMenu.nextMenuStatus = 2;
        }

        // QUIT MENU ITEMS
        else if (pName == "MENU_DIED_RESTART")
        {
            // Repeate game
            MainMenu.playingStatus = true;
            // menuRestart is true only on this path, and it marks the reload as a repeat rather
            // than a new game. The achievement calls here do not set which parent is played.
            MainMenu.menuRestart = true;
            MainMenu.loading = false;
            this.m_LoadTimer = 0f;

            this.menuOFF();

            this.m_Letter.gameObject.SetActive(true);
            this.m_GoBetween.SetGameOn(true);
            this.m_GoBetween.SetMenuOn(false);

            this.m_Achievements.SetLoadGame(false);
            this.m_Achievements.SetSaveGame(false);

            Application.LoadLevel(Application.loadedLevel);

        }
        else if (pName == "MENU_ESC_PLAY")
        {
            // Continue game
            MainMenu.loading = false;
            // The timer reset makes getLoading report true for one second after resuming.
            this.m_LoadTimer = 0f;

            MainMenu.playingStatus = true;
            this.menuOFF();
        }
        else if (pName == "MENU_ESC_OPTIONS")
        {
            MainMenu.prevMenuStatus = MainMenu.menuStatus;
            MainMenu.nextMenuStatus = 2;
        }

        // CONTROLS MENU ITEMS
        else if (pName == "MENU_CONTROL_BACK")
        {
            // Control bindings are saved before the page returns to options.
            this.m_InputHandler.Save();
            MainMenu.nextMenuStatus = 2;
        }
        else if (pName == "MENU_OPTIONS_CONTROLS")
        {
            MainMenu.nextMenuStatus = 11;
        }

        // SETTINGS MENU ITEMS
        else if (pName == "MENU_OPTIONS_SETTINGS")
        {
            MainMenu.nextMenuStatus = 12;
        }
        else if (pName == "MENU_OPTIONS_LANGUAGE")
        {
            MainMenu.nextMenuStatus = 6;
        }
        else if (pName == "LAUNGUAGE_ENGLISH")
        {
            // Checkbox widgets compare their stored language with the current one in OnGUI, so
            // they re-localize and lay themselves out again after this switch.
            Language.SwitchLanguage(LanguageCode.ENGLISH);
        }
        else if (pName == "LAUNGUAGE_FRENCH")
        {
            Language.SwitchLanguage(LanguageCode.FRENCH);
        }
        else if (pName == "LAUNGUAGE_GERMAN")
        {
            Language.SwitchLanguage(LanguageCode.GERMAN);
        }
        else if (pName == "LAUNGUAGE_ITALIAN")
        {
            Language.SwitchLanguage(LanguageCode.ITALIAN);
        }
        else if (pName == "LAUNGUAGE_SPANISH")
        {
            Language.SwitchLanguage(LanguageCode.SPANISH);
        }
        else if (pName == "LAUNGUAGE_RUSSIAN")
        {
            Language.SwitchLanguage(LanguageCode.RUSSIAN);
        }
        else if (pName == "LAUNGUAGE_PORTUGESE")
        {
            Language.SwitchLanguage(LanguageCode.PORTUGUESE_PORTUGAL);
        }
    }
}
