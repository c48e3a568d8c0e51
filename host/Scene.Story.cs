// The story: the room types the sequence turns on (locked section, elevator, autopsy lab, bridge,
// morgue) as room prefabs with their trigger objects, doors, lights and animations, and the second
// and third sets of the plain rooms; then, in the level's basement, chapel and end hallway, the
// cross and the planks, the altar, the podium, and the end. Built last.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	// Layers the story triggers' rays look for
	const int LAYER_DOOR = 8;
	const int LAYER_USE = 16;
	const int LAYER_SEE = 17;

	static void BuildStory(GameObject rooms, Transform prefabs, GameObject player, GameObject hatman, VoiceOver voiceOver)
	{
		RoomMgr roomMgr = rooms.GetComponent<RoomMgr>();
		Transform camera = player.transform.Find("Main Camera");
		List<RoomMgr.RoomRecord> records = new List<RoomMgr.RoomRecord>();

		// The plain rooms (their doors all of the common type) again for room sets 2 and 3:
		// EnableRoomSet turns them on by these names
		foreach (RoomMgr.RoomRecord plain in roomMgr.m_Rooms)
		{
			records.Add(plain);
			if (plain.m_Enabled && Plain(plain.m_Room))
			{
				records.Add(SetRecord(plain, " (2nd)"));
				records.Add(SetRecord(plain, " (3rd)"));
			}
		}

		records.Add(StoryRecord(LockedSection(prefabs, rooms.transform), prefabs, 8.0f, 8.0f));
		records.Add(StoryRecord(ElevatorRoom(prefabs, rooms.transform, voiceOver), prefabs, 8.0f, 10.0f));
		records.Add(StoryRecord(AutopsyRoom(prefabs, rooms.transform, voiceOver), prefabs, 8.0f, 8.0f));
		records.Add(StoryRecord(Bridge(prefabs, rooms.transform), prefabs, 6.0f, 10.0f));
		GameObject enter = Room(prefabs, "TunnelSpace_EnterRoom", 6.0f, 6.0f);
		Door(enter, "S", 0.0f, -3.0f, 180.0f);
		Door(enter, "N", 0.0f, 3.0f, 0.0f);
		Dummy(enter, "Dummy_Page", 2.0f, 0.0f, 2.0f);
		records.Add(StoryRecord(enter, prefabs, 6.0f, 6.0f));
		Transform basement = GameObject.Find("Basement").transform;
		Transform stairFoot = Make("Stairs_Landing_Spot", basement, new Vector3(0.0f, 1.0f, -5.5f)).transform;
		records.Add(StoryRecord(Morgue(prefabs, rooms.transform, player, stairFoot), prefabs, 8.0f, 8.0f));
		roomMgr.m_Rooms = records.ToArray();

		Basement(basement, rooms.transform, voiceOver);
		Chapel(GameObject.Find("Chapel").transform, rooms.transform, player, hatman, camera, voiceOver);
		TheEnd(GameObject.Find("EndHallway").transform, rooms.transform, camera);
	}

	static bool Plain(Transform room)
	{
		foreach (Transform child in room)
		{
			if (child.name.StartsWith("DOOR_DUMMY") && !child.name.EndsWith("_" + DOOR_TYPE))
			{
				return false;
			}
		}
		return true;
	}

	// A plain room's record under its name for another room set, off until that set comes
	static RoomMgr.RoomRecord SetRecord(RoomMgr.RoomRecord plain, string suffix)
	{
		RoomMgr.RoomRecord record = new RoomMgr.RoomRecord();
		record.m_Name = plain.m_Name + suffix;
		record.m_Room = plain.m_Room;
		record.m_Trigger = plain.m_Trigger;
		record.m_Collider = plain.m_Collider;
		record.m_AllowedInARow = plain.m_AllowedInARow;
		record.m_AllowedInSameSeries = plain.m_AllowedInSameSeries;
		record.m_RandomChances = plain.m_RandomChances;
		return record;
	}

	// A story room comes once at a time, and only when the sequence turns it on
	static RoomMgr.RoomRecord StoryRecord(GameObject room, Transform prefabs, float width, float depth)
	{
		RoomMgr.RoomRecord record = Record(room, prefabs, width, depth);
		record.m_AllowedInSameSeries = 1;
		record.m_Enabled = false;
		return record;
	}

	// A box on a layer, standing in the room at a local position
	static GameObject Part(GameObject room, string name, int layer, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, room.transform, position);
		go.layer = layer;
		Box(go, Vector3.zero, size, false);
		return go;
	}

	// A part that plays its one animation, with the source its sounds play from
	static GameObject Usable(GameObject room, string name, int layer, Vector3 position, Vector3 size, string clip, float seconds)
	{
		GameObject go = Part(room, name, layer, position, size);
		Anim(go, clip, seconds);
		go.AddComponent<AudioSource>();
		return go;
	}

	static Animation Anim(GameObject go, string clip, float seconds)
	{
		Animation anim = go.AddComponent<Animation>();
		AnimClip(anim, clip, seconds);
		return anim;
	}

	//------------------------------------------------------------------------
	// Locked section: the crowbar behind the bars drops the flat bar; the flat bar opens the bars

	static GameObject LockedSection(Transform prefabs, Transform sequence)
	{
		GameObject room = Room(prefabs, "Locked_Section_A", 8.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f);
		Door(room, "N", 0.0f, 4.0f, 0.0f);
		Dummy(room, "Dummy_Page", -3.0f, 0.0f, -3.0f);

		GameObject crowbar = Part(room, "Crowbar", LAYER_SEE, new Vector3(-3.5f, 1.7f, 1.0f), new Vector3(0.2f, 0.2f, 1.0f));
		crowbar.AddComponent<TriggerCrowbar>().m_GameObjectRooms = sequence;

		GameObject bars = Usable(room, "LockedBars", LAYER_USE, new Vector3(3.5f, 1.7f, 0.0f), new Vector3(0.2f, 2.4f, 1.6f), "LockedBars_Open", 1.5f);
		TriggerLockedObject locked = bars.AddComponent<TriggerLockedObject>();
		locked.m_Sound = new AudioClip("bars_pried", 1.5f);
		locked.m_ErrorSound = new AudioClip("error", 0.5f);
		locked.m_GameObjectRooms = sequence;
		locked.m_Locked_Object_A = Make("Locked_Object_A", room.transform, new Vector3(3.6f, 1.2f, 0.0f)).transform;
		GameObject open = Make("Locked_Object_B", room.transform, new Vector3(3.6f, 1.2f, 0.0f));
		open.SetActive(false);
		locked.m_Locked_Object_B = open.transform;
		// The flat bar shown in the bars on the side the player works from
		Make("FlatBar-A", room.transform, new Vector3(3.3f, 1.2f, -0.6f));
		Make("FlatBar-B", room.transform, new Vector3(3.3f, 1.2f, 0.6f));
		GameObject voice = Make("LockedSectionVoiceOver", room.transform, Vector3.zero);
		voice.SetActive(false);
		locked.m_VoiceOver = voice.transform;
		return room;
	}

	//------------------------------------------------------------------------
	// Elevator: dead until the fuse is in its box; then the light and the door come on, and the car
	// takes the player down

	static GameObject ElevatorRoom(Transform prefabs, Transform sequence, VoiceOver voiceOver)
	{
		GameObject room = Room(prefabs, "ElevatorRoom", 8.0f, 10.0f);
		Door(room, "S", 0.0f, -5.0f, 180.0f);
		Door(room, "W", -4.0f, -3.0f, 270.0f);
		Dummy(room, "Dummy_Page", 3.0f, 0.0f, -3.0f);

		GameObject elevator = Part(room, "Elevator", LAYER_SEE, new Vector3(0.0f, 1.7f, 2.0f), new Vector3(3.0f, 2.4f, 0.1f));
		TriggerSeeElevator see = elevator.AddComponent<TriggerSeeElevator>();
		see.m_GameObjectRooms = sequence;
		see.m_VoiceOver = voiceOver;

		GameObject door = Usable(room, "ElevatorDoor", LAYER_DOOR, new Vector3(0.0f, 1.7f, 1.9f), new Vector3(1.4f, 2.2f, 0.1f), "ElevatorDoor_Open", 2.0f);
		TriggerElevatorDoor doorTrigger = door.AddComponent<TriggerElevatorDoor>();
		doorTrigger.m_Sound = new AudioClip("elevator_door", 2.0f);
		doorTrigger.m_FuseCheck = true;

		// Inside the car
		Zone("ElevatorCar", room.transform, new Vector3(0.0f, 1.0f, 3.5f), new Vector3(2.0f, 2.0f, 2.0f)).AddComponent<TriggerExitElevator>().m_GameObjectRooms = sequence;

		GameObject box = Usable(room, "FuseBox", LAYER_USE, new Vector3(-3.5f, 1.7f, 0.0f), new Vector3(0.3f, 0.5f, 0.5f), "FuseBox_TwistIn", 1.0f);
		Make("Fuse_twist_in", box.transform, Vector3.zero);
		TriggerPlaceFuse place = box.AddComponent<TriggerPlaceFuse>();
		place.m_Sound = new AudioClip("fuse_in", 1.0f);
		place.m_ErrorSound = new AudioClip("error", 0.5f);
		place.m_GameObjectRooms = sequence;
		place.m_VoiceOver = voiceOver;

		// The fuse already in the box when the room comes after it was placed
		Make("FuseIdle", room.transform, new Vector3(-3.6f, 1.7f, 0.0f)).AddComponent<CheckFuseIdle>().m_GameObjectRooms = sequence;

		GameObject lamp = Make("ElevatorLight", room.transform, new Vector3(0.0f, 2.8f, 3.5f));
		lamp.AddComponent<Light>().intensity = 1.5f;
		lamp.AddComponent<ElevatorEnable>();
		return room;
	}

	//------------------------------------------------------------------------
	// Autopsy lab: seen, it drops the switch; the switch works the lab; the fuse is in its cabinet

	static GameObject AutopsyRoom(Transform prefabs, Transform sequence, VoiceOver voiceOver)
	{
		GameObject room = Room(prefabs, "autopsy_room", 8.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f);
		Door(room, "N", 0.0f, 4.0f, 0.0f);
		Dummy(room, "Dummy_Page", -3.0f, 0.0f, -3.0f);

		GameObject table = Part(room, "AutopsyTable", LAYER_SEE, new Vector3(-2.5f, 1.0f, 1.0f), new Vector3(1.0f, 2.0f, 2.0f));
		table.AddComponent<TriggerSeeLab>().m_GameObjectRooms = sequence;

		GameObject lever = Part(room, "LabSwitch", LAYER_USE, new Vector3(3.5f, 1.7f, -1.5f), new Vector3(0.2f, 0.4f, 0.3f));
		Anim(lever, "LabSwitch_On", 1.0f);
		// Humming from the start until the switch is thrown
		AudioSource hum = Sound(lever, "switch_hum", 4.0f);
		hum.loop = true;
		hum.Play();
		TriggerLabSwitch labSwitch = lever.AddComponent<TriggerLabSwitch>();
		labSwitch.m_Sound = new AudioClip("switch_on", 1.0f);
		labSwitch.m_ErrorSound = new AudioClip("error", 0.5f);
		labSwitch.m_GameObjectRooms = sequence;

		GameObject cabinet = Make("FuseCabinet", room.transform, new Vector3(3.5f, 1.7f, 1.5f));
		Anim(cabinet, "FuseCabinet_Open", 1.0f);
		GameObject fuse = Part(cabinet, "Fuse", LAYER_USE, Vector3.zero, new Vector3(0.2f, 0.2f, 0.3f));
		fuse.AddComponent<Renderer>();
		TriggerFuse take = fuse.AddComponent<TriggerFuse>();
		take.m_Sound = new AudioClip("fuse_take", 1.0f);
		take.m_GameObjectRooms = sequence;
		take.m_VoiceOver = voiceOver;
		return room;
	}

	//------------------------------------------------------------------------
	// Tunnel bridge: the gate gives way to the hammer

	static GameObject Bridge(Transform prefabs, Transform sequence)
	{
		GameObject room = Room(prefabs, "TunnelSpace_Bridge", 6.0f, 10.0f);
		Door(room, "S", 0.0f, -5.0f, 180.0f);
		Door(room, "N", 0.0f, 5.0f, 0.0f);

		GameObject gate = Usable(room, "BridgeGate", LAYER_USE, new Vector3(0.0f, 1.7f, 3.0f), new Vector3(3.0f, 2.4f, 0.2f), "BridgeGate_Open", 2.0f);
		TriggerBridgeGate trigger = gate.AddComponent<TriggerBridgeGate>();
		trigger.m_Sound = new AudioClip("gate_smash", 2.0f);
		trigger.m_ErrorSound = new AudioClip("error", 0.5f);
		trigger.m_GameObjectRooms = sequence;
		// The hammer left in the broken gate
		trigger.m_Hammer = Make("GateHammer", gate.transform, new Vector3(0.0f, 0.0f, -0.2f)).transform;
		return room;
	}

	//------------------------------------------------------------------------
	// Morgue: the drawers seen, and the door the ax breaks; behind it the way down to the basement's
	// stair foot, in its fog

	static GameObject Morgue(Transform prefabs, Transform sequence, GameObject player, Transform stairFoot)
	{
		GameObject room = Room(prefabs, "Morgue_3x3", 8.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f);
		Door(room, "N", 0.0f, 4.0f, 0.0f);
		Dummy(room, "Dummy_Page", 3.0f, 0.0f, -3.0f);

		GameObject drawers = Part(room, "MorgueDrawers", LAYER_SEE, new Vector3(-3.5f, 1.5f, 0.0f), new Vector3(0.5f, 3.0f, 5.0f));
		drawers.AddComponent<TriggerSeeMorgue>().m_GameObjectRooms = sequence;

		GameObject door = Usable(room, "AxDoor", LAYER_USE, new Vector3(3.5f, 1.7f, 0.0f), new Vector3(0.2f, 2.2f, 1.2f), "AxDoor_Break", 1.5f);
		TriggerAxDoor ax = door.AddComponent<TriggerAxDoor>();
		ax.m_Sound = new AudioClip("ax_chop", 1.5f);
		ax.m_ErrorSound = new AudioClip("error", 0.5f);

		TriggerChute down = Zone("AxDoorStairs", room.transform, new Vector3(3.8f, 1.0f, 0.0f), new Vector3(0.3f, 2.0f, 1.2f)).AddComponent<TriggerChute>();
		down.m_Player = player;
		down.m_LandingSpot = stairFoot;
		return room;
	}

	//------------------------------------------------------------------------
	// The basement, past the last pages: the cross; with it the planks close the stairs behind and
	// the rooms above go; the door to the chute opens once the cross is gone from here

	static void Basement(Transform basement, Transform sequence, VoiceOver voiceOver)
	{
		// Named as a pick-up, so taking it leaves nothing of it here
		GameObject cross = Make("PUI_Cross", basement, new Vector3(4.5f, 1.7f, -1.8f));
		cross.layer = LAYER_USE;
		Box(cross, Vector3.zero, new Vector3(0.2f, 0.5f, 0.3f), false);
		cross.AddComponent<Renderer>();
		TriggerCross take = cross.AddComponent<TriggerCross>();
		take.m_Sound = new AudioClip("cross_take", 1.0f);
		take.m_GameObjectRooms = sequence;

		GameObject planks = Zone("PlanksTrigger", basement, Vector3.zero, new Vector3(8.0f, 2.0f, 0.6f));
		Anim(planks, "Planks_Close", 1.0f);
		ActivateGameObject activate = planks.AddComponent<ActivateGameObject>();
		activate.m_Sound = new AudioClip("planks", 1.0f);
		GameObject wood = Make("WoodPlanks", basement, new Vector3(0.0f, 1.2f, -6.0f));
		activate.woodPlanks = Box(wood, Vector3.zero, new Vector3(3.0f, 2.4f, 0.2f), false);
		activate.m_VoiceOver = voiceOver;
		activate.m_GameObjectRooms = sequence;

		GameObject door = Make("ChuteDoor", basement, new Vector3(0.0f, 1.7f, 2.2f));
		door.layer = LAYER_DOOR;
		Box(door, Vector3.zero, new Vector3(1.4f, 2.2f, 0.1f), false).enabled = false;
		Anim(door, "ChuteDoor_Open", 1.5f);
		door.AddComponent<AudioSource>();
		door.AddComponent<TriggerElevatorDoor>().m_Sound = new AudioClip("chute_door", 1.5f);

		GameObject check = Zone("CollectedItemsCheck", basement, new Vector3(0.0f, 1.0f, 1.5f), new Vector3(4.0f, 2.0f, 0.6f));
		StaticItemText hint = check.AddComponent<StaticItemText>();
		hint.text = "The cross";
		hint.translate = false;
		hint.inMenu = false;
		hint.fontSize = 32;
		hint.align = StaticItemText.Alignment.BottomCenter;
		hint.ScreenpointToAlign = StaticItemText.AlignmentScreenpoint.BottomMiddle;
		hint.offset = new Vector2(0.0f, -220.0f);
		TestCollectedItems test = check.AddComponent<TestCollectedItems>();
		test.m_TestItems = new Transform[] { cross.transform };
		test.m_Door = door.transform;
	}

	//------------------------------------------------------------------------
	// The chapel: the hatman waits, the corpse on the altar takes the cross, the journal burns on
	// the podium

	static void Chapel(Transform chapel, Transform sequence, GameObject player, GameObject hatman, Transform camera, VoiceOver voiceOver)
	{
		// Its floor, for the hatman to stand on
		GameObject floor = Make("Chapel_collision", chapel, Vector3.zero);
		floor.layer = 18;
		Box(floor, new Vector3(0.0f, -0.05f, 0.0f), new Vector3(10.0f, 0.1f, 12.0f), false);

		HatmanChapel meet = Zone("HatmanChapelTrigger", chapel, new Vector3(0.0f, 1.0f, -0.5f), new Vector3(4.0f, 2.0f, 0.6f)).AddComponent<HatmanChapel>();
		meet.m_GameObjectHatMan = hatman.transform;
		meet.m_Player = player.transform;
		meet.m_StartPos = Make("HatmanStart", chapel, new Vector3(0.0f, 0.0f, 3.5f)).transform;
		meet.m_EndPos = Make("HatmanEnd", chapel, new Vector3(0.0f, 0.0f, 2.0f)).transform;

		// The altar with the corpse; the stab brings up the podium
		GameObject altar = Make("Altar", chapel, new Vector3(0.0f, 1.2f, 2.0f));
		altar.layer = LAYER_USE;
		Box(altar, new Vector3(0.0f, 0.5f, 0.0f), new Vector3(2.0f, 0.6f, 1.0f), false);
		altar.AddComponent<AudioSource>();
		TriggerStab stab = altar.AddComponent<TriggerStab>();
		stab.m_Sound = new AudioClip("stab", 2.0f);
		stab.m_ErrorSound = new AudioClip("error", 0.5f);
		stab.m_GameObjectRooms = sequence;
		stab.m_AlterHide = Make("AltarCloth", altar.transform, Vector3.zero).transform;
		GameObject corpse = Make("Corpse", altar.transform, new Vector3(0.0f, 0.6f, 0.0f));
		stab.m_Alter = Anim(corpse, "Stab_at_end", 2.0f);
		// The slab sinking at the end
		GameObject slab = Make("AltarSlab", altar.transform, Vector3.zero);
		Animation slabAnim = Anim(slab, "END_ANIMATION_SLAB", 3.0f);
		slab.SetActive(false);
		GameObject corpseFire = Make("CorpseFire", corpse.transform, Vector3.zero);
		corpseFire.SetActive(false);

		GameObject podium = Make("Podium", chapel, new Vector3(2.0f, 0.0f, 2.0f));
		Animation podiumAnim = Anim(podium, "END_ANIMATION_ENVIRONMENT", 3.0f);
		podium.SetActive(false);
		stab.m_Podium = podium.transform;
		GameObject journal = Make("JournalOnPodium", podium.transform, new Vector3(0.0f, 1.7f, 0.0f));
		journal.layer = LAYER_USE;
		Box(journal, Vector3.zero, new Vector3(0.5f, 0.2f, 0.4f), false);
		TriggerChapelFire fire = journal.AddComponent<TriggerChapelFire>();
		fire.m_Sound = Sound(journal, "fire", 6.0f);
		fire.m_ErrorSound = new AudioClip("error", 0.5f);
		fire.m_Journal = Make("JournalBook", journal.transform, Vector3.zero).transform;
		fire.m_CorpseHead = Make("CorpseHead", corpse.transform, new Vector3(0.8f, 0.0f, 0.0f)).transform;
		fire.m_CorpseBody = Make("CorpseBody", corpse.transform, Vector3.zero).transform;
		GameObject journalFire = Make("JournalFire", journal.transform, Vector3.zero);
		journalFire.SetActive(false);
		fire.m_FireJournal = journalFire.transform;
		fire.m_FireCorpse = corpseFire.transform;
		fire.m_HatMan = Anim(Make("ChapelHatman", chapel, new Vector3(0.0f, 0.0f, 3.5f)), "END_ANIMATION_HATMAN", 4.0f);
		fire.m_Podium = podiumAnim;
		fire.m_Alter = slabAnim;
		fire.m_AlterHide = stab.m_AlterHide;
		fire.m_ViewSpot = Make("ChapelViewSpot", chapel, new Vector3(1.0f, 1.5f, 2.0f)).transform;
		fire.m_ViewPositions = new Transform[] { fire.m_ViewSpot, Make("ChapelViewLow", chapel, new Vector3(1.0f, 0.8f, 2.0f)).transform };
		fire.m_TempCamera = Make("ChapelView", chapel, new Vector3(0.5f, 0.5f, 0.5f)).transform;
		fire.m_FPSCamera = camera;
		fire.m_VoiceOver = voiceOver;
	}

	//------------------------------------------------------------------------
	// The end, past the end hallway's fade: the game ends, and the journal left there opens on its
	// last page

	static void TheEnd(Transform end, Transform sequence, Transform camera)
	{
		GameObject over = Zone("EndOfGameTrigger", end, new Vector3(0.0f, 1.0f, 22.0f), new Vector3(4.0f, 2.0f, 1.0f));
		over.AddComponent<AudioSource>();
		EndOfGame endOfGame = over.AddComponent<EndOfGame>();
		endOfGame.m_Sound = new AudioClip("end", 3.0f);
		endOfGame.m_GameObjectRooms = sequence;

		GameObject last = Make("EndJournal", end, new Vector3(0.0f, 1.7f, 25.0f));
		last.layer = LAYER_DOOR;
		Box(last, Vector3.zero, new Vector3(0.5f, 0.2f, 0.4f), false);
		JournalEndGame open = last.AddComponent<JournalEndGame>();
		open.m_Sound = new AudioClip("journal_open", 1.0f);
		open.m_JournalHUD = camera.Find("JournalHUD");
	}
}
