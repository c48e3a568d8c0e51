using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// The save file: one plain text file, a "key=value" line per entry.
/// The file is read on first use (and again when FilePath changes); Flush writes it.
/// </summary>
public static class SaveFile
{
	// Where the save file lives; tests point it elsewhere.
	public static string FilePath = "savegame.txt";

	private static Dictionary<string, string> m_Entries = new Dictionary<string, string>();
	private static string m_LoadedPath = null;

	public static bool FileExists()
	{
		return File.Exists(FilePath);
	}

	public static bool HasKey(string key)
	{
		Load();
		return m_Entries.ContainsKey(key);
	}

	public static string GetString(string key)
	{
		Load();
		string value;
		if (m_Entries.TryGetValue(key, out value))
		{
			return value;
		}
		return string.Empty;
	}

	public static void SetString(string key, string value)
	{
		Load();
		m_Entries[key] = value;
	}

	public static void Flush()
	{
		Load();
		StringBuilder text = new StringBuilder();
		foreach (KeyValuePair<string, string> entry in m_Entries)
		{
			text.Append(entry.Key).Append('=').Append(entry.Value).Append('\n');
		}
		File.WriteAllText(FilePath, text.ToString());
	}

	// Reads the file once per path; a missing file gives an empty store.
	private static void Load()
	{
		if (m_LoadedPath == FilePath)
		{
			return;
		}
		m_LoadedPath = FilePath;
		m_Entries.Clear();
		if (!File.Exists(FilePath))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(FilePath))
		{
			// The first "=" ends the key.
			int split = line.IndexOf('=');
			if (split > 0)
			{
				m_Entries[line.Substring(0, split)] = line.Substring(split + 1);
			}
		}
	}
}
