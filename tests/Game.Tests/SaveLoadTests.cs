using UnityEngine;
using Xunit;

// Save and load: the save point in the start room writes the game, the main menu's Load puts it back.
public class SaveLoadTests
{
	// The colour the first label holding text is drawn in
	static Color DrawnColor(string text)
	{
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.text == text)
			{
				return record.color;
			}
		}
		throw new System.InvalidOperationException("not drawn: " + text);
	}

	[Fact]
	public void LoadIsEnabledOnceTheSavePointHasWrittenTheGame()
	{
		// No save file: Load is drawn grey and a click on it does nothing
		string folder = GameRun.ToMainMenu();
		Assert.True(DrawnColor("Load").r < 0.5f);
		GameRun.Click("Load");
		GameRun.Frames(2);
		Assert.Equal(0, MainMenu.menuStatus);

		// In play, walk to the save point at the start room's north-west corner, face it and click
		GameRun.InPlay(folder);
		GameRun.Frames(30, KeyCode.A);
		GameRun.Frames(36, KeyCode.W);
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(1);
		TextMesh text = GameObject.Find("SavePoint").GetComponentInChildren<TextMesh>();
		Assert.Equal("Saving...", text.text);
		Assert.True(SaveFile.FileExists());
		GameRun.Frames(165);
		Assert.Equal("Saved", text.text);

		// A fresh start with the same files draws Load enabled
		GameRun.ToMainMenu(folder);
		Assert.Equal(Color.white, DrawnColor("Load"));
	}
}
