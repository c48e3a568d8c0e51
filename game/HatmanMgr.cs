/*
 * Moves the hatman along patrol paths built from a room's AI nodes and tracks which room he stands
 * in. Each frame Update raycasts down from the hatman to learn his room, respawning him after a
 * spell with no ground, then advances the patrol unless HatmanAI reports a see-player status of 2
 * or more or a retreat, or the sequence has retired him. hatmanPatrolNodes collects a room's nodes
 * and calls createPatrolPath, which fills the path that patrolFollowNodes walks leg by leg.
 * patrolFollowStatus and patrolDelay carry state between these calls, and saving stores position
 * and timers while loading rebuilds the path.
 */
using UnityEngine;
using System.Collections.Generic;

public class HatmanMgr : MonoBehaviour 
{
  public Transform      playerObject;
  public float          patrolDelayTime = 1f;
  public int            patrolDelayChancesPercent = 50;
  public float[]        patrolFollowNodesSpeed;
  public float          patrolFollowNodesSpeedPlus;


  SequenceMgr             m_Sequence;
  RoomMgr                 m_Room;
  GameObject              m_GameObjectHatman;
  HatmanAI                m_HatmanAI;
  GoBetween               m_GoBetween;
  private	Transform	patrolStartNode;
  private	List<Transform>	pathPatrolNodes = new List<Transform>();
  private	List<Vector3>	pathPatrolNodesVector3 = new List<Vector3>();
  private	float		patrolDelay;
  private int   closestNodeIndex;
  private	float		journeyLength;
  private	float		journeyStartTime;
  private	float		speedPlus;
  private Vector3 startMarker;
  private Vector3 endMarker;
  private int   hatmanRoom;
  /// <summary>
  /// Patrol state: -2 after hatmanPatrolNodes until a path is built, -1 waiting, 0 start walking
  /// the path, 1 on the first leg, 2 on later legs.
  /// </summary>
  private int   patrolFollowStatus = -1;
  public	Transform	hatmanObject;

  /// <summary>
  /// Static, so one value is shared by every instance; here it is only saved and loaded.
  /// </summary>
  public static int   hatmanStatus = 0;

  /// <summary>
  /// Retired time left, counted down in spawnHatman before the hatman is deactivated.
  /// </summary>
  private float  retiredHatmanActive	= 1;
  /// <summary>
  /// Time the hatman may go without ground before respawning; set to 2 on entering a new room.
  /// </summary>
  private float  reSpawnDelay = 0;
  /// <summary>
  /// Parent name of the last ground hit; the "x" start value makes the first hit count as a new
  /// room.
  /// </summary>
  private string groundUnderHatmanName = "x";
  private Transform randomPatrolNode = null;
  /// <summary>
  /// Timeouts spent in state -2; above 1 the hatman stands still facing the player. Reset only when
  /// a path is built.
  /// </summary>
  private int patrolFailed = 0;

  public bool     inSameRoom = false;
  private List<Transform>  patrolNodes = new List<Transform> ();
  private List<Transform>  patrolNodes1 = new List<Transform> ();
  private List<Transform>  patrolNodes2 = new List<Transform> ();




	// Use this for initialization
	public void Start() {

    m_Sequence = GetComponent<SequenceMgr>();
    m_Room = GetComponent<RoomMgr>();
    m_GameObjectHatman = GameObject.Find("GameObjectHatman");
    m_HatmanAI = m_GameObjectHatman.GetComponent<HatmanAI>();
    m_GoBetween = GameObject.Find ("_FPSPlayer").GetComponent <GoBetween>();
	}
	
	// Update is called once per frame
	public void Update()
  {
    checkGroundUnderHatman();

    // If hatman see player running then do not patrol
    if ( m_HatmanAI.GetSeePlayerStatus() < 2 && m_HatmanAI.GetRetreat() == 0 && ! m_Sequence.RetireHatMan () )
    {
      patrolFollowNodes();
    }
	}
  
  public bool GetInSameRoom()
  {
    return inSameRoom;
  }
  
  public void Activate( bool bActivate )
  {
    hatmanObject.gameObject.SetActive( bActivate );
  }
  
