/*
 * Draws one localized text label with Unity's immediate-mode GUI, scaled from a 1920x1080 layout
 * to the current screen and placed by a text anchor plus a screen anchor. SetText resolves the key
 * through Language, turns '|' into line breaks, and for two keys fills a placeholder with the
 * bound input's name. It then calls UpdateSettings to rebuild the style and the cached rect. OnGUI
 * draws that rect only while the GoBetween fetched in Start reports the game on, relays out after
 * a language change or an editor resize, and can fade the label out, clearing its text at the end.
 */
using UnityEngine;

public class vp_StaticItemText : MonoBehaviour
{
    /// <summary>
    /// Chooses which point of the text's own box sits at the offset; UpdateSettings shifts the rect
    /// back by none, half or all of its measured width and height.
    /// </summary>
    public enum Alignment
    {
        TopLeft, TopCenter, TopRight,
        CenterLeft, CenterCenter, CenterRight,
        BottomLeft, BottomCenter, BottomRight
    }

    /// <summary>
    /// Chooses the screen point the offset is measured from: zero, half or the full screen width
    /// and height is added to the rect position.
    /// </summary>
    public enum AlignmentScreenpoint
    {
        TopLeft,    	TopMiddle,    		TopRight,
        MiddleLeft, 	MiddleMiddle, 		MiddleRight,
        BottomLeft, 	BottomMiddle, 		BottomRight
    }

    /// <summary>
    /// Holds the localization key, not the shown text, so SetText can resolve it again later.
    /// </summary>
    public string text = string.Empty;

    /// <summary>
    /// Given in 1920x1080 pixels and scaled by the same factor as the font size.
    /// </summary>
    public Vector2 offset = new Vector2(0,0);
    public Alignment align = Alignment.TopLeft;
    public AlignmentScreenpoint ScreenpointToAlign = AlignmentScreenpoint.TopLeft;

    /// <summary>
    /// Also a key: Language.Get turns it into a font asset name loaded from Resources under
    /// "font/".
    /// </summary>
    public string fontName = "MENU_FONT_DEFAULT";
    public int fontSize = 12;
    public FontStyle fontStyle = FontStyle.Normal;
    public Color fontColor = Color.white;

    public int depth = 0;

    public bool wrapText = false;
    /// <summary>
    /// Used as the rect width only when wrapText is true, and not scaled.
    /// </summary>
    public float wrapWidth = 960;

    private GUIStyle textStyle = new GUIStyle();
    private bool bDrawText = true;
    private Rect rect;
    /// <summary>
    /// Holds the resolved, line-broken text that is drawn; setting it empty stops drawing.
    /// </summary>
    private string displayText;
    /// <summary>
    /// Holds the language at the last SetText, compared in OnGUI to spot a switch.
    /// </summary>
    private LanguageCode currentLang;
    /// <summary>
    /// Holds the fade length in seconds; zero or less means no fade is running.
    /// </summary>
    private float fFadeTotalTime;
    private float fFadeTime;

    //screen size onGui debug
    int nLastWidth;
    int nLastHeight;

    protected GoBetween m_GoBetween;

    // Use this for initialization
    void Start () 
	{
        // Must run before OnGUI draws, which reads m_GoBetween on every call.
        m_GoBetween = GetComponentInChildren<GoBetween>();
        SetText(text);
    }
	
