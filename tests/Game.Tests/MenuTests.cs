using UnityEngine;
using Xunit;

// Start-up, the licence gate, the main menu, the pause menu and the language, as a player meets them.
public class MenuTests
{
	[Fact]
	public void OpeningLogoThenMainMenu()
	{
		GameRun.Start();
		GameRun.Frames(1);
		Assert.Equal(20, MainMenu.menuStatus);
		Assert.Null(GameRun.Drawn("Play"));
		GameRun.ToMainMenu();
		Assert.Equal(0, MainMenu.menuStatus);
		foreach (string item in new string[] { "Play", "Load", "Options", "Credits", "Exit" })
		{
			Assert.NotNull(GameRun.Drawn(item));
		}

		// The logo keeps its time when its OnGUI also gets a layout event each frame
		int plain = FramesToMenu(false);
		Assert.InRange(FramesToMenu(true), plain - 1, plain);
	}

	// Frames from the start until the main menu shows
	static int FramesToMenu(bool layout)
	{
		GameRun.Start();
		int frames = 0;
		for (; frames < 600 && GameRun.Drawn("Play") == null; frames++)
		{
			GameRun.Frames(1);
			if (layout && GameObject.Find("OpeningLogo") != null)
			{
				GameRun.LayoutEvent("OpeningLogo");
			}
		}
		return frames;
	}

	[Fact]
	public void PlatformBuildPassesTheLicenceGateAndShowsItsTag()
	{
		GameRun.Start();
		GameRun.Frames(1);
		Assert.Null(GameObject.Find("Registration"));
		Assert.Equal(" - STEAM ", GameRun.Drawn("STEAM"));
		Assert.Null(GameRun.Drawn(Language.Get("REGISTRATION_TITLE")));
	}

	[Fact]
	public void PlayFatherShowsTheLetterThenEnterStartsTheGame()
	{
		GameRun.ToMainMenu();
		GameRun.Choose("Play", "Father");
		Assert.Equal(-1, MainMenu.menuStatus);
		Assert.True(GameObject.Find("_FPSPlayer").GetComponent<GoBetween>().GetIsMale());
		Assert.True(GameObject.Find("Letter").activeSelf);
		Assert.False(GameObject.Find("_FPSPlayer").GetComponent<GoBetween>().GetGameOn());

		// Enter is bound to the left mouse button.
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(40);
		Assert.Null(GameObject.Find("Letter"));
		Assert.True(GameObject.Find("_FPSPlayer").GetComponent<GoBetween>().GetGameOn());
	}

	[Fact]
	public void ExitQuits()
	{
		GameRun.ToMainMenu();
		GameRun.Click("Exit");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void EscapeInPlayPausesAndResumeGoesOn()
	{
		GoBetween goBetween = GameRun.InPlay();
		Assert.True(goBetween.GetGameOn());

		GameRun.Frames(1, KeyCode.Escape);
		GameRun.Frames(2);
		Assert.Equal(1, MainMenu.menuStatus);
		Assert.False(goBetween.GetGameOn());
		Assert.NotNull(GameRun.Drawn("Resume"));

		GameRun.Click("Resume");
		GameRun.Frames(2);
		Assert.Equal(-1, MainMenu.menuStatus);
		Assert.True(goBetween.GetGameOn());
	}

	[Fact]
	public void LanguageSwitchRetranslatesEveryWidget()
	{
		GameRun.ToMainMenu();
		GameRun.Choose("Options", "Language", "French");
		Assert.Equal(LanguageCode.FRENCH, Language.CurrentLanguage());
		Assert.NotNull(GameRun.Drawn("Retour"));
		Assert.Null(GameRun.Drawn("Back"));
		// A key no language holds comes back marked.
		Assert.Equal("#!#NO_SUCH_KEY#!#", Language.Get("NO_SUCH_KEY"));
	}

	[Fact]
	public void AKeyNameWithNoEntryShowsWithoutItsMarker()
	{
		GameRun.ToMainMenu();
		GameRun.Choose("Options", "Controls");
		Assert.Equal("LeftShift", GameRun.Drawn("LeftShift"));
		Assert.Null(GameRun.Drawn("#!#"));
	}
}
