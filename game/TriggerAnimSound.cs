using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerAnimSound : MonoBehaviour 
{
	public AudioClip m_Sound;

	/// <summary>
	/// Fires only once, because the collider is switched off on the first entry of the player
	/// object.
	/// </summary>
	public void OnTriggerEnter(Collider other)
	{
		if (other.name == "_FPSPlayer") {
			GetComponent<Collider>().enabled = false;
			GetComponent<Animation>().Play();

			//We need this because this stuff will get destroyed
			if( m_Sound != null ) {
				AudioSource.PlayClipAtPoint( m_Sound, transform.position );
			}
		}
	}
};
