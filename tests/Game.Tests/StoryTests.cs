using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The story steps, each as the player does it: rooms walked into, things looked at, taken and used
// with the tool in hand. Each test plays the steps before its own, in the order the game allows.
// The rooms come at random: one seed, so every test meets the same chain. With the host's few
// room kinds a chain can close itself off for good (dead ends and closed doors all round), and the
// rooms have no walls to hide from the hatman behind; the helpers keep away from him, and a seed
// whose chain closes (a "never came" failure) is changed for another.
public class StoryTests
{
	const int SEED = 11;

	// The steps, each test playing up to its own
	const int CROWBAR = 1;
	const int LOCKED = 2;
	const int LAB = 3;
	const int FUSE = 4;
	const int GATE = 5;
	const int MORGUE = 6;
	const int AX_DOOR = 7;
	const int CROSS = 8;
	const int STAB = 9;
	const int FIRE = 10;
	const int END = 11;

	[Fact]
	public void CrowbarSeenDropsTheFlatbarInARoomAhead()
	{
		SequenceMgr sequence = PlayTo(CROWBAR);
		Assert.True(GameRun.RoomOn("Locked_Section_A"));
		Transform crowbar = Seek("Crowbar");
		// Out of reach it is not seen
		Face(crowbar, 4.0f);
		GameRun.Frames(1);
		Assert.False(sequence.m_DroppedFlatbar);

		Face(crowbar, 1.5f);
		GameRun.Frames(1);
		Assert.True(sequence.m_DroppedFlatbar);
		Assert.False(GameRun.RoomOn("Locked_Section_A"));
		Take("PUI_Flatbar");
		Assert.True(sequence.GetPickedUpFlatbar());
		Assert.True(GameRun.RoomOn("Locked_Section_A"));
		Assert.True(Inventory().m_bFlatbarOn);
	}

	[Fact]
	public void FlatbarInHandOpensTheLockedSection()
	{
		SequenceMgr sequence = PlayTo(LOCKED);
		Transform bars = Seek("LockedBars");
		Face(bars, 1.2f);
		Click();
		Assert.False(sequence.GetLockedSection());

		Tool(KeyCode.Alpha3);
		Assert.Equal(3, Player().GetCurrentWeapon());
		Face(bars, 1.2f);
		Click();
		Assert.True(sequence.GetLockedSection());
		Assert.Equal(14 - Journal().GetCollectedPages(), sequence.GetAvailablePages());
		Assert.True(GameRun.RoomOn("ElevatorRoom"));
		Assert.Equal(2, GameRun.Rooms().GetCurrentSet());
		Assert.False(GameRun.RoomOn("Hallway3x5"));
		Assert.True(GameRun.RoomOn("Hallway3x5 (2nd)"));
		Assert.True(bars.GetComponent<Animation>().isPlaying);
		Assert.True(Child(RoomOf(bars), "FlatBar-A") != null || Child(RoomOf(bars), "FlatBar-B") != null);
		Assert.True(Inventory().m_Flatbar.GetComponent<StaticInventoryItem>().GetDrawOverlay());
		// Used up: back to the hands, and 3 no longer takes it
		Assert.Equal(1, Player().GetCurrentWeapon());
		Tool(KeyCode.Alpha3);
		Assert.Equal(1, Player().GetCurrentWeapon());
		GameRun.Frames(50);
		Assert.Null(Child(RoomOf(bars), "FlatBar-A"));
		Assert.Null(Child(RoomOf(bars), "FlatBar-B"));
	}

	[Fact]
	public void ElevatorSeenOpensTheLabWhereTheSwitchIsDroppedAndUsed()
	{
		SequenceMgr sequence = PlayTo(LAB);
		Face(Seek("Elevator"), 3.0f);
		GameRun.Frames(1);
		Assert.True(sequence.GetElevatorSeen());
		Assert.NotNull(GameRun.Drawn("The elevator is dead (father)"));
		Assert.True(GameRun.RoomOn("autopsy_room"));
		Assert.False(GameRun.RoomOn("ElevatorRoom"));

		Face(Seek("AutopsyTable"), 3.0f);
		GameRun.Frames(1);
		Assert.True(sequence.m_DroppedSwitch);
		Assert.False(GameRun.RoomOn("autopsy_room"));
		Take("PUI_AutopsySwitch");
		Assert.True(sequence.GetPickedUpSwitch());
		Assert.True(GameRun.RoomOn("autopsy_room"));

		Transform lever = Seek("LabSwitch");
		Assert.True(lever.GetComponent<AudioSource>().isPlaying);
		Use(lever, KeyCode.Alpha4);
		Assert.True(sequence.GetUsedSwitch());
		Assert.True(lever.GetComponent<Animation>().isPlaying);
		Assert.False(lever.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1, Player().GetCurrentWeapon());
	}

