/*
 * Picks up a page when the player presses Enter within 4 units of its pivot while the main
 * camera's ray hits it. A pickup tells the SequenceMgr, plays the optional sounds and disables the
 * collider. Once the pickup sound has finished, or there is none, Update deactivates the page. If
 * the sequence then reports no pages left, it also clears the remaining pages. Start must run
 * first to find the sequence object and the player.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class pagePickup : MonoBehaviour {
	
	public AudioSource m_Sound;
	public AudioSource m_PickUpSnd;
	private bool m_OneTime = false;
	private bool m_Done = false;
	private SequenceMgr m_Sequence;
	private GameObject m_Player;

	public void Start ()
	{
		m_Sequence = GameObject.Find ("GameObjectRooms").GetComponent<SequenceMgr>();	
		m_Player = GameObject.Find ("_FPSPlayer");	
	}

	public void Update () 
	{
		if (!m_OneTime)
		{
			CheckClickedOn();
		}

		else if(!m_Done && (m_PickUpSnd == null || !m_PickUpSnd.isPlaying))
		{
			gameObject.SetActive(false);
			
			// When no pages remain, every other active object named PAGE is deactivated.
			if(m_Sequence.GetAvailablePages() <= 0)
			{
				GameObject page;
				// Find returns only active objects, so each deactivated match drops out and the
				// loop ends when none are left.
				do
				{
					page = GameObject.Find("PAGE");
					
					if(page != null)
					{
						page.SetActive(false);
					}
				}
				while(page != null);
			}

			// Set last so the deactivation and the page sweep happen only once.
			m_Done = true;
		}
	}
	
	public bool LineOfSight()
	{		
		if (Camera.main == null) 
		{ 
			return false;
		}      

		RaycastHit result;
		// Only layer 9 is tested, within 3 units.
		if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out result, 3.0f, 1 << 9))
		{
			if(result.transform == transform) { return true; }
		}
		return false;
	}

	public void CheckClickedOn()
	{
        if (sInput.GetButtonDown("Enter"))
		{			
            Vector3 direction = this.m_Player.transform.position - base.GetComponent<Collider>().transform.position;
            float magSqr = Vector3.Dot(direction, direction);
			// Distance is measured from the pivot, not the bounds centre.
			if (magSqr < 16.0f) // 4m squared
			{				
	            if (LineOfSight()) 
	            {
		            // From here Update stops checking clicks and waits for the pickup sound to
		            // end.
		            m_OneTime = true;				
                    m_Sequence.pickupPage();
                    if(m_Sound != null)
                    {
                        m_Sound.Play();
                    }

                    if(m_PickUpSnd != null)
                    {
                        m_PickUpSnd.Play();
                    }

                    if(GetComponent<Collider>() != null)
                    {
						GetComponent<Collider>().enabled = false;  					
                    }
	            }
            }
		}	
	}
}
