using UnityEngine;

//This script shouldn't be thought of as a stand alone thing to plop down in the scene
//and make work. For it to appear, it needs to be registered with the tooltip gui handler.

public class ToggleGUIItem : MonoBehaviour
{
	public Alignment					m_Align = Alignment.TopLeft;				//Where, on the screen, this thing aligns to.
	public AlignmentScreenpoint			m_ScreenpointToAlign = AlignmentScreenpoint.TopLeft;
	public FontStyle					m_FontStyle = FontStyle.Normal;

	public int							m_Depth = 0;								//The lower the number, the higher thing respect yo authoritay.
	public bool							m_Toggle = true;
	public bool							m_ItemEnabled = true;                       //true for interactable
	private bool m_Inited = false;
	public string						m_OnOption = "MENU_CONTROL_INVERTON";
	public string						m_OffOption = "MENU_CONTROL_INVERTOFF";
	public bool							m_Translate = true;							//Should this text be localized in some way?
	public Vector2						m_Offset = new Vector2( 0.0f, 0.0f );		//The offset from the m_ScreenpointToAlign where we should position ourselves.

	public Texture2D					m_DebugTexture;


	//Font and rendering related
	public string						m_FontName = "MENU_FONT_DEFAULT";	//The font filename.
	public int							m_FontSize = 12;					//The size of the font at normal resolutions.
	public string						m_FontMultiplier = "MENU_FONT_MULT";		//The resolution based font multiplier.

	private Rect						m_Rect = new Rect( 0.0f, 0.0f, 100.0f, 50.0f );
	public Rect							m_SelectRect = new Rect( -1.0f, -1.0f, -1.0f, -1.0f );
	private Rect						m_HitRect = new Rect( -1.0f, -1.0f, -1.0f, -1.0f );

	private string						m_DisplayText;			//The actual text
	private GUIStyle					m_TextStyle = new GUIStyle();

	private LanguageCode                m_CurrentLang = LanguageCode.ENGLISH;

	private ShowHide					m_ShowHide;
	private bool						m_ClickDown = false;

	private string						m_Text = string.Empty;
	private int							m_LastWidth = 0;		//Mainly to act as a trigger for when updates occur in the editor.
	private int							m_LastHeight = 0;		//Mainly to act as a trigger for when updates occur in the editor.

    private InputHandler                m_InputHandler;
    private bool m_UsingKeyboard;

	//==============================
	//Unity functions
	//==============================
	public void Start()
	{
		// Start may run before the input handler is ready; in that case Update picks up the saved
		// invert setting on the first frame the handler reports initialized.
		m_ShowHide = gameObject.GetComponent<ShowHide>();

        m_InputHandler = GameObject.Find("_FPSPlayer").GetComponent<InputHandler>();

        if (m_InputHandler.IsInitialized())
        {
            m_Toggle = m_InputHandler.GetInvertMouse();
            if (m_Toggle)
            {
                SetText(m_OnOption);
            }
            else
            {
                SetText(m_OffOption);
            }
            m_Inited = true;
        }
	}

