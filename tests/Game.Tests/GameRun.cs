using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the game in this test process: every static of the game and the engine as at
// program start, the preference and save files in a folder of the test's own, the host's scene.
public static class GameRun
{
	static List<KeyValuePair<FieldInfo, object>> s_Statics = new List<KeyValuePair<FieldInfo, object>>();

	[ModuleInitializer]
	internal static void TakeStatics()
	{
		foreach (Assembly assembly in new Assembly[] { typeof(MainMenu).Assembly, typeof(GameObject).Assembly })
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsLiteral && !f.Name.Contains("<"))
					{
						s_Statics.Add(new KeyValuePair<FieldInfo, object>(f, Copy(f.GetValue(null))));
					}
				}
			}
		}
	}

	static object Copy(object value)
	{
		if (value is Array)
		{
			return ((Array)value).Clone();
		}
		if ((value is IList || value is IDictionary) && value.GetType().IsGenericType)
		{
			return Activator.CreateInstance(value.GetType(), value);
		}
		return value;
	}

	// The statics as the program starts, a folder for the files (a new one, or the folder of an
	// earlier start, whose files the game finds again), and the host's scene.
	public static string Start(string folder = null)
	{
		EngineHost.UnloadScene();
		foreach (KeyValuePair<FieldInfo, object> pair in s_Statics)
		{
			if (!pair.Key.IsInitOnly)
			{
				pair.Key.SetValue(null, Copy(pair.Value));
			}
			else if (pair.Value is IList)
			{
				IList live = (IList)pair.Key.GetValue(null);
				live.Clear();
				foreach (object item in (IList)pair.Value)
				{
					live.Add(item);
				}
			}
		}
		if (folder == null)
		{
			folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
		}
		PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
		SaveFile.FilePath = Path.Combine(folder, "save.txt");
		// The same rooms and rolls on every run
		UnityEngine.Random.seed = 7;
		Scene.Build(0);
		return folder;
	}

	// A fresh start, run through the opening logo until the main menu shows; the files' folder.
	public static string ToMainMenu(string folder = null)
	{
		folder = Start(folder);
		for (int i = 0; i < 600 && Drawn("Play") == null; i++)
		{
			Frames(1);
		}
		return folder;
	}

	// Main menu, Play, Father, the letter put away (Enter is the left mouse button): the game is on.
	public static GoBetween InPlay(string folder = null)
	{
		ToMainMenu(folder);
		Choose("Play", "Father");
		Frames(1, KeyCode.Mouse0);
		Frames(40);
		return GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
	}

	// Clicks each menu item in turn, two frames apiece.
	public static void Choose(params string[] items)
	{
		foreach (string item in items)
		{
			Click(item);
			Frames(2);
		}
	}

	public static void Frames(int count, params KeyCode[] held)
	{
		for (int i = 0; i < count; i++)
		{
			Program.Frame(held);
		}
	}

	// One frame with one input axis (e.g. "Mouse Y") at value, nothing held, the mouse kept
	public static void FrameWithAxis(string axis, float value)
	{
		Dictionary<string, float> axes = new Dictionary<string, float>();
		axes[axis] = value;
		Input.SetHostState(new KeyCode[0], new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), axes);
		EngineHost.Step(1.0f / 30.0f);
	}

	// Seconds of game time with nothing held, the mouse kept, in frames of step seconds: the frame
	// path of Program.Frame with a longer frame, for what the game counts in minutes.
	public static void Wait(float seconds, float step)
	{
		for (float t = 0.0f; t < seconds; t += step)
		{
			Input.SetHostState(new KeyCode[0], new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y), null);
			EngineHost.Step(step);
		}
	}

	// Runs the steps; the errors the engine logged meanwhile
	public static int Errors(Action steps)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		steps();
		Console.SetOut(console);
		return log.ToString().Split("Error:").Length - 1;
	}

	// The layout event the engine also sends to OnGUI each frame, to the behaviours of the named object
	public static void LayoutEvent(string name)
	{
		Event.current = new Event();
		Event.current.type = EventType.Layout;
		GameObject.Find(name).SendMessage("OnGUI");
	}

	public static RoomMgr Rooms()
	{
		return GameObject.Find("GameObjectRooms").GetComponent<RoomMgr>();
	}

	// Whether the room chain may bring rooms of that type
	public static bool RoomOn(string type)
	{
		foreach (RoomMgr.RoomRecord record in Rooms().m_Rooms)
		{
			if (record.m_Name == type)
			{
				return record.m_Enabled;
			}
		}
		throw new InvalidOperationException("no room type " + type);
	}

	// The live rooms RoomMgr keeps (the chain's own record)
	public static List<RoomMgr.LiveRoomRecord> LiveRooms(RoomMgr rooms)
	{
		FieldInfo f = typeof(RoomMgr).GetField("m_LiveRooms", BindingFlags.NonPublic | BindingFlags.Instance);
		return (List<RoomMgr.LiveRoomRecord>)f.GetValue(rooms);
	}

	// Stands the player a step from target, on the side of its room's middle, turns to it, looks up
	// or down with the mouse until the view meets it, and clicks
	public static void TakeLookingAt(Transform target)
	{
		Transform player = GameObject.Find("_FPSPlayer").transform;
		Vector3 away = target.parent.position - target.position;
		away.y = 0.0f;
		away = away.magnitude > 0.1f ? away.normalized : Vector3.forward;
		player.position = new Vector3(target.position.x + away.x * 1.2f, 1.0f, target.position.z + away.z * 1.2f);
		player.rotation = Quaternion.LookRotation(-away);
		Frames(2);
		Transform cam = Camera.main.transform;
		for (int i = 0; i < 120; i++)
		{
			RaycastHit hit;
			if (Physics.Raycast(cam.position, cam.forward, out hit, 3.0f) && hit.transform == target)
			{
				break;
			}
			// Down while the view passes above it
			Vector3 to = target.position - cam.position;
			FrameWithAxis("Mouse Y", Vector3.Dot(cam.forward, Vector3.up) > to.normalized.y ? -0.5f : 0.5f);
		}
		Frames(1, KeyCode.Mouse0);
		Frames(1);
	}

	// The text of the first label drawn this frame that holds part, or null.
	public static string Drawn(string part)
	{
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.text != null && record.text.Contains(part))
			{
				return record.text;
			}
		}
		return null;
	}

	// Clicks the middle of the first text drawn that equals text.
	public static void Click(string text)
	{
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.text == text)
			{
				Program.Click(record.rect.center.x, record.rect.center.y);
				return;
			}
		}
		throw new InvalidOperationException("not drawn: " + text);
	}
}
