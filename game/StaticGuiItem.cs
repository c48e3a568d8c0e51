/*
 * Draws a texture in OnGUI at a rectangle laid out for a 1920×1080 reference screen.
 * UpdateSettings, called from Start, scales size and offset uniformly and uses the texture point
 * named by align as the pivot. It places that pivot on the screen point named by
 * ScreenpointToAlign and caches the result in rect. Only in the editor is the rectangle rebuilt
 * when the resolution changes.
 */
using UnityEngine;

public class StaticGuiItem : MonoBehaviour
{
	/// <summary>
	/// Nothing is drawn while this is null; SetTexture swaps it without redoing the layout.
	/// </summary>
	public Texture2D texture;
	/// <summary>
	/// In reference pixels, measured from the chosen screen point; y grows downward as in GUI
	/// coordinates.
	/// </summary>
	public Vector2 offset = new Vector2(0,0);
	public Vector2 size = new Vector2(256,256);
	/// <summary>
	/// Passed to GUI.depth, where lower values draw on top of other OnGUI scripts.
	/// </summary>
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
        BottomRight = 8,
    };
    public enum AlignmentScreenpoint
    {
        TopLeft = 0,
        TopMiddle = 1,
        TopRight = 2,
        LeftMiddle = 3,
        MiddleMiddle = 4,
        RightMiddle = 5,
        BottomLeft = 6,
        BottomMiddle = 7,
        BottomRight = 8,

    };
    public Alignment align;
    public AlignmentScreenpoint ScreenpointToAlign;
	private Rect rect;
	private Vector2 pivot;
    private int nLastWidth;
    private int nLastHeight;
	// Use this for initialization
	public void Start () {
        UpdateSettings();
	}

    public void UpdateSettings()
    {
        float scaleX;
        float scaleY;
        float fTemp;
        // Using the smaller ratio keeps the aspect and fits the reference area: 2560×1080 gives
        // 1.33 and 1.0, so 1.0 is used and a size of 256 stays 256.
        scaleX = Screen.width / 1920f;
        scaleY = Screen.height / 1080f;
        nLastWidth = Screen.width;
        nLastHeight = Screen.height;

        if (scaleX < scaleY)
            fTemp = scaleX;
        else
            fTemp = scaleY;

        Vector2 scale;
        scale.x = size.x * fTemp;
        scale.y = size.y * fTemp;
        float fx = offset.x * fTemp;
        float fy = offset.y * fTemp;

        // Shifts by a fraction of the scaled size so the align point, not the top-left corner,
        // sits at the anchor.
        switch (align)
        {
        case Alignment.TopLeft:
            break;
        case Alignment.TopCenter:
            fx -= scale.x * 0.5f;
            break;
        case Alignment.TopRight:
            fx -= scale.x;
            break;
        case Alignment.CenterLeft:
            fy -= scale.y * 0.5f;
            break;
        case Alignment.CenterCenter:
            fx -= scale.x * 0.5f;
            fy -= scale.y * 0.5f;
            break;
        case Alignment.CenterRight:
            fx -= scale.x;
            fy -= scale.y * 0.5f;
            break;
        case Alignment.BottomLeft:
            fy -= scale.y;
            break;
        case Alignment.BottomCenter:
            fx -= scale.x * 0.5f;
            fy -= scale.y;
            break;
        case Alignment.BottomRight:
            fx -= scale.x;
            fy -= scale.y;
            break;
        }
        // Adds the screen anchor. On 1920×1080 with size 256, CenterCenter and MiddleMiddle give
        // fx = fy = −128, so rect starts at (832, 412) and the texture is centred.
        switch (ScreenpointToAlign)
        {
            case AlignmentScreenpoint.TopLeft:
                rect = new Rect(fx, fy, scale.x, scale.y);
                break;
		case AlignmentScreenpoint.TopMiddle:
                rect = new Rect(fx + Screen.width * 0.5f, fy, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.TopRight:
                rect = new Rect(fx + Screen.width, fy, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.LeftMiddle:
                rect = new Rect(fx, fy + Screen.height * 0.5f, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.MiddleMiddle:
                rect = new Rect(fx + Screen.width * 0.5f, fy + Screen.height * 0.5f, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.RightMiddle:
                rect = new Rect(fx + Screen.width, fy + Screen.height * 0.5f, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.BottomLeft:
                rect = new Rect(fx, fy + Screen.height, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.BottomMiddle:
                rect = new Rect(fx + Screen.width * 0.5f, fy + Screen.height, scale.x, scale.y);
                break;
            case AlignmentScreenpoint.BottomRight:
                rect = new Rect(fx + Screen.width, fy + Screen.height, scale.x, scale.y);
                break;
        }
    }

    public void SetTexture(Texture2D pTexture)
    {
        texture = pTexture;
    }

	public void OnGUI ()
	{
        if (texture != null)
        {
            // Outside the editor the rect from Start is kept, so a later resolution change needs
            // an explicit UpdateSettings call.
            if (Application.isEditor)
            {
                if (nLastWidth != Screen.width || nLastHeight != Screen.height)
                {
                    UpdateSettings();
                }
            }
            GUI.depth = depth;
            GUI.DrawTexture(rect, texture);
        }
	}
}
