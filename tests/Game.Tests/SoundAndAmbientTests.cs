using System.Collections.Generic;
using UnityEngine;
using Xunit;

// What the ambient tests share: walking into a trigger box, standing somewhere, sounds played.
static class Ambient
{
	// Puts the player 1.6 m short of the box, facing it (north), and walks in.
	public static Transform WalkInto(string zone)
	{
		Transform player = Place(GameObject.Find(zone).transform.position - new Vector3(0.0f, 0.0f, 1.6f), 0.0f);
		GameRun.Frames(12, KeyCode.W);
		return player;
	}

	public static Transform Place(Vector3 position, float yaw)
	{
		Transform player = GameObject.Find("_FPSPlayer").transform;
		player.position = position;
		player.rotation = Quaternion.Euler(0.0f, yaw, 0.0f);
		GameRun.Frames(1);
		return player;
	}

	// How often a sound was played at a point so far.
	public static int Played(string clip)
	{
		int count = 0;
		foreach (AudioClip played in AudioSource.s_PlayedAtPoint)
		{
			if (played.name == clip)
			{
				count++;
			}
		}
		return count;
	}
}

// Voice-overs: the parent's clip by the player's sex, its subtitle while subtitles are on.
public class VoiceOverTests
{
	// Options, Settings: parent voices and subtitles as asked; then Play, Father, the letter put away.
	static AudioSource Father(bool voices, bool subtitles)
	{
		GameRun.ToMainMenu();
		GameRun.Choose("Options", "Settings");
		if (voices)
		{
			GameRun.Click("Parent voices");
		}
		if (subtitles)
		{
			GameRun.Click("Subtitles");
		}
		GameRun.Choose("Back", "Back", "Play", "Father");
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(40);
		return GameObject.Find("VoiceOver").GetComponent<AudioSource>();
	}

	[Fact]
	public void FatherWalkingOutOfTheStartRoomHearsHisLineWithItsSubtitle()
	{
		AudioSource voice = Father(true, true);
		Assert.False(voice.isPlaying);
		// North through the doorway: 6 m
		GameRun.Frames(75, KeyCode.W);
		Assert.True(voice.isPlaying);
		Assert.Equal("TELEGRAM_TEXT_dad", voice.clip.name);
		Assert.NotNull(GameRun.Drawn("Telegram (father)"));
		// Another line meanwhile does not cut in
		GameObject.Find("VoiceOver").GetComponent<VoiceOver>().Play("DEAD_ELEV");
		Assert.True(voice.isPlaying);
		Assert.Equal("TELEGRAM_TEXT_dad", voice.clip.name);
		// Both doorways are switched off
		Assert.Null(GameObject.Find("VoiceOverTrigger"));
		GameRun.Frames(120);
		Assert.NotNull(GameRun.Drawn("Telegram (father)"));
		// The clip (6 s) has ended; a second later the subtitle goes
		GameRun.Frames(90);
		Assert.False(voice.isPlaying);
		Assert.Null(GameRun.Drawn("Telegram (father)"));

		voice = Father(true, false);
		GameRun.Frames(75, KeyCode.W);
		Assert.True(voice.isPlaying);
		Assert.Null(GameRun.Drawn("Telegram"));
	}

	[Fact]
	public void ASubtitleWithoutTheParentsClipGoesASecondLater()
	{
		Father(false, true);
		GameObject.Find("VoiceOver").GetComponent<VoiceOver>().m_Clips[0].m_Dad = null;
		GameRun.Frames(75, KeyCode.W);
		Assert.NotNull(GameRun.Drawn("Telegram (father)"));
		GameRun.Frames(30);
		Assert.Null(GameRun.Drawn("Telegram (father)"));
	}
}

// Music: track 0 from the start room's change, track 1 at the third page; pause fades it.
public class MusicTests
{
	// Stands 1.2 m before a thing on the floor, looks down at it (2 degrees a unit of Mouse Y),
	// clicks, looks up again.
	static void TakeFromTheFloor(Transform thing)
	{
		Vector3 to = thing.position - GameObject.Find("_FPSPlayer").transform.position;
		to.y = 0.0f;
		Ambient.Place(thing.position - to.normalized * 1.2f + Vector3.up, Quaternion.LookRotation(to).eulerAngles.y);
		float pitch = Mathf.Atan2(Camera.main.transform.position.y - thing.position.y, 1.2f) * Mathf.Rad2Deg;
		GameRun.FrameWithAxis("Mouse Y", -pitch / 2.0f);
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(1);
		GameRun.FrameWithAxis("Mouse Y", pitch / 2.0f);
	}

