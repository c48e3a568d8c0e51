/*
 * Draws a localized checkbox label with IMGUI and forwards clicks to the MainMenu found on the
 * "_HUD" object. The layout comes from the transform position, taken as a fraction of the screen,
 * with offsets and sizes scaled from a 1920x1080 reference by the smaller axis ratio. The widget
 * keeps no checked state of its own: a click calls menuDoItem with the text key, and the mark is
 * drawn when getOptions returns true for that key. It draws only while its own ShowHide reports
 * shown and both textures are set, and it lays itself out again when the language changes or, in
 * the editor, when the screen size changes.
 */
using UnityEngine;

public class MenuItemCheckbox : MonoBehaviour
{
    /// <summary>
    /// Serves both as the localization key for the label and as the command name sent to MainMenu.
    /// </summary>
    public string text = string.Empty;
    public Texture2D checkBox;
    public Texture2D checkMark;
    /// <summary>
    /// The size is in 1920x1080 reference pixels and is scaled by the smaller screen ratio.
    /// </summary>
    public Vector2 checkBoxSize = new Vector2(64.0f, 64.0f);

    public Alignment align;
    public AlignmentScreenpoint ScreenpointToAlign;
    public Vector2 offset = new Vector2(0.0f, 0.0f);
    public string fontName = "MENU_FONT_DEFAULT";
    public int fontSize = 12;
    /// <summary>
    /// A localization key whose value is parsed as a float and multiplies the scaled font size.
    /// </summary>
    public string fontMultiplier = "MENU_FONT_MULT";
    public FontStyle fontStyle;
    public int depth;

    /// <summary>
    /// A component left at -1 makes the hit area use the computed layout for that value; other
    /// values are reference pixels.
    /// </summary>
    public Rect selectRect = new Rect(-1, -1, -1, -1);

    public Texture2D debugTexture;
    public bool bDebug;

    private Rect rect;
    private Rect hitRect = new Rect(-1, -1, -1, -1);
    private Rect cbRect;
    private Vector2 pivot;
    private GUIStyle textStyle = new GUIStyle();
    private string displayText;
    private LanguageCode currentLang;
    private MainMenu pMenuObject;
    private ShowHide pShowHide;

    /// <summary>
    /// The screen size at the last layout, compared in OnGUI to detect resizes in the editor.
    /// </summary>
    private int nLastWidth;
    private int nLastHeight;

