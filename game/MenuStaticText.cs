/*
 * Draws a translated, non-clickable label with a layout scaled from a 1920x1080 design size. The
 * Alignment choice shifts the rect so that offset marks that point of the text, and
 * ScreenpointToAlign then adds a fraction of the screen size. Start translates the key, turns '|'
 * into line breaks and lays out the label, then caches MainMenu from "_HUD" and this object's
 * ShowHide. OnGUI draws only while ShowHide reports shown, and redoes the translation and layout
 * on a language change or an editor resize.
 */
using UnityEngine;

public class MenuStaticText : MonoBehaviour
{
	public string text = string.Empty;
	public Vector2 offset = new Vector2(0.0f, 0.0f);
	public string fontName = "MENU_FONT_DEFAULT";
	public int fontSize = 12;
	public Color fontColor = Color.white;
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
	
	private Rect rect;
	private GUIStyle textStyle = new GUIStyle();
	private string displayText = null;
	private LanguageCode currentLang;
	private MainMenu pMenuObject = null;
	private ShowHide pShowHide = null;
	
	private int nLastWidth = 0;
    private int nLastHeight = 0;
	
	public void Start()
	{
		// "A|B" becomes "A\nB".
		displayText = Language.Get(text);
		string[] tempArray = displayText.Split('|');
		displayText = tempArray[0];
			
		for(int i=1; i<tempArray.Length; i++)
		{
			displayText += "\n" + tempArray[i];
		}

		currentLang = Language.CurrentLanguage();
		UpdateSettings();

		// Throws if no "_HUD" object exists.
		pMenuObject = GameObject.Find("_HUD").GetComponent<MainMenu>();
		pShowHide = gameObject.GetComponent<ShowHide>();
	}
	
	public void UpdateSettings()
	{		
		float x = 0.0f;
		float y = 0.0f;
		
        float fRatio = Screen.width / 1920.0f;
        float vRatio = Screen.height / 1080.0f;
	    nLastWidth = Screen.width;
	    nLastHeight = Screen.height;

        float fShortest;
        if (fRatio < vRatio) fShortest = fRatio;
        else fShortest = vRatio;
        x += offset.x * fShortest;
        y += offset.y * fShortest;
		
		// float.Parse throws if the translated multiplier value is not a number in invariant
		// format.
		float multValue = float.Parse(Language.Get(fontMultiplier), System.Globalization.CultureInfo.InvariantCulture);
		textStyle.font = Resources.Load("font/" + Language.Get(fontName)) as Font;
		// For example, fontSize 12 at fShortest 0.5 with a multiplier of 2 gives 12.
		textStyle.fontSize = (int)Mathf.Round(fontSize * fShortest * multValue);
		textStyle.fontStyle = fontStyle;
		textStyle.normal.textColor = fontColor;
		textStyle.wordWrap = true;

		// Measured after the font is set, so the alignment shifts use the final text size.
		Vector2 size = textStyle.CalcSize(new GUIContent(displayText) );
		
		// For example, BottomRight with a 300x50 size moves x left by 300 and y up by 50, so
		// offset is the text's bottom-right corner. With no default case, other values leave x, y
		// and the previous alignment unchanged.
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
		}

		switch(ScreenpointToAlign)
		{
		case AlignmentScreenpoint.TopLeft:
			rect = new Rect(x, y, size.x, size.y);
			break;
		case AlignmentScreenpoint.TopMiddle:
			// The text's size is not subtracted here. The Alignment shift above decides which
			// point of the text lands on the screen point.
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
	}

	public void OnGUI()
	{
		if (pShowHide.GetShow())
		{
			// Re-translation and layout happen on a language change, or in the editor on a screen
			// resize.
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
			Matrix4x4 oldMatrix = GUI.matrix;

			GUI.depth = depth;
			Vector3 mousePosition = Input.mousePosition;
			mousePosition.y = Screen.height - mousePosition.y;;
			GUI.Label( rect, displayText, textStyle);
			GUI.matrix = oldMatrix;
		}
	}
}