  public void spawnHatman()
  {
    if ( m_Sequence.RetireHatMan ())
    {
      // Drops by the frame time on each call; deactivation happens once, on the call where it
      // first reaches zero or below.
      if ( retiredHatmanActive > 0 ) {
        retiredHatmanActive-= Time.deltaTime;
        if ( retiredHatmanActive <= 0 ) {
          Activate (  false );
        }
      }
      return;
    }
    // A negative difficulty disables spawning.
    if (m_Sequence.GetDifficulty() < 0)
      return;
    Vector3 spawnVec = m_Room.GetHatManSpawnPoint();
    // A zero spawn point means none was found, so the hatman stays where he is.
    if (spawnVec != Vector3.zero)
    {
      hatmanObject.position = spawnVec;
      if (m_HatmanAI != null)
      {
        m_HatmanAI.hatmanAnimationManager(HatmanAI.HatManAnim.animIdle);
        m_HatmanAI.clearHatmanNodes();
      }


    }
  }

  public void checkGroundUnderHatman()
  {
    // The ray starts one unit above the hatman and reaches 20 units down, only against layer 18.
    Vector3 fwd = new Vector3(hatmanObject.position.x, hatmanObject.position.y + 1, hatmanObject.position.z);

    inSameRoom = false;

    //worldmaterial
    int mask = 1 << 18;
    RaycastHit hit;

    // check if there is ground under our hatman
    // we have to do it because we may have no ground!
    if (Physics.Raycast(fwd, Vector3.down, out hit, 20, mask))
    {
      // Only hits on objects whose name ends in "collision" and whose parent differs from the last
      // one seen count as a room change.
      if (hit.transform.name.Length > 9 && hit.transform.name.Substring(hit.transform.name.Length - 9, 9) == "collision" && hit.transform.parent.name != groundUnderHatmanName)
      {
        groundUnderHatmanName = hit.transform.parent.name;
        string     roomName = hit.transform.parent.name;
        if (roomName.Length > 5 && roomName.Substring(0, 5) == "ROOM_")
        {
          // For example a parent named "ROOM_12" gives hatmanRoom 12 and resets the respawn grace
          // to 2.
          roomName = roomName.Substring(5, roomName.Length - 5);
          hatmanRoom = int.Parse(roomName); 
          reSpawnDelay = 2;
        }

          
      }
      // Checked on every hit, not only on a room change.
      inSameRoom = m_Room.IsSameRoom(hit.transform.parent.name);


    }
    else
    {
      // obviously we are outside the geometry or over an edge so get repositioned
      reSpawnDelay -= Time.deltaTime;
      // Stays negative after a respawn until ground in a new ROOM_ parent is hit, so later losses
      // of ground respawn at once.
      if (reSpawnDelay < 0)
      {
        m_HatmanAI.SetFollowStatus(HatmanAI.FollowNodeStatus.followInit);
        spawnHatman();
      }
    }

    // shows the ray to ground from hatman
    Debug.DrawLine(fwd, hit.point, Color.red);

  }

  

  
  public Vector3 hatmanPatrolNodes( Transform roomT )
  {
    // The -2 state and 1 second delay remain if createPatrolPath builds no path, which lets
    // patrolFollowNodes retry once after that second.
    patrolFollowStatus = -2;
    patrolDelay = 1; // default start delay when spawning before following nodes
    if ( roomT == null ) {
      // With no room given, the room last recorded by the ground raycast is used.
      roomT = GameObject.Find ("ROOM_"+hatmanRoom).transform;
    }
    patrolNodes.Clear();
    patrolNodes1.Clear();
    patrolNodes2.Clear();

    // Every child of AI_Nodes is kept; AI_NODE_1 children serve as path ends, AI_NODE_2 children
    // as waypoints.
    foreach(Transform child in roomT.transform)
    {
      if (child.transform.name == "AI_Nodes")
      {
        foreach (Transform child2 in child.transform)
        {
          patrolNodes.Add(child2);
          if (child2.name == "AI_NODE_1")
          {
            patrolNodes1.Add(child2);
          }

          if (child2.name == "AI_NODE_2")
          {
            patrolNodes2.Add(child2);
          }

        }


      }
    }

    // start from the node furthest from the player
    float longestDist = 0;
    float distanceSqr = 0; // squared distance
    Vector3 distanceV = Vector3.zero;
    randomPatrolNode = null;
    // Picks the AI_NODE_1 node with the largest squared distance from the player; since the bar
    // starts at 0, a node exactly at the player is never chosen.
    foreach (Transform patrolTransform in patrolNodes1)
    {
      distanceV = playerObject.position - patrolTransform.position;
      distanceSqr = Vector3.Dot(distanceV, distanceV);


      if (distanceSqr > longestDist)
      {
        longestDist = distanceSqr;
        randomPatrolNode = patrolTransform;
      }
    }

    patrolStartNode = randomPatrolNode;
    createPatrolPath();

    // The chosen node's position doubles as a spawn point for the caller.
    if (randomPatrolNode != null)
    {
      return ( randomPatrolNode.position );
    }
    else if (patrolNodes.Count > 0)
    {
      return( patrolNodes[0].position );
    }
    // a room without nodes gives no spawn point
    return Vector3.zero;
  }


