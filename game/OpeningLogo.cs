using UnityEngine;

//displays a static texture for a specified time, and then fades in and out of the scene
public class OpeningLogo : MonoBehaviour
{
	public Vector2	offset = new Vector2(0,0);		//pixel offset from the specified screen-space position
	public Vector2 	size = new Vector2(256,256);		//size of the on-screen texture, in pixels
	public Texture2D m_FadeTexture = null;				//texture to display
	public enum AlignmentScreenpoint
	{
		TopLeft = 0,
		TopMiddle,
		TopRight,
		LeftMiddle,
		MiddleMiddle,
		RightMiddle,
		BottomLeft,
		BottomMiddle,
		BottomRight
	};
	public AlignmentScreenpoint ScreenpointToAlign;	//screenpoint to position the texture in
	public int m_Depth = 0;									//GUI depth

//TIMING VARS
	public float m_BumperTime = 1.0f;		//time to wait for the first fadein
	public float m_FadeInTime = 1.0f;		//fade in time, in seconds
	public float m_PauseTime = 5.5f;		//time to wait before fading
	public float m_FadeOutTime = 1.0f;		//fade out time, in seconds

	private float fTime;					//time the images have been displayed for
	private Rect rect;						//precalculated on-screen texture rectangle
	bool m_bPlayedAudio = false;
	ShowHide pShowHide = null;
	MainMenu pMenuObject = null;
	
	int nLastWidth = 0;
	int nLastHeight = 0;
	

	// Use this for initialization
	public void Start ()
	{
		fTime = 0.0f;
		pShowHide = this.gameObject.GetComponent<ShowHide>();		
		GameObject pObject = GameObject.Find("_HUD");
		pMenuObject = pObject.GetComponent<MainMenu>();
		UpdateSettings();
	}
	
	public void UpdateSettings()
	{
		float fOffsetX;
		float fOffsetY;
		
		// Scale from a 1920x1080 reference layout, using the smaller axis so the texture keeps its
		// aspect and fits; e.g. 1280x1080 gives 0.667, so 256 becomes about 171.
		float fScaleX = ((float)Screen.width)/1920;
		float fScaleY = ((float)Screen.height)/1080;
		
		// Stored screen size, kept so the rect can be recomputed after a resize; only this method
		// sets it.
		nLastWidth = Screen.width;
		nLastHeight = Screen.height;
		Vector2 sizenew;
		
		// The offset is scaled by the same factor as the size, so the placement stays
		// proportional.
		if (fScaleX < fScaleY)
		{
			sizenew.x = size.x*fScaleX;
			sizenew.y = size.y*fScaleX;
			fOffsetX = offset.x * fScaleX;
			fOffsetY = offset.y * fScaleX;
		}
		else 
		{
			sizenew.x = size.x*fScaleY;
			sizenew.y = size.y*fScaleY;
			fOffsetX = offset.x * fScaleY;
			fOffsetY = offset.y * fScaleY;;
		}
		
		switch (ScreenpointToAlign)
		{
			case AlignmentScreenpoint.TopLeft:
				rect = new Rect(fOffsetX,
					fOffsetY,
					sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.TopMiddle:
				rect = new Rect(fOffsetX + (Screen.width-sizenew.x)*0.5f,
					fOffsetY,
					sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.TopRight:
				rect = new Rect(fOffsetX + Screen.width - sizenew.x,
					fOffsetY,
					sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.LeftMiddle:
				rect = new Rect(fOffsetX,
					fOffsetY+(Screen.height-sizenew.y)*0.5f,
					sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.MiddleMiddle:
				rect = new Rect(fOffsetX+(Screen.width-sizenew.x)*0.5f,
					fOffsetY+(Screen.height-sizenew.y)*0.5f,
					sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.RightMiddle:
				rect = new Rect(fOffsetX+Screen.width - sizenew.x,
	                fOffsetY+(Screen.height-sizenew.y)*0.5f,
	                sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.BottomLeft:
				rect = new Rect(fOffsetX,
	                fOffsetY+Screen.height - sizenew.y,
	                sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.BottomMiddle:
				rect = new Rect(fOffsetX+(Screen.width-sizenew.x)*0.5f,
	                fOffsetY+Screen.height - sizenew.y,
	                sizenew.x, sizenew.y);
				break;
			case AlignmentScreenpoint.BottomRight:
				rect = new Rect(fOffsetX+Screen.width - sizenew.x,
	                fOffsetY+Screen.height - sizenew.y,
	                sizenew.x, sizenew.y);
				break;
			default:
				break;
		}
	}
	
	//do the fade and display the texture
	public void OnGUI()
	{
		if (pShowHide.GetShow())
		{
			if (m_FadeTexture != null && fTime > m_BumperTime)
			{
				Color col = GUI.color;
				// Timeline after the bumper: fade in, hold, fade out. With defaults, alpha reaches
				// 1 at 2s, holds until 7.5s and reaches 0 at 8.5s.
				if (fTime-m_BumperTime < m_FadeInTime)
				{
					// A zero m_FadeInTime never reaches this branch, because the elapsed time is
					// never below zero here.
					col.a = (fTime-m_BumperTime)/m_FadeInTime;
				}
				else if (fTime-m_BumperTime < (m_FadeInTime + m_PauseTime))
				{
					col.a = 1.0f;
				}
				else if (fTime-m_BumperTime < (m_FadeInTime + m_PauseTime + m_FadeOutTime))
				{
					col.a = 1.0f - (fTime-(m_BumperTime + m_FadeInTime + m_PauseTime))/m_FadeOutTime;
				}
				else
				{
					col.a = 0.0f;
					// The bumper is counted twice, so the menu opens one bumper length after the
					// fade-out ends; with defaults that is at 9.5s.
					if (fTime - m_BumperTime * 2.0f > m_FadeInTime + m_PauseTime + m_FadeOutTime)
					{
						pMenuObject.menuON(0);
						this.gameObject.SetActive(false);
					}
				}
				// This tests the current GUI.color and not col, so while the global GUI alpha is
				// zero nothing is drawn.
				if (GUI.color.a > 0.0f)
				{
					GUI.color = col;
					GUI.depth = m_Depth;
					GUI.DrawTexture(rect, m_FadeTexture);
				}
			}
			
			// Sound plays once, on the first shown frame, even during the bumper or with no
			// texture set.
			if (! m_bPlayedAudio)
			{
				GetComponent<AudioSource>().Play();
				m_bPlayedAudio = true;
			}
		}
		
		// OnGUI runs for several events a frame; time advances once, on the repaint.
		if (Event.current.type == EventType.Repaint)
		{
			fTime += Time.deltaTime;
		}
	}

	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape jumps past the end threshold by one second, so the next shown OnGUI call
			// opens the menu and deactivates this object.
			fTime = m_BumperTime * 2 + m_FadeInTime + m_PauseTime + m_FadeOutTime + 1;
		}
	}
}
