/*
 * On each trigger entry, sets the named room's availability to m_Enable through the RoomMgr
 * fetched from m_GameObjectRooms in Start.
 */
using UnityEngine;

public class ChangeRoomStatus : MonoBehaviour
{
    public string m_RoomName;
    public bool m_Enable;
    public Transform m_GameObjectRooms;
    private RoomMgr m_Room;
    
    public void Start()
    {
        m_Room = m_GameObjectRooms.GetComponent<RoomMgr>();
    }
    
    public void OnTriggerEnter()
    {
         m_Room.MakeRoomAvailable(m_RoomName, m_Enable);
    }
}