	[Fact]
	public void FuseTakenAndPlacedWakesTheElevatorWhoseCarTakesThePlayerDown()
	{
		SequenceMgr sequence = PlayTo(FUSE);
		Quiet();
		Use(Seek("Fuse"), KeyCode.None);
		Assert.True(sequence.GetPickedUpFuse());
		Assert.True(sequence.GetAutopsyLab());
		Assert.Equal(5, Player().GetCurrentWeapon());
		Assert.NotNull(GameRun.Drawn("A fuse (father)"));
		Assert.Equal(18 - Journal().GetCollectedPages(), sequence.GetAvailablePages());
		Assert.True(GameRun.RoomOn("ElevatorRoom"));
		Assert.False(GameRun.RoomOn("autopsy_room"));

		Quiet();
		Transform box = Seek("FuseBox");
		Transform door = RoomOf(box).Find("ElevatorDoor");
		Assert.False(door.GetComponent<Collider>().enabled);
		Use(box, KeyCode.None);
		// In once its twist-in has played
		Assert.True(Child(box, "Fuse_twist_in") != null);
		Assert.False(sequence.GetPlacedFuse());
		GameRun.Frames(40);
		Assert.True(sequence.GetPlacedFuse());
		Assert.NotNull(GameRun.Drawn("The fuse is in (father)"));
		Assert.True(door.GetComponent<Collider>().enabled);

		Use(door, KeyCode.None);
		Assert.True(door.GetComponent<Animation>().isPlaying);
		IntoTheCar();
		Assert.Equal(19 - Journal().GetCollectedPages(), sequence.GetAvailablePages());
		Assert.True(sequence.m_DroppedHammer);
		Assert.False(GameRun.RoomOn("ElevatorRoom"));
	}

