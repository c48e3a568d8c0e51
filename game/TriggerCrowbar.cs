using UnityEngine;

/// <summary>
/// Trigger object to check if the crowbar is picked up
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerCrowbar : MonoBehaviour {

    public float m_Distance = 2.0f;

    bool                m_OneTime = false;
    GameObject          m_Player;
    float               m_DistanceSquared;

    // the object we are dropping off
    public Transform    m_SaveTV_A;
    public Transform    m_SaveTV_B;
    bool                m_WhichTV = false;

    // for the flat bar sound effect
    public Transform    m_GameObjectRooms;
    SequenceMgr         m_Sequence;
    MainMenu            m_MenuObject;

    public void Start()
    {
        m_Player = GameObject.Find("_FPSPlayer");
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_MenuObject = GameObject.Find("_HUD").GetComponent<MainMenu>();
        // Squared reach is one unit beyond the ray length: 2 plus 1 is 3, giving 9.
        m_DistanceSquared = m_Distance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;

        // A missing TV sets m_WhichTV, which skips the TV step; both must be assigned for it to
        // run.
        if (null != m_SaveTV_A)
        {
            m_SaveTV_A.gameObject.SetActive(true);
        }
        else
            m_WhichTV = true;
        if (null != m_SaveTV_B)
        {
            m_SaveTV_B.gameObject.SetActive(true);
        }
        else
            m_WhichTV = true;
    }
    // how to see if the camera can see the target.
    public bool LineOfSight(float distance)
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                    out hit,
                                     distance,
                                     (1 << 17)|
                                     (1 << 18)))
        {
            if (hit.transform == transform)
                return true;
        }
        return false;
    }
    // Update is called once per frame
    public void Update()
    {
        // Keeps running until both the flat bar has dropped and one TV has been turned off.
        if (!m_OneTime || !m_WhichTV)
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);
            
            // turn off the tv
            if (!m_WhichTV)
            {
                // Only acts when the player is within 2 units of TV A's height, which keeps other
                // floors out.
                if (Mathf.Abs(m_Player.transform.position.y - m_SaveTV_A.position.y) < 2.0f)
                {
                    vDiff = m_Player.transform.position - m_SaveTV_A.position;
                    float fDisSqrA = Vector3.Dot(vDiff, vDiff);
                    vDiff = m_Player.transform.position - m_SaveTV_B.position;
                    float fDisSqrB = Vector3.Dot(vDiff, vDiff);

                    // 20 * 20 is 400, so either TV within 20 units starts the choice.
                    if ((fDisSqrA < 20 * 20) || (fDisSqrB < 20 * 20))
                    {
                        // If close to A and started A, or close to B and started B
                        if (((fDisSqrA < fDisSqrB) && !m_MenuObject.getLoading()) ||
                            ((fDisSqrA > fDisSqrB) && m_MenuObject.getLoading()))
                        {
                            m_SaveTV_A.gameObject.SetActive(false);
                        }
                        else
                        {
                            m_SaveTV_B.gameObject.SetActive(false);
                        }
                        m_WhichTV = true;
                    }
                }
            }

            // Uses the same distance for the ray, and the ray only hits layers 17 and 18.
            if (!m_OneTime && fDisSqr < m_DistanceSquared
                && LineOfSight(m_Distance))
            {
                // OK, can't touch it again
                m_Sequence.DropFlatbar();
                m_OneTime = true;
            }
        }
    }
}
