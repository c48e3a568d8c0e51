/*
 * Drives one shadow figure that stays hidden until Spawn places it on a ring around the world
 * origin. It then fades in, walks at the player, plays a kill animation when close, and finally
 * kills the player through HatmanAI. Update runs the state machine and freezes it, only fading the
 * walk sound, while the player is dead or GoBetween reports the game off. The figure dies early if
 * the camera is pointed at it while weapon 2 is held, which counts an achievement, or if RoomMgr
 * reports a different room from the one it spawned in. IsBusy tells a caller whether it can be
 * spawned again.
 */
using UnityEngine;

public class ShadowPeople : MonoBehaviour
{
	public enum SPState {None, FadeIn, Walk, Kill, Die, FadeOut};

	/// <summary>
	/// Compared against a squared distance in Update, so 1.5 means the player dies within about
	/// 1.22 units.
	/// </summary>
	public float m_KillPlayerDistance = 1.5f;
	/// <summary>
	/// Also compared against a squared distance: 4.5 starts the kill animation within about 2.12
	/// units.
	/// </summary>
	public float m_KillAnimDistance = 4.5f;
	/// <summary>
	/// Spawn puts the figure about 10.6 units (7.5 × √2) from the world origin, and LineOfSight
	/// reaches this plus 5.
	/// </summary>
	public float m_SpawnDistance = 7.5f;
	public Renderer [] m_Renderers;
	public Renderer [] m_Particles;
	public AudioSource  m_WalkSnd;
	public AudioSource  m_DieSnd;
	public AudioSource  m_PlayerDeathSnd;

	/// <summary>
	/// Seconds into the current fade: it runs 0 to 1 in FadeIn and 0 to 2 in FadeOut.
	/// </summary>
	float m_FadeTimer = 0;
	SPState m_State = SPState.None;
	/// <summary>
	/// Yaw-only facing, eased toward the player each frame; the model is given this plus a 90°
	/// turn.
	/// </summary>
	Quaternion m_Rotation;
	/// <summary>
	/// Room captured at Spawn; a mismatch with RoomMgr later makes Update kill the figure.
	/// </summary>
	string m_RoomName;

	public GameObject m_GameObjectHatman;
	GameObject m_Player;
	HatmanAI m_HatmanAI;
	GoBetween m_GoBetween;
	GameObject m_GameObjectRooms;
	RoomMgr m_RoomMgr;
	SteamStatsAndAchievements m_Achievements;

	// Use this for initialization
	void Start ()
	{
		m_Player = GameObject.Find ("_FPSPlayer");
		m_GoBetween = m_Player.GetComponent<GoBetween>();
		m_GameObjectRooms = GameObject.Find("GameObjectRooms");
		m_RoomMgr = m_GameObjectRooms.GetComponent<RoomMgr>();
		m_Achievements = m_Player.GetComponent<SteamStatsAndAchievements>();

		if (m_GameObjectHatman == null)
			m_GameObjectHatman = GameObject.Find ("GameObjectHatman");

		m_HatmanAI = m_GameObjectHatman.GetComponent<HatmanAI>();

		// Start fully transparent so the first Spawn fades in from nothing.
		for (int i=0; i<m_Renderers.Length; i++)
		{
			Color color = m_Renderers[i].material.color;
			color.a = 0.0f;
			m_Renderers[i].material.color = color;
		}

		gameObject.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 direction;
		bool fadeWalkSnd = false;
		
		// While frozen, the walk sound drops by 1 volume per second, so full volume is silent
		// after one second.
		if (HatmanAI.playerIsDead || m_GoBetween.GetGameOn() == false)
		{
			// Fade out the walk sound
			if (m_WalkSnd.volume > 0)
			{
				m_WalkSnd.volume -= Time.deltaTime;
				if (m_WalkSnd.volume < 0)
					m_WalkSnd.volume = 0;
			}
			return;
		}
		
		switch (m_State)
		{
		case SPState.FadeIn:
			m_FadeTimer += Time.deltaTime;
			if (m_FadeTimer >= 1.0f)
			{
				m_FadeTimer = 1.0f;
				m_State = SPState.Walk;
				print ("volume = 1");
			}
			// Alpha and walk volume both track the timer, reaching full after one second.
			for (int i=0; i<m_Renderers.Length; i++)
			{
				Color color = m_Renderers[i].material.color;
				color.a = m_FadeTimer;
				m_Renderers[i].material.color = color;
			}

			m_WalkSnd.volume = m_FadeTimer;
			break;
		
		case SPState.Walk:
			direction = m_Player.transform.position - transform.position;
			// The dot product of direction with itself is the squared distance, which avoids a
			// square root.
			if (Vector3.Dot (direction, direction) < m_KillAnimDistance)
			{
				// Ok right close, do the kill
				m_State = SPState.Kill;
				GetComponent<Animation>().Play("Shadow-Kill");
			}

			// Moves at 2 units per second, including any height difference, even in the frame the
			// kill starts.
			transform.position += (direction.normalized * Time.deltaTime * 2.0f);
			break;

		case SPState.Kill:
			direction = m_Player.transform.position - transform.position;
			// This branch runs on every frame the player stays in range.
			if (Vector3.Dot (direction, direction) < m_KillPlayerDistance)
			{
				// Grab the camera and look at us
				m_HatmanAI.KillPlayer(true);
				// Aims the dead player's view 1.4 units above the figure's origin.
				m_HatmanAI.SetDeadLookAt(transform.position + new Vector3 (0, 1.4f, 0));

				if (m_PlayerDeathSnd != null)
				{
					m_PlayerDeathSnd.Play();
					print ("PlayOneShot - " + m_PlayerDeathSnd.name);
				}

			}
			else if (HatmanAI.playerIsDead == false)
			{
				// Closes in more slowly, 1.5 units per second, while the kill animation plays.
				transform.position += (direction.normalized * Time.deltaTime * 1.5f);
			}

			fadeWalkSnd = true;
			break;
		
		case SPState.Die:
			// Waits for the Shadow-Death animation started by Kill to finish before fading out.
			if (GetComponent<Animation>().isPlaying == false)
			{
				// Fade out
				m_State = SPState.FadeOut;
				m_FadeTimer = 0;
			}
			fadeWalkSnd = true;
			break;
		
		case SPState.FadeOut:
			m_FadeTimer += Time.deltaTime;
			if (m_FadeTimer >= 2.0f)
			{
				m_FadeTimer = 2.0f;
				m_State = SPState.None;
				gameObject.SetActive (false);
			}
			for (int i=0; i<m_Renderers.Length; i++)
			{
				Color color = m_Renderers[i].material.color;
				// Alpha goes from 1 to 0 over two seconds; at the end the object is deactivated
				// and IsBusy reports free.
				color.a = 1.0f - m_FadeTimer*0.5f;
				m_Renderers[i].material.color = color;
			}
			fadeWalkSnd = true;
			break;
		}

		// Kill, Die and FadeOut all let the walk sound decay at 1 volume per second.
		if (fadeWalkSnd && m_WalkSnd.volume > 0)
		{
			m_WalkSnd.volume -= Time.deltaTime;
			if (m_WalkSnd.volume < 0)
				m_WalkSnd.volume = 0;
		}

		if (m_State == SPState.FadeIn || m_State == SPState.Walk || m_State == SPState.Kill)
		{
			// Rotate towards player
			if (m_State == SPState.Walk || m_State == SPState.Kill)
			{
				// Checked after the switch, so Kill can override a state set earlier this frame;
				// the turn below still runs this frame.
				if (m_GoBetween.GetCurrentWeapon() == 2 && LineOfSight())
				{
					Kill ();
					m_Achievements.IncShadowPeopleKilled();
				}
				else if (m_RoomName != m_RoomMgr.GetCurrentRoomName())
				{
					// Leaving the room ends the figure without counting the achievement.
					Kill ();
				}
			}

			float angleSpeed = 5.0f;
			if (m_State == SPState.Kill)
				angleSpeed = 10;

			// Heights are zeroed so the figure only turns about Y; Kill turns twice as fast as
			// FadeIn and Walk.
			m_Rotation = Quaternion.Slerp(m_Rotation, Quaternion.LookRotation(
			    new Vector3(m_Player.transform.position.x, 0, m_Player.transform.position.z) - 
			    new Vector3(transform.position.x, 0, transform.position.z))
			                              , Time.deltaTime*angleSpeed);
			
			Quaternion newRot = new Quaternion();
			newRot.eulerAngles = m_Rotation.eulerAngles + new Vector3(0, 90, 0);
			transform.rotation = newRot;
		}
	}

