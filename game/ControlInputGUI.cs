/*
 * Shows one rebindable control's current binding as a scaled text label and lets the player click
 * it to capture a new binding. SetText turns the binding name from sInput into display text and
 * calls UpdateSettings, which sizes and places the label and its click area for the current
 * resolution. Update runs a small state machine: first-time setup once the InputHandler is ready,
 * waiting for a captured input, and reloading after another instance finished a capture. The
 * static m_ChangingKey flag is shared by every instance, so only one capture runs at a time. OnGUI
 * draws the label and refreshes it when the language or input mode changes.
 */
using UnityEngine;

public class ControlInputGUI : MonoBehaviour
{
	/// <summary>
	/// Picks which point of the label box sits on the offset point: Left/Top shift nothing, Center
	/// shifts back by half the size, Right/Bottom by the full size.
	/// </summary>
	public enum Alignment
	{
		TopLeft,
		TopCenter,
		TopRight,
		CenterLeft,
		CenterCenter,
		CenterRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	/// <summary>
	/// Screen point added after alignment: Left/Top add 0, Middle adds half the screen size,
	/// Right/Bottom add the full screen size.
	/// </summary>
	public enum AlignmentScreenpoint
	{
		TopLeft,
		TopMiddle,
		TopRight,
		MiddleLeft,
		MiddleMiddle,
		MiddleRight,
		BottomLeft,
		BottomMiddle,
		BottomRight
	}

	public string m_ControlName = string.Empty;

	public bool m_Primary = true;

	public bool m_UseMouseAxes;

	public bool m_UseMouseButtons;

	public bool m_UseGamepadAxes = true;

	public bool m_UseGamepadButtons = true;

	public bool m_UseKeyboard = true;

	private Rect m_Rect;

	/// <summary>
	/// Click area tested by HitTest; UpdateSettings rebuilds it each time the label is laid out.
	/// </summary>
	private Rect m_HitRect = new Rect(-1f, -1f, -1f, -1f);

	private string m_DisplayText;

	private GUIStyle m_TextStyle = new GUIStyle();

	private string m_Text = string.Empty;

	public bool m_Translate;

	private LanguageCode m_CurrentLang;

	private ShowHide m_ShowHide;

	private bool m_ClickDown;

	private int m_LastWidth;

	private int m_LastHeight;

	private bool m_Inited;

	/// <summary>
	/// Static, so it is shared across all instances: while any label is capturing, the other labels
	/// ignore the mouse and mark themselves dirty.
	/// </summary>
	public static bool m_ChangingKey;

	/// <summary>
	/// True on this instance only, from the click that starts a capture until an allowed binding
	/// arrives.
	/// </summary>
	private bool m_Waiting;

	/// <summary>
	/// Makes Update re-read the binding from sInput and re-apply it to the InputHandler on a frame
	/// when no capture is running.
	/// </summary>
	private bool m_Dirty;

	private InputHandler m_InputHandler;

	/// <summary>
	/// Input mode seen on the last SetText; OnGUI compares it against the handler's current mode to
	/// notice a switch.
	/// </summary>
	private bool m_UsingKeyboard;

	/// <summary>
	/// Captured names that are rejected; matching is exact and case-sensitive, and a rejected
	/// capture is restarted.
	/// </summary>
	private string[] m_ProhibitedKeys = new string[12]
	{
		"Alpha0", "Alpha1", "Alpha2", "Alpha3", "Alpha4", "Alpha5", "Alpha6", "Alpha7", "Alpha8", "Alpha9",
		"Escape", "None"
	};

	public bool m_ItemEnabled = true;

	public Vector2 m_Offset = new Vector2(0f, 0f);

	public Alignment m_Align = Alignment.TopLeft;

	public AlignmentScreenpoint m_ScreenpointToAlign;

	public string m_FontName = "MENU_FONT_DEFAULT";

	public int m_FontSize = 12;

	public string m_FontMultiplier = "MENU_FONT_MULT";

	public FontStyle m_FontStyle;

	public int m_Depth;

	public GameObject m_ClickMsg;

