/*
 * Lets the player pick up the fuse by pressing Enter within 3 units of it while the main camera
 * aims at it, and only while GoBetween reports the game on. A pickup plays the parent's Animation,
 * tells the SequenceMgr, adds the fuse to the player's weapons and selects slot 5. It then plays a
 * sound and a voice line, hides the fuse and turns off its collider, after which m_OneTime stops
 * Update from polling.
 */
using UnityEngine;

/// <summary>
/// Trigger class for handling the fuse
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerFuse : MonoBehaviour
{
    public AudioClip    m_Sound;
    public Transform    m_GameObjectRooms;
    public VoiceOver m_VoiceOver;

    bool                m_OneTime = false;
    GameObject          m_Player;
    SequenceMgr         m_Sequence;
    GoBetween           m_GoBetween;
    
    public void Start()
    {
        m_Player   = GameObject.Find("_FPSPlayer");
        m_OneTime  = false;
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_GoBetween= m_Player.GetComponent<GoBetween>();
    }
    public void Update()
    {
        if((false == m_OneTime) && m_GoBetween.GetGameOn())
        {
            CheckClickedOn();
        }
    }
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        // The ray reaches 1.5 units on this object's layer plus layer 18, which is shorter than
        // the 3-unit distance gate.
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     1.5f,
                                    1<<gameObject.layer |
                                    1<<18))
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
        if(sInput.GetButtonDown("Enter") &&
           m_GoBetween.GetGameOn())
        {
            // The collider is turned back on before the check because the ray cannot hit a
            // disabled collider.
            if(!GetComponent<Collider>().enabled)
            {
                GetComponent<Collider>().enabled = true;
            }

            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            // 9 is 3 squared. It is compared against the squared distance to the collider's centre
            // so no square root is needed.
            if ((fDisSqr < 9) && LineOfSight())
            {
                // OK, can't touch it again
                m_OneTime = true;
                // This needs an Animation on the parent transform.
                transform.parent.GetComponent<Animation>().Play();

                m_Sequence.PickedUpFuse();
                m_GoBetween.AddWeapon("5FuseGreen");
                m_GoBetween.SetCurrentWeapon(5);

                if (null != m_Sound)
                {
                    AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                }
                m_VoiceOver.Play("PICKUP_FUSE");
                // Turn off collider, as we don't need this anymore
                GetComponent<Collider>().enabled = false;
                GetComponent<Renderer>().enabled = false;
            }
        }
    }
}