	[Fact]
	public void FuseIdleAndTheElevatorLightFollowTheFuse()
	{
		PlayTo(FUSE);
		Use(Seek("Fuse"), KeyCode.None);
		Transform box = Seek("FuseBox");
		Light lamp = Child(RoomOf(box), "ElevatorLight").GetComponent<Light>();
		Assert.Equal(0.0f, lamp.intensity);
		Assert.Null(Child(RoomOf(box), "FuseIdle"));
		Use(box, KeyCode.None);
		GameRun.Frames(32);
		// The light flickers once the fuse is in; the idle fuse of this room stays as it began
		List<float> seen = new List<float>();
		for (int i = 0; i < 20; i++)
		{
			GameRun.Frames(1);
			if (!seen.Contains(lamp.intensity))
			{
				seen.Add(lamp.intensity);
			}
		}
		Assert.True(seen.Count > 2);
		Assert.Null(Child(RoomOf(box), "FuseIdle"));

		// An elevator room that comes now has its fuse in and its light on from the start
		Transform old = RoomOf(box);
		Transform idle = null;
		for (int i = 0; i < 300 && idle == null; i++)
		{
			Hop(false);
			foreach (Transform room in LiveRooms())
			{
				if (room != old && Child(room, "FuseIdle") != null)
				{
					idle = room;
				}
			}
		}
		Assert.NotNull(idle);
		Assert.Equal(1.5f, Child(idle, "ElevatorLight").GetComponent<Light>().intensity);
		Assert.False(idle.Find("FuseBox").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void HammerInHandBreaksTheBridgeGate()
	{
		SequenceMgr sequence = PlayTo(GATE);
		Take("PUI_Hammer");
		Assert.True(sequence.GetPickedUpHammer());
		Assert.True(GameRun.RoomOn("TunnelSpace_Bridge"));

		Transform gate = Seek("BridgeGate");
		Use(gate, KeyCode.Alpha6);
		Assert.True(sequence.GetBridgeGate());
		Assert.Equal(20 - Journal().GetCollectedPages(), sequence.GetAvailablePages());
		Assert.Equal(3, GameRun.Rooms().GetCurrentSet());
		Assert.True(GameRun.RoomOn("Hallway3x5 (3rd)"));
		Assert.False(GameRun.RoomOn("Hallway3x5 (2nd)"));
		Assert.True(GameRun.RoomOn("Morgue_3x3"));
		Assert.True(GameRun.RoomOn("TunnelSpace_EnterRoom"));
		Assert.False(GameRun.RoomOn("TunnelSpace_Bridge"));
		Assert.True(gate.GetComponent<Animation>().isPlaying);
		Assert.NotNull(Child(gate, "GateHammer"));
		Assert.Equal(1, Player().GetCurrentWeapon());
	}

	[Fact]
	public void MorgueSeenRaisesThePageQuota()
	{
		SequenceMgr sequence = PlayTo(MORGUE);
		Transform drawers = Seek("MorgueDrawers");
		Face(drawers, 3.0f);
		GameRun.Frames(1);
		Assert.Equal(21 - Journal().GetCollectedPages(), sequence.GetAvailablePages());
		Assert.False(drawers.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void AxInHandBreaksTheAxDoor()
	{
		SequenceMgr sequence = PlayTo(AX_DOOR);
		Transform door = Seek("AxDoor");
		Use(door, KeyCode.None);
		Assert.False(sequence.GetUsedAx());

		Use(door, KeyCode.Alpha7);
		Assert.True(sequence.GetUsedAx());
		Assert.True(door.GetComponent<Animation>().isPlaying);
		Assert.False(door.GetComponent<Collider>().enabled);
		Assert.Equal(1, Player().GetCurrentWeapon());
	}

	[Fact]
	public void CrossTakenClosesThePlanksAndClearsTheRoomsAbove()
	{
		SequenceMgr sequence = PlayTo(CROSS);
		Collider planks = GameObject.Find("WoodPlanks").GetComponent<Collider>();
		// Without the cross the planks stay open
		DownTheStairs(60);
		Assert.False(planks.enabled);
		Assert.NotEmpty(LiveRooms());

		Use(GameObject.Find("PUI_Cross").transform, KeyCode.None);
		Assert.True(sequence.GetPickedUpCross());
		Assert.Equal(9, Player().GetCurrentWeapon());
		DownTheStairs(60);
		Assert.True(planks.enabled);
		// Only the final rooms stay
		foreach (RoomMgr.LiveRoomRecord room in GameRun.LiveRooms(GameRun.Rooms()))
		{
			Assert.True(room.m_FinalRoom);
		}
	}

	[Fact]
	public void ChuteDoorOpensOnlyOnceTheCrossIsTaken()
	{
		PlayTo(CROSS);
		Collider door = GameObject.Find("ChuteDoor").GetComponent<Collider>();
		DownTheStairs(68);
		Assert.NotNull(GameRun.Drawn("The cross"));
		Assert.False(door.enabled);
		GameRun.Frames(15, KeyCode.S);
		Assert.Null(GameRun.Drawn("The cross"));

		Use(GameObject.Find("PUI_Cross").transform, KeyCode.None);
		DownTheStairs(68);
		Assert.True(door.enabled);
		Assert.Null(GameObject.Find("CollectedItemsCheck"));
		Assert.Null(GameRun.Drawn("The cross"));
	}

	// Down after the 21st page, or with the first pages alone, the rooms above cleared while the
	// hatman is still about
	[Theory]
	[InlineData(21)]
	[InlineData(7)]
	public void CrossInHandKeepsTheHatmanBackAndStabsTheCorpse(int pages)
	{
		// The rooms above cleared break nothing on the way
		SequenceMgr sequence = null;
		Assert.Equal(0, GameRun.Errors(delegate { sequence = PlayTo(STAB, pages); }));
		Transform hatman = GameObject.Find("GameObjectHatman").transform;
		Transform player = Player().transform;
		// He comes before the altar; before the 21st page, his patrol above may first take him back
		Until(delegate { return Vector3.Distance(hatman.position, player.position) < 5.0f; });
		GameRun.Frames(30);
		Assert.False(Player().GetDead());

		Transform altar = GameObject.Find("Altar").transform;
		Assert.Null(GameObject.Find("Podium"));
		Face(altar, 1.2f);
		Click();
		Assert.True(sequence.GetStabbedCorpse());
		Assert.True(Child(altar, "Corpse").GetComponent<Animation>().IsPlaying("Stab_at_end"));
		Assert.Null(Child(altar, "AltarCloth"));
		Assert.NotNull(GameObject.Find("Podium"));
		Assert.Equal(1, Player().GetCurrentWeapon());
		// Stabbed, he stays back without the cross in hand
		GameRun.Frames(60);
		Assert.False(Player().GetDead());
	}

	[Fact]
	public void MatchesInTheChapelBurnTheJournal()
	{
		SequenceMgr sequence = PlayTo(FIRE);
		Transform journal = GameObject.Find("JournalOnPodium").transform;
		Transform hatman = GameObject.Find("GameObjectHatman").transform;
		Tool(KeyCode.Alpha8);
		Face(journal, 1.2f);
		Click();
		Assert.True(Player().GetFreezeCamera());
		Assert.NotNull(GameRun.Drawn("Matches (father)"));

		// The fire once the voice-over is done
		Until(delegate { return sequence.GetUsedMatches(); });
		GameRun.Frames(1);
		Assert.True(Player().GetJournalOnFire());
		Assert.NotNull(Child(journal, "JournalFire"));
		Assert.False(hatman.gameObject.activeSelf);
		Assert.True(hatman.Find("HatmanDeathEffect").gameObject.activeSelf);
		Assert.True(GameObject.Find("ChapelHatman").GetComponent<Animation>().IsPlaying("END_ANIMATION_HATMAN"));

		Until(delegate { return !Player().GetFreezeCamera(); });
		Assert.NotNull(GameRun.Drawn("The chapel is done (father)"));
		Assert.Null(Child(journal, "JournalBook"));
		Assert.Null(Child(journal, "JournalFire"));
		Assert.False(Player().GetFreezeCamera());
	}

	[Fact]
	public void EndOfGameOpensTheLastPageThenTheCredits()
	{
		SequenceMgr sequence = PlayTo(END);
		Assert.False(sequence.IsEndOfGame());
		// Out through the lifted gate, along the end hallway, through its fade, on
		for (int i = 0; i < 900 && !sequence.IsEndOfGame(); i++)
		{
			GameRun.Frames(1, KeyCode.W);
		}
		Assert.True(sequence.IsEndOfGame());
		Assert.Equal(22, Journal().GetCollectedPages());

		Face(GameObject.Find("EndJournal").transform, 1.2f);
		Click();
		Assert.NotNull(GameRun.Drawn("Page 22 (father)"));
		Assert.False(Player().GetGameOn());
		GameRun.Frames(300);
		Assert.Null(GameRun.Drawn("Page 22"));
		Assert.NotNull(GameRun.Drawn("Credits"));
		Assert.True(Journal().IsGameOver());
		// The credits stand over a half-transparent backdrop
		bool halfBackdrop = false;
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			halfBackdrop |= record.kind == "Texture" && record.rect.width == Screen.width && record.color.a == 0.5f;
		}
		Assert.True(halfBackdrop);
	}

	//------------------------------------------------------------------------
	// The story up to a step

	static SequenceMgr PlayTo(int step, int pages = 21)
	{
		Begin();
		Take("PUI_Ax");
		Pages(7);
		Take("PUI_BoxOfMatches");
		if (step > CROWBAR)
		{
			Face(Seek("Crowbar"), 1.5f);
			GameRun.Frames(1);
			Take("PUI_Flatbar");
		}
		if (step > LOCKED)
		{
			Use(Seek("LockedBars"), KeyCode.Alpha3);
		}
		if (step > LAB)
		{
			Face(Seek("Elevator"), 3.0f);
			GameRun.Frames(1);
			Face(Seek("AutopsyTable"), 3.0f);
			GameRun.Frames(1);
			Take("PUI_AutopsySwitch");
			Use(Seek("LabSwitch"), KeyCode.Alpha4);
		}
		if (step > FUSE)
		{
			Use(Seek("Fuse"), KeyCode.None);
			Transform box = Seek("FuseBox");
			Use(box, KeyCode.None);
			GameRun.Frames(40);
			Transform door = RoomOf(box).Find("ElevatorDoor");
			Use(door, KeyCode.None);
			IntoTheCar();
		}
		if (step > GATE)
		{
			Take("PUI_Hammer");
			Use(Seek("BridgeGate"), KeyCode.Alpha6);
		}
		if (step > MORGUE)
		{
			Face(Seek("MorgueDrawers"), 3.0f);
			GameRun.Frames(1);
		}
		if (step > AX_DOOR)
		{
			// The pages still to take, the last one by a morgue, whose door the ax breaks; through it,
			// down to the basement's stair foot
			Pages(pages - 1);
			Transform stairs = Seek("AxDoorStairs");
			Face(stairs, 1.2f);
			Pages(pages);
			Use(RoomOf(stairs).Find("AxDoor"), KeyCode.Alpha7);
			Transform stairFoot = GameObject.Find("Stairs_Landing_Spot").transform;
			for (int i = 0; i < 30 && Player().transform.position != stairFoot.position; i++)
			{
				GameRun.Frames(1, KeyCode.W);
			}
			Assert.Equal(stairFoot.position, Player().transform.position);
			GameRun.Frames(1);
			Assert.Equal(4.0f, RenderSettings.fogStartDistance);
		}
		if (step > CROSS)
		{
			Use(GameObject.Find("PUI_Cross").transform, KeyCode.None);
			DownTheStairs(68);
			Use(GameObject.Find("ChuteDoor").transform, KeyCode.None);
			// Into the chute and out in the chapel, the cross in hand
			GameRun.Frames(20, KeyCode.W);
			Tool(KeyCode.Alpha9);
			GameRun.Frames(40, KeyCode.W);
		}
		if (step > STAB)
		{
			Face(GameObject.Find("Altar").transform, 1.2f);
			Click();
		}
		if (step > FIRE)
		{
			Tool(KeyCode.Alpha8);
			Face(GameObject.Find("JournalOnPodium").transform, 1.2f);
			Click();
			Until(delegate { return Sequence().GetUsedMatches() && !Player().GetFreezeCamera(); });
		}
		return Sequence();
	}

	// A new game, as InPlay, with the voice-overs and their subtitles on
	static void Begin()
	{
		GameRun.ToMainMenu();
		UnityEngine.Random.seed = SEED;
		s_Newest = 0;
		GameRun.Choose("Options", "Settings", "Parent voices", "Subtitles", "Back", "Back", "Play", "Father");
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(40);
	}

	//------------------------------------------------------------------------
	// What the player does

	// Enter: the left mouse button
	static void Click()
	{
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(1);
	}

	static void Tool(KeyCode key)
	{
		GameRun.Frames(1, key);
		GameRun.Frames(1);
	}

	// Frames until the game shows it, at most 20 s
	static void Until(Func<bool> shown)
	{
		for (int i = 0; i < 600 && !shown(); i++)
		{
			GameRun.Frames(1);
		}
		Assert.True(shown());
	}

	// Until no voice-over is heard or read, keeping away from the hatman
	static void Quiet()
	{
		VoiceOver voiceOver = GameObject.Find("VoiceOver").GetComponent<VoiceOver>();
		for (int i = 0; i < 600 && (voiceOver.IsPlaying() || GameRun.Drawn("(father)") != null); i++)
		{
			if (Safe(Player().transform.position))
			{
				GameRun.Frames(1);
			}
			else
			{
				Hop(false);
			}
		}
		Assert.False(voiceOver.IsPlaying());
	}

	// Stands back from the thing on its room's open side, turned to it, and looks at its middle
	// with the mouse
	static void Face(Transform target, float back)
	{
		Collider box = target.GetComponent<Collider>();
		Vector3 aim = box != null ? box.bounds.center : target.position;
		Transform room = Around(target);
		Vector3 side = room.position - aim;
		side.y = 0.0f;
		if (side.magnitude < 0.1f)
		{
			side = -target.forward;
		}
		side = side.normalized;
		Transform player = Player().transform;
		player.position = new Vector3(aim.x, room.position.y + 1.0f, aim.z) + side * back;
		player.rotation = Quaternion.LookRotation(-side);
		Transform camera = player.Find("Main Camera");
		for (int i = 0; i < 4; i++)
		{
			Vector3 to = aim - camera.position;
			float wanted = -Mathf.Atan2(to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg;
			float pitch = camera.localEulerAngles.x;
			if (pitch > 180.0f)
			{
				pitch -= 360.0f;
			}
			GameRun.FrameWithAxis("Mouse Y", (pitch - wanted) * 0.5f);
		}
	}

	// Clicks the thing with that tool in hand (None: as the hands are)
	static void Use(Transform thing, KeyCode tool)
	{
		if (tool != KeyCode.None)
		{
			Tool(tool);
		}
		Face(thing, 1.2f);
		Click();
	}

	// Finds the thing in the chain and takes it
	static void Take(string name)
	{
		Face(Seek(name), 1.5f);
		Click();
		GameRun.Frames(1);
	}

	static void Pages(int count)
	{
		while (Journal().GetCollectedPages() < count)
		{
			Face(Seek("PAGE"), 1.5f);
			Click();
		}
	}

	// At the foot of the basement stairs, then walking on
	static void DownTheStairs(int frames)
	{
		Transform player = Player().transform;
		player.position = GameObject.Find("Basement").transform.TransformPoint(new Vector3(0.0f, 1.0f, -4.5f));
		player.rotation = Quaternion.identity;
		GameRun.Frames(frames, KeyCode.W);
	}

	// Through the opening door into the car
	static void IntoTheCar()
	{
		GameRun.Frames(25, KeyCode.W);
	}

	static int OpenDoors()
	{
		int open = 0;
		foreach (Transform room in LiveRooms())
		{
			foreach (Transform child in room)
			{
				open += child.name == "TEMP_DOOR" && child.gameObject.activeSelf ? 1 : 0;
			}
		}
		return open;
	}

	//------------------------------------------------------------------------
	// Where things are

	static int s_Newest;

	static SequenceMgr Sequence()
	{
		return GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
	}

	static GoBetween Player()
	{
		return GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
	}

	static JournalGuiItem Journal()
	{
		return GameObject.Find("JournalHUD").GetComponent<JournalGuiItem>();
	}

	static InventoryGUI Inventory()
	{
		return Player().transform.Find("Main Camera/Inventory").GetComponent<InventoryGUI>();
	}

	// The live room a thing stands in
	static Transform RoomOf(Transform t)
	{
		while (t != null && !t.name.StartsWith("ROOM_"))
		{
			t = t.parent;
		}
		return t;
	}

	// The live room a thing stands in, or the part of the level
	static Transform Around(Transform t)
	{
		while (t.parent != null && !t.name.StartsWith("ROOM_"))
		{
			t = t.parent;
		}
		return t;
	}

	// The live rooms of the chain, newest first
	static List<Transform> LiveRooms()
	{
		List<Transform> rooms = new List<Transform>();
		for (int i = s_Newest + 40; i >= 0; i--)
		{
			GameObject room = GameObject.Find("ROOM_" + i);
			if (room != null)
			{
				s_Newest = Math.Max(s_Newest, i);
				rooms.Add(room.transform);
			}
		}
		return rooms;
	}

	// An active child (at any depth) of that name that can still be clicked
	static Transform Child(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			Collider box = child.GetComponent<Collider>();
			if (child.name == name && (box == null || box.enabled))
			{
				return child;
			}
			Transform found = Child(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// Out of the hatman's reach: the rooms have no walls to hide behind
	static bool Safe(Vector3 spot)
	{
		GameObject hatman = GameObject.Find("GameObjectHatman");
		return hatman == null || Vector3.Distance(hatman.transform.position, spot) > 14.0f;
	}

	// Into another room out of the hatman's reach (bold: anywhere), one with a door still open
	// onto nothing if there is one (else the farthest from him): the chain grows beyond it and
	// drops what is far behind
	static void Hop(bool bold)
	{
		Assert.False(Player().GetDead(), "the hatman caught the player");
		Transform player = Player().transform;
		GameObject hatman = GameObject.Find("GameObjectHatman");
		Transform next = null;
		float best = -1.0f;
		foreach (Transform room in LiveRooms())
		{
			if (Vector3.Distance(room.position + Vector3.up, player.position) < 0.1f)
			{
				continue;
			}
			float score = hatman == null ? 0.0f : Mathf.Min(Vector3.Distance(room.position, hatman.transform.position), 100.0f);
			if (bold || Safe(room.position))
			{
				score += 1000.0f;
				foreach (Transform child in room)
				{
					if (child.name == "TEMP_DOOR" && child.gameObject.activeSelf)
					{
						score += 200.0f;
						break;
					}
				}
			}
			if (score > best)
			{
				next = room;
				best = score;
			}
		}
		if (next == null)
		{
			GameRun.Frames(15);
			return;
		}
		player.position = next.position + Vector3.up;
		GameRun.Frames(2);
	}


	// Walks on through the chain until the named thing is there, in a room and out of the
	// hatman's reach
	static Transform Seek(string name)
	{
		for (int i = 0; i < 300; i++)
		{
			foreach (Transform room in LiveRooms())
			{
				Transform found = Child(room, name);
				if (found != null && (i > 100 || Safe(found.position)))
				{
					return found;
				}
			}
			Hop(i > 100);
		}
		throw new InvalidOperationException("never came: " + name + " (" + LiveRooms().Count + " rooms, " + OpenDoors() + " open doors)");
	}
}
