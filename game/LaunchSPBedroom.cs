/*
 * Spawns a shadow figure around the player once they have spent m_SpawnDelay seconds inside this
 * trigger while gameplay is running, and kills it when they leave.
 */
using System;
using UnityEngine;

public class LaunchSPBedroom : MonoBehaviour
{
	public float m_SpawnDelay = 30f;
	public ShadowPeople m_ShadowPerson;
	public bool m_IsIn;
	public float m_Timer;
	private GameObject m_Player;
	private GoBetween m_GoBetween;

	public void Start()
	{
		this.m_Player = GameObject.Find("_FPSPlayer");
		this.m_GoBetween = this.m_Player.GetComponent<GoBetween>();
	}

	/// <summary>
	/// The player leaving the trigger clears the flag and kills the figure if it is out.
	/// </summary>
	public void OnTriggerExit(Collider other)
	{
		if (other.name != "_FPSPlayer")
		{
			return;
		}
		this.m_IsIn = false;
		if (this.m_ShadowPerson.gameObject.activeSelf)
		{
			this.m_ShadowPerson.Kill();
		}
	}

	public void OnTriggerStay(Collider other)
	{
		this.m_IsIn = true;
		// The spawn timer advances only while the player is alive, gameplay is on and the figure
		// is idle; exiting does not reset it, so time builds up across visits.
		if (HatmanAI.playerIsDead || !this.m_GoBetween.GetGameOn() || this.m_ShadowPerson.IsBusy())
		{
			return;
		}
		if (other.name == "_FPSPlayer")
		{
			this.m_Timer += Time.deltaTime;
			if (this.m_Timer >= this.m_SpawnDelay)
			{
				// Spawns at a random angle from 0 to 359 and restarts the count.
				this.m_ShadowPerson.Spawn(UnityEngine.Random.Range(0f, 359f));
				this.m_Timer = 0f;
			}
		}
	}
}