	// Takes the ax (it comes first), then pages, going on into the newest room not yet entered
	// while there is neither (rooms made after the ax is taken may hold a page). False when no
	// room is left to enter.
	static bool TakeThreePages(JournalGuiItem journal)
	{
		List<int> entered = new List<int>();
		for (int i = 0; i < 80 && journal.GetCollectedPages() < 3; i++)
		{
			GameObject thing = GameObject.Find("PUI_Ax") != null ? GameObject.Find("PUI_Ax") : GameObject.Find("PAGE");
			int room = 99;
			while (thing == null && room > 0 && (entered.Contains(room) || GameObject.Find("ROOM_" + room) == null))
			{
				room--;
			}
			if (thing != null)
			{
				TakeFromTheFloor(thing.transform);
				GameRun.Frames(20);
			}
			else if (room > 0)
			{
				entered.Add(room);
				Ambient.Place(GameObject.Find("ROOM_" + room).GetComponentInChildren<BoxCollider>().bounds.center + Vector3.up, 0.0f);
			}
		}
		return journal.GetCollectedPages() == 3;
	}

	[Fact]
	public void ThirdPageRaisesTrackOneAndPauseFadesItOutAndBackIn()
	{
		inGameMusicMixer mixer = null;
		bool taken = false;
		// The host's rooms can close the chain (one-door rooms at every end): then a new game
		for (int game = 0; game < 5 && !taken; game++)
		{
			GameRun.InPlay();
			mixer = GameObject.Find("_inGameMusic").GetComponent<inGameMusicMixer>();
			// The start room turns scary: track 0 after 4 s, at full volume 4 s later
			Ambient.Place(GameObject.Find("StartRoomTrigger").transform.position, 0.0f);
			GameRun.Frames(250);
			Assert.Equal(mixer.maxVolume, mixer.musicAudioSource[0].volume);
			taken = TakeThreePages(GameObject.Find("JournalHUD").GetComponent<JournalGuiItem>());
		}
		AudioSource[] tracks = mixer.musicAudioSource;
		Assert.True(taken);
		GameRun.Frames(20);
		Assert.True(tracks[0].volume < mixer.maxVolume && tracks[0].volume > 0.0f);
		Assert.Equal(0.0f, tracks[1].volume);
		GameRun.Frames(120);
		Assert.False(tracks[0].isPlaying);
		Assert.Equal(mixer.maxVolume, tracks[1].volume);

		GameRun.Frames(1, KeyCode.Escape);
		GameRun.Frames(30);
		Assert.True(tracks[1].volume < mixer.maxVolume);
		GameRun.Frames(40);
		Assert.False(tracks[1].isPlaying);
		GameRun.Click("Resume");
		GameRun.Frames(30);
		Assert.True(tracks[1].isPlaying && tracks[1].volume > 0.0f);
		GameRun.Frames(40);
		Assert.Equal(mixer.maxVolume, tracks[1].volume);

		// The track on asked for again (as after loading an earlier save): it starts over
		mixer.setMusic(1);
		GameRun.Frames(130);
		Assert.True(tracks[1].isPlaying);
		Assert.Equal(mixer.maxVolume, tracks[1].volume);
	}
}

// Trigger boxes the player walks into.
public class WalkInTriggerTests
{
	[Fact]
	public void TriggerSoundPlaysOnceOnEntry()
	{
		GameRun.InPlay();
		Ambient.WalkInto("Basement_Creak");
		Assert.Equal(1, Ambient.Played("floor_creak"));
		GameRun.Frames(12, KeyCode.S);
		GameRun.Frames(12, KeyCode.W);
		Assert.Equal(1, Ambient.Played("floor_creak"));
	}

	[Fact]
	public void TriggerAnimSoundPlaysItsAnimationAndSoundOnceOnEntry()
	{
		GameRun.InPlay();
		Animation pipe = GameObject.Find("Basement_Pipe").GetComponent<Animation>();
		Ambient.WalkInto("Basement_Pipe");
		Assert.True(pipe.IsPlaying("Pipe_Burst"));
		GameRun.Frames(12, KeyCode.S);
		GameRun.Frames(60);
		GameRun.Frames(12, KeyCode.W);
		Assert.False(pipe.isPlaying);
		Assert.Equal(1, Ambient.Played("pipe_burst"));
	}

