using UnityEngine;
using System.Collections.Generic;
using System;

public class sInput : MonoBehaviour {
	
	private class KeyBtnRecord {
		public string sAction;
		public KeyCode nKey;
		
		public bool bIsDown;
		public bool bWasDown;
	}
	
	private class AxisRecord {
		public string sAction;
		public string sName;
		public bool bInverted;
		public float fDeadZone;
		public float fSensitivity;			// NOT USED
	}
	
	private class VirtualAxisRecord {
		public string sAction;
		public string sActionNegative;
		public string sActionPositive;
		public string sActionAxis;
	}
	
	//
	// PUBLIC VARIABLES
	//
		const string m_ErrorName = "None";
	
		public bool m_AllowDuplicates = false;
		public	Texture2D m_Cursor;
		static	bool m_UseCursorStatic;
		public	bool m_UseCursor = true;
		public	float m_CursorSpeed = 400.0f;
		static	Texture2D m_CursorStatic;
		static bool m_AllowDuplicatesStatic = false;
	//
	// PRIVATE VARIABLES
	//
		private static	List<KeyBtnRecord> m_Keys = new List<KeyBtnRecord>();
		private static	List<KeyCode> m_MaskKey = new List<KeyCode>();
		private static	List<AxisRecord> m_Axes = new List<AxisRecord>();
		private static	List<string> m_AxesNames = new List<string>();
		private static	List<VirtualAxisRecord> m_VirtualAxes = new List<VirtualAxisRecord>();
		private static	int m_NumJoysticks = 4;
		
		private static	bool m_Inited = false;
		private static	float m_DeadZone = 0.001f;
		
		private static	bool m_Change = false;
		private static	string m_ChangeAction = string.Empty;
		private static	bool m_ChangeJoystickAxis = false;
		private static	bool m_ChangeJoystickButton = false;
		private static	bool m_ChangeMouseAxis = false;
		private static	bool m_ChangeMouseButton = false;
		private static	bool m_ChangeKey = false;
		private static	bool m_ChangeFirst = false;
		private static	Vector3 m_ChangeMousePosition = new Vector3 (0.0f,0.0f,0.0f);
		
		private static	Vector2 m_CursorPosition;
		private static	Rect m_DrawRect;

	//
	// MONOBEHAVIOUR METHODS
	//

		void  Start () {
	        // Inspector values are copied into statics so the static API can read them. Every
	        // instance's Start overwrites them, but Init only runs once.
	        m_UseCursorStatic = m_UseCursor;
			m_CursorStatic = m_Cursor;
			m_AllowDuplicatesStatic = m_AllowDuplicates;
			Init();
			
		}
		
