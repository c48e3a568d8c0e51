using UnityEngine;

/// <summary>
/// Plays the animation once when the player is close and looks at the object
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Animation))]
public class TriggerLookAt : MonoBehaviour 
{
    public AudioClip    m_Sound;
    public float        m_Distance = 2.0f;

    bool                m_OneTime = false;
    GameObject          m_Player;
    float               m_DistanceSquared;

    public void Start()
	{
        m_Player = GameObject.Find("_FPSPlayer");
        // With the default 2, squared reach is 9.
        m_DistanceSquared = m_Distance + 1.0f;
        m_DistanceSquared = m_DistanceSquared * m_DistanceSquared;
    }
    // how to see if the camera can see the target.
    private bool LineOfSight()
    {
        if (null == Camera.main)
            return false;

        RaycastHit hit;
        if (true == Physics.Raycast(Camera.main.transform.position,
                                     Camera.main.transform.forward,
                                     out hit,
                                     m_Distance,
                                     (1 << 17) |
                                     (1 << 18)))
        {
            if (hit.transform == transform)
                return true;
        }
        return false;
    }
    // Update is called once per frame
    public void Update()
    {
        if (!m_OneTime)
        {
            // Is this object close enough
            Vector3 vDiff = m_Player.transform.position - collider.bounds.center;
            float fDisSqr = Vector3.Dot(vDiff, vDiff);

            // Fires by looking alone; no key press is needed.
            if ((fDisSqr < m_DistanceSquared) && LineOfSight() )
            {
                // OK, can't touch it again
                animation.Play();

                // sound
                if (null != m_Sound)
                {
                    AudioSource.PlayClipAtPoint(m_Sound, transform.position);
                }

                m_OneTime = true;
            }
        }
    }
}
