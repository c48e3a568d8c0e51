using UnityEngine;

/// <summary>
/// Marks the elevator as seen when the player is close and looks at it
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerSeeElevator : MonoBehaviour 
{
    public float        m_Distance = 5.0f;
    public Transform    m_GameObjectRooms;
    public VoiceOver    m_VoiceOver;

    bool                m_OneTime = false;
    GameObject          m_Player;
    float               m_DistanceSquared;
    SequenceMgr         m_Sequence;

    public void Start()
	{
        m_Player = GameObject.Find("_FPSPlayer");
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        // With the default 5, squared reach is 6 squared, which is 36.
        m_DistanceSquared = m_Distance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;

        // Skipped if the elevator was already seen earlier in the saved sequence.
        if (m_Sequence.GetElevatorSeen())
        {
            m_OneTime = true;
        }
    }

    // how to see if the camera can see the target.
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     m_Distance,
                                    1<<gameObject.layer |
                                    1<<18))
        {
            if(hit.transform == transform)
                return true;
        }
        return false;
    }
    // Update is called once per frame
    public void Update()
    {
        if (!m_OneTime)
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            // Fires by looking alone; no key press is needed.
            if ((fDisSqr < m_DistanceSquared) && LineOfSight())
            {
                m_Sequence.SeeElevator();
                m_VoiceOver.Play("DEAD_ELEV");
                // OK, can't touch it again
                m_OneTime = true;
            }
        }
    }
}
