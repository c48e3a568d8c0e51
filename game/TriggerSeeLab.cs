/*
 * Fires a one-time event when the player stands near this object and the main camera looks
 * straight at it. Each frame until it fires, Update checks the squared distance from the player to
 * the collider's bounds centre first and casts the sight ray only after that; a ray hit on this
 * very transform calls DropSwitch on the SequenceMgr taken from m_GameObjectRooms.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]

public class TriggerSeeLab : MonoBehaviour 
{
	private bool m_OneTime = false;
	private GameObject m_Player;
	private float m_DistanceSquared = 0.0f;
    public float m_Distance = 14.0f;
    public Transform m_GameObjectRooms;
    private SequenceMgr m_Sequence;

    // Use this for initialization
    public void Start()
    {
		m_Player = GameObject.Find ("_FPSPlayer");		
		// The proximity gate is one unit wider than the ray and is squared once here so Update
		// needs no square root: m_Distance 14 gives 15 × 15 = 225.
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
		// The ray stops at the first collider on layers 17 or 18, so another object on those
		// layers in front of this one blocks the trigger.
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out result, m_Distance, (1 << 17) | (1 << 18))) 
		{
			if (result.transform == transform) { return true; }
		}
		return false;
	}

	// Update is called once per frame
	public void Update () 
	{
		if (!m_OneTime)
		{
			Vector3 direction = m_Player.transform.position - GetComponent<Collider>().bounds.center;
			float distSquared = Vector3.Dot(direction, direction);

			if (distSquared < m_DistanceSquared)
			{
				if (LineOfSight()) 
				{
					m_Sequence.DropSwitch();
					m_OneTime = true;
				}
			}
		}
	}
}
