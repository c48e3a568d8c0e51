using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerBrickBlockerSTART : MonoBehaviour
{
	public Transform m_Graphic;											//The thing we want to move around.
	public Transform m_Collision;										//The collision element in the prefab.
	public bool		m_CloseImmediately;									//If we don't want to wait for the visual animation.
	public float	m_Distance;											//How far to move.
	public float	m_Time = 1.0f;										//How long, in real time, until the things stop moving.
	public AudioClip m_Sound;											//Sound that get's played when activated.

	private bool	m_Activated;										//Flag for when we've finished moving stuff
	private bool	m_Done;												//Flag for when we've finished moving stuff
	private float	m_Timer;											//Used to calculate when to stop moving stuff
	private float	m_Destination;										//where we should end up
	private float	m_Multiplier = 1.0f;								//Pre-calc of the movespeed

	public void Start()
	{
		// The destination is fixed from the graphic's height at Start. The collision piece is
		// moved to that same absolute y.
		m_Destination = m_Graphic.position.y + m_Distance;
		// m_Time must be nonzero; otherwise the speed is infinite or NaN.
		m_Multiplier = m_Distance / m_Time;
	}

	public void OnTriggerEnter(Collider other)
	{
		if( other.name == "_FPSPlayer" ) 
		{
			GetComponent<Collider>().enabled = false;

			//Turns off the trigger thingamagjicc
			m_Activated = true;

			//We need this because this stuff will get destroyed
			if( m_Sound != null ) {
				Vector3 pos = m_Graphic.position;
				pos.y = m_Destination;
				AudioSource.PlayClipAtPoint( m_Sound, pos );
			}
			else {
				Debug.LogError( "TriggerBrickBlockerSTART: Sound not specified for - " + this.name );
			}

			// When set, the collision piece jumps into place at once while the graphic still
			// animates.
			if( m_CloseImmediately ) {
				Vector3 collisionPos = m_Collision.position;
				collisionPos.y = m_Destination;
				m_Collision.position = collisionPos;
			}
		}
	}

	/// <summary>
	/// Re-runs the enter logic if the player is already inside. Disabling the collider stops
	/// further calls.
	/// </summary>
	public void OnTriggerStay(Collider other)
	{
		//Added in case we did not register the trigger enter.
		if( other.name == "_FPSPlayer" ) 
		{
			OnTriggerEnter(other);
			Debug.LogError( "TriggerBrickBlockerSTART: OnTriggerStay before OnTriggerEnter for - " + this.name );
		}
	}

	public void Update()
	{
		if( m_Activated && !m_Done ) {
			Vector3 graphicPos = m_Graphic.position;
			Vector3 collisionPos = m_Collision.position;
			m_Timer += Time.deltaTime;			
			//While this is still under the allowed move amount from the move speed and the length of the end sound, keep moving.
			if( m_Timer < m_Time ) {
				graphicPos.y += Time.deltaTime * m_Multiplier;
				if( !m_CloseImmediately ) {
					collisionPos.y += Time.deltaTime * m_Multiplier;
				}
			}
			//Or we should arrive at our destination.
			else {
				m_Done = true;
				graphicPos.y = m_Destination;
				collisionPos.y = m_Destination;
			}
			m_Graphic.position = graphicPos;
			m_Collision.position = collisionPos;
		}
	}

};
