// The start: does the engine host's part. Builds the scene, then steps one frame per line of
// standard input and prints the GUI text drawn whenever it changes.
//   KeyName KeyName...   these keys (KeyCode names) held this frame
//   click X Y            Mouse0 held at X,Y (GUI coordinates), then released there: two frames
//   wait N               N empty frames
//   (empty line)         one empty frame
//   # ...                a comment, no frame
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	const float DELTA_TIME = 1.0f / 30.0f;

	static int s_Frame;
	static Vector2 s_Mouse = new Vector2(0.0f, 0.0f);
	static List<string> s_Shown = new List<string>();

	public static int Main(string[] args)
	{
		// Preferences and the save are kept beside the program, not in the folder it is started from
		PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
		SaveFile.FilePath = Path.Combine(AppContext.BaseDirectory, "savegame.txt");
		Scene.Build(Application.loadedLevel);

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0 && words[0].StartsWith("#"))
			{
				continue;
			}
			if (words.Length == 3 && words[0] == "click")
			{
				Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			}
			else if (words.Length == 2 && words[0] == "wait")
			{
				int count = int.Parse(words[1], CultureInfo.InvariantCulture);
				for (int i = 0; i < count; i++)
				{
					Frame(new KeyCode[0]);
				}
			}
			else
			{
				List<KeyCode> held = new List<KeyCode>();
				foreach (string word in words)
				{
					KeyCode key;
					if (Enum.TryParse<KeyCode>(word, out key))
					{
						held.Add(key);
					}
					else
					{
						Console.Error.WriteLine("unknown key: " + word);
					}
				}
				Frame(held);
			}
		}
		// Closing the game also writes the preferences, as the engine does
		PlayerPrefs.Save();
		Console.WriteLine(EngineHost.QuitRequested ? "quit" : "end of input");
		return 0;
	}

	// Mouse0 held at x,y (GUI coordinates), then released there
	public static void Click(float x, float y)
	{
		s_Mouse = new Vector2(x, y);
		Frame(new KeyCode[] { KeyCode.Mouse0 });
		Frame(new KeyCode[0]);
	}

	// One frame; then the level the game asked for, if any
	public static void Frame(IEnumerable<KeyCode> held)
	{
		if (EngineHost.QuitRequested)
		{
			return;
		}
		Input.SetHostState(held, s_Mouse, null);
		EngineHost.Step(DELTA_TIME);
		s_Frame++;
		PrintGUI();

		if (EngineHost.PendingLevel >= 0)
		{
			int level = EngineHost.PendingLevel;
			EngineHost.UnloadScene();
			Application.loadedLevel = level;
			Scene.Build(level);
			Console.WriteLine("frame " + s_Frame + ": level " + level + " loaded");
		}
	}

	// When the set of texts drawn changes, prints the ones that were not there before
	static void PrintGUI()
	{
		List<string> shown = new List<string>();
		List<GUIRecord> fresh = new List<GUIRecord>();
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (string.IsNullOrEmpty(record.text))
			{
				continue;
			}
			string key = record.kind + ":" + record.text;
			if (!shown.Contains(key))
			{
				shown.Add(key);
				if (!s_Shown.Contains(key))
				{
					fresh.Add(record);
				}
			}
		}
		bool changed = shown.Count != s_Shown.Count || fresh.Count > 0;
		s_Shown = shown;
		if (!changed)
		{
			return;
		}

		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "frame {0} ({1:0.00} s): {2} texts", s_Frame, Time.time, shown.Count));
		foreach (GUIRecord record in fresh)
		{
			Rect r = record.rect;
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  [{0}] ({1:0},{2:0} {3:0}x{4:0}) {5}", record.kind, r.x, r.y, r.width, r.height, record.text.Replace("\n", " / ")));
		}
	}
}
