/*
 * Tracks two sets of parent audio clips and how long it has been since various events. Start looks
 * up the player's GoBetween and the room manager, then makes one played flag per clip index.
 * Update advances four timers each frame, but only while the menu is off.
 */
using System;
using UnityEngine;

public class ParentsRandom : MonoBehaviour
{
	[Serializable]
	public class ParentRecord
	{
		public AudioClip[] m_HatMan;
		public AudioClip[] m_Virginia;
	};

	public ParentRecord m_MomRead;
	public ParentRecord m_DadRead;
	private float m_SinceLast = 0;
	private float m_SinceLastHatMan = 0;
	private float m_SinceLastVirginia = 0;
	private float m_SinceSawHatMan = 0;

	private bool[] m_PlayedHatMan;
	private bool[] m_PlayedVirginia;
	private GoBetween m_GoBetween;
	private RoomMgr   m_RoomMgr;

	// Use this for initialization
	public void Start ()
	{
		m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();

		m_RoomMgr = GameObject.Find("GameObjectRooms").GetComponent<RoomMgr>();

		// The flag arrays take their lengths from m_MomRead's clip arrays, giving one flag per
		// clip index.
		m_PlayedHatMan = new bool[m_MomRead.m_HatMan.Length];
		for (int i = 0; i < m_PlayedHatMan.Length; i++)
		{
			m_PlayedHatMan[i] = false;
		}

		m_PlayedVirginia = new bool[m_MomRead.m_Virginia.Length];
		for (int i = 0; i < m_PlayedVirginia.Length; i++)
		{
			m_PlayedVirginia[i] = false;
		}		
	}

	public void Update()
	{
		// All four timers stop counting while GetMenuOn reports the menu as open.
		if (!m_GoBetween.GetMenuOn())
		{
			m_SinceLast = m_SinceLast + Time.deltaTime;
			m_SinceLastHatMan = m_SinceLastHatMan + Time.deltaTime;
			m_SinceLastVirginia = m_SinceLastVirginia + Time.deltaTime;
			m_SinceSawHatMan = m_SinceSawHatMan + Time.deltaTime;
		}
	}
}
