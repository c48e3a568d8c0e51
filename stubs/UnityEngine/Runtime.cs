// Stand-in for the game engine (UnityEngine): clock, screen, application, preferences, resources,
// console output and render settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float smoothDeltaTime;

		internal static void Advance(float step)
		{
			deltaTime = step;
			smoothDeltaTime = step;
			time += step;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
		public static bool showCursor = true;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static bool isEditor = false;

		// The host rebuilds the scene for this level after the frame.
		public static void LoadLevel(int index)
		{
			EngineHost.PendingLevel = index;
		}

		// The engine writes the preferences as the player shuts down.
		public static void Quit()
		{
			EngineHost.QuitRequested = true;
			PlayerPrefs.Save();
		}
	}

	// A string store kept in one file: written by Save, read on first use.
	public static class PlayerPrefs
	{
		public static string FilePath = "playerprefs.txt";
		static Dictionary<string, string> s_Values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								s_Values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return s_Values;
			}
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(pair.Value));
			}
			File.WriteAllLines(FilePath, lines);
		}
	}

	// No assets ship with the stand-in: every load finds nothing.
	public static class Resources
	{
		public static Object Load(string path)
		{
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class Gizmos
	{
		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}
	}

	public static class RenderSettings
	{
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}
}
