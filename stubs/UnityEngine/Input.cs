// Stand-in for the game engine (UnityEngine): keyboard, mouse and joystick input, set each frame
// by the host through Input.SetHostState.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keyboard keys lie between None and Mouse0; Mouse0..Mouse6 and Joystick1Button0..Joystick4Button19
	// each lie in one run, as the engine numbers them.
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39,
		LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
		Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
		JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
		JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
		JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button6, Joystick1Button7, Joystick1Button8, Joystick1Button9,
		Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13, Joystick1Button14,
		Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
		Joystick2Button0, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
		Joystick2Button5, Joystick2Button6, Joystick2Button7, Joystick2Button8, Joystick2Button9,
		Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13, Joystick2Button14,
		Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
		Joystick3Button0, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4,
		Joystick3Button5, Joystick3Button6, Joystick3Button7, Joystick3Button8, Joystick3Button9,
		Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13, Joystick3Button14,
		Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
		Joystick4Button0, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4,
		Joystick4Button5, Joystick4Button6, Joystick4Button7, Joystick4Button8, Joystick4Button9,
		Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13, Joystick4Button14,
		Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19
	}

	public static class Input
	{
		static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Prev = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
		static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
		static Dictionary<string, float> s_NextAxes = new Dictionary<string, float>();
		static Vector2 s_GuiMouse;
		static Vector2 s_NextGuiMouse;

		// The host's input for the next frame: keys and mouse buttons held, the mouse in GUI
		// coordinates (y down), and axis values by name.
		public static void SetHostState(IEnumerable<KeyCode> held, Vector2 guiMousePosition, Dictionary<string, float> axes)
		{
			s_Next = new HashSet<KeyCode>(held);
			s_NextGuiMouse = guiMousePosition;
			s_NextAxes = axes == null ? new Dictionary<string, float>() : new Dictionary<string, float>(axes);
		}

		internal static void BeginFrame()
		{
			s_Prev = s_Held;
			s_Held = s_Next;
			s_Axes = s_NextAxes;
			s_GuiMouse = s_NextGuiMouse;
		}

		internal static Vector2 guiMousePosition
		{
			get { return s_GuiMouse; }
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_Prev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_Prev.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode key in s_Held)
				{
					if (!s_Prev.Contains(key))
					{
						return true;
					}
				}
				return false;
			}
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(s_GuiMouse.x, Screen.height - s_GuiMouse.y, 0f); }
		}

		// The axes set up in the engine's input settings; any other name is an error there too.
		static bool Known(string axisName)
		{
			return axisName == "Mouse X" || axisName == "Mouse Y" || axisName == "Mouse ScrollWheel"
				|| axisName == "Horizontal" || axisName == "Vertical"
				|| (axisName.StartsWith("JS") && axisName.Contains(" Axis "));
		}

		public static float GetAxis(string axisName)
		{
			if (!Known(axisName))
			{
				throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
			float value;
			return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Gives exactly what GetAxis gives in this stub, the host's value with no smoothing,
		/// whereas in Unity GetAxis smooths keyboard and joystick axes and only GetAxisRaw returns
		/// the unsmoothed value.
		/// </summary>
		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}
	}
}
