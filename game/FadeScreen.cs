/*
 * Fades the screen to black and back over one second after any collider enters the trigger. At the
 * halfway point the player is moved to the landing spot, hidden behind the black screen.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour
{
	public Texture2D fadeTexture;

	private bool bTransition;

	private float fTransitionTime;

	private Rect rScreen;

	private bool bTeleport;

	public void Start()
	{
		// The screen rect is captured once at Start, so the overlay keeps the starting resolution.
		rScreen.Set(0f, 0f, Screen.width, Screen.height);
	}

	public void OnTriggerEnter(Collider other)
	{
		bTransition = true;
		fTransitionTime = 0f;
	}

	public void OnGUI()
	{
		if (bTransition && !(fadeTexture == null))
		{
			// OnGUI runs for several events a frame; time advances once, on the repaint.
			if (Event.current.type == EventType.Repaint)
			{
				fTransitionTime += Time.deltaTime;
			}
			Color color = GUI.color;
			// Alpha rises linearly to 1 at 0.5 s and falls back to 0 at 1 s: at 0.25 s and at 0.75
			// s it is 0.5.
			if (fTransitionTime < 0.5f)
			{
				color.a = fTransitionTime * 2f;
			}
			else if (fTransitionTime < 1f)
			{
				// bTeleport makes the move happen once per fade, although this branch runs on
				// several frames.
				if (!bTeleport)
				{
					GameObject player = GameObject.Find("_FPSPlayer");
					GameObject landingSpot = GameObject.Find("End_Landing_Spot");
					player.transform.position = landingSpot.transform.position;
					bTeleport = true;
				}
				color.a = 2f - fTransitionTime * 2f;
			}
			else
			{
				bTransition = false;
				fTransitionTime = 0f;
				bTeleport = false;
			}
			GUI.depth = 2;
			GUI.color = color;
			GUI.DrawTexture(rScreen, fadeTexture);
		}
	}
}
