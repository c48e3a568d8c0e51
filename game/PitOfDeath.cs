using UnityEngine;

// A Pit of Death.
//
// If the player hits this trigger then they die. The component has two major requirements.
//
// 1. There must be a GameObject with the HatmanAI component attached.
// 2. We require the Sound parameter. When the player dies we play the sound.
[RequireComponent(typeof(Collider))]
public class PitOfDeath : MonoBehaviour 
{
	public AudioClip m_Sound;					// Sound played when the player dies
	public GameObject m_GameObjectHatman;		// {Optional} GameObject that has the HatmanAI component on

	private bool m_OneTime = false;
	private HatmanAI m_HatmanAI;

	public void Start()
	{
		if (m_GameObjectHatman== null)
		{
			m_GameObjectHatman = GameObject.Find("GameObjectHatman");
		}
		m_HatmanAI = m_GameObjectHatman.GetComponent<HatmanAI> ();
	}

	public void OnTriggerEnter(Collider other)
	{
		// Guard so the kill and the sound happen at most once for this trigger.
		if (!m_OneTime)
		{
			// The player is matched by object name only, so a renamed player object never triggers
			// the pit.
			if (other.name == "_FPSPlayer")
			{
				m_OneTime = true;

				// If have the HatmanAI component call the Killplayer method directly
				if (m_HatmanAI != null)
				{
					m_HatmanAI.KillPlayer (false);
				}
				// Otherwise use the old behaviour to call the Killplayer method
				else
				{
					// SendMessage is the fallback when the object has no HatmanAI component; it
					// still needs m_GameObjectHatman to be found.
					m_GameObjectHatman.SendMessage("KillPlayer", false);
				}

				// Check for m_Sound and play sound none specified
				if (m_Sound != null)
				{
					// Needs an AudioSource on this object; RequireComponent only guarantees a
					// Collider.
					GetComponent<AudioSource>().PlayOneShot(m_Sound);
				}
				else
				{
					Debug.LogError("PitOfDeath: Sound not specified for - " + name);
				}
			}
		}
	}

	public void OnTriggerStay(Collider other)
	{
		if (!m_OneTime)
		{
			if (other.name == "_FPSPlayer")
			{
				// Catches a player already inside the trigger when the enter event was missed, and
				// runs the same one-time kill path.
				OnTriggerEnter(other);
				Debug.LogError("PitOfDeath: OnTriggerStay before OnTriggerEnter for - " + name);
			}
		}
	}

}
