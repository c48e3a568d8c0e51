/*
 * Draws a clickable menu label with the immediate-mode GUI and reports clicks to the MainMenu
 * found on the "_HUD" object. SetText translates the key when translate is set, turns each '|'
 * into a line break and calls UpdateSettings. UpdateSettings scales the font and offsets from a
 * 1920x1080 design size, then builds both the draw rect and a separate hit rect. While the
 * ShowHide on this object reports shown, Update colours the label by hover and press state, and
 * OnGUI draws it and re-runs SetText on a language change or, in the editor, a resize. Update and
 * OnGUI both need a ShowHide component on the same object.
 */
using UnityEngine;

public class MenuItemText : MonoBehaviour
{
	public string text = string.Empty;
	public bool itemEnabled = true;
	public bool translate = true;
	/// <summary>
	/// In 1920x1080 design pixels, scaled by the smaller of the width and height ratios.
	/// </summary>
	public Vector2 offset = new Vector2(0.0f, 0.0f);
	public string fontName = "MENU_FONT_DEFAULT";
	public int fontSize = 12;
	/// <summary>
	/// A Language key whose translated value is parsed as an invariant-culture float and multiplied
	/// into the font size.
	/// </summary>
	public string fontMultiplier = "MENU_FONT_MULT";
	public FontStyle fontStyle;
	public int depth;
	public enum Alignment
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		CenterLeft = 3,	    	
		CenterCenter = 4,	    
		CenterRight = 5,
		BottomLeft = 6,	    	
		BottomCenter = 7,	    
		BottomRight = 8
	}
	public enum AlignmentScreenpoint
	{		
		TopLeft = 0,
		TopMiddle = 1,
		TopRight = 2,
		MiddleLeft = 3,	    	
		MiddleMiddle = 4,	    
		MiddleRight = 5,
		BottomLeft = 6,	    	
		BottomMiddle = 7,	    
		BottomRight = 8
	}
	public Alignment align;
	public AlignmentScreenpoint ScreenpointToAlign;
	/// <summary>
	/// A -1 in any component means the matching value of the drawn rect is used. Otherwise width
	/// and height are scaled design pixels, and a non -1 x or y centres the hit rect on the scaled
	/// offset.
	/// </summary>
	public Rect selectRect = new Rect(-1.0f, -1.0f, -1.0f, -1.0f);
	public Texture2D debugTexture = null;
	
	private Rect rect;
	/// <summary>
	/// The area HitTest checks, which can differ from the drawn rect when selectRect is set.
	/// </summary>
	private Rect hitRect = new Rect(-1.0f, -1.0f, -1.0f, -1.0f);
	private Vector2 pivot;
	private GUIStyle textStyle = new GUIStyle();
	private string displayText = null;
	private LanguageCode currentLang;
	private MainMenu pMenuObject = null;
	private ShowHide pShowHide = null;
	/// <summary>
	/// Set only when the button goes down inside hitRect, so a release fires the item only if the
	/// press also started on it.
	/// </summary>
	private bool bClickDown = false;
	/// <summary>
	/// Screen size at the last layout, which OnGUI compares against in the editor to detect a
	/// resize.
	/// </summary>
	private int nLastWidth = 0;
    private int nLastHeight = 0;
	
	public void Start()
	{
		SetText(text);
		GameObject pHUD = GameObject.Find("_HUD");
		if (pHUD != null)
		{
			pMenuObject = pHUD.GetComponent<MainMenu>();
		}
		else
		{
			pMenuObject = null;
		}
        pShowHide = gameObject.GetComponent<ShowHide>();
	}
	
	public void UpdateSettings()
	{		
		float x = 0.0f;
		float y = 0.0f;
		
        // At 2560x1080, fRatio is 1.333 and vRatio is 1.0, so fShortest is 1.0 and the design
        // layout keeps its proportions on a wide screen.
        float fRatio = Screen.width / 1920.0f;
        float vRatio = Screen.height / 1080.0f;
	    nLastWidth = Screen.width;
	    nLastHeight = Screen.height;

        float fShortest;
        if (fRatio < vRatio) fShortest = fRatio;
        else fShortest = vRatio;
        x += offset.x * fShortest;
        y += offset.y * fShortest;
        // Keeps the scaled offset before the alignment shifts, for centring a custom hit rect.
        float _tempX = x, _tempY = y;
		
		// float.Parse throws if the translated multiplier value is not a number in invariant
		// format.
		float multValue = float.Parse(Language.Get(fontMultiplier), System.Globalization.CultureInfo.InvariantCulture);
		textStyle.font = Resources.Load("font/" + Language.Get(fontName)) as Font;
		// For example, fontSize 12 at fShortest 0.6667 with a multiplier of 1.5 gives 12 * 0.6667
		// * 1.5 = 12.
		textStyle.fontSize = (int)Mathf.Round(fontSize * fShortest * multValue);
		textStyle.fontStyle = fontStyle;
		textStyle.wordWrap = false;

		// Measured after the font and size are set, so the alignment shifts below use the final
		// text size.
		Vector2 size = textStyle.CalcSize(new GUIContent(displayText) );
		
		// Makes offset mark the chosen point of the text. With CenterCenter and a 200x40 size, x
		// and y each drop by half, so offset is the text's centre.
		switch(align)
		{
		case Alignment.TopLeft://0, 0
			textStyle.alignment = TextAnchor.UpperLeft;
			break;
		case Alignment.TopCenter:
			x -= size.x * 0.5f;
			textStyle.alignment = TextAnchor.UpperCenter;
			break;
		case Alignment.TopRight:
			x -= size.x;
			textStyle.alignment = TextAnchor.UpperRight;
			break;
		case Alignment.CenterLeft:
			y -= size.y * 0.5f;
			textStyle.alignment = TextAnchor.MiddleLeft;
			break;
		case Alignment.CenterCenter:
			x -= size.x * 0.5f;
			y -= size.y * 0.5f;
			textStyle.alignment = TextAnchor.MiddleCenter;
			break;
		case Alignment.CenterRight:
			x -= size.x;
			y -= size.y * 0.5f;
			textStyle.alignment = TextAnchor.MiddleRight;
			break;
		case Alignment.BottomLeft:
			y -= size.y;
			textStyle.alignment = TextAnchor.LowerLeft;
			break;
		case Alignment.BottomCenter:
			x -= size.x * 0.5f;
			y -= size.y;
			textStyle.alignment = TextAnchor.LowerCenter;
			break;
		case Alignment.BottomRight:
			x -= size.x;
			y -= size.y;
			textStyle.alignment = TextAnchor.LowerRight;
			break;
		default:
			break;
		}

		//offset the click location accordingly also.
		switch(ScreenpointToAlign)
		{
		case AlignmentScreenpoint.TopLeft:
			rect = new Rect(x, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.TopMiddle:
			// The screen-point term is added after the alignment shift. For example, TopMiddle on
			// a 1280-wide screen adds 640 to x.
			rect = new Rect(x + Screen.width * 0.5f, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.TopRight:
			rect = new Rect(x + Screen.width, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleLeft:
			rect = new Rect(x, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleMiddle:
			rect = new Rect(x + Screen.width * 0.5f, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.MiddleRight:
			rect = new Rect(x + Screen.width, y + Screen.height * 0.5f, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomLeft:
			rect = new Rect(x, y + Screen.height, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomMiddle:
			rect = new Rect(x + Screen.width * 0.5f, y + Screen.height, size.x, size.y);
			break;
		case AlignmentScreenpoint.BottomRight:
			rect = new Rect(x + Screen.width, y + Screen.height, size.x, size.y);
			break;
		default:
			break;
		}

        // For example, a selectRect width of 300 at fShortest 0.5 gives a 150-wide hit rect, with
        // x = _tempX - 75. The screen-point term added to rect is not included.
        if (selectRect.width == -1.0f) hitRect.width = rect.width;
        else hitRect.width = selectRect.width * fShortest;

        if (selectRect.height == -1.0f) hitRect.height = rect.height;
        else hitRect.height = selectRect.height * fShortest;

        if (selectRect.x == -1.0f) hitRect.x = rect.x;
        else hitRect.x = _tempX - hitRect.width * 0.5f;

        if (selectRect.y == -1.0f) hitRect.y = rect.y;
        else hitRect.y = _tempY - hitRect.height * 0.5f;
	}

	public void SetText(string pText)
	{
		// For null or empty input, both strings are cleared but UpdateSettings is skipped, so rect
		// keeps its last layout.
		if( !string.IsNullOrEmpty(pText))
		{
			text = pText;
			if (translate)
			{
				displayText = Language.Get(pText);
				currentLang = Language.CurrentLanguage();
			}
			else
			{
				displayText = pText;
				// Untranslated text is tagged ENGLISH. While another language is active, the
				// language comparison in OnGUI then re-runs SetText on every GUI event.
				currentLang = LanguageCode.ENGLISH;
			}
			// "A|B" becomes "A\nB".
			string[] tempArray = displayText.Split('|');
			displayText = tempArray[0];
			
			for(int i=1; i<tempArray.Length; i++)
			{
				displayText += "\n" + tempArray[i];
			}

			if( displayText.Length > 0)
			{
				UpdateSettings();
			}
		}
		else
		{
			text = string.Empty;
			displayText = string.Empty;
		}
	}

    public void OnGUI()
    {
        if (pShowHide.GetShow())
        {
            // Re-layout happens when the language changes, or in the editor when the screen size
            // changes.
            if ((Application.isEditor && (nLastWidth != Screen.width || nLastHeight != Screen.height)) || currentLang != Language.CurrentLanguage()) SetText(text);

            Matrix4x4 oldMatrix = GUI.matrix;
            GUI.depth = depth;
            // Shows the hit area when a debug texture is assigned.
            if (debugTexture != null) GUI.DrawTexture(hitRect, debugTexture);
            GUI.Label(rect, displayText, textStyle);
            GUI.matrix = oldMatrix;
        }
    }

    public bool HitTest(Vector2 vPosition)
    {
        return hitRect.Contains(vPosition);
    }

    public void Update()
    {
        if (pShowHide.GetShow())
        {
            bool pressedDown = Input.GetMouseButtonDown(0);
            bool pressedUp = Input.GetMouseButtonUp(0);
            bool pressed = Input.GetMouseButton(0);
            Vector3 mousePosition = Input.mousePosition;

            if (itemEnabled)
            {
                // Input.mousePosition counts y from the bottom, while GUI rects count from the
                // top. On a 1080-high screen, a mouse y of 1000 becomes 80.
                mousePosition.y = Screen.height - mousePosition.y;

                // The colour resets to white each frame and is then overridden to dark red while
                // hovered or pressed.
                textStyle.normal.textColor = Color.white;

                if (HitTest(mousePosition))
                {
                    if (pressedDown)
                    {
                        bClickDown = true;
                        textStyle.normal.textColor = new Color(0.4f, 0.0f, 0.0f);
                    }
                    else if (bClickDown)
                    {
                        // Passes the stored key, not the translated displayText.
                        if (pressedUp && pMenuObject != null) pMenuObject.menuDoItem(text);

                        if (pressed) textStyle.normal.textColor = new Color(0.4f, 0.0f, 0.0f);
                    }
                    else
                    {
                        textStyle.normal.textColor = new Color(0.4f, 0.0f, 0.0f);
                    }
                }
            }
            else
            {
                // Disabled items are drawn grey and ignore the mouse.
                textStyle.normal.textColor = new Color(0.4f, 0.4f, 0.4f);
            }

            // Runs after the hit handling, so a release in this frame can still fire before any
            // release anywhere clears the press.
            if (pressedUp) bClickDown = false;
        }
    }
}
