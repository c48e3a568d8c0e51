using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerChapelFire : MonoBehaviour
{
	public AudioSource m_Sound;
	public AudioClip m_ErrorSound;													//Sound to play when the user has clicked, but isn't able to initiate the open.
	public Transform m_Journal;										//This is the hide journal that we're goig to turn off after the fire.
	public Transform m_CorpseHead;
	public Transform m_CorpseBody;
	public Transform m_FireJournal;
	public Transform m_FireCorpse;
	public Animation m_HatMan;
	public Animation m_Podium;
	public Animation m_Alter;
	public Transform m_AlterHide;
	public Transform m_ViewSpot;
	public Transform[] m_ViewPositions;								//A serious of positions to look at - to simulate the podium curving down.
	public Transform m_TempCamera;
	public Transform m_FPSCamera;
	public VoiceOver m_VoiceOver;
	public float m_BurnTime = 10.0f;								//How long voice over takes before burn sequence happens.

	private bool m_OneTime = false;
	private bool m_Start = false;
	private bool m_Done = false;
	private float m_Timer = 0;
	private Vector3 m_vTargetDelta;
	private Vector3 m_vTargetLookAt;
	private float m_RotateYawRate = 0.0f;
	private float m_RotatePitchRate = 0.0f;

	private GameObject m_Player = null;
	private GoBetween m_GoBetween;									//To find out if the player is holding the correct item.
	private SequenceMgr m_Sequence;

	public void Start()
	{
		m_Player = GameObject.Find("_FPSPlayer");
		m_GoBetween = m_Player.GetComponent<GoBetween>();
		m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		m_HatMan.gameObject.SetActive(false);
	}

	/// <summary>
	/// A three-stage sequence. First wait for the click, then wait for the voice-over, then wait
	/// for the end animation, holding the player in place the whole time.
	/// </summary>
	public void Update()
	{
		// The timer runs every frame and is reset at each stage, so each stage waits at least 1
		// second.
		m_Timer += Time.deltaTime;
		if( !m_OneTime ) {
			CheckClickedOn();
		}
		else if( !m_Start ) {
			//See if voice over is complete and if we're complete with the look at sequence.

			if( ( m_Timer > 1.0f ) && !m_VoiceOver.IsPlaying() ) {
				m_Start = true;
				m_Timer = 0;
				// Find returns only active objects, so this line throws if "GameObjectHatman" is
				// already inactive.
				GameObject.Find( "GameObjectHatman" ).SetActive( false );
				m_HatMan.gameObject.SetActive( true );
				m_HatMan.Play( "END_ANIMATION_HATMAN" );
				m_Alter.gameObject.SetActive( true );
				m_Alter.Play( "END_ANIMATION_SLAB" );
				m_Podium.Play( "END_ANIMATION_ENVIRONMENT");
				m_AlterHide.gameObject.SetActive(false);
				m_FireJournal.gameObject.SetActive( true );

				m_GoBetween.SetJournalOnFire(true);
		

				// Play burn sound here. If we use another sound effect, it just adds up the two sounds
				// and makes it louder.
				if( m_Sound != null ) {
					m_Sound.Play();
				}

				m_GoBetween.SetCurrentWeapon(1);
				// Recording the matches as used is what arms TriggerBrickBlockerEND.
				m_Sequence.UsedMatches();
			}
		}
		else if( !m_Done ) {
			if( ( m_Timer > 1.0f ) && !m_HatMan.isPlaying ) {
				m_Done = true;
				m_FireJournal.gameObject.SetActive( false );
				m_Journal.gameObject.SetActive( false );
				m_GoBetween.SetFreezeCamera( false );
				m_VoiceOver.Play("CHAPEL_COMPLETE");
			}

			//Keep locking the camera unless we're done.
			m_Player.transform.position = m_TempCamera.position + new Vector3( 0, 0.5f, 0 );
			m_Player.transform.rotation = m_TempCamera.rotation;
		}
	}

    public bool LineOfSight()
    {
		if( Camera.main == null ) {
			return false;
		}

		RaycastHit hit;
		int mask = ( 1 << gameObject.layer ) | ( 1 << 18 );

		if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward, out hit, 1.5f, mask ))
		{
			if( hit.transform == this.transform ) {
				return true;
			}
		}

		return false;
    }

	//--------------------------------------
	//We're checking this next to the Update instead of using OnMouseUp because
	//if we want to instead use the OnMouseOver for the highlighting thing instead, we would be fighting over
	//the outline shader for objects when overlapping a bit.
	//--------------------------------------
	public void CheckClickedOn()
	{
		if( sInput.GetButtonDown("Enter")) {
			Vector3 direction = m_Player.transform.position - GetComponent<Collider>().bounds.center;
			float dist = Vector3.Dot( direction, direction );			//Think this is faster than doing an actual square root for a distance comparison

			// 4 is a squared distance, so the player must be within 2 units. The ray reach is 1.5.
			if( dist < 4.0f && LineOfSight() ) {

				//Check if the player is holding the right thing.
                if( m_GoBetween.GetCurrentWeapon() == 8 )
				{
					m_OneTime = true;

					m_Timer = 0;
					m_VoiceOver.Play( "MATCHES" );
					
					GetComponent<Collider>().enabled = false;
					
					m_GoBetween.SetFreezeCamera( true );
				}
				else {
					//We didn't have the correct item - play error noise.
					if( m_ErrorSound != null ) {
						GetComponent<AudioSource>().PlayOneShot( m_ErrorSound );
					}
				}
			}
		}
	}

}
