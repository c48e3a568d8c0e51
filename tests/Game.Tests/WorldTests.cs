using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The world: the room chain as the player walks, pages and the journal, item drops and the inventory.
public class WorldTests
{
	// Walks with W/A/S/D (the player faces +z) to x, z: along x first, then z
	static void WalkTo(float x, float z)
	{
		Transform player = GameObject.Find("_FPSPlayer").transform;
		for (int i = 0; i < 600; i++)
		{
			float dx = x - player.position.x;
			float dz = z - player.position.z;
			if (Mathf.Abs(dx) > 0.1f)
			{
				GameRun.Frames(1, dx > 0.0f ? KeyCode.D : KeyCode.A);
			}
			else if (Mathf.Abs(dz) > 0.1f)
			{
				GameRun.Frames(1, dz > 0.0f ? KeyCode.W : KeyCode.S);
			}
			else
			{
				return;
			}
		}
	}

	// From the room the player is in, through door, to the middle of the room beyond it
	static void WalkThrough(RoomMgr.LiveDoorRecord door)
	{
		Vector3 p = door.m_Door.position;
		WalkTo(p.x, p.z);
		p += door.m_Door.forward * 1.5f;
		WalkTo(p.x, p.z);
		p = door.m_Connection.m_Room.position;
		WalkTo(p.x, p.z);
		GameRun.Frames(2);
	}

	// A door of room leading to a room other than from that has more than one door (a room with
	// one door is a dead end: RoomMgr does not walk the chain from it)
	static RoomMgr.LiveDoorRecord DoorOnwards(RoomMgr.LiveRoomRecord room, RoomMgr.LiveRoomRecord from)
	{
		foreach (RoomMgr.LiveDoorRecord door in room.m_Doors)
		{
			if (door.m_Connection != null && door.m_Connection != from && door.m_Connection.m_Doors.Count > 1 && (from != null || DoorOnwards(door.m_Connection, room) != null))
			{
				return door;
			}
		}
		return null;
	}

	// Rooms within reach of room by joined doors, with their distance in rooms
	static Dictionary<RoomMgr.LiveRoomRecord, int> Distances(RoomMgr.LiveRoomRecord room)
	{
		Dictionary<RoomMgr.LiveRoomRecord, int> seen = new Dictionary<RoomMgr.LiveRoomRecord, int>();
		List<RoomMgr.LiveRoomRecord> queue = new List<RoomMgr.LiveRoomRecord>();
		seen[room] = 0;
		queue.Add(room);
		for (int i = 0; i < queue.Count; i++)
		{
			foreach (RoomMgr.LiveDoorRecord door in queue[i].m_Doors)
			{
				if (door.m_Connection != null && !seen.ContainsKey(door.m_Connection))
				{
					seen[door.m_Connection] = seen[queue[i]] + 1;
					queue.Add(door.m_Connection);
				}
			}
		}
		return seen;
	}

