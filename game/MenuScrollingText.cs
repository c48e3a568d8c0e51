/*
 * Scrolls translated text upward from just below the bottom edge, centred on the screen plus
 * offsetX, and restarts once it has passed the top. Start and OnGUI translate the key, turn '|'
 * into line breaks and call UpdateSettings, which scales the font to the 1920x1080 design size and
 * places the rect. Visibility comes from the object's ShowHide when m_CheckShowHide is set, and
 * otherwise from m_DrawNow set through SetDraw. In that second mode, drawing is forced off while
 * MainMenu reports loading or GoBetween reports the menu on. Whenever the text is not drawn,
 * scrollOffset returns to 0.
 */
using UnityEngine;

public class MenuScrollingText : MonoBehaviour
{
# region Settings
	public string text = string.Empty;
	public float offsetX;
	public enum Alignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
	public Alignment align = Alignment.Center;
	public string fontName = "MENU_FONT_DEFAULT";
	public int fontSize = 12;
	public Color fontColor = Color.white;
	public string fontMultiplier = "MENU_FONT_MULT";
	public FontStyle fontStyle;
	public int depth;
	/// <summary>
	/// Design pixels per second.
	/// </summary>
	public float scrollRate = 80.0f;
	public bool m_CheckShowHide = true;

# endregion
# region Cached_Components
	private Rect rect;
	private Vector2 size;
	private float scrollOffset;
	/// <summary>
	/// The smaller of the screen ratios, which OnGUI uses to scale scrollOffset.
	/// </summary>
	private float fRatio;
# endregion
# region System_Variables
    public bool m_DrawNow = false;
    private GUIStyle textStyle = new GUIStyle();
	private string displayText = null;
	private LanguageCode currentLang;
	private ShowHide m_ShowHide = null;
    private GoBetween m_GoBetween = null;
    private MainMenu m_MenuObject = null;
	private int nLastWidth = 0;
    private int nLastHeight = 0;
# endregion
	
	public void Start()
	{
		displayText = Language.Get(text);
		string[] tempArray = displayText.Split('|');
		displayText = tempArray[0];
			
		for(int i=1; i<tempArray.Length; i++)
		{
			displayText += "\n" + tempArray[i];
		}

		currentLang = Language.CurrentLanguage();
		UpdateSettings();

		// Start needs both "_FPSPlayer" and "_HUD" objects to exist.
		m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		if( m_CheckShowHide)
		{
			m_ShowHide = gameObject.GetComponent<ShowHide>();
		}
        m_MenuObject = GameObject.Find("_HUD").GetComponent<MainMenu>();
        if (m_MenuObject.getLoading())
        {
            m_DrawNow = false;
            scrollOffset = 0.0f;
        }
	}
	
	public void UpdateSettings()
	{
		float x = 0.0f;
		
        nLastWidth = Screen.width;
        nLastHeight = Screen.height;
        float fRatio = Screen.width / 1920.0f;
        float vRatio = Screen.height / 1080.0f;

        // The local fRatio shadows the field, so this.fRatio is needed to store the result.
        if (fRatio < vRatio) this.fRatio = fRatio;
        else this.fRatio = vRatio;
		x += offsetX * this.fRatio;

        float multValue = float.Parse(Language.Get(fontMultiplier), System.Globalization.CultureInfo.InvariantCulture);
		textStyle.font = Resources.Load("font/" + Language.Get(fontName)) as Font;
		textStyle.fontSize = (int)Mathf.Round(fontSize * this.fRatio * multValue);
		textStyle.fontStyle = fontStyle;
		textStyle.normal.textColor = fontColor;
		textStyle.wordWrap = true;

		size = textStyle.CalcSize(new GUIContent(displayText) );
		
		switch(align)
		{
		case Alignment.Left:
		    textStyle.alignment = TextAnchor.UpperLeft;
		    break;
		case Alignment.Center:
		  	x -= size.x * 0.5f;
			textStyle.alignment = TextAnchor.UpperCenter;
		  	break;
		case Alignment.Right:
			x -= size.x;
			textStyle.alignment = TextAnchor.UpperRight;
		  	break;
		}

		// The top sits at Screen.height, so the text starts fully below the screen. At 1280 wide,
		// with Center alignment, size.x 400 and offsetX 0, x is 640 - 200 = 440.
		rect = new Rect( x + Screen.width * 0.5f, Screen.height, size.x, size.y);
	}

    public void SetDraw(bool bDraw)
    {
        m_DrawNow = bDraw;
    }
	
	public void OnGUI()
	{
        // The loading check applies only in SetDraw mode.
        if (m_MenuObject.getLoading() && !m_CheckShowHide) m_DrawNow = false;

        // Clearing m_DrawNow here means SetDraw(true) is needed again after the menu closes.
        if (!m_CheckShowHide && m_GoBetween.GetMenuOn())
        {
            m_DrawNow = false;
            return;
        }

		if( (m_CheckShowHide && m_ShowHide.GetShow()) || (!m_CheckShowHide && m_DrawNow))
		{
			if( (Application.isEditor && (nLastWidth != Screen.width || nLastHeight != Screen.height))
			|| currentLang != Language.CurrentLanguage())
			{
				displayText = Language.Get(text);
				string[] tempArray = displayText.Split('|');
				displayText = tempArray[0];
				
				for(int i=1; i<tempArray.Length; i++)
				{
					displayText += "\n" + tempArray[i];
				}
				
				currentLang = Language.CurrentLanguage();
				UpdateSettings();
			}

			// scrollOffset is in design pixels and is scaled by fRatio when applied, so the scroll
			// speed matches across resolutions. OnGUI runs for several events a frame; it
			// advances once, on the repaint.
			if (Event.current.type == EventType.Repaint)
				scrollOffset += Time.smoothDeltaTime * scrollRate;

			// Reset after the text has travelled its own height plus the screen height, that is
			// once its bottom has passed the top edge.
			if((scrollOffset * fRatio) > size.y + Screen.height)
				scrollOffset = 0.0f;

			GUI.depth = depth;
			Vector3 mousePosition = Input.mousePosition;
			// For example, a scrollOffset of 500 at fRatio 0.5 moves the text up 250 screen
			// pixels.
			Rect scrollingRect = new Rect(rect.x, rect.y - scrollOffset * fRatio, rect.width, rect.height);
			mousePosition.y = Screen.height - mousePosition.y;
			GUI.Label(scrollingRect, displayText, textStyle);
		}
		else
		{
			// Hiding the text restarts the scroll from below the screen the next time it shows.
			scrollOffset = 0.0f;
		}
	}
}
