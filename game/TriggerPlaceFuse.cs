/*
 * Places the fuse in its box. Pressing Enter while the game is on, within m_InteractDistance plus
 * one unit and with the camera aimed at the box, works only with weapon slot 5, the slot the fuse
 * pickup selects. Otherwise an error sound plays. A placement selects slot 1, turns off the
 * collider, shows the Fuse_twist_in child and plays the Animation with a sound. The sequence is
 * told only later, in Update, once the animation has stopped, followed by the PLACE_FUSE voice
 * line.
 */
using UnityEngine;

/// <summary>
/// Places the fuse when the user clicks on the fuse box holding the fuse
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerPlaceFuse : MonoBehaviour 
{
    public AudioClip    m_Sound;
    public AudioClip    m_ErrorSound;
    public Transform    m_GameObjectRooms;
    public float        m_InteractDistance = 2.0f;

    bool                m_OneTime = false;
    float               m_DistanceSquared;
    GameObject          m_Player;
    SequenceMgr         m_Sequence;
    GoBetween           m_GoBetween;
    GameObject          m_Fuse;
    public VoiceOver    m_VoiceOver;
    const int           c_nInteractionLayers = (1 << 16) | (1 << 18);

    public void Start()
	{
        m_Player   = GameObject.Find("_FPSPlayer");
        m_GoBetween= m_Player.GetComponent<GoBetween>();
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        // Start needs a child named Fuse_twist_in, which stays hidden until placement.
        m_Fuse = transform.Find("Fuse_twist_in").gameObject;
        m_Fuse.SetActive(false);
        m_DistanceSquared = m_InteractDistance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;

        // If the sequence already has the fuse placed, clicking is skipped from the start.
        if (!m_Sequence.GetPlacedFuse())
        {
            m_OneTime = false;
        }
        else
        {
            m_OneTime = true;
            GetComponent<Collider>().enabled = false;
        }
    }
    public void Update()
    {
        if (false == m_OneTime)
        {
            if (m_GoBetween.GetGameOn())
            {
                CheckClickedOn();
            }
        }
        else
        {
            // This waits for the animation to finish, and repeats each frame until GetPlacedFuse
            // reports true.
            if ((false == m_Sequence.GetPlacedFuse()) && (false == GetComponent<Animation>().isPlaying))
            {
                m_Sequence.PlacedFuse();
                m_VoiceOver.Play("PLACE_FUSE");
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

            // With the default 2, the squared range is 9, while the ray reaches only 2 units.
            if ((fDisSqr < m_DistanceSquared) && LineOfSight())
            {
                if (m_GoBetween.GetCurrentWeapon() == 5)
                {
                    // OK, can't touch it again
                    m_OneTime = true;
                    m_GoBetween.SetCurrentWeapon(1);
                    GetComponent<Collider>().enabled = false;
                    m_Fuse.SetActive(true);
                    GetComponent<Animation>().Play();

                    // sound
                    if (null != m_Sound)
                    {
                        AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                    }
                }
                else
                {
                    if (null != m_ErrorSound)
                    {
                        // The error plays through this object's own AudioSource rather than as a
                        // one-off clip at a point.
                        GetComponent<AudioSource>().PlayOneShot(m_ErrorSound);
                    }
                }
            }
        }
    }
}
