/*
 * Calls SeeMorgue on the SequenceMgr once, when the player is near this object and the main camera
 * is aimed at it. Update gates on squared distance to the collider's bounds centre, then casts a
 * ray along the camera's forward axis; after the first success the collider is switched off and
 * the latch stops all further checks.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]

public class TriggerSeeMorgue : MonoBehaviour
{
    private bool m_OneTime = false;
    private GameObject m_Player;
    private float m_DistanceSquared = 0.0f;
    public float m_Distance = 16.0f;
    public Transform m_GameObjectRooms;
    private SequenceMgr m_Sequence;

	// Use this for initialization
	public void Start ()
    {
        m_Player = GameObject.Find("_FPSPlayer");
        // The gate is one unit wider than the ray and is squared here for a root-free comparison:
        // the default 16 gives 17 × 17 = 289.
        m_DistanceSquared = m_Distance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
	}
	
    public bool LineOfSight()
    {
        if (Camera.main == null)
        {
            return false;
        }

        RaycastHit result;
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out result, this.m_Distance, (1 << 17) | (1 << 18)))
        {
            // Matching is by name, so a hit on any object on layers 17 or 18 with the same name as
            // this one also counts.
            if (result.transform.name == base.name)
            {
                return true; 
            }
        }
        return false;
    }

    // Update is called once per frame
    public void Update () 
	{
		if (!m_OneTime)
        {
            Vector3 direction = this.m_Player.transform.position - base.GetComponent<Collider>().bounds.center;
            float distSquared = Vector3.Dot(direction, direction);
            if (distSquared < this.m_DistanceSquared)
            {
                if (this.LineOfSight()) 
                {
	                m_Sequence.SeeMorgue();
                    // Disabling the collider also removes this object from later raycasts and
                    // trigger contacts.
                    base.GetComponent<Collider>().enabled = false;
                    m_OneTime = true;
                }
            }
        }
	}
}
