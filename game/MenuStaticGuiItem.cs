/*
 * Draws a texture whose size and offset are given in 1920x1080 design pixels. Both are scaled
 * uniformly by the smaller of the width and height ratios, and the texture is anchored to one of
 * nine screen points. Each anchor case subtracts the scaled size, so the texture's matching edge
 * or centre lands on that screen point before the offset is added. UpdateSettings runs in Start
 * and, only in the editor, again on a screen resize.
 */
using UnityEngine;

public class MenuStaticGuiItem : MonoBehaviour
{
	public Vector2 offset = new Vector2(0.0f, 0.0f);
	/// <summary>
	/// In design pixels.
	/// </summary>
	public Vector2 size = new Vector2(256,256);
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
		BottomRight = 8
	}
	public AlignmentScreenpoint ScreenpointToAlign;
	public Texture2D texture;
	public int depth;

	private Rect rect;
	private ShowHide pShowHide = null;

	private int nLastWidth = 0;
    private int nLastHeight = 0;

	public void Start()
	{
		// This object's own ShowHide; without one the texture is never drawn.
		GameObject pObject = gameObject;
		if (pObject != null)
		{
			pShowHide = pObject.GetComponent<ShowHide>();
		}
		else
		{
			pShowHide = null;
		}
		UpdateSettings();
	}
	
	public void UpdateSettings()
	{
		float fRatio = Screen.width / 1920.0f;
        float vRatio = Screen.height / 1080.0f;

        Vector2 _size;
        float estimatedX, estimatedY;
		// Using the smaller ratio for both axes keeps the texture's aspect ratio.
		if (fRatio < vRatio) 
        {
            _size.x = size.x * fRatio;
            _size.y = size.y * fRatio;
            estimatedX = offset.x * fRatio;
            estimatedY = offset.y * fRatio;
        }
		else 
        {
            _size.x = size.x * vRatio;
            _size.y = size.y * vRatio;
            estimatedX = offset.x * vRatio;
            estimatedY = offset.y * vRatio;
        }
	    nLastWidth = Screen.width;
	    nLastHeight = Screen.height;

		switch(ScreenpointToAlign)
		{
		case AlignmentScreenpoint.TopLeft://0, 0
			rect = new Rect(estimatedX, estimatedY, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.TopMiddle:
			// At 1280x720 the ratio is 0.6667, so a 256-wide texture becomes 170.67 wide, and
			// TopMiddle puts x at offset + (1280 - 170.67) / 2 = offset + 554.67.
			rect = new Rect(estimatedX + (Screen.width - _size.x) * 0.5f, estimatedY, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.TopRight:
			rect = new Rect(estimatedX + Screen.width - _size.x, estimatedY, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.LeftMiddle:
			rect = new Rect(estimatedX, estimatedY + (Screen.height - _size.y) * 0.5f, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.MiddleMiddle:
			rect = new Rect(estimatedX + (Screen.width - _size.x) * 0.5f, estimatedY + (Screen.height - _size.y) * 0.5f, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.RightMiddle:
			rect = new Rect(estimatedX + Screen.width - _size.x, estimatedY + (Screen.height - _size.y) * 0.5f, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.BottomLeft:
			rect = new Rect(estimatedX, estimatedY + Screen.height - _size.y, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.BottomMiddle:
			rect = new Rect(estimatedX + (Screen.width - _size.x) * 0.5f, estimatedY + Screen.height - _size.y, _size.x, _size.y);
			break;
		case AlignmentScreenpoint.BottomRight:
			rect = new Rect(estimatedX + Screen.width - _size.x, estimatedY + Screen.height - _size.y, _size.x, _size.y);
			break;
		// Leaves rect as it was.
		default:
			break;
		}
	}

	public void OnGUI()
	{
		// Nothing is drawn without both a ShowHide that reports shown and a texture.
		if (pShowHide != null && pShowHide.GetShow() && texture != null)
		{
			if (Application.isEditor)
			{
                if(nLastWidth != Screen.width || nLastHeight != Screen.height)
				{
					UpdateSettings();
				}
			}
			Matrix4x4 oldMatrix = GUI.matrix;
			GUI.depth = depth;
			GUI.DrawTexture ( rect, texture );
			GUI.matrix = oldMatrix;
		}
	}
}
