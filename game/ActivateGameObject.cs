/*
 * Trigger zone: the first entry plays a voice-over page; while something stays inside after the
 * sequence reports the cross picked up, it enables the planks collider, clears rooms, plays its
 * animation and an optional sound.
 */
using UnityEngine;

[RequireComponent( typeof (Collider) )]
[RequireComponent( typeof (Animation) )]
public class ActivateGameObject : MonoBehaviour
{
	public AudioClip m_Sound;
	public string m_PageName;
	public BoxCollider woodPlanks;
	public VoiceOver m_VoiceOver;
	public Transform m_GameObjectRooms;
	private GameObject m_Player;
	private bool m_OneTime;
	SequenceMgr m_Sequence;
	private GoBetween m_GoBetween;
	private RoomMgr m_Room;
	
	// Use this for initialization
	public void Start ()
	{
		// Planks stay passable until OnTriggerStay sees the cross.
		woodPlanks.enabled = false;		
		m_Player = GameObject.Find( "_FPSPlayer");
		m_GoBetween = m_Player.GetComponent<GoBetween>();
		m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
		m_Room = m_GameObjectRooms.GetComponent<RoomMgr>();
	}
	
	public void OnTriggerEnter ()
    {
		if (m_OneTime == false)
        {
			m_OneTime = true;
			m_VoiceOver.Play(m_PageName);
		}
	}
	
	public void OnTriggerStay ()
    {
		if (m_Sequence.GetPickedUpCross())
        {
			woodPlanks.enabled = true;
			// Disabling this trigger ends further stay calls, so this block runs once.
			collider.enabled = false;
			m_Room.ClearRooms();
			animation.Play();
			if (m_Sound != null)
            {
				AudioSource.PlayClipAtPoint(m_Sound, transform.position);
			}
		}
	}
}
