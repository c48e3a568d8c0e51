using UnityEngine;

/// <summary>
/// Trigger class for handling the cross
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerCross : MonoBehaviour
{
    public AudioClip    m_Sound;
    public Transform    m_GameObjectRooms;

    bool                m_OneTime = false;
    GameObject          m_Player;
    SequenceMgr         m_Sequence;
    GoBetween           m_GoBetween;
    
    public void Start()
    {
        // Found by name at start; every per-frame distance check below depends on it.
        m_Player   = GameObject.Find("_FPSPlayer");
        m_OneTime  = false;
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_GoBetween= m_Player.GetComponent<GoBetween>();
    }
    public void Update()
    {
        // Once the cross is taken this stops polling entirely, so nothing can be picked up twice.
        if((false == m_OneTime) && m_GoBetween.GetGameOn())
        {
            CheckClickedOn();
        }
    }
    // how to see if the camera can see the target.
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        // The ray reaches only 2 units and only hits colliders on this object's own layer.
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     2.0f,
                                    1<<gameObject.layer))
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
            // Re-enables the collider before testing, since the bounds and the raycast both need
            // it active.
            if(!GetComponent<Collider>().enabled)
            {
                GetComponent<Collider>().enabled = true;
            }

            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            // 9 is 3 squared, so the player must be within 3 units of the collider centre and
            // looking at it within 2.
            if ((fDisSqr < 9) && LineOfSight())
            {
                // OK, can't touch it again
                m_OneTime = true;
                m_Sequence.PickedUpCross();
                m_GoBetween.AddWeapon("9Cross");
                // Equips the cross right away; the weapon string and index are paired as 9.
                m_GoBetween.SetCurrentWeapon(9);

                if (null != m_Sound)
                {
                    AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                }
                // Turn off collider, as we don't need this anymore
                GetComponent<Collider>().enabled = false;
                // Hidden rather than destroyed, so the object and its collider stay in the scene.
                GetComponent<Renderer>().enabled = false;
            }
        }
    }
}