	/// <summary>
	/// Recomputes the font size, the draw rect and the hit rect from the current resolution,
	/// language and display text. Must run again whenever any of these change.
	/// </summary>
	public void UpdateSettings()
	{
		float screenx = 0;
		float screeny = 0;

		//scale the thing we're placing by the current resolution
		float widthScale = Screen.width / 1920.0f;
		float heightScale = Screen.height / 1080.0f;
		m_LastWidth = Screen.width;
		m_LastHeight = Screen.height;
		float scale;
		// Uses the smaller of the two axis scales so the layout fits the screen without
		// stretching. For example, 1280x1024 gives 0.667 and 0.948, so the scale is 0.667.
		if( widthScale < heightScale ) {
			scale = widthScale;
		}
		else {
			scale = heightScale;
		}

		//position it based on the X, Y offsets and the size we want it to be.
		screenx += m_Offset.x * scale;
		screeny += m_Offset.y * scale;


		//Set up play test button.
		float offsetX = screenx;
		float offsetY = screeny;

		// float.Parse throws if the localized multiplier string is not a number, so every language
		// entry must hold a plain number.
		float fontMultiplier = float.Parse(Language.Get(m_FontMultiplier), System.Globalization.CultureInfo.InvariantCulture);

		m_TextStyle.font = Resources.Load("font/" + Language.Get(m_FontName)) as Font;
		// A 12 point font at 1280x720 with a multiplier of 1 becomes Round(12 * 0.667) = 8.
		m_TextStyle.fontSize = (int)(Mathf.Round(m_FontSize * scale * fontMultiplier));
		m_TextStyle.fontStyle = m_FontStyle;
		m_TextStyle.wordWrap = false;
		Vector2 s = m_TextStyle.CalcSize(new GUIContent(m_DisplayText));

		// Shifts the text origin by its measured size so the offset point lands on the chosen
		// corner, edge or centre of the text.
		switch (m_Align)
		{
			case Alignment.TopLeft:
				m_TextStyle.alignment = TextAnchor.UpperLeft;
				break;
			case Alignment.TopCenter:
				screenx -= s.x * 0.5f;
				m_TextStyle.alignment = TextAnchor.UpperCenter;
				break;
			case Alignment.TopRight:
				screenx -= s.x;
				m_TextStyle.alignment = TextAnchor.UpperRight;
				break;
			case Alignment.CenterLeft:
				screeny -= s.y * 0.5f;
				m_TextStyle.alignment = TextAnchor.MiddleLeft;
				break;
			case Alignment.CenterCenter:
				screenx -= s.x * 0.5f;
				screeny -= s.y * 0.5f;
				m_TextStyle.alignment = TextAnchor.MiddleCenter;
				break;
			case Alignment.CenterRight:
				screenx -= s.x;
				screeny -= s.y * 0.5f;
				m_TextStyle.alignment = TextAnchor.MiddleRight;
				break;
			case Alignment.BottomLeft:
				screeny -= s.y;
				m_TextStyle.alignment = TextAnchor.LowerLeft;
				break;
			case Alignment.BottomCenter:
				screenx -= s.x * 0.5f;
				screeny -= s.y;
				m_TextStyle.alignment = TextAnchor.LowerCenter;
				break;
			case Alignment.BottomRight:
				screenx -= s.x;
				screeny -= s.y;
				m_TextStyle.alignment = TextAnchor.LowerRight;
				break;
		}

		//Position the whole thing around either or center
		switch (m_ScreenpointToAlign)
		{
			case AlignmentScreenpoint.TopLeft:
				m_Rect = new Rect(screenx, screeny, s.x, s.y);
				break;
			case AlignmentScreenpoint.TopMiddle:
				m_Rect = new Rect(screenx + Screen.width * 0.5f, screeny, s.x, s.y);
				break;
			case AlignmentScreenpoint.TopRight:
				m_Rect = new Rect(screenx + Screen.width, screeny, s.x, s.y);
				break;
			case AlignmentScreenpoint.MiddleLeft:
				m_Rect = new Rect(screenx, screeny + Screen.height * 0.5f, s.x, s.y);
				break;
			case AlignmentScreenpoint.MiddleMiddle:
				m_Rect = new Rect(screenx + Screen.width * 0.5f, screeny + Screen.height * 0.5f, s.x, s.y);
				break;
			case AlignmentScreenpoint.MiddleRight:
				m_Rect = new Rect(screenx + Screen.width, screeny + Screen.height * 0.5f, s.x, s.y);
				break;
			case AlignmentScreenpoint.BottomLeft:
				m_Rect = new Rect(screenx, screeny + Screen.height, s.x, s.y);
				break;
			case AlignmentScreenpoint.BottomMiddle:
				m_Rect = new Rect(screenx + Screen.width * 0.5f, screeny + Screen.height, s.x, s.y);
				break;
			case AlignmentScreenpoint.BottomRight:
				m_Rect = new Rect(screenx + Screen.width, screeny + Screen.height, s.x, s.y);
				break;
		}

		//Set up our hit rect if it exists.
		if( m_SelectRect.width == -1.0f ) {
			m_HitRect.width = m_Rect.width;
		}
		else {
			m_HitRect.width = m_SelectRect.width * scale;
		}
		if( m_SelectRect.height == -1.0f ) {
			m_HitRect.height = m_Rect.height;
		}
		else {
			m_HitRect.height = m_SelectRect.height * scale;
		}
		//position
		if( m_SelectRect.x == -1.0f ) {
			m_HitRect.x = m_Rect.x;
		}
		else {
			// A custom position centres the hit rect on the unaligned offset point, ignoring where
			// the text itself is drawn.
			m_HitRect.x = offsetX - m_HitRect.width * 0.5f;
		}
		if( m_SelectRect.y == -1.0f ) {
			m_HitRect.y = m_Rect.y;
		}
		else {
			m_HitRect.y = offsetY - m_HitRect.height * 0.5f;
		}
	}

