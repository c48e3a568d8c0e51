/*
 * Draws a menu label showing one of two option keys and keeps the keyboard and joystick menu
 * objects in step with InputHandler's use-keyboard setting. Start syncs from InputHandler if it is
 * ready; otherwise Update repeats that sync each frame until it is. SetText translates the key and
 * calls UpdateSettings, which builds the label rect and the hit rect. Update flips the setting on
 * a press and then a release over the hit rect, and picks the colour OnGUI draws with.
 */
using UnityEngine;

public class ToggleController : MonoBehaviour {

	public enum Alignment
	{
		TopLeft      = 0,
		TopCenter    = 1,
		TopRight     = 2,
		CenterLeft   = 3,
		CenterCenter = 4,
		CenterRight  = 5,
		BottomLeft   = 6,
		BottomCenter = 7,
		BottomRight  = 8
	}	
	public enum AlignmentScreenpoint
	{
		TopLeft      = 0,
		TopMiddle    = 1,
		TopRight     = 2,
		MiddleLeft   = 3,
		MiddleMiddle = 4,
		MiddleRight  = 5,
		BottomLeft   = 6,
		BottomMiddle = 7,
		BottomRight  = 8
	}
	
	public Alignment m_Align                     = Alignment.TopLeft;
	public AlignmentScreenpoint m_ScreenpointToAlign = AlignmentScreenpoint.TopLeft;
	/// <summary>
	/// Key shown while m_Toggle is true, with the keyboard menu active; m_OffOption is shown when
	/// it is false, with the joystick menu active.
	/// </summary>
	public string    m_OnOption                  = "MENU_CONTROL_KEYBOARD";
	public string    m_OffOption                 = "MENU_CONTROL_JOYSTICK";
	public bool      m_Toggle                    = true;
	public bool      m_ItemEnabled               = true;
	public bool      m_Translate                 = true;
	public Vector2   m_Offset                    = new Vector2 (0, 0);
	public string    m_FontName                  = "MENU_FONT_DEFAULT";
	public FontStyle m_FontStyle                 = FontStyle.Normal;
	public int       m_FontSize                  = 12;
	/// <summary>
	/// Translated through Language.Get and parsed with the invariant culture in UpdateSettings, so
	/// the translated value must use a period as decimal separator or float.Parse throws.
	/// </summary>
	public string    m_FontMultiplier            = "MENU_FONT_MULT";
	public int       m_Depth                     = 0;
	/// <summary>
	/// A component of -1 makes the hit rect reuse the label rect's value; a set width or height is
	/// scaled by mult, and any other x or y only switches to centring on the scaled offset.
	/// </summary>
	public Rect      m_SelectRect                = new Rect(-1,-1,-1,-1);

	public GameObject m_KeyboardMenu;
	public GameObject m_JoystickMenu;
	public Texture2D m_DebugTexture;

	private Rect        m_Rect          = new Rect(-1,-1,-1,-1);
	private Rect        m_HitRect       = new Rect(-1,-1,-1,-1);
	private GUIStyle    m_TextStyle     = new GUIStyle();
	private string      m_Text          = string.Empty;
	private string      m_DisplayText;
	private LanguageCode  m_CurrentLang;
	private ShowHide    m_ShowHide;
	/// <summary>
	/// Set by a press over the item and cleared by any release, so a toggle needs both the press
	/// and the release over it.
	/// </summary>
	private bool        m_ClickDown     = false;
	private int         m_LastWidth;
	private int         m_LastHeight;
	private bool		m_Inited		= false;
	private InputHandler m_InputHandler;
	
	// Initialization
	public void Start ()
	{
		m_ShowHide = gameObject.GetComponent<ShowHide>();
		m_InputHandler = GameObject.Find("_FPSPlayer").GetComponent<InputHandler>();

		
		if( m_InputHandler.IsInitialized() == true )
		{
			m_Toggle = m_InputHandler.GetUseKeyboard();		
			if( m_Toggle )
			{
				SetText( m_OnOption );
				m_KeyboardMenu.SetActive(true);
				m_JoystickMenu.SetActive( false );		
			}
			else
			{
				SetText( m_OffOption );
				m_KeyboardMenu.SetActive(false);
				m_JoystickMenu.SetActive( true );		
			}		
			m_Inited = true;
		}
	}

