using UnityEngine;

public class FadeScreenIn : MonoBehaviour
{
	public Texture2D m_FadeTexture;

	public float m_PauseInTime = 1f;

	public float m_FadeInTime = 1f;

	public int m_Depth = 2;

	private bool bTransition;

	private float fTransitionTime;

	private Rect rScreen;

	private bool bTeleport;

	public void Start()
	{
		rScreen.Set(0f, 0f, Screen.width, Screen.height);
		bTransition = true;
		fTransitionTime = 0f;
	}

	public void OnGUI()
	{
		if (bTransition && !(m_FadeTexture == null))
		{
			Color color = GUI.color;
			// Stays fully black for m_PauseInTime seconds, then fades out linearly over
			// m_FadeInTime seconds. OnGUI runs for several events a frame; time advances once,
			// on the repaint.
			bool repaint = Event.current.type == EventType.Repaint;
			if (m_PauseInTime > 0f && repaint)
			{
				m_PauseInTime -= Time.deltaTime;
			}
			if (m_PauseInTime > 0f)
			{
				color.a = 1f;
			}
			else
			{
				if (fTransitionTime < m_FadeInTime)
				{
					// A zero m_FadeInTime skips this branch and clears the overlay at once.
					color.a = 1f - fTransitionTime / m_FadeInTime;
				}
				else
				{
					bTransition = false;
					fTransitionTime = 0f;
					color.a = 0f;
				}
				if (repaint)
				{
					fTransitionTime += Time.deltaTime;
				}
			}
			GUI.depth = m_Depth;
			GUI.color = color;
			GUI.DrawTexture(rScreen, m_FadeTexture);
		}
	}
}
