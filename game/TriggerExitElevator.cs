/*
 * Tells the SequenceMgr the player left the elevator the first time anything enters this trigger.
 * m_OneTime makes later entries do nothing.
 */
using UnityEngine;

/// <summary>
/// Plays the exit elevator sequence item
/// </summary>
[RequireComponent(typeof(Collider))]
public class TriggerExitElevator : MonoBehaviour {

    public Transform m_GameObjectRooms;

    bool                m_OneTime = false;
    SequenceMgr         m_Sequence;

    public void Start()
    {
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
    }
    public void OnTriggerEnter()
    {
        if(false == m_OneTime)
        {
            m_OneTime = true;
            m_Sequence.ExitElevator();
        }
    }
    /// <summary>
    /// Covers a stay that arrives with no prior enter: it makes the same one-time call and logs an
    /// error.
    /// </summary>
    public void OnTriggerStay()
    {
        if (false == m_OneTime)
        {
            OnTriggerEnter();
            Debug.LogError("TriggerExitElevator: OnTriggerStay before OnTriggerEnter for - " + name);
        }
    }
}