  public void createPatrolPath()
  {
    // patrolStartNode is either the node picked in hatmanPatrolNodes or the end of the previous
    // path.
    if( patrolStartNode == null)
      return;



		// pick a random end node other than the start node
    List<Transform> nodes1 = new List<Transform>();
    foreach (Transform patrolTransform1 in patrolNodes1)
    {
      // Compared by position, so any node sharing the start's position is excluded too.
      if (patrolTransform1.position != patrolStartNode.position)

          nodes1.Add(patrolTransform1);
    }
    // no other end node, for example when there is only one: no path
    if (nodes1.Count == 0)
      return;
    Transform nodes1EndNode = nodes1[Random.Range(0, nodes1.Count)];

    List<Transform> nodes2 = new List<Transform>();
    foreach (Transform patrolTransform2 in patrolNodes2)
    {
      nodes2.Add(patrolTransform2);
    }

    pathPatrolNodes.Clear();                                      // set up for storage
    pathPatrolNodes.Add(patrolStartNode);       // so starting node is same as other ones
    // Greedy chain: each pass takes the remaining waypoint nearest the current node that is nearer
    // than the end node is, then moves on from it. Example: start 10 from the end, waypoint A 4
    // away, B 12 away; A is taken, and the next pass measures from A against A's distance to the
    // end. A pass finding nothing adds nothing.
    for ( int i = 0; i < patrolNodes2.Count ; i++ )
    {
      int    index = 0;
      int    removeIndex = -1;
      Transform  patrolT = null;

      float distToEndSqr = (patrolStartNode.position - nodes1EndNode.position).sqrMagnitude;
      float distanceSqr = distToEndSqr;
      foreach (Transform patrolTransform2 in nodes2)
      {

        float distanceSqrTest = (patrolStartNode.position - patrolTransform2.position).sqrMagnitude;
        if (distanceSqrTest < distToEndSqr)
        {

          if (distanceSqrTest < distanceSqr)
          {
            distanceSqr = distanceSqrTest;
            patrolT = patrolTransform2;
            removeIndex = index;
          }
        }
        index++;
      }


      if (removeIndex > -1) 
      {
        nodes2.RemoveAt( removeIndex ) ;
        pathPatrolNodes.Add (patrolT);
        patrolStartNode = patrolT;
      }
    }
    pathPatrolNodes.Add(nodes1EndNode);
    // The end node becomes the start of the next path.
    patrolStartNode = nodes1EndNode;


      pathPatrolNodesVector3.Clear();
      foreach (Transform pathNode in pathPatrolNodes)
      {
        pathPatrolNodesVector3.Add(pathNode.position);
      }


      // Start and end are both in the list by now, so this holds whenever a path is built.
      if (pathPatrolNodesVector3.Count > 1)
      {
        patrolFailed = 0;
        patrolFollowStatus = 0;
        patrolDelay = 0; 


        // Integer Random.Range excludes 100, so a setting of 50 gives a 50 in 100 chance to wait
        // patrolDelayTime in state -1 first.
        if (Random.Range(0, 100) < patrolDelayChancesPercent)
        {
          patrolDelay = patrolDelayTime; // default start delay when spawning before following nodes
          patrolFollowStatus = -1;
          if (m_HatmanAI != null)
          {
            m_HatmanAI.hatmanAnimationManager(HatmanAI.HatManAnim.animIdle);
          }
        }
      }
  }


