/*
 * Opens a door when the player presses Enter near it while the main camera aims at it. The door
 * plays its Animation and an optional sound, and this happens only once. With m_FuseCheck set, the
 * door cannot be clicked until the SequenceMgr on GameObjectRooms reports a placed fuse. Start
 * disables the collider in that case, and Update turns it back on and begins polling input once
 * the fuse is in. After one successful use, m_OneTime stops all further checks.
 */
using UnityEngine;

/// <summary>
/// Opens the elevator door when the user clicks on it
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerElevatorDoor : MonoBehaviour 
{
    public AudioClip    m_Sound;
    public float        m_InteractDistance = 2.0f;
    public bool         m_FuseCheck = false;

    /// <summary>
    /// The ray tests layers 8 and 18 only. It must hit this transform itself, so a closer collider
    /// on either layer blocks the click.
    /// </summary>
    const int           c_nInteractionLayers = (1 << 8) | (1 << 18);

    float timer = 0.0f;
    bool played = false;
    bool                m_OneTime = false;
    GameObject          m_Player;
    SequenceMgr         m_Sequence;
    float               m_DistanceSquared;
    GoBetween           m_GoBetween;

    public void Start()
	{
        m_Player        = GameObject.Find("_FPSPlayer");
        m_Sequence      = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
        m_GoBetween     = m_Player.GetComponent<GoBetween>();
        m_OneTime       = false;
        // The range is padded by one unit because the distance is measured to the collider's
        // centre. The default 2 gives 3, squared to 9.
        m_DistanceSquared = m_InteractDistance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;

        if (m_FuseCheck && !m_Sequence.GetPlacedFuse())
        {
            GetComponent<Collider>().enabled = false;
        }
    }
    public void Update()
    {
        if(false == m_OneTime)
        {
            if (!m_FuseCheck || m_Sequence.GetPlacedFuse())
            {
                if (m_FuseCheck)
                {
                    // The collider is enabled again every frame while waiting for the click, since
                    // the raycast in LineOfSight cannot hit a disabled collider.
                    GetComponent<Collider>().enabled = true;
                }
                CheckClickedOn();
            }
        }
    }
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     m_InteractDistance,
                                     c_nInteractionLayers))
        {
            if(hit.transform == transform)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if the user clicked on this item
    /// </summary>
    public void CheckClickedOn()
    {
        if(sInput.GetButtonDown("Enter"))
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            if ((fDisSqr < m_DistanceSquared) && LineOfSight())
            {
                // OK, can't touch it again
                m_OneTime = true;
                GetComponent<Animation>().Play();

                // sound
                if( null != m_Sound )
                {
                    GetComponent<AudioSource>().PlayOneShot(m_Sound, 1.0f);
                }

                GetComponent<Collider>().enabled = false;
            }
        }
    }
}
