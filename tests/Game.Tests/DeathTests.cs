using UnityEngine;
using Xunit;

// Death and game over: the pit, the died page and its restart; the end hallway and the game-over room.
public class DeathTests
{
	[Fact]
	public void IntoThePitThenTheDiedPageAndRestartAtTheStart()
	{
		GameRun.InPlay();
		// West through the bedroom into the pit room, then forward over the edge
		GameRun.Frames(156, KeyCode.A);
		Assert.False(HatmanAI.playerIsDead);
		GameRun.Frames(40, KeyCode.W);
		Assert.True(HatmanAI.playerIsDead);
		GameRun.Frames(40);
		Assert.Equal(4, MainMenu.menuStatus);

		// The level again, with the letter up; put away, the game is on at the start room's start
		GameRun.Click("Restart");
		GameRun.Frames(5);
		Assert.NotNull(GameRun.Drawn("Telegram"));
		GameRun.Frames(1, KeyCode.Mouse0);
		GameRun.Frames(2);
		GoBetween goBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		Assert.False(HatmanAI.playerIsDead);
		Assert.True(goBetween.GetGameOn());
		Assert.Equal(-1, MainMenu.menuStatus);
		Assert.Equal(GameObject.Find("PlayerStart").transform.position, goBetween.transform.position);
	}

	[Fact]
	public void TheEndHallwayKillSwitchesTheGameOverRoomOnThenTheDiedPage()
	{
		GameRun.InPlay();
		SequenceMgr sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		for (int i = 0; i < 21; i++)
		{
			sequence.pickupPage();
		}
		// The next room entered brings the end hallway; the hatman is retired
		GameRun.Frames(84, KeyCode.A);
		Assert.Null(GameObject.Find("GameObjectHatman"));

		// The player goes down the hallway toward its end
		Transform trigger = GameObject.Find("EndKillerTrigger").transform;
		Transform player = GameObject.Find("_FPSPlayer").transform;
		player.position = Vector3.Lerp(trigger.position, GameObject.Find("End_Blocker_B").transform.position, 0.5f);
		GameObject gameOverCamera = GameObject.Find("GameOver").transform.Find("GameOverCamera").gameObject;
		Assert.False(gameOverCamera.activeSelf);
		GameRun.Frames(35);
		Assert.True(gameOverCamera.activeSelf);
		Assert.False(player.Find("Main Camera").gameObject.activeSelf);

		// Paused there, Resume goes back to the game-over room
		GameRun.Frames(1, KeyCode.Escape);
		GameRun.Frames(1);
		GameRun.Choose("Resume");
		Assert.True(gameOverCamera.activeInHierarchy);
		Assert.False(player.Find("Main Camera").gameObject.activeSelf);

		// The game-over room fades to black and sends the player to the died page
		GameRun.Frames(160);
		Assert.Equal(4, MainMenu.menuStatus);
		Assert.NotNull(GameRun.Drawn("Restart"));
	}
}
