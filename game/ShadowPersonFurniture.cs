/*
 * Handles a shadow figure that stands fully visible and turns to face the player without moving.
 * It vanishes when the player comes close or looks at it. Update starts in Walk, the enum's
 * default value. On the first trigger it counts a sighting achievement and switches to FadeOut,
 * which fades the renderers and walk sound over half a second and then deactivates the object.
 */
using UnityEngine;

public class ShadowPersonFurniture : MonoBehaviour
{
	public enum SPState {Walk, FadeOut};

	public float m_FadeDistance = 4.0f;
	public Renderer [] m_Renderers;
	public AudioSource  m_WalkSnd;

	/// <summary>
	/// Squared form of m_FadeDistance, set in Start, so Update can compare distances without square
	/// roots.
	/// </summary>
	float m_FadeDistSq;
	float m_FadeTimer = 0;
	SPState m_State;
	Quaternion m_Rotation;
	GameObject m_Player;
	SteamStatsAndAchievements m_Achievements;
		
	// Use this for initialization
	void Start ()
	{
		m_Player = GameObject.Find ("_FPSPlayer");
		m_Achievements = m_Player.GetComponent<SteamStatsAndAchievements>();
		
		for (int i=0; i<m_Renderers.Length; i++)
		{
			Color color = m_Renderers[i].material.color;
			color.a = 1.0f;
			m_Renderers[i].material.color = color;
		}

		m_FadeDistSq = m_FadeDistance*m_FadeDistance;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 direction;
		
		switch (m_State)
		{
		case SPState.Walk:
			direction = m_Player.transform.position - transform.position;
			float distSq = Vector3.Dot (direction, direction);
			// It vanishes within m_FadeDistance, or when looked at within sqrt(16+400) ≈ 20.4 units.
			if (distSq < m_FadeDistSq || (distSq < m_FadeDistSq + 400 && LineOfSight()))
			{
				m_State = SPState.FadeOut;
				m_FadeTimer = 0;
				
				// Counted once, because the state leaves Walk in the same step.
				m_Achievements.IncShadowPeopleSeen();
			}
			
			m_Rotation = Quaternion.Slerp(m_Rotation, Quaternion.LookRotation(
			    new Vector3(m_Player.transform.position.x, 0, m_Player.transform.position.z) - 
			    new Vector3(transform.position.x, 0, transform.position.z))
			                              , Time.deltaTime*5.0f);
			
			Quaternion newRot = new Quaternion();
			newRot.eulerAngles = m_Rotation.eulerAngles + new Vector3(0, 90, 0);
			transform.rotation = newRot;
			break;
		
		case SPState.FadeOut:
			// Double rate: alpha and volume reach zero after 0.5 seconds.
			m_FadeTimer += Time.deltaTime*2.0f;
			if (m_FadeTimer >= 1.0f)
			{
				m_FadeTimer = 1.0f;
				gameObject.SetActive (false);
			}
			for (int i=0; i<m_Renderers.Length; i++)
			{
				Color color = m_Renderers[i].material.color;
				color.a = 1.0f - m_FadeTimer;
				m_Renderers[i].material.color = color;
			}

			if (m_WalkSnd != null)
				m_WalkSnd.volume = 1.0f - m_FadeTimer;
			break;
		}
	}

	public bool LineOfSight()
	{
		if (Camera.main == null)
			return false;
		
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 
			m_FadeDistance + 10.0f, 1 << gameObject.layer | 1 << 18))
		{
			if (hit.transform == transform)
				return true;
		}
		return false;
	}
}
