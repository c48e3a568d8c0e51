// The ambient part of the scene: voice-over triggers and the radio in the start room, and, far
// from the room chain, the basement (sounds, looked-at things, doors, blinking bulb, fog, the
// chute), the chapel the chute lands in (brick blockers) and the end hallway (fade to the end
// landing spot). Walk-in trigger boxes carry playerController, which keeps them out of ray casts.
using UnityEngine;

public static partial class Scene
{
	static void BuildAmbient(GameObject player, GameObject startRoom, GameObject voiceOver, GameObject rooms)
	{
		// Start room: either doorway reads the line once and switches off the other
		foreach (Vector3[] door in new Vector3[][] { new Vector3[] { new Vector3(0.0f, 1.0f, 3.6f), new Vector3(2.0f, 2.0f, 0.6f) }, new Vector3[] { new Vector3(3.75f, 1.0f, 0.0f), new Vector3(0.5f, 2.0f, 2.0f) } })
		{
			TriggerVoiceOver trigger = Zone("VoiceOverTrigger", startRoom.transform, door[0], door[1]).AddComponent<TriggerVoiceOver>();
			trigger.m_TextName = "TELEGRAM_TEXT";
			trigger.m_DisableOthers = true;
			trigger.m_VoiceOver = voiceOver.GetComponent<VoiceOver>();
		}
		// The radio on the table; standing by it counts as listening
		Make("Radio", startRoom.transform, new Vector3(2.1f, 0.9f, -1.0f));
		Zone("RadioArea", startRoom.transform, new Vector3(2.5f, 1.0f, -1.0f), new Vector3(2.0f, 2.0f, 2.0f)).AddComponent<ListenToRadio>();

		Transform chapel = BuildChapel();
		BuildBasement(player, rooms, chapel);

		// The end hallway: the screen fades and the player comes out at the end landing spot
		GameObject end = Make("EndHallway", null, new Vector3(-200.0f, 0.0f, 120.0f));
		Zone("End_Fade", end.transform, new Vector3(0.0f, 1.0f, 0.0f), new Vector3(3.0f, 2.0f, 1.0f)).AddComponent<FadeScreen>().fadeTexture = Tex();
		Make("End_Landing_Spot", end.transform, new Vector3(0.0f, 1.0f, 20.0f));
	}

