/*
 * Drives the in-game journal: a corner icon that highlights while collected pages are unread, five
 * indicator lights that step through textures as pages are collected, and a full-screen page
 * viewer opened by the Journal key. AddPage feeds the counters and lights. Update reads input each
 * frame: OpenJournal shows a page, the arrow keys move between collected pages, and the voice-over
 * keys replay or toggle narration. ReadPage, PlayVoiceOver and StopVoiceOver share the current
 * page index, the unread count and the per-page played flags. After EndOfGame, opening the journal
 * shows the final page, waits for its narration to end and then hands over to the credits. Start
 * must run first, since it finds the child components and the player's GoBetween that the other
 * methods use.
 */
using UnityEngine;

public class JournalGuiItem : MonoBehaviour
{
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

	public Texture2D m_Texture;
	public Texture2D m_Hilite;
	public GameObject m_Pages;
	public GameObject m_Instructions;
	public Texture2D m_Blank;
	public Vector2 m_Offset = new Vector2(0.0f, 0.0f);
	public Vector2 m_Size = new Vector2(256.0f, 256.0f);
	public int m_Depth;
	public JournalGuiItem.AlignmentScreenpoint ScreenpointToAlign;
	/// <summary>
	/// Screen rectangle of the journal icon, recomputed by UpdateSettings from m_Offset, m_Size and
	/// ScreenpointToAlign.
	/// </summary>
	private Rect m_Rect;
	public StaticGuiItem m_Light1;
	public StaticGuiItem m_Light2;
	public StaticGuiItem m_Light3;
	public StaticGuiItem m_Light4;
	public StaticGuiItem m_Light5;
	public Texture2D m_TextureLightOff;
	public Texture2D m_TextureLightOn;
	public Texture2D m_TextureLightLevel1;
	public Texture2D m_TextureLightLevel2;
	public Texture2D m_TextureLightLevel3;
	public Texture2D m_TextureLightLevel4;
	public Texture2D m_TextureLightLevel5;
	public AudioClip m_LightsBreak;
	/// <summary>
	/// Count of collected pages not yet read; the code treats them as the newest ones, so the first
	/// unread page sits at index m_CollectedPages - m_UnreadPages.
	/// </summary>
	private int m_UnreadPages;
	private int m_CollectedPages;
	private StaticItemText m_PageText;
	private bool m_PagesOpen;
	/// <summary>
	/// Zero-based index of the page shown; page numbers in the label are this plus one.
	/// </summary>
	private int m_CurrentPageIndex;
	private bool m_VoiceOver = true;
	private StaticItemText m_VOText;
	private StaticGuiItem m_HatmanImage;
	private bool m_End;
	private bool m_DrawCredits;
	private bool m_PlayingVO = true;
	public AudioClip[] m_PagesMom;
	/// <summary>
	/// Used from page index 19 on, so index 19 plays element 0.
	/// </summary>
	public AudioClip[] m_PagesDad;
	private bool m_PlayVO;
	private float m_PlayVOTimer;
	private StaticItemText m_ExitKeyText;
	private StaticItemText m_VOKeyText;
	private StaticItemText m_VOPlayKeyText;
	/// <summary>
	/// One flag per page index 0..21, set when that page's narration plays; m_ReadPageCount is the
	/// number of set flags and is the value reported to achievements.
	/// </summary>
	private bool[] m_VOPlayed;
	private int m_ReadPageCount;
	/// <summary>
	/// Screen size at the last UpdateSettings, so OnGUI can spot a resize in the editor.
	/// </summary>
	private int nLastWidth;
	private int nLastHeight;
	private GoBetween m_GoBetween;
	private MenuScrollingText m_Credits;
	private SteamStatsAndAchievements m_Achievements;

