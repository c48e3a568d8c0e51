/*
 * Ends the game the first time the player object enters or stays in this trigger, playing an
 * optional sound. The collider is then disabled so it cannot fire again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class EndOfGame : MonoBehaviour
{
	public AudioClip m_Sound;

	public Transform m_GameObjectRooms;

	private bool m_OneTime;

	private SequenceMgr m_Sequence;

	public void Start()
	{
		m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
	}

	public void OnTriggerEnter(Collider other)
	{
		// With no sequence manager, or when the game has already ended, the trigger just disables
		// itself.
		if (m_Sequence == null || m_Sequence.IsEndOfGame())
		{
			m_OneTime = true;
			GetComponent<Collider>().enabled = false;
		}
		else if (!m_OneTime && other.gameObject.name == "_FPSPlayer")
		{
			m_OneTime = true;
			GetComponent<Collider>().enabled = false;
			if (m_Sound != null)
			{
				GetComponent<AudioSource>().PlayOneShot(m_Sound);
			}
			m_Sequence.EndOfGame();
		}
	}

	public void OnTriggerStay(Collider other)
	{
		// Retries every frame, so a player already inside the trigger when it becomes able to fire
		// is still caught.
		if (!m_OneTime)
		{
			OnTriggerEnter(other);
		}
	}
}