		void  Update () {
			UpdateCursor();
	        for (int nItem = 0; nItem < m_Keys.Count; nItem++) {
	            if (m_Keys[nItem].nKey != KeyCode.None) {
	                // bWasDown takes last frame's state before bIsDown is refreshed. GetPressed
	                // and GetReleased depend on this order to see a single-frame edge.
	                m_Keys[nItem].bWasDown = m_Keys[nItem].bIsDown;
	                m_Keys[nItem].bIsDown = Input.GetKey(m_Keys[nItem].nKey);
	            }
	        }
			// The frame on which a Change call armed the rebind is skipped, so the click or key
			// press that started rebinding is not captured as the new binding. m_ChangeFirst is
			// cleared in the else branch and capture begins on the next frame.
			if (m_Change && !m_ChangeFirst) {
				//check for any joystick changes
				if (m_Change && m_ChangeJoystickAxis) {
					// The loop also tests m_Change, so it stops at the first axis past the
					// threshold and only one binding is made per rebind.
					for (int nItem = 0; nItem < m_AxesNames.Count && m_Change; nItem++) {
						float fValue = Input.GetAxis(m_AxesNames[nItem]);
						// This fixed threshold only decides when a joystick axis counts as moved
						// during rebinding.
						if (Mathf.Abs(fValue) > m_DeadZone) {
							string sAxisName = m_AxesNames[nItem];
							// The sign of the deflection is kept as a "+" or "-" suffix, so
							// GetAxisValue later reads only that half of the axis. For example,
							// JS1 Axis 2 at -0.8 is bound as "JS1 Axis 2-".
							if (fValue > 0.0f)
								sAxisName += "+";
							else
								sAxisName += "-";
							SetAxis(m_ChangeAction, sAxisName);
							m_Change = false;
						}
					}
				}
				
				if (m_Change && m_ChangeJoystickButton) {
	                // This walks KeyCode by numeric value and relies on the joystick button codes
	                // lying in one contiguous block from Joystick1Button0 to Joystick4Button19.
	                for (KeyCode nItem = KeyCode.Joystick1Button0; nItem <= KeyCode.Joystick4Button19 && m_Change; nItem++) {
	                    if (!IsMasked(nItem) && Input.GetKeyDown(nItem)) {
	                        SetKey(m_ChangeAction, nItem);
	                        m_Change = false;
	                    }
	                }
				}
				//Check for any mouse changes
	            if (m_Change && m_ChangeMouseAxis) {
	                float fMouseX = Mathf.Abs(m_ChangeMousePosition.x - Input.mousePosition.x);
	                float fMouseY = Mathf.Abs(m_ChangeMousePosition.y - Input.mousePosition.y);
	                // A mouse axis is captured only after the pointer has moved more than 60
	                // pixels from where rebinding began, and more than twice as far on that axis
	                // as on the other. For example, dx 80 and dy 30 binds Mouse X, while dx 80 and
	                // dy 50 binds nothing yet.
	                if (fMouseX > 60 && fMouseX > 2 * fMouseY) {
	                    SetAxis(m_ChangeAction, "Mouse X");
	                    m_Change = false;
	                }
	                else if (fMouseY > 60 && fMouseY > 2 * fMouseX) {
	                    SetAxis(m_ChangeAction, "Mouse Y");
	                    m_Change = false;
	                }
	                else if (Input.GetAxis("Mouse ScrollWheel") != 0) {
	                    SetAxis(m_ChangeAction, "Mouse ScrollWheel");
	                    m_Change = false;
	                }
	            }
	          	// Button and key capture only runs on frames where something was newly pressed,
	          	// which keeps the per-code scans off idle frames.
	          	if (Input.anyKeyDown) {
	                if (m_Change && m_ChangeMouseButton) {
	                    for (KeyCode nItem = KeyCode.Mouse0; nItem <= KeyCode.Mouse6 && m_Change; nItem++) {
	                        // Masked codes are ignored only while capturing a rebind. SetKey can
	                        // still bind them directly.
	                        if (!IsMasked(nItem) && Input.GetKeyDown(nItem)) {
	                            SetKey(m_ChangeAction, nItem);
	                            m_Change = false;
	                        }
	                    }
	                }
	                //Check for any key changes
	                if (m_Change && m_ChangeKey) {
	                    // This covers every KeyCode numbered below Mouse0, which is the keyboard
	                    // range, so mouse and joystick codes are never captured here.
	                    for (KeyCode nItem = KeyCode.None; nItem < KeyCode.Mouse0 && m_Change; nItem++) {
	                        if (!IsMasked(nItem) && Input.GetKeyDown(nItem)) {
	                            SetKey(m_ChangeAction, nItem);
	                            m_Change = false;
	                        }
	                    }
	                }
				}
			}
			else {
				m_ChangeFirst = false;
			}
		}
		
        void OnGUI() {
	        if (m_UseCursorStatic == true) {
		        DrawCursor();
			}
		}
	//
	// PUBLIC ? METHODS
	//
		
		private static void  InitCursor () {
			// The cursor starts centred, and UpdateCursor then follows the mouse from the first
			// Update.
			m_CursorPosition = new Vector2 (Screen.width * 0.5f, Screen.height * 0.5f);  
			if (m_UseCursorStatic && m_CursorStatic != null) {
				// The system cursor is hidden only when a texture exists to draw in its place.
				Screen.showCursor = false;
			}
			else if (m_UseCursorStatic == true && m_CursorStatic == null) {
				Debug.LogError("sInput Error: UseCursorStatic == true && m_Cursor == null");
			}
		}
		
