using UnityEngine;

//NOTE: We're making the collider flat so it's safe to assume that other child elements have colliders. If not, update the check below.
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(Collider))]

public class TriggerAxDoor : MonoBehaviour
{
	public AudioClip m_Sound;												//Sound that get's played when activated.
	public AudioClip m_ErrorSound;                                          //Sound to play when the user has clicked, but isn't able to initiate the open.
	public float m_InteractDistance = 2.0f;									//How far away the user can be to activate this thing
	
	private bool m_OneTime = false;
	private float m_DistanceSquared = 0.0f;
	private GameObject m_Player = null;
    private GoBetween m_GoBetween;                                          //To find out if the player is holding the correct item.
    private SequenceMgr m_Sequence;
	

	/// <summary>
	/// Looks up the player and SequenceMgr by object name, so both objects must exist under these
	/// exact names when the scene starts.
	/// </summary>
	public void Start()
	{
		m_Player = GameObject.Find("_FPSPlayer");
        m_GoBetween = m_Player.GetComponent<GoBetween>();
        m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		// The distance threshold is squared to compare against a squared distance. The default 2
		// becomes (2 + 1)^2 = 9.
		m_DistanceSquared = m_InteractDistance + 1.0f;		//Extend it a little bit so we have a little buffer zone.
		m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;
		m_OneTime = false;
	}


    public void Update()
    {
        // After a successful open, m_OneTime stops all further click checks.
        if (!m_OneTime)
        {
            if (m_GoBetween.GetGameOn() )
            {
                CheckClickedOn();
            }
        }
    }

	/// <summary>
	/// True only when the centre-screen ray, limited to layers 16 and 18 and to m_InteractDistance,
	/// first hits an object with this object's name.
	/// </summary>
	public bool LineOfSight()
	{
		if( Camera.main == null ) {
			return false;
		}

		RaycastHit hit;
		int mask = ( 1 << 16 )	|
				   ( 1 << 18 );		//Useable Objects

		if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward, out hit, m_InteractDistance, mask ))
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
        if (sInput.GetButtonDown("Enter"))				//NOTE: We should be able to eliminate the distance check because the line of sight check will fail before this does.
        {
			Vector3 direction = m_Player.transform.position - GetComponent<Collider>().bounds.center;
			float dist = Vector3.Dot( direction, direction );			//Think this is faster than doing an actual square root for a distance comparison

			if (dist < m_DistanceSquared && LineOfSight())
			{
                //------------------------------------
                //See if the player is holding the right thing.
                //------------------------------------
                if (m_GoBetween.GetCurrentWeapon() == 7)
                {
                    m_OneTime = true;
					m_GoBetween.SetCurrentWeapon(1);
                    m_Sequence.UseAx();
                    GetComponent<Collider>().enabled = false;
                    GetComponent<Animation>().Play();
                    if (m_Sound != null)
                    {
                        AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                    }
                }
                else
                {
                    //------------------------------------
                    //We didn't have the correct item - play error noise.
                    //------------------------------------
                    if (m_ErrorSound != null)
                    {
                        // The error sound requires an AudioSource on this object, which is not
                        // among the required components.
                        GetComponent<AudioSource>().PlayOneShot(m_ErrorSound);
                    }
                }
            }
        }
    }
};