    /// <summary>
    /// Uses the smaller of the two screen ratios, so at 1280x720 both are 0.667 and fontSize 12
    /// becomes 8 while offset (30,15) becomes (20,10); at 1920x1200 the ratios are 1.0 and 1.11, so
    /// 1.0 is used.
    /// </summary>
    void UpdateSettings()
    {
        float fOffsetX = 0;
        float fOffsetY = 0;
        float fpercentX = Screen.width / 1920.0f;
        float fpercentY = Screen.height / 1080.0f;

        nLastWidth = Screen.width;
        nLastHeight = Screen.height;
        float fPercent;

        //keep aspect ratio
        if (fpercentX < fpercentY)
            fPercent = fpercentX;
        else
            fPercent = fpercentY;

        fOffsetX += this.offset.x * fPercent;
        fOffsetY += this.offset.y * fPercent;

        // Loads the font on every layout pass.
        textStyle.font = (Resources.Load("font/" + Language.Get(fontName) )) as Font;
        textStyle.fontSize = (int)(fontSize * fPercent);
        textStyle.fontStyle = fontStyle;
        textStyle.normal.textColor = fontColor;
        textStyle.wordWrap = true;

        Vector2 size;
        GUIContent content = new GUIContent(displayText);

        // With wrapping, the width is fixed and CalcHeight gives the height; otherwise CalcSize
        // measures the content.
        if (wrapText)
        {
            size.x = wrapWidth;
            size.y = textStyle.CalcHeight(content, wrapWidth);
        }
        else
        {
            size = textStyle.CalcSize(content);
        }

        // For CenterCenter and a 200x40 box, 100 and 20 are subtracted, so the offset lands on the
        // box centre; the matching TextAnchor aligns the text inside it.
        switch (align)
        {
            case Alignment.TopLeft:
                textStyle.alignment = TextAnchor.UpperLeft;
                break;
            case Alignment.TopCenter:
                fOffsetX -= size.x * 0.5f;
                textStyle.alignment = TextAnchor.UpperCenter;
                break;
            case Alignment.TopRight:
                fOffsetX -= size.x;
                textStyle.alignment = TextAnchor.UpperRight;
                break;
            case Alignment.CenterLeft:
                fOffsetY -= size.y * 0.5f;
                textStyle.alignment = TextAnchor.MiddleLeft;
                break;
            case Alignment.CenterCenter:
                fOffsetX -= size.x * 0.5f;
                fOffsetY -= size.y * 0.5f;
                textStyle.alignment = TextAnchor.MiddleCenter;
                break;
            case Alignment.CenterRight:
                fOffsetX -= size.x;
                fOffsetY -= size.y * 0.5f;
                textStyle.alignment = TextAnchor.MiddleRight;
                break;
            case Alignment.BottomLeft:
                fOffsetY -= size.y;
                textStyle.alignment = TextAnchor.LowerLeft;
                break;
            case Alignment.BottomCenter:
                fOffsetX -= size.x * 0.5f;
                fOffsetY -= size.y;
                textStyle.alignment = TextAnchor.LowerCenter;
                break;
            case Alignment.BottomRight:
                fOffsetX -= size.x;
                fOffsetY -= size.y;
                textStyle.alignment = TextAnchor.LowerRight;
                break;
        }

        // For BottomRight on 1920x1080 with offset (-20,-20) and BottomRight text of 200x40, x =
        // -20-200+1920 = 1700 and y = -20-40+1080 = 1020.
        switch (ScreenpointToAlign)
        {
            case AlignmentScreenpoint.TopLeft:
                rect = new Rect(fOffsetX, fOffsetY, size.x, size.y);
                break;
            case AlignmentScreenpoint.TopMiddle:
                rect = new Rect(fOffsetX + (Screen.width * 0.5f), fOffsetY, size.x, size.y);
                break;
            case AlignmentScreenpoint.TopRight:
                rect = new Rect(fOffsetX + Screen.width, fOffsetY, size.x, size.y);
                break;
            case AlignmentScreenpoint.MiddleLeft:
                rect = new Rect(fOffsetX, fOffsetY + (Screen.height * 0.5f), size.x, size.y);
                break;
            case AlignmentScreenpoint.MiddleMiddle:
                rect = new Rect(fOffsetX + (Screen.width * 0.5f), fOffsetY + (Screen.height * 0.5f), size.x, size.y);
                break;
            case AlignmentScreenpoint.MiddleRight:
                rect = new Rect(fOffsetX + Screen.width, fOffsetY + (Screen.height * 0.5f), size.x, size.y);
                break;
            case AlignmentScreenpoint.BottomLeft:
                rect = new Rect(fOffsetX, fOffsetY + Screen.height, size.x, size.y);
                break;
            case AlignmentScreenpoint.BottomMiddle:
                rect = new Rect(fOffsetX + (Screen.width * 0.5f), fOffsetY + Screen.height, size.x, size.y);
                break;
            case AlignmentScreenpoint.BottomRight:
                rect = new Rect(fOffsetX + Screen.width, fOffsetY + Screen.height, size.x, size.y);
                break;
        }

    }

    /// <summary>
    /// Hides or shows the label without touching its text or fade.
    /// </summary>
    public void SetDraw(bool bDraw)
    {
        bDrawText = bDraw;
    }

    /// <summary>
    /// OnGUI advances the fade; passing zero stops a fade in progress and draws at full alpha.
    /// </summary>
    public void Fade(float fTime)
    {
        fFadeTotalTime = fTime;
        fFadeTime = 0.0f;
    }

