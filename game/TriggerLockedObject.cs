/*
 * Opens a locked object with the flat bar. The press counts while the game is on, within 3 units
 * of the nearer of two flat-bar spots, with the camera aimed at this object. It works only with
 * weapon slot 3 selected; otherwise an error sound plays. Success plays the Animation, records the
 * locked section in the SequenceMgr, shows the flat bar at the nearer spot with its sound,
 * activates the voice-over object and selects slot 1. Update hides both bars once the animation
 * ends. If Start finds the section already recorded, it swaps the A object off and B on and skips
 * all of this.
 */
using UnityEngine;

/// <summary>
/// Opens the locked object with the flat bar
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerLockedObject : MonoBehaviour {

    public AudioClip m_Sound;
    public AudioClip m_ErrorSound;
    public Transform m_GameObjectRooms;
    public Transform m_Locked_Object_A;
    public Transform m_Locked_Object_B;
    public GameObject m_FlatBarA;
    public GameObject m_FlatBarB;
    public Transform m_VoiceOver;

    bool m_OneTime = false;
    bool m_Done = false;
    GameObject m_Player;
    SequenceMgr m_Sequence;
    GoBetween m_GoBetween;

    public void Start()
    {
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_Player = GameObject.Find("_FPSPlayer");
        m_GoBetween = m_Player.GetComponent<GoBetween>();
        // Both bars are looked up by name, replacing whatever was assigned in the inspector. Both
        // must exist, or the SetActive calls below throw.
        m_FlatBarA = GameObject.Find("FlatBar-A");
        m_FlatBarB = GameObject.Find("FlatBar-B");
        m_FlatBarA.SetActive(false);
        m_FlatBarB.SetActive(false);

        if (m_Sequence.GetLockedSection())
        {
            m_Locked_Object_A.gameObject.SetActive(false);
            m_Locked_Object_B.gameObject.SetActive(true);
            m_OneTime = true;
            m_Done = true;
        }
        else
        {
            m_OneTime = false;
            m_Done = false;
        }
    }
    public void Update()
    {
        if (!m_OneTime)
        {
            CheckClickedOn();
        }
        else if((false == m_Done) && (false == GetComponent<Animation>().isPlaying))
        {
            // m_Done makes this hide step run once, on the first frame after the click in which
            // the animation is no longer playing.
            m_Done = true;
            m_FlatBarA.SetActive(false);
            m_FlatBarB.SetActive(false);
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
                                     2.0f,
                                    (1 << 16 |
                                    1 << 18)))
        {
            if (hit.transform == transform)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Check if the user clicked on this item
    /// </summary>
    public void CheckClickedOn()
    {
        if (sInput.GetButtonDown("Enter") && m_GoBetween.GetGameOn())
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - m_FlatBarA.transform.position;
            float fDisSqrA = Vector3.Dot(vDiff, vDiff);
            vDiff = m_Player.transform.position - m_FlatBarB.transform.position;
            float fDisSqrB = Vector3.Dot(vDiff, vDiff);

            float fDisSqr;
            // The nearer spot decides the range check. On a tie, A's distance is used.
            if (fDisSqrA > fDisSqrB)
                fDisSqr = fDisSqrB;
            else
                fDisSqr = fDisSqrA;

            // For example, squared distances of A = 16 and B = 4 give 4. That is under 9, so the
            // player is in range at 2 units from B.
            if ((fDisSqr < 3*3) && LineOfSight())
            {
                if (m_GoBetween.GetCurrentWeapon() == 3)
                {
                    // OK, can't touch it again
                    m_OneTime = true;
                    GetComponent<Animation>().Play();

                    m_Sequence.SetLockedSection(true);

                    Vector3 vSpot;
                    // This is the same comparison as above, so the bar appears at the spot that
                    // passed the range check. A tie picks A.
                    if (fDisSqrA > fDisSqrB)
                    {
                        m_FlatBarB.SetActive(true);
                        vSpot = m_FlatBarB.transform.position;
                    }
                    else
                    {
                        m_FlatBarA.SetActive(true);
                        vSpot = m_FlatBarA.transform.position;
                    }
                    if (null != m_Sound)
                    {
                        AudioSource.PlayClipAtPoint(m_Sound, vSpot);
                    }
                    // Turn off collider, as we don't need this anymore
                    GetComponent<Collider>().enabled = false;
                    // m_VoiceOver is a Transform here, and the voice line comes from activating
                    // its object.
                    m_VoiceOver.gameObject.SetActive(true);
                    m_GoBetween.SetCurrentWeapon(1);
                }
                else
                {
                    if (null != m_ErrorSound)
                    {
                        GetComponent<AudioSource>().PlayOneShot(m_ErrorSound);
                    }
                }
            }
        }
    }
}