	    private static void UpdateCursor() {
			float xpos = 0;
			float ypos = 0;
			
			xpos = Input.mousePosition.x;
			// Input.mousePosition has its origin at the bottom left and GUI has its origin at the
			// top left, so y is flipped. For example, on a 600-pixel-high screen, mouse y 100
			// gives 500.
			ypos = Screen.height - Input.mousePosition.y;
			
			// Clamped so the drawn cursor never starts off screen.
			xpos = Mathf.Clamp(xpos, 0, Screen.width);
			ypos = Mathf.Clamp(ypos, 0, Screen.height);
			
			m_CursorPosition.Set (xpos, ypos);
	    }
		
		public static bool GetCursorButtonPressed() {
			bool bRet = false;
			bRet = Input.GetMouseButtonDown(0);
			return bRet;
		}
		
		public static bool GetCursorButtonReleased() {
			bool bRet = false;
			bRet = Input.GetMouseButtonUp(0);
			return bRet;
		}
		
		public static bool GetCursorButtonHeldDown() {
			bool bRet = false;
			bRet = Input.GetMouseButton(0);
			return bRet;
		}

		private static void DrawCursor() {
		    if (m_CursorStatic != null) {
		        // Depth 0 is set before drawing the cursor in OnGUI.
		        GUI.depth = 0;
		        // The texture is drawn at its native size with its top-left corner on the pointer,
		        // so that corner acts as the hotspot.
		        m_DrawRect.Set (m_CursorPosition.x, m_CursorPosition.y, m_CursorStatic.width ,m_CursorStatic.height);
		        GUI.DrawTexture(m_DrawRect, m_CursorStatic);
		    }
	    }

		
		public static Vector2 GetCursorPosition () {
			return m_CursorPosition;
		}
		
		public static void SetCursorOn (bool bOn) {
			m_UseCursorStatic = bOn;
			if (m_UseCursorStatic && m_CursorStatic != null) {
				Screen.showCursor = false;
			}
			else if (m_UseCursorStatic == true && m_CursorStatic == null) {
				Debug.LogError("sInput Error: UseCursorStatic == true && m_Cursor == null");
			}
			else {
				Screen.showCursor = true;
			}
		}
		
		static string GetKeyString(KeyBtnRecord pKeyRec) {
			return pKeyRec.nKey.ToString();
		}
		
		public static int GetCount () {
			return m_Keys.Count + m_Axes.Count;
		}
		
		public static int GetKeyCount () {
			return m_Keys.Count;
		}
		
		public static int GetAxesCount () {
			return m_Axes.Count;
		}
		
		public static int GetVirtualAxesCount () {
			return m_VirtualAxes.Count;
		}
		
		public static string GetActionName (int nAction) {
	        // This uses one combined index, keys first and then axes. For example, with 3 keys and
	        // 2 axes, index 4 is m_Axes[1], and valid indexes run from 0 to GetCount() - 1.
	        if (nAction < m_Keys.Count) {
	            return m_Keys[nAction].sAction;
	        }
	        else if (nAction - m_Keys.Count < m_Axes.Count) {
	            return m_Axes[nAction - m_Keys.Count].sAction;
	        }
			return string.Empty;
		}
		
	    public static string GetKeyAction(int nAction) {
	        if (nAction >= 0 && nAction < m_Keys.Count) {
	            return m_Keys[nAction].sAction;
	        }
	        return string.Empty;
	    }

	    public static string GetAxisAction(int nAction) {
	        if (nAction >= 0 && nAction < m_Axes.Count) {
	            return m_Axes[nAction].sAction;
	        }
	        return string.Empty;
	    }

	    public static string GetVirtualAxisAction(int nAction) {
	        if (nAction >= 0 && nAction < m_VirtualAxes.Count) {
	            return m_VirtualAxes[nAction].sAction;
	        }
	        return string.Empty;
	    }
		