	public bool LineOfSight()
	{
		if (Camera.main == null)
			return false;
		
		RaycastHit hit = new RaycastHit();
		// The ray follows the main camera's view for 12.5 units by default and hits only colliders
		// on this object's layer; the result is true only if the first hit is this object.
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out hit, 
			m_SpawnDistance + 5.0f, 1 << gameObject.layer))
		{
			if (hit.transform == transform)
				return true;
		}
		return false;
	}

	public bool IsBusy()
	{
		// True from Spawn until FadeOut completes.
		return (m_State != SPState.None);
	}

	public void Kill()
	{
		// The Die state waits in Update for this animation to end.
		m_State = SPState.Die;
		GetComponent<Animation>().Play ("Shadow-Death");
		
		if (m_DieSnd != null)
		{
			m_DieSnd.Play();
			print ("Playing - " + m_DieSnd.name);
		}
	}

	public void Spawn(float startAngle)
	{
		// Choose a starting angle and place it there
		Vector3 position;
		// startAngle is in radians.
		float sin1 = Mathf.Sin(startAngle);
		float cos1 = Mathf.Cos(startAngle);

		print ("Shadow Person Spawned in " + m_RoomName);

		position.y = m_Player.transform.position.y;
		// x = d(cos+sin) and z = d(cos−sin) rotate the ring point 45° and scale it by √2. With d =
		// 7.5 and angle 0 it lands at (7.5, 7.5), about 10.6 units from the origin, at the
		// player's height.
		position.x = cos1*m_SpawnDistance + sin1*m_SpawnDistance;
		position.z = cos1*m_SpawnDistance - sin1*m_SpawnDistance;

		transform.position = position;
		gameObject.SetActive (true);
		// Set transparent again so FadeIn starts from zero, just as the walk sound starts silent.
		for (int i=0; i<m_Renderers.Length; i++)
		{
			Color color = m_Renderers[i].material.color;
			color.a = 0.0f;
			m_Renderers[i].material.color = color;
		}
		GetComponent<Animation>().Play ("Shadow-Walk");
		
		if (m_WalkSnd != null)
		{
			m_WalkSnd.volume = 0;
			m_WalkSnd.Play();
			print ("Playing - " + m_WalkSnd.name);
		}

		m_State = SPState.FadeIn;
		m_FadeTimer = 0;
		// Remembered for the room-change check in Update.
		m_RoomName = m_RoomMgr.GetCurrentRoomName();
	}
}