  // fetch next node and then run toward it
  public void patrolFollowNodes()
  {
    Vector3 patrolFollowEndMarker = Vector3.zero;
    if (HatmanAI.playerIsDead) {
      return;
    }
    if ( ! m_GoBetween.GetGameOn() ) {
      return;
    }
    // When the delay runs out, state -2 counts as a failed path build and any other state starts
    // the path.
    if (patrolDelay > 0)
    {
      patrolDelay -= Time.deltaTime;
      if (patrolDelay <= 0)
      {
        if (patrolFollowStatus == -2)
        {
          patrolFailed++;
          // The first failure rebuilds from the recorded room, which also resets the 1 second
          // delay.
          if (patrolFailed == 1)
          {
            // try again in same room
            hatmanPatrolNodes(null);
          }
          if (patrolFailed > 1 && m_HatmanAI != null)
          {
            // give up
            m_HatmanAI.hatmanAnimationManager(HatmanAI.HatManAnim.animIdle);
          }
        }
        else
        {
          patrolFollowStatus = 0;
        }
      }
    }

    // After a second failure the patrol stays stopped until a path is built and patrolFailed
    // returns to 0.
    if (patrolFailed > 1)
    {
      // keep looking at player but stay still!
      hatmanObject.LookAt(playerObject);
      return;
    }

    if (patrolFollowStatus == 0)
    {

      // The first leg runs from wherever the hatman stands to the path's start node.
      closestNodeIndex = 0;
      patrolFollowEndMarker = pathPatrolNodesVector3[0];

      journeyLength = Vector3.Distance(hatmanObject.position, patrolFollowEndMarker);
      journeyStartTime = Time.time;
      startMarker = hatmanObject.position ;
      endMarker = patrolFollowEndMarker;
      speedPlus = 0;
      if (m_HatmanAI != null)
      {
        m_HatmanAI.hatmanAnimationManager(HatmanAI.HatManAnim.animWalk);
      }

      patrolFollowStatus = 1;
      
      return;

    }
    
    if (patrolFollowStatus == 1 || patrolFollowStatus == 2)
    {
      float distCovered, fracJourney;
      // A zero marker counts as a finished leg.
      if ( startMarker == Vector3.zero || endMarker == Vector3.zero )
      {
        fracJourney = 1;
        patrolFollowStatus = 1; // go to start
      }
      else
      {
        // patrolFollowNodesSpeed needs at least two entries: index 1 for the first leg, index 0
        // for the rest. Example: speed 2 on an 8 unit leg reaches fracJourney 1 after 4 seconds;
        // Lerp clamps anything past it.
        if ( patrolFollowStatus == 1)
          distCovered = (Time.time - journeyStartTime) * (patrolFollowNodesSpeed[1] + speedPlus);
        else
          distCovered = (Time.time - journeyStartTime) * (patrolFollowNodesSpeed[0] + speedPlus);
        fracJourney = distCovered / journeyLength;
        hatmanObject.position = Vector3.Lerp(startMarker, endMarker, fracJourney);


        {
          // Turns toward the target on the horizontal plane only, easing at twice the frame time,
          // unless a proximity alert is raised.
          Vector3 relativePos = new Vector3(endMarker.x, hatmanObject.position.y, endMarker.z) - hatmanObject.position;

          // the second argument, upwards, defaults to Vector3.up
          if ( ! HatmanAI.proximityAlertTrue &&  relativePos != Vector3.zero )
            hatmanObject.rotation = Quaternion.Slerp( hatmanObject.rotation, Quaternion.LookRotation(relativePos), Time.deltaTime * 2);
        }
      }
      if (fracJourney >= 1)
      {
        // if going from start then go to end from then end
        if (patrolFollowStatus == 1)
        {
          patrolFollowStatus = 2;         // next patrol walk
        }

        if (pathPatrolNodesVector3.Count > closestNodeIndex)
        {
          patrolFollowEndMarker = pathPatrolNodesVector3[closestNodeIndex];
        }

        // Moves to the next node while one remains; otherwise the path is finished.
        if (pathPatrolNodesVector3.Count > closestNodeIndex + 1)
        {
          closestNodeIndex++;
          patrolFollowEndMarker = pathPatrolNodesVector3[closestNodeIndex];

        }
        else
        {
          // end of the road! get another patrol path
          patrolFollowStatus = -1;
          // A built path sets state 0 or -1, so the leg set up below is not walked; state 0
          // restarts at index 0.
          createPatrolPath();
        }

        // Each leg restarts the timer from the current position, so fracJourney is measured per
        // leg.
        journeyLength = Vector3.Distance(hatmanObject.position, patrolFollowEndMarker);
        journeyStartTime = Time.time;
        startMarker = hatmanObject.position ;
        endMarker = patrolFollowEndMarker;


      }
    }
  }

