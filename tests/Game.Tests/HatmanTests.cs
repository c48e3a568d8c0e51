using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The hatman: he sees the player, runs at him and kills him; sight lost, he follows the trail,
// walks back along his own nodes and off, and RoomMgr puts him back when he has no ground.
public class HatmanTests
{
	static HatmanAI Hatman()
	{
		return GameObject.Find("GameObjectHatman").GetComponent<HatmanAI>();
	}

	static void Pages(int count)
	{
		SequenceMgr sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		for (int i = 0; i < count; i++)
		{
			sequence.pickupPage();
		}
	}

	// Steps frames, keys held, until the hatman reaches that sight status, at most max frames
	static bool UntilStatus(HatmanAI hatman, int status, int max, params KeyCode[] held)
	{
		for (int i = 0; i < max && hatman.GetSeePlayerStatus() != status; i++)
		{
			GameRun.Frames(1, held);
		}
		return hatman.GetSeePlayerStatus() == status;
	}

	// Takes him off the floor, then steps frames until RoomMgr has put him back, at most 90
	static void OffTheFloorAndBack(Transform him)
	{
		him.position = new Vector3(500.0f, 0.0f, 500.0f);
		for (int i = 0; i < 90 && him.position.x > 400.0f; i++)
		{
			GameRun.Frames(1);
		}
	}

	[Fact]
	public void SeenChasedAndKilledThenTheDiedPage()
	{
		Transform player = GameRun.InPlay().transform;
		HatmanAI hatman = Hatman();
		HatmanMgr manager = GameObject.Find("GameObjectRooms").GetComponent<HatmanMgr>();
		Pages(4);

		// Into the next room and back: he is sent into the room the player is in, and both are in
		// the same room while they stay there
		GameRun.Frames(90, KeyCode.W);
		for (int i = 0; i < 60 && hatman.transform.position.z < -50.0f; i++)
		{
			GameRun.Frames(1, KeyCode.S);
		}
		for (int i = 0; i < 5; i++)
		{
			GameRun.Frames(1);
			Assert.True(manager.GetInSameRoom());
		}
		Assert.Equal(1, player.GetComponent<SteamStatsAndAchievements>().m_HatManInSameRoom);

		// The player walks out into the next room: no longer
		string room = GameRun.Rooms().GetCurrentRoomName();
		for (int i = 0; i < 30 && GameRun.Rooms().GetCurrentRoomName() == room; i++)
		{
			GameRun.Frames(1, KeyCode.W);
		}
		GameRun.Frames(1);
		Assert.False(manager.GetInSameRoom());

		// Seen, he runs at the player
		Assert.True(UntilStatus(hatman, 2, 30));
		for (int i = 0; i < 150 && !HatmanAI.playerIsDead; i++)
		{
			GameRun.Frames(1);
		}
		Assert.True(HatmanAI.playerIsDead);
		Assert.True(Vector3.Distance(hatman.transform.position, player.position) < hatman.hatmanKillPlayerDistance);

		// The camera turns to his face, the screen fades, the died page comes up
		GameRun.Frames(170);
		Transform camera = player.Find("Main Camera");
		Assert.True(Vector3.Angle(camera.forward, hatman.transform.position + new Vector3(0.0f, 2.1f, 0.0f) - camera.position) < 5.0f);
		Assert.Equal(4, MainMenu.menuStatus);
		Assert.NotNull(GameRun.Drawn("Restart"));
	}

