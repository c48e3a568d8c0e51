/*
 * Sets off a chapel encounter with the hatman once the object named _FPSPlayer enters this
 * trigger, then drives his behaviour every frame. A burning journal sends him to attack toward the
 * end marker, weapon 9 or a stabbed corpse makes him back off, and otherwise he attacks the
 * player's position.
 */
using UnityEngine;

public class HatmanChapel : MonoBehaviour {
	public Transform m_GameObjectHatMan;
	public Transform m_Player;
	public Transform m_StartPos;
	public Transform m_EndPos;

	bool		 m_bOn;
	GoBetween	 m_GoBetween;
	SequenceMgr  m_Sequence;
	HatmanAI     m_HatmanAI;
	Vector3		 m_Delta;

	// Use this for initialization
	public void Start () {
	  m_GoBetween = m_Player.GetComponent <GoBetween> ();
	  GameObject gSequence = GameObject.Find ("GameObjectRooms");
	  m_Sequence = gSequence.GetComponent<SequenceMgr> ();
	  m_HatmanAI = m_GameObjectHatMan.GetComponent<HatmanAI>();

	  // Offset from the end marker to the start marker, reused to place the hatman and to set his
	  // retreat point relative to the player.
	  m_Delta = m_StartPos.position - m_EndPos.position;
	}
	
	// Update is called once per frame
	public void Update () {
		if ( m_bOn ) {
      if ( m_GoBetween.GetJournalOnFire() ) {
        m_HatmanAI.AttackOnFire( m_EndPos.position );
      } else if ( m_GoBetween.GetCurrentWeapon () == 9 || m_Sequence.GetStabbedCorpse() ) {
			  Vector3 v = m_Player.position + m_Delta;
			  m_HatmanAI.BackOff ( v );
		  } else {
			  m_HatmanAI.Attack ( m_Player.position );
		  }
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		if ( other.name == "_FPSPlayer" ) {
      m_GameObjectHatMan.position = m_Player.position + m_Delta * 2;
      m_HatmanAI.DoChapel();
      m_HatmanAI.BackOff( m_GameObjectHatMan.position );
			m_GameObjectHatMan.gameObject.SetActive ( true );
			m_bOn = true;

			// Turning the collider off stops this setup from running a second time.
			GetComponent<Collider>().enabled = false;
		}
	}
}
