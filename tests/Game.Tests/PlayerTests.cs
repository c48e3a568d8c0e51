using UnityEngine;
using Xunit;

// Playing: the keys drive the player through InputHandler, GoBetween and the controller.
public class PlayerTests
{
	[Fact]
	public void KeysMoveCrouchAndChangeTools()
	{
		GoBetween goBetween = GameRun.InPlay();
		Transform player = goBetween.transform;
		Vector3 start = player.position;
		GameRun.Frames(10, KeyCode.W);
		Assert.True(Vector3.Dot(player.position - start, player.forward) > 0.5f);

		GameRun.Frames(2, KeyCode.C);
		Assert.True(player.GetComponent<CharacterController>().height < 1f);
		GameRun.Frames(2);
		Assert.True(player.GetComponent<CharacterController>().height >= 1f);

		GameRun.Frames(1, KeyCode.Alpha2);
		GameRun.Frames(1);
		Assert.Equal(2, goBetween.GetCurrentWeapon());
		Assert.NotNull(GameObject.Find("FlashLight spotlight"));
		GameRun.Frames(1, KeyCode.Alpha1);
		GameRun.Frames(1);
		Assert.Equal(1, goBetween.GetCurrentWeapon());
		Assert.Null(GameObject.Find("FlashLight spotlight"));
		GameRun.Frames(1, KeyCode.F);
		GameRun.Frames(1);
		Assert.Equal(2, goBetween.GetCurrentWeapon());
	}
}
