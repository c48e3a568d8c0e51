using System.Collections.Generic;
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

	// The start room first, then the rooms next to it, then those two rooms from it
	static List<RoomMgr.LiveRoomRecord> NearStart()
	{
		List<RoomMgr.LiveRoomRecord> near = new List<RoomMgr.LiveRoomRecord>();
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(GameRun.Rooms()))
		{
			if (room.m_Room.name == "ROOM_0")
			{
				near.Add(room);
			}
		}
		for (int ring = 0; ring < 2; ring++)
		{
			foreach (RoomMgr.LiveRoomRecord room in near.ToArray())
			{
				foreach (RoomMgr.LiveDoorRecord door in room.m_Doors)
				{
					if (door.m_Connection != null && !near.Contains(door.m_Connection))
					{
						near.Add(door.m_Connection);
					}
				}
			}
		}
		return near;
	}

	// Takes what the sequence placed under name (null: nothing) in a room at most two from the
	// start room, which so stays live (the chain drops rooms three away); with none there, stands
	// the player in turn in those rooms, and the chain grows anew; until done says so
	static void TakeNearStart(string name, System.Func<bool> done)
	{
		for (int i = 0; i < 60 && !done(); i++)
		{
			List<RoomMgr.LiveRoomRecord> near = NearStart();
			Transform found = null;
			foreach (RoomMgr.LiveRoomRecord room in near)
			{
				foreach (Transform child in room.m_Room)
				{
					found = child.name == name && child.gameObject.activeSelf ? child : found;
				}
			}
			if (found != null)
			{
				GameRun.TakeLookingAt(found);
				// A page goes once its sound has played
				GameRun.Frames(20);
			}
			else
			{
				GameObject.Find("_FPSPlayer").transform.position = near[i % near.Count].m_Room.position + Vector3.up;
				GameRun.Frames(2);
			}
		}
		Assert.True(done());
	}

	// The number of the newest live room
	static int HighestRoom()
	{
		int highest = 0;
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(GameRun.Rooms()))
		{
			highest = Mathf.Max(highest, int.Parse(room.m_Room.name.Substring(5)));
		}
		return highest;
	}

	// Each live room: name, type, place, where its doors lead, its furniture
	static List<string> Chain()
	{
		List<string> chain = new List<string>();
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(GameRun.Rooms()))
		{
			string line = room.m_Room.name + " " + room.m_Name + " " + room.m_Room.position;
			foreach (RoomMgr.LiveDoorRecord door in room.m_Doors)
			{
				line += " " + door.m_Name + ">" + (door.m_Connection == null ? "-" : door.m_Connection.m_Room.name);
			}
			foreach (random_furniture2.FurnitureRecord piece in room.m_Furniture)
			{
				line += " " + piece.m_ObjectIndex + "." + piece.m_ItemIndex + piece.m_Position;
			}
			chain.Add(line);
		}
		chain.Sort();
		return chain;
	}

	[Fact]
	public void LoadPutsBackTheSavedGame()
	{
		// Four pages and the flatbar in hand, never more than two rooms from the start room
		GoBetween goBetween = GameRun.InPlay();
		string folder = System.IO.Path.GetDirectoryName(SaveFile.FilePath);
		SequenceMgr sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		JournalGuiItem journal = GameObject.Find("JournalHUD").GetComponent<JournalGuiItem>();
		GameRun.TakeLookingAt(GameObject.Find("PUI_Flashlight").transform);
		TakeNearStart("PUI_Ax", sequence.GetPickedUpAx);
		TakeNearStart("PAGE", delegate { return journal.GetCollectedPages() >= 3; });
		GameRun.Wait(301.0f, 1.0f);
		TakeNearStart("PUI_BoxOfMatches", sequence.GetPickedUpMatches);
		TakeNearStart("PAGE", delegate { return journal.GetCollectedPages() >= 4; });
		// The hatman is about from the fourth page: the quiet minutes out of his reach
		goBetween.transform.position = new Vector3(500.0f, 1.0f, 500.0f);
		GameRun.Wait(301.0f, 1.0f);
		TakeNearStart("PUI_Flatbar", sequence.GetPickedUpFlatbar);
		GameRun.Frames(1, KeyCode.Alpha3);
		GameRun.Frames(1);
		Assert.Equal(3, goBetween.GetCurrentWeapon());

		// After the quiet minutes the hatman hunts: straight to the save point in the start room's
		// north-west corner, and click it
		goBetween.transform.position = new Vector3(-2.5f, 1.0f, 1.0f);
		goBetween.transform.rotation = Quaternion.identity;
		Camera.main.transform.localRotation = Quaternion.identity;
		GameRun.Frames(2);
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(1);
		Assert.True(SaveFile.FileExists());
		List<string> chain = Chain();
		int quota = sequence.GetAvailablePages();
		Vector3 position = goBetween.transform.position;
		Vector3 hatmanAt = GameObject.Find("GameObjectHatman").transform.position;
		int highest = HighestRoom();

		// Walk on and take a page; then a new start of the program, and Load
		TakeNearStart("PAGE", delegate { return journal.GetCollectedPages() >= 5; });
		GameRun.ToMainMenu(folder);
		GameRun.Click("Load");
		GameRun.Frames(2);
		goBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		journal = GameObject.Find("JournalHUD").GetComponent<JournalGuiItem>();
		Assert.Equal(-1, MainMenu.menuStatus);
		Assert.True(goBetween.GetGameOn());
		Assert.Equal(chain, Chain());
		Assert.NotNull(GameObject.Find("ROOM_0").transform.Find("SavePoint"));
		Assert.Equal(4, journal.GetCollectedPages());
		Assert.Equal(quota, sequence.GetAvailablePages());
		Assert.Equal(3, goBetween.GetCurrentWeapon());
		Assert.Equal(position, goBetween.transform.position);
		// The hatman back where he was (a few frames' steps on)
		Assert.True(Vector3.Distance(hatmanAt, GameObject.Find("GameObjectHatman").transform.position) < 0.5f);
		GameRun.Frames(1, KeyCode.I);
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("InventoryFlatbar"));
		Assert.NotNull(GameRun.Drawn("InventoryMatches"));
		GameRun.Frames(1, KeyCode.I);

		// Play goes on: stepping round the rooms, the chain grows again
		TakeNearStart(null, delegate { return HighestRoom() > highest; });

		// Before the hatman: caught, the died menu's Load loads the game again
		Transform hatman = GameObject.Find("GameObjectHatman").transform;
		goBetween.transform.position = hatman.position + hatman.forward * 3.0f + Vector3.up;
		goBetween.transform.rotation = Quaternion.LookRotation(-hatman.forward);
		for (int i = 0; i < 600 && MainMenu.menuStatus != 4; i++)
		{
			GameRun.Frames(1);
		}
		Assert.True(goBetween.GetDead());
		GameRun.Click("Load");
		GameRun.Frames(2);
		Assert.False(goBetween.GetDead());
		Assert.Equal(chain, Chain());
		Assert.Equal(position, goBetween.transform.position);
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
