/*
 * At start, keeps this object active only if the sequence manager reports the fuse placed.
 */
using UnityEngine;

public class CheckFuseIdle : MonoBehaviour
{
    public Transform m_GameObjectRooms;
    
	// Use this for initialization
	public void Start ()
    {
        SequenceMgr sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
		this.gameObject.SetActive(sequence.GetPlacedFuse());
	}
}
