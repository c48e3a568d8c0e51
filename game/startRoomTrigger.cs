/*
 * Runs the start room's change into its scary state: entering the trigger, or pressing Enter near
 * it while looking at it, plays the death-effect animation and starts a 4-second countdown. Update
 * advances that countdown only while GoBetween reports the game on. At 2 seconds it moves the
 * player to the start spot and turns off the sunlight; at zero it stops the effect, switches the
 * music and pulls the fog closer. The static m_OneTime is shared by every instance, so one
 * click-started run blocks clicks on all of them.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class startRoomTrigger : MonoBehaviour {

	public static bool m_Once;

	public static bool m_OneTime = false;

	/// <summary>
	/// Seconds left in the sequence; at or below zero no sequence is running, and both start paths
	/// set it to 4.
	/// </summary>
	private float TPdelayCountdown = -1;
	
	public Transform playerStartPosition;
	public Transform playerObject;
	
	public Texture2D texture2dBlack;

	/// <summary>
	/// Only ever set true, so each instance moves the player just on its first countdown.
	/// </summary>
	private bool m_Teleported;
	public Transform playerDeathEffect;
	public Transform sunlight;

	private GameObject m_Player;
	private GoBetween m_GoBetween;
	private inGameMusicMixer m_InGameMusic;

	public AudioClip m_Sound;

	public void Start() {
		bool bReset = MainMenu.menuRestart;
		bool bLoading = MainMenu.loading;
		
		// On a menu restart that is not a load, the player is put at the start spot and this
		// trigger is switched off; the lookups below still run.
		if ( ( true == bReset ) && ( false == bLoading ) ) {
			playerObject.position = playerStartPosition.position;
			this.gameObject.SetActive( false );
		}
		
		m_Player = GameObject.Find( "_FPSPlayer" );
		m_GoBetween = m_Player.GetComponent<GoBetween>();
		m_InGameMusic = GameObject.Find( "_inGameMusic" ).GetComponent<inGameMusicMixer>();
	}

	public void Update() {
		if ( true == m_GoBetween.GetGameOn() ) {
			if ( 0f < TPdelayCountdown ) {
				TPdelayCountdown -= Time.deltaTime;
				// With 4 seconds loaded, this fires once the countdown passes 2.
				if ( ( TPdelayCountdown < 2f ) && ( false == m_Teleported ) ) {
					playerObject.position = playerStartPosition.position;
					m_Teleported = true;
					sunlight.gameObject.SetActive( false );
				}
				// Runs only on the frame the countdown crosses zero, since the outer check fails
				// on later frames.
				if ( TPdelayCountdown < 0f ) {
					playerDeathEffect.GetComponent<Animation>().Stop( "Nice to scary change" );
					playerDeathEffect.gameObject.SetActive( false );
					m_InGameMusic.setMusic( 0 );
									
					RenderSettings.fogStartDistance = 16.0f;
					RenderSettings.fogEndDistance = 32.0f;
				}
			}
			if ( false == m_OneTime ) {
				CheckClickedOn();
			}
			else {
				// After a click run, the object turns itself off once the countdown has finished.
				if ( TPdelayCountdown < 0 ) {
					this.transform.gameObject.SetActive( false );
				}
			}
		}
	}
	
	public void OnTriggerEnter() {
		Animation anim = playerDeathEffect.GetComponent<Animation>();
		// While the effect is still playing, entering again does not restart the countdown.
		if ( ( anim.isPlaying ) == false ) {
			playerDeathEffect.gameObject.SetActive( true );
			foreach ( Transform child in playerDeathEffect ) {
				child.gameObject.SetActive( true );
				foreach ( Transform grandChild in child ) {
					grandChild.gameObject.SetActive( true );
				}
			}
			anim.Play( "Nice to scary change" );
			TPdelayCountdown = 4f;
		}			
	}
	
	public bool LineOfSight () {
		if ( null == Camera.main ) {
			return false;
		}

		RaycastHit hit;
		// Only layers 8 and 18 are hit within 1.5 units, and the hit must be this object.
		if ( Physics.Raycast( Camera.main.transform.position,Camera.main.transform.forward,out hit,1.5f, ( (1<<8) | (1<<18) ) ) ) { // 1.5 units away
			if ( hit.transform == this.transform ) {
				return true;
			}
		}
		return false;
	}
	public void CheckClickedOn () {
		
		if ( false == m_OneTime ) {
			bool clicked = sInput.GetButtonDown( "Enter" );
			if ( true == clicked ) {
				Vector3 v3DR = m_Player.transform.position - this.GetComponent<Collider>().bounds.center;
				// Squared distance is compared with 2 squared to avoid a square root; an offset of
				// 1.5 units gives 2.25, which passes.
				float fSqrMagDR = Vector3.Dot( v3DR, v3DR );
				if ( ( fSqrMagDR < 2.0f * 2.0f ) && ( true == LineOfSight() ) ) {
					m_OneTime = true;
					this.GetComponent<Animation>().Play();
					playerDeathEffect.gameObject.SetActive( true );
					foreach ( Transform child in playerDeathEffect ) {
						child.gameObject.SetActive( true );
						foreach ( Transform grandChild in child ) {
							grandChild.gameObject.SetActive( true );
						}
					}
					playerDeathEffect.GetComponent<Animation>().Play( "Nice to scary change" );
					TPdelayCountdown = 4f;

					if ( null != m_Sound ) {
						AudioSource.PlayClipAtPoint( m_Sound, this.transform.position );
					}

					// A disabled collider also stops OnTriggerEnter from starting the effect
					// again.
					this.GetComponent<Collider>().enabled = false;
				}
			}						
		}
	}

}
