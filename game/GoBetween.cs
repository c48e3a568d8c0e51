/*
 * Acts as a Unity component that carries state between the code that writes input and the game
 * code that reads it, using paired setters and getters. The game-on, menu-on and IsMale flags are
 * static, so every instance shares them; all other fields belong to one component. Added weapons
 * and pickups are string queues: writers append, and readers take from the front in arrival order.
 * Weapon selection and camera changes work by raising a flag when written, and that flag stays
 * raised until the reader clears it.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoBetween : MonoBehaviour
{
	// Alles met static wijst erop dat dit 1 richting is.
	private static bool m_GameOn;
	private int m_CurrentWeapon;		// Workaround, see Gun.cs Awake, with new game, no active weapon, so we need weapon 0 loaded.
	private int m_SelectedWeapon;
	/// <summary>
	/// Pending pickup names in arrival order. Duplicates are kept, and each queued name is returned
	/// by GetPickUpName once.
	/// </summary>
	private List<string> m_PickUp = new List<string>();
	/// <summary>
	/// Weapon names added but not yet consumed. AddWeapon appends to it and GetAddedWeapon removes
	/// from the front.
	/// </summary>
	private List<string> m_AddedWeapons = new List<string>();
	
	public bool m_Dead;
	public bool m_FreezeCamera;
	
	private float m_Pitch;
	private float m_Yaw;
	private bool m_CameraChanges;
	
	private bool m_JournalOnFire;
	
	// NIET alles met public wijst op de communicatie van UI -> backend
	public float m_HorizAxis;
	public float m_VertAxis;
	public bool m_EnterDown;
	public bool m_Forward;
	public bool m_Backward;
	public bool m_StrafeLeft;
	public bool m_StrafeRight;
	public bool m_LeanLeft;
	public bool m_LeanRight;
	public bool m_Jump;
	public bool m_Crouch;
	public bool m_Zoom;
	/// <summary>
	/// Unlike the other button flags, attack and reload are private, so code outside this class can
	/// reach them only through their accessors.
	/// </summary>
	private bool m_Attack;
	private bool m_Reload;
	private static bool m_IsMale;
	public bool m_PrevWeapon;
	public bool m_NextWeapon;
	public bool m_SelectedWeaponFlag;
	public bool m_Pause;
	public bool m_MouseLockToggle;
	public bool m_Run;
	
	public bool GetIsMale()
	{
		return m_IsMale;
	}
	
	public void SetIsMale(bool bOn)
	{
		m_IsMale = bOn;
	}
	
	public bool GetGameOn()
	{
		return m_GameOn;
	}
	
	public void SetGameOn(bool bOn)
	{
		m_GameOn = bOn;
	}
	
	/// <summary>
	/// Static and initialised to true, so the menu flag is on before any instance sets it, and one
	/// value is shared by all instances.
	/// </summary>
	private static bool m_MenuOn = true;
	
	public bool GetMenuOn()
	{
		return m_MenuOn;
	}
	
	public void SetMenuOn(bool bOn)
	{
		m_MenuOn = bOn;
	}
	
	public int GetCurrentWeapon()
	{
		return m_CurrentWeapon;
	}
	
	public void SetCurrentWeapon(int nId)
	{
		m_CurrentWeapon = nId;
	}
	
	public int GetSelectedWeapon()
	{
		return m_SelectedWeapon;
	}
	
	/// <summary>
	/// Stores the id and raises the flag so that a poller notices one new selection. The reader
	/// must call ClearSelectedWeaponFlag afterwards, or it will see the same selection again.
	/// </summary>
	public void SelectWeapon(int nId)
	{
		m_SelectedWeapon = nId;
		m_SelectedWeaponFlag = true;
	}
	
	public bool GetSelectedWeaponFlag()
	{
		return m_SelectedWeaponFlag;
	}
	
	public void ClearSelectedWeaponFlag()
	{
		m_SelectedWeaponFlag = false;
	}
	
	// Added weapon
	public void AddWeapon(string name)
	{
		m_AddedWeapons.Add(name);
	}
	
	public bool GetAddedWeaponFlag()
	{
		return(m_AddedWeapons.Count > 0);
	}
	
	/// <summary>
	/// Reads index 0 without a check, so it throws ArgumentOutOfRangeException on an empty queue;
	/// callers should test GetAddedWeaponFlag first.
	/// </summary>
	public string GetAddedWeapon()
	{
		string nWeapon = m_AddedWeapons[0];
		m_AddedWeapons.RemoveAt(0);
		return(nWeapon);
	}
	
	public void ClearPickUp()
	{	
		while(m_PickUp.Count > 0)
		{
			m_PickUp.RemoveAt(0);
		}
	}
	
	public void SetPickUp(string name)
	{	
		m_PickUp.Add(name);
	}
	
	public int GetPickUpCount()
    {
        return m_PickUp.Count;
    }
	
	public string GetPickUpName()
	{
		// On an empty queue this returns string.Empty instead of throwing.
		if(m_PickUp.Count > 0)
		{
			string nName = m_PickUp[0];
			m_PickUp.RemoveAt(0);
			return(nName);
		}
		return(string.Empty);
	}
	
	/// <summary>
	/// Only checks whether the name is queued and leaves the queue unchanged, unlike GetPickUpName,
	/// which consumes.
	/// </summary>
	public bool GetPickUp(string name)
	{	
		for(int i = 0; i < m_PickUp.Count; i++)
		{
            if(m_PickUp[i] == name)
			{
				return(true);
			}
		}
		return(false);
	}
	
	public bool GetDead()
	{
		return m_Dead;
	}
	
	public void SetDead(bool bDead)
	{
		m_Dead = bDead;
	}
	
	public bool GetFreezeCamera()
	{
		return m_FreezeCamera;
	}
	
	public void SetFreezeCamera(bool bVal)
	{
		m_FreezeCamera = bVal;
	}
	
	public bool GetCameraChanges()
	{
		return(m_CameraChanges);
	}
	
	/// <summary>
	/// Overwrites pitch and yaw outright. For example, SetCameraDeltas(2, 3) followed by
	/// SetCameraChanges(10, 20) leaves pitch 10 and yaw 20.
	/// </summary>
	public void SetCameraChanges(float pitch, float yaw)
	{
		m_Pitch = pitch;
		m_Yaw = yaw;
		m_CameraChanges = true;
	}
	
	/// <summary>
	/// Accumulates instead. For example, pitch 10 followed by two calls with pitch 2 gives 14. Both
	/// setters raise m_CameraChanges, and ResetCameraChanges lowers only that flag without zeroing
	/// pitch or yaw.
	/// </summary>
	public void SetCameraDeltas(float pitch, float yaw)
	{
		// For now, since mouse reads deltas.
		m_Pitch += pitch;
		m_Yaw += yaw;
		m_CameraChanges = true;
	}
	
	public float GetCameraPitch()
	{
		return(m_Pitch);
	}
	
	public float GetCameraYaw()
	{
		return(m_Yaw);
	}
	
	public void ResetCameraChanges()
	{
		m_CameraChanges = false;
	}
	
	public bool GetJournalOnFire()
	{
		return m_JournalOnFire;
	}
	
	public void SetJournalOnFire(bool bFire)
	{
		m_JournalOnFire = bFire;
	}
	
	public float GetHorizAxis()
	{
		return(m_HorizAxis);
	}
	
	public void SetHorizAxis(float fValue)
	{
		m_HorizAxis = fValue;
	}
	
	public float GetVertAxis()
	{
		return(m_VertAxis);
	}
	
	public void SetVertAxis(float fValue)
	{
		m_VertAxis = fValue;
	}
	
	public bool GetEnterDown()
	{
		return(m_EnterDown);
	}
	
	public void SetEnterDown(bool bValue)
	{
		m_EnterDown = bValue;
	}
	
	public bool GetRun()
	{
		return(m_Run);
	}
	
	public void SetRun(bool bValue)
	{
		m_Run = bValue;
	}
	
	public bool GetForward()
	{
		return(m_Forward);
	}
	
	public void SetForward(bool bValue)
	{
		m_Forward = bValue;
	}
		
	public bool GetBackward()
	{
		return(m_Backward);
	}
	
	public void SetBackward(bool bValue)
	{
		m_Backward = bValue;
	}
	
	public bool GetStrafeLeft()
	{
		return(m_StrafeLeft);
	}
	
	public void SetStrafeLeft(bool bValue)
	{
		m_StrafeLeft = bValue;
	}
	
	public bool GetStrafeRight()
	{
		return(m_StrafeRight);
	}
	
	public void SetStrafeRight(bool bValue)
	{
		m_StrafeRight = bValue;
	}
	
	/// <summary>
	/// Maps the strafe flags to -1, 0 or 1. If both are set, left wins and the result is -1.
	/// </summary>
	public float GetHorizMovement()
	{
		if(m_StrafeLeft)
		{
			return(-1.0f);
		}
		else if(m_StrafeRight)
		{
			return(1.0f);
		}
		return(0);
	}
	
	/// <summary>
	/// Maps the move flags to 1, 0 or -1. If both are set, forward wins and the result is 1.
	/// </summary>
	public float GetVertMovement()
	{
		if(m_Forward)
		{
			return(1.0f);
		}
		else if(m_Backward)
		{
			return(-1.0f);
		}
		return(0);
	}
	
	public bool GetLeanLeft()
	{
		return(m_LeanLeft);
	}
	
	public void SetLeanLeft(bool bValue)
	{
		m_LeanLeft = bValue;
	}
	
	public bool GetLeanRight()
	{
		return(m_LeanRight);
	}
	
	public void SetLeanRight(bool bValue)
	{
		m_LeanRight = bValue;
	}
	
	public bool GetJump()
	{
		return(m_Jump);
	}
	
	public void SetJump(bool bValue)
	{
		m_Jump = bValue;
	}
	
	public bool GetCrouch()
	{
		return(m_Crouch);
	}
	
	public void SetCrouch(bool bValue)
	{
		m_Crouch = bValue;
	}

	public bool GetZoom()
	{
		return(m_Zoom);
	}
	
	public void SetZoom(bool bValue)
	{
		m_Zoom = bValue;
	}
	
	public bool GetAttack()
	{
		return(m_Attack);
	}
	
	public void SetAttack(bool bValue)
	{
		m_Attack = bValue;
	}
	
	public bool GetReload()
	{
		return(m_Reload);
	}
	
	public void SetReload(bool bValue)
	{
		m_Reload = bValue;
	}
	
	/// <summary>
	/// These weapon-step flags stay set until a writer passes false; nothing in this class clears
	/// them.
	/// </summary>
	public bool GetPrevWeapon()
	{
		return(m_PrevWeapon);
	}
	
	public void SetPrevWeapon(bool bValue)
	{
		m_PrevWeapon = bValue;
	}
	
	public bool GetNextWeapon()
	{
		return(m_NextWeapon);
	}
	
	public void SetNextWeapon(bool bValue)
	{
		m_NextWeapon = bValue;
	}
	
	public bool GetPause()
	{
		return(m_Pause);
	}
	
	public void SetPause(bool bValue)
	{
		m_Pause = bValue;
	}
	
	public bool GetMouseLockToggle()
	{
		return(m_MouseLockToggle);
	}
	
	public void SetMouseLockToggle(bool bValue)
	{
		m_MouseLockToggle = bValue;
	}
}
