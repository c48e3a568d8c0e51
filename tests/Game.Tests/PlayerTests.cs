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

		// Space jumps, and the player lands at the height it jumped from
		float height = player.position.y;
		GameRun.Frames(5, KeyCode.Space);
		Assert.True(player.position.y > height + 0.3f);
		GameRun.Frames(30);
		Assert.Equal(height, player.position.y);

		// Q leans the camera left, Mouse1 narrows its view; released, both are back
		Transform camera = player.Find("Main Camera");
		Vector3 rest = camera.localPosition;
		GameRun.Frames(1, KeyCode.Q, KeyCode.Mouse1);
		Assert.True(camera.localPosition.x < rest.x);
		Assert.True(camera.localEulerAngles.z > 0f);
		Assert.True(Camera.main.fieldOfView < 60f);
		GameRun.Frames(1);
		Assert.Equal(rest, camera.localPosition);
		Assert.Equal(60f, Camera.main.fieldOfView);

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
