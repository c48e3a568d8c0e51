/*
 * Swings a door 90 degrees about its y axis while the player is inside its trigger. Options make
 * it wait for an Enter press, require facing a Door-tagged object, or work only once.
 * OnTriggerStay decides when to toggle, and Update turns the door toward the open or closed angle
 * each frame until it arrives.
 */
using UnityEngine;




public class TriggerLookAtDoor : MonoBehaviour
{

    public AudioClip    openSound;
    public AudioClip    closeSound;

    public bool         waitForUse = false;
    public bool         mustSee = false;
    public bool         oneTime = false;
    private bool        bOpen = false;
    private bool        bMoving = false;
    private float       fClosedAngle;
    private float       fSmooth = 1;
    private bool        bOnce = false;
    private bool        bUse = false;
    private bool        bUseStep = false;
    GameObject          pPlayer;


    public void Start()
    {
        pPlayer = GameObject.Find("_FPSPlayer");        
        // The closed angle is the y rotation the door has at Start.
        fClosedAngle = transform.rotation.eulerAngles.y;
        
    }

    private bool LineOfSight()
    {
        RaycastHit hit;

        // The ray starts one unit behind the player, so its 1.5 length reaches 0.5 units ahead of
        // the player.
        Vector3 vStart = pPlayer.transform.position - pPlayer.transform.forward;

        if (Physics.Raycast(vStart, pPlayer.transform.forward, out hit, 1.5f))
        {
            // Only the tag is checked, so any Door-tagged collider the ray hits first counts.
            if (hit.transform.gameObject.tag == "Door")
                return true;
        }
        return false;
    }
    public void OnTriggerStay()
    {
        if ((oneTime == false) || (bOnce == false))
        {
            // bUse is only set when waitForUse is on, so in automatic mode this branch can only
            // open the door, never close it.
            if ((waitForUse == false && bOpen == false) || bUseStep)
            {
                if ((mustSee == false) || LineOfSight())
                {
                    // Each use toggles the door. Without waitForUse, standing inside opens it.
                    bOpen = !bOpen;
                    if (bOpen == true)
                    {
                        if (openSound != null)
                            AudioSource.PlayClipAtPoint(openSound, transform.position);
                    }
                    else
                    {
                        if (closeSound != null)
                            AudioSource.PlayClipAtPoint(closeSound, transform.position);
                    }
                    bMoving = true;
                    bOnce = true;
                }
            }
        }
    }



    public void FixedUpdate()
    {
        // A press seen by Update counts for the next physics step only, however many a frame has.
        bUseStep = bUse;
        bUse = false;
    }

    public void Update()
    {
        if (waitForUse && sInput.GetButtonDown("Enter"))
            bUse = true;
        if (bMoving == true)
        {
            Quaternion wishRot;
            if (bOpen == true)
            {
                wishRot = Quaternion.Euler(0, fClosedAngle + 90, 0);


            }
            else
            {
                wishRot = Quaternion.Euler(0, fClosedAngle, 0);
            }


            // Slerp by fSmooth times deltaTime covers only part of the remaining angle each frame,
            // so the door slows near the end. Once it is within fSmooth (1 degree), it snaps to
            // the target. At 60 frames per second, the first frame of a 90-degree swing turns
            // about 1.5 degrees.
            float fRotAngle = Quaternion.Angle(transform.rotation, wishRot);
            if (fRotAngle <= fSmooth)
            {
                transform.rotation = wishRot;
                bMoving = false;
            }
            else
                transform.rotation = Quaternion.Slerp(transform.rotation, wishRot, fSmooth * Time.deltaTime);
        }

    }

}
