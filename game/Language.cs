using System;
using System.Collections.Generic;
using System.IO;

// The game's localisation: the current language's strings, read from strings/<CODE>.txt beside the game.
public static class Language
{
	private static LanguageCode m_Current = LanguageCode.ENGLISH;
	private static Dictionary<string, string> m_Strings;

	// A key the current language lacks comes back as "#!#key#!#", a marker callers may strip.
	public static string Get(string key)
	{
		if (m_Strings == null)
		{
			Load();
		}
		string value;
		if (m_Strings.TryGetValue(key, out value))
		{
			return value;
		}
		return "#!#" + key + "#!#";
	}

	public static LanguageCode CurrentLanguage()
	{
		return m_Current;
	}

	public static void SwitchLanguage(LanguageCode code)
	{
		m_Current = code;
		Load();
	}

	// One KEY=value a line: the first '=' splits.
	private static void Load()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "strings", m_Current + ".txt");
		Dictionary<string, string> strings = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(path))
		{
			int split = line.IndexOf('=');
			if (split > 0)
			{
				strings[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
		m_Strings = strings;
	}
}