	[Fact]
	public void SightLostHeWalksTheTrailThenBackAndOffAndIsPutBack()
	{
		Transform player = GameRun.InPlay().transform;
		HatmanAI hatman = Hatman();
		Transform him = hatman.transform;
		// The torch on, twenty pages: the hardest difficulty, and he comes in from a room behind
		GameRun.Frames(1, KeyCode.Alpha2);
		Pages(20);
		Assert.True(UntilStatus(hatman, 2, 30));
		// He runs at that difficulty's speed
		Vector3 seenAt = him.position;
		GameRun.Frames(1);
		Assert.Equal(hatman.difficultiesRaycastSpeed[3] / 30.0f, (him.position - seenAt).magnitude, 3);
		for (int i = 0; i < 60 && Vector3.Distance(him.position, player.position) > 7.0f; i++)
		{
			GameRun.Frames(1);
		}

		// The player steps into his way, then slips off crouching, far out of his sight
		Vector3 step = new Vector3(him.position.x + 2.2f, 1.0f, him.position.z);
		player.position = step;
		GameRun.Frames(2, KeyCode.C);
		player.position = new Vector3(60.0f, 1.0f, -2.0f);
		Assert.True(UntilStatus(hatman, 0, 60, KeyCode.C));
		Assert.True(Vector3.Distance(him.position, step) < 0.1f);
		Assert.True(hatman.GetRetreat() > 2.0f);

		// A pause, then back along his own nodes to where he came from, and off
		for (int i = 0; i < 400 && hatman.followHatmanNodesStatus != HatmanAI.FollowNodeStatus.followGetLost; i++)
		{
			GameRun.Frames(1, KeyCode.C);
		}
		Assert.Equal(HatmanAI.FollowNodeStatus.followGetLost, hatman.followHatmanNodesStatus);
		Assert.True(Vector3.Distance(him.position, seenAt) < hatman.hatmanNodesDistance);

		// Off the floor for 2 s: RoomMgr gives him a spawn point
		float offFloor = -1.0f;
		Vector3 last = him.position;
		for (int i = 0; i < 200 && (him.position - last).magnitude < 1.0f; i++)
		{
			last = him.position;
			GameRun.Frames(1, KeyCode.C);
			if (offFloor < 0.0f && !Physics.Raycast(him.position + Vector3.up, Vector3.down, 20.0f, 1 << 18))
			{
				offFloor = Time.time;
			}
		}
		Assert.InRange(Time.time - offFloor, 1.95f, 2.1f);
		Assert.True(Vector3.Distance(him.position, GameObject.Find("GameObjectRooms").GetComponent<RoomMgr>().GetHatManSpawnPoint()) < 0.01f);
	}

	[Fact]
	public void TrailGoneBeforeHeGetsThereHeStopsAndTurnsBack()
	{
		Transform player = GameRun.InPlay().transform;
		HatmanAI hatman = Hatman();
		Transform him = hatman.transform;
		Pages(20);
		Assert.True(UntilStatus(hatman, 2, 30));
		for (int i = 0; i < 60 && Vector3.Distance(him.position, player.position) > 7.0f; i++)
		{
			GameRun.Frames(1);
		}

		// The player slips off crouching: the trail is gone before he walks it to its end, and he
		// stops where it went cold and turns back, not off to the world's middle
		player.position = new Vector3(60.0f, 1.0f, -2.0f);
		Assert.True(UntilStatus(hatman, 0, 90, KeyCode.C));
		Assert.True(hatman.GetRetreat() > 2.0f);
	}

	[Fact]
	public void PutBackIntoRoomsWithFewNodes()
	{
		GameRun.InPlay();
		Transform him = Hatman().transform;
		List<RoomMgr.LiveRoomRecord> live = GameRun.LiveRooms(GameRun.Rooms());
		// At fifteen pages he goes to the last room of the chain: put on its only first-tier node
		Pages(15);
		Transform last = live[live.Count - 1].m_Room.Find("AI_Nodes");
		UnityEngine.Object.Destroy(last.GetChild(0).gameObject);
		GameRun.Frames(1);
		OffTheFloorAndBack(him);
		Assert.True(Vector3.Distance(him.position, last.Find("AI_NODE_1").position) < 0.01f);

		// At twenty, to the one before it, with no first-tier node: put on a node of that room
		Pages(5);
		Transform before = live[live.Count - 2].m_Room.Find("AI_Nodes");
		UnityEngine.Object.Destroy(before.GetChild(0).gameObject);
		UnityEngine.Object.Destroy(before.GetChild(1).gameObject);
		GameRun.Frames(1);
		OffTheFloorAndBack(him);
		Assert.True(Vector3.Distance(him.position, before.Find("AI_NODE_2").position) < 0.01f);

		// With no nodes at all that room has no spawn point for him, and nothing breaks
		UnityEngine.Object.Destroy(before.gameObject);
		GameRun.Frames(1);
		him.position = new Vector3(500.0f, 0.0f, 500.0f);
		Assert.Equal(0, GameRun.Errors(delegate { GameRun.Frames(90); }));
	}
}
