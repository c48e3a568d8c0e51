/*
 * Waits out sequenceGameoverTime, fades a black overlay in at fadeBlackSpeed per second, and then
 * opens the HUD menu.
 */
using UnityEngine;

public class GAMEOVERfinalRoom : MonoBehaviour
{
	public float sequenceGameoverTime;

	public Texture2D texture2dBlack;

	private float gameOverSequenceBlack;

	public float fadeBlackSpeed = 0.5f;

	public void Update()
	{
		if (sequenceGameoverTime <= 0f)
		{
			if (gameOverSequenceBlack < 1f)
			{
				// At the default speed of 0.5, the overlay takes about two seconds to reach full
				// black.
				gameOverSequenceBlack += fadeBlackSpeed * Time.deltaTime;
			}
			else
			{
				// Once full black is reached, the message is sent again on every later frame.
				GameObject.Find("_HUD").SendMessage("menuON", 5);
			}
		}
		sequenceGameoverTime -= Time.deltaTime;
	}

	public void OnGUI()
	{
		// Drawing starts as soon as the countdown reaches zero, and GUI.color is restored
		// afterwards.
		if (!(texture2dBlack == null) && !(sequenceGameoverTime > 0f))
		{
			Color color = GUI.color;
			Color fadeColor = GUI.color;
			fadeColor.a = gameOverSequenceBlack;
			GUI.color = fadeColor;
			Rect position = new Rect(0f, 0f, Screen.width, Screen.height);
			GUI.DrawTexture(position, texture2dBlack, ScaleMode.StretchToFill);
			GUI.color = color;
		}
	}
}
