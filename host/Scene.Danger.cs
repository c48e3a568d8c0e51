// What kills the player: the west wing off the start room (a bedroom with its shadow figures, then a
// room with a pit), the end hallway that comes once the last page is found, and the game-over
// room's fade. The wing's doors have types of their own, so the same rooms always come there, and
// only there; its far door leads on to any room.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
	// Door types of the west wing: start room to bedroom, bedroom to pit room, pit room onward
	const int DOOR_BEDROOM = 1;
	const int DOOR_PIT = 2;
	const int DOOR_WING_END = 3;

	static void BuildDanger(Transform prefabs, GameObject player, GameObject hatman, GameObject rooms, GameObject startRoom, GameObject gameOverCamera)
	{
		Transform camera = player.transform.Find("Main Camera");
		RoomMgr roomMgr = rooms.GetComponent<RoomMgr>();
		Door(startRoom, "W", -4.0f, 0.0f, 270.0f, DOOR_BEDROOM);
		roomMgr.door1Connect = new int[] { DOOR_BEDROOM };
		roomMgr.door2Connect = new int[] { DOOR_PIT };
		roomMgr.door3Connect = new int[] { DOOR_TYPE };

		List<RoomMgr.RoomRecord> records = new List<RoomMgr.RoomRecord>(roomMgr.m_Rooms);
		records.Add(Record(BuildBedroom(prefabs), prefabs, 6.0f, 6.0f));
		records.Add(Record(BuildPitRoom(prefabs, hatman, rooms.transform), prefabs, 6.0f, 8.0f));
		RoomMgr.RoomRecord end = Record(BuildEndHallway(prefabs, camera, gameOverCamera.transform), prefabs, 4.0f, 12.0f);
		// Only once the last page is found (SequenceMgr turns it on, RoomMgr keeps the final rooms)
		end.m_Enabled = false;
		end.m_FinalRoom = true;
		records.Add(end);
		roomMgr.m_Rooms = records.ToArray();

		// The game-over room: its camera comes on at the end of the hallway, then fades to the died page
		GAMEOVERfinalRoom final = gameOverCamera.AddComponent<GAMEOVERfinalRoom>();
		final.sequenceGameoverTime = 3.0f;
		final.texture2dBlack = Tex();
	}

	// The bedroom: staying in it brings a shadow figure; another stands in a corner
	static GameObject BuildBedroom(Transform prefabs)
	{
		GameObject room = Room(prefabs, "Bedroom_3x3", 6.0f, 6.0f);
		Door(room, "S", 0.0f, -3.0f, 180.0f, DOOR_BEDROOM);
		Door(room, "N", 0.0f, 3.0f, 0.0f, DOOR_PIT);
		Dummy(room, "Dummy_Bed", -1.8f, 0.0f, 0.0f);

		GameObject figure = ShadowFigure(room, "ShadowPerson", Vector3.zero);
		ShadowPeople person = figure.AddComponent<ShadowPeople>();
		person.m_Renderers = new Renderer[] { figure.GetComponent<Renderer>() };
		person.m_Particles = new Renderer[0];
		person.m_WalkSnd = Sound(figure, "shadow_walk", 2.0f);
		person.m_WalkSnd.loop = true;
		person.m_DieSnd = Sound(figure, "shadow_die", 1.5f);
		person.m_PlayerDeathSnd = Sound(figure, "player_death", 2.0f);
		Animation anim = figure.AddComponent<Animation>();
		AnimClip(anim, "Shadow-Walk", 1.0f);
		AnimClip(anim, "Shadow-Kill", 1.0f);
		AnimClip(anim, "Shadow-Death", 1.5f);

		// Its trigger: the whole room, kept out of ray casts
		GameObject trigger = Make("SPBedroomTrigger", room.transform, Vector3.zero);
		trigger.layer = 2;
		Box(trigger, new Vector3(0.0f, 1.0f, 0.0f), new Vector3(5.6f, 2.0f, 5.6f), true);
		trigger.AddComponent<LaunchSPBedroom>().m_ShadowPerson = person;

		GameObject corner = ShadowFigure(room, "ShadowPersonFurniture", new Vector3(-2.2f, 1.0f, 2.2f));
		ShadowPersonFurniture still = corner.AddComponent<ShadowPersonFurniture>();
		still.m_Renderers = new Renderer[] { corner.GetComponent<Renderer>() };
		still.m_WalkSnd = Sound(corner, "shadow_breath", 2.0f);
		return room;
	}

	// A dark figure: a body the flashlight's ray can meet, on a layer of its own
	static GameObject ShadowFigure(GameObject room, string name, Vector3 position)
	{
		GameObject figure = Make(name, room.transform, position);
		figure.layer = 12;
		Box(figure, Vector3.zero, new Vector3(0.6f, 2.0f, 0.6f), false);
		figure.AddComponent<Renderer>();
		return figure;
	}

	// A room with a pit along one side where there is no floor; its far door leads on, and its
	// doorway there lets the tunnel entrance into the room chain
	static GameObject BuildPitRoom(Transform prefabs, GameObject hatman, Transform sequence)
	{
		GameObject room = Room(prefabs, "PitRoom_3x4", 6.0f, 8.0f);
		Door(room, "S", 0.0f, -4.0f, 180.0f, DOOR_PIT);
		Door(room, "N", 0.0f, 4.0f, 0.0f, DOOR_WING_END);
		BoxCollider floor = room.transform.Find("PitRoom_3x4_collision").GetComponent<BoxCollider>();
		floor.center = new Vector3(-1.0f, -0.05f, 0.0f);
		floor.size = new Vector3(4.0f, 0.1f, 8.0f);
		// The hatman's nodes stay on the floor
		room.transform.Find("AI_Nodes").GetChild(1).localPosition = new Vector3(-1.8f, 0.0f, 2.4f);

		GameObject pit = Make("PitOfDeath", room.transform, new Vector3(2.0f, -1.0f, 0.0f));
		pit.layer = 2;
		Box(pit, Vector3.zero, new Vector3(2.0f, 3.0f, 8.0f), true);
		pit.AddComponent<AudioSource>();
		PitOfDeath death = pit.AddComponent<PitOfDeath>();
		death.m_Sound = new AudioClip("fall_scream", 2.0f);
		death.m_GameObjectHatman = hatman;

		ChangeRoomStatus change = Zone("ChangeRoomStatus", room.transform, new Vector3(-1.0f, 1.0f, 3.5f), new Vector3(4.0f, 2.0f, 0.6f)).AddComponent<ChangeRoomStatus>();
		change.m_GameObjectRooms = sequence;
		change.m_RoomName = "TunnelSpace_EnterRoom";
		change.m_Enable = true;
		return room;
	}

	// The end hallway: past its trigger, toward the blocker at the end, the hatman takes the player
	static GameObject BuildEndHallway(Transform prefabs, Transform camera, Transform gameOverCamera)
	{
		GameObject room = Room(prefabs, "End_Hallway", 4.0f, 12.0f);
		Door(room, "S", 0.0f, -6.0f, 180.0f, DOOR_TYPE);
		GameObject blocker = Make("End_Blocker_B", room.transform, new Vector3(0.0f, 1.0f, 5.5f));
		Box(blocker, Vector3.zero, new Vector3(4.0f, 2.2f, 0.2f), false);
		GameObject hatmanEnd = Make("HatmanEnd", room.transform, new Vector3(0.0f, 0.0f, 4.5f));
		AnimClip(hatmanEnd.AddComponent<Animation>(), "HM end", 4.0f);
		GameObject lights = Make("HallwayLights", room.transform, Vector3.zero);
		AnimClip(lights.AddComponent<Animation>(), "Hallway flicker", 4.0f);
		GameObject heartbeat = Make("HatmanHeartbeat", room.transform, new Vector3(0.0f, 1.0f, 4.5f));
		Sound(heartbeat, "heartbeat", 30.0f).loop = true;

		GameObject killer = Make("EndKillerTrigger", room.transform, new Vector3(0.0f, 1.0f, -2.0f));
		Sound(killer, "end_hallway", 30.0f).loop = true;
		endKillerTrigger trigger = killer.AddComponent<endKillerTrigger>();
		trigger.playerCamera = camera;
		trigger.hatmanAnimationObject = hatmanEnd.transform;
		trigger.hallwayAnimationObject = lights.transform;
		trigger.theHatmanHeartbeat = heartbeat;
		trigger.objectGameOver = gameOverCamera;
		trigger.texture2dBlack = Tex();
		return room;
	}
}
