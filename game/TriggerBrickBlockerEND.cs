using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TriggerBrickBlockerEND : MonoBehaviour
{
	public Transform m_Blocker;											//The thing we want to move around.
	public Transform m_Gate;											//The Gate thing.
	public AudioClip m_GateSound;										//Sound that get's played when activated.
	public float m_GateDistance = 5.0f;									//How far away the user can be to activate this thing
	public float m_GateTime = 3.7f;										//How long, in real time, the whole gate thing takes.

	private bool	m_Done;												//Flag for when we've finished moving stuff
	private bool	m_TriggerGate;										//Trigger for when we're allowed to start moving our stuff.
	private float	m_Timer;											//Used to calculate when to stop moving stuff
	private float	m_Destination;										//where we should end up
	private float	m_Multiplier = 1.0f;								//Pre-calc of the movespeed
	private SequenceMgr m_Sequence;

	public void Start()
	{
        m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();

		// The blocker rises by m_GateDistance over m_GateTime. With the defaults that is 5 / 3.7 ≈
		// 1.35 units per second.
		m_Destination = m_Blocker.position.y + m_GateDistance;
		m_Multiplier = m_GateDistance / m_GateTime;
    }

	public void Update()
	{
		if( !m_Done && m_TriggerGate ) {
			Vector3 position = m_Blocker.position;
			m_Timer += Time.deltaTime;			
			//While this is still under the allowed move amount from the move speed and the length of the end sound, keep moving.
			if( m_Timer < m_GateTime ) {
				position.y += Time.deltaTime * m_Multiplier;
			}
			//Or we should arrive at our destination.
			else {
				m_Done = true;
				position.y = m_Destination;
			}
			m_Blocker.position = position;
		}
	}

    //--------------------------------------
	// So we need two things to happen for this to open -
	//		1) play the match animation cues
	//		2) track the player
	// The order of these two things is not definited, so that's goe to be our trigger to
	// know when to end these things.
    //--------------------------------------
	public void OnTriggerEnter()
	{
		// Entering does nothing until SequenceMgr reports that the matches were used, so the
		// trigger stays armed until then.
		if( m_Sequence.GetUsedMatches() ) {
			m_TriggerGate = true;

			if( m_GateSound != null ) {
				//We need this because this stuff will get destroyed
				AudioSource.PlayClipAtPoint( m_GateSound, m_Blocker.position );
			}
			//You only ever trigger this once.
			GetComponent<Collider>().enabled = false;
		}
	}

};
