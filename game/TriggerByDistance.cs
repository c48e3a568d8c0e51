using UnityEngine;

//NOTE: We're making the collider flat so it's safe to assume that other child elements have colliders. If not, update the check below.
[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(Collider))]

public class TriggerByDistance : MonoBehaviour
{
	public AudioClip m_Sound;												//Sound that get's played when activated.
	public float m_InteractDistance = 2.0f;									//How far away the user can be to activate this thing
	
	private GameObject m_Player;
	private float m_DistanceSquared = 0.0f;
	private bool m_OneTime = false;

	public void Start()
	{
		m_Player = GameObject.Find("_FPSPlayer");
		m_OneTime = false;
		m_DistanceSquared = m_InteractDistance + 1.0f;		//Extend it a little bit so we have a little buffer zone.
		m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;
	}

	private bool LineOfSight()
	{
		if( Camera.main == null ) {
			return false;
		}

		RaycastHit hit;
		int mask = ( 1 << 17 ) | 	//Move Interactables
				   ( 1 << 18 );		//Useable objects

		if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward, out hit, m_InteractDistance, mask ))
		{
			if( hit.transform == this.transform ) {
				return true;
			}
		}
		return false;
	}

    //--------------------------------------
    //
	//This is input for using a thing and rotating it
	//These inputs are really for the mouse, but can be employed by buttons too.
    //
    //--------------------------------------
	public void Update()
	{
		if (!m_OneTime) {
			// Measures to the transform's pivot, not to the collider centre as the click triggers
			// do.
			Vector3 direction = m_Player.transform.position - gameObject.transform.position;
			float dist = Vector3.Dot( direction, direction );			//Think this is faster than doing an actual square root for a distance comparison

			if (dist < m_DistanceSquared && LineOfSight()) {
				m_OneTime = true;
				gameObject.GetComponent<Animation>().Play();

				//We need this because this stuff will get destroyed
				if( m_Sound != null ) {
					AudioSource.PlayClipAtPoint( m_Sound, this.transform.position );
				}
			}
		}
	}
};