	[Fact]
	public void UpdateFogSetsTheFogOnEntry()
	{
		GameRun.InPlay();
		Ambient.WalkInto("Basement_Fog");
		Assert.Equal(4.0f, RenderSettings.fogStartDistance);
		Assert.Equal(20.0f, RenderSettings.fogEndDistance);
	}

	[Fact]
	public void ListenToRadioCountsOneContinuousStay()
	{
		GameRun.InPlay();
		SteamStatsAndAchievements stats = GameObject.Find("_FPSPlayer").GetComponent<SteamStatsAndAchievements>();
		Ambient.WalkInto("RadioArea");
		GameRun.Frames(60);
		Assert.InRange(stats.m_ListenedToRadio, 2.0f, 2.5f);
		GameRun.Frames(12, KeyCode.S);
		GameRun.Frames(12, KeyCode.W);
		Assert.True(stats.m_ListenedToRadio < 0.5f);
	}

	// The radio's box lies between the player and the flashlight on the table: the ray passes it.
	[Fact]
	public void PlayerControllerKeepsATriggerBoxOutOfRayCasts()
	{
		GameRun.InPlay();
		Ambient.Place(new Vector3(2.5f, 1.0f, -3.2f), 0.0f);
		GameRun.FrameWithAxis("Mouse Y", -10.0f);
		Assert.Equal(2, GameObject.Find("RadioArea").layer);
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(1);
		Assert.Null(GameObject.Find("PUI_Flashlight"));
	}
}

// Things that play their animation once when looked at within range.
public class LookedAtTriggerTests
{
	[Fact]
	public void TriggerLookAtPlaysOnceWhenTurnedTo()
	{
		GameRun.InPlay();
		Animation portrait = GameObject.Find("Basement_Portrait").GetComponent<Animation>();
		Ambient.Place(portrait.transform.position - new Vector3(0.0f, 0.7f, 1.4f), 180.0f);
		GameRun.Frames(5);
		Assert.False(portrait.isPlaying);
		GameRun.FrameWithAxis("Mouse X", 90.0f);
		GameRun.Frames(1);
		Assert.True(portrait.IsPlaying("Portrait_Fall"));
		GameRun.Frames(60);
		GameRun.FrameWithAxis("Mouse X", 90.0f);
		GameRun.FrameWithAxis("Mouse X", 90.0f);
		GameRun.Frames(1);
		Assert.False(portrait.isPlaying);
		Assert.Equal(1, Ambient.Played("portrait_fall"));
	}

	[Fact]
	public void TriggerByDistancePlaysOnceWhenLookedAtWithinReach()
	{
		GameRun.InPlay();
		Animation doll = GameObject.Find("Basement_Doll").GetComponent<Animation>();
		Ambient.Place(doll.transform.position - new Vector3(0.0f, 0.7f, 3.0f), 0.0f);
		GameRun.Frames(5);
		Assert.False(doll.isPlaying);
		GameRun.Frames(14, KeyCode.W);
		Assert.True(doll.IsPlaying("Doll_Turn"));
		GameRun.Frames(60);
		Assert.False(doll.isPlaying);
		Assert.Equal(1, Ambient.Played("doll_turn"));
	}
}

// A door swings while the player stands by it; one that waits for use opens on Enter.
public class DoorTriggerTests
{
	[Fact]
	public void TriggerLookAtDoorSwingsWhileStoodInAndWaitsForUseWhenAsked()
	{
		GameRun.InPlay();
		Transform door = GameObject.Find("Basement_Door").transform;
		Ambient.Place(door.position + new Vector3(0.8f, 1.0f, 0.0f), 0.0f);
		GameRun.Frames(60);
		Assert.True(door.eulerAngles.y > 10.0f);
		// and settles open
		GameRun.Frames(90);
		Assert.Equal(90.0f, door.eulerAngles.y, 1);

		Transform storage = GameObject.Find("Basement_StorageDoor").transform;
		Ambient.Place(storage.position + new Vector3(-0.8f, 1.0f, 0.0f), 0.0f);
		GameRun.Frames(30);
		Assert.Equal(0.0f, storage.eulerAngles.y);
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(90);
		Assert.True(storage.eulerAngles.y > 80.0f);
	}
}

// A light that blinks: a new intensity in its range every little while.
public class LightBlinkTests
{
	[Fact]
	public void QTLightBlinkChangesTheIntensityWithinItsRange()
	{
		GameRun.InPlay();
		Light bulb = GameObject.Find("Basement_Bulb").GetComponent<Light>();
		float first = bulb.intensity;
		bool changed = false;
		for (int i = 0; i < 30; i++)
		{
			GameRun.Frames(1);
			Assert.InRange(bulb.intensity, 0.2f, 1.5f);
			changed |= bulb.intensity != first;
		}
		Assert.True(changed);
	}
}

