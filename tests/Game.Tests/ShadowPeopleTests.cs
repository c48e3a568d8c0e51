using UnityEngine;
using Xunit;

// Shadow people: the bedroom's figure comes after the player has stayed in it, walks at him and
// kills him unless the flashlight finds it; the corner figure fades when he comes near.
public class ShadowPeopleTests
{
	static LaunchSPBedroom Bedroom()
	{
		GameRun.InPlay();
		return GameObject.Find("SPBedroomTrigger").GetComponent<LaunchSPBedroom>();
	}

	// Frames with keys held; how many of them ended with the player in the bedroom's trigger
	static int Walk(LaunchSPBedroom bedroom, int frames, params KeyCode[] held)
	{
		int inside = 0;
		for (int i = 0; i < frames; i++)
		{
			GameRun.Frames(1, held);
			inside += bedroom.m_IsIn ? 1 : 0;
		}
		return inside;
	}

	// Frames until the figure is out, at most max; the frames it took
	static int UntilOut(ShadowPeople figure, int max)
	{
		int frames = 0;
		while (frames < max && !figure.gameObject.activeSelf)
		{
			GameRun.Frames(1);
			frames++;
		}
		return frames;
	}

	[Fact]
	public void AfterTheDelayAFigureWalksAtThePlayerAndTheFlashlightKillsIt()
	{
		// Into the bedroom, west of the start room, stepping sideways through its door
		LaunchSPBedroom bedroom = Bedroom();
		ShadowPeople figure = bedroom.m_ShadowPerson;
		Transform player = GameObject.Find("_FPSPlayer").transform;
		int inside = Walk(bedroom, 84, KeyCode.A);
		Assert.InRange(inside + UntilOut(figure, 950), 899, 902);

		// It fades in for a second, then comes at the player
		GameRun.Frames(31);
		for (int i = 0; i < 300 && Vector3.Distance(figure.transform.position, player.position) > 12.0f; i++)
		{
			GameRun.Frames(1);
		}
		float distance = Vector3.Distance(figure.transform.position, player.position);
		GameRun.Frames(10);
		Assert.True(Vector3.Distance(figure.transform.position, player.position) < distance);

		// Turned to it, the flashlight on: it dies and fades away
		Vector3 to = figure.transform.position - player.position;
		float yaw = (Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg - player.eulerAngles.y + 540.0f) % 360.0f - 180.0f;
		GameRun.FrameWithAxis("Mouse X", yaw / player.GetComponent<FPSController>().m_LookSpeed);
		GameRun.Frames(1, KeyCode.Alpha2);
		GameRun.Frames(2);
		Assert.Equal(1, player.GetComponent<SteamStatsAndAchievements>().m_ShadowPeopleKilled);
		GameRun.Frames(120);
		Assert.False(figure.gameObject.activeSelf);
		Assert.False(HatmanAI.playerIsDead);
	}

	[Fact]
	public void OutAndBackInAnotherComesAfterTheDelayAndKills()
	{
		LaunchSPBedroom bedroom = Bedroom();
		ShadowPeople figure = bedroom.m_ShadowPerson;
		int inside = Walk(bedroom, 84, KeyCode.A) + Walk(bedroom, 300) + Walk(bedroom, 40, KeyCode.D);
		Assert.Equal(0, Walk(bedroom, 30));
		inside += Walk(bedroom, 40, KeyCode.A);
		Assert.InRange(inside + UntilOut(figure, 700), 899, 902);

		for (int i = 0; i < 600 && !HatmanAI.playerIsDead; i++)
		{
			GameRun.Frames(1);
		}
		Assert.True(HatmanAI.playerIsDead);
		Assert.True((figure.transform.position - GameObject.Find("_FPSPlayer").transform.position).sqrMagnitude < figure.m_KillPlayerDistance);
	}

	[Fact]
	public void TheCornerFigureFadesAtItsFadeDistance()
	{
		GameRun.InPlay();
		Transform player = GameObject.Find("_FPSPlayer").transform;
		ShadowPersonFurniture corner = GameObject.Find("ShadowPersonFurniture").GetComponent<ShadowPersonFurniture>();
		Renderer body = corner.GetComponent<Renderer>();
		float distance = 0.0f;
		for (int i = 0; i < 150 && body.material.color.a == 1.0f; i++)
		{
			distance = Vector3.Distance(corner.transform.position, player.position);
			GameRun.Frames(1, KeyCode.A);
		}
		Assert.InRange(distance, corner.m_FadeDistance - 0.2f, corner.m_FadeDistance);
		Assert.Equal(1, player.GetComponent<SteamStatsAndAchievements>().m_ShadowPeopleSeen);
		GameRun.Frames(15);
		Assert.False(corner.gameObject.activeSelf);
	}
}
