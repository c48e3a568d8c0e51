/*
 * Lets the player stab at this object with weapon 9 and keeps its own sound in step with the
 * game's pause state. While GoBetween reports the game on, Update polls for the Enter button until
 * the stab succeeds and resumes any paused sound; while it is off, a playing sound is paused and
 * its position is saved. A successful stab runs the Stab_at_end animation, swaps m_AlterHide for
 * m_Podium, which Start hides, tells the SequenceMgr, and resets the weapon to 1.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerStab : MonoBehaviour
{
	public AudioClip m_Sound;
	public AudioClip m_ErrorSound;
    public Animation m_Alter;
    public Transform m_AlterHide;
    public Transform m_Podium;
    public Transform m_GameObjectRooms;

    private bool m_OneTime = false;
    private bool m_SndPaused = false;
    private float m_SndTime = 0.0f;
    private GameObject m_Player;
    private GoBetween m_GoBetween;
    private SequenceMgr m_Sequence;

    public void Start()
    {
		m_Player = GameObject.Find ("_FPSPlayer");		
		m_GoBetween = m_Player.GetComponent<GoBetween> ();
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
		m_Podium.gameObject.SetActive(false);        
	}

	public void Update () 
	{
		if (m_GoBetween.GetGameOn()) 
		{
			if (!m_OneTime)
			{
				CheckClickedOn();
			}		

			if (m_Sound != null && m_SndPaused)
			{
				GetComponent<AudioSource>().Play();
				// The saved time is applied after Play so the resumed clip continues from where it
				// was paused, not from the start.
				GetComponent<AudioSource>().time = m_SndTime;
				m_SndPaused = false;
			}
		} else {
			// m_SndPaused keeps this from running every frame, so m_SndTime is not overwritten
			// once the source is paused.
			if (m_Sound != null && GetComponent<AudioSource>().isPlaying && !m_SndPaused)
			{
				GetComponent<AudioSource>().Pause();
				m_SndTime = GetComponent<AudioSource>().time;
				m_SndPaused = true;
			}	
		}
	}	

	public bool LineOfSight()
	{		
		if (Camera.main == null) 
		{ 
			return false;
		}      

		RaycastHit result;
		// The ray reaches only 1.5 units from the camera and tests this object's own layer plus
		// layer 18, so it is the tighter of the two reach checks.
		if(Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out result, 1.5f, (1 << gameObject.layer) | (1 << 18)))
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
			// The distance is measured to the transform's pivot, not to the bounds centre.
			if (magSqr < 4.0f) // 2m squared
			{				
	            if (LineOfSight()) 
	            {
		            if (m_GoBetween.GetCurrentWeapon() == 9)
		            {
			            m_OneTime = true;				
			            m_Alter.Play("Stab_at_end");  
			            m_AlterHide.gameObject.SetActive(false);
			            m_Podium.gameObject.SetActive(true);						
						m_Sequence.StabCorpse();

			            if (m_Sound != null)
			            {
				            // On this object's own source, which the pause pauses.
				            GetComponent<AudioSource>().clip = m_Sound;
				            GetComponent<AudioSource>().Play();
			            }	
						GetComponent<Collider>().enabled = false;
						m_GoBetween.SetCurrentWeapon(1);
                    }
                    else
                    {
			            // Holding any weapon other than 9 only plays the error sound; m_OneTime
			            // stays false, so the player can try again.
			            if (m_ErrorSound != null)
			            {
                            GetComponent<AudioSource>().PlayOneShot(m_ErrorSound);
			            }	
                    }	
	            }
            }
		}	
	}	
}
