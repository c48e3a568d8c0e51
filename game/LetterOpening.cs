/*
 * Shows an opening telegram with the mother or father text, picked by the player's gender, and
 * keeps gameplay paused until Enter, a left click or Escape dismisses it. Its narration starts
 * once, after one second spent outside the menu.
 */
using UnityEngine;

public class LetterOpening : MonoBehaviour
{
	private GoBetween m_GoBetween;
	private StaticItemText m_Text;
	private float timer;
	public VoiceOver m_VoiceOver;
	private bool played;
	private bool setText;
	private bool isMale;

	public void Start()
	{
		this.m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		this.m_GoBetween.SetGameOn(false);
		this.m_Text = base.gameObject.GetComponent<StaticItemText>();
	}

	public void Update()
	{
		// Dismissing stops the narration, resumes gameplay and deactivates this object, so Update
		// stops running.
		if (sInput.GetButtonDown("Enter") || Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
		{
			this.m_VoiceOver.Stop();
			this.m_GoBetween.SetGameOn(true);
			base.gameObject.SetActive(false);
		}
		else
		{
			this.m_GoBetween.SetGameOn(false);
		}
		// Sets the text on the first frame and again whenever the gender reported by GoBetween
		// changes.
		if (!this.setText || this.isMale != this.m_GoBetween.GetIsMale())
		{
			if (this.m_GoBetween.GetIsMale())
			{
				this.m_Text.SetText("FATHER_TELEGRAM_TEXT");
			}
			else
			{
				this.m_Text.SetText("MOTHER_TELEGRAM_TEXT");
			}
			this.setText = true;
			this.isMale = this.m_GoBetween.GetIsMale();
		}
		if (!this.played && !this.m_GoBetween.GetMenuOn())
		{
			this.timer += Time.deltaTime;
			if (this.timer >= 1f)
			{
				this.m_VoiceOver.Play("TELEGRAM_TEXT");
				this.played = true;
			}
		}
	}
}
