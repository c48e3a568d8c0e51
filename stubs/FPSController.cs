// Stands in for the first-person controller kit the game was built on: turns GoBetween's input into movement, look, tool changes and pick-ups.
using UnityEngine;

public class FPSController : MonoBehaviour
{
	public float m_WalkSpeed = 2.5f;
	public float m_RunSpeed = 5.0f;		// HatmanAI counts above 4.5 as running
	public float m_CrouchHeight = 0.8f;	// HatmanAI counts below 1 as hiding
	public float m_LookSpeed = 2.0f;
	public float m_Reach = 3.0f;
	public float m_JumpSpeed = 4.0f;
	public float m_Gravity = 10.0f;
	public float m_LeanDistance = 0.4f;
	public float m_LeanAngle = 15.0f;
	public float m_ZoomFieldOfView = 30.0f;

	private GoBetween m_GoBetween;
	private CharacterController m_Controller;
	private Transform m_FlashLight;
	private float m_StandHeight;
	private float m_Pitch;
	private float m_Roll;
	private bool m_bInAir;
	private float m_JumpFrom;
	private float m_UpSpeed;
	private Vector3 m_CameraPosition;
	private float m_FieldOfView;

	public void Start()
	{
		m_GoBetween = GetComponent<GoBetween>();
		m_Controller = GetComponent<CharacterController>();
		m_StandHeight = m_Controller.height;
		Camera camera = GetComponentInChildren<Camera>();
		m_CameraPosition = camera.transform.localPosition;
		m_FieldOfView = camera.fieldOfView;
		// The flashlight is the one the hatman watches
		m_FlashLight = GameObject.Find("GameObjectHatman").GetComponent<HatmanAI>().theFlashLight;
	}

	// Messages from MainMenu; they may come before Start
	public void GameOn()
	{
		GetComponent<GoBetween>().SetGameOn(true);
	}

	public void GameOff()
	{
		GetComponent<GoBetween>().SetGameOn(false);
	}

	public void LockCursor()
	{
		Screen.lockCursor = true;
	}

	public void UnlockCursor()
	{
		Screen.lockCursor = false;
	}

	// After InputHandler's Update, so this frame's input is in GoBetween
	public void LateUpdate()
	{
		if (m_GoBetween.GetGameOn() && !m_GoBetween.GetDead())
		{
			Move();
			Jump();
			Lean();
			Look();
			PickUp();
		}

		// Tools
		if (m_GoBetween.GetSelectedWeaponFlag())
		{
			m_GoBetween.SetCurrentWeapon(m_GoBetween.GetSelectedWeapon());
			m_GoBetween.ClearSelectedWeaponFlag();
		}
		m_FlashLight.gameObject.SetActive(m_GoBetween.GetCurrentWeapon() == 2);
		while (m_GoBetween.GetAddedWeaponFlag())
		{
			m_GoBetween.GetAddedWeapon();
		}
	}

	private void Move()
	{
		float fSpeed = m_GoBetween.GetRun() ? m_RunSpeed : m_WalkSpeed;
		Vector3 vMove = transform.forward * m_GoBetween.GetVertMovement() + transform.right * m_GoBetween.GetHorizMovement();
		m_Controller.Move(vMove * fSpeed * Time.deltaTime);

		m_Controller.height = m_GoBetween.GetCrouch() ? m_CrouchHeight : m_StandHeight;
	}

	private void Look()
	{
		if (m_GoBetween.GetFreezeCamera())
		{
			return;
		}

		// Yaw turns the player, pitch the camera
		transform.Rotate(0.0f, m_GoBetween.GetHorizAxis() * m_LookSpeed, 0.0f);
		if (Camera.main != null)
		{
			m_Pitch = Mathf.Clamp(m_Pitch - m_GoBetween.GetVertAxis() * m_LookSpeed, -80.0f, 80.0f);
			Camera.main.transform.localEulerAngles = new Vector3(m_Pitch, 0.0f, m_Roll);
		}
	}

	// Up on the jump key, down under gravity to the height jumped from
	private void Jump()
	{
		if (m_GoBetween.GetJump() && !m_bInAir)
		{
			m_bInAir = true;
			m_JumpFrom = transform.position.y;
			m_UpSpeed = m_JumpSpeed;
		}
		if (m_bInAir)
		{
			m_UpSpeed -= m_Gravity * Time.deltaTime;
			m_Controller.Move(Vector3.up * m_UpSpeed * Time.deltaTime);
			if (transform.position.y <= m_JumpFrom)
			{
				m_bInAir = false;
				transform.position = new Vector3(transform.position.x, m_JumpFrom, transform.position.z);
			}
		}
	}

	// Leaning steps the camera aside and tilts it that way; zoom narrows its view
	private void Lean()
	{
		if (Camera.main == null)
		{
			return;
		}

		float fLean = (m_GoBetween.GetLeanRight() ? 1.0f : 0.0f) - (m_GoBetween.GetLeanLeft() ? 1.0f : 0.0f);
		m_Roll = -fLean * m_LeanAngle;
		Camera.main.transform.localPosition = m_CameraPosition + Vector3.right * fLean * m_LeanDistance;
		Camera.main.fieldOfView = m_GoBetween.GetZoom() ? m_ZoomFieldOfView : m_FieldOfView;
	}

	private void PickUp()
	{
		if (!m_GoBetween.GetEnterDown() || Camera.main == null)
		{
			return;
		}

		RaycastHit hit;
		Transform cam = Camera.main.transform;
		if (Physics.Raycast(cam.position, cam.forward, out hit, m_Reach) && hit.transform.name.StartsWith("PUI_"))
		{
			m_GoBetween.SetPickUp(hit.transform.name);
			hit.transform.gameObject.SetActive(false);
		}
	}
}
