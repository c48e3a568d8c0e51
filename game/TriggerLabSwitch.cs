/*
 * Operates the lab switch. Pressing Enter within 2 units while the main camera aims at it works
 * only when weapon slot 4 is selected; otherwise an error sound plays. Success plays the
 * Animation, stops the object's AudioSource, plays a sound and disables the collider. It then
 * selects slot 1 and tells the SequenceMgr the switch was used. If the sequence already reports
 * the autopsy lab or a used switch at Start, the same end state is applied at once and input is
 * never polled.
 */
using UnityEngine;

/// <summary>
/// Plays the lab switch animation and marks the switch as used
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerLabSwitch : MonoBehaviour {

    public AudioClip m_Sound;
    public AudioClip m_ErrorSound;
    public Transform m_GameObjectRooms;

    bool m_OneTime = false;
    bool m_Talk    = false;
    GameObject          m_Player;
    SequenceMgr         m_Sequence;
    GoBetween           m_GoBetween;

	public void Start() 
	{
        m_Sequence    = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_Player      = GameObject.Find("_FPSPlayer");
        m_GoBetween   = m_Player.GetComponent<GoBetween>();

        if (m_Sequence.GetAutopsyLab() || m_Sequence.GetUsedSwitch())
        {
            m_OneTime = true;
            m_Talk = true;
            // Plays the animation so the switch reaches its used pose without a click.
            GetComponent<Animation>().Play();
            GetComponent<AudioSource>().Stop();
            GetComponent<Collider>().enabled = false;
        }
        else
        {
            m_OneTime = false;
        }
    }
    public void Update()
    {
        if (false == m_OneTime && m_GoBetween.GetGameOn())
        {
            CheckClickedOn();
        }
    }
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        // The ray is 1.5 units long on layers 16 and 18, and the hit must be this transform.
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     1.5f,
                                    (1<<16 |
                                    1<<18)))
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

            // 2*2 is compared with the squared distance to the collider's centre, so the range is
            // 2 units.
            if ((fDisSqr < 2*2) && LineOfSight())
            {
                // Only the slot GoBetween currently reports as 4 operates the switch.
                if (m_GoBetween.GetCurrentWeapon() == 4)
                {
                    // OK, can't touch it again
                    m_OneTime = true;
                    GetComponent<Animation>().Play();
                    GetComponent<AudioSource>().Stop();

                    if (null != m_Sound)
                    {
                        AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                    }
                    // Turn off collider, as we don't need this anymore
                    GetComponent<Collider>().enabled = false;
                    // The selection returns to slot 1 after use.
                    m_GoBetween.SetCurrentWeapon(1);
                    m_Sequence.UsedSwitch();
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