	/// <summary>
	/// A '|' in the display text becomes a line break. Null or empty text clears the label and
	/// skips the layout update.
	/// </summary>
	public void SetText(string pText)
	{
		if(!string.IsNullOrEmpty(pText)) {
			m_Text = pText;
			if (m_Translate) {
				m_DisplayText = Language.Get( pText );
				m_CurrentLang = Language.CurrentLanguage();
			}
			else {
				m_DisplayText = pText;
				m_CurrentLang = LanguageCode.ENGLISH;
			}
			string[] s = m_DisplayText.Split( new char[]{ '|' } );
			m_DisplayText = s[0];
			for( int i = 1; i < s.Length; i++) {
				m_DisplayText += "\n" + s[i];
			}
			if( m_DisplayText.Length > 0 ) {
				UpdateSettings();
			}
		}
		else {
			m_Text = string.Empty;
			m_DisplayText = string.Empty;
		}
        // Caches the input mode so OnGUI can tell when it changes and rebuild the text.
        m_UsingKeyboard = m_InputHandler.GetUseKeyboard();
	}

	public void OnGUI()
	{
		if( m_ShowHide.GetShow() ) {
			// Rebuilds the text when the language or input mode changes, or in the editor when the
			// game view is resized.
			if(	(Application.isEditor && (m_LastWidth != Screen.width || m_LastHeight != Screen.height )) ||
				(m_CurrentLang != Language.CurrentLanguage()) ||
                (m_UsingKeyboard != m_InputHandler.GetUseKeyboard()))
			{
				SetText(m_Text);
			}
				
			GUI.depth = m_Depth;
			if( m_DebugTexture != null ) {
				GUI.DrawTexture(m_HitRect, m_DebugTexture );
			}
			GUI.Label( m_Rect, m_DisplayText, m_TextStyle );
		}
	}

	public bool HitTest( Vector2 vPosition )
	{
		return m_HitRect.Contains(vPosition);
	}

	public void Update()
	{
        //This won't work unless we have something to Hit Test. Fortunately m_SelectRect will always create a hittest.
        if (!m_Inited && m_InputHandler.IsInitialized())
        {
            m_Toggle = m_InputHandler.GetInvertMouse();
            if (m_Toggle)
            {
                SetText(m_OnOption);
            }
            else
            {
                SetText(m_OffOption);
            }
            m_Inited = true;
        }

        if (m_ShowHide.GetShow() ) 
		{
			bool pressed = Input.GetMouseButtonDown( 0 );
			bool released = Input.GetMouseButtonUp( 0 );
			bool down = Input.GetMouseButton( 0 );
			
			// The label is redrawn every frame with this colour: grey when disabled, dark red when
			// hovered or held, white otherwise.
			Color c = m_TextStyle.normal.textColor;
			
			// mouse position needs to be flipped since y is inverted for gui rects.
			Vector3 MousePosition = Input.mousePosition;
			// Input.mousePosition has y measured from the bottom, while GUI rects measure y from
			// the top.
			MousePosition.y = Screen.height - MousePosition.y;
			
			//Note: This color stuff is here because we might want to swap to using real graphics at some point and then we have our state handled already.
			c = Color.white;

            if (!m_ItemEnabled)
            {
                c.r = 0.4f;
                c.g = 0.4f;
                c.b = 0.4f;
            }
            else if ( HitTest( MousePosition ) )
            {
                // A toggle needs both the press and the release inside the hit rect. m_ClickDown
                // records that the press started here.
                if( pressed ) 
                {
                    m_ClickDown = true;
                    c.r = 0.4f; c.g = 0.0f; c.b = 0.0f;
                }
                else if( m_ClickDown ) 
                {
                    if( released ) 
                    {
                        m_Toggle = !m_Toggle;
                        if( m_Toggle ) 
                        {
                            SetText(m_OnOption);
                        }
                        else {
                            SetText(m_OffOption);
                        }
                        // Saves the new state through the input handler so the invert setting
                        // reaches the player controls.
                        m_InputHandler.SetInvertMouse(m_Toggle);
                    }
                    if( down )
                    {
                        c.r = 0.4f; c.g = 0.0f; c.b = 0.0f;
                    }
                }
                else
                {
                    c.r = 0.4f; c.g = 0.0f; c.b = 0.0f;
                }
            }
            // Clears the pending press on any release, even one outside the rect, so dragging off
            // the label cancels the click.
            if( released ) 
            {
                m_ClickDown = false;
			}
			m_TextStyle.normal.textColor = c;
		}
	}


	//Positioning Stuffs
	public enum Alignment
	{
		TopLeft, TopCenter, TopRight,
		CenterLeft, CenterCenter, CenterRight,
		BottomLeft, BottomCenter, BottomRight,
	}
	public enum AlignmentScreenpoint
	{
		TopLeft, TopMiddle, TopRight,
		MiddleLeft, MiddleMiddle, MiddleRight,
		BottomLeft, BottomMiddle, BottomRight,
	}
}
