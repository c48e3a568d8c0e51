using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerChute : MonoBehaviour
{
	public AudioClip m_Sound;
	public GameObject m_GameObjectRooms;
	public Transform sunlight;
	public GameObject m_Player;
	public Transform m_LandingSpot;

	private bool m_OneTime = false;
	private GoBetween m_GoBetween;

	public void Start()
	{
		m_GoBetween = m_Player.GetComponent<GoBetween>();
	}

	public void OnTriggerEnter(Collider other)
	{
		// The m_OneTime guard keeps OnTriggerStay from running the teleport a second time.
		if (!m_OneTime && other.gameObject.name == "_FPSPlayer") 
		{
			m_OneTime = true;
			GetComponent<Collider>().enabled = false;

			//playing the sound on the gameobject causes Doppler related problems.
			//use the prefab to place it.
			if (m_Sound != null) {
				GetComponent<AudioSource>().PlayOneShot(m_Sound);
			}

			//Prevent the player from using a news item when coming up from this thing causing an exit point to be used.
			m_GoBetween.SetCurrentWeapon(1);

			//Turn on chapel lighting
			RenderSettings.fogStartDistance = 48.0f;
			RenderSettings.fogEndDistance = 64.0f;
			if( sunlight != null ) {
				sunlight.gameObject.SetActive( true );
			}

			// The teleport happens inside the trigger callback, so the player leaves the volume
			// immediately.
			m_Player.transform.position = m_LandingSpot.position;
			m_Player.transform.rotation = m_LandingSpot.rotation;
		}
	}

	public void OnTriggerStay(Collider other)
	{
		//Added in case we did not register the trigger enter.
		if (!m_OneTime) 
		{
			OnTriggerEnter(other);
		}
	}
}
