using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The settings, controls and credits pages, run from the menus as a player does.
public static class MenuPages
{
	// Main menu, Options, then the named page
	public static void Open(string page)
	{
		GameRun.Choose("Options", page);
	}

	// Whether the checkbox with this label draws its tick: the label, the box, the tick over the box
	public static bool Ticked(string label)
	{
		List<GUIRecord> drawn = EngineHost.Drawn;
		for (int i = 0; i < drawn.Count; i++)
		{
			if (drawn[i].text == label)
			{
				return i + 2 < drawn.Count && drawn[i + 2].kind == "Texture" && drawn[i + 2].rect == drawn[i + 1].rect;
			}
		}
		throw new InvalidOperationException("not drawn: " + label);
	}

	public static Transform PlayerCamera()
	{
		return GameObject.Find("_HUD").GetComponent<MainMenu>().FPScamera;
	}

	public static bool EffectsOn()
	{
		Transform camera = PlayerCamera();
		bool ssao = camera.GetComponent<SSAOEffect>().enabled;
		Assert.Equal(ssao, camera.GetComponent<Vignetting>().enabled);
		Assert.Equal(ssao, camera.GetComponent<NoiseEffect>().enabled);
		return ssao;
	}
}

public class SettingsTests
{
	[Fact]
	public void ScreenEffectsUntickedStayOffAfterANewGame()
	{
		GameRun.ToMainMenu();
		MenuPages.Open("Settings");
		GameRun.Click("Screen effects");
		GameRun.Frames(1);
		Assert.True(MenuPages.Ticked("Screen effects"));
		Assert.True(MenuPages.EffectsOn());
		GameRun.Click("Screen effects");
		GameRun.Frames(1);
		Assert.False(MenuPages.Ticked("Screen effects"));
		Assert.False(MenuPages.EffectsOn());
		Assert.Equal("False", PlayerPrefs.GetString("ScreenEffects"));

		// Back, Back, Play, Father: the scene reloads with a new player camera
		GameRun.Choose("Back", "Back", "Play", "Father");
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(10);
		Assert.False(MenuPages.EffectsOn());
		GameRun.Frames(1, KeyCode.Escape);
		GameRun.Frames(2);
		MenuPages.Open("Settings");
		Assert.False(MenuPages.Ticked("Screen effects"));
		Assert.Equal("False", PlayerPrefs.GetString("ScreenEffects"));
	}

	[Fact]
	public void SettingsAreKeptForTheNextStart()
	{
		string folder = GameRun.ToMainMenu();
		MenuPages.Open("Settings");
		GameRun.Click("Real-time shadows");
		GameRun.Click("Screen effects");
		GameRun.Choose("Back", "Back");
		GameRun.Click("Exit");

		GameRun.ToMainMenu(folder);
		Assert.Equal(RenderingPath.Forward, MenuPages.PlayerCamera().GetComponent<Camera>().renderingPath);
		Assert.True(MenuPages.EffectsOn());
		MenuPages.Open("Settings");
		Assert.False(MenuPages.Ticked("Real-time shadows"));
		Assert.True(MenuPages.Ticked("Screen effects"));
	}

	[Fact]
	public void ParentVoicesAndSubtitlesReachTheVoiceOver()
	{
		GameRun.ToMainMenu();
		MenuPages.Open("Settings");
		GameRun.Click("Parent voices");
		GameRun.Click("Subtitles");
		GameRun.Choose("Back", "Back", "Play", "Father");

		// A second after the letter opens its voice-over plays, heard and subtitled over the letter
		GameRun.Frames(35);
		AudioSource voice = GameObject.Find("VoiceOver").GetComponent<AudioSource>();
		Assert.True(voice.isPlaying);
		Assert.Equal("TELEGRAM_TEXT_dad", voice.clip.name);
		int shown = 0;
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.text == "Telegram (father)")
			{
				shown++;
			}
		}
		Assert.Equal(2, shown);
	}
}

public class ControlsTests
{
	[Fact]
	public void ForwardReboundToKDrivesThePlayerAfterARestart()
	{
		string folder = GameRun.ToMainMenu();
		MenuPages.Open("Controls");
		// Key names show through the language table, the arrows as one character
		Assert.NotNull(GameRun.Drawn("←"));
		GameRun.Click("W");
		GameRun.Frames(2);
		GameRun.Frames(1, KeyCode.K);
		GameRun.Frames(1);
		Assert.Equal("K", sInput.GetText("Forward"));
		// The left arrow, held, taken for the next page: the previous page lets go of it
		GameRun.Click("→");
		GameRun.Frames(2);
		GameRun.Frames(1, KeyCode.LeftArrow);
		Assert.False(sInput.GetButton("PrevPage"));
		GameRun.Frames(1);
		GameRun.Click("Back");

		GoBetween goBetween = GameRun.InPlay(folder);
		Assert.Equal("key:K", PlayerPrefs.GetString("Forward"));
		Transform player = goBetween.transform;
		Vector3 start = player.position;
		GameRun.Frames(10, KeyCode.K);
		Assert.True(Vector3.Dot(player.position - start, player.forward) > 0.5f);
	}