  public void SaveGameState(SaveGame gameSave)
  {
    // the important bit for saved games is location and status so not much in this script to save really!
    gameSave.SaveVector3("hatmanObject.position", hatmanObject.position);
    gameSave.SaveQuaternion("hatmanObject.rotation", hatmanObject.rotation);
    gameSave.SaveBoolean("hatmanObject.active", hatmanObject.gameObject.activeSelf);

    gameSave.SaveFloat("patrolDelay", patrolDelay);
    gameSave.SaveInt("patrolFollowStatus", patrolFollowStatus);
    gameSave.SaveInt("closestNodeIndex", closestNodeIndex);
    gameSave.SaveFloat("journeyLength", journeyLength);
    gameSave.SaveFloat("journeyStartTime", journeyStartTime);
    gameSave.SaveFloat("speedPlus", speedPlus);

    gameSave.SaveInt("hatmanStatus", hatmanStatus);

    gameSave.SaveInt("hatmanRoom", hatmanRoom);
    gameSave.SaveFloat("retiredHatmanActive", retiredHatmanActive);
    gameSave.SaveFloat("reSpawnDelay", reSpawnDelay);

    gameSave.SaveBoolean("inSameRoom", inSameRoom);

    // nothing path related here - get a fresh path when we load
  }

  public void LoadGameState(SaveGame gameLoad)
  {
    hatmanObject.position = gameLoad.LoadVector3("hatmanObject.position");
    hatmanObject.rotation = gameLoad.LoadQuaternion("hatmanObject.rotation");
    hatmanObject.gameObject.SetActive( gameLoad.LoadBoolean("hatmanObject.active") );

    patrolDelay = gameLoad.LoadFloat("patrolDelay");
    patrolFollowStatus = gameLoad.LoadInt("patrolFollowStatus");
    closestNodeIndex = gameLoad.LoadInt("closestNodeIndex");
    journeyLength = gameLoad.LoadFloat("journeyLength");
    journeyStartTime = gameLoad.LoadFloat("journeyStartTime");
    speedPlus = gameLoad.LoadFloat("speedPlus");

    hatmanStatus = gameLoad.LoadInt("hatmanStatus");

    hatmanRoom = gameLoad.LoadInt("hatmanRoom");
    retiredHatmanActive = gameLoad.LoadFloat("retiredHatmanActive");
    reSpawnDelay = gameLoad.LoadFloat("reSpawnDelay");

    inSameRoom = gameLoad.LoadBoolean("inSameRoom");

    // The "x" value makes the raycast re-read the room, which may overwrite the loaded hatmanRoom
    // and reSpawnDelay.
    groundUnderHatmanName = "x";
    checkGroundUnderHatman(); // everything else like start node fetched in patrol path by ray cast at start so status ok

    // Rebuilding the path resets patrolFollowStatus and patrolDelay, so their loaded values do not
    // last.
    hatmanPatrolNodes ( null );




  }



 


}