	/// <summary>
	/// A -1 field means "use the label rect" for that part of the hit area; any other x or y only
	/// acts as a flag, and width/height are scaled by the resolution factor.
	/// </summary>
	public Rect m_SelectRect = new Rect(-1f, -1f, -1f, -1f);

	public Texture2D m_DebugTexture;

	public void Start()
	{
		m_ShowHide = GetComponent<ShowHide>();
		// Needs a scene object named "_FPSPlayer" that carries an InputHandler.
		m_InputHandler = GameObject.Find("_FPSPlayer").GetComponent<InputHandler>();
		// If the handler is not ready yet, the first Update that finds it ready does this setup
		// instead.
		if (m_InputHandler.IsInitialized())
		{
			SetText(sInput.GetText(m_ControlName));
			m_Inited = true;
		}
		m_ClickMsg.SetActive(false);
	}

	/// <summary>
	/// Lays out the label for the current resolution against a 1920x1080 reference, using the
	/// smaller ratio so the text never outgrows either axis. Example: at 1280x1024 the ratios are
	/// 0.667 and 0.948, so the scale is 0.667. With the 12-point default and a multiplier of 1, the
	/// font size is round(8.0) = 8.
	/// </summary>
	public void UpdateSettings()
	{
		float x = 0f;
		float y = 0f;
		float xRatio = Screen.width / 1920f;
		float yRatio = Screen.height / 1080f;
		m_LastWidth = Screen.width;
		m_LastHeight = Screen.height;
		float scale;
		if (xRatio < yRatio)
		{
			scale = xRatio;
		}
		else
		{
			scale = yRatio;
		}
		x += m_Offset.x * scale;
		y += m_Offset.y * scale;
		// The scaled offset is kept before alignment changes it, because the custom hit area is
		// centred on this point.
		float offsetX = x;
		float offsetY = y;
		// The multiplier string is parsed with the invariant culture, so a decimal point parses
		// the same under every system locale.
		float fontMult = float.Parse(Language.Get(m_FontMultiplier), System.Globalization.CultureInfo.InvariantCulture);
		m_TextStyle.font = Resources.Load("font/" + Language.Get(m_FontName)) as Font;
		m_TextStyle.fontSize = (int)Mathf.Round(m_FontSize * scale * fontMult);
		m_TextStyle.fontStyle = m_FontStyle;
		m_TextStyle.wordWrap = false;
		Vector2 size = m_TextStyle.CalcSize(new GUIContent(m_DisplayText));
		// The box is never smaller than three "M"s, so a short or empty name still gets a usable
		// click target.
		Vector2 minSize = m_TextStyle.CalcSize(new GUIContent("MMM"));
		if (size.x < minSize.x)
		{
			size.x = minSize.x;
		}
		if (size.y < minSize.y)
		{
			size.y = minSize.y;
		}
		switch (m_Align)
		{
		case Alignment.TopLeft:
			m_TextStyle.alignment = TextAnchor.UpperLeft;
			break;
		case Alignment.TopCenter:
			x -= size.x * 0.5f;
			m_TextStyle.alignment = TextAnchor.UpperCenter;
			break;
		case Alignment.TopRight:
			x -= size.x;
			m_TextStyle.alignment = TextAnchor.UpperRight;
			break;
		case Alignment.CenterLeft:
			y -= size.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleLeft;
			break;
		case Alignment.CenterCenter:
			x -= size.x * 0.5f;
			y -= size.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleCenter;
			break;
		case Alignment.CenterRight:
			x -= size.x;
			y -= size.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleRight;
			break;
		case Alignment.BottomLeft:
			y -= size.y;
			m_TextStyle.alignment = TextAnchor.LowerLeft;
			break;
		case Alignment.BottomCenter:
			x -= size.x * 0.5f;
			y -= size.y;
			m_TextStyle.alignment = TextAnchor.LowerCenter;
			break;
		case Alignment.BottomRight:
			x -= size.x;
			y -= size.y;
			m_TextStyle.alignment = TextAnchor.LowerRight;
			break;
		}
		switch (m_ScreenpointToAlign)
		{
		case AlignmentScreenpoint.TopLeft:
			m_Rect = new Rect(x, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.TopMiddle:
			m_Rect = new Rect(x + Screen.width * 0.5f, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.TopRight:
			m_Rect = new Rect(x + Screen.width, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleLeft:
			m_Rect = new Rect(x, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleMiddle:
			m_Rect = new Rect(x + Screen.width * 0.5f, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleRight:
			m_Rect = new Rect(x + Screen.width, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomLeft:
			m_Rect = new Rect(x, y + Screen.height, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomMiddle:
			m_Rect = new Rect(x + Screen.width * 0.5f, y + Screen.height, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomRight:
			m_Rect = new Rect(x + Screen.width, y + Screen.height, size.x, size.y);
			break;
		}
		// Hit area width and height come from the label rect unless m_SelectRect gives a size,
		// which is then scaled like the font.
		if (m_SelectRect.width == -1f)
		{
			m_HitRect.width = m_Rect.width;
		}
		else
		{
			m_HitRect.width = m_SelectRect.width * scale;
		}
		if (m_SelectRect.height == -1f)
		{
			m_HitRect.height = m_Rect.height;
		}
		else
		{
			m_HitRect.height = m_SelectRect.height * scale;
		}
		if (m_SelectRect.x == -1f)
		{
			m_HitRect.x = m_Rect.x;
		}
		else
		{
			// A custom hit area is centred on the scaled offset alone, before the alignment shift
			// and without the screen-point anchor.
			m_HitRect.x = offsetX - m_HitRect.width * 0.5f;
		}
		if (m_SelectRect.y == -1f)
		{
			m_HitRect.y = m_Rect.y;
		}
		else
		{
			m_HitRect.y = offsetY - m_HitRect.height * 0.5f;
		}
	}

	/// <summary>
	/// Stores the raw binding in m_Text and builds m_DisplayText from it. Null or empty input
	/// clears both and skips layout.
	/// </summary>
	public void SetText(string pText)
	{
		if (!string.IsNullOrEmpty(pText))
		{
			m_Text = pText;
			if (m_Translate)
			{
				// Placeholders such as the "waiting" dots and "(?)", and one-character strings,
				// are shown as they are without translation.
				if (pText.Length > 1 && pText != ". . ." && pText != "? ? ?" && pText != "(?)")
				{
					m_DisplayText = Language.Get(pText);
					// Text carrying the "#!#" prefix has its first three and last three characters
					// removed, and joystick names are then shortened. For example,
					// "Joystick1Button3" becomes "JSButton3" and then "JS Btn 3".
					if (m_DisplayText.Length > 3 && m_DisplayText.Substring(0, 3) == "#!#")
					{
						m_DisplayText = m_DisplayText.Substring(3, m_DisplayText.Length - 6);
						if (m_DisplayText.Length > 8 && m_DisplayText.Substring(0, 8) == "Joystick")
						{
							m_DisplayText = "JS" + m_DisplayText.Substring(9, m_DisplayText.Length - 9);
						}
						else if (m_DisplayText.Length > 3 && m_DisplayText.Substring(0, 3) == "Joy")
						{
							m_DisplayText = "JS" + m_DisplayText.Substring(4, m_DisplayText.Length - 4);
						}
						if (m_DisplayText.Length > 8 && m_DisplayText.Substring(0, 8) == "JSButton")
						{
							m_DisplayText = "JS Btn " + m_DisplayText.Substring(8, m_DisplayText.Length - 8);
						}
						if (m_DisplayText.Length > 7 && m_DisplayText.Substring(0, 7) == "JS Axis")
						{
							m_DisplayText = "JS " + m_DisplayText.Substring(7, m_DisplayText.Length - 7);
						}
					}
				}
				else
				{
					m_DisplayText = pText;
				}
				// The language in use is recorded so OnGUI can redo the text after a language
				// switch; untranslated text records English.
				m_CurrentLang = Language.CurrentLanguage();
			}
			else
			{
				m_DisplayText = pText;
				m_CurrentLang = LanguageCode.ENGLISH;
			}
			// A '|' in the text marks a line break; the pieces are joined with newlines.
			string[] lines = m_DisplayText.Split("|"[0]);
			m_DisplayText = lines[0];
			for (int i = 1; i < lines.Length; i++)
			{
				m_DisplayText = m_DisplayText + "\n" + lines[i];
			}
			if (m_DisplayText.Length > 0)
			{
				UpdateSettings();
			}
		}
		else
		{
			m_Text = string.Empty;
			m_DisplayText = string.Empty;
		}
		// Runs on both branches, so the cached input mode always matches the last refresh.
		m_UsingKeyboard = m_InputHandler.GetUseKeyboard();
	}

	public void OnGUI()
	{
		if (!m_ShowHide.GetShow())
		{
			return;
		}
		// Text and layout are rebuilt when the language or input mode changes. A resolution change
		// only triggers a rebuild when running in the editor.
		if ((Application.isEditor && (m_LastWidth != Screen.width || m_LastHeight != Screen.height)) || m_CurrentLang != Language.CurrentLanguage() || m_UsingKeyboard != m_InputHandler.GetUseKeyboard())
		{
			SetText(sInput.GetText(m_ControlName));
		}
		// The GUI matrix is saved and then restored around drawing, so the shared GUI state is
		// left as it was found.
		Matrix4x4 matrix = GUI.matrix;
		GUI.depth = m_Depth;
		if (m_DebugTexture != null)
		{
			// If a debug texture is set, it fills the hit area so the click target can be seen.
			GUI.DrawTexture(m_HitRect, m_DebugTexture);
		}
		GUI.Label(m_Rect, m_DisplayText, m_TextStyle);
		GUI.matrix = matrix;
	}

	public bool HitTest(Vector2 vPosition)
	{
		return m_HitRect.Contains(vPosition);
	}

	public bool ProhibitedKey(string key)
	{
		foreach (string prohibitedKey in m_ProhibitedKeys)
		{
			if (key == prohibitedKey)
			{
				return true;
			}
		}
		return false;
	}

	public void SetDirty()
	{
		m_Dirty = true;
	}

	/// <summary>
	/// State order each frame: deferred setup, then exactly one of capture-in-progress, another
	/// label capturing, or dirty reload; after that, the mouse handling and text colour.
	/// </summary>
	public void Update()
	{
		bool suppressMouse = false;
		if (!m_Inited && m_InputHandler.IsInitialized())
		{
			string inputName = sInput.GetText(m_ControlName);
			SetText(inputName);
			if (m_UseGamepadAxes)
			{
				m_InputHandler.ChangeAxis(m_ControlName, inputName);
			}
			else
			{
				m_InputHandler.ChangeKey(m_ControlName, inputName);
			}
			m_Inited = true;
		}
		if (m_Waiting)
		{
			string inputName = sInput.GetText(m_ControlName);
			// A prohibited capture restarts capture through sInput. A result of "(?)" means
			// nothing has been captured yet, so the label keeps waiting.
			if (ProhibitedKey(inputName))
			{
				sInput.ChangeKey(m_ControlName, m_UseMouseAxes, m_UseMouseButtons, m_UseGamepadAxes, m_UseGamepadButtons, m_UseKeyboard);
			}
			else if (inputName != "(?)")
			{
				// An accepted binding is shown, applied as an axis or a key depending on
				// m_UseGamepadAxes, and the capture ends for all instances.
				SetText(inputName);
				if (m_UseGamepadAxes)
				{
					m_InputHandler.ChangeAxis(m_ControlName, inputName);
				}
				else
				{
					m_InputHandler.ChangeKey(m_ControlName, inputName);
				}
				m_Waiting = false;
				m_ChangingKey = false;
				m_ClickMsg.SetActive(false);
				// Ignores the mouse for the rest of this frame, so the input just captured cannot
				// start a new capture right away.
				suppressMouse = true;
				// When not in keyboard mode, four paired controls also bind their opposite action.
				// The last character of the binding is taken as the direction and flipped: a
				// Forward binding ending in "+" gives Backward the same name ending in "-".
				if (!m_InputHandler.GetUseKeyboard())
				{
					if (m_ControlName == "Forward")
					{
						if (inputName.Substring(inputName.Length - 1, 1) == "+")
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "-";
						}
						else
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "+";
						}
						m_InputHandler.ChangeAxis("Backward", inputName);
					}
					else if (m_ControlName == "StrafeLeft")
					{
						if (inputName.Substring(inputName.Length - 1, 1) == "+")
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "-";
						}
						else
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "+";
						}
						m_InputHandler.ChangeAxis("StrafeRight", inputName);
					}
					else if (m_ControlName == "MouseUp")
					{
						if (inputName.Substring(inputName.Length - 1, 1) == "+")
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "-";
						}
						else
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "+";
						}
						m_InputHandler.ChangeAxis("MouseDown", inputName);
					}
					else if (m_ControlName == "MouseLeft")
					{
						if (inputName.Substring(inputName.Length - 1, 1) == "+")
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "-";
						}
						else
						{
							inputName = inputName.Substring(0, inputName.Length - 1) + "+";
						}
						m_InputHandler.ChangeAxis("MouseRight", inputName);
					}
				}
			}
		}
		else if (m_ChangingKey)
		{
			// Another label is capturing; once it finishes, this label reloads, because the new
			// binding may have changed the shared bindings.
			m_Dirty = true;
			suppressMouse = true;
		}
		else if (m_Dirty)
		{
			string inputName = sInput.GetText(m_ControlName);
			SetText(inputName);
			if (m_UseGamepadAxes)
			{
				m_InputHandler.ChangeAxis(m_ControlName, inputName);
			}
			else
			{
				m_InputHandler.ChangeKey(m_ControlName, inputName);
			}
			m_Dirty = false;
			suppressMouse = true;
		}
		// A hidden label still finishes its state work above but skips the mouse handling and
		// colour.
		if (!m_ShowHide.GetShow())
		{
			return;
		}
		bool buttonDown;
		bool buttonUp;
		bool buttonHeld;
		if (suppressMouse)
		{
			buttonDown = false;
			buttonUp = false;
			buttonHeld = false;
		}
		else
		{
			buttonDown = Input.GetMouseButtonDown(0);
			buttonUp = Input.GetMouseButtonUp(0);
			buttonHeld = Input.GetMouseButton(0);
		}
		Color textColor = Color.white;
		Vector3 mousePosition = Input.mousePosition;
		// Mouse positions count from the bottom, while GUI rects count from the top, so y is
		// flipped before the hit test.
		mousePosition.y = Screen.height - mousePosition.y;
		// Disabled labels are grey. Labels that are waiting, hovered or pressed are dark red. Any
		// other label is white.
		if (!m_ItemEnabled)
		{
			textColor.r = 0.4f;
			textColor.g = 0.4f;
			textColor.b = 0.4f;
		}
		else if (m_Waiting)
		{
			textColor.r = 0.4f;
			textColor.g = 0f;
			textColor.b = 0f;
		}
		else if (!m_ChangingKey && HitTest(mousePosition))
		{
			// A click only counts when both press and release land on the hit area.
			if (buttonDown)
			{
				m_ClickDown = true;
				textColor.r = 0.4f;
				textColor.g = 0f;
				textColor.b = 0f;
			}
			else if (m_ClickDown)
			{
				if (buttonUp)
				{
					// Starts a capture in sInput with this control's allowed device types, and
					// shows the waiting text and the click prompt.
					sInput.ChangeKey(m_ControlName, m_UseMouseAxes, m_UseMouseButtons, m_UseGamepadAxes, m_UseGamepadButtons, m_UseKeyboard);
					SetText(". . .");
					m_Waiting = true;
					m_ChangingKey = true;
					m_ClickMsg.SetActive(true);
				}
				if (buttonHeld)
				{
					textColor.r = 0.4f;
					textColor.g = 0f;
					textColor.b = 0f;
				}
			}
			else
			{
				textColor.r = 0.4f;
				textColor.g = 0f;
				textColor.b = 0f;
			}
		}
		m_TextStyle.normal.textColor = textColor;
		// Any release clears the pressed state, even away from the label, so a press that was
		// dragged off does not fire later.
		if (buttonUp)
		{
			m_ClickDown = false;
		}
	}
}