    public void SetText(string pText)
    {
        if (!string.IsNullOrEmpty(pText))
        {
            text = pText;
            displayText = Language.Get(pText);

            // For example "A|B|C" becomes "A", newline, "B", newline, "C".
            string[] temp = displayText.Split('|');
            displayText = temp[0];

            for(int i=1; i<temp.Length; i++)
            {
                displayText = displayText + "\n" + temp[i];
            }

            // The resolved text for these two keys is used as a format string, with the
            // instruction as argument {0}.
            if (text == "FLASHLIGHT_SUCCEEDED" || text == "JOURNAL_SUCCEEDED")
            {
                string instruction;

                if (text == "FLASHLIGHT_SUCCEEDED")
                {
                    instruction = sInput.GetText("Inventory");
                }
                else
                {
                    instruction = sInput.GetText("Journal");
                }

                if (instruction.Length > 1)
                {
                    instruction = Language.Get(instruction);

                    // The three leading and three trailing characters are dropped; for
                    // "Joystick1Button3" the Joystick branch skips nine characters, giving
                    // "JSButton3", and then "JS Btn 3".
                    if(instruction.Length > 3 && instruction.Substring(0, 3) == "#!#")
                    {
                        instruction = instruction.Substring(3, instruction.Length - 6);

                        if (instruction.Length > 8 && instruction.Substring(0, 8) == "Joystick")
                        {
                            instruction = "JS" + instruction.Substring(9, instruction.Length - 9);
                        }
                        else if (instruction.Length > 3 && instruction.Substring(0, 3) == "Joy")
                        {
                            instruction = "JS" + instruction.Substring(4, instruction.Length - 4);
                        }

                        if (instruction.Length > 8 && instruction.Substring(0, 8) == "JSButton")
                        {
                            instruction = "JS Btn " + instruction.Substring(8, instruction.Length - 8);
                        }

                        if (instruction.Length > 7 && instruction.Substring(0, 7) == "JS Axis")
                        {
                            instruction = "JS " + instruction.Substring(7, instruction.Length - 7);
                        }
                    }
                }

                // A single character becomes 'E'; anything longer is wrapped in angle brackets, as
                // in "<JS Btn 3>".
                if (instruction.Length == 1)
                {
                    instruction = "'" + instruction + "'";
                }
				else
				{
					instruction = "<" + instruction + ">";
				}

                displayText = string.Format(displayText, instruction);
            }

            currentLang = Language.CurrentLanguage();

            // Empty text skips layout, and OnGUI draws nothing for it, so the old rect stays
            // unused.
            if (displayText.Length > 0)
            {
                UpdateSettings();
            }
        }
        else
        {
            // A null or empty argument clears both strings, which stops drawing.
            text = string.Empty;
            displayText = string.Empty;
        }
    }

    void OnGUI()
    {
        if (bDrawText && m_GoBetween.GetGameOn() && !string.IsNullOrEmpty(displayText))
        {
            //screen resize
            if ((Application.isEditor && (nLastWidth != Screen.width || nLastHeight != Screen.height)) || currentLang != Language.CurrentLanguage())
            {
                SetText(text);
            }

            if (fFadeTotalTime > 0)
            {
                // OnGUI runs for several events a frame; the fade advances once, on the repaint.
                if (Event.current.type == EventType.Repaint)
                {
                    fFadeTime += Time.deltaTime;
                }
                // With a 2-second fade and 0.5 seconds elapsed, alpha is 1 - 0.5/2 = 0.75.
                if (fFadeTotalTime > fFadeTime)
                {
                    GUI.color = new Color(fontColor.r, fontColor.g, fontColor.b, 1.0f - fFadeTime / fFadeTotalTime);
                }
                else
                {
                    // Ending the fade empties displayText, so the label stays hidden until SetText
                    // is called again.
                    fFadeTotalTime = 0.0f;
                    fFadeTime = 0;
                    GUI.color = new Color(fontColor.r, fontColor.g, fontColor.b, 0.0f);
                    displayText = string.Empty;
                }
            }
            else
            {
                // GUI.color tints the style colour; with no fade, alpha goes back to 1.
                GUI.color = new Color(fontColor.r, fontColor.g, fontColor.b, 1.0f);
            }

            // GUI.matrix is saved here and restored after the label.
            Matrix4x4 temp = GUI.matrix;
            GUI.depth = this.depth;
            Vector2 mouse = Input.mousePosition;
            mouse.y = Screen.height - mouse.y;
            // Uses the rect from the last UpdateSettings; it changes only when SetText runs.
            GUI.Label(rect, displayText, textStyle);

            GUI.matrix = temp;
            // Resets the tint so GUI code drawn later is not faded.
            GUI.color = Color.white;
        }
    }
}