	// A walk-in trigger box, kept out of ray casts
	static GameObject Zone(string name, Transform parent, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, parent, position);
		Box(go, Vector3.zero, size, true);
		go.AddComponent<playerController>();
		return go;
	}

	// Something that plays its one animation (and a sound) when looked at, on layer 17 or 18
	static GameObject Prop(string name, Transform parent, Vector3 position, Vector3 size, int layer, string clip)
	{
		GameObject go = Make(name, parent, position);
		go.layer = layer;
		Box(go, Vector3.zero, size, false);
		AnimClip(go.AddComponent<Animation>(), clip, 1.5f);
		return go;
	}

	static void BuildBasement(GameObject player, GameObject rooms, Transform chapel)
	{
		Transform basement = Make("Basement", null, new Vector3(-200.0f, 0.0f, 0.0f)).transform;

		GameObject creak = Zone("Basement_Creak", basement, new Vector3(-3.0f, 1.0f, -3.0f), new Vector3(1.5f, 2.0f, 1.5f));
		creak.AddComponent<AudioSource>();
		creak.AddComponent<TriggerSound>().m_Sound = new AudioClip("floor_creak", 1.0f);

		GameObject pipe = Zone("Basement_Pipe", basement, new Vector3(3.0f, 1.0f, -3.0f), new Vector3(1.5f, 2.0f, 1.5f));
		AnimClip(pipe.AddComponent<Animation>(), "Pipe_Burst", 2.0f);
		pipe.AddComponent<TriggerAnimSound>().m_Sound = new AudioClip("pipe_burst", 2.0f);

		// On the far wall at eye height: a portrait and, on a shelf, a doll
		TriggerLookAt portrait = Prop("Basement_Portrait", basement, new Vector3(0.0f, 1.7f, 5.9f), new Vector3(0.8f, 0.6f, 0.1f), 18, "Portrait_Fall").AddComponent<TriggerLookAt>();
		portrait.m_Sound = new AudioClip("portrait_fall", 1.0f);
		TriggerByDistance doll = Prop("Basement_Doll", basement, new Vector3(-3.0f, 1.7f, 5.9f), new Vector3(0.4f, 0.5f, 0.05f), 17, "Doll_Turn").AddComponent<TriggerByDistance>();
		doll.m_Sound = new AudioClip("doll_turn", 1.0f);

		// Two doors, hinged at their pivot, with the box to stand in around it
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Make(i == 0 ? "Basement_Door" : "Basement_StorageDoor", basement, new Vector3(i == 0 ? -5.9f : 5.9f, 0.0f, 2.0f));
			go.tag = "Door";
			Box(go, new Vector3(0.0f, 1.0f, 0.0f), new Vector3(2.0f, 2.0f, 2.0f), true);
			TriggerLookAtDoor door = go.AddComponent<TriggerLookAtDoor>();
			door.openSound = new AudioClip("door_open", 1.0f);
			door.closeSound = new AudioClip("door_close", 1.0f);
			door.waitForUse = (i == 1);
		}

		GameObject bulb = Make("Basement_Bulb", basement, new Vector3(0.0f, 3.0f, 0.0f));
		bulb.AddComponent<Light>();
		QT_LightBlink blink = bulb.AddComponent<QT_LightBlink>();
		blink.MinTime = 0.05f;
		blink.MaxTime = 0.3f;
		blink.MinIntensity = 0.2f;
		blink.MaxIntensity = 1.5f;

		// The stairs down: the fog closes in
		UpdateFog fog = Zone("Basement_Fog", basement, new Vector3(0.0f, 1.0f, -5.5f), new Vector3(3.0f, 2.0f, 1.0f)).AddComponent<UpdateFog>();
		fog.m_FogStartDistance = 4;
		fog.m_FogEndDistance = 20;

		// The chute drops the player into the chapel
		GameObject chute = Zone("Basement_Chute", basement, new Vector3(0.0f, 1.0f, 3.0f), new Vector3(1.2f, 2.0f, 1.2f));
		chute.AddComponent<AudioSource>();
		TriggerChute slide = chute.AddComponent<TriggerChute>();
		slide.m_Sound = new AudioClip("chute_slide", 2.0f);
		slide.m_GameObjectRooms = rooms;
		slide.sunlight = chapel.Find("Chapel_Light");
		slide.m_Player = player;
		slide.m_LandingSpot = chapel.Find("Chute_Landing_Spot");
	}

	// The chapel: bricks rise behind the player who lands; the gate lifts once the matches are used
	static Transform BuildChapel()
	{
		Transform chapel = Make("Chapel", null, new Vector3(-200.0f, 0.0f, 60.0f)).transform;
		Make("Chute_Landing_Spot", chapel, new Vector3(0.0f, 1.0f, -4.0f));
		Make("Chapel_Light", chapel, new Vector3(0.0f, 6.0f, 0.0f)).AddComponent<Light>().gameObject.SetActive(false);

		TriggerBrickBlockerSTART bricks = Zone("Chapel_BrickBlockerSTART", chapel, new Vector3(0.0f, 1.0f, -2.0f), new Vector3(4.0f, 2.0f, 1.0f)).AddComponent<TriggerBrickBlockerSTART>();
		bricks.m_Graphic = Make("Chapel_Bricks", chapel, new Vector3(0.0f, -2.5f, -5.0f)).transform;
		GameObject wall = Make("Chapel_Bricks_collision", chapel, new Vector3(0.0f, -2.5f, -5.0f));
		Box(wall, new Vector3(0.0f, 1.25f, 0.0f), new Vector3(4.0f, 2.5f, 0.4f), false);
		bricks.m_Collision = wall.transform;
		bricks.m_CloseImmediately = true;
		bricks.m_Distance = 2.5f;
		bricks.m_Time = 1.5f;
		bricks.m_Sound = new AudioClip("bricks_rise", 1.5f);

		TriggerBrickBlockerEND gate = Zone("Chapel_BrickBlockerEND", chapel, new Vector3(0.0f, 1.0f, 4.0f), new Vector3(4.0f, 2.0f, 1.0f)).AddComponent<TriggerBrickBlockerEND>();
		GameObject blocker = Make("Chapel_Gate_Blocker", chapel, new Vector3(0.0f, 0.0f, 6.0f));
		Box(blocker, new Vector3(0.0f, 1.5f, 0.0f), new Vector3(4.0f, 3.0f, 0.4f), false);
		gate.m_Blocker = blocker.transform;
		gate.m_Gate = Make("Chapel_Gate", chapel, new Vector3(0.0f, 0.0f, 6.0f)).transform;
		gate.m_GateSound = new AudioClip("gate_open", 3.7f);
		return chapel;
	}
}