	[Fact]
	public void ControllerChosenRunsAfterARestart()
	{
		string folder = GameRun.ToMainMenu();
		MenuPages.Open("Controls");
		GameRun.Click("Keyboard");
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("Controller"));
		GameRun.Click("Back");
		Assert.Equal("vaxis:None", PlayerPrefs.GetString("JS:Horizontal"));

		// The next start reads the controller bindings and runs its frames: the number keys change
		// tools
		GameRun.ToMainMenu(folder);
		GameRun.Frames(10);
		GoBetween goBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		Assert.False(goBetween.GetComponent<InputHandler>().GetUseKeyboard());
		GameRun.Frames(1, KeyCode.Alpha2);
		GameRun.Frames(1);
		Assert.Equal(2, goBetween.GetCurrentWeapon());
	}

	[Fact]
	public void InvertMouseTurnsTheVerticalLookRound()
	{
		GameRun.ToMainMenu();
		GoBetween goBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		MenuPages.Open("Controls");
		GameRun.FrameWithAxis("Mouse Y", 0.5f);
		Assert.Equal(0.5f, goBetween.GetVertAxis());
		GameRun.Click("Invert mouse: off");
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("Invert mouse: on"));
		GameRun.FrameWithAxis("Mouse Y", 0.5f);
		Assert.Equal(-0.5f, goBetween.GetVertAxis());
		Assert.Equal("true", PlayerPrefs.GetString("InvertMouse"));
	}
}

public class CreditsTests
{
	// Frames run; each frame's volumes of the menu music and the credits music
	static void Fade(int frames, List<float> menu, List<float> credits)
	{
		AudioSource menuMusic = GameObject.Find("MenuCamera").GetComponent<AudioSource>();
		AudioSource creditsMusic = GameObject.Find("Credits").GetComponent<AudioSource>();
		for (int i = 0; i < frames; i++)
		{
			GameRun.Frames(1);
			GameRun.LayoutEvent("Credits");
			menu.Add(menuMusic.volume);
			credits.Add(creditsMusic.volume);
		}
	}

	static Rect CreditsRect()
	{
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.text == "Credits")
			{
				return record.rect;
			}
		}
		throw new InvalidOperationException("credits not drawn");
	}

	[Fact]
	public void CreditsScrollWhileTheirMusicFadesIn()
	{
		GameRun.ToMainMenu();
		Assert.True(GameObject.Find("MenuCamera").GetComponent<AudioSource>().isPlaying);
		GameRun.Click("Credits");
		GameRun.Frames(1);
		float y = CreditsRect().y;
		List<float> menu = new List<float>();
		List<float> credits = new List<float>();
		Fade(70, menu, credits);
		// 80 design pixels a second at 1280x720, also with a layout event each frame
		Assert.InRange(CreditsRect().y, y - 70 * 80f / 30f * (720f / 1080f) - 0.1f, y - 100f);
		for (int i = 1; i < menu.Count; i++)
		{
			Assert.True(menu[i] <= menu[i - 1] && credits[i] >= credits[i - 1]);
		}
		// The menu music keeps the last step before the timer turned positive
		Assert.True(menu[menu.Count - 1] < 0.05f);
		Assert.Equal(1f, credits[credits.Count - 1]);
		Assert.True(GameObject.Find("Credits").GetComponent<AudioSource>().isPlaying);
	}

	// At 4:3 the credits start again only once they leave the top of the screen
	[Fact]
	public void CreditsAtFourToThreeRestartOnceOffTheTop()
	{
		GameRun.Start();
		Screen.width = 1024;
		Screen.height = 768;
		for (int i = 0; i < 600 && GameRun.Drawn("Play") == null; i++)
		{
			GameRun.Frames(1);
		}
		GameRun.Click("Credits");
		GameRun.Frames(1);
		Rect last = CreditsRect();
		for (int i = 0; i < 1000 && CreditsRect().y <= last.y; i++)
		{
			last = CreditsRect();
			GameRun.Frames(1);
		}
		// The last frame before the restart shows less than one frame's step (1.4 pixels) of it
		Assert.True(last.yMax < 1.5f && CreditsRect().y >= 768f);
	}

	[Fact]
	public void BackHalfWayTurnsBothMusicsRoundWhereTheyStood()
	{
		GameRun.ToMainMenu();
		GameRun.Click("Credits");
		GameRun.Frames(2);
		AudioSource creditsMusic = GameObject.Find("Credits").GetComponent<AudioSource>();
		for (int i = 0; i < 100 && creditsMusic.volume < 0.5f; i++)
		{
			GameRun.Frames(1);
		}
		List<float> menu = new List<float>();
		List<float> credits = new List<float>();
		menu.Add(0f);
		credits.Add(creditsMusic.volume);
		GameRun.Click("Back");
		Fade(70, menu, credits);

		// No jump: each frame moves a volume by at most one frame's worth of the one-second fade
		for (int i = 1; i < menu.Count; i++)
		{
			Assert.True(Math.Abs(menu[i] - menu[i - 1]) < 0.1f && Math.Abs(credits[i] - credits[i - 1]) < 0.1f, "frame " + i);
		}
		Assert.Equal(1f, menu[menu.Count - 1]);
		Assert.False(creditsMusic.isPlaying);
	}
}
