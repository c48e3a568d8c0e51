/*
 * Plays m_Sound once at this object's position when an object named _FPSPlayer enters the trigger;
 * the collider is switched off first, so later entries are ignored.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(AudioSource))]

public class TriggerSound : MonoBehaviour
{
	public AudioClip m_Sound;

    public void OnTriggerEnter(Collider other)
    {
		if(other.name == "_FPSPlayer") 
		{
			GetComponent<Collider>().enabled = false;      

            if (m_Sound != null)
            {
                AudioSource.PlayClipAtPoint(m_Sound, transform.position);
            }
		}
    }
}