    /// <summary>
    /// Moves the item from its anchor by half its width, half its height, or both, depending on the
    /// value.
    /// </summary>
    public enum Alignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        LeftCenter,
        CenterCenter,
        RightCenter,
        BottomLeft,
        BottomCenter,
        BottomRight
    }

    /// <summary>
    /// Adds to the anchor nothing, half the leftover screen space, or the full screen width or
    /// height on each axis.
    /// </summary>
    public enum AlignmentScreenpoint
    {
        TopLeft,
        TopMiddle,
        TopRight,
        LeftMiddle,
        MiddleMiddle,
        RightMiddle,
        BottomLeft,
        BottomMiddle,
        BottomRight
    }

    //*******************************************
    //***** START
    //*******************
    public void Start()
    {
        this.displayText = Language.Get(this.text);
        this.currentLang = Language.CurrentLanguage();

        this.UpdateSettings();

        GameObject _MainMenuObj = GameObject.Find("_HUD");
        this.pMenuObject = _MainMenuObj.GetComponent<MainMenu>();

        // This object's own ShowHide.
        _MainMenuObj = this.gameObject;
        this.pShowHide = _MainMenuObj.GetComponent<ShowHide>();
    }

    // Update the spacing of the text
    //*******************************************
    //***** UPDATESETTINGS
    //*******************
    public void UpdateSettings()
    {
        // The transform's x and y are used as fractions of the screen size, not as world
        // positions.
        float width = this.transform.position.x * Screen.width;
        float height = this.transform.position.y * Screen.height;
        // Example: at 1280x720 both ratios are about 0.667; at 1920x1200 they are 1 and about
        // 1.111, so the smaller value, 1, keeps proportions without overflowing.
        float xDifMult = (float)Screen.width / 1920;
        float yDifMult = (float)Screen.height / 1080;

        this.nLastWidth = Screen.width;
        this.nLastHeight = Screen.height;

        float smallest;

        if (xDifMult < yDifMult)
        {
            smallest = xDifMult;
        }
        else
        {
            smallest = yDifMult;
        }

        width += this.offset.x * smallest;
        height += this.offset.y * smallest;

        // This anchor is kept before alignment so that a custom hit rectangle can be centred on
        // it.
        float x = width;
        float y = height;

        // The localized multiplier is read with a dot decimal, whatever the machine's culture.
        float fMult = float.Parse(Language.Get(this.fontMultiplier), System.Globalization.CultureInfo.InvariantCulture);

        this.textStyle.font = Resources.Load("font/" + Language.Get(this.fontName)) as Font;
        // Example: a font size of 12 at a ratio of 0.667 with a multiplier of 1.0 rounds to 8.
        this.textStyle.fontSize = (int)Mathf.Round(this.fontSize * smallest * fMult);
        this.textStyle.fontStyle = this.fontStyle;
        this.textStyle.normal.textColor = Color.white;

        // The item's size is the label plus the box width, and at least the box height. For
        // example, a 200x30 label with a 64-pixel box at ratio 1 gives 264x64.
        Vector2 newRect = this.textStyle.CalcSize(new GUIContent(this.displayText));
        newRect.x += this.checkBoxSize.x * smallest;
        if ((this.checkBoxSize.y * smallest) > newRect.y)
        {
            newRect.y = this.checkBoxSize.y * smallest;
        }

        switch (this.align)
        {
            case Alignment.TopLeft:
                width += newRect.x * 0.5f;
                height += newRect.y * 0.5f;
                break;

            case Alignment.TopCenter:
                height += newRect.y * 0.5f;
                break;

            case Alignment.TopRight:
                width -= newRect.x * 0.5f;
                height += newRect.y * 0.5f;
                break;

            case Alignment.LeftCenter:
                width += newRect.x * 0.5f;
                break;

            case Alignment.CenterCenter:
                break;

            case Alignment.RightCenter:
                width -= newRect.x * 0.5f;
                break;

            case Alignment.BottomLeft:
                width += newRect.x * 0.5f;
                height -= newRect.y * 0.5f;
                break;

            case Alignment.BottomCenter:
                height -= newRect.y * 0.5f;
                break;

            case Alignment.BottomRight:
                width -= newRect.x * 0.5f;
                height -= newRect.y * 0.5f;
                break;
        }

        switch (this.ScreenpointToAlign)
        {
            case AlignmentScreenpoint.TopLeft:
                this.rect = new Rect(width, height, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.TopMiddle:
                this.rect = new Rect(width + (Screen.width - newRect.x) * 0.5f, height, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.TopRight:
                this.rect = new Rect(width + Screen.width, height, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.LeftMiddle:
                this.rect = new Rect(width, height + (Screen.height - newRect.y) * 0.5f, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.MiddleMiddle:
                this.rect = new Rect(width + (Screen.width - newRect.x) * 0.5f, height + (Screen.height - newRect.y) * 0.5f, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.RightMiddle:
                this.rect = new Rect(width + Screen.width, height + (Screen.height - newRect.y) * 0.5f, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.BottomLeft:
                this.rect = new Rect(width, height + Screen.height, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.BottomMiddle:
                this.rect = new Rect(width + (Screen.width - newRect.x) * 0.5f, height + Screen.height, newRect.x, newRect.y);
                break;

            case AlignmentScreenpoint.BottomRight:
                this.rect = new Rect(width + Screen.width, height + Screen.height, newRect.x, newRect.y);
                break;
        }

        // Calculate hit rectangle
        if (this.selectRect.width == -1)
        {
            this.hitRect.width = rect.width ;
        }
        else
        {
            this.hitRect.width = this.selectRect.width * smallest;
        }

        if (this.selectRect.height == -1)
        {
            this.hitRect.height = rect.height;
        }
        else
        {
            this.hitRect.height = this.selectRect.height * smallest;
        }

        if (this.selectRect.x == -1)
        {
            // Example: with rect.x at 100, a box of 64 and a width of 264, the hit area spans 36
            // to 300, the box 68 to 132, and the label 132 to 332 with a width of 200.
            this.hitRect.x = rect.x - (this.checkBoxSize.x * smallest);
        }
        else
        {
            // Centres the custom width on the anchor, then shifts it left by one box width.
            this.hitRect.x = x - this.hitRect.width * 0.5f - this.checkBoxSize.x * smallest;
        }

        if (this.selectRect.y == -1)
        {
            this.hitRect.y = rect.y;
        }
        else
        {
            this.hitRect.y = y - this.hitRect.height * 0.5f;
        }

        // Adjust rect and add check box
        this.rect.x += this.checkBoxSize.x * smallest * 0.5f;
        this.rect.width -= this.checkBoxSize.x * smallest;
        this.cbRect.x = this.rect.x - this.checkBoxSize.x * smallest;
        // The box is raised by 15% of its height relative to the top of the label.
        this.cbRect.y = this.rect.y - this.checkBoxSize.y * smallest * 0.15f;
        this.cbRect.width = this.checkBoxSize.x * smallest;
        this.cbRect.height = this.checkBoxSize.y * smallest;
    }

    //*******************************************
    //***** ONGUI
    //*******************
    public void OnGUI()
    {
        if (this.pShowHide.GetShow() && this.checkBox != null && this.checkMark != null)
        {
            // Outside the editor only a language change triggers a new layout; screen size is
            // checked in the editor alone.
            if ((Application.isEditor && (this.nLastWidth != Screen.width || this.nLastHeight != Screen.height)) || this.currentLang != Language.CurrentLanguage())
            {
                this.displayText = Language.Get(this.text);
                this.currentLang = Language.CurrentLanguage();

                this.UpdateSettings();
            }

            GUI.depth = this.depth;

            // Drawing the debug texture shows where clicks register.
            if (this.debugTexture != null)
            {
                GUI.DrawTexture(this.hitRect, this.debugTexture);
            }

            Vector3 mp = Input.mousePosition;
            // Input.mousePosition counts y from the bottom of the screen, while GUI rectangles
            // count from the top.
            mp.y = Screen.height - mp.y;

            if (this.HitTest(mp))
            {
                // OnGUI runs once per GUI event, and only the mouse-up event over the hit area
                // sends the command.
                if (Event.current.type == EventType.MouseUp)
                {
                    this.pMenuObject.menuDoItem(this.text);
                }

                // A hovered item is drawn in dark red; otherwise it is white.
                Color newColor = this.textStyle.normal.textColor;

                newColor.r = 0.4f;
                newColor.g = 0.0f;
                newColor.b = 0.0f;

                this.textStyle.normal.textColor = newColor;
            }
            else
            {
                this.textStyle.normal.textColor = Color.white;
            }
            GUI.Label(this.rect, this.displayText, this.textStyle);

            GUI.DrawTexture(this.cbRect, this.checkBox);

            // The mark is drawn over the empty box and reads MainMenu's state every frame, so a
            // toggle shows up on the next repaint.
            if (this.pMenuObject.getOptions(this.text))
            {
                GUI.DrawTexture(this.cbRect, this.checkMark);
            }
        }
    }

    //*******************************************
    //***** HITTEST
    //*******************
    public bool HitTest(Vector2 vPosition)
    {
        if (this.hitRect.Contains(vPosition))
        {
            return true;
        }

        return false;
    }
}
