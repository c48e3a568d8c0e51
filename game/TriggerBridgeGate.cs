using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerBridgeGate : MonoBehaviour
{
	public AudioClip m_Sound;
	public AudioClip m_ErrorSound;													//Sound to play when the user has clicked, but isn't able to initiate the open.
	public Transform m_Hammer;

  public Transform m_GameObjectRooms;


	private bool m_OneTime = false;
    private bool m_Done = false;									//For when the actual end is triggered.

	private GameObject m_Player = null;
	private SequenceMgr m_Sequence;
	private GoBetween m_GoBetween;									//To find out if the player is holding the correct item.

	public void Start()
	{
     m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
     m_Player = GameObject.Find("_FPSPlayer");
     m_GoBetween = m_Player.GetComponent<GoBetween>();
     m_Hammer.gameObject.SetActive(false);
	}

	public void Update()
	{
        if (!m_OneTime)
		{
            // If SequenceMgr already reports the gate as open, it plays the animation without any
            // input.
            if( m_Sequence.GetBridgeGate() ) 
			{
                m_OneTime = true;
                GetComponent<Animation>().Play();
                GetComponent<Collider>().enabled = false;
            }
            else { 
				CheckClickedOn();
			}
		}
	}

    //--------------------------------------
    //
	//This is input for using a thing and rotating it
	//These inputs are really for the mouse, but can be employed by buttons too.
    //
    //--------------------------------------
	public bool LineOfSight()
	{
		if( Camera.main == null ) {
			return false;
		}

		RaycastHit hit;
		// Uses this object's own layer plus layer 18, with a fixed 2 unit reach.
		int mask = ( 1 << gameObject.layer ) | ( 1 << 18 );
		if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward, out hit, 2.0f, mask ))
		{
			if( hit.transform == this.transform ) {
				return true;
			}
		}

		return false;
	}

	public void CheckClickedOn()
	{
		//You can't open this on if you are dead.
		if( sInput.GetButtonDown("Enter") && m_GoBetween.GetGameOn() ) {
		Vector3 direction = m_Player.transform.position - GetComponent<Collider>().bounds.center;
		float dist = Vector3.Dot( direction, direction );			//Think this is faster than doing an actual square root for a distance comparison
		// 9 is a squared distance, so the player must be within 3 units of the collider centre.
		if( dist < 9.0f && LineOfSight() ) {

				//Check if the player is holding the right thing.
                if (m_GoBetween.GetCurrentWeapon() == 6)
				{
					m_OneTime = true;
                    GetComponent<Animation>().Play();
					m_Hammer.gameObject.SetActive(true);
					m_Sequence.SetBridgeGate( true );

					//We need this because this stuff will get destroyed
					if( m_Sound != null ) {
						AudioSource.PlayClipAtPoint( m_Sound, GetComponent<Collider>().bounds.center );
					}

					GetComponent<Collider>().enabled = false;
                    m_GoBetween.SetCurrentWeapon(1);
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

};
