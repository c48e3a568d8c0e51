/*
 * Crossfades between music tracks in musicAudioSource and follows the game's on/off state from
 * GoBetween. A single value, volumeFade, drives both halves of a fade: from 2 down to 1 it fades
 * the outgoing track musicOff, and from 1 down to 0 it fades in musicOn, so the outgoing track
 * always finishes first. setMusic starts a new track and records it in current; leaving the game
 * fades music out, and returning restarts current from silence.
 */
using UnityEngine;

public class inGameMusicMixer : MonoBehaviour
{
    public AudioSource[] musicAudioSource;
    public float maxVolume;
    public float fadeVolumeSpeed;
	private float volumeFade = 0.0f;
	private bool bInGame;
    private GoBetween m_GoBetween;
    private int musicOn = -1;
    private int musicOff = -1;
    private int current = -1;
	
	public void Start()
	{
		m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
	}

    public void TurnOff()
    {
        // musicOn must hold a valid index here; called when it is -1, this indexes outside the
        // array.
        musicAudioSource[musicOn].volume = 0.0f;
        musicAudioSource[musicOn].Stop();
        musicOn = -1;
		current = -1;        
		volumeFade = 0.0f;
    }

	public void Update()
	{
		// bInGame starts false, so this block runs when the game state first changes and then on
		// each later change.
		if (this.bInGame != this.m_GoBetween.GetGameOn())
		{
			if (this.bInGame)
			{
				this.volumeFade = 2.0f;
				// A track still fading out is stopped, or it would play on.
				if (this.musicOff != -1 && this.musicOff != this.musicOn)
				{
					this.musicAudioSource[this.musicOff].Stop();
				}
				this.musicOff = this.musicOn;
				this.musicOn = -1;
			}
			else if (this.current != -1)
			{
				this.volumeFade = 1.0f;
				this.musicOn = this.current;
				this.musicAudioSource[this.musicOn].Play();
				this.musicAudioSource[this.musicOn].volume = 0.0f;
			}
            this.bInGame = !this.bInGame;
        }
        // Example with fadeVolumeSpeed 0.5 and maxVolume 0.8: after 1 s volumeFade is 1.5 and the
        // old track plays at 0.4; after 2 s it is stopped; after 3 s volumeFade is 0.5 and the new
        // track plays at 0.4.
        if (this.volumeFade > 0.0f)
        {
            if (this.volumeFade > 1.0f)
            {
                this.volumeFade = this.volumeFade - (this.fadeVolumeSpeed * Time.deltaTime);
                if (this.musicOff != -1)
                {
                    this.musicAudioSource[this.musicOff].volume = this.maxVolume * (this.volumeFade - 1.0f);
                    if (this.volumeFade <= 1.0f)
                    {
                        this.musicAudioSource[this.musicOff].volume = 0.0f;
                        this.musicAudioSource[this.musicOff].Stop();
                        this.musicOff = -1;
                    }
                }
            }
            else if (this.musicOn != -1)
            {
                this.volumeFade -= this.fadeVolumeSpeed * Time.deltaTime;
                this.musicAudioSource[this.musicOn].volume = this.maxVolume * (1.0f - this.volumeFade);
                if (this.volumeFade <= 0.0f)
                {
                    this.volumeFade = 0.0f;
                    // The final step snaps to maxVolume, because the last frame's subtraction can
                    // leave volumeFade below 0.
                    this.musicAudioSource[this.musicOn].volume = this.maxVolume;
                }
            }
        }
    }


    public void setMusic(int musicIndex)
    {
        if (musicIndex >= 0 && musicIndex < musicAudioSource.Length && musicAudioSource[musicIndex] != null)
        {
            volumeFade = 2.0f;

            // The track asked for is not faded out (it would stop the restarted one).
            if(musicOn != -1 && musicOn != musicIndex)
            {
                musicOff = musicOn;
                // A previous track that is no longer playing needs no fade-out, so the fade starts
                // directly at the fade-in half.
                if(musicAudioSource[musicOff].isPlaying == false)
                {
                    volumeFade = 1.0f;
                }
            }

            musicOn = musicIndex;
            musicAudioSource[musicOn].Play();
            musicAudioSource[musicOn].volume = 0.0f;
            current = musicOn;
        }
    }
}