		public static string GetInputName (string sAction) {
			// The action being rebound shows "(?)" until an input is captured or the rebind is
			// cancelled.
			if (m_Change && m_ChangeAction == sAction) {
				return "(?)";
			}
			//Virtual axes
			for (int nVirtAxis=0; nVirtAxis<m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					//If the axis has name
					if (m_VirtualAxes[nVirtAxis].sActionAxis.Length > 0) {
						return m_VirtualAxes[nVirtAxis].sActionAxis;
					} 
					//If the axis is inicialized but its name wasn't filled
					else {
							return m_ErrorName;
					}
				}
			}
			//Keys
			for (int nKey=0; nKey<m_Keys.Count; nKey++) {
				if (m_Keys[nKey].sAction == sAction) {
					return GetKeyString(m_Keys[nKey]);
				}
			}
			//Axes
			for (int nAx=0; nAx<m_Axes.Count; nAx++) {
				if (m_Axes[nAx].sAction == sAction) {
					return m_Axes[nAx].sName;
				}
			}
			//If action was not found
			return m_ErrorName;
		}
		
		//Returns true if key was initialized and pressed down the last frame but was up the frame before.
		public static bool GetPressed(string sAction) {
			for (int nKey = 0; nKey < m_Keys.Count; nKey++) {
				if (m_Keys[nKey].sAction == sAction) {
					// This is true only on the one frame where the key went from up to down, as
					// sampled in Update.
					return (!m_Keys[nKey].bWasDown && m_Keys[nKey].bIsDown);
				}
			}
			//No need to warn here since the key can be initialized but unset and still called for axes etc.
			return false;
		}

		//returns true if key was initialized and was down the last frame but is up now.
		public static bool GetReleased(string sAction) {
			for (int nKey = 0; nKey < m_Keys.Count; nKey++) {
				if (m_Keys[nKey].sAction == sAction) {
					// This is true only on the one frame where the key went from down to up.
					return (m_Keys[nKey].bWasDown && !m_Keys[nKey].bIsDown);
				}
			}
			//No need to warn here since the key can be initialized but unset and still called for axes etc.
			return false;
		}
		
		//Returns true if key is initialized and is down.
	    public static bool GetHeldDown(string sAction) {
	        for (int nKey = 0; nKey < m_Keys.Count; nKey++) {
	            if (m_Keys[nKey].sAction == sAction) {
	                return m_Keys[nKey].bIsDown;
	            }
	        }
			//No need to warn here since the key can be initialized but unset and still called for axes etc.
			return false;
	    }
		
		//The main get for axis.
		public static float Get (string sAction) {
			//Virtual axes first
			for (int nVirtAxis=0; nVirtAxis<m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					float fVar = 0;
				
					//Negative virtual axes - if the virtual axes is setup to use
					//any negative key, subtract the pressed value
					if (m_VirtualAxes[nVirtAxis].sActionNegative.Length > 0)
		                fVar -= Get(m_VirtualAxes[nVirtAxis].sActionNegative);

					//Positive virtual axes - if the virtual axes is setup to use
					//any positive key, add the pressed value
					if (m_VirtualAxes[nVirtAxis].sActionPositive.Length > 0)
		                fVar += Get(m_VirtualAxes[nVirtAxis].sActionPositive);
					
					//If the virtual axis is setup to use a regular axis, add it's
					//current value this frame
					if (m_VirtualAxes[nVirtAxis].sActionAxis.Length > 0)
	                	fVar += Get(m_VirtualAxes[nVirtAxis].sActionAxis);
						
					//return the calc result
		            return fVar;
				}
			}
			
			
			//Keys, returns 1 if the key of the action is down
			for (int nKey = 0; nKey < m_Keys.Count; nKey++) {
				if (m_Keys[nKey].sAction == sAction) {
					if (m_Keys[nKey].bIsDown) {
						return 1;
					}
					return 0;
				}
			}

			//Axes
			return GetAxisValue(sAction);
		}

	    //Removes the first axis record in the manager that has this axis name
	    public static void RemoveAxis(string sAxisName) {
	        for (int i = 0; i < m_Axes.Count; i++) {
	            if ((m_Axes[i].sName == sAxisName)) {
	                // The record is unbound rather than removed, so the action that lost its axis
	                // reads 0 and shows "None".
	                m_Axes[i].sName = m_ErrorName;
	                return;
	            }
	        }
	    }

	    //Removes the first key record in the manager that has this KeyCode
	    public static void RemoveKey(KeyCode nKey) {
	        for (int i = 0; i < m_Keys.Count; i++) {
	            if ((m_Keys[i].nKey == nKey)) {
	                // A record with KeyCode.None is no longer polled by Update but stays in the
	                // list under its action, so its held state is cleared here.
	                m_Keys[i].nKey = KeyCode.None;
	                m_Keys[i].bIsDown = false;
	                m_Keys[i].bWasDown = false;
	                return;
	            }
	        }
	    }
		
		public static void RemoveAction (string sAction) {
			//Virtual axis
			for (int nVirtAxis=0; nVirtAxis < m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					m_VirtualAxes.RemoveAt(nVirtAxis);
					return;
				}
			}
			//Key
			for (int nKeys = 0; nKeys < m_Keys.Count; nKeys++) {
				if (m_Keys[nKeys].sAction == sAction) {
					m_Keys.RemoveAt(nKeys);
					return;
				}
			}
			
			for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
				if (m_Axes[nAxis].sAction == sAction) {
					m_Axes.RemoveAt(nAxis);
					return;
				}
			}
		}
	    
		//Overwrites the action with the given new axis
		public static void SetAxis(string sAction, string sAxisName, bool bInverted = false) {
			// An action that is a virtual axis stays virtual, and the captured axis becomes its
			// axis source.
			for (int nVirtAxis=0; nVirtAxis<m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					SetAxisVirtualAxis(sAction, sAxisName, bInverted);
					return;
				}
			}
			// Binding an axis turns a key-bound action into an axis-bound one. SetKey does the
			// reverse for axis records.
			for (int nKey = 0; nKey < m_Keys.Count; nKey++) {
				if (m_Keys[nKey].sAction == sAction) {
					m_Keys.RemoveAt(nKey);
				}
			}
			
			//Unbind the first axis record that already uses this axis name
			if (!m_AllowDuplicatesStatic) {
				// Unless duplicates are allowed, the new axis is taken away from the first other
				// action that used it.
				RemoveAxis(sAxisName);
			}
			
			for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
				if (m_Axes[nAxis].sAction == sAction) {
					m_Axes[nAxis].sName = sAxisName;
					m_Axes[nAxis].bInverted = bInverted;
					return;
				}
			}
			AxisRecord newAx = new AxisRecord();
			newAx.sAction = sAction;
			newAx.sName = sAxisName;
			newAx.bInverted = bInverted;
			m_Axes.Add (newAx);
	        return;
		}

	    //Returns the inverted bool from the action
	    public static bool GetAxisInverted(string sAction) {
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                return m_Axes[nAxis].bInverted ;
	            }
	        }
	        // An action with no axis record reads as not inverted.
	        return false;
	    }
		
		//Sets the axis inversion
		public static bool SetAxisInverted(string sAction, bool bInvert) {
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                m_Axes[nAxis].bInverted = bInvert ;
	                return true;
	            }
	        }
	        return false;
	    }
	
	    //Returns the deadzone from the action
	    public static float GetAxisDeadZone(string sAction) {
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                return m_Axes[nAxis].fDeadZone;
	            }
	        }
	        // An action with no axis record reads as a dead zone of 0.
	        return 0;
	    }

	    //Sets the deadzone and returns True if successful
	    public static bool SetAxisDeadZone(string sAction, float fMin) {
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                m_Axes[nAxis].fDeadZone = fMin;
	                return true;
	            }
	        }
	        return false;
	    }
	
		//Sets the axis Sensitivity, not used.
		public static bool SetAxisSensitivity(string sAction, float fSensitivity) {
			for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
				if (m_Axes[nAxis].sAction == sAction) {
					m_Axes[nAxis].fSensitivity = fSensitivity;
					return true;
				}
			}
			return false;
		}

	    //The main axis get for the manager
	    public static float GetAxisValue(string sAction, bool bRaw=false) {
	        string sAxisName = string.Empty;
	        bool bInverted = false;
	        float fDeadZone = 0;
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                sAxisName = m_Axes[nAxis].sName;
	                bInverted = m_Axes[nAxis].bInverted;
	                fDeadZone = m_Axes[nAxis].fDeadZone;
	                break;
	            }
	        }
			
	        //If the action has no axis assigned, use the action itself as a Unity axis name.
	        if ((sAxisName.Length == 0)) {
				if (bRaw) {
					return Input.GetAxisRaw(sAction);
				}
				else {
		            return Input.GetAxis(sAction);
				}
	        }
	        //An unbound axis reads as zero
	        if ((sAxisName == m_ErrorName)) {
	            return 0;
	        }
	        // This is safe because the empty case returned above, so Length - 1 is at least 0.
	        string sDirection = sAxisName.Substring(sAxisName.Length - 1);

	        //Handle Positive and Negative Aliases
	        float fVal;
	        if ((sDirection == "+") || (sDirection == "-")) {
	            string sOrigName = sAxisName.Substring(0, sAxisName.Length - 1);
	            if (bRaw) {
	                fVal = Input.GetAxisRaw(sOrigName);
				}
				else {
					fVal = Input.GetAxis(sOrigName);
				}
	            // "+" keeps only the positive half and "-" keeps only the negative half. For
	            // example, -0.5 on a "+" binding gives 0.
	            if ((sDirection == "+")) {
	                if (fVal < 0) {
	                    fVal = 0;
					}
	            }
	            else if (sDirection == "-") {
	                if (fVal > 0) {
	                    fVal = 0;
					}
	            }
	        }
	        else {
				if (bRaw) {
		            fVal = Input.GetAxisRaw(sAxisName);
				}
				else {
					fVal = Input.GetAxis(sAxisName);
				}
			}
	        //Dead zone setting
	        if (Mathf.Abs(fVal) < fDeadZone) {
	            fVal = 0;
	        }
	        //Inverted setting
	        if ((bInverted)) {
	            fVal = -fVal;
			}
	        return fVal;
	    }

		//Clears all keys and mokkeys
		public static void ClearAll () {
			m_Keys.Clear ();
			m_MaskKey.Clear ();
		}

		//Initializes the sInput. NEEDED BEFORE ANY OF THIS WORKS.
		public static void Init() {
			// Guarded so a second Start or an explicit call does not append the joystick axis
			// names a second time.
			if (m_Inited) return;
			m_DrawRect = new Rect ();
			String sCurrName = string.Empty;
			for (int nJoystick = 1; nJoystick <= m_NumJoysticks; nJoystick++) {
				for (int nAxis = 1; nAxis <= 10; nAxis++) {
					// This builds m_NumJoysticks times 10 names, "JS1 Axis 1" through "JS4 Axis
					// 10", which are polled during joystick axis rebinding.
					sCurrName = "JS"+nJoystick+" Axis "+nAxis;
					m_AxesNames.Add (sCurrName);
				}
			}
			InitCursor();
			// Only keys and masks are cleared here. Axis and virtual axis records are kept.
			ClearAll();
			m_Inited = true;
		}
		
		//Checks for joystick axes and buttons to change.
		public static void ChangeJoystick(string sAction, bool bJoyAx, bool bJoyBut) {
			if (!bJoyAx && !bJoyBut) {
				Debug.LogError("sInput Error: ChangeJoystick() must have one parameter true.");
				return;
			}
			// These flags replace any pending rebind, so only the latest request is served.
			m_Change = true;
			m_ChangeAction = sAction;
			m_ChangeJoystickAxis = bJoyAx;
			m_ChangeJoystickButton = bJoyBut;
			m_ChangeMouseAxis = false;
			m_ChangeMouseButton = false;
			m_ChangeKey = false;
			// This makes Update skip the current frame, so the triggering input is not taken as
			// the binding.
			m_ChangeFirst = true;
		}

		//Checks for mouse axes and buttons, keyboard keys to change.
		public static void ChangeKeyboard(string sAction, bool bMouseAxis, bool bMouseButton, bool bKey) {
			if (!bMouseAxis && !bMouseButton && !bKey) {
				Debug.LogError("sInput Error: ChangeKeyboard() must have one parameter true.");
				return;
			}
			m_Change = true;
			m_ChangeAction = sAction;
			m_ChangeJoystickAxis = false;
			m_ChangeJoystickButton = false;
			m_ChangeMouseAxis = bMouseAxis;
			m_ChangeMouseButton = bMouseButton;
			m_ChangeKey = bKey;
			// The pointer position is recorded so that mouse axis capture measures movement from
			// this point.
			m_ChangeMousePosition = Input.mousePosition;
			m_ChangeFirst = true;
		}
		
		//Checks for mouse axes and buttons, keyboard keys and joystick axes and buttons to change.
		public static void ChangeKey(string sAction, bool bMouseAxis, bool bMouseButton, bool bJoyAx, bool bJoyBut, bool bKey) {
			if (!bMouseAxis && !bMouseButton && !bKey && !bJoyAx && !bJoyBut) {
				Debug.LogError("sInput Error: ChangeKey() must have one parameter true.");
				return;
			}
			m_Change = true;
			m_ChangeAction = sAction;
			m_ChangeJoystickAxis = bJoyAx;
			m_ChangeJoystickButton = bJoyBut;
			m_ChangeMouseAxis = bMouseAxis;
			m_ChangeMouseButton = bMouseButton;
			m_ChangeKey = bKey;
			m_ChangeMousePosition = Input.mousePosition;
			m_ChangeFirst = true;
		}
		
		//Are we waiting for a player input?
		public static bool WaitForChange() {
			return m_Change;
		}
		
		//Stop waiting for a player input.
		public static void CancelChange() {
			m_Change = false;
			m_ChangeAction = string.Empty;
			m_ChangeJoystickAxis = false;
			m_ChangeJoystickButton = false;
			m_ChangeMouseAxis = false;
			m_ChangeMouseButton = false;
			m_ChangeKey = false;
		}
		
	    // Returns if the keycode is masked.
	    public static bool IsMasked(KeyCode nKey) {
	        for (int nItem = 0; nItem < m_MaskKey.Count; nItem++) {
	            if (m_MaskKey[nItem] == nKey) {
	                return true;
	            }
	        }
	        return false;
	    }
		
		//Mask or unmask a key
	    public static void Mask(KeyCode nKey, bool bMask = true) {
	        if (bMask) {
	            for (int i = 0; i < m_MaskKey.Count; i++) {
	                if (m_MaskKey[i] == nKey) {
	                    return;
	                }
	            }
	            // The mask list holds each code at most once, so a single unmask removes it
	            // completely.
	            m_MaskKey.Add(nKey);
	        }
	        else {
	            for (int i = 0; i < m_MaskKey.Count; i++) {
	                if (m_MaskKey[i] == nKey) {
	                    m_MaskKey.RemoveAt(i);
	                    return;
	                }
	            }
	        }
	    }
		
		//Sets a key to be used as a button for a given action.
		public static void  SetKey ( string sAction, KeyCode nKey) {
	        for (int nAxis = 0; nAxis < m_Axes.Count; nAxis++) {
	            if (m_Axes[nAxis].sAction == sAction) {
	                m_Axes.RemoveAt(nAxis) ;
	            }
	        }
	        if ((!m_AllowDuplicatesStatic)) {
	            // Unless duplicates are allowed, the key is taken away from the first record that
	            // used it, and that record is left as KeyCode.None.
	            RemoveKey(nKey);
	        }
			//Overwrite the action if it already exists
			for (int nKeys = 0; nKeys < m_Keys.Count; nKeys++) {
				if (m_Keys[nKeys].sAction == sAction) {
					m_Keys[nKeys].nKey = nKey;
					// The edge state is reset so a key that is already held does not fire
					// GetPressed or GetReleased through the old record.
					m_Keys[nKeys].bIsDown = false;
					m_Keys[nKeys].bWasDown = false;
					return;
				}
			}
			KeyBtnRecord newKey = new KeyBtnRecord();
			newKey.sAction = sAction;
			newKey.nKey = nKey;
			newKey.bIsDown = false;
			newKey.bWasDown = false;
	        m_Keys.Add(newKey);
	        return;
		}
		
		//Overloaded SetKey for .NET 3.5, since nKey can now be Enum.Parsed from a string.
		public static void  SetKey ( string sAction, string sKey) {
			// Enum.Parse is case-sensitive here and throws for a name that is not a KeyCode.
			SetKey(sAction, (KeyCode)((int)Enum.Parse (typeof (KeyCode), sKey)));
		}
	
		//Sets an action to be a virtual axis, using 3 actions as parameters.
		public static void  SetAxisVirtualAxis ( string sAction, string sActionAxis, bool bInverted = false) {
			//If the action has a +/- at the end, strip it
			if (sActionAxis.Length > 0) {
				// The direction suffix is dropped because Get resolves sActionAxis as an action
				// name. For example, "JS1 Axis 2+" becomes "JS1 Axis 2", which has no axis record
				// and so falls through to the full Unity axis.
				if ((sActionAxis.Substring(sActionAxis.Length - 1) == "+") || (sActionAxis.Substring(sActionAxis.Length - 1) == "-")) {
					sActionAxis = sActionAxis.Substring(0, sActionAxis.Length - 1);
				}
			}
			//Overwrite the action if it already exists
			for (int nVirtAxis = 0; nVirtAxis < m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					m_VirtualAxes[nVirtAxis].sActionNegative = string.Empty;
					m_VirtualAxes[nVirtAxis].sActionPositive = string.Empty;
					// Passing "None" leaves the axis empty, which GetInputName still reports as
					// "None".
					if (sActionAxis == m_ErrorName) {
						m_VirtualAxes[nVirtAxis].sActionAxis = string.Empty;
					}
					else {
						m_VirtualAxes[nVirtAxis].sActionAxis = sActionAxis;
					}
					return;
				}
			}
			VirtualAxisRecord newVirtAx = new VirtualAxisRecord();
			newVirtAx.sAction = sAction;
			newVirtAx.sActionNegative = string.Empty;
			newVirtAx.sActionPositive = string.Empty;
			newVirtAx.sActionAxis = (sActionAxis == m_ErrorName) ? string.Empty : sActionAxis;
	        m_VirtualAxes.Add(newVirtAx);
	        return;
		}
		
		//Sets an action to be a virtual axis, using 2 actions as parameters.
		public static void  SetKeyVirtualAxis ( string sAction, string sActionNegative, string sActionPositive) {
			//Overwrite the action if it already exists
			for (int nVirtAxis = 0; nVirtAxis < m_VirtualAxes.Count; nVirtAxis++) {
				if (m_VirtualAxes[nVirtAxis].sAction == sAction) {
					//When setting a positive and negative action, set sActionAxis to empty string!
					m_VirtualAxes[nVirtAxis].sActionNegative = sActionNegative;
					m_VirtualAxes[nVirtAxis].sActionPositive = sActionPositive;
					// A virtual axis is either a key pair or an axis. Setting the pair clears the
					// axis so the two modes do not add together in Get.
					m_VirtualAxes[nVirtAxis].sActionAxis = string.Empty;
					return;
				}
			}
			VirtualAxisRecord newVirtAx = new VirtualAxisRecord();
			newVirtAx.sAction = sAction;
			newVirtAx.sActionNegative = sActionNegative;
			newVirtAx.sActionPositive = sActionPositive;
			newVirtAx.sActionAxis = string.Empty;
	        m_VirtualAxes.Add(newVirtAx);
	        return;
		}
	    
	    //this is just called for compatibilty with the touch calls in Unity free, but nothing is
		//ever touched so it returns 0 (NO TOUCHES)
	    public static int GetTouches() {
	        return 0;
	    }

		//this is just called for compatibilty with the touch calls in Unity free, but nothing is
		//ever touched so it returns 0f (NO TOUCHES)
		public static float GetPinch() {
		    return 0;
		}
		
		#region wrappers for Unity Input wanna-be syntax - all return lower case calls respectively.
			public static bool GetButtonUp (string sAction) {return GetReleased (sAction);}
			public static bool GetKeyUp (string sAction) {return GetReleased (sAction);}
			//While it's trivial to mask a key, this allows you to forbid it without having to set sInput as if it should be masked.
			public static void ForbidKey (KeyCode nKey) {Mask (nKey);}
			public static bool GetButton (string sAction) {return GetHeldDown(sAction);}
			public static bool GetButtonDown (string sAction) {return GetPressed (sAction);}
			public static bool GetKey(string sAction) {return GetHeldDown(sAction);}
			public static bool GetKeyDown(string sAction) {return GetPressed (sAction);}
			public static string GetText (string sAction) {return GetInputName (sAction);}
			public static float GetAxis (string sAction) {return GetAxisValue (sAction);}
			public static float GetAxisRaw (string sAction) {return GetAxisValue (sAction, true);}
		#endregion
	}
