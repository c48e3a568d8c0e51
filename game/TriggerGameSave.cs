/*
 * Saves the game when the player presses Enter within m_Distance plus one unit of this object
 * while the main camera aims at it, once per load. A child named Text shows the status. With a
 * sound assigned it reads Saving... and switches to Saved 5.4 seconds later; without one it reads
 * Saved at once. The SaveGame component on _HUD does the actual saving.
 */
using UnityEngine;

/// <summary>
/// Used for saving the game so once we continue we can load.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerGameSave : MonoBehaviour {

    public float m_Distance = 2.0f;
    public AudioClip m_Sound;
    SaveGame m_SaveGame;

    bool m_OneTime = false;
    GameObject m_Player;
    float m_DistanceSquared;
    Transform m_Text;
    TextMesh m_TextMesh;
    float m_PlayTime;
    bool m_Saved;
    
    public void Start()
    {
        m_Player = GameObject.Find("_FPSPlayer");
        m_SaveGame = GameObject.Find("_HUD").GetComponent<SaveGame>();
        // Start needs a child named Text that carries a TextMesh. The text stays hidden until a
        // save.
        m_Text = transform.Find("Text");
        m_TextMesh = m_Text.GetComponent<TextMesh>();
        m_Text.gameObject.SetActive(false);
        

        // The default 2 gives a range of 3 and a squared range of 9.
        m_DistanceSquared = m_Distance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;
    }
    // how to see if the camera can see the target.
    public bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     m_Distance,
                                    1<<gameObject.layer | 
                                    1<<18))
        {
            if(hit.transform == transform)
                return true;
        }
        return false;
    }
    // Update is called once per frame
    public void Update()
    {
        if (!m_OneTime && sInput.GetButtonDown("Enter"))
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - GetComponent<Collider>().bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            if ((fDisSqr < m_DistanceSquared) && LineOfSight())
            {
                m_Text.gameObject.SetActive(true);

                if (null != m_Sound)
                {
                    AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                    // The timer and m_Saved arm the countdown in the else branch below.
                    m_PlayTime = 0.0f;
                    m_TextMesh.text = "Saving...";
                    m_Saved = false;
                }
                else
                {
                    m_TextMesh.text = "Saved";
                    m_Saved = true;
                    m_PlayTime = 0.0f;
                }
                m_SaveGame.Save();
                // OK, can't touch it again
                m_OneTime = true;
            }
        }
        else if (!m_Saved)
        {
            // Because m_Saved starts false, this also counts before any save. A save resets
            // m_PlayTime to 0, so the 5.4 seconds run from the click.
            m_PlayTime += Time.deltaTime;
            if (m_PlayTime >= 5.4f)
            {
                m_TextMesh.text = "Saved";
                m_Saved = true;
                m_PlayTime = 0.0f;
            }
        }
    }
}
