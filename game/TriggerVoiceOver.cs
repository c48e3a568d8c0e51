/*
 * On the player's first entry, plays the voice-over named by m_TextName and switches off its own
 * collider. With m_DisableOthers set, it also deactivates every active object named
 * VoiceOverTrigger.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]

public class TriggerVoiceOver : MonoBehaviour
{
    public bool m_DisableOthers;
    public string m_TextName;
    public VoiceOver m_VoiceOver;

	// Use this for initialization
	public void Start () 
	{
	}

    public void OnTriggerEnter(Collider other)
    {
		if(other.name == "_FPSPlayer") 
		{
			GetComponent<Collider>().enabled = false;      
            m_VoiceOver.Play(m_TextName);

			if (m_DisableOthers)
			{
	            GameObject trigger;
	            // GameObject.Find returns only active objects, so each pass finds a different one,
	            // and the loop ends when none remain.
	            do
	            {
		            trigger = GameObject.Find("VoiceOverTrigger");

		            if (trigger != null)
		            {
			            trigger.SetActive(false);
		            }
	            }
	            while (trigger != null);
			}
		}
    }
}
