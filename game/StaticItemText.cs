using UnityEngine;

// Define text item
public class StaticItemText : MonoBehaviour 
{
	/// <summary>
	/// Where the text's own box is anchored relative to the computed position; the values mirror
	/// AlignmentScreenpoint so the two enums line up one to one.
	/// </summary>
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

	/// <summary>
	/// Which screen corner, edge midpoint or center the offset is measured from before the
	/// alignment shift is applied.
	/// </summary>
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

	/// <summary>
	/// Translation key when translate is true, otherwise the literal text; a '|' in the resolved
	/// string becomes a line break.
	/// </summary>
	public string        text           = string.Empty;
	public Alignment     align          = Alignment.TopLeft;
	public AlignmentScreenpoint ScreenpointToAlign = AlignmentScreenpoint.TopLeft;
	/// <summary>
	/// Offset in 1920x1080 reference pixels; it is scaled by the same factor as the font.
	/// </summary>
	public Vector2       offset         = new Vector2 (0, 0);
	public string        fontName       = "MENU_FONT_DEFAULT";      
	public FontStyle     fontStyle      = FontStyle.Normal;
	public int           fontSize       = 12;
	public Color         fontColor      = Color.white;
	public int           depth          = 0;
	public bool          wrapText       = false;
	/// <summary>
	/// Width in reference pixels; used only when wrapText is true.
	/// </summary>
	public float         wrapWidth      = 960;
	public bool          translate      = true;
	/// <summary>
	/// The label draws only while the menu state matches this flag, so true means menu-only and
	/// false means gameplay-only.
	/// </summary>
	public bool          inMenu         = true;

	private GUIStyle textStyle      = new GUIStyle();
	private Rect rect;
	private string displayText;
	private LanguageCode currentLang;
	private bool         bDrawText  = true;
	private float        fFadeTotalTime;
	private float        fFadeTime;
	private int          nLastWidth;
	private int          nLastHeight;
	private GoBetween    m_GoBetween;
	
	// Initialization
	public void Start()
	{
		// Needs an object named _FPSPlayer with a GoBetween in the scene; OnGUI reads m_GoBetween
		// on every draw.
		m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		SetText( text );
	}
	
