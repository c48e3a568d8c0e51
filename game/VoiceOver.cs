/*
 * Plays named voice lines through this object's AudioSource and shows their subtitles at the
 * bottom of the screen. Play picks the father or mother clip from GoBetween, plays it only when
 * MainMenu.settingParents is on, and sets a localized subtitle when settingSubtitles is on.
 * m_Timer serves both phases: Update first uses it to see playback finish, then reuses it to
 * decide when the subtitle clears. OnGUI draws the label in a rect that UpdateSettings lays out.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class VoiceOver : MonoBehaviour 
{
    [System.Serializable]
    public class AudioRecord
    {
        public string m_Name;
        public AudioClip m_Mom;
        public AudioClip m_Dad;        
        public bool m_Subtitle;
    }	
	
	/// <summary>
	/// Play uses the first record whose m_Name matches; a name with no record does nothing.
	/// </summary>
	public AudioRecord[] m_Clips;
	public GoBetween m_GoBetween;
	
	private bool m_Play = false;
	private float m_Timer = 0.0f;	
   
    /// <summary>
    /// text keeps the untranslated key so the subtitle can be translated again when the language
    /// changes; displayText holds the translated string that is drawn.
    /// </summary>
    private string text = string.Empty;
    public FontStyle fontStyle;	
	public string fontName = "MENU_FONT_DEFAULT";
    public int fontSize = 12;
    public int depth = 0;
    public float wrapWidth = 1280; 
    GUIStyle textStyle = new GUIStyle();
    Rect rect;
    string displayText;
	LanguageCode currentLang;
	private int nLastWidth = 0;
	private int nLastHeight = 0;

	public void Start ()
	{
        Color col;
        col.r = 0.8f;
        col.g = 0.8f;
        col.b = 0.8f;
		col.a = 1.0f;
		// Sets the subtitle colour to a light grey.
		textStyle.normal.textColor=col;
	}

	public void Update()
	{
		if (m_Play)
		{
			m_Timer += Time.deltaTime;
			
			// The 2-second floor keeps the clip counted as playing even before the source reports
			// isPlaying.
			if (m_Timer > 2.0f && !GetComponent<AudioSource>().isPlaying)
			{
				m_Play = false;
				m_Timer = 0.0f;			
			}
		}
        else if (!string.IsNullOrEmpty(this.displayText))
        {
			m_Timer += Time.deltaTime;			
	        // With parental audio on, the subtitle clears 1 second after playback ends; with it
	        // off, it stays for the clip length (none when missing) plus 1 second.
	        if (MainMenu.settingParents && m_Timer>1.0f || (!MainMenu.settingParents && m_Timer>(GetComponent<AudioSource>().clip != null ? GetComponent<AudioSource>().clip.length : 0.0f)+1.0f))
	        {
		        m_Timer = 0.0f;	
				displayText = string.Empty;
	        }
        }
	}
	
    public void Stop()
	{
		GetComponent<AudioSource>().Stop();	
		m_Play = false;
		m_Timer = 0.0f;
	}

	public bool IsPlaying()
	{
		// Play and the 2-second window together make a clip block any new clip for at least its
		// first 2 seconds.
		return m_Play && (m_Timer < 2.0f || GetComponent<AudioSource>().isPlaying);
	}

	public void Play (string name)
	{              
		foreach (AudioRecord record in m_Clips)
		{
			if (record.m_Name == name)
			{
				// Another clip would stop the one playing, so it is only given when none plays.
				if (!IsPlaying())
				{
					if (m_GoBetween.GetIsMale())
					{
						GetComponent<AudioSource>().clip = record.m_Dad;
					} else {
						GetComponent<AudioSource>().clip = record.m_Mom;
					}
				}
				
				// The clip is assigned even with parental audio off, so Update can still take its
				// length for the subtitle hold time.
				if (MainMenu.settingParents && !IsPlaying() && GetComponent<AudioSource>().clip != null)
               {
				    GetComponent<AudioSource>().Play();
				    m_Timer = 0.0f;
				    m_Play = true;
			    }
			   
                if (MainMenu.settingSubtitles && record.m_Subtitle && string.IsNullOrEmpty(this.displayText))
                {       
                    if (m_GoBetween.GetIsMale())
                    {
		                // The subtitle key is the name prefixed by FATHER_ or MOTHER_, following
		                // the same GetIsMale choice as the clip; a subtitle already on screen is
		                // not replaced.
		                SetText("FATHER_" + name);						
	                } else {
		                SetText("MOTHER_" + name);
	                }					
					
					// Resetting the timer starts the subtitle hold time now, which Update counts
					// only once m_Play is false.
					m_Timer = 0.0f;
                }
			
				return;
			}
		}
	}

    public void UpdateSettings()
    {
		float x = 0.0f;
		float y = -64.0f;

		// Layout is scaled from a 1920 × 1080 reference by the smaller axis ratio: at 1280 × 720
		// the scale is about 0.667, so fontSize 12 rounds to 8 and the wrap width 1280 becomes
		// about 853 pixels.
		float fScaleWidth = Screen.width/1920.0f;;
		float fScaleHeight = Screen.height/1080.0f;

		nLastWidth = Screen.width;
		nLastHeight = Screen.height;

		float fScale;
		if (fScaleWidth < fScaleHeight)
			fScale = fScaleWidth;
		else
			fScale = fScaleHeight;

        textStyle.font = Resources.Load("font/" + Language.Get(fontName)) as Font;
        textStyle.fontSize = (int)(Mathf.Round(fontSize * fScale));
        textStyle.fontStyle = fontStyle;	
        textStyle.wordWrap = true;   
		
		Vector2 result;
		result.x = wrapWidth * fScale;
		// The height of the wrapped text at that width is measured so the box can grow upward from
		// a fixed bottom line.
		result.y = textStyle.CalcHeight(new GUIContent(this.displayText), result.x);
			
		x -= result.x * 0.5f;
		y -= result.y;
        
		textStyle.alignment=TextAnchor.LowerCenter;
        // The box is centred horizontally, and its bottom edge sits 64 pixels above the bottom of
        // the screen.
        rect = new Rect(x + (Screen.width * 0.5f), y + Screen.height, result.x, result.y);
    }

    public void SetText(string pText)
    {
        if ((!string.IsNullOrEmpty(pText)))
        {
            this.text = pText;
            this.displayText = Language.Get(pText);
            this.currentLang = Language.CurrentLanguage();
            if (this.displayText.Length > 0)
            {
                this.UpdateSettings();
            }
        } 
        else
        {
            this.text = string.Empty;
            this.displayText = string.Empty;
        }
    }

    public void OnGUI()
    {
        if (!string.IsNullOrEmpty(this.displayText))
        {
            // Text is laid out again after a language change, and in the editor after a resize,
            // because nLastWidth and nLastHeight hold the size used for the last layout.
            if ((Application.isEditor && ((this.nLastWidth != Screen.width) || (this.nLastHeight != Screen.height))) || (this.currentLang != Language.CurrentLanguage()))
            {
                this.SetText(this.text);
            }
            GUI.depth = this.depth;
            GUI.Label(this.rect, this.displayText, this.textStyle);
        }
    }
}
