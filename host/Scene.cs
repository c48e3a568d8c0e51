// The scene the engine would load from its level file, built here in code: the objects the scripts
// look up by name, with the components and the fields their Awake, Start and Update read. Art,
// sounds and fonts are blank placeholders. Tests build their scenes with this too.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	// Door type every room door has; door0Connect joins it to itself
	const int DOOR_TYPE = 0;

	// Builds the one level: the menus and the game share it (MainMenu.playingStatus tells them apart)
	public static void Build(int level)
	{
		// Prefabs live under an inactive holder, so only their copies run, draw and get hit
		Transform prefabs = Make("Prefabs", null, Vector3.zero).transform;
		// Everything later parented under this holder, including the room prefabs, their
		// colliders, the furniture boxes, the page and the pickups, is inactive in the hierarchy
		// while the holder is off, so deactivating it right after creation is enough.
		prefabs.gameObject.SetActive(false);

		GameObject player = BuildPlayer();
		// The path must match the name BuildPlayer gives its child. Transform.Find returns null on
		// a mismatch, and every camera.Find below would then throw.
		Transform camera = player.transform.Find("Main Camera");
		GameObject hud = Make("_HUD", null, Vector3.zero);
		GameObject menuCamera = BuildMenuCamera();
		// Placed 200 units behind the origin, away from the rooms and the start room, which are
		// all built around the origin.
		GameObject gameOver = Make("GameOver", null, new Vector3(0.0f, 0.0f, -200.0f));
		GameObject gameOverCamera = Make("GameOverCamera", gameOver.transform, Vector3.zero);
		gameOverCamera.AddComponent<Camera>();
		gameOverCamera.AddComponent<AudioListener>();
		// Starts inactive so its Camera and AudioListener do not run alongside the player camera
		// and the menu camera, which both carry their own.
		gameOverCamera.SetActive(false);
		GameObject registration = Make("Registration", null, Vector3.zero);
		// The menu camera carries one AudioSource, the looping menu music that Sound added, so
		// GetComponent returns that source. The credits page stores it in CreditsMusic.
		GameObject menus = BuildMenus(menuCamera.GetComponent<AudioSource>());
		GameObject voiceOver = BuildVoiceOver();
		BuildMusic();
		// Built after the player because the hatman's AI reads the camera's PlayerDeathEffect and
		// FlashLight spotlight children, which BuildPlayer creates.
		GameObject hatman = BuildHatman(player, camera);
		GameObject rooms = Make("GameObjectRooms", null, Vector3.zero);
		// Built before BuildRooms, which reads its StartRoomCollider child and stores the room as
		// the room chain's start.
		GameObject startRoom = BuildStartRoom(player);

		// The HUD: menus, save and load, the fade in
		MainMenu mainMenu = hud.AddComponent<MainMenu>();
		// SaveGame sits on the same HUD object as MainMenu, and the two are then given references
		// to each other (m_SaveGame and m_MenuObject).
		SaveGame saveGame = hud.AddComponent<SaveGame>();
		// The component is added and its fade texture set in one expression; nothing else refers
		// to it.
		hud.AddComponent<FadeScreenIn>().m_FadeTexture = Tex();
		mainMenu.menuOverlayTexture = Tex();
		mainMenu.menuCamera = menuCamera.transform;
		mainMenu.FPScamera = camera;
		mainMenu.gameOverTransform = gameOver.transform;
		mainMenu.gameOverCamera = gameOverCamera.transform;
		mainMenu.FPSInput = player.transform;
		mainMenu.m_SaveGame = saveGame;
		mainMenu.m_Letter = camera.Find("Letter");
		mainMenu.m_Menus = menus;
		mainMenu.m_Journal = camera.Find("JournalHUD").GetComponent<JournalGuiItem>();
		// The names follow Item's "<key> <page>" rule. Item(parent, "MENU_MAIN_LOAD", 0, ...)
		// makes "MENU_MAIN_LOAD 0", and the died page's copy is "MENU_MAIN_LOAD 4". Renaming
		// either key or page breaks these lookups.
		mainMenu.m_LoadMenus = new Transform[] { menus.transform.Find("MENU_MAIN_LOAD 0"), menus.transform.Find("MENU_MAIN_LOAD 4") };
		saveGame.m_JournalHUD = camera.Find("JournalHUD");
		saveGame.m_Inventory = camera.Find("Inventory").GetComponent<InventoryGUI>();
		saveGame.m_MenuObject = mainMenu;

		// The licence check; its tag shows on the menus
		SerialNumberEntry serial = registration.AddComponent<SerialNumberEntry>();
		// DemoName is the bottom-right StaticItemText that BuildMenus creates directly under
		// "Sam's Menus".
		serial.m_DemoName = menus.transform.Find("DemoName");

		BuildRooms(rooms, prefabs, player, hatman, startRoom);

		// What the player's scripts point at
		player.GetComponent<InputHandler>().m_GameObjectRooms = rooms.transform;
		camera.Find("Letter").GetComponent<LetterOpening>().m_VoiceOver = voiceOver.GetComponent<VoiceOver>();
		// The inventory's flashlight link is the PUI_Flashlight box in the start room, not a
		// prefab, so it exists in the scene from the start.
		camera.Find("Inventory").GetComponent<InventoryGUI>().m_PUIFlashlight = startRoom.transform.Find("PUI_Flashlight");
		voiceOver.GetComponent<VoiceOver>().m_GoBetween = player.GetComponent<GoBetween>();
		hatman.GetComponent<HatmanAI>().hatmanMgr = rooms.GetComponent<HatmanMgr>();
		// These three receive objects that only exist once everything above has been built, so
		// they stay last.
		BuildAmbient(player, startRoom, voiceOver, rooms);
		BuildDanger(prefabs, player, hatman, rooms, startRoom, gameOverCamera);
		BuildStory(rooms, prefabs, player, hatman, voiceOver.GetComponent<VoiceOver>());
	}

	// An empty object under parent (or at the root) at a local position
	public static GameObject Make(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Assigning parent keeps the world position. The localPosition set on the next line
			// then replaces it, so position is always relative to the parent.
			go.transform.parent = parent;
		}
		// With no parent, the local position is the world position. For example, the game-over
		// object lands at (0, 0, -200) in world space.
		go.transform.localPosition = position;
		return go;
	}

	// A box collider: center and size in the object's space
	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		// Each call adds another BoxCollider, so an object given two boxes carries both.
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A new 1x1 texture on every call, so no two fields share one. InventoryItem renames its
	/// texture, which relies on this.
	/// </summary>
	static Texture2D Tex()
	{
		return new Texture2D(1, 1);
	}

	/// <summary>
	/// Each call adds a further AudioSource to go. An object given several sounds holds them in the
	/// order added, and GetComponent&lt;AudioSource&gt; returns the first. The source is not played
	/// here.
	/// </summary>
	static AudioSource Sound(GameObject go, string clip, float seconds)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, seconds);
		return source;
	}

	static void AnimClip(Animation anim, string name, float seconds)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = seconds;
		anim.AddClip(clip, name);
		// Only the first clip added becomes the default clip. For PlayerDeathEffect that is "Nice
		// to scary change"; "Kill player attachment" is only added.
		if (anim.clip == null)
		{
			anim.clip = clip;
		}
	}

	//------------------------------------------------------------------------
	// The player: controller, input, camera with its HUD, letter, journal and inventory

	static GameObject BuildPlayer()
	{
		// The player's origin is 1 unit up and 2 units back from the world origin.
		GameObject player = Make("_FPSPlayer", null, new Vector3(0.0f, 1.0f, -2.0f));
		CharacterController controller = player.AddComponent<CharacterController>();
		// A height of 1.8 with a radius of 0.4 gives a capsule 0.8 wide, which the Player Trigger
		// box below is sized against.
		controller.height = 1.8f;
		controller.radius = 0.4f;
		// sInput first: its Update reads this frame's keys before InputHandler's
		player.AddComponent<sInput>().m_Cursor = new Texture2D(32, 32);
		player.AddComponent<GoBetween>();
		player.AddComponent<InputHandler>();
		player.AddComponent<FPSController>();
		player.AddComponent<SteamStatsAndAchievements>();
		// The layer the hatman's view reacts to
		player.layer = 30;
		// A hint text drawn from the player object: 32-point, centred at the bottom of the screen
		// and raised 160 units by the negative offset.
		vp_StaticItemText hint = player.AddComponent<vp_StaticItemText>();
		hint.fontSize = 32;
		hint.align = vp_StaticItemText.Alignment.BottomCenter;
		hint.ScreenpointToAlign = vp_StaticItemText.AlignmentScreenpoint.BottomMiddle;
		hint.offset = new Vector2(0.0f, -160.0f);

		// What the hatman's sight ray looks for: a little larger than the controller, so hit first
		GameObject body = Make("Player Trigger", player.transform, Vector3.zero);
		body.layer = 30;
		// Against the controller's 0.8 width and 1.8 height, the 1 x 1.9 x 1 box is 0.2 wider and
		// 0.1 taller. It is solid rather than a trigger, so ray casts can hit it.
		Box(body, Vector3.zero, new Vector3(1.0f, 1.9f, 1.0f), false);

		GameObject camera = Make("Main Camera", player.transform, new Vector3(0.0f, 0.7f, 0.0f));
		// The MainCamera tag is what Unity's Camera.main looks for, so this camera, not the menu
		// or game-over camera, answers that lookup.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<SSAOEffect>();
		camera.AddComponent<Vignetting>();
		camera.AddComponent<NoiseEffect>();

		GameObject flashLight = Make("FlashLight spotlight", camera.transform, Vector3.zero);
		flashLight.AddComponent<Light>();
		// The spotlight starts off; HatmanAI gets it as theFlashLight.
		flashLight.SetActive(false);

		// Sits 0.3 in front of the camera, and both it and its veil start inactive.
		GameObject deathEffect = Make("PlayerDeathEffect", camera.transform, new Vector3(0.0f, 0.0f, 0.3f));
		Animation anim = deathEffect.AddComponent<Animation>();
		AnimClip(anim, "Nice to scary change", 4.0f);
		AnimClip(anim, "Kill player attachment", 2.0f);
		Make("DeathEffectVeil", deathEffect.transform, Vector3.zero).SetActive(false);
		deathEffect.SetActive(false);

		// The journal before the letter: the letter's Update has the last word on game on
		BuildJournal(camera);
		BuildLetter(camera);
		BuildInventory(camera);
		return player;
	}

	static void BuildJournal(GameObject camera)
	{
		GameObject journal = Make("JournalHUD", camera.transform, Vector3.zero);
		journal.AddComponent<AudioSource>();
		JournalGuiItem item = journal.AddComponent<JournalGuiItem>();
		item.m_Texture = Tex();
		item.m_Hilite = Tex();
		item.m_Blank = Tex();
		item.m_Size = new Vector2(128.0f, 128.0f);
		item.m_Offset = new Vector2(-24.0f, -24.0f);
		item.ScreenpointToAlign = JournalGuiItem.AlignmentScreenpoint.BottomRight;
		item.m_TextureLightOff = Tex();
		item.m_TextureLightOn = Tex();
		item.m_TextureLightLevel1 = Tex();
		item.m_TextureLightLevel2 = Tex();
		item.m_TextureLightLevel3 = Tex();
		item.m_TextureLightLevel4 = Tex();
		item.m_TextureLightLevel5 = Tex();
		item.m_LightsBreak = new AudioClip("lights_break", 1.0f);
		// There are 22 mother pages, named page1_mom through page22_mom, because the name uses i +
		// 1.
		item.m_PagesMom = new AudioClip[22];
		for (int i = 0; i < item.m_PagesMom.Length; i++)
		{
			item.m_PagesMom[i] = new AudioClip("page" + (i + 1) + "_mom", 8.0f);
		}
		item.m_PagesDad = new AudioClip[3];
		for (int i = 0; i < item.m_PagesDad.Length; i++)
		{
			// i + 20 gives page20_dad, page21_dad and page22_dad, so the three father clips carry
			// the numbers of the last three pages.
			item.m_PagesDad[i] = new AudioClip("page" + (i + 20) + "_dad", 8.0f);
		}

		StaticGuiItem[] lights = new StaticGuiItem[5];
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i] = Make("JournalLight" + (i + 1), journal.transform, Vector3.zero).AddComponent<StaticGuiItem>();
			lights[i].texture = item.m_TextureLightOff;
			lights[i].size = new Vector2(20.0f, 20.0f);
			// Each light is 24 units to the right of the one before, so the five sit at x -150,
			// -126, -102, -78 and -54, all 40 units up from the bottom-right corner.
			lights[i].offset = new Vector2(-150.0f + i * 24.0f, -40.0f);
			lights[i].align = StaticGuiItem.Alignment.BottomLeft;
			lights[i].ScreenpointToAlign = StaticGuiItem.AlignmentScreenpoint.BottomRight;
		}
		// The five lights go to five separate fields in order, so lights[0] is m_Light1 and
		// lights[4] is m_Light5.
		item.m_Light1 = lights[0];
		item.m_Light2 = lights[1];
		item.m_Light3 = lights[2];
		item.m_Light4 = lights[3];
		item.m_Light5 = lights[4];

		// The open journal: paper, the hatman picture (found by its width, 576) and the page text
		GameObject pages = Make("JournalPages", journal.transform, Vector3.zero);
		StaticGuiItem paper = pages.AddComponent<StaticGuiItem>();
		paper.texture = Tex();
		paper.size = new Vector2(1200.0f, 900.0f);
		paper.align = StaticGuiItem.Alignment.CenterCenter;
		paper.ScreenpointToAlign = StaticGuiItem.AlignmentScreenpoint.MiddleMiddle;
		// A second StaticGuiItem on the same object. GetComponent would return the paper, so code
		// that needs the picture has to look through all of them.
		StaticGuiItem picture = pages.AddComponent<StaticGuiItem>();
		picture.texture = Tex();
		picture.size = new Vector2(576.0f, 576.0f);
		picture.align = StaticGuiItem.Alignment.CenterCenter;
		picture.ScreenpointToAlign = StaticGuiItem.AlignmentScreenpoint.MiddleMiddle;
		StaticItemText pageText = pages.AddComponent<StaticItemText>();
		pageText.inMenu = false;
		pageText.wrapText = true;
		// Text wraps at 1000 units inside the 1200-wide paper, which leaves a 100-unit margin on
		// each side.
		pageText.wrapWidth = 1000.0f;
		pageText.fontSize = 28;
		pageText.fontColor = Color.black;
		pageText.align = StaticItemText.Alignment.CenterCenter;
		pageText.ScreenpointToAlign = StaticItemText.AlignmentScreenpoint.MiddleMiddle;
		// Starts hidden; the journal item holds it as m_Pages.
		pages.SetActive(false);
		item.m_Pages = pages;

		// The legend: its texts are found by their first keys; the key names are shown as they are
		GameObject instructions = Make("JournalInstructions", journal.transform, Vector3.zero);
		string[] legend = new string[] { "VO On/Off", "JOURNAL_LEGEND_EXIT_KEY", "JOURNAL_LEGEND_VO_KEY", "JOURNAL_LEGEND_VOPLAY_KEY" };
		for (int i = 0; i < legend.Length; i++)
		{
			StaticItemText text = instructions.AddComponent<StaticItemText>();
			text.text = legend[i];
			// Only "VO On/Off" goes through translation.
			text.translate = (i == 0);
			text.inMenu = false;
			text.fontSize = 28;
			// The four legend texts are 360 apart, at x -600, -240, 120 and 480 from the bottom
			// middle, 60 units above the edge.
			text.offset = new Vector2(-600.0f + i * 360.0f, -60.0f);
			text.align = StaticItemText.Alignment.BottomLeft;
			text.ScreenpointToAlign = StaticItemText.AlignmentScreenpoint.BottomMiddle;
		}
		item.m_Instructions = instructions;

		// The credits after the last page
		MenuScrollingText credits = journal.AddComponent<MenuScrollingText>();
		credits.text = "MENU_MAIN_CREDITS";
		credits.fontSize = 40;
		credits.m_CheckShowHide = false;
		// Disabled, so Unity runs none of its per-frame methods until something enables it.
		// m_CheckShowHide is off because the object has no ShowHide.
		credits.enabled = false;
	}

	static void BuildLetter(GameObject camera)
	{
		GameObject letter = Make("Letter", camera.transform, Vector3.zero);
		StaticGuiItem paper = letter.AddComponent<StaticGuiItem>();
		paper.texture = Tex();
		paper.size = new Vector2(1000.0f, 800.0f);
		paper.align = StaticGuiItem.Alignment.CenterCenter;
		paper.ScreenpointToAlign = StaticGuiItem.AlignmentScreenpoint.MiddleMiddle;
		StaticItemText text = letter.AddComponent<StaticItemText>();
		text.inMenu = false;
		text.wrapText = true;
		// Wraps at 800 units inside the 1000-wide paper, one unit narrower in point size than
		// nothing else here: 30 against the journal's 28.
		text.wrapWidth = 800.0f;
		text.fontSize = 30;
		text.fontColor = Color.black;
		text.align = StaticItemText.Alignment.CenterCenter;
		text.ScreenpointToAlign = StaticItemText.AlignmentScreenpoint.MiddleMiddle;
		letter.AddComponent<LetterOpening>();
	}

	static void BuildInventory(GameObject camera)
	{
		GameObject inventory = Make("Inventory", camera.transform, Vector3.zero);
		InventoryGUI gui = inventory.AddComponent<InventoryGUI>();
		// The first argument of each call is the Inventory object, and the last is the slot index
		// that sets the horizontal place, from -1 for the backdrop to 7 for the cross.
		gui.m_Empty = InventoryItem(inventory, "InventoryEmpty", -1);
		gui.m_Flashlight = InventoryItem(inventory, "InventoryFlashlight", 0);
		gui.m_Flatbar = InventoryItem(inventory, "InventoryFlatbar", 1);
		gui.m_Switch = InventoryItem(inventory, "InventorySwitch", 2);
		gui.m_Fuse = InventoryItem(inventory, "InventoryFuse", 3);
		gui.m_Hammer = InventoryItem(inventory, "InventoryHammer", 4);
		gui.m_Ax = InventoryItem(inventory, "InventoryAx", 5);
		gui.m_Matches = InventoryItem(inventory, "InventoryMatches", 6);
		gui.m_Cross = InventoryItem(inventory, "InventoryCross", 7);
	}

	// Slot -1 is the backdrop behind the eight slots
	static GameObject InventoryItem(GameObject inventory, string name, int slot)
	{
		GameObject go = Make(name, inventory.transform, Vector3.zero);
		StaticInventoryItem item = go.AddComponent<StaticInventoryItem>();
		item.texture = Tex();
		// The texture's name becomes the object's name, for example "InventoryFuse". This works
		// because Tex gives each call its own texture.
		item.texture.name = name;
		item.overlay = Tex();
		item.align = StaticInventoryItem.Alignment.TopCenter;
		item.ScreenpointToAlign = StaticInventoryItem.AlignmentScreenpoint.TopMiddle;
		if (slot < 0)
		{
			// The backdrop spans x -600 to 600. That covers the outer slot edges at ±589 (525 plus
			// half of 128), and depth 1 sets it apart from the slots, which keep the default
			// depth.
			item.size = new Vector2(1200.0f, 180.0f);
			item.offset = new Vector2(0.0f, 40.0f);
			item.depth = 1;
		}
		else
		{
			item.size = new Vector2(128.0f, 128.0f);
			// Slots step 150 apart from -525, so slot 0 is at -525 and slot 7 at 525, symmetric
			// about the top middle. The 128-wide images leave 22 units between slots.
			item.offset = new Vector2(-525.0f + slot * 150.0f, 66.0f);
		}
		// Each inventory image starts inactive.
		go.SetActive(false);
		return go;
	}

	//------------------------------------------------------------------------
	// Menus: the menu camera with the menu music, and every page under "Sam's Menus"

	static GameObject BuildMenuCamera()
	{
		GameObject menuCamera = Make("MenuCamera", null, new Vector3(0.0f, 20.0f, -20.0f));
		menuCamera.AddComponent<Camera>();
		menuCamera.AddComponent<AudioListener>();
		AudioSource menuMusic = Sound(menuCamera, "menu_music", 120.0f);
		menuMusic.loop = true;
		// Playback starts as the scene is built, so the menu music runs from the first frame.
		menuMusic.Play();
		// Drawn while the menu camera is on
		StaticGuiItem backdrop = Make("MenuBackdrop", menuCamera.transform, Vector3.zero).AddComponent<StaticGuiItem>();
		backdrop.texture = Tex();
		backdrop.size = new Vector2(1920.0f, 1080.0f);
		backdrop.align = StaticGuiItem.Alignment.CenterCenter;
		backdrop.ScreenpointToAlign = StaticGuiItem.AlignmentScreenpoint.MiddleMiddle;
		// Covers a full 1920x1080 screen from the centre.
		backdrop.depth = 10;
		return menuCamera;
	}

	static GameObject BuildMenus(AudioSource menuMusic)
	{
		GameObject menus = Make("Sam's Menus", null, Vector3.zero);
		Transform parent = menus.transform;

		// 20: the opening logo (MainMenu's first status)
		GameObject logo = Make("OpeningLogo", parent, Vector3.zero);
		// The ShowHide menuId ties an object to one menu page number; every page object below gets
		// one the same way.
		logo.AddComponent<ShowHide>().menuId = 20;
		Sound(logo, "logo_sting", 3.0f);
		OpeningLogo opening = logo.AddComponent<OpeningLogo>();
		opening.m_FadeTexture = Tex();
		opening.size = new Vector2(512.0f, 512.0f);
		opening.ScreenpointToAlign = OpeningLogo.AlignmentScreenpoint.MiddleMiddle;

		// The build's tag, set by the licence check
		StaticItemText demoName = Make("DemoName", parent, Vector3.zero).AddComponent<StaticItemText>();
		demoName.translate = false;
		demoName.fontSize = 24;
		demoName.offset = new Vector2(-20.0f, -20.0f);
		demoName.align = StaticItemText.Alignment.BottomRight;
		demoName.ScreenpointToAlign = StaticItemText.AlignmentScreenpoint.BottomRight;

		// 0: main
		GameObject image = Make("MainMenuImage", parent, Vector3.zero);
		image.AddComponent<ShowHide>().menuId = 0;
		MenuStaticGuiItem picture = image.AddComponent<MenuStaticGuiItem>();
		picture.texture = Tex();
		picture.size = new Vector2(800.0f, 200.0f);
		picture.offset = new Vector2(0.0f, 80.0f);
		picture.ScreenpointToAlign = MenuStaticGuiItem.AlignmentScreenpoint.TopMiddle;
		// The main items are 90 units apart, at y -120, -30, 60, 150 and 240 from the screen
		// middle.
		Item(parent, "MENU_MAIN_PLAY", 0, -120.0f);
		Item(parent, "MENU_MAIN_LOAD", 0, -30.0f);
		Item(parent, "MENU_MAIN_OPTIONS", 0, 60.0f);
		Item(parent, "MENU_MAIN_CREDITS", 0, 150.0f);
		Item(parent, "MENU_EXIT", 0, 240.0f);

		// 1: pause
		Item(parent, "MENU_ESC_PLAY", 1, -60.0f);
		Item(parent, "MENU_ESC_OPTIONS", 1, 30.0f);
		// Appending the page number to the name keeps repeated keys distinct: MENU_EXIT becomes
		// "MENU_EXIT 0", "MENU_EXIT 1" and "MENU_EXIT 4".
		Item(parent, "MENU_EXIT", 1, 120.0f);

		// 2: options
		Title(parent, "MENU_MAIN_OPTIONS", 2);
		Item(parent, "MENU_OPTIONS_SETTINGS", 2, -120.0f);
		Item(parent, "MENU_OPTIONS_CONTROLS", 2, -30.0f);
		Item(parent, "MENU_OPTIONS_LANGUAGE", 2, 60.0f);
		Item(parent, "MENU_BACK", 2, 240.0f);

		// 3: credits, with their music
		GameObject credits = Make("Credits", parent, Vector3.zero);
		credits.AddComponent<ShowHide>().menuId = 3;
		MenuScrollingText scroll = credits.AddComponent<MenuScrollingText>();
		scroll.text = "MENU_MAIN_CREDITS";
		scroll.fontSize = 40;
		Sound(credits, "credits_music", 90.0f);
		// The credits page carries its own music source, added by Sound just above, and also holds
		// the menu music source passed in from Build.
		credits.AddComponent<CreditsMusic>().m_MenuMusic = menuMusic;
		Item(parent, "MENU_BACK", 3, 420.0f);

		// 4: died
		Item(parent, "MENU_DIED_RESTART", 4, -60.0f);
		Item(parent, "MENU_MAIN_LOAD", 4, 30.0f);
		Item(parent, "MENU_EXIT", 4, 120.0f);

		// 6: language
		Title(parent, "MENU_OPTIONS_LANGUAGE", 6);
		string[] languages = new string[] { "LAUNGUAGE_ENGLISH", "LAUNGUAGE_FRENCH", "LAUNGUAGE_GERMAN", "LAUNGUAGE_ITALIAN", "LAUNGUAGE_SPANISH", "LAUNGUAGE_RUSSIAN", "LAUNGUAGE_PORTUGESE" };
		for (int i = 0; i < languages.Length; i++)
		{
			// The seven languages are 75 apart, from y -220 down to 230 for the last, and the back
			// item sits below them at 380.
			Item(parent, languages[i], 6, -220.0f + i * 75.0f);
		}
		Item(parent, "MENU_OPTIONS_BACK", 6, 380.0f);

		// 8: father or mother
		Item(parent, "MENU_PARENT_FATHER", 8, -60.0f);
		Item(parent, "MENU_PARENT_MOTHER", 8, 30.0f);
		Item(parent, "MENU_BACK", 8, 150.0f);

		BuildControlsPage(parent);

		// 12: settings
		Title(parent, "MENU_OPTIONS_SETTINGS", 12);
		string[] settings = new string[] { "MENU_SETTINGS_REALTIMESHADOWS", "MENU_SETTINGS_SCREENEFFECTS", "MENU_SETTINGS_VOICEOVER", "MENU_SETTINGS_PARENTS", "MENU_SETTINGS_SUBTITLES" };
		for (int i = 0; i < settings.Length; i++)
		{
			// A checkbox places itself at its position taken as a fraction of the screen
			GameObject go = Make(settings[i] + " 12", parent, new Vector3(0.35f, 0.3f + i * 0.09f, 0.0f));
			go.AddComponent<ShowHide>().menuId = 12;
			MenuItemCheckbox box = go.AddComponent<MenuItemCheckbox>();
			box.text = settings[i];
			box.checkBox = Tex();
			box.checkMark = Tex();
			box.fontSize = 40;
			box.align = MenuItemCheckbox.Alignment.CenterCenter;
		}
		// The settings page is left through MENU_OPTIONS_BACK, like the language page, while the
		// options and credits pages use MENU_BACK.
		Item(parent, "MENU_OPTIONS_BACK", 12, 300.0f);
		return menus;
	}

	// 11: controls: keyboard or controller, invert mouse, and one rebindable key per action
	static void BuildControlsPage(Transform parent)
	{
		Title(parent, "MENU_OPTIONS_CONTROLS", 11);
		// These three holders get no ShowHide of their own. The toggle holds the keyboard and
		// joystick holders, and the click message object is shared by every key entry.
		GameObject clickMsg = Make("ControlsClickMsg", parent, Vector3.zero);
		GameObject keyboard = Make("ControlsKeyboard", parent, Vector3.zero);
		GameObject joystick = Make("ControlsJoystick", parent, Vector3.zero);

		GameObject toggle = Make("ControlsToggle", parent, Vector3.zero);
		toggle.AddComponent<ShowHide>().menuId = 11;
		ToggleController controller = toggle.AddComponent<ToggleController>();
		controller.m_KeyboardMenu = keyboard;
		controller.m_JoystickMenu = joystick;
		controller.m_FontSize = 40;
		controller.m_Offset = new Vector2(0.0f, -300.0f);
		controller.m_Align = ToggleController.Alignment.CenterCenter;
		controller.m_ScreenpointToAlign = ToggleController.AlignmentScreenpoint.MiddleMiddle;

		GameObject invert = Make("ControlsInvertMouse", parent, Vector3.zero);
		invert.AddComponent<ShowHide>().menuId = 11;
		ToggleGUIItem invertItem = invert.AddComponent<ToggleGUIItem>();
		invertItem.m_FontSize = 40;
		invertItem.m_Offset = new Vector2(0.0f, -230.0f);
		invertItem.m_Align = ToggleGUIItem.Alignment.CenterCenter;
		invertItem.m_ScreenpointToAlign = ToggleGUIItem.AlignmentScreenpoint.MiddleMiddle;

		string[] keys = new string[] { "Forward", "Backward", "StrafeLeft", "StrafeRight", "LeanLeft", "LeanRight", "Crouch", "Jump", "Run", "Flashlight", "Enter", "Zoom", "Inventory", "Journal", "PrevWeapon", "NextWeapon", "VoiceOverToggle", "VoiceOverPlay", "PrevPage", "NextPage" };
		for (int i = 0; i < keys.Length; i++)
		{
			// Integer division makes two columns. Even i goes to x -250 and odd i to 250, with
			// rows 50 apart from y -140. For example, i = 19 ("NextPage") is at (250, 310).
			ControlInputGUI key = ControlKey(keyboard, keys[i], clickMsg, (i % 2) * 500.0f - 250.0f, -140.0f + (i / 2) * 50.0f);
			// Keyboard entries accept mouse buttons but no gamepad input.
			key.m_UseMouseButtons = true;
			key.m_UseGamepadAxes = false;
			key.m_UseGamepadButtons = false;
		}
		string[] pads = new string[] { "Forward", "StrafeLeft", "MouseUp", "MouseLeft", "Jump", "Crouch", "Run", "Flashlight", "Enter", "Inventory", "Journal" };
		for (int i = 0; i < pads.Length; i++)
		{
			// The 11 pad entries use the same grid, so the last one (i = 10, "Journal") sits at
			// (-250, 110).
			ControlInputGUI pad = ControlKey(joystick, pads[i], clickMsg, (i % 2) * 500.0f - 250.0f, -140.0f + (i / 2) * 50.0f);
			// Joystick entries turn off only keyboard input and keep the component's other input
			// settings.
			pad.m_UseKeyboard = false;
		}
		Item(parent, "MENU_CONTROL_BACK", 11, 420.0f);
	}

	static ControlInputGUI ControlKey(GameObject menu, string action, GameObject clickMsg, float x, float y)
	{
		// The holder's name is the prefix, so the same action gets distinct names in the two
		// lists, for example "ControlsKeyboard Forward" and "ControlsJoystick Forward".
		GameObject go = Make(menu.name + " " + action, menu.transform, Vector3.zero);
		// Each key entry carries page 11's ShowHide itself, besides being under a keyboard or
		// joystick holder.
		go.AddComponent<ShowHide>().menuId = 11;
		ControlInputGUI key = go.AddComponent<ControlInputGUI>();
		key.m_ControlName = action;
		key.m_ClickMsg = clickMsg;
		key.m_FontSize = 32;
		key.m_Offset = new Vector2(x, y);
		key.m_Align = ControlInputGUI.Alignment.CenterCenter;
		key.m_ScreenpointToAlign = ControlInputGUI.AlignmentScreenpoint.MiddleMiddle;
		// Key names go through the language table, which gives back a marked name when it has none
		key.m_Translate = true;
		return key;
	}

	// A clickable menu item, named "<key> <page>", centred at y (1920x1080 units from the middle)
	static MenuItemText Item(Transform parent, string key, int menuId, float y)
	{
		GameObject go = Make(key + " " + menuId, parent, Vector3.zero);
		go.AddComponent<ShowHide>().menuId = menuId;
		MenuItemText item = go.AddComponent<MenuItemText>();
		item.text = key;
		item.fontSize = 48;
		item.offset = new Vector2(0.0f, y);
		item.align = MenuItemText.Alignment.CenterCenter;
		item.ScreenpointToAlign = MenuItemText.AlignmentScreenpoint.MiddleMiddle;
		return item;
	}

	// A page title
	static void Title(Transform parent, string key, int menuId)
	{
		// Each page has at most one title, so "Title <page>" is unique: "Title 2", "Title 6",
		// "Title 11", "Title 12".
		GameObject go = Make("Title " + menuId, parent, Vector3.zero);
		go.AddComponent<ShowHide>().menuId = menuId;
		MenuStaticText title = go.AddComponent<MenuStaticText>();
		title.text = key;
		title.fontSize = 72;
		title.offset = new Vector2(0.0f, 120.0f);
		title.align = MenuStaticText.Alignment.TopCenter;
		title.ScreenpointToAlign = MenuStaticText.AlignmentScreenpoint.TopMiddle;
	}

	//------------------------------------------------------------------------
	// Voice-over, music, hatman

	static GameObject BuildVoiceOver()
	{
		GameObject go = Make("VoiceOver", null, Vector3.zero);
		go.AddComponent<AudioSource>();
		VoiceOver voiceOver = go.AddComponent<VoiceOver>();
		voiceOver.fontSize = 32;
		string[] names = new string[] { "TELEGRAM_TEXT", "DEAD_ELEV", "PICKUP_FUSE", "PLACE_FUSE", "MATCHES", "CHAPEL_COMPLETE" };
		// One record per name. Each record holds a mother clip and a father clip named
		// "<name>_mom" and "<name>_dad", and every record has subtitles turned on.
		voiceOver.m_Clips = new VoiceOver.AudioRecord[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			VoiceOver.AudioRecord record = new VoiceOver.AudioRecord();
			record.m_Name = names[i];
			record.m_Mom = new AudioClip(names[i] + "_mom", 6.0f);
			record.m_Dad = new AudioClip(names[i] + "_dad", 6.0f);
			record.m_Subtitle = true;
			voiceOver.m_Clips[i] = record;
		}
		ParentsRandom parents = go.AddComponent<ParentsRandom>();
		parents.m_MomRead = Readings("mom");
		parents.m_DadRead = Readings("dad");
		return go;
	}

	static ParentsRandom.ParentRecord Readings(string parent)
	{
		ParentsRandom.ParentRecord record = new ParentsRandom.ParentRecord();
		// Each reading array holds a single clip, for example "mom_hatman" and "mom_virginia" for
		// the mother.
		record.m_HatMan = new AudioClip[] { new AudioClip(parent + "_hatman", 5.0f) };
		record.m_Virginia = new AudioClip[] { new AudioClip(parent + "_virginia", 5.0f) };
		return record;
	}

	// Music tracks 0 to 3
	static GameObject BuildMusic()
	{
		GameObject go = Make("_inGameMusic", null, Vector3.zero);
		inGameMusicMixer mixer = go.AddComponent<inGameMusicMixer>();
		mixer.maxVolume = 0.8f;
		mixer.fadeVolumeSpeed = 0.5f;
		// Four looping sources on one object, none played here; the mixer gets them in index order
		// 0 to 3.
		mixer.musicAudioSource = new AudioSource[4];
		for (int i = 0; i < mixer.musicAudioSource.Length; i++)
		{
			mixer.musicAudioSource[i] = Sound(go, "music" + i, 60.0f);
			mixer.musicAudioSource[i].loop = true;
		}
		return go;
	}

	// Waits far from the rooms until the sequence sends him in
	static GameObject BuildHatman(GameObject player, Transform camera)
	{
		// 100 units behind the origin, away from the rooms.
		GameObject hatman = Make("GameObjectHatman", null, new Vector3(0.0f, 0.0f, -100.0f));
		// Read in this order: look around, walk, run, attack, zombie
		Sound(hatman, "hm_look_around", 3.0f);
		Sound(hatman, "hm_walk", 3.0f);
		Sound(hatman, "hm_run", 3.0f);
		Sound(hatman, "hm_attack", 2.0f);
		Sound(hatman, "girl_zombie", 2.0f);
		// His view: a box reaching forward from him; out of ray casts, as his sight ray starts on its face
		Box(hatman, new Vector3(0.0f, 1.0f, 4.0f), new Vector3(3.0f, 2.0f, 8.0f), true);
		// Layer 2 is Unity's built-in Ignore Raycast layer, and it applies to his view box on this
		// object.
		hatman.layer = 2;

		GameObject model = Make("HatmanModel", hatman.transform, Vector3.zero);
		Animation anim = model.AddComponent<Animation>();
		AnimClip(anim, "HM look around", 3.0f);
		AnimClip(anim, "HM walk", 1.0f);
		AnimClip(anim, "HM run after you", 0.7f);
		AnimClip(anim, "HM Kill you", 2.0f);
		GameObject mesh = Make("HatmanMesh", model.transform, new Vector3(0.0f, 1.0f, 0.0f));
		mesh.AddComponent<Renderer>();
		mesh.transform.localScale = new Vector3(0.6f, 2.0f, 0.6f);
		GameObject girl = Make("GirlModel", hatman.transform, Vector3.zero);
		AnimClip(girl.AddComponent<Animation>(), "Girl_Walk", 1.2f);
		// The girl model and the death effect start inactive; the AI holds both through girlModel
		// and hatmanDeathEffect.
		girl.SetActive(false);
		GameObject fire = Make("HatmanDeathEffect", hatman.transform, Vector3.zero);
		fire.SetActive(false);

		HatmanAI ai = hatman.AddComponent<HatmanAI>();
		ai.maxNumberOfNodes = 20;
		ai.nodesDistance = 1.5f;
		ai.deleteNodeAfterTimeHiding = 10.0f;
		ai.playerTransform = player.transform;
		ai.hatmanTransform = hatman.transform;
		ai.hatmanModel = model.transform;
		ai.girlModel = girl.transform;
		ai.followNodesSpeedPlus = 0.5f;
		ai.hatmanKillPlayerDistance = 1.2f;
		ai.playerDeathLookAtHatmanSpeed = 3.0f;
		ai.playerDeathSequenceTime = 2.0f;
		ai.gameOverFadeToBlackSpeed = 0.5f;
		ai.gameOverTextFadeInSpeed = 0.5f;
		ai.playerCamera = camera;
		ai.playerDeathEffect = camera.Find("PlayerDeathEffect");
		ai.hatmanDeathEffect = fire.transform;
		ai.theHatmanMesh = mesh.transform;
		ai.theFlashLight = camera.Find("FlashLight spotlight");
		ai.proximityCrouched = 2.0f;
		ai.proximityWalking = 6.0f;
		ai.proximityRunning = 12.0f;
		ai.proximityFlashLight = 10.0f;
		ai.proximityAlertLookAtSpeed = 2.0f;
		ai.hatmanRetreatPauseTime = 0.5f;
		ai.zombieSounds = new AudioClip[] { new AudioClip("girl_zombie_1", 2.0f), new AudioClip("girl_zombie_2", 2.0f) };
		ai.hatmanNodesDistance = 2.0f;
		ai.maxNumberOfHatmanNodes = 30;
		ai.hatmanFollowNodesSpeedSlow = 1.5f;
		ai.hatmanFollowNodesSpeedFast = 3.0f;
		ai.hatmanFollowNodesSpeedPlus = 0.5f;
		ai.m_FadeTexture = Tex();
		// One entry per difficulty 0 to 3
		ai.difficultiesRaycastSpeed = new float[] { 2.0f, 2.5f, 3.0f, 4.0f };
		ai.difficultiesFollowHatmanAISlowSpeed = new float[] { 1.5f, 2.0f, 2.5f, 3.0f };
		ai.difficultiesFollowHatmanAIFastSpeed = new float[] { 2.5f, 3.0f, 3.5f, 4.0f };
		return hatman;
	}

	//------------------------------------------------------------------------
	// Rooms: the start room in the scene, the room prefabs, doors, furniture, pages and items

	static GameObject BuildStartRoom(GameObject player)
	{
		// Passing a null parent leaves the start room at the scene root, active, unlike the room
		// prefabs under the inactive holder.
		GameObject room = Room(null, "StartRoom", 8.0f, 8.0f);
		// The doors sit on the walls of the 8x8 floor at half its size: N at z 4 with yaw 0, and E
		// at x 4 with yaw 90.
		Door(room, "N", 0.0f, 4.0f, 0.0f);
		Door(room, "E", 4.0f, 0.0f, 90.0f);
		Dummy(room, "Dummy_Table", 2.5f, 0.0f, -1.0f);
		Dummy(room, "Dummy_Chair", 1.5f, 0.0f, -1.0f);

		// Its extent for the room chain, kept out of ray casts
		GameObject extent = Make("StartRoomCollider", room.transform, Vector3.zero);
		extent.layer = 2;
		// At 7.8 x 7.8 it is 0.2 narrower than the 8x8 floor, and 3 tall from y 0, as in Record.
		Box(extent, new Vector3(0.0f, 1.5f, 0.0f), new Vector3(7.8f, 3.0f, 7.8f), false);

		GameObject sun = Make("Sunlight", room.transform, new Vector3(0.0f, 6.0f, 0.0f));
		sun.AddComponent<Light>();
		Make("PlayerStart", room.transform, new Vector3(0.0f, 1.0f, 1.0f));

		// Walked into or clicked: the nice room turns scary
		GameObject change = Make("StartRoomTrigger", room.transform, new Vector3(2.5f, 1.0f, 2.5f));
		// Layer 8, like the save point below; both stand 1 unit up, with 2-tall boxes spanning y 0
		// to 2.
		change.layer = 8;
		Box(change, Vector3.zero, new Vector3(1.0f, 2.0f, 1.0f), true);
		AnimClip(change.AddComponent<Animation>(), "StartRoomTrigger", 1.0f);
		startRoomTrigger trigger = change.AddComponent<startRoomTrigger>();
		trigger.playerStartPosition = room.transform.Find("PlayerStart");
		trigger.playerObject = player.transform;
		trigger.texture2dBlack = Tex();
		// A slash path looks through the camera child to reach the death effect under it.
		trigger.playerDeathEffect = player.transform.Find("Main Camera/PlayerDeathEffect");
		trigger.sunlight = sun.transform;
		trigger.m_Sound = new AudioClip("scary_change", 4.0f);

		// A save point with its "Saved" text
		GameObject save = Make("SavePoint", room.transform, new Vector3(-2.5f, 1.0f, 2.5f));
		save.layer = 8;
		// Unlike the start-room trigger, the save point's box is solid rather than a trigger.
		Box(save, Vector3.zero, new Vector3(0.6f, 2.0f, 0.6f), false);
		save.AddComponent<TriggerGameSave>().m_Sound = new AudioClip("save", 2.0f);
		Make("Text", save.transform, new Vector3(0.0f, 1.0f, 0.0f)).AddComponent<TextMesh>();

		// If a Table or Desk (both 0.8 high) is placed on the Dummy_Table spot at (2.5, 0, -1),
		// this 0.2-tall box centred at 0.9 rests on its top.
		GameObject flashLight = Make("PUI_Flashlight", room.transform, new Vector3(2.5f, 0.9f, -1.0f));
		Box(flashLight, Vector3.zero, new Vector3(0.3f, 0.2f, 0.3f), false);
		return room;
	}

	static void BuildRooms(GameObject rooms, Transform prefabs, GameObject player, GameObject hatman, GameObject startRoom)
	{
		Transform camera = player.transform.Find("Main Camera");

		// SequenceMgr first: RoomMgr's Start places pages through it
		SequenceMgr sequence = rooms.AddComponent<SequenceMgr>();
		HatmanMgr hatmanMgr = rooms.AddComponent<HatmanMgr>();
		RoomMgr roomMgr = rooms.AddComponent<RoomMgr>();
		random_furniture2 furniture = rooms.AddComponent<random_furniture2>();
		Sound(rooms, "pick_up", 1.0f);

		sequence.pagesObject = Page(prefabs);
		// At most one page per room.
		sequence.pagesEachRoomsMax = 1;
		sequence.m_JournalHUD = camera.Find("JournalHUD");
		sequence.m_Flatbar = Pickup(prefabs, "PUI_Flatbar");
		sequence.m_Switch = Pickup(prefabs, "PUI_AutopsySwitch");
		sequence.m_Hammer = Pickup(prefabs, "PUI_Hammer");
		sequence.m_Ax = Pickup(prefabs, "PUI_Ax");
		sequence.m_Matches = Pickup(prefabs, "PUI_BoxOfMatches");
		sequence.m_Cross = Pickup(prefabs, "PUI_Cross");
		sequence.m_PickUpSnd = rooms.GetComponent<AudioSource>();
		sequence.m_InventoryGUI = camera.Find("Inventory").GetComponent<InventoryGUI>();

		hatmanMgr.playerObject = player.transform;
		// Two patrol speeds.
		hatmanMgr.patrolFollowNodesSpeed = new float[] { 1.0f, 1.5f };
		hatmanMgr.hatmanObject = hatman.transform;

		furniture.m_Objects = new random_furniture2.ObjectRecord[]
		{
			Furniture("Dummy_Bed", Thing(prefabs, "Bed", new Vector3(2.0f, 0.6f, 1.0f)), null),
			Furniture("Dummy_Table", Thing(prefabs, "Table", new Vector3(1.2f, 0.8f, 0.8f)), Thing(prefabs, "Desk", new Vector3(1.4f, 0.8f, 0.7f))),
			Furniture("Dummy_Chair", Thing(prefabs, "Chair", new Vector3(0.5f, 1.0f, 0.5f)), null)
		};

		List<RoomMgr.RoomRecord> records = new List<RoomMgr.RoomRecord>();
		GameObject room = Room(prefabs, "Hallway3x5", 6.0f, 10.0f);
		// Doors sit at half the depth on each side, so for the 6x10 hallway S is at z -5 with yaw
		// 180 and N at z 5 with yaw 0.
		Door(room, "S", 0.0f, -5.0f, 180.0f);
		Door(room, "N", 0.0f, 5.0f, 0.0f);
		Dummy(room, "Dummy_Page", 2.5f, 0.0f, 3.0f);
		records.Add(Record(room, prefabs, 6.0f, 10.0f));

		room = Room(prefabs, "HallBend3x3", 6.0f, 6.0f);
		Door(room, "S", 0.0f, -3.0f, 180.0f);
		Door(room, "E", 3.0f, 0.0f, 90.0f);
		Dummy(room, "Dummy_Page", -2.5f, 0.0f, 2.5f);
		records.Add(Record(room, prefabs, 6.0f, 6.0f));

		room = Room(prefabs, "T-Intersection_2x3", 6.0f, 6.0f);
		Door(room, "S", 0.0f, -3.0f, 180.0f);
		Door(room, "E", 3.0f, 0.0f, 90.0f);
		Door(room, "W", -3.0f, 0.0f, 270.0f);
		Dummy(room, "Dummy_Page", 0.0f, 0.0f, 2.5f);
		records.Add(Record(room, prefabs, 6.0f, 6.0f));

		room = Room(prefabs, "Kitchen_3x3", 8.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f);
		Dummy(room, "Dummy_Table", 0.0f, 0.0f, 1.0f);
		Dummy(room, "Dummy_Chair", -1.0f, 0.0f, 1.0f);
		Dummy(room, "Dummy_Chair", 1.0f, 0.0f, 1.0f);
		// The first Kitchen page spot is 0.8 up at the table's spot, the height of the Table and
		// Desk boxes, while the second is on the floor.
		Dummy(room, "Dummy_Page", 0.0f, 0.8f, 1.0f);
		Dummy(room, "Dummy_Page", 3.0f, 0.0f, 3.0f);
		records.Add(Record(room, prefabs, 8.0f, 8.0f));

		room = Room(prefabs, "SharedRoom_2x3", 6.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f);
		Door(room, "N", 0.0f, 4.0f, 0.0f);
		Dummy(room, "Dummy_Bed", -1.8f, 0.0f, 0.0f);
		Dummy(room, "Dummy_Bed", 1.8f, 0.0f, 0.0f);
		Dummy(room, "Dummy_Table", 2.0f, 0.0f, 2.5f);
		// The page spots sit on the beds (0.6) and the table (0.8) at their dummy positions.
		Dummy(room, "Dummy_Page", -1.8f, 0.6f, 0.0f);
		Dummy(room, "Dummy_Page", 2.0f, 0.8f, 2.5f);
		records.Add(Record(room, prefabs, 6.0f, 8.0f));

		roomMgr.m_Rooms = records.ToArray();
		roomMgr.m_TempDoor = Thing(prefabs, "TempDoor", new Vector3(1.2f, 2.2f, 0.1f));
		roomMgr.doorsObjects = new Transform[] { Thing(prefabs, "ClosedDoorA", new Vector3(1.2f, 2.2f, 0.1f)), Thing(prefabs, "ClosedDoorB", new Vector3(1.2f, 2.2f, 0.1f)) };
		// Every door is of one type, which joins to itself
		roomMgr.door0Connect = new int[] { DOOR_TYPE };
		// The unused door types get empty arrays rather than null.
		roomMgr.door1Connect = new int[0];
		roomMgr.door2Connect = new int[0];
		roomMgr.door3Connect = new int[0];
		roomMgr.door4Connect = new int[0];
		roomMgr.door5Connect = new int[0];
		roomMgr.door6Connect = new int[0];
		roomMgr.door7Connect = new int[0];
		roomMgr.door8Connect = new int[0];
		roomMgr.door9Connect = new int[0];
		roomMgr.startRoomObject = startRoom.transform;
		roomMgr.startRoomCollider = startRoom.transform.Find("StartRoomCollider");
		roomMgr.m_Furniture = furniture;
		roomMgr.m_Journal = camera.Find("JournalHUD").GetComponent<JournalGuiItem>();
	}

	// A room: its floor ("...collision", layer 18, top at y 0), furniture dummies and hatman nodes
	static GameObject Room(Transform parent, string name, float width, float depth)
	{
		GameObject room = Make(name, parent, Vector3.zero);
		GameObject floor = Make(name + "_collision", room.transform, Vector3.zero);
		floor.layer = 18;
		// The 0.1-thick box, centred at -0.05, spans y -0.1 to 0, so its top is level with the
		// room's origin.
		Box(floor, new Vector3(0.0f, -0.05f, 0.0f), new Vector3(width, 0.1f, depth), false);
		Make("Dummy_Objects", room.transform, Vector3.zero);
		GameObject nodes = Make("AI_Nodes", room.transform, Vector3.zero);
		// For a 6x10 room the two AI_NODE_1 nodes are at (-1.8, 0, -3) and (1.8, 0, 3), and
		// AI_NODE_2 is at the centre. The two duplicate names mean Find returns only the first.
		Make("AI_NODE_1", nodes.transform, new Vector3(-width * 0.3f, 0.0f, -depth * 0.3f));
		Make("AI_NODE_1", nodes.transform, new Vector3(width * 0.3f, 0.0f, depth * 0.3f));
		Make("AI_NODE_2", nodes.transform, Vector3.zero);
		return room;
	}

	// A door dummy: DOOR_DUMMY, three characters, the type; facing out of the room
	static void Door(GameObject room, string side, float x, float z, float yaw, int type = DOOR_TYPE)
	{
		// With the defaults, Door(room, "S", ...) is named "DOOR_DUMMY_S_0". yaw turns the dummy
		// so its local forward points through that wall.
		GameObject door = Make("DOOR_DUMMY_" + side + "_" + type, room.transform, new Vector3(x, 0.0f, z));
		door.transform.localRotation = Quaternion.Euler(0.0f, yaw, 0.0f);
	}

	// A furniture or page spot
	static void Dummy(GameObject room, string name, float x, float y, float z)
	{
		// Requires a room made by Room: it looks up that room's Dummy_Objects child. If Find
		// returns null, Make puts the dummy at the scene root instead.
		Make(name, room.transform.Find("Dummy_Objects"), new Vector3(x, y, z));
	}

	// The room's record, with the box RoomMgr turns and slides to test where the room fits
	static RoomMgr.RoomRecord Record(GameObject room, Transform prefabs, float width, float depth)
	{
		// The collider goes under the prefab holder, not under the room, so it stays inactive and
		// moves separately from the room.
		GameObject extent = Make(room.name + " collider", prefabs, Vector3.zero);
		extent.layer = 2;
		// A little smaller than the floor, so rooms joined at a door do not touch
		Box(extent, new Vector3(0.0f, 1.5f, 0.0f), new Vector3(width - 0.2f, 3.0f, depth - 0.2f), false);
		RoomMgr.RoomRecord record = new RoomMgr.RoomRecord();
		record.m_Name = room.name;
		record.m_Room = room.transform;
		// The room's own transform serves as both m_Room and m_Trigger.
		record.m_Trigger = room.transform;
		record.m_Collider = extent.transform;
		record.m_AllowedInARow = 1;
		record.m_AllowedInSameSeries = 3;
		record.m_RandomChances = 100;
		record.m_Enabled = true;
		return record;
	}

	// A prefab that is just a box standing on the floor
	static Transform Thing(Transform prefabs, string name, Vector3 size)
	{
		GameObject go = Make(name, prefabs, Vector3.zero);
		// Centring the box at half its height puts its bottom at y 0; for example, the 0.6-tall
		// Bed is centred at 0.3.
		Box(go, new Vector3(0.0f, size.y * 0.5f, 0.0f), size, false);
		return go.transform;
	}

	static random_furniture2.ObjectRecord Furniture(string dummy, Transform first, Transform second)
	{
		random_furniture2.ObjectRecord record = new random_furniture2.ObjectRecord();
		record.m_Name = dummy;
		List<random_furniture2.ItemRecord> items = new List<random_furniture2.ItemRecord>();
		// The two candidates are walked in order and a null second one is skipped. Every item
		// added gets a chance of 1.
		foreach (Transform thing in new Transform[] { first, second })
		{
			if (thing != null)
			{
				random_furniture2.ItemRecord item = new random_furniture2.ItemRecord();
				item.m_Object = thing;
				item.m_Chances = 1;
				// This depends on whether a second item exists, not on which item is being added,
				// so both table choices get true and a single choice gets false.
				item.m_OnlyOnePerRoom = (second != null);
				items.Add(item);
			}
		}
		record.m_Items = items.ToArray();
		return record;
	}

	// The journal page the sequence places in rooms (named PAGE once placed)
	static Transform Page(Transform prefabs)
	{
		GameObject page = Make("Page", prefabs, Vector3.zero);
		// Layer 9 and a flat 0.3 x 0.05 x 0.4 box centred on the origin, so half the page lies
		// below its spot.
		page.layer = 9;
		Box(page, Vector3.zero, new Vector3(0.3f, 0.05f, 0.4f), false);
		pagePickup pickup = page.AddComponent<pagePickup>();
		// Two AudioSources on one object; both are assigned directly to their fields, so their
		// order does not matter to pagePickup.
		pickup.m_Sound = Sound(page, "page_rustle", 1.0f);
		pickup.m_PickUpSnd = Sound(page, "page_pick_up", 0.5f);
		return page.transform;
	}

	// An item the sequence drops; the player takes it by its PUI_ name
	static Transform Pickup(Transform prefabs, string name)
	{
		GameObject item = Make(name, prefabs, Vector3.zero);
		// Only a solid 0.5 x 0.3 x 0.5 box centred on the origin; the name is all that tells the
		// items apart.
		Box(item, Vector3.zero, new Vector3(0.5f, 0.3f, 0.5f), false);
		return item.transform;
	}
}