	static RoomMgr.LiveRoomRecord Named(RoomMgr rooms, string name)
	{
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(rooms))
		{
			if (room.m_Room.name == name)
			{
				return room;
			}
		}
		return null;
	}

	// Stands the player in the middle of another room that leads on, one with a door still open
	// if there is one: the chain grows beyond it
	static void EnterRoomWithOpenDoor(RoomMgr rooms)
	{
		RoomMgr.LiveRoomRecord target = null;
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(rooms))
		{
			if (room.m_Room.name == rooms.GetCurrentRoomName() || room.m_Doors.Count < 2)
			{
				continue;
			}
			target = target == null ? room : target;
			foreach (RoomMgr.LiveDoorRecord door in room.m_Doors)
			{
				if (door.m_Connection == null && door.m_IsTempDoor)
				{
					target = room;
				}
			}
			if (target == room)
			{
				break;
			}
		}
		GameObject.Find("_FPSPlayer").transform.position = target.m_Room.position + Vector3.up;
		GameRun.Frames(2);
	}

	// Takes what the sequence placed under name (a page is PAGE) until taken says so
	static void TakeAll(string name, System.Func<bool> taken)
	{
		RoomMgr rooms = GameRun.Rooms();
		for (int i = 0; i < 40 && !taken(); i++)
		{
			GameObject found = GameObject.Find(name);
			if (found != null)
			{
				GameRun.TakeLookingAt(found.transform);
				// A page goes once its sound has played
				GameRun.Frames(20);
			}
			else
			{
				EnterRoomWithOpenDoor(rooms);
			}
		}
	}

	// The ax comes first in place of a page (SequenceMgr.Start); then pages
	static JournalGuiItem TakePages(int count)
	{
		SequenceMgr sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		JournalGuiItem journal = GameObject.Find("JournalHUD").GetComponent<JournalGuiItem>();
		TakeAll("PUI_Ax", sequence.GetPickedUpAx);
		TakeAll("PAGE", delegate { return journal.GetCollectedPages() >= count; });
		Assert.Equal(count, journal.GetCollectedPages());
		return journal;
	}

	[Fact]
	public void WalkingOnGrowsAndPrunesTheRoomChain()
	{
		GameRun.InPlay();
		RoomMgr rooms = GameRun.Rooms();
		RoomMgr.LiveRoomRecord start = Named(rooms, "ROOM_0");
		List<string> before = new List<string>();
		int highest = 0;
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(rooms))
		{
			before.Add(room.m_Room.name);
			highest = Mathf.Max(highest, int.Parse(room.m_Room.name.Substring(5)));
		}

		// Into the next room, then on into a room beyond it
		RoomMgr.LiveDoorRecord door = DoorOnwards(start, null);
		Assert.NotNull(door);
		RoomMgr.LiveRoomRecord next = door.m_Connection;
		WalkThrough(door);
		Assert.Equal(next.m_Room.name, rooms.GetCurrentRoomName());
		door = DoorOnwards(next, start);
		RoomMgr.LiveRoomRecord beyond = door.m_Connection;
		WalkThrough(door);
		Assert.Equal(beyond.m_Room.name, rooms.GetCurrentRoomName());

		// New rooms beyond; every live room within the branch length, every other one gone
		List<RoomMgr.LiveRoomRecord> live = GameRun.LiveRooms(rooms);
		Dictionary<RoomMgr.LiveRoomRecord, int> distances = Distances(beyond);
		Assert.Equal(live.Count, distances.Count);
		bool grown = false;
		foreach (RoomMgr.LiveRoomRecord room in live)
		{
			Assert.True(distances[room] <= rooms.m_BranchLength, room.m_Room.name);
			if (int.Parse(room.m_Room.name.Substring(5)) > highest)
			{
				// Furnished: one piece on each furniture spot
				grown = true;
				int spots = 0;
				int pieces = 0;
				foreach (Transform spot in room.m_Room.Find("Dummy_Objects"))
				{
					spots += spot.name == "Dummy_Page" ? 0 : 1;
				}
				foreach (Transform child in room.m_Room)
				{
					pieces += child.name.EndsWith("(Clone)") ? 1 : 0;
				}
				Assert.Equal(spots, room.m_Furniture.Count);
				Assert.Equal(spots, pieces);
			}
		}
		Assert.True(grown);
		int gone = 0;
		foreach (string name in before)
		{
			Assert.Equal(Named(rooms, name) != null, GameObject.Find(name) != null);
			if (Named(rooms, name) == null)
			{
				gone++;
			}
		}
		Assert.True(gone > 0);

		// No two rooms overlap, none of a type more often than its series allows; each door joined
		// (to a room of another type: the scene allows one in a row), open to the next room, or closed
		for (int i = 0; i < live.Count; i++)
		{
			int sameType = 0;
			int allowed = 1;
			foreach (RoomMgr.LiveRoomRecord other in live)
			{
				sameType += other.m_Name == live[i].m_Name ? 1 : 0;
			}
			foreach (RoomMgr.RoomRecord record in rooms.m_Rooms)
			{
				allowed = record.m_Name == live[i].m_Name ? record.m_AllowedInSameSeries : allowed;
			}
			Assert.True(sameType <= allowed, live[i].m_Name);
			for (int j = i + 1; j < live.Count; j++)
			{
				Assert.False(live[i].m_Limits.Intersect(live[j].m_Limits), live[i].m_Room.name + " " + live[j].m_Room.name);
			}
			foreach (RoomMgr.LiveDoorRecord d in live[i].m_Doors)
			{
				if (d.m_Connection != null)
				{
					Assert.Contains(d.m_Connection, live);
					Assert.NotEqual(live[i].m_Name, d.m_Connection.m_Name);
					Assert.False(d.m_Door.gameObject.activeSelf);
				}
				else
				{
					Assert.Equal(d.m_IsTempDoor ? "TEMP_DOOR" : "CLOSED_DOOR", d.m_Door.name);
					Assert.True(d.m_Door.gameObject.activeInHierarchy);
				}
			}
		}
	}

	// The doorway at the far end of the west wing lets the tunnel entrance into the room chain
	[Fact]
	public void TheWestWingsFarDoorwayTurnsARoomTypeOn()
	{
		GameRun.InPlay();
		Assert.False(GameRun.RoomOn("TunnelSpace_EnterRoom"));
		GameRun.Frames(215, KeyCode.A);
		Assert.True(GameRun.RoomOn("TunnelSpace_EnterRoom"));
	}

	[Fact]
	public void PagesTakenAreReadInTheJournal()
	{
		GoBetween goBetween = GameRun.InPlay();
		JournalGuiItem journal = TakePages(3);
		Assert.Equal(3, journal.UnreadPageCount());
		// The lights: three of five at the first level
		Assert.Same(journal.m_TextureLightLevel1, journal.m_Light3.texture);
		Assert.Same(journal.m_TextureLightOff, journal.m_Light4.texture);

		// J opens on the first unread page; the arrows turn to the third
		GameRun.Frames(1, KeyCode.J);
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("Page 1"));
		GameRun.Frames(1, KeyCode.RightArrow);
		GameRun.Frames(1);
		GameRun.Frames(1, KeyCode.RightArrow);
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("Page 3"));
		Assert.False(goBetween.GetGameOn());
		// V: voice-overs off, kept
		GameRun.Frames(1, KeyCode.V);
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("Voice-over: off"));
		Assert.Equal("False", PlayerPrefs.GetString("AutoVO"));

		GameRun.Frames(1, KeyCode.J);
		GameRun.Frames(1);
		Assert.True(goBetween.GetGameOn());
		Assert.Null(GameRun.Drawn("Page 3"));
		Assert.Equal(0, journal.UnreadPageCount());
	}

	[Fact]
	public void QuietMinutesDropItemsToTakeIntoTheInventory()
	{
		GoBetween goBetween = GameRun.InPlay();
		SequenceMgr sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		GameRun.TakeLookingAt(GameObject.Find("PUI_Flashlight").transform);
		JournalGuiItem journal = TakePages(3);

		// 300 s without an event: the matches, then once they are taken, the flatbar. After 300 s
		// without a page the hatman hunts, so a fourth page is taken before the second wait.
		GameRun.Wait(301.0f, 1.0f);
		TakeAll("PUI_BoxOfMatches", sequence.GetPickedUpMatches);
		Assert.True(sequence.GetPickedUpMatches());
		TakeAll("PAGE", delegate { return journal.GetCollectedPages() >= 4; });
		GameRun.Wait(301.0f, 1.0f);
		TakeAll("PUI_Flatbar", sequence.GetPickedUpFlatbar);
		Assert.True(sequence.GetPickedUpFlatbar());
		Assert.Null(GameObject.Find("PUI_Flatbar"));

		// I: the inventory shows what was taken; 3 takes the flatbar in hand
		Assert.Null(GameRun.Drawn("InventoryFlatbar"));
		GameRun.Frames(1, KeyCode.I);
		GameRun.Frames(1);
		Assert.NotNull(GameRun.Drawn("InventoryFlashlight"));
		Assert.NotNull(GameRun.Drawn("InventoryMatches"));
		Assert.NotNull(GameRun.Drawn("InventoryFlatbar"));
		GameRun.Frames(1, KeyCode.Alpha3);
		GameRun.Frames(1);
		Assert.Equal(3, goBetween.GetCurrentWeapon());
	}
}