	public void Start()
	{
		this.m_PageText = this.m_Pages.GetComponent<StaticItemText>();
		this.m_VOPlayed = new bool[22];
		// Takes the first StaticGuiItem on the pages object whose width is 576 as the hatman
		// image.
		StaticGuiItem[] guiItems = this.m_Pages.GetComponents<StaticGuiItem>();
		for (int i = 0; i < guiItems.Length; i++)
		{
			StaticGuiItem staticGuiItem = guiItems[i];
			if (staticGuiItem.size.x == 576f)
			{
				this.m_HatmanImage = staticGuiItem;
				break;
			}
		}
		// Finds the legend texts by the text keys they start with; a legend text whose key does
		// not match leaves its field null.
		StaticItemText[] textItems = this.m_Instructions.GetComponents<StaticItemText>();
		for (int j = 0; j < textItems.Length; j++)
		{
			StaticItemText staticItemText = textItems[j];
			if (staticItemText.text == "VO On/Off")
			{
				this.m_VOText = staticItemText;
			}
			else if (staticItemText.text == "JOURNAL_LEGEND_EXIT_KEY")
			{
				this.m_ExitKeyText = staticItemText;
			}
			else if (staticItemText.text == "JOURNAL_LEGEND_VO_KEY")
			{
				this.m_VOKeyText = staticItemText;
			}
			else if (staticItemText.text == "JOURNAL_LEGEND_VOPLAY_KEY")
			{
				this.m_VOPlayKeyText = staticItemText;
			}
		}
		GameObject player = GameObject.Find("_FPSPlayer");
		this.m_GoBetween = player.GetComponent<GoBetween>();
		this.m_Achievements = player.GetComponent<SteamStatsAndAchievements>();
		this.m_Credits = (base.gameObject.GetComponent(typeof(MenuScrollingText)) as MenuScrollingText);
		// The legend stays hidden until OpenJournal shows it.
		this.m_Instructions.SetActive(false);
		this.UpdateSettings();
	}