	// Internal menu settings function
	public void UpdateSettings ()
	{
		float posX = 0;
		float posY = 0;
		// Save current window size
		float xZoom = Screen.width / 1920.0f;
		float yZoom = Screen.height / 1080.0f;
		// Remembered so OnGUI can detect an editor window resize and rebuild the layout.
		nLastWidth = Screen.width;
		nLastHeight = Screen.height;

		// Account for window resizing
		float mult;
		if (xZoom < yZoom) {
			mult = xZoom;
		} else {
			mult = yZoom;
		}
		posX += offset.x * mult;
		posY += offset.y * mult;

		// Define text alignment
		textStyle.font = Resources.Load("font/" + Language.Get(fontName)) as Font;
		textStyle.fontSize = (int)Mathf.Round (fontSize * mult);
		textStyle.fontStyle = fontStyle;
		textStyle.normal.textColor = fontColor;
		// Left on in both modes; when wrapText is false CalcSize ignores wrapping, so the rect
		// fits one unwrapped line per '\n'.
		textStyle.wordWrap = true;

		// If we're wrapping our text, determine our height differently
		Vector2 text_extents;
		if (wrapText) {
			text_extents.x = wrapWidth * mult;
			text_extents.y = textStyle.CalcHeight(new GUIContent(displayText), text_extents.x);
		} else {
			text_extents = textStyle.CalcSize(new GUIContent(displayText));
		}
		// Shifts the box so the chosen edge or center sits on the offset point, then sets the
		// matching in-box anchor.
		switch (align)
		{
			case Alignment.TopLeft:
				textStyle.alignment = TextAnchor.UpperLeft;
				break;
			case Alignment.TopCenter:
				posX -= text_extents.x * 0.5f;
				textStyle.alignment = TextAnchor.UpperCenter;
				break;
			case Alignment.TopRight:
				posX -= text_extents.x;
				textStyle.alignment = TextAnchor.UpperRight;
				break;
			case Alignment.CenterLeft:
				posY -= text_extents.y * 0.5f;
				textStyle.alignment = TextAnchor.MiddleLeft;
				break;
			case Alignment.CenterCenter:
				posX -= text_extents.x * 0.5f;
				posY -= text_extents.y * 0.5f;
				textStyle.alignment = TextAnchor.MiddleCenter;
				break;
			case Alignment.CenterRight:
				posX -= text_extents.x;
				posY -= text_extents.y * 0.5f;
				textStyle.alignment = TextAnchor.MiddleRight;
				break;
			case Alignment.BottomLeft:
				posY -= text_extents.y;
				textStyle.alignment = TextAnchor.LowerLeft;
				break;
			case Alignment.BottomCenter:
				posX -= text_extents.x * 0.5f;
				posY -= text_extents.y;
				textStyle.alignment = TextAnchor.LowerCenter;
				break;
			case Alignment.BottomRight:
				posX -= text_extents.x;
				posY -= text_extents.y;
				textStyle.alignment = TextAnchor.LowerRight;
				break;
		}

		// Set position of text element
		switch (ScreenpointToAlign)
		{
			case AlignmentScreenpoint.TopLeft:
				rect = new Rect(posX, posY, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.TopMiddle:
				rect = new Rect(posX + Screen.width * 0.5f, posY, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.TopRight:
				rect = new Rect(posX + Screen.width, posY, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.MiddleLeft:
				rect = new Rect(posX, posY + Screen.height * 0.5f, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.MiddleMiddle:
				rect = new Rect(posX + Screen.width * 0.5f, posY + Screen.height * 0.5f, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.MiddleRight:
				rect = new Rect(posX + Screen.width, posY + Screen.height * 0.5f, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.BottomLeft:
				rect = new Rect(posX, posY + Screen.height, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.BottomMiddle:
				rect = new Rect(posX + Screen.width * 0.5f, posY + Screen.height, text_extents.x, text_extents.y);
				break;
			case AlignmentScreenpoint.BottomRight:
				rect = new Rect(posX + Screen.width, posY + Screen.height, text_extents.x, text_extents.y);
				break;
		}
	}
	public void SetDraw( bool bDraw )
	{
		bDrawText = bDraw;
	}
	/// <summary>
	/// Starts a linear fade from full opacity to zero over fTime seconds, then clears the text; a
	/// value of 0 or less shows the text fully opaque.
	/// </summary>
	public void Fade( float fTime )
	{
		fFadeTotalTime = fTime;
		fFadeTime = 0;
	}
	public void SetText( string pText )
	{
		if (!string.IsNullOrEmpty(pText)) 
		{
			text = pText;
			// Format text for display
			if (translate) {
				displayText = Language.Get(pText);
				currentLang = Language.CurrentLanguage();
			} else {
				displayText = pText;
				// Untranslated text stores ENGLISH, so any other language code makes
				// OnGUI rebuild it each frame; this is harmless but wasted work.
				currentLang = LanguageCode.ENGLISH;
			}

			string[] lines = displayText.Split(new[]{"|"},System.StringSplitOptions.None);
			displayText = lines[0];
			for( int i=1 ; i<lines.Length ; i++ )
				displayText += "\n" + lines[i];
			
			// Layout is computed only when there is something to measure; an empty result keeps
			// the previous rect.
			if( displayText.Length > 0) 
			{
				// Set up style options based on current text settings
				UpdateSettings();
			}
		} 
		else 
		{
			// Clearing text stops OnGUI from drawing, because it checks text and not displayText.
			text = string.Empty;
			displayText = string.Empty;
		}
	}
	
	// Draw text item
	public void OnGUI()
	{
		if( bDrawText && (inMenu == m_GoBetween.GetMenuOn()) && !string.IsNullOrEmpty( text ) )
		{
			// When in the editor, do a special style update every time the window is resized to update the text
			// Check for language change
			if( (Application.isEditor && ((nLastWidth != Screen.width) || (nLastHeight != Screen.height))) ||
			    (currentLang != Language.CurrentLanguage()) )
			{
				SetText (text);
			}

			// Calculate Fade
			Color color = textStyle.normal.textColor;
			if( fFadeTotalTime > 0 )
			{
				// Fade time advances only while the label is actually drawn, so hidden frames
				// pause the fade; OnGUI runs for several events a frame, so once, on the repaint.
				if( Event.current.type == EventType.Repaint )
					fFadeTime += Time.deltaTime;
				
				if( fFadeTotalTime > fFadeTime )
				{
					// In progress
					color.a = 1.0f - ( fFadeTime / fFadeTotalTime );
				}
				else
				{
					// Complete: clearing the text ends drawing, so it stays faded until SetText
					fFadeTotalTime = 0;
					fFadeTime = 0;
					color.a = 0.0f;
					text = string.Empty;
				}
			}
			else
			{
				color.a = 1.0f;
			}
			textStyle.normal.textColor = color;
			
			GUI.depth = depth;
			GUI.Label( rect, displayText, textStyle );
		}
	}
}
