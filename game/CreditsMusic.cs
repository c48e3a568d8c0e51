/*
 * Cross-fades between this object's AudioSource and m_MenuMusic whenever the ShowHide visibility
 * changes. m_FadeTimer runs from -1 to 1 over about a second. The negative half fades out the
 * outgoing source and the positive half fades in the incoming one.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CreditsMusic : MonoBehaviour
{
	public AudioSource m_MenuMusic;

	private bool m_Active;

	private bool m_Fading;

	private float m_FadeTimer;

	private ShowHide m_ShowHide;

	public void Start()
	{
		m_ShowHide = GetComponent<ShowHide>();
	}

	public void Update()
	{
		if (m_ShowHide.GetShow() != m_Active)
		{
			if (!m_Fading)
			{
				m_Fading = true;
				m_FadeTimer = -1f;
				if (!m_Active)
				{
					// Playback starts 44100 samples late at zero volume, so the credits track is
					// silent while the menu music fades out.
					GetComponent<AudioSource>().Play(44100ul);
					GetComponent<AudioSource>().volume = 0f;
				}
			}
			else
			{
				// Reversing during a fade negates the timer, so the volume stays continuous:
				// credits at 0.4 become -0.4, and the credits then fade down from 0.4.
				m_FadeTimer = 0f - m_FadeTimer;
			}
			m_Active = !m_Active;
		}
		if (!m_Fading)
		{
			return;
		}
		m_FadeTimer += Time.smoothDeltaTime;
		if (m_FadeTimer >= 1f)
		{
			m_FadeTimer = 1f;
			m_Fading = false;
			if (!m_Active)
			{
				// Credits playback stops only once its fade-out is complete.
				GetComponent<AudioSource>().Stop();
			}
		}
		if (m_Active)
		{
			if (m_FadeTimer >= 0f)
			{
				GetComponent<AudioSource>().volume = m_FadeTimer;
				return;
			}
			m_MenuMusic.volume = 0f - m_FadeTimer;
		}
		else if (m_FadeTimer >= 0f)
		{
			m_MenuMusic.volume = m_FadeTimer;
		}
		else
		{
			GetComponent<AudioSource>().volume = 0f - m_FadeTimer;
		}
	}
}