	public void UpdateSettings()
	{
		// Scales by the smaller of the two ratios to a 1920x1080 reference so the icon keeps its
		// aspect. At 1280x1024, scaleX is 0.667 and scaleY 0.948, so scaleX wins and a 256 size
		// becomes about 171 pixels square.
		float scaleX = Screen.width / 1920f;
		float scaleY = Screen.height / 1080f;
		this.nLastWidth = Screen.width;
		this.nLastHeight = Screen.height;
		float offsetX;
		float offsetY;
		Vector2 size;
		if (scaleX < scaleY)
		{
			size.x = this.m_Size.x * scaleX;
			size.y = this.m_Size.y * scaleX;
			offsetX = this.m_Offset.x * scaleX;
			offsetY = this.m_Offset.y * scaleX;
		}
		else
		{
			size.x = this.m_Size.x * scaleY;
			size.y = this.m_Size.y * scaleY;
			offsetX = this.m_Offset.x * scaleY;
			offsetY = this.m_Offset.y * scaleY;
		}
		// Anchors the scaled rect to the chosen screen point and then adds the scaled offset; the
		// middle anchors centre the rect on that axis.
		switch (this.ScreenpointToAlign)
		{
		case JournalGuiItem.AlignmentScreenpoint.TopLeft:
			this.m_Rect = new Rect(offsetX, offsetY, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.TopMiddle:
			this.m_Rect = new Rect(offsetX + (Screen.width - size.x) * 0.5f, offsetY, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.TopRight:
			this.m_Rect = new Rect(offsetX + Screen.width - size.x, offsetY, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.LeftMiddle:
			this.m_Rect = new Rect(offsetX, offsetY + (Screen.height - size.y) * 0.5f, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.MiddleMiddle:
			this.m_Rect = new Rect(offsetX + (Screen.width - size.x) * 0.5f, offsetY + (Screen.height - size.y) * 0.5f, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.RightMiddle:
			this.m_Rect = new Rect(offsetX + Screen.width - size.x, offsetY + (Screen.height - size.y) * 0.5f, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.BottomLeft:
			this.m_Rect = new Rect(offsetX, offsetY + Screen.height - size.y, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.BottomMiddle:
			this.m_Rect = new Rect(offsetX + (Screen.width - size.x) * 0.5f, offsetY + Screen.height - size.y, size.x, size.y);
			break;
		case JournalGuiItem.AlignmentScreenpoint.BottomRight:
			this.m_Rect = new Rect(offsetX + Screen.width - size.x, offsetY + Screen.height - size.y, size.x, size.y);
			break;
		}
	}

	public void AddPage()
	{
		// Each new page also counts as unread until ReadPage clears it.
		this.m_CollectedPages++;
		this.m_UnreadPages++;
		this.UpdateLights();
	}

	public void UpdateLights()
	{
		if (this.m_CollectedPages < 21)
		{
			Texture2D litTexture;
			// Each group of five pages uses one texture level: pages 1-5 level 1, 6-10 level 2,
			// 11-15 level 3, 16-20 level 4. With 0 pages, C# integer division gives 0, so the
			// default case applies.
			switch ((this.m_CollectedPages - 1) / 5)
			{
			case 1:
				litTexture = this.m_TextureLightLevel2;
				break;
			case 2:
				litTexture = this.m_TextureLightLevel3;
				break;
			case 3:
				litTexture = this.m_TextureLightLevel4;
				break;
			default:
				litTexture = this.m_TextureLightLevel1;
				break;
			}
			// Lit lights within the current group: for 7 pages it is 6 % 5 + 1 = 2, and for 0
			// pages it is -1 + 1 = 0, so every light is off.
			int litCount = (this.m_CollectedPages - 1) % 5 + 1;
			if (litCount >= 1)
			{
				this.m_Light1.SetTexture(litTexture);
			}
			else
			{
				this.m_Light1.SetTexture(this.m_TextureLightOff);
			}
			if (litCount >= 2)
			{
				this.m_Light2.SetTexture(litTexture);
			}
			else
			{
				this.m_Light2.SetTexture(this.m_TextureLightOff);
			}
			if (litCount >= 3)
			{
				this.m_Light3.SetTexture(litTexture);
			}
			else
			{
				this.m_Light3.SetTexture(this.m_TextureLightOff);
			}
			if (litCount >= 4)
			{
				this.m_Light4.SetTexture(litTexture);
			}
			else
			{
				this.m_Light4.SetTexture(this.m_TextureLightOff);
			}
			if (litCount >= 5)
			{
				this.m_Light5.SetTexture(litTexture);
				return;
			}
			this.m_Light5.SetTexture(this.m_TextureLightOff);
		}
		else
		{
			// Only a count of exactly 21 sets every light to level 5 and plays the break sound;
			// larger counts, such as the 22 set by EndOfGame, leave the lights unchanged.
			if (this.m_CollectedPages == 21)
			{
				this.m_Light1.SetTexture(this.m_TextureLightLevel5);
				this.m_Light2.SetTexture(this.m_TextureLightLevel5);
				this.m_Light3.SetTexture(this.m_TextureLightLevel5);
				this.m_Light4.SetTexture(this.m_TextureLightLevel5);
				this.m_Light5.SetTexture(this.m_TextureLightLevel5);
				if (this.m_LightsBreak != null)
				{
					base.GetComponent<AudioSource>().PlayOneShot(this.m_LightsBreak, 0.4f);
				}
			}
		}
	}

	public void ReadPage()
	{
		// Viewing the last collected page clears every unread mark, while viewing a page inside
		// the unread tail removes one. With 5 collected and 2 unread, the tail starts at index 3:
		// opening there leaves 1 unread, and stepping right to index 4 leaves 0.
		if (this.m_CurrentPageIndex + 1 == this.m_CollectedPages)
		{
			this.m_UnreadPages = 0;
		}
		else
		{
			if (this.m_UnreadPages > 0 && this.m_CurrentPageIndex >= this.m_CollectedPages - this.m_UnreadPages)
			{
				this.m_UnreadPages--;
			}
		}
	}

	public int UnreadPageCount()
	{
		return this.m_UnreadPages;
	}

	public void PlayVoiceOver()
	{
		// From index 19 on, a male player hears the Dad clip at index - 19; otherwise the Mom clip
		// for the page plays. A null clip plays nothing, but the page is still marked as played.
		if (this.m_CurrentPageIndex >= 19 && this.m_GoBetween.GetIsMale())
		{
			if (this.m_PagesDad[this.m_CurrentPageIndex - 19] != null)
			{
				base.GetComponent<AudioSource>().clip = this.m_PagesDad[this.m_CurrentPageIndex - 19];
				// Playback starts after a delay of 44100 samples. The timer restarts at zero, so
				// IsPlayingVoiceOver counts the first 2 seconds as playing even before the source
				// reports isPlaying.
				base.GetComponent<AudioSource>().Play(44100uL);
				this.m_PlayVOTimer = 0f;
				this.m_PlayVO = true;
			}
		}
		else
		{
			if (this.m_PagesMom[this.m_CurrentPageIndex] != null)
			{
				base.GetComponent<AudioSource>().clip = this.m_PagesMom[this.m_CurrentPageIndex];
				base.GetComponent<AudioSource>().Play(44100uL);
				this.m_PlayVOTimer = 0f;
				this.m_PlayVO = true;
			}
		}
		this.m_VOPlayed[this.m_CurrentPageIndex] = true;
		// Recounts all 22 flags instead of adding one, so replaying a page does not count it
		// twice.
		this.m_ReadPageCount = 0;
		for (int i = 0; i < 22; i++)
		{
			if (this.m_VOPlayed[i])
			{
				this.m_ReadPageCount++;
			}
		}
	}

	public void StopVoiceOver()
	{
		// Stopping while narration still counts as playing unmarks the current page, so a page
		// adds to m_ReadPageCount only if its narration finished.
		if (this.IsPlayingVoiceOver())
		{
			this.m_VOPlayed[this.m_CurrentPageIndex] = false;
		}
		base.GetComponent<AudioSource>().Stop();
		this.m_PlayVO = false;
		this.m_PlayVOTimer = 0f;
		this.m_ReadPageCount = 0;
		for (int i = 0; i < 22; i++)
		{
			if (this.m_VOPlayed[i])
			{
				this.m_ReadPageCount++;
			}
		}
	}

	public bool IsPlayingVoiceOver()
	{
		// True while a play request is pending: for 2 seconds after PlayVoiceOver, and after that
		// for as long as the audio source plays.
		return this.m_PlayVO && (this.m_PlayVOTimer < 2f || base.GetComponent<AudioSource>().isPlaying);
	}

	public int GetCollectedPages()
	{
		return this.m_CollectedPages;
	}

	public void EndOfGame()
	{
		// Puts the journal in its final state: 22 pages, the last page (index 21) current, and the
		// lights and hatman image cleared. The next OpenJournal then shows page 22 and plays its
		// narration whatever the VO setting.
		this.m_CollectedPages = 22;
		this.m_Light1.SetTexture(null);
		this.m_Light2.SetTexture(null);
		this.m_Light3.SetTexture(null);
		this.m_Light4.SetTexture(null);
		this.m_Light5.SetTexture(null);
		this.m_End = true;
		this.m_HatmanImage.enabled = false;
		this.m_CurrentPageIndex = 21;
	}

	public void OnGUI()
	{
		// Outside the editor, the rect changes only through explicit UpdateSettings calls.
		if (Application.isEditor && (this.nLastWidth != Screen.width || this.nLastHeight != Screen.height))
		{
			this.UpdateSettings();
		}
		if (!this.m_End)
		{
			GUI.depth = this.m_Depth;
			if (this.m_UnreadPages > 0)
			{
				GUI.DrawTexture(this.m_Rect, this.m_Hilite);
			}
			else
			{
				GUI.DrawTexture(this.m_Rect, this.m_Texture);
			}
		}
		else
		{
			// After the end, the icon is no longer drawn; only the dimming overlay appears, once
			// the credits are on.
			if (this.m_DrawCredits)
			{
				// The blank texture draws half transparent.
				Rect position = new Rect(0f, 0f, Screen.width, Screen.height);
				Color color = GUI.color;
				color.a = 0.5f;
				GUI.color = color;
				GUI.DrawTexture(position, this.m_Blank, ScaleMode.StretchToFill);
			}
		}
	}

	public void OpenJournal()
	{
		// The auto-VO setting is stored as the string form of a bool; a missing key counts as on.
		this.m_VoiceOver = (PlayerPrefs.GetString("AutoVO", "True") == "True");
		this.m_PagesOpen = true;
		this.m_Pages.SetActive(true);
		this.m_GoBetween.SetGameOn(false);
		if (this.m_VoiceOver)
		{
			this.m_VOText.SetText("IT_IS_ON");
		}
		else
		{
			this.m_VOText.SetText("IT_IS_OFF");
		}
		// Chooses the start page by state: the final page after the end, no page when nothing is
		// collected, otherwise the first unread page or, if none is unread, the last collected
		// one.
		if (this.m_End)
		{
			if (!this.m_GoBetween.GetIsMale())
			{
				this.m_PageText.SetText("WIP - Page 22");
			}
			else
			{
				this.m_PageText.SetText("WIP - Page 22 - Dad");
			}
			this.m_Instructions.active = false;
			this.m_GoBetween.SetFreezeCamera(true);
		}
		else if (this.m_CollectedPages == 0)
		{
			this.m_PageText.SetText(string.Empty);
			this.m_CurrentPageIndex = 0;
			this.m_Instructions.active = true;
		}
		else
		{
			if (this.m_UnreadPages > 0)
			{
				this.m_CurrentPageIndex = this.m_CollectedPages - this.m_UnreadPages;
			}
			else
			{
				this.m_CurrentPageIndex = this.m_CollectedPages - 1;
			}
			if (this.m_CurrentPageIndex >= 19 && this.m_GoBetween.GetIsMale())
			{
				this.m_PageText.SetText(string.Format("WIP - Page {0} - Dad", this.m_CurrentPageIndex + 1));
			}
			else
			{
				this.m_PageText.SetText(string.Format("WIP - Page {0}", this.m_CurrentPageIndex + 1));
			}
			this.m_Instructions.active = true;
		}
		// Single-character key names are shown as they are; longer names go through Language.Get
		// first. Each gets a trailing " -" for the legend.
		string keyText = sInput.GetText("Journal");
		if (keyText.Length == 1)
		{
			keyText += " -";
		}
		else
		{
			keyText = Language.Get(keyText) + " -";
		}
		this.m_ExitKeyText.SetText(keyText);
		keyText = sInput.GetText("VoiceOverToggle");
		if (keyText.Length == 1)
		{
			keyText += " -";
		}
		else
		{
			keyText = Language.Get(keyText) + " -";
		}
		this.m_VOKeyText.SetText(keyText);
		keyText = sInput.GetText("VoiceOverPlay");
		if (keyText.Length == 1)
		{
			keyText += " -";
		}
		else
		{
			keyText = Language.Get(keyText) + " -";
		}
		this.m_VOPlayKeyText.SetText(keyText);
		// The hatman image shows only on page 7.
		if (this.m_CurrentPageIndex + 1 == 7)
		{
			this.m_HatmanImage.enabled = true;
		}
		else
		{
			this.m_HatmanImage.enabled = false;
		}
		if (this.m_VoiceOver || this.m_End)
		{
			this.PlayVoiceOver();
		}
		// ReadPage runs last so it sees the page index chosen above.
		this.UpdateSettings();
		this.ReadPage();
	}

	public bool IsGameOver()
	{
		// Equivalent to m_End && (m_PagesOpen || m_DrawCredits): true from the opening of the
		// final page through the credits.
		return this.m_End && (this.m_PagesOpen || (!this.m_PagesOpen && this.m_DrawCredits));
	}

	public void Update()
	{
		// Nothing runs while the menu is open or the credits are drawing, and that includes the
		// SetGameOn call at the end.
		if (this.m_Pages == null || this.m_GoBetween.GetMenuOn())
		{
			return;
		}
		if (this.m_DrawCredits)
		{
			return;
		}
		if (this.m_PlayVO)
		{
			// Clears the play flag once 2 seconds have passed and the source has stopped.
			this.m_PlayVOTimer += Time.deltaTime;
			if (this.m_PlayVOTimer > 2f && !base.GetComponent<AudioSource>().isPlaying)
			{
				this.m_PlayVO = false;
			}
		}
		// On the final page, the journal closes itself when narration ends, then starts the
		// credits and reports the read count.
		if (this.m_End && this.m_PagesOpen)
		{
			if (!this.IsPlayingVoiceOver())
			{
				this.m_PagesOpen = false;
				this.m_Pages.SetActive(false);
				this.m_PageText.text = string.Empty;
				this.StopVoiceOver();
				this.m_DrawCredits = true;
				this.m_Credits.enabled = true;
				this.m_Credits.SetDraw(true);
				this.m_Achievements.UpdatePagesReadByDaughter(this.m_ReadPageCount);
			}
		}
		else
		{
			// Escape can only close the journal; only the Journal key opens it.
			if (sInput.GetKeyDown("Journal") || (this.m_PagesOpen && Input.GetKeyDown(KeyCode.Escape)))
			{
				if (this.m_PagesOpen)
				{
					this.m_PagesOpen = false;
					this.m_Pages.SetActive(false);
					this.m_PageText.text = string.Empty;
					this.StopVoiceOver();
					this.m_Instructions.active = false;
					this.m_Achievements.UpdatePagesReadByDaughter(this.m_ReadPageCount);
				}
				else
				{
					this.OpenJournal();
				}
			}
			else
			{
				if (!this.m_End && this.m_PagesOpen)
				{
					if (sInput.GetKeyDown("VoiceOverToggle"))
					{
						this.m_VoiceOver = !this.m_VoiceOver;
						PlayerPrefs.SetString("AutoVO", this.m_VoiceOver.ToString());
						if (this.m_VoiceOver)
						{
							this.m_VOText.SetText("IT_IS_ON");
						}
						else
						{
							this.m_VOText.SetText("IT_IS_OFF");
						}
					}
					else
					{
						if (sInput.GetKeyDown("VoiceOverPlay"))
						{
							// With m_PlayingVO set, a replay starts only once the current
							// narration is over.
							if (!this.m_PlayingVO || !this.IsPlayingVoiceOver())
							{
								this.PlayVoiceOver();
								this.m_PlayingVO = true;
							}
						}
						else
						{
							if (Input.GetKeyDown(KeyCode.LeftArrow))
							{
								// Stops the current narration before moving, so an unfinished page
								// is unmarked, then updates the label, the hatman image and the
								// narration for the new page.
								if (this.m_CurrentPageIndex > 0)
								{
									this.StopVoiceOver();
									this.m_CurrentPageIndex--;
									if (this.m_CurrentPageIndex >= 19 && this.m_GoBetween.GetIsMale())
									{
										this.m_PageText.SetText(string.Format("WIP - Page {0} - Dad", this.m_CurrentPageIndex + 1));
									}
									else
									{
										this.m_PageText.SetText(string.Format("WIP - Page {0}", this.m_CurrentPageIndex + 1));
									}
									if (this.m_CurrentPageIndex + 1 == 7)
									{
										this.m_HatmanImage.enabled = true;
									}
									else
									{
										this.m_HatmanImage.enabled = false;
									}
									if (this.m_VoiceOver)
									{
										this.PlayVoiceOver();
									}
									this.UpdateSettings();
								}
							}
							else
							{
								// Stepping right is limited to collected pages and also runs
								// ReadPage, so moving forward into unread pages uses them up;
								// stepping left does not.
								if (Input.GetKeyDown(KeyCode.RightArrow) && this.m_CurrentPageIndex + 1 < this.m_CollectedPages)
								{
									this.StopVoiceOver();
									this.m_CurrentPageIndex++;
									if (this.m_CurrentPageIndex >= 19 && this.m_GoBetween.GetIsMale())
									{
										this.m_PageText.SetText(string.Format("WIP - Page {0} - Dad", this.m_CurrentPageIndex + 1));
									}
									else
									{
										this.m_PageText.SetText(string.Format("WIP - Page {0}", this.m_CurrentPageIndex + 1));
									}
									if (this.m_CurrentPageIndex + 1 == 7)
									{
										this.m_HatmanImage.enabled = true;
									}
									else
									{
										this.m_HatmanImage.enabled = false;
									}
									if (this.m_VoiceOver)
									{
										this.PlayVoiceOver();
									}
									this.UpdateSettings();
									this.ReadPage();
								}
							}
						}
					}
				}
			}
		}
		// On each frame that reaches here, gameplay is paused while the journal is open and
		// resumed while it is closed.
		this.m_GoBetween.SetGameOn(!this.m_PagesOpen);
	}

	public void SaveGameState(SaveGame gameSave)
	{
		// Only the three counters are saved; LoadGameState restores them and rebuilds the lights
		// from the count.
		gameSave.SaveInt("UnreadPages", this.m_UnreadPages);
		gameSave.SaveInt("CollectedPages", this.m_CollectedPages);
		gameSave.SaveInt("CurrentPageIndex", this.m_CurrentPageIndex);
	}

	public void LoadGameState(SaveGame gameLoad)
	{
		this.m_UnreadPages = gameLoad.LoadInt("UnreadPages");
		this.m_CollectedPages = gameLoad.LoadInt("CollectedPages");
		this.m_CurrentPageIndex = gameLoad.LoadInt("CurrentPageIndex");
		this.UpdateLights();
		// A load always leaves the end state, turning off the credits and unfreezing the camera;
		// the null checks cover a load that runs before Start has found these components.
		this.m_DrawCredits = false;
		this.m_End = false;
		if (this.m_Credits != null)
		{
			this.m_Credits.enabled = false;
			this.m_Credits.SetDraw(false);
		}
		if (this.m_GoBetween != null)
		{
			this.m_GoBetween.SetFreezeCamera(false);
		}
	}
}
