/*
 * Opens the journal HUD once, when the player triggers the Enter action near this object while
 * looking at it. It then plays an optional sound and disables its collider so it cannot be used
 * again.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class JournalEndGame : MonoBehaviour {

	public AudioClip m_Sound;

	public Transform m_JournalHUD;

	public float m_InteractDistance = 2f;
	private JournalGuiItem m_Journal;
	private bool m_OneTime;
	private GameObject m_Player = null;
	private SequenceMgr m_Sequence = null;
	private float m_DistanceSquared;

	// Use this for initialization
	public void Start () {
		m_Player = GameObject.Find ("_FPSPlayer");
		m_Sequence = GameObject.Find ("GameObjectRooms").GetComponent<SequenceMgr> ();
		m_Journal = m_JournalHUD.GetComponent<JournalGuiItem> ();
		m_OneTime = false;

		// The distance test allows one unit more than the ray length. For example,
		// m_InteractDistance 2 gives 9, so the player must be within 3 units of the collider
		// centre and the camera ray of length 2 must hit this object.
		m_DistanceSquared = (m_InteractDistance + 1.0f) * (m_InteractDistance + 1.0f);
	}
	
	// Update is called once per frame
	public void Update () {
		if (m_OneTime == false)
			CheckClickedOn();
	}

	public bool LineOfSight()
	{
		if (Camera.main == null)
			return false;

		RaycastHit hit;
		if (Physics.Raycast (Camera.main.transform.position, Camera.main.transform.forward, out hit, m_InteractDistance, 256) == true)
		{
			if (hit.transform == this.transform)
			{
				return true;
			}
		}
		return false;
	}

	public void CheckClickedOn()
	{
		if (sInput.GetButtonDown("Enter") == true)
		{
			Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
			float fDistanceSquared = Vector3.Dot(vDiff, vDiff);
			if (fDistanceSquared < m_DistanceSquared && LineOfSight())
			{
				m_OneTime = true;
				m_Journal.OpenJournal();

				if (m_Sound != null)
				{
					AudioSource.PlayClipAtPoint(m_Sound, this.transform.position);
				}
		
				GetComponent<Collider>().enabled = false;
			}
		}
	}
}
