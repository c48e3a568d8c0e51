/*
 * Tracks how long the player stays in this trigger during one visit and reports the running total
 * to the achievements component on every physics step.
 */
using UnityEngine;

public class ListenToRadio : MonoBehaviour
{
	private SteamStatsAndAchievements m_Achievements;
	private float currentTime;

	public void Start()
	{
		this.m_Achievements = GameObject.Find("_FPSPlayer").GetComponent<SteamStatsAndAchievements>();
	}

	public void OnTriggerEnter(Collider other)
	{
		if (other.name == "_FPSPlayer")
		{
			// Each entry restarts the count, so only the current continuous stay is reported.
			this.currentTime = 0f;
		}
	}

	public void OnTriggerStay(Collider other)
	{
		if (other.name == "_FPSPlayer")
		{
			this.currentTime += Time.deltaTime;
			this.m_Achievements.UpdateListenedToRadio(this.currentTime);
		}
	}
}