// Triggers that move the player: the end hallway's fade and the basement chute.
public class PlayerMovedTriggerTests
{
	// The alpha of the full-screen fade drawn last this frame (after the start's fade in), or -1.
	static float FadeAlpha()
	{
		float alpha = -1.0f;
		foreach (GUIRecord record in EngineHost.Drawn)
		{
			if (record.kind == "Texture" && record.depth == 2 && record.rect.width == Screen.width)
			{
				alpha = record.color.a;
			}
		}
		return alpha;
	}

	[Fact]
	public void FadeScreenFadesOutMovesThePlayerToTheEndLandingSpotAndFadesBack()
	{
		GameRun.InPlay();
		Transform player = Ambient.WalkInto("End_Fade");
		float dark = FadeAlpha();
		Assert.InRange(dark, 0.1f, 0.9f);
		// Darker by two a second, also with a layout event each frame
		for (int i = 0; i < 3; i++)
		{
			GameRun.Frames(1);
			GameRun.LayoutEvent("End_Fade");
		}
		Assert.InRange(FadeAlpha() - dark, 0.19f, 0.21f);
		GameRun.Frames(10);
		Assert.Equal(GameObject.Find("End_Landing_Spot").transform.position, player.position);
		dark = FadeAlpha();
		GameRun.Frames(3);
		Assert.True(FadeAlpha() < dark);
		GameRun.Frames(15);
		Assert.Equal(-1.0f, FadeAlpha());
	}

	[Fact]
	public void TriggerChuteLandsThePlayerInTheLitChapel()
	{
		GoBetween goBetween = GameRun.InPlay();
		GameRun.Frames(1, KeyCode.Alpha2);
		GameRun.Frames(1);
		Assert.Equal(2, goBetween.GetCurrentWeapon());
		Transform chute = GameObject.Find("Basement_Chute").transform;
		Transform player = Ambient.Place(chute.position - new Vector3(0.0f, 0.0f, 1.05f), 0.0f);
		GameRun.Frames(1, KeyCode.W);
		Assert.Equal(GameObject.Find("Chute_Landing_Spot").transform.position, player.position);
		Assert.Equal(48.0f, RenderSettings.fogStartDistance);
		Assert.Equal(64.0f, RenderSettings.fogEndDistance);
		Assert.NotNull(GameObject.Find("Chapel_Light"));
		Assert.Equal(1, goBetween.GetCurrentWeapon());
		Assert.True(chute.GetComponent<AudioSource>().isPlaying);
	}
}

// The chapel's brick blockers: bricks rise behind the player; the gate lifts once the matches are used.
public class BrickBlockerTests
{
	[Fact]
	public void BrickBlockerSTARTClosesAtOnceAndRaisesTheBricks()
	{
		GameRun.InPlay();
		Transform bricks = GameObject.Find("Chapel_Bricks").transform;
		Transform wall = GameObject.Find("Chapel_Bricks_collision").transform;
		Ambient.WalkInto("Chapel_BrickBlockerSTART");
		Assert.Equal(0.0f, wall.position.y);
		Assert.InRange(bricks.position.y, -2.49f, -0.1f);
		GameRun.Frames(45);
		Assert.Equal(0.0f, bricks.position.y);
		Assert.Equal(0.0f, wall.position.y);
		Assert.Equal(1, Ambient.Played("bricks_rise"));
	}

	// The chapel fire is what tells the sequence the matches were used; here the sequence is told.
	[Fact]
	public void BrickBlockerENDLiftsTheGateOnlyOnceTheMatchesAreUsed()
	{
		GameRun.InPlay();
		Transform gate = GameObject.Find("Chapel_Gate_Blocker").transform;
		Ambient.WalkInto("Chapel_BrickBlockerEND");
		GameRun.Frames(30);
		Assert.Equal(0.0f, gate.position.y);
		GameRun.Frames(12, KeyCode.S);
		GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>().UsedMatches();
		GameRun.Frames(12, KeyCode.W);
		GameRun.Frames(30);
		Assert.InRange(gate.position.y, 0.5f, 4.5f);
		GameRun.Frames(100);
		Assert.Equal(5.0f, gate.position.y);
		Assert.Equal(1, Ambient.Played("gate_open"));
	}
}
