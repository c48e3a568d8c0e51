/*
 * Kills the player when they get close to this object from its far side and are heading toward
 * End_Blocker_B. Once that condition is met, both animations stop and gameOverSequence counts down
 * from 1 to below 0. Over that second, the volumes of this object's source and the heartbeat's
 * source fall with the counter while OnGUI fades a black texture in. At the end, the player
 * camera's object is deactivated and objectGameOver is activated.
 */
using UnityEngine;

public class endKillerTrigger : MonoBehaviour 
{
	private AudioSource audioSource1;
	private AudioSource audioSource2;
	public Transform playerCamera;
	public Transform hatmanAnimationObject;
	public Transform hallwayAnimationObject;
	public GameObject theHatmanHeartbeat;
	public Transform objectGameOver;					

    public Texture2D texture2dBlack;
    private float gameOverSequence = -1;

    private Transform EndBlockReference;

	public void Start(){
		audioSource1 = (AudioSource)this.GetComponent (typeof(AudioSource));
		audioSource2 = (AudioSource)theHatmanHeartbeat.GetComponent (typeof(AudioSource));
        GameObject theGObj = GameObject.Find("End_Blocker_B");
        if (theGObj != null)
        {
            EndBlockReference = theGObj.transform;
        }
        else
        {
            Debug.LogError("endKillerTrigger: Could not find GameObject: End_Blocker_B");
        }
	}
	
	public void Update(){
		// The Unity null check also catches End_Blocker_B after it has been destroyed, so the
		// trigger goes dormant from then on.
		if (!EndBlockReference || EndBlockReference.Equals(null))
		{
			return; // Nothing to do here..
		}
		// Example: this object 10 units from the blocker and the camera 7 units from it gives 10 >
		// 7 + 2, so the kill fires once the camera is also within 4 units of this object.
		if(gameOverSequence==-1 &&
		   (Vector3.Distance(transform.position, playerCamera.position)<4 && Vector3.Distance(transform.position, EndBlockReference.position) > Vector3.Distance(playerCamera.position, EndBlockReference.position) + 2))
		{
			print ("you are dead 1");
			hatmanAnimationObject.GetComponent<Animation>().Stop();
			hallwayAnimationObject.GetComponent<Animation>().Stop();
			gameOverSequence = 1;
			print ("you are dead 2");
		}
		if(gameOverSequence > 0)
        {
            // The counter finishes a little below 0, not at -1, so the start check never fires
            // again and OnGUI stops drawing.
            gameOverSequence = gameOverSequence - Time.deltaTime;
	        audioSource1.volume=gameOverSequence;		
	        audioSource2.volume=gameOverSequence;
            if (gameOverSequence < 0)
            {
    			Camera cameraGObj = (Camera)playerCamera.GetComponent(typeof(Camera));
				cameraGObj.gameObject.SetActive(false);
				objectGameOver.gameObject.SetActive(true);				
            }
        }
	}

    public void OnGUI()
    {
        if (gameOverSequence >= 0)
        {            
            Color color = GUI.color;
            Color c = color;
            // Alpha rises as the counter falls: at 0.25 remaining, the black overlay is 75%
            // opaque.
            c.a = 1 - gameOverSequence;
            GUI.color = c;
            Rect rect = new Rect(0f, 0f, Screen.width, Screen.height);
            GUI.DrawTexture(rect, texture2dBlack, ScaleMode.StretchToFill);
            GUI.color = color;            
        }
    }	
}
