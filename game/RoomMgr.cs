/*
 * Builds a house of rooms at runtime by snapping room prefabs together at matching doors, growing
 * or pruning it around the player, and saving or restoring it. Start reads door dummies from each
 * room template, groups templates by door type, places the start room and grows branches through
 * AddRoomsRecursive. Update follows which room the player stands on and calls updateRooms, which
 * uses TraverseRoom to add rooms within m_BranchLength of the current room and delete rooms beyond
 * it. m_LiveRooms is the shared list of placed rooms that placement, pruning, RemoveRoom,
 * ClearRooms, saving and the enemy spawn search all read and change. A placement can stop growth
 * for good, after which only final-room types are placed and open doors are closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RoomMgr : MonoBehaviour
{
	/// <summary>
	/// Door dummy found in a room template; m_Transform is the template's own dummy, so its pose is
	/// read in template space when fitting a room.
	/// </summary>
	[System.Serializable]
	public class DoorRecord
	{
		public string		m_Name;
		public int			m_Type;
		public Transform	m_Transform;
	}

	/// <summary>
	/// A room template and its placement rules; one record per type name, with m_Name compared
	/// against LiveRoomRecord.m_Name everywhere.
	/// </summary>
	[System.Serializable]
	public class RoomRecord
	{
		public string m_Name;
		public Transform m_Room;
		public Transform m_Trigger;
		public Transform m_Collider;
		/// <summary>
		/// Placement skips this type next to a room of the same type unless this value is above
		/// zero and above the number of copies already placed.
		/// </summary>
		public int		m_AllowedInARow;
		/// <summary>
		/// Cap on how many live copies of this type may exist at once; zero means the type is never
		/// placed.
		/// </summary>
		public int		m_AllowedInSameSeries;
		/// <summary>
		/// Weight in the random pick; a zero weight is picked only when it falls last in the
		/// candidate list.
		/// </summary>
		public int		m_RandomChances;
		public bool		m_Enabled;
		public bool		m_FinalRoom;
		protected DoorRecord[] m_DoorRecords;

		public DoorRecord[] GetDoorsForRoom()
		{
			return m_DoorRecords;
		}
		/// <summary>
		/// Replaces any earlier array with a fresh one holding the given records in list order.
		/// </summary>
		public void AddDoorsForRoom(List<DoorRecord> doors)
		{
			// copy door records to array
			m_DoorRecords = new DoorRecord[doors.Count];
			for (int i =0; i < doors.Count; i++)
			{
				m_DoorRecords[i] = doors[i];
			}
		}
	}

	/// <summary>
	/// A door on a placed room; m_Connection is null while nothing is attached, and m_Door is
	/// either the temporary door clone or a closed-door clone.
	/// </summary>
	public class LiveDoorRecord
	{
		public string		m_Name;
		public LiveRoomRecord m_Connection;
		public bool			m_IsTempDoor;
		public Transform	m_Door;
		public int			m_Type;
	}

	/// <summary>
	/// A placed room; m_Name holds the template type, while m_Room.name holds the unique instance
	/// name "ROOM_n" used for saving, player tracking and connections.
	/// </summary>
	public class LiveRoomRecord
	{
		public string m_Name;
		public Transform m_Room;
		public Limits m_Limits;
		public bool m_FinalRoom;
		public List<random_furniture2.FurnitureRecord> m_Furniture;
		public List<LiveDoorRecord> m_Doors;
	}

	public RoomMgr.RoomRecord[]	m_Rooms;

	/// <summary>
	/// Closed-door prefabs chosen at random; every path that closes a door indexes it, so it needs
	/// at least one entry.
	/// </summary>
	public Transform[]			doorsObjects = null;
	public Transform			m_TempDoor			= null;

	/// <summary>
	/// Each array lists the door types that may meet a door of the type given by the field's digit;
	/// doorXConnect gathers them so that door types must run from 0 to 9.
	/// </summary>
	public int[]				door0Connect = null;
	public int[]				door1Connect = null;
	public int[]				door2Connect = null;
	public int[]				door3Connect = null;
	public int[]				door4Connect = null;
	public int[]				door5Connect = null;
	public int[]				door6Connect = null;
	public int[]				door7Connect = null;
	public int[]				door8Connect = null;
	public int[]				door9Connect = null;

	public Transform			startRoomObject = null;
	public Transform			startRoomCollider = null;
	public random_furniture2	m_Furniture = null; 

	/// <summary>
	/// Next instance number; starts at 1 because the start room is ROOM_0.
	/// </summary>
	protected int			lastRoomIndex = 1;
	/// <summary>
	/// Number of the room the player last stood in; starting at 0 means standing in the start room
	/// does not trigger an update.
	/// </summary>
	protected int			currentRoom = 0;	
	/// <summary>
	/// Depth of rooms kept around the player; updateRooms raises it by one when final rooms begin.
	/// </summary>
	public int				m_BranchLength = 2;
	/// <summary>
	/// Set by LoadGameState so the first room change after a load skips regrowth.
	/// </summary>
	private bool			m_GameJustLoaded;
	/// <summary>
	/// Goes false once final rooms start or enough pages are collected; from then on doors are
	/// closed instead of reopened.
	/// </summary>
	protected bool			keepCreatingRooms = true;

	protected SequenceMgr	m_Sequence = null;
	protected HatmanMgr		m_Hatman = null;
	protected HatmanAI		m_HatmanAI = null;
	protected GameObject	m_Player = null;

	public JournalGuiItem	m_Journal = null;
	protected SteamStatsAndAchievements		m_Achievements = null;

	protected List<LiveRoomRecord> m_LiveRooms = new List<LiveRoomRecord>();
	protected List<int[]> doorXConnect = new List<int[]>();
	/// <summary>
	/// Per door type, the templates having at least one door that can meet it.
	/// </summary>
	protected List<List<RoomRecord>> doorConnectArrays = new List<List<RoomRecord>>();
	/// <summary>
	/// Every template plus, last, the start-room record added in Start.
	/// </summary>
	protected List<RoomRecord> m_AvailRooms = new List<RoomRecord>();
	/// <summary>
	/// Names for which the same-room stat has been counted, so each counts once.
	/// </summary>
	protected List<string> m_SameRoomList = new List<string>();
	/// <summary>
	/// Instance names of rooms entered, least recent first; Update moves a re-entered room to the
	/// end.
	/// </summary>
	protected List<string> connectionsLevelsBack = new List<string>();

	public GameObject		debugColliderObject	= null;

	protected string		currentRoomType = string.Empty;
	protected string		currentRoomName = string.Empty;

	protected Vector3		spawnPosition = new Vector3();

	/// <summary>
	/// Starts at 1, so EnableRoomSet(1) before any other set is a no-op and the inspector flags
	/// stand.
	/// </summary>
	protected int			m_CurrentSet = 1;

	private Vector3 vDown = Vector3.down;

	/// <summary>
	/// Order matters: templates must have their door records before the per-type lists are built,
	/// and those lists are built before the start record joins m_AvailRooms, so the start room is
	/// never a placement candidate.
	/// </summary>
	public void Start()
	{
		m_Sequence = (SequenceMgr)GetComponentInChildren (typeof(SequenceMgr));
		m_Hatman = (HatmanMgr)GetComponentInChildren (typeof(HatmanMgr));
		m_HatmanAI = GameObject.Find("GameObjectHatman").GetComponent<HatmanAI>();
		m_Player = GameObject.Find ("_FPSPlayer");
		m_Achievements = m_Player.GetComponent<SteamStatsAndAchievements>();

		// compile list of all rooms
		foreach (RoomMgr.RoomRecord room in m_Rooms)
		{
			m_AvailRooms.Add(room);
		}

		for(int i = 0; i < m_AvailRooms.Count; i++)
        {
            RoomMgr.RoomRecord room = m_AvailRooms[i];

            addDoorsForRoom(room);
        }

        doorXConnect.Add(door0Connect);
        doorXConnect.Add(door1Connect);
        doorXConnect.Add(door2Connect);
        doorXConnect.Add(door3Connect);
        doorXConnect.Add(door4Connect);
        doorXConnect.Add(door5Connect);
        doorXConnect.Add(door6Connect);
        doorXConnect.Add(door7Connect);
        doorXConnect.Add(door8Connect);
        doorXConnect.Add(door9Connect);
        
        // Reads Length on every door*Connect array, so none may be null.
        for (int i = 0; i <= 9; i++)
		{
			int[] doorXConnections = doorXConnect[i];
			List<RoomMgr.RoomRecord> doorIndexList = new List<RoomMgr.RoomRecord>();	// hold rooms that connect to door type
			doorConnectArrays.Add(doorIndexList);

			if (doorXConnections.Length > 0)
			{
				for (int j = 0; j < m_AvailRooms.Count; j++)
				{
					RoomRecord room = m_AvailRooms[j];
					bool oneMatchFound = false;

					// A template joins a type's list once, at its first door whose type is
					// allowed, even if several doors match.
					foreach (RoomMgr.DoorRecord door in room.GetDoorsForRoom())
					{
						for (int k = 0; k < doorXConnections.Length; k++)
						{
							if (doorXConnections[k] == door.m_Type)
							{
								doorIndexList.Add(room);
								oneMatchFound = true;
								break;
							}
						}
						if (oneMatchFound)
							break;
					}
				}
			}
		}

		RoomRecord startRoomRecord = new RoomRecord();
		
		startRoomRecord.m_Name = "ROOM_0";
		startRoomRecord.m_Room = startRoomObject;
		startRoomRecord.m_AllowedInARow = 0;
		startRoomRecord.m_AllowedInSameSeries = 0;
		startRoomRecord.m_RandomChances = 0;
		startRoomRecord.m_Enabled = false;
		startRoomRecord.m_FinalRoom = false;
		
		LiveRoomRecord live = new LiveRoomRecord();
		live.m_Room = startRoomObject;
		live.m_Room.name = startRoomRecord.m_Name;
		// The start room keeps its type, and a load finds that type among the rooms.
		live.m_Name = startRoomRecord.m_Name;
		m_AvailRooms.Add(startRoomRecord);
		live.m_Limits = new Limits();
		// The start room's bounds come from its separate collider object, not from a fitted box
		// like other rooms.
		live.m_Limits.Set(startRoomCollider.GetComponent<Collider>().bounds);
		live.m_FinalRoom = false;
		live.m_Furniture =	m_Furniture.spawnFurniture(live.m_Room);
		
		m_LiveRooms.Add(live);
		
		// grab live door info
		addDoorsForRoom(live);
		List<LiveDoorRecord> doors = live.m_Doors;
		for (int i = 0; i < doors.Count; i++)
		{
			LiveDoorRecord door = doors[i];
			
			// Level 1 here means each start door gets a room, and with m_BranchLength 2 each of
			// those gets one more layer.
			AddRoomsRecursive(live, door, 1);
		}
	}

	public void Update()
	{
		RaycastHit hit;

        // Casts 3 units straight down from the player to find the floor under them.
        if (Physics.Raycast(m_Player.transform.position, vDown, out hit, 3.0f))
        {
            // Only objects whose name ends in "collision" count, and their parent must be named
            // "ROOM_" plus a number, which int.Parse requires.
            if (hit.transform.name.Length > 9)
            {
                string hitString = hit.transform.name.Substring(hit.transform.name.Length - 9, 9);
                if (hitString == "collision")
                {
                    string parentString = hit.transform.parent.name;
                    if (parentString.Length > 5)
                    {
                        if (parentString.Substring(0, 5) == "ROOM_")
                        {
                            int roomNumber = int.Parse(parentString.Substring(5, parentString.Length - 5));
                            if (currentRoom != roomNumber)
                            {
                                currentRoom = roomNumber;
                                // updateRooms runs before the history is updated, so during it the
                                // tail of connectionsLevelsBack is still the previous room.
                                updateRooms(parentString);

                                // update rooms -ensure last one is first in list
                                for (int i = 0; i < connectionsLevelsBack.Count; i++)
                                {
                                    string levelBack = connectionsLevelsBack[i];
                                    if (parentString == levelBack)
                                    {
                                        connectionsLevelsBack.RemoveAt(i);
                                        break;
                                    }
                                }
                                connectionsLevelsBack.Add(parentString);
                            }
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Sets only the first template with this name; an unknown name does nothing.
	/// </summary>
	public void MakeRoomAvailable(string name, bool bEnable)
	{
		foreach (RoomRecord room in m_AvailRooms)
		{
			if (room.m_Name == name)
			{
				room.m_Enabled = bEnable;
				return;
			}
		}
	}

	public int GetCurrentSet()
	{
		return m_CurrentSet; 
	}

	// This function will make rooms available for random generation
	// based on the page order the player has found, so they don't start to see rooms they haven't seen yet
	public void EnableRoomSet(int setNumber)
	{
		if (m_CurrentSet == setNumber)
			return;
		
		bool firstSet = false;
		bool secondSet = false;
		bool thirdSet = false;

		// Any value other than 1 or 2 enables the third set.
		if (setNumber == 1)
		{
			firstSet = true;
		}
		else if (setNumber == 2)
		{
			secondSet = true;
		}
		else
		{
			thirdSet = true;
		}

		m_CurrentSet = setNumber;

		// Each base room has three variants, and exactly one variant per base is enabled after
		// this runs; templates not named here keep their flags.
		MakeRoomAvailable("Basement_Section", firstSet);
		MakeRoomAvailable("Basement_Section (2nd)", secondSet);
		MakeRoomAvailable("Basement_Section (3rd)", thirdSet);

		MakeRoomAvailable("Bathroom_4x3", firstSet);
		MakeRoomAvailable("Bathroom_4x3 (2nd)", secondSet);
		MakeRoomAvailable("Bathroom_4x3 (3rd)", thirdSet);

		MakeRoomAvailable("FoyerRoom", firstSet);
		MakeRoomAvailable("FoyerRoom (2nd)", secondSet);
		MakeRoomAvailable("FoyerRoom (3rd)", thirdSet);

		MakeRoomAvailable("HallBend3x3", firstSet);
		MakeRoomAvailable("HallBend3x3 (2nd)", secondSet);
		MakeRoomAvailable("HallBend3x3 (3rd)", thirdSet);

		MakeRoomAvailable("Hallway3x5", firstSet);
		MakeRoomAvailable("Hallway3x5 (2nd)", secondSet);
		MakeRoomAvailable("Hallway3x5 (3rd)", thirdSet);

		MakeRoomAvailable("hallway4x_A", firstSet);
		MakeRoomAvailable("hallway4x_A (2nd)", secondSet);
		MakeRoomAvailable("hallway4x_A (3rd)", thirdSet);

		MakeRoomAvailable("hallway4xB", firstSet);
		MakeRoomAvailable("hallway4xB (2nd)", secondSet);
		MakeRoomAvailable("hallway4xB (3rd)", thirdSet);

		MakeRoomAvailable("Kitchen_3x3", firstSet);
		MakeRoomAvailable("Kitchen_3x3 (2nd)", secondSet);
		MakeRoomAvailable("Kitchen_3x3 (3rd)", thirdSet);

		MakeRoomAvailable("Locked_Section_A", firstSet);
		MakeRoomAvailable("Locked_Section_A (2nd)", secondSet);
		MakeRoomAvailable("Locked_Section_A (3rd)", thirdSet);

		MakeRoomAvailable("PaddedRooms", firstSet);
		MakeRoomAvailable("PaddedRooms (2nd)", secondSet);
		MakeRoomAvailable("PaddedRooms (3rd)", thirdSet);
		
		MakeRoomAvailable("Roof_Area", firstSet);
		MakeRoomAvailable("Roof_Area (2nd)", secondSet);
		MakeRoomAvailable("Roof_Area (3rd)", thirdSet);

		MakeRoomAvailable("SharedRoom_2x3", firstSet);
		MakeRoomAvailable("SharedRoom_2x3 (2nd)", secondSet);
		MakeRoomAvailable("SharedRoom_2x3 (3rd)", thirdSet);
		
		MakeRoomAvailable("SharedRoomB_2x3", firstSet);
		MakeRoomAvailable("SharedRoomB_2x3 (2nd)", secondSet);
		MakeRoomAvailable("SharedRoomB_2x3 (3rd)", thirdSet);

		MakeRoomAvailable("StairwayUp_2x3", firstSet);
		MakeRoomAvailable("StairwayUp_2x3 (2nd)", secondSet);
		MakeRoomAvailable("StairwayUp_2x3 (3rd)", thirdSet);

		MakeRoomAvailable("T-Intersection_2x3", firstSet);
		MakeRoomAvailable("T-Intersection_2x3 (2nd)", secondSet);
		MakeRoomAvailable("T-Intersection_2x3 (3rd)", thirdSet);

		MakeRoomAvailable("X-Intersection_3x3", firstSet);
		MakeRoomAvailable("X-Intersection_3x3 (2nd)", secondSet);
		MakeRoomAvailable("X-Intersection_3x3 (3rd)", thirdSet);
	}

	// change chance for a room to be randomly selected
	public void SetRoomRandomChance(string name, int chance)
	{
		// Changes only the first matching template; an unknown name does nothing.
		for (int i = 0; i < m_AvailRooms.Count; i++)
		{
			RoomRecord room = m_AvailRooms[i];
			if (room.m_Name == name)
			{
				room.m_RandomChances = chance;
				return;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds m_Doors from scratch, creating one TEMP_DOOR clone of m_TempDoor at each DOOR_DUMMY
	/// child of the placed room.
	/// </summary>
	public void addDoorsForRoom(LiveRoomRecord liveRoom)
	{
		List<string>		prefabNames = new List<string>();
		List<Vector3>		prefabPos = new List<Vector3>();
		List<Quaternion>	prefabRot = new List<Quaternion>();
		
		liveRoom.m_Doors = new List<LiveDoorRecord>();
		
		// get door locations
		foreach (Transform child in liveRoom.m_Room.transform)
		{
			if (child.transform.name.Length <= 10)
				continue;
			
			string result = child.transform.name.Substring(0, 10);
			if (result == "DOOR_DUMMY")
			{
				prefabNames.Add(child.transform.name);
				prefabPos.Add(child.transform.position);
				prefabRot.Add(child.transform.rotation);
			}
		}

        for (int i = 0; i < prefabNames.Count; i++)
		{
			string prefabName = prefabNames[i];

			LiveDoorRecord door = new LiveDoorRecord();
			door.m_Door = Instantiate(m_TempDoor, prefabPos[i], prefabRot[i]) as Transform;
			door.m_Door.name = "TEMP_DOOR";
			door.m_IsTempDoor = true;
			// The type is everything after the first 13 characters, so a dummy name needs more
			// than 13 characters and an integer tail, or this throws.
			door.m_Type = int.Parse(prefabName.Substring(13, prefabName.Length - 13));
			door.m_Name = prefabName;
			door.m_Door.parent = liveRoom.m_Room;
			
			liveRoom.m_Doors.Add(door);
		}
	}
	
	/// <summary>
	/// Reads door dummies from the template's m_Trigger object, keeping their transforms for later
	/// fitting.
	/// </summary>
	public void addDoorsForRoom(RoomRecord room)
	{
		List<DoorRecord>	doorList = new List<DoorRecord>();
		
		foreach (Transform child in room.m_Trigger.transform)
		{
			string result = string.Empty;
			if (child.transform.name.Length > 10)
			{
				result = child.transform.name.Substring(0, 10);
			}
			if (result == "DOOR_DUMMY")
			{
				string typeString = child.transform.name.Substring(13, child.transform.name.Length - 13);
				DoorRecord doorRecord = new DoorRecord();
				doorRecord.m_Name = child.transform.name;
				doorRecord.m_Type = int.Parse(typeString);
				doorRecord.m_Transform = child.transform;
				doorList.Add(doorRecord);
			}
		}
		
		// copy door records to record array
		room.AddDoorsForRoom(doorList);
	}
	
	/// <summary>
	/// Tries to attach one room to attachDoor of lastRoom: filters candidates by type rules, picks
	/// by weight, tries the candidate's matching doors in random order until its box misses every
	/// placed room, then instantiates it or closes the door, and recurses to the given depth.
	/// </summary>
	public void AddRoomsRecursive(LiveRoomRecord lastRoom, LiveDoorRecord attachDoor, int level)
	{
		LiveRoomRecord		newRoom = null;
		
		string roomName = "ROOM_" + lastRoomIndex;
		
		ArrayList			possibleRooms = new ArrayList();
		int					roomsFoundForIndex;
		int					totalChanceOfRoomBeingSelected = 0;
		Transform			colliderForRoom = null;

		RoomMgr.RoomRecord	room = new RoomMgr.RoomRecord();
		RoomMgr.DoorRecord	door = new RoomMgr.DoorRecord();		
		
		LiveDoorRecord		liveDoor;
		LiveRoomRecord		liveRoom;
		
		// attachDoor.m_Type indexes the per-type lists, so it must be 0 to 9.
		List<RoomMgr.RoomRecord>		doorIndexList = doorConnectArrays[attachDoor.m_Type];

		Vector3	dir_1;
		Vector3	dir_2;
		Vector3	p;
		Limits	newLimits = new Limits();


		for (int i = 0; i < doorIndexList.Count; i++)
		{
			room = doorIndexList[i];

			if (!room.m_Enabled)
				continue;
			
			// With m_AllowedInARow at zero or below, a room never follows one of its own type.
			if (room.m_AllowedInARow <= 0 && room.m_Name == lastRoom.m_Name)
				continue;
			
			roomsFoundForIndex = 0;
			
			for (int j = 0; j < m_LiveRooms.Count; j++)
			{
				liveRoom = m_LiveRooms[j];
				if (liveRoom.m_Name == room.m_Name)
				{
					roomsFoundForIndex++;
				}
			}
			
			// Example: m_AllowedInSameSeries 3 with three copies live skips the type; with two
			// live, m_AllowedInARow 1 and the last room the same type, the next check skips it,
			// while a different previous room keeps it.
			if (roomsFoundForIndex >= room.m_AllowedInSameSeries)
				continue;
			
			if (room.m_AllowedInARow <= roomsFoundForIndex && room.m_Name == lastRoom.m_Name)
				continue;
			
			possibleRooms.Add(room);
			totalChanceOfRoomBeingSelected += room.m_RandomChances;
		}
		
		// method for choosing rooms is selecting all possible rooms then seeing
		// what room matches the specified door
		
		int[]		connectableTypes = doorXConnect [attachDoor.m_Type];
		bool		foundNewRoom = false;
		
		List<DoorRecord>	roomDoorsInOrder = new List<DoorRecord>();
		List<DoorRecord>	doorsToUseRandom = new List<DoorRecord>();

		// make holder for doors to test collision with
		GameObject doorTestRoot = new GameObject();
		
		// Each pass picks one candidate; if none of its doors fit, it and its weight leave the
		// pool, so the loop ends with a fit or an empty pool.
		while (!foundNewRoom && possibleRooms.Count > 0)
		{
			// Range with int bounds excludes the upper value, so index is from 0 to total-1; if
			// every weight left is 0 the roll is 0 and the last room listed is taken.
			int index = UnityEngine.Random.Range (0, totalChanceOfRoomBeingSelected);
		
			int counter;
			// Walks the weights: with weights [5, 0, 3] a roll of 6 passes the first (6 becomes
			// 1), passes the zero weight, and takes the third; a roll of 4 takes the first.
			for (counter = 0; counter < possibleRooms.Count; counter++)
			{
				room = possibleRooms[counter] as RoomRecord;
				
				if (index < room.m_RandomChances || counter == possibleRooms.Count - 1)
					break;
				
				index -= room.m_RandomChances;
			}
			
			// The template's collider object itself is moved to try poses, so its transform is
			// left at the last pose tried.
			colliderForRoom = room.m_Collider;
			
			RoomMgr.DoorRecord[] roomDoors = room.GetDoorsForRoom();

			// traverse through room to get doors better suited to spawn with
			roomDoorsInOrder.Clear();
			for (int i = 0; i < roomDoors.Length; i++)
			{
				door = roomDoors[i];

				// check connections
				for(int j=0;j<connectableTypes.Length;j++){
					if (connectableTypes[j] == door.m_Type){
						roomDoorsInOrder.Add(door);
						break;
					}
				}
			}
	
			// randomize room door list
			doorsToUseRandom.Clear();

			// Shuffles by drawing random entries out of the ordered list until it is empty.
			while (roomDoorsInOrder.Count > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, roomDoorsInOrder.Count);
				doorsToUseRandom.Add(roomDoorsInOrder[randomIndex]);
				roomDoorsInOrder.RemoveAt(randomIndex);
			}

			for (int i = 0; i < doorsToUseRandom.Count; i++)
			{
				door = doorsToUseRandom[i];

				// Resetting the collider to the origin first puts doorTestRoot at the door dummy's
				// offset within the template, and parenting carries that offset through the moves
				// below.
				colliderForRoom.position = Vector3.zero;
				colliderForRoom.eulerAngles = Vector3.zero;
				
				doorTestRoot.transform.parent = colliderForRoom;
				doorTestRoot.transform.position = door.m_Transform.position;
				doorTestRoot.transform.rotation = door.m_Transform.rotation;
				
				colliderForRoom.position = attachDoor.m_Door.position;  //  negate offset
				colliderForRoom.rotation = attachDoor.m_Door.rotation;  //  negate offset
				
				int eulerPartAsInt = (int)Mathf.Floor(door.m_Transform.eulerAngles.y + 0.5f);
				// Yaw rounds to whole degrees; doors facing 90 or 270 rotate by their own yaw,
				// others by yaw plus 180, so the candidate door ends up facing the attach door.
				if (eulerPartAsInt == 90 || eulerPartAsInt == 270)
				{
					colliderForRoom.RotateAround(attachDoor.m_Door.position, Vector3.up, door.m_Transform.eulerAngles.y);
				}
				else
				{
					colliderForRoom.RotateAround(attachDoor.m_Door.position, Vector3.up, door.m_Transform.eulerAngles.y+180.0f);
				}
				// Shifts the room so the carried door point lands exactly on the attach door
				// position.
				colliderForRoom.position -= doorTestRoot.transform.position - attachDoor.m_Door.position;
				
				doorTestRoot.transform.parent = null;  //  unparent before deleting
				
				BoxCollider box = colliderForRoom.GetComponent(typeof(BoxCollider)) as BoxCollider;

				Vector3 colliderCenter = colliderForRoom.TransformPoint(box.center);

				// The box yaw is the sum of both door yaws, plus 180 unless the attach door faces
				// 90 or 270, mirroring the turn applied above.
				eulerPartAsInt = (int)Mathf.Floor(attachDoor.m_Door.eulerAngles.y + 0.5f);
				if (eulerPartAsInt == 90 || eulerPartAsInt == 270)
				{
					dir_1 = attachDoor.m_Door.eulerAngles + door.m_Transform.eulerAngles;
				}
				else
				{
					dir_1 = attachDoor.m_Door.eulerAngles + door.m_Transform.eulerAngles + new Vector3(0.0f, 180.0f, 0.0f);
				}

				dir_1 = dir_1 * Mathf.Deg2Rad;   //convert angle to radians
				dir_2.y = Mathf.Sin(dir_1.y);    //sine of yaw
				dir_2.x = Mathf.Cos(dir_1.y);    //cosine of yaw
				
				// swap x & z axes
				p.y = box.size.y;
				// Rotates the box size by that yaw in the x-z plane; at yaw 0 the size is
				// unchanged, at 90 degrees x and z swap with z negated.
				p.x = box.size.x * dir_2.x + box.size.z * dir_2.y;   //  cos (x)  +  sin(y)
				p.z = box.size.z * dir_2.x - box.size.x * dir_2.y;   //  cos (y)  -  sin(x)
				newLimits.Set (colliderCenter, p);
				
				int i_Roomidx;
				// A fit needs the loop to run past every live room without an intersection.
				for (i_Roomidx = 0; i_Roomidx < m_LiveRooms.Count; i_Roomidx++)
				{
					liveRoom = m_LiveRooms[i_Roomidx];
					
					// test collision
					if (newLimits.Intersect(liveRoom.m_Limits))
					{
						break;
					}
				}

				if (i_Roomidx >= m_LiveRooms.Count)
				{
					foundNewRoom = true;
					break;
				}
			}

			if (!foundNewRoom)
			{
				possibleRooms.RemoveAt(counter);		// eliminate possible room to save a clock cycle
				totalChanceOfRoomBeingSelected -= room.m_RandomChances;
			}
		}
		// possibleRooms is non-empty here only when a fit was found, and then room, door,
		// colliderForRoom and newLimits all still hold the fitted values.
		Destroy(doorTestRoot);

		// make room instance for new room
		if (possibleRooms.Count > 0)
		{
			// slap another room onto the tail end
			newRoom = new LiveRoomRecord();
			
			// set up new room
			newRoom.m_Room = Instantiate(room.m_Room, colliderForRoom.position, colliderForRoom.rotation) as Transform;
			newRoom.m_Room.name = roomName;
			newRoom.m_Limits = newLimits;
			newRoom.m_Name = room.m_Name;
			newRoom.m_FinalRoom = room.m_FinalRoom;
			newRoom.m_Furniture = m_Furniture.spawnFurniture(newRoom.m_Room);
			
			// only add page if there's a bit of a queue

			if(m_Sequence.GetLastEventTimer() > 150.0f || UnityEngine.Random.Range(0, 2) == 1)
			{
				m_Sequence.AddPage(newRoom.m_Room);
			}
			
			// remove temp door from attached room
			attachDoor.m_Connection = newRoom;
			if (attachDoor.m_Door != null)
			{
				attachDoor.m_Door.gameObject.SetActive(false);
			}
			
			// add new room to connector
			m_LiveRooms.Add(newRoom);			
			
			// grab live door info
			addDoorsForRoom(newRoom);
			List<LiveDoorRecord> doors = newRoom.m_Doors;
			for (int j = 0; j < doors.Count; j++)
			{
				liveDoor = doors[j];
				// door is the template dummy that was fitted, so the new live door of the same
				// name is the one touching lastRoom and is linked back and hidden.
				if (door.m_Name == liveDoor.m_Name)
				{
					liveDoor.m_Connection = lastRoom;
					
					// remove doors
					if (liveDoor.m_Door != null)
					{
						liveDoor.m_Door.gameObject.SetActive(false);
					}
				}
			}
			
			lastRoomIndex++;
			
			// disable room chance
			if (!keepCreatingRooms)
			{
				room.m_Enabled = false;
			}
			
			// keep branching until the branch length is reached
			if (level < m_BranchLength && newRoom.m_Doors.Count > 1)
			{
				for (int i = 0; i < doors.Count; i++)
				{
					liveDoor = doors[i];
					
					if (liveDoor.m_Connection == null)
					{
						AddRoomsRecursive(newRoom, liveDoor, level+1);
					}
				}
			}
		}
		else
		{
			// add a closed door
			Transform closedDoor = Instantiate(doorsObjects[UnityEngine.Random.Range(0, doorsObjects.Length)], attachDoor.m_Door.position, attachDoor.m_Door.rotation) as Transform;
			closedDoor.name = "CLOSED_DOOR";
			closedDoor.parent = lastRoom.m_Room;
			
			// destroy temp door
			Destroy(attachDoor.m_Door.gameObject);
			
			attachDoor.m_Door = closedDoor;	// store reference
			attachDoor.m_IsTempDoor = false;
		}
	}
	
	// close all doors and remove attachments that lead to a dead end
	public void TraverseRoom(LiveRoomRecord liveRoom, int level, LiveRoomRecord lastRoom)
	{
		LiveDoorRecord		door;

		List<LiveDoorRecord> doors = liveRoom.m_Doors;

		// keep adding rooms
		if (level < m_BranchLength)
		{
			for (int i = 0; i < doors.Count; i++)
			{
				door = doors[i];
				// Only temporary doors are grown from; a closed door with no connection stays
				// closed.
				if (door.m_Connection == null && door.m_IsTempDoor)
				{
					AddRoomsRecursive(liveRoom, door, level + 1);
				}
				else if (door.m_Connection != null && door.m_Connection != lastRoom)
				{
					TraverseRoom(door.m_Connection, level + 1, liveRoom);
				}
			}
		}
		else
		{
			// finish the false branches since they won't be used
			for (int i = 0; i < doors.Count; i++)
			{
				door = doors[i];
				if (door.m_Connection != null && door.m_Connection != lastRoom)
				{
					// The deeper call runs at a level above m_BranchLength, which deletes that
					// room while growth continues; the link is then cleared so this door can be
					// used again.
					TraverseRoom(door.m_Connection, level + 1, liveRoom);
					door.m_Connection = null;

					if (keepCreatingRooms)
					{					
						if (door.m_Door != null)
						{
							door.m_Door.gameObject.SetActive(true);
						}
					}
					else
					{
						// add a closed door
						Transform closedDoor = Instantiate(doorsObjects[UnityEngine.Random.Range(0, doorsObjects.Length)], door.m_Door.position, door.m_Door.rotation) as Transform;
						closedDoor.name = "CLOSED_DOOR";
						closedDoor.parent = liveRoom.m_Room;
						
						// destroy temp door
						Destroy(door.m_Door.gameObject);
						
						door.m_Door = closedDoor;	// store reference
						door.m_IsTempDoor = false;	
					}
				}
				else if (!keepCreatingRooms && door.m_Connection == null)
				{
					// add a closed door
					Transform closedDoor = Instantiate(doorsObjects[UnityEngine.Random.Range(0, doorsObjects.Length)], door.m_Door.position, door.m_Door.rotation) as Transform;
					closedDoor.name = "CLOSED_DOOR";
					closedDoor.parent = liveRoom.m_Room;
					
					// destroy temp door
					Destroy(door.m_Door.gameObject);
					
					door.m_Door = closedDoor;	// store reference
					door.m_IsTempDoor = false;	
				}
			}

			// destroy final room
			if (level > m_BranchLength && keepCreatingRooms)
			{
				LiveRoomRecord record;
				for (int i = 0; i < m_LiveRooms.Count; i++)
				{
					record = m_LiveRooms[i];
					if (liveRoom.m_Room.name == record.m_Room.name)
					{
						m_LiveRooms.RemoveAt(i);
						break;
					}
				}
				Destroy(liveRoom.m_Room.gameObject);
				liveRoom.m_Doors.Clear();
			}
		}

	}
	
	// remove room type from pool and instance
	public void RemoveRoom(string roomType)
	{
		LiveRoomRecord liveRoom;
		
		// search available rooms and delete room with same name
		for (int i = 0; i < m_LiveRooms.Count; i++)
		{
			liveRoom = m_LiveRooms[i];
			List<LiveDoorRecord> doors = liveRoom.m_Doors;
			for (int j = 0; j < doors.Count; j++)
			{
				LiveDoorRecord door = doors[j];
				if (door.m_Connection != null && door.m_Connection.m_Name == roomType)
				{
					// Compares instance names, since currentRoomName holds a "ROOM_n" name.
					if (door.m_Connection.m_Room.name != currentRoomName)
					{
						// disconnect
						door.m_Connection = null;

						if (keepCreatingRooms)
						{
							if (door.m_Door != null)
							{
								door.m_Door.gameObject.SetActive(true);
							}				
						}
						else
						{
							// add a closed door
							Transform closedDoor = Instantiate(doorsObjects[UnityEngine.Random.Range(0, doorsObjects.Length)], door.m_Door.position, door.m_Door.rotation) as Transform;
							closedDoor.name = "CLOSED_DOOR";
							closedDoor.parent = liveRoom.m_Room;
							
							// destroy temp door
							Destroy(door.m_Door.gameObject);
							
							door.m_Door = closedDoor;	// store reference
							door.m_IsTempDoor = false;						
						}
					}
				}
			}
		}
		
		// delete rooms of this type and rooms left without connections
		for (int i = 0; i < m_LiveRooms.Count; )
		{
			liveRoom = m_LiveRooms[i];
			if (roomType == liveRoom.m_Name && liveRoom.m_Room.name != currentRoomName)
			{
				m_LiveRooms.RemoveAt(i);
				Destroy(liveRoom.m_Room.gameObject);
				liveRoom.m_Doors.Clear();
				continue;
			}
			
			// look for doors that are still attached
			List<LiveDoorRecord> doors = liveRoom.m_Doors;
			
			bool foundConnections = false;
			for (int j = 0; j < doors.Count; j++)
			{
				LiveDoorRecord door = doors[j];
				if (door.m_Connection != null)
				{
					foundConnections = true;
					break;
				}
			}
			
			if (foundConnections)
			{
				i++;
			}
			else
			{
				m_LiveRooms.RemoveAt(i);
				Destroy(liveRoom.m_Room.gameObject);
				liveRoom.m_Doors.Clear();
			}
		}
	}

	/// <summary>
	/// Destroys every placed room not flagged final, advancing the index only when a room is kept.
	/// </summary>
	public void ClearRooms()
	{
		LiveRoomRecord liveRoom;

		// find and delete rooms except for final room
		for (int i = 0; i < m_LiveRooms.Count; )
		{
			liveRoom = m_LiveRooms[i];
			if (liveRoom.m_FinalRoom)
			{
				i++;
			}
			else
			{
				Destroy(liveRoom.m_Room.gameObject);
				liveRoom.m_Doors.Clear();
				m_LiveRooms.RemoveAt(i);
			}
		}
	}

	// calculate live lanes
	public void updateRooms(string roomName)
	{
		if (!keepCreatingRooms)
			return;

		if (m_GameJustLoaded)
		{
			m_GameJustLoaded = false;
			return;
		}

		// Switching happens once, since the flag is cleared; this call still traverses with the
		// new rules, but later calls return early because keepCreatingRooms is false.
		if (m_Sequence.TimeForFinalRoom())
		{
			m_Sequence.SetTimeForFinalRoom(false);
			keepCreatingRooms = false;    //  stop adding rooms
			
			// enable only final rooms
			for (int i = 0; i < m_AvailRooms.Count; i++)
			{
				RoomRecord room = m_AvailRooms[i];
				room.m_Enabled = room.m_FinalRoom;
			}
			
			m_BranchLength++;  //  add another room to the remaining line
			
		}
		
		LiveRoomRecord liveRoom = null;
		// liveRoom is null only when the list is empty; with no name match it is left on the last
		// record.
		for (int i = 0; i < m_LiveRooms.Count; i++)
		{
			liveRoom = m_LiveRooms[ i ];
			if (liveRoom.m_Room.name == roomName)
			{
				currentRoomType = liveRoom.m_Name;
				break;
			}
		}

		currentRoomName = roomName;
		
		// A room with one door is skipped, so entering a dead end does not reshape the layout.
		if (liveRoom != null && liveRoom.m_Doors.Count > 1)
		{
			TraverseRoom(liveRoom, 0, null);
		}
	}

	public string GetCurrentRoomName()
	{
		return currentRoomName;
	}

	/// <summary>
	/// True when name is the current room; the first true result per name also bumps the stat.
	/// </summary>
	public bool IsSameRoom(string name)
	{
		if (currentRoomName == name)
		{
			bool found = false;
			for (int i = 0; i < m_SameRoomList.Count; i++)
			{
				string sameRoom = m_SameRoomList[i];
				if (name == sameRoom)
				{
					found = true;
					break;
				}
			}
			if (!found)
			{
				m_SameRoomList.Add(name);
				m_Achievements.IncHatManInSameRoom();
			}
			return true;
		}

		return false;
	}

	public string GetCurrentRoomType()
	{
		return currentRoomType;
	}
	
	/// <summary>
	/// is this room one of the overly dramatic scripted scenes, jumpscares, basically
	/// </summary>
	public bool isActionRoom()
	{
		// && binds tighter than ||, so Locked_Section_A counts only while GetLockedSection returns
		// false.
		return (currentRoomType == "autopsy_room" ||
	        	currentRoomType == "ElevatorRoom" ||
	        	currentRoomType == "End_Hallway" ||
	        	currentRoomType == "Locked_Section_A" && !m_Sequence.GetLockedSection() ||
	        	currentRoomType == "TunnelSpace_Bridge" ||
	        	currentRoomType == "ROOM_0");
	}
	
	/// <summary>
	/// Writes template flags by type name and each placed room by instance name, with door keys of
	/// the form instance:door:field, so door names must be unique within a room.
	/// </summary>
	public void SaveGameState(SaveGame gameSave)
	{
		string[] saveNameArray = new string[m_LiveRooms.Count];
		gameSave.SaveInt(":lastRoomIndex", lastRoomIndex);

		// save rooms according to type
		foreach (RoomMgr.RoomRecord room in m_AvailRooms)
		{
			gameSave.SaveBoolean(room.m_Name + ":enabled", room.m_Enabled);
			gameSave.SaveInt(room.m_Name + ":chances", room.m_RandomChances);
		}

		for (int i = 0; i < m_LiveRooms.Count; i++)
		{
			LiveRoomRecord liveRoom = m_LiveRooms[i];
			// The name list is what LoadGameState walks, so its order becomes the new m_LiveRooms
			// order.
			saveNameArray[i] = liveRoom.m_Room.name;
			gameSave.SaveVector3(liveRoom.m_Room.name + ":position", liveRoom.m_Room.position);
			gameSave.SaveQuaternion(liveRoom.m_Room.name + ":rotation", liveRoom.m_Room.rotation);
			gameSave.SaveString(liveRoom.m_Room.name + ":type", liveRoom.m_Name);
			gameSave.SaveLimits(liveRoom.m_Room.name + ":limits", liveRoom.m_Limits); 
			gameSave.SaveBoolean(liveRoom.m_Room.name + ":final", liveRoom.m_FinalRoom); 

			// save live room doors
			List<LiveDoorRecord> doors = liveRoom.m_Doors;
			string[] doorNames = new string[doors.Count];
			for (int j = 0; j < doors.Count; j++)
			{
				LiveDoorRecord door = doors[j];
				doorNames[j] = door.m_Name;
				gameSave.SaveVector3(liveRoom.m_Room.name + ":" + door.m_Name + ":position", door.m_Door.position);
				gameSave.SaveQuaternion(liveRoom.m_Room.name + ":" + door.m_Name + ":rotation", door.m_Door.rotation);
				gameSave.SaveBoolean(liveRoom.m_Room.name + ":" + door.m_Name + ":dooractive", door.m_Door.gameObject.activeSelf);
				gameSave.SaveBoolean(liveRoom.m_Room.name + ":" + door.m_Name + ":tempdoor", door.m_IsTempDoor);
				gameSave.SaveInt(liveRoom.m_Room.name + ":" + door.m_Name + ":type", door.m_Type);

				if (door.m_Connection != null)
				{
					gameSave.SaveString(liveRoom.m_Room.name + ":" + door.m_Name + ":connection", door.m_Connection.m_Room.name);
				}
				else
				{
					// "null" is the text marker for an unlinked door, checked on load.
					gameSave.SaveString(liveRoom.m_Room.name + ":" + door.m_Name + ":connection", "null");
				}

			}
			gameSave.SaveStringArray(liveRoom.m_Room.name + ":doornames", doorNames);

			// save furniture
			gameSave.SaveInt(liveRoom.m_Room.name + ":furniturecount", liveRoom.m_Furniture.Count);
			for (int x = 0; x < liveRoom.m_Furniture.Count; x++)
			{
				random_furniture2.FurnitureRecord furniture = liveRoom.m_Furniture[x];
				gameSave.SaveInt(string.Format(liveRoom.m_Room.name + ":furniture{0}_OI", x), furniture.m_ObjectIndex);
				gameSave.SaveInt(string.Format(liveRoom.m_Room.name + ":furniture{0}_index", x), furniture.m_ItemIndex);
				gameSave.SaveVector3(string.Format(liveRoom.m_Room.name + ":furniture{0}_position", x), furniture.m_Position);
				gameSave.SaveQuaternion(string.Format(liveRoom.m_Room.name + ":furniture{0}_rotation", x), furniture.m_Rotation);
			}
		}

		gameSave.SaveStringArray("roomnames", saveNameArray);
	}

	/// <summary>
	/// Destroys the current layout, restores template flags, rebuilds rooms from saved names, then
	/// relinks doors in a second pass once every room exists to be found by name.
	/// </summary>
	public void LoadGameState(SaveGame gameLoad)
	{
		string[] loadNameArray = gameLoad.LoadStringArray("roomnames");
	
		// get rid of old rooms && doors
		lastRoomIndex = gameLoad.LoadInt(":lastRoomIndex");
		for (int i = 0; i < m_LiveRooms.Count; i++)
		{
			LiveRoomRecord liveRoom = m_LiveRooms[i];
			Destroy(liveRoom.m_Room.gameObject);
			liveRoom.m_Doors.Clear();
		}
		m_LiveRooms.Clear();
		
		
		for (int i = 0; i < m_AvailRooms.Count; i++)
		{
			RoomMgr.RoomRecord room = m_AvailRooms[i];
			room.m_Enabled = gameLoad.LoadBoolean(room.m_Name + ":enabled");
			room.m_RandomChances = gameLoad.LoadInt(room.m_Name + ":chances");
		}
		
		// load room data from save
		for (int i = 0; i < loadNameArray.Length; i++)
		{
			string liveRoomName = loadNameArray[i];
			if (liveRoomName.Length > 0)
			{
				string typeName = gameLoad.LoadString(liveRoomName + ":type");
				
				// With no matching type the loop leaves room on the last record, which is the
				// start-room record Start appended.
				RoomRecord room = m_AvailRooms[0];
				for (int j = 0; j < m_AvailRooms.Count; j++)
				{
					room = m_AvailRooms[j];
					
					if (room.m_Name == typeName)
						break;
				}
				
				LiveRoomRecord liveRoom = new LiveRoomRecord();
				
				// set up new room
				liveRoom.m_Room = Instantiate(room.m_Room, gameLoad.LoadVector3(liveRoomName + ":position"), gameLoad.LoadQuaternion(liveRoomName + ":rotation")) as Transform;
				liveRoom.m_Room.name = liveRoomName;
				// The start room's record held the start room destroyed above; the next load copies this one.
				if (room.m_Name == "ROOM_0")
					room.m_Room = liveRoom.m_Room;
				liveRoom.m_Limits = gameLoad.LoadLimits(liveRoom.m_Room.name + ":limits");
				liveRoom.m_Name = room.m_Name;
				liveRoom.m_FinalRoom = gameLoad.LoadBoolean(liveRoom.m_Room.name + ":final");
				
				liveRoom.m_Furniture = new List<random_furniture2.FurnitureRecord>();
				int furnitureCount = gameLoad.LoadInt(liveRoom.m_Room.name + ":furniturecount");
				for (int j = 0; j < furnitureCount; j++)
				{
					random_furniture2.FurnitureRecord furniture = new random_furniture2.FurnitureRecord();
					furniture.m_ObjectIndex = gameLoad.LoadInt(string.Format(liveRoom.m_Room.name + ":furniture{0}_OI", j));
					furniture.m_ItemIndex = gameLoad.LoadInt(string.Format(liveRoom.m_Room.name + ":furniture{0}_index", j));
					furniture.m_Position = gameLoad.LoadVector3(string.Format(liveRoom.m_Room.name + ":furniture{0}_position", j));
					furniture.m_Rotation = gameLoad.LoadQuaternion(string.Format(liveRoom.m_Room.name + ":furniture{0}_rotation", j));
					
					m_Furniture.addFurniture(liveRoom.m_Room, furniture.m_ObjectIndex, furniture.m_ItemIndex, furniture.m_Position, furniture.m_Rotation);
					liveRoom.m_Furniture.Add(furniture);
				}
				m_Furniture.hideDummies(liveRoom.m_Room);

				// add a page to some of the loaded rooms
				if(UnityEngine.Random.Range(0, 2) == 1)
				{
					m_Sequence.AddPage(liveRoom.m_Room);
				}
				
				m_LiveRooms.Add(liveRoom);
				// Door records are rebuilt from the instance's dummies, so saved door names must
				// match the dummy names for the lookups below.
				addDoorsForRoom(liveRoom);
			}
		}
		
		// connect up doors to index of room, after all rooms are placed
		for (int i = 0; i < m_LiveRooms.Count; i++)
		{
			LiveRoomRecord liveRoom = m_LiveRooms[i];
			
			// load live rec door info
			List<LiveDoorRecord> doors = liveRoom.m_Doors;
			for (int j = 0; j < doors.Count; j++)
			{
				LiveDoorRecord door = doors[j];
				door.m_IsTempDoor = gameLoad.LoadBoolean(liveRoom.m_Room.name + ":" + door.m_Name + ":tempdoor");
				// Non-temporary doors were closed when saved, so a fresh closed door replaces the
				// temporary one; its pose is set from the save just after.
				if (!door.m_IsTempDoor)
				{
					// destroy old temp door
					Destroy(door.m_Door.gameObject);
					
					door.m_Door = Instantiate(doorsObjects[UnityEngine.Random.Range(0, doorsObjects.Length)], Vector3.zero, Quaternion.identity) as Transform;
					door.m_Door.name = "CLOSED_DOOR";
					door.m_Door.parent = liveRoom.m_Room;
				}
				
				door.m_Door.position = gameLoad.LoadVector3(liveRoom.m_Room.name + ":" + door.m_Name + ":position");
				door.m_Door.rotation = gameLoad.LoadQuaternion(liveRoom.m_Room.name + ":" + door.m_Name + ":rotation");
				door.m_Door.gameObject.SetActive(gameLoad.LoadBoolean(liveRoom.m_Room.name + ":" + door.m_Name + ":dooractive"));
				door.m_Type = gameLoad.LoadInt(liveRoom.m_Room.name + ":" + door.m_Name + ":type");

				string connection = gameLoad.LoadString(liveRoom.m_Room.name + ":" + door.m_Name + ":connection");
				if (connection != "null")
				{
					for (int k = 0; k < m_LiveRooms.Count; k++)
					{
						LiveRoomRecord connectionRoom = m_LiveRooms[k];
						if (connectionRoom.m_Room.name == connection)
						{
							door.m_Connection = connectionRoom;
							break;
						}
					}
				}
			}
		}
		
		// Growth resumes only while fewer than 21 pages are collected.
		keepCreatingRooms = (m_Journal.GetCollectedPages() < 21);
		m_GameJustLoaded = true;
	}

	/// <summary>
	/// Picks where the enemy appears based on difficulty, using the entered-room history or the
	/// placement order; returns zero when no rooms exist.
	/// </summary>
	public Vector3 GetHatManSpawnPoint()
	{
		string roomName;
		int i;
		
		// With every room cleared there is no spawn point.
		if (m_LiveRooms.Count == 0)
			return Vector3.zero;

		LiveRoomRecord room = m_LiveRooms[0];		// protect against nulls

		// Default result when a case bails out or the difficulty is not 0 to 4.
		spawnPosition = m_Hatman.transform.position;
		
		// search for room spawn point -going backwards
		switch (m_Sequence.GetDifficulty())
		{
			case 0:		// his room
				// With exactly two entries the search loop does not run and room stays the first
				// live room.
				if (connectionsLevelsBack.Count < 2)
					return spawnPosition;
				
				roomName = string.Empty;
				while (roomName.Length == 0 && connectionsLevelsBack.Count >= 3)
				{
					// The tail is the current room, so Count - 3 is two rooms back; a name no
					// longer placed drops the oldest entry and the search repeats.
					roomName = connectionsLevelsBack[ connectionsLevelsBack.Count - 3 ];

					for (i = 0; i < m_LiveRooms.Count; i++)
					{
						room = m_LiveRooms[i];
						if (roomName == room.m_Room.name)
							break;
					}
					if (i >= m_LiveRooms.Count)
					{
						// remove last dead end
						roomName = string.Empty;
						connectionsLevelsBack.RemoveAt(0);
					}
				}

				spawnPosition = m_Hatman.hatmanPatrolNodes(room.m_Room);
				break;

			case 1:	// 2nd prev
				if (connectionsLevelsBack.Count < 3)
					return spawnPosition;
				
				roomName = string.Empty;
				while (roomName.Length == 0 && connectionsLevelsBack.Count >= 2)
				{
					// Count - 2 is the room entered before the current one; a name no longer
					// placed is removed from slot 1 and the search repeats.
					roomName = connectionsLevelsBack[ connectionsLevelsBack.Count - 2 ];
					for (i = 0; i < m_LiveRooms.Count; i++)
					{
						room = m_LiveRooms[i];
						if (roomName == room.m_Room.name)
							break;
					}
					if (i >= m_LiveRooms.Count)
					{
						// remove last dead end
						roomName = string.Empty;
						connectionsLevelsBack.RemoveAt(1);
					}
				}
				
				// set spawn to 2nd back room
				spawnPosition = m_Hatman.hatmanPatrolNodes(room.m_Room);
				break;
				
			case 2:		// prev room
				
				// get last room spawned
				room = m_LiveRooms[m_LiveRooms.Count-1];
				
				// set spawn to last room
				spawnPosition = m_Hatman.hatmanPatrolNodes(room.m_Room);
				break;

			case 3:		// behind you
				
				// get 2nd last room spawned
				room = m_LiveRooms[m_LiveRooms.Count-2];
				
				// set spawn to 2nd back room
				spawnPosition = m_Hatman.hatmanPatrolNodes(room.m_Room);
				break;

			case 4:		// in front of you
				// Uses the AI's first node; the patrol call with null is made for its effects and
				// its result is discarded.
				spawnPosition = m_HatmanAI.GetNodeZero();
				m_Hatman.checkGroundUnderHatman();
				m_Hatman.hatmanPatrolNodes(null);
				break;
		}

		return spawnPosition;
	}
}
