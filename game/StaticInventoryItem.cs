/*
 * Draws an inventory texture in OnGUI at a rectangle laid out for a 1920×1080 reference screen,
 * optionally covered by an overlay texture. UpdateSettings, run from Start, scales size and offset
 * by the smaller of the width and height ratios. It then applies the align pivot and the
 * ScreenpointToAlign anchor and stores the result in rect. SetDrawOverlay toggles the overlay, and
 * only the editor re-runs the layout when the resolution changes.
 */
using UnityEngine;

public class StaticInventoryItem : MonoBehaviour
{
	public Texture2D texture;
	/// <summary>
	/// Drawn over texture in the same rect, but only while drawOverlay is set and texture itself is
	/// present.
	/// </summary>
	public Texture2D overlay;
	public Vector2 offset = new Vector2(0,0);
	public Vector2 size = new Vector2(256,256);
	/// <summary>
	/// Given to GUI.depth, where lower values appear above other OnGUI scripts.
	/// </summary>
	public int depth;
    public bool drawOverlay;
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

    public void SetDrawOverlay(bool bDraw)
    {
        drawOverlay = bDraw;
    }

    public bool GetDrawOverlay()
    {
        return drawOverlay;
    }

    public void UpdateSettings()
    {
        float scaleX;
        float scaleY;
        float fTemp;
        // Uniform scale from the limiting axis: on 1280×1024 the ratios are 0.667 and 0.948, so
        // 0.667 is used and a size of 256 becomes about 171.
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

        // Moves the pivot. For example, BottomRight subtracts the full scaled width and height so
        // the texture's lower right corner meets the anchor.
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
        // GUI space has its origin at the top left, so the Bottom anchors add Screen.height and a
        // positive offset.y moves the texture down.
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
            // The layout is refreshed only in the editor; builds keep the rect computed in Start.
            if (Application.isEditor)
            {
                if (nLastWidth != Screen.width || nLastHeight != Screen.height)
                {
                   UpdateSettings();
                }
            }
            GUI.depth = depth;
            GUI.DrawTexture(rect, texture);
            // Uses the same rect and is drawn second, so it covers the item.
            if (drawOverlay)
            {
                if (overlay != null)
                {
                    GUI.DrawTexture(rect, overlay);
                }
            }
        }
	}
}