	// Internal menu settings function
	public void UpdateSettings ()
	{
		float posX = 0;
		float posY = 0;		
		// Save current window size
		float xZoom = Screen.width / 1920.0f;
		float yZoom = Screen.height / 1080.0f;		
		m_LastWidth = Screen.width;
		m_LastHeight = Screen.height;		

		// Account for window resizing
		float mult;		
		if (xZoom < yZoom)
		{
			mult = xZoom;
		}
		else
		{
			mult = yZoom;
		}		
		posX += m_Offset.x * mult;
		posY += m_Offset.y * mult;
		
		// Scaled offset before alignment shifts, used to centre a custom hit rect.
		float fX = posX;
		float fY = posY;
		
		// Define text alignment
		float multiplier = float.Parse(Language.Get(m_FontMultiplier), System.Globalization.CultureInfo.InvariantCulture);
		m_TextStyle.font = Resources.Load("font/"+Language.Get(m_FontName)) as Font;
		// For example, size 12 with mult 0.667 and a multiplier of 1.25 gives 10.
		m_TextStyle.fontSize = (int)Mathf.Round (m_FontSize * mult * multiplier);
		m_TextStyle.fontStyle = m_FontStyle;
		m_TextStyle.wordWrap=false;
		Vector2 text_extents = m_TextStyle.CalcSize( new GUIContent( m_DisplayText));
		// Moves the rect origin so the scaled offset lands on the chosen point of the text box,
		// and anchors text inside it to match; CenterCenter with extents (200, 40) shifts the
		// origin by (-100, -20).
		switch( m_Align )
		{
		case Alignment.TopLeft:
			m_TextStyle.alignment = TextAnchor.UpperLeft;
			break;
		case Alignment.TopCenter:
			posX -= text_extents.x * 0.5f;
			m_TextStyle.alignment = TextAnchor.UpperCenter;
			break;
		case Alignment.TopRight:
			posX -= text_extents.x;
			m_TextStyle.alignment = TextAnchor.UpperRight;
			break;
		case Alignment.CenterLeft:
			posY -= text_extents.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleLeft;
			break;
		case Alignment.CenterCenter:
			posX -= text_extents.x * 0.5f;
			posY -= text_extents.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleCenter;
			break;
		case Alignment.CenterRight:
			posX -= text_extents.x;
			posY -= text_extents.y * 0.5f;
			m_TextStyle.alignment = TextAnchor.MiddleRight;
			break;
		case Alignment.BottomLeft:
			posY -= text_extents.y;
			m_TextStyle.alignment = TextAnchor.LowerLeft;
			break;
		case Alignment.BottomCenter:
			posX -= text_extents.x * 0.5f;
			posY -= text_extents.y;
			m_TextStyle.alignment = TextAnchor.LowerCenter;
			break;
		case Alignment.BottomRight:
			posX -= text_extents.x;
			posY -= text_extents.y;
			m_TextStyle.alignment = TextAnchor.LowerRight;
			break;
		}

		// Set position of text element
		switch( m_ScreenpointToAlign )
		{
		case AlignmentScreenpoint.TopLeft:
			m_Rect = new Rect(posX,posY,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.TopMiddle:
			m_Rect = new Rect(posX + Screen.width * 0.5f,posY,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.TopRight:
			m_Rect = new Rect(posX  + Screen.width,posY,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.MiddleLeft:
			m_Rect = new Rect(posX,posY + Screen.height * 0.5f,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.MiddleMiddle:
			m_Rect = new Rect(posX + Screen.width * 0.5f,posY + Screen.height * 0.5f,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.MiddleRight:
			m_Rect = new Rect(posX + Screen.width,posY + Screen.height * 0.5f,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.BottomLeft:
			m_Rect = new Rect(posX,posY + Screen.height,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.BottomMiddle:
			m_Rect = new Rect(posX + Screen.width * 0.5f,posY + Screen.height,text_extents.x, text_extents.y);
			break;
		case AlignmentScreenpoint.BottomRight:
			m_Rect = new Rect(posX  + Screen.width,posY + Screen.height,text_extents.x, text_extents.y);
			break;
		}
		
		// Set hit test area for item
		if( m_SelectRect.width == -1)
			m_HitRect.width = m_Rect.width;
		else
			m_HitRect.width = m_SelectRect.width * mult;
		if( m_SelectRect.height == -1)
			m_HitRect.height = m_Rect.height;
		else
			m_HitRect.height = m_SelectRect.height * mult;
		// Centred on fX rather than taken from m_Rect, so a custom hit rect ignores both the
		// alignment shift and the screen point.
		if( m_SelectRect.x == -1)
			m_HitRect.x = m_Rect.x;
		else
			m_HitRect.x = fX - (m_HitRect.width * 0.5f);
		if( m_SelectRect.y == -1 )
			m_HitRect.y = m_Rect.y;
		else
			m_HitRect.y = fY - (m_HitRect.height * 0.5f);
	}
	/// <summary>
	/// Stores the key for later rebuilds, translates it when m_Translate is set, turns '|' into
	/// line breaks and relays out; null or empty clears both strings and leaves the old rects in
	/// place.
	/// </summary>
	public void SetText( string pText )
	{
		if (!string.IsNullOrEmpty(pText)) 
		{
			m_Text = pText;
			
			// Format text for display
			if( m_Translate )
			{
				m_DisplayText = Language.Get( pText );
				m_CurrentLang = Language.CurrentLanguage();
			}
			else
			{
				m_DisplayText = pText;
				// Untranslated text is stamped ENGLISH, so under any other language OnGUI's check
				// calls SetText again on every GUI event.
				m_CurrentLang = LanguageCode.ENGLISH;
			}
			
			// For example, "On|Off" becomes "On" and "Off" on two lines.
			string[] lines = m_DisplayText.Split(new[]{"|"},System.StringSplitOptions.None);
			m_DisplayText = lines[0];
			for( int i=1 ; i<lines.Length ; i++ )
				m_DisplayText += "\n" + lines[i];
			
			// A translation that comes back empty skips layout, leaving the rects from the
			// previous text.
			if( m_DisplayText.Length > 0) 
			{
				// Set up style options based on current text settings
				UpdateSettings();
			}
		} 
		else 
		{
			m_Text = string.Empty;
			m_DisplayText = string.Empty;
		}
	}
	
	// Draw toggle item
	public void OnGUI()
	{
		if( m_ShowHide.GetShow() )
		{
			// When in the editor, do a special style update every time the window is resized to update the text
			if( ( Application.isEditor && (( m_LastWidth != Screen.width ) || ( m_LastHeight != Screen.height ) ) ) ||
				( m_CurrentLang != Language.CurrentLanguage() ) )
			{
				SetText (m_Text);
			}
			GUI.depth = m_Depth;
			if( m_DebugTexture != null)
				GUI.DrawTexture( m_HitRect, m_DebugTexture );
			// Colour comes from m_TextStyle, set by Update earlier in the frame.
			GUI.Label(m_Rect, m_DisplayText, m_TextStyle);
		}
	}
	
	// Mouse hit test function
	public bool HitTest(Vector2 vPosition)
	{
		return m_HitRect.Contains(vPosition);
	}
	
	// Update function
	public void Update()
	{
		if( m_Inited == false )
		{
			if( m_InputHandler.IsInitialized() == true )
			{
				m_Toggle = m_InputHandler.GetUseKeyboard();
				if( m_Toggle )
				{
					SetText( m_OnOption );
					m_KeyboardMenu.SetActive(true);
					m_JoystickMenu.SetActive( false );		
				}
				else
				{
					SetText( m_OffOption );
					m_KeyboardMenu.SetActive(false);
					m_JoystickMenu.SetActive( true );		
				}
				m_Inited = true;
			}
		}

		// Special update code only occurs while menu is showing
		if( m_ShowHide.GetShow() )
		{
			// Cursor input tests
			bool bButtonPressed = sInput.GetCursorButtonPressed();
			bool bButtonReleased = sInput.GetCursorButtonReleased();
			bool bButtonHeldDown = sInput.GetCursorButtonHeldDown();
			Vector2 vPos = sInput.GetCursorPosition();
			// Reset to white each frame; the branches below only darken it.
			Color color = Color.white;
			
			if( m_ItemEnabled == false )
			{
				// Disabled items are 40% gray
				color.r = 0.4f;
				color.g = 0.4f;
				color.b = 0.4f;
			}
			else
			{
				// A press over the item arms m_ClickDown; a later release over it toggles; a
				// release elsewhere only disarms it through the reset below.
				if( HitTest( vPos ) ) // If mouse is over the item
				{
					if( bButtonPressed )
					{
						m_ClickDown = true;
						color.r = 0.4f; // turn the item red when cursor is being held down over it
						color.g = 0.0f;
						color.b = 0.0f;
					}
					else if( m_ClickDown ) // Only check for button released if the cursor was clicked down on the item
					{
						if( bButtonReleased )
						{
							// Toggle the value of the item
							m_InputHandler.Save();
							// InputHandler, the label and both menu objects are updated together
							// so they stay in agreement.
							m_Toggle = !m_Toggle;
							m_InputHandler.SetUseKeyboard( m_Toggle );
							if( m_Toggle )
							{
								SetText( m_OnOption );
								m_KeyboardMenu.SetActive(true);
								m_JoystickMenu.SetActive( false );		
							}
							else
							{
								SetText( m_OffOption );
								m_KeyboardMenu.SetActive(false);
								m_JoystickMenu.SetActive( true );	
							}
						}
						if( bButtonHeldDown )
						{
							color.r = 0.4f;	// Item remains red if cursor down
							color.g = 0.0f;
							color.b = 0.0f;						
						}
					}
					else // Special case is when you process a drag from slider over to item (down in slider, drag over and let go)
					{
						color.r = 0.4f;
						color.g = 0.0f;
						color.b = 0.0f;
					}
				}
			}
			// Runs after the toggle check, so the release that toggles also disarms the item.
			if( bButtonReleased ) // Reset click down if released
			{
				m_ClickDown = false;
			}
			m_TextStyle.normal.textColor = color;
		}
	}
}
