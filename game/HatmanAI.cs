/*
 * Drives a chasing enemy in Unity that tracks the player along two position trails and stages the
 * player's death and game over. Each frame, Update drops expired trail points and then picks one
 * mode: the scripted chapel mode, the death and fade sequence, or the live chase. In the live
 * chase, proximityAlert, hatmanSeePlayer, hatmanAI, followNodes, followHatmanNodes and
 * dropHatmanNode run in that order, sharing state through fields. The player trail (nodes) gets
 * points only after the enemy has seen the player, and followNodes walks along it by time-based
 * interpolation. The enemy's own trail (hatmanNodes) is recorded while it chases and walked back
 * in reverse after a retreat countdown. SaveGameState and LoadGameState write and read the same
 * named keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HatmanAI : MonoBehaviour 
{
	
	/// <summary>
	/// Cap on the player trail: when hatmanAI is about to add a point and NodeLength() has reached
	/// this, it removes the oldest point first.
	/// </summary>
	public int maxNumberOfNodes;
	/// <summary>
	/// A new player trail point is added only when the player is more than this distance from
	/// lastNodePos, or when the trail is empty.
	/// </summary>
	public float nodesDistance;
	/// <summary>
	/// Seconds of continuous hiding between PopNode calls, each of which shortens the trail from
	/// its newest end.
	/// </summary>
	public float deleteNodeAfterTimeHiding;

	public Transform playerTransform;
	/// <summary>
	/// Distances and journey start points are measured from hatmanTransform, while the movement
	/// code writes this component's own transform.
	/// </summary>
	public Transform hatmanTransform;

	public HatmanMgr hatmanMgr;
	// Hatman animation etc.
	public Transform hatmanModel;
	public Transform girlModel;

	/// <summary>
	/// Time.time when the current hiding spell began or when the last point was popped, so the pop
	/// timer restarts after each pop.
	/// </summary>
	private float timeHiding;
	private bool playerAlreadyHiding;
	
	// Is used to detect if last node relevant information (just distance for now)
	private Vector3 lastNodePos;
	
	/// <summary>
	/// timeToGo is an absolute Time.time at which ClearOldNodes drops the record; 0 marks a
	/// consumed record that NodeLength removes.
	/// </summary>
	public class NodeRecord
	{
		public Vector3 position;
		public float timeToGo;
	};

	/// <summary>
	/// Player-trail state: followInit means not following, followIdle means start following on the
	/// next followNodes call, and followSlow then followFast mean mid-leg.
	/// </summary>
	public FollowNodeStatus followStatus;
	/// <summary>
	/// Index into nodes of the point currently being walked to; ClearOldNodes removes points from
	/// the front, so the same index can come to refer to a later point.
	/// </summary>
	private int closestNodeIndex;
	/// <summary>
	/// Straight-line length of the current leg; with the speed it sets how long the leg takes.
	/// </summary>
	private float journeyLength;
	private float journeyStartTime;
	private float speedPlus;
	private Vector3 startMarker;
	private Vector3 endMarker;
	/// <summary>
	/// Extra speed added once the follow index runs past the end of the trail.
	/// </summary>
	public float followNodesSpeedPlus;

	// These variables are used to see if the player moved (used to decide if the player is hiding or not)
	private CharacterController controller;
	/// <summary>
	/// Player speed in units per second, taken from the frame-to-frame position change in Update.
	/// </summary>
	private	float playerSpeed;

	public float hatmanKillPlayerDistance;
	public float playerDeathLookAtHatmanSpeed;
	/// <summary>
	/// Static, so other scripts can read it; set only by KillPlayer and by loading, and cleared in
	/// Start.
	/// </summary>
	public static bool playerIsDead;
	/// <summary>
	/// Death timeline: negative values are a pre-fade delay, 0 to 1 is the fade alpha, then a wait
	/// to 2 (or to 1 without a fade) before the menu opens.
	/// </summary>
	private	float gameOverSequence;
	private float gameOverSequenceBlack;
	private float gameOverSequenceText;
	/// <summary>
	/// Ensures the game-over menu message is sent only once per death.
	/// </summary>
	private bool m_MenuOnOnce = false;
	public float playerDeathSequenceTime;
	public float gameOverFadeToBlackSpeed;
	public float gameOverTextFadeInSpeed;
	public Transform playerCamera;
	public Transform playerDeathEffect;

	public Transform hatmanDeathEffect;

	/// <summary>
	/// World point the player camera turns toward while dead.
	/// </summary>
	private Vector3 m_DeadLookAt;
	
	public Transform theHatmanMesh;
	public Transform theFlashLight;

	/// <summary>
	/// While true, the autopsy-lab swap to the girl model is suppressed.
	/// </summary>
	private bool m_GirlChase = false;
	private bool m_bChapel = false;
	private bool m_BackOff = false;
	private bool m_Attack = false;
	/// <summary>
	/// Shared target for BackOff and Attack in chapel mode.
	/// </summary>
	private Vector3 m_vTarget;
	private SequenceMgr m_Sequence;
	private GoBetween m_GoBetween;

	/* Hatman Proximity, walking around, surprised... */
	public float proximityCrouched;
	public float proximityWalking;
	public float proximityRunning;
	public float proximityFlashLight;
	public float proximityAlertLookAtSpeed;
	/// <summary>
	/// Seconds left for which the proximity alert is held on after its last trigger.
	/// </summary>
	private float proximityAlertDelay = 0.0f;
	
	/// <summary>
	/// Recomputed by proximityAlert on every live chase frame and static for outside readers.
	/// </summary>
	public static bool proximityAlertTrue;

	/* Hatman see and chase */
	private bool insideHatmanViewCollider;
	/// <summary>
	/// 0 means unaware, 1 means the player is inside the view trigger, 2 means the ray currently
	/// sees the player, and 3 means the player was seen and then lost; hatmanAI acts only at 2 or
	/// higher.
	/// </summary>
	private int hatmanSeePlayerStatus;
	private bool hatmanSeePlayerRaycast;
	/// <summary>
	/// Set to 3.0 when the player trail runs out; Update counts it down at hatmanRetreatPauseTime
	/// per second, and crossing 2.0 starts the walk back. For example, a rate of 0.5 gives a
	/// 2-second pause.
	/// </summary>
	private float hatmanRetreat;
	public float hatmanRetreatPauseTime;
	
	/* AudioSources */
	public AudioSource lookAroundSound;
	public AudioSource walkSound;
	public AudioSource runSound;
	public AudioSource attackSound;
	public AudioSource zombieSound;
	public AudioClip[] zombieSounds;
	/// <summary>
	/// Seconds since the girl model last played a voice clip.
	/// </summary>
	private float lastTimeSpoke;


	/* Hatman Ai */
	private Vector3 lastHatmanNodePos;
	public float hatmanNodesDistance;
	/// <summary>
	/// Defaults that setHatmanSpeedByDifficulty overwrites. followNodes and hatmanSeePlayer use
	/// them as units per second, and ChapelUpdate uses them as divisors of deltaTime.
	/// </summary>
	private float followNodeSpeedSlow = 2.0f;
	private float followNodeSpeedFast = 3.0f;
	private float attackPlayerSpeed = 2.0f;
	public int maxNumberOfHatmanNodes;
	public FollowNodeStatus followHatmanNodesStatus;
	private int closestHatmanNodeIndex;
	private float hatmanJourneyLength;
	private float hatmanJourneyStartTime;
	private float hatmanSpeedPlus;
	private Vector3 hatmanStartMarker;
	private Vector3 hatmanEndMarker;
	/// <summary>
	/// Speeds for walking back along the enemy's own trail, separate from the player-trail speeds.
	/// </summary>
	public float hatmanFollowNodesSpeedSlow;
	public float hatmanFollowNodesSpeedFast;
	public float hatmanFollowNodesSpeedPlus;
	
	
	/// <summary>
	/// Player trail, oldest first: points are appended at the end and expire or are removed from
	/// the front.
	/// </summary>
	private List<NodeRecord> nodes = new List<NodeRecord>();
	/// <summary>
	/// Enemy trail, oldest first, capped at maxNumberOfHatmanNodes by shifting out the oldest.
	/// </summary>
	private List<Vector3> hatmanNodes = new List<Vector3>();

	/// <summary>
	/// Player position on the previous chase frame, used for playerSpeed.
	/// </summary>
	Vector3 lastPosition = Vector3.zero;

	/// <summary>
	/// Scratch vectors reused by hatmanSeePlayer for the ray origin (vTemp2) and direction (vTemp).
	/// </summary>
	private Vector3 vTemp = new Vector3();
	private Vector3 vTemp2 = new Vector3();

	public enum HatManAnim
	{
		animIdle,
		animWalk,
		animRun,
		animKill,
		animGirl,
		/// <summary>
		/// Used as the starting value of prevSetAnimation, so the first real request always plays.
		/// </summary>
		animNone
	};

	private HatManAnim prevSetAnimation = HatManAnim.animNone;
	/// <summary>
	/// When false, OnGUI draws no black overlay and the menu opens after about 1 second instead of
	/// 2.
	/// </summary>
	private bool fadeToBlack = true;
	/// <summary>
	/// Gates whether animation changes start their matching sound; here it changes only when
	/// loaded.
	/// </summary>
	private bool sonidoStatus = true;
	public Texture2D m_FadeTexture;

	/// <summary>
	/// Static and written by hatmanAI; proximityAlert reads it for the closest ring.
	/// </summary>
	public static bool playerIsHiding = false;

	/// <summary>
	/// Shared by both trail followers; followGetLost is only entered by followHatmanNodes.
	/// hatmanSeePlayer compares values by their order.
	/// </summary>
	public enum FollowNodeStatus
	{
		followInit,
		followIdle,
		followSlow,
		followFast,
		followGetLost
	};

	/// <summary>
	/// Setting followIdle here makes followNodes pick the nearest trail point on its next call if
	/// any exist.
	/// </summary>
	public void SetFollowStatus( FollowNodeStatus newStatus )
	{
		followStatus = newStatus;
	}

	public void SetFollowHatmanNodesStatus( FollowNodeStatus newStatus )
	{
		followHatmanNodesStatus = newStatus;
	}

	public int GetSeePlayerStatus()
	{
		return hatmanSeePlayerStatus;
	}

	public float GetRetreat()
	{
		return hatmanRetreat;
	}

	/// <summary>
	/// Scans for the first slot that is null or has timeToGo 0, but stops at the last index, so a
	/// full array gets its last slot overwritten.
	/// </summary>
	public void AddNode( NodeRecord[] nodeArray, NodeRecord node )
	{
		// Find the first free node
		int Index = 0;
		NodeRecord Temp = new NodeRecord();
		
		while ((Index < nodeArray.Length - 1) && ((nodeArray[Index] != null) && (nodeArray[Index].timeToGo != 0.0f)))
		{
			++Index;
		}

		Temp = node;
		nodeArray[Index] = Temp;
	}
	
	/// <summary>
	/// Walks to the first null or zeroed record and zeroes the record just before it, which is the
	/// newest live one in that run. For example, times [5, 6, 0] give Index 2, so nodes[1] is
	/// zeroed. It returns null when the first record is already null or zeroed, or the list is
	/// empty. The zeroed record stays in the list until NodeLength removes it.
	/// </summary>
	public NodeRecord PopNode( List<NodeRecord> nodeArray )
	{
		// Find the first free node
		int Index = 0;
		NodeRecord Temp = new NodeRecord();
		
		while ((Index < nodeArray.Count) && ((nodeArray[Index] != null) && (nodeArray[Index].timeToGo != 0.0f)))
		{
			++Index;
		}
		
		if (Index > 0)
		{
			Temp = nodeArray[Index-1];
			nodeArray[Index-1].timeToGo = 0.0f;
			return Temp;
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes records from the front only and stops at the first one that has not yet expired; a
	/// zeroed record at the front also counts as expired. Points are appended in creation order, so
	/// expiry times are usually ascending.
	/// </summary>
	public void ClearOldNodes()
	{
		while ((nodes.Count > 0) && (nodes[0] != null) && (nodes[0].timeToGo < Time.time))
		{
			nodes.RemoveAt(0);
		}
	}

	public void ClearAllOldNodes()
	{
		nodes.Clear();
	}

	/// <summary>
	/// Also removes zeroed records as a side effect, so the count it returns covers only live or
	/// null entries. Callers that loop on it see the list shrink during the loop.
	/// </summary>
	public int NodeLength()
	{
		int Index = 0;
		while (Index < nodes.Count)
		{
			if ((nodes[Index] != null) && (nodes[Index].timeToGo == 0.0f))
				nodes.RemoveAt(Index);
			else
				Index++;
		}

		return Index;
	}

	/// <summary>
	/// The caller must make sure nodes is not empty, or the List indexer throws.
	/// </summary>
	public Vector3 GetNodeZero()
	{
		return nodes[0].position;
	}

	/// <summary>
	/// The five AudioSource components are mapped by their order on the object, so at least five
	/// are required. The scene objects are found by name and must exist.
	/// </summary>
	public void Start() 
	{
		m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
		m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
		
		AudioSource[] myAudios = GetComponents<AudioSource>();
		lookAroundSound = myAudios[0];
		walkSound = myAudios[1];
		runSound = myAudios[2];
		attackSound = myAudios[3];
		zombieSound = myAudios[4];
		hatmanSeePlayerStatus = 0;

		followStatus = FollowNodeStatus.followInit;
		playerAlreadyHiding = false;

		followHatmanNodesStatus = FollowNodeStatus.followInit;
		hatmanNodes.Clear();
		hatmanRetreat = 0.0f;

		playerIsDead = false;
		playerIsHiding = false;

		timeHiding = 0.0f;

		// The controller's height serves both as the crouch test in hatmanAI and as the ray target
		// height in hatmanSeePlayer.
		controller = playerTransform.GetComponent(typeof(CharacterController)) as CharacterController;
	}

	/// <summary>
	/// Tests only whether the renderer's bounding box lies in the camera frustum; a wall between
	/// them does not make this false.
	/// </summary>
	public bool IsRenderedFrom(Renderer renderer, Camera camera)
	{
		var planes = GeometryUtility.CalculateFrustumPlanes(camera);
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}

	public void Update() 
	{
		// Runs before any mode check, so trail points keep expiring during chapel mode, death and
		// menus.
		ClearOldNodes();

		// Chapel mode takes precedence over the menu check and the normal chase until the player
		// dies.
		if (m_bChapel && !playerIsDead)
		{
			ChapelUpdate();
			return;
		}

		// Everything below runs only while MainMenu.menuStatus is -1.
		if( MainMenu.menuStatus == -1)
		{
			// Both turns use the same speed; the enemy's target has y zeroed, so it only turns
			// around the vertical axis.
			if (playerIsDead)
			{
				// Look at hatman, 
				playerCamera.rotation = Quaternion.Slerp(	playerCamera.rotation, Quaternion.LookRotation(m_DeadLookAt-playerCamera.position), 
				                                         Time.deltaTime*playerDeathLookAtHatmanSpeed);

				// Hatman looks at player
				hatmanTransform.rotation = Quaternion.Slerp(hatmanTransform.rotation, 
				                                            Quaternion.LookRotation(new Vector3(playerCamera.position.x, 0, playerCamera.position.z) 
				                                                                    - new Vector3(hatmanTransform.position.x, 0, hatmanTransform.position.z) ), 
				                                            Time.deltaTime*playerDeathLookAtHatmanSpeed);

				// Is player getting gameOver sequence? There is a delay before the fade to black and it might not fade to black
				if (gameOverSequence < 0.0f)
				{
					// Count up until we are at 0.0f
					gameOverSequence += Time.deltaTime;
				}
				else if ((fadeToBlack == true) && (gameOverSequence <= 1.0f))
				{
					// fade to black
					gameOverSequence += gameOverFadeToBlackSpeed*Time.deltaTime;
					gameOverSequenceBlack = gameOverSequence;
				}else if (m_MenuOnOnce == false)
				{
					// With a fade, the value passes the fade step and then counts real seconds up
					// to 2. Without a fade, KillPlayer starts it at 0 and the fade branch is
					// skipped, so it counts up to 1.
					if (((fadeToBlack==false) && (gameOverSequence <= 1.0f)) || (gameOverSequence <= 2.0f))
					{
						gameOverSequence += Time.deltaTime;
						
						if (((fadeToBlack==false) && gameOverSequence >= 1.0f) || (gameOverSequence >= 2.0f))
						{
							GameObject.Find("_HUD").SendMessage("menuON",4);
							m_MenuOnOnce=true;
							// Clearing fadeToBlack here also stops OnGUI from drawing the overlay
							// once the menu is up.
							fadeToBlack=false;
						}
					}
				}	
			}
			else if (m_GoBetween.GetGameOn() == true)
			{
				// hatmanSeePlayer runs before hatmanAI so the hiding test uses this frame's
				// raycast result. playerSpeed is computed after all of these, so they see last
				// frame's speed.
				proximityAlert();
				hatmanSeePlayer();
				hatmanAI();
				followNodes();
				followHatmanNodes();
				dropHatmanNode();
				
				// The countdown runs only above 2.0, so it fires once per retreat; hatmanSeePlayer
				// resets it to 0 if the player is seen again.
				if (hatmanRetreat > 2.0f)
				{
					hatmanRetreat -= hatmanRetreatPauseTime*Time.deltaTime;
					if (hatmanRetreat <= 2.0f)
						followHatmanNodesStatus = FollowNodeStatus.followIdle;
				}
				
				// For example, 0.05 units moved in 0.016 seconds gives about 3.1 units per second,
				// which is enough for the 1.5 walking ring but not the 4.5 running one.
				playerSpeed = (playerTransform.position - lastPosition).magnitude / Time.deltaTime;
				lastPosition = playerTransform.position;

				// The girl plays a random voice clip every 10 seconds; Random.Range with ints
				// excludes the upper bound, so every index is valid.
				if (girlModel.gameObject.activeSelf)
				{
					lastTimeSpoke += Time.deltaTime;
					if (lastTimeSpoke >= 10.0f)
					{
						lastTimeSpoke = 0.0f;
						zombieSound.clip = zombieSounds[Random.Range(0, zombieSounds.Length)];
						if (zombieSound.clip != null)
						{
							zombieSound.Play();
						}
					}
				}
			}
		}
	}

	// Chapel code...
	public void DoChapel()
	{
		m_bChapel = true;
		m_GirlChase = true;
		hatmanAnimationManager(HatManAnim.animIdle);
	}
	
	/// <summary>
	/// Each frame it closes the fraction deltaTime divided by the speed field of the remaining gap,
	/// so the approach slows as it nears the target. For example, a divisor of 2 and a deltaTime of
	/// 0.02 closes 1% per frame. With neither flag set, it only turns toward the player.
	/// </summary>
	public void ChapelUpdate()
	{
		Vector3 vDelta;

		if (m_BackOff == true)
		{
			vDelta = (m_vTarget - transform.position) * (Time.deltaTime/followNodeSpeedSlow);
			transform.position += vDelta;
		}else if(m_Attack == true)
		{
			vDelta = (m_vTarget - transform.position) * (Time.deltaTime/attackPlayerSpeed);
			transform.position += vDelta;

			// The kill check happens only while attacking; backing off never kills.
			if (Vector3.Distance(transform.position, playerTransform.position) < hatmanKillPlayerDistance)
			{
				KillPlayer(true);
			}
		}


		Vector3 relativePos = new Vector3(playerTransform.position.x-transform.position.x, 0.0f, playerTransform.position.z-transform.position.z);
		transform.rotation = Quaternion.Slerp(	transform.rotation, Quaternion.LookRotation(relativePos), // sets the rotation so it faces the player
												Time.deltaTime * proximityAlertLookAtSpeed);
	}

	/// <summary>
	/// BackOff and Attack are mutually exclusive and both overwrite the shared target.
	/// </summary>
	public void BackOff(Vector3 vTarget)
	{
		m_vTarget = vTarget;
		m_BackOff = true;
		m_Attack = false;
		hatmanAnimationManager(HatManAnim.animIdle);
	}
	public void Attack(Vector3 vTarget)
	{
		m_vTarget = vTarget;
		m_BackOff = false;
		m_Attack = true;
		hatmanAnimationManager(HatManAnim.animRun);
	}

	/// <summary>
	/// Same as Attack but also shows the death effect, which ChapelOver and LoadGameState hide
	/// again.
	/// </summary>
	public void AttackOnFire(Vector3 vTarget)
	{
		m_vTarget = vTarget;
		m_BackOff = false;
		m_Attack = true;
		hatmanAnimationManager(HatManAnim.animRun);

		hatmanDeathEffect.gameObject.SetActive(true);
	}
	
	public void ChapelOver()
	{
		hatmanDeathEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// The three speed arrays are indexed by the difficulty argument, which must be in range. The
	/// view-box length is chosen from m_Sequence.GetDifficulty() instead, and any unlisted value
	/// leaves the length unchanged.
	/// </summary>
	public void setHatmanSpeedByDifficulty(int difficulty)
	{
		attackPlayerSpeed = difficultiesRaycastSpeed[difficulty];
		followNodeSpeedSlow = difficultiesFollowHatmanAISlowSpeed[difficulty];
		followNodeSpeedFast = difficultiesFollowHatmanAIFastSpeed[difficulty];

		BoxCollider theCollider = GetComponent<Collider>() as BoxCollider;
		Vector3 theBox = theCollider.size;
		// Collider is quite simply a box
		switch (m_Sequence.GetDifficulty())
		{
			case -1:			// Debug
			case 0:				// sloth
				theBox.z = 8.0f;
				break;

			case 1:				// Blood lust 
				theBox.z = 10.0f;
				break;

			case 2:				// TORTURE
				theBox.z = 12.0f;
				break;

			case 3:				// Extreme debug
				theBox.z =16.0f;
				break;
		}

		theCollider.size = theBox;
		theBox = theCollider.center;
		// Centring the box at half its length puts its near face at the enemy's origin; for
		// example, a length of 12 gives a centre at 6, spanning 0 to 12 in local space.
		theBox.z = theCollider.size.z*0.5f;
		theCollider.center = theBox;
	}

	/// <summary>
	/// Per-difficulty values copied into attackPlayerSpeed and the two follow speeds.
	/// </summary>
	public float[] difficultiesRaycastSpeed;
	public float[] difficultiesFollowHatmanAISlowSpeed;
	public float[] difficultiesFollowHatmanAIFastSpeed;


	/// <summary>
	/// Movement is a time-based straight-line blend: fracJourney is elapsed time times speed
	/// divided by leg length. For example, a 6-unit leg at speed 2 reaches 1.0 after 3 seconds.
	/// Vector3.Lerp clamps at the end point.
	/// </summary>
	public void followNodes()
	{
		Vector3 dest = Vector3.zero;

		if (playerIsDead || m_GoBetween.GetGameOn() == false)
		{
			return;
		}
		
		// Has the player been seen in the past and no informationstatus, then see if there is any new data and follow it
		if (followStatus == FollowNodeStatus.followIdle)
		{
			if (NodeLength() > 0)
			{
				// Find closest node
				closestNodeIndex = 0;
				
				dest = nodes[0].position;
				// Squared distances are compared to skip square roots; the square root is taken
				// only once, for the chosen leg length.
				float closestDistance = (hatmanTransform.position - dest).sqrMagnitude;
				
				for (int i = 0; i < NodeLength(); ++i)
				{
					dest = nodes[i].position;
					float tempDistance = (hatmanTransform.position - dest).sqrMagnitude;
					if (tempDistance < closestDistance)
					{
						closestNodeIndex = i;
						closestDistance = tempDistance;
					}
				}
				
				// The first leg always uses the slow speed; reaching any leg's end switches to
				// fast.
				followStatus = FollowNodeStatus.followSlow;
				
				dest = nodes[closestNodeIndex].position;
				journeyLength = Mathf.Sqrt(closestDistance); 
				journeyStartTime = Time.time;
				startMarker = hatmanTransform.position;
				endMarker = dest;
				speedPlus = 0.0f;
				
				hatmanAnimationManager(HatManAnim.animWalk);
			}
		}
		else 
		{
			if ((followStatus == FollowNodeStatus.followSlow) || (followStatus == FollowNodeStatus.followFast))
			{
				float distCovered;
				
				if (followStatus == FollowNodeStatus.followSlow)
				{
					distCovered = (Time.time - journeyStartTime)*(followNodeSpeedSlow +speedPlus);				
				}
				else
				{
					distCovered = (Time.time - journeyStartTime)*(followNodeSpeedFast +speedPlus);				
				}
				
				float fracJourney = distCovered/journeyLength;
				transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);

				// look at where we are going so it will look like Hatman
				// Left right forward back.
				transform.rotation = Quaternion.Slerp(	transform.rotation, 
				                                      	Quaternion.LookRotation(new Vector3(endMarker.x, transform.position.y, endMarker.z) - transform.position), 
				                                      	Time.deltaTime*2.0f);
				
				if (fracJourney >= 1.0f)
				{
					if (followStatus == FollowNodeStatus.followSlow)
					{
						followStatus = FollowNodeStatus.followFast;
					}
					
					if (NodeLength() > closestNodeIndex)
					{
						dest = nodes[closestNodeIndex].position;
						// If earlier points expired, the same index now holds a later point that
						// is not endMarker, and the code heads to it without advancing the index.
						if (endMarker == dest)
						{
							if (NodeLength() > (closestNodeIndex+1))
							{
								closestNodeIndex++;
								dest = nodes[closestNodeIndex].position;
							}
							else
							{
								// Reaching the newest point ends the chase: the trail is cleared
								// and the retreat countdown starts at 3.0. The sighting status is
								// reset only if the player is not inside the view trigger.
								ClearAllOldNodes();
								followStatus = FollowNodeStatus.followInit;
								if (insideHatmanViewCollider == false)
									hatmanSeePlayerStatus = 0;
								hatmanRetreat = 3.0f;
								hatmanAnimationManager(HatManAnim.animIdle);
							}
						}
					}
					else
					{
						// "It's a trap!"
						float tempDistance;
						// The index is past the trail, so pick the nearest node by real distance
						// and add followNodesSpeedPlus. The 1000 sentinel means none was found:
						// the trail is gone, and he stops as at its end.
						float closestDistance = 1000.0f;
						for (int i = 0; i < NodeLength(); ++i)
						{
							dest = nodes[i].position;
							tempDistance = Vector3.Distance(hatmanTransform.position, dest);
							if (tempDistance < closestDistance)
							{
								closestNodeIndex = i;
								closestDistance = tempDistance;
							}
						}
							// the monster overshoot the player and will try to find the player as soon as possible
							speedPlus = followNodesSpeedPlus;
							
							if (closestDistance < 1000.0f)
							{
								dest = nodes[closestNodeIndex].position;
								hatmanAnimationManager(HatManAnim.animRun);
							}
							else
							{
								followStatus = FollowNodeStatus.followInit;
								if (insideHatmanViewCollider == false)
									hatmanSeePlayerStatus = 0;
								hatmanRetreat = 3.0f;
								hatmanAnimationManager(HatManAnim.animIdle);
							}
					}
					
					// Every arrival starts a new leg from the current position, even in the
					// branches that stop following.
					journeyLength = Vector3.Distance(hatmanTransform.position, dest);
					journeyStartTime = Time.time;
					startMarker = hatmanTransform.position;
					endMarker = dest;
				}
			}
		}
	}

	/// <summary>
	/// Active only after a sighting (status 2 or 3). It records a trail of the player while not
	/// hiding, and shrinks that trail while hiding.
	/// </summary>
	public void hatmanAI()
	{
		if (hatmanSeePlayerStatus >= 2)
		{
			// && binds tighter than ||, so the player counts as not hiding when the ray sees them,
			// or when they move at 0.1 or more while standing at height 1 or more. Crouching out
			// of sight counts as hiding even while moving.
			if (hatmanSeePlayerRaycast == true || playerSpeed >= 0.1 && controller.height >= 1.0f)
			{
				playerIsHiding = false;
			}
			else
			{
				playerIsHiding = true;
			}

			if (playerIsHiding == false)
			{
				if (NodeLength() == 0 ||
				    Vector3.Distance(playerTransform.position, lastNodePos) > nodesDistance)
				{
					NodeRecord node = new NodeRecord();
					node.position = playerTransform.position;
					lastNodePos = node.position;
					
					if (NodeLength() >= maxNumberOfNodes)
					{
						nodes.RemoveAt(0);
					}
					
					// Determine the length of time the node exists for
					float addTimeTo = 0.25f;
					if (playerSpeed > 4.5f)
					{
						addTimeTo += 0.25f;
					}

					if (theFlashLight.gameObject.activeSelf)
					{
						addTimeTo += 0.25f;
					}

					switch (m_Sequence.GetDifficulty())
					{
						case -1:			// Insane
						case 0:				// sloth
							break;

						case 1:				// Blood lust 
							addTimeTo += 0.25f;
							break;

						case 2:				// TORTURE
							addTimeTo += 0.5f;
							break;

						case 3:				// Debug
							addTimeTo += 0.75f;
							break;
					}
					
					node.timeToGo = Time.time + addTimeTo;
					
					nodes.Add (node);
				}
			}
			
			// The first hiding frame only starts the timer; after that, one point is popped every
			// deleteNodeAfterTimeHiding seconds while any remain.
			if (playerIsHiding == true)
			{
				if (playerAlreadyHiding == false)
				{
					playerAlreadyHiding = true;
					timeHiding = Time.time;
				}
				else
				{
					if (Time.time > timeHiding+deleteNodeAfterTimeHiding)
					{
						if (NodeLength() > 0)
						{
							timeHiding = Time.time;
							PopNode (nodes);
						}
					}
				}
			}
			else
			{
				playerAlreadyHiding = false;
			}
		}
	}
	/// <summary>
	/// Seconds the alert stays on after the last trigger.
	/// </summary>
	public float proximityAlertDelayTime = 1.5f;
	/// <summary>
	/// The flashlight check stands alone. The three distance rings are exclusive and checked from
	/// the innermost out, each needing more player speed. In the innermost ring, any movement or
	/// not hiding triggers the alert. Each trigger reloads the hold timer.
	/// </summary>
	public	void	proximityAlert()
	{
		/* Proximity alert */
		float distToPlayer = Vector3.Distance(playerTransform.position, hatmanTransform.position);
		
		// force proximityAlert for a short while
		proximityAlertTrue = false;
		if (proximityAlertDelay > 0)
		{
			proximityAlertDelay -= Time.deltaTime;
			proximityAlertTrue = true;
		}
		// Force proximity alert if player is using the torch and the hatman drawn in the flash light and close enough
		if ((theFlashLight.gameObject.activeSelf == true) && 
		    IsRenderedFrom(theHatmanMesh.GetComponent<Renderer>(), playerCamera.GetComponent<Camera>()) &&
		    distToPlayer < proximityFlashLight)
		{
			// set to false every frame when that's not the case
			proximityAlertTrue = true;
			proximityAlertDelay = proximityAlertDelayTime;
		}
		
		
		if (distToPlayer < proximityCrouched)
		{
			// Close enough to see you moving or not at all?
			if ((playerSpeed > 0 || playerIsHiding == false))
			{
				proximityAlertTrue = true;
				proximityAlertDelay = proximityAlertDelayTime;
			}
		}
		else if (distToPlayer < proximityWalking)
		{
			if ((playerSpeed > 1.5))
			{
				proximityAlertTrue = true;
				proximityAlertDelay = proximityAlertDelayTime;
			}
		}
		else if (distToPlayer < proximityRunning)
		{
			if ((playerSpeed > 4.5f))
			{		        
				proximityAlertTrue = true;
				proximityAlertDelay = proximityAlertDelayTime;
			}
		}
		
		if (proximityAlertTrue == true)
		{
			// Should we make sure the player is seen? (ignoring when player is off the screen)
			transform.rotation = Quaternion.Slerp(
				transform.rotation,
				Quaternion.LookRotation(new Vector3(playerTransform.position.x, transform.position.y, playerTransform.position.z) - transform.position), 
				Time.deltaTime * proximityAlertLookAtSpeed);
			
			// Within 3 units while showing the girl model, girl-chase mode turns on, so the next
			// idle, walk or run request shows the enemy model again.
			if (distToPlayer < 3.0f)
			{
				if (prevSetAnimation == HatManAnim.animGirl)
					m_GirlChase = true;
			}
		}
	}

	/// <summary>
	/// Only objects on layer 30 count; entering raises an unaware enemy to status 1 and leaves
	/// higher statuses alone.
	/// </summary>
	public void OnTriggerEnter (Collider other)
	{
		if (other.transform.gameObject.layer == 30)
		{
			insideHatmanViewCollider = true;

			if (hatmanSeePlayerStatus == 0)
			{
				hatmanSeePlayerStatus = 1;
			}
		}
	}

	/// <summary>
	/// Leaving lowers status 1 back to 0; statuses 2 and 3 survive leaving the trigger.
	/// </summary>
	public void OnTriggerExit (Collider other)
	{
		if (other.transform.gameObject.layer == 30)
		{
			insideHatmanViewCollider = false;

			if (hatmanSeePlayerStatus == 1)
			{
				hatmanSeePlayerStatus = 0;
			}
		}
	}

	// gameOver sequence graph
	// -1.0f -> 0.0f nothing
	// 0.0f -> 1.0f fade screen to black
	// 1.0f -> 2.0f wait
	// menu on

	public void OnGUI()
	{
		// Nothing is drawn during the negative delay. After that, the overlay alpha follows
		// gameOverSequence and is held at 1 above 1.0.
		if (playerIsDead && fadeToBlack == true)
		{
			if (gameOverSequence > 0.0f)
			{
				if (m_FadeTexture != null)
				{
					// Set the texture and color so it fades away.
					Color temp = GUI.color;
					Rect absPosition = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
					if (gameOverSequence <= 1.0f)
						temp.a = gameOverSequence;
					else
						temp.a = 1.0f;
					
					GUI.color = temp;
					
					GUI.depth = 0;
					GUI.DrawTexture(absPosition, m_FadeTexture);
				}
			}
		}
	}

	/// <summary>
	/// Camera turn target read by Update while the player is dead.
	/// </summary>
	public void SetDeadLookAt(Vector3 vLookAt)
	{
		m_DeadLookAt = vLookAt;
	}

	/// <summary>
	/// With the death played, the camera turns to a point 2.1 units above the enemy's origin after
	/// a delay of playerDeathSequenceTime. Without it, the camera target is one unit ahead of the
	/// main camera and no overlay is drawn.
	/// </summary>
	public void KillPlayer(bool bPlayDeath)
	{
		if (bPlayDeath == true)
		{
			hatmanAnimationManager(HatManAnim.animKill);
			playerDeathEffect.GetComponent<Animation>().Play("Kill player attachment");
			// -1.0f * playerDeathSequenceTime creates a little delay so the player can see the creepy Hatman insted of the black screen
			gameOverSequence = -1.0f * playerDeathSequenceTime;
			fadeToBlack = true;
			SetDeadLookAt(new Vector3(hatmanTransform.position.x,hatmanTransform.position.y+2.1f,hatmanTransform.position.z));
		}else
		{
			// Start fading right now
			gameOverSequence = 0.0f;
			fadeToBlack = false;
			SetDeadLookAt(Camera.main.transform.position + Camera.main.transform.forward);
		}

		playerIsDead = true;
		m_GoBetween.SetDead(true);
		gameOverSequenceBlack = 0.0f;
		gameOverSequenceText = 0.0f;
		m_MenuOnOnce=false;
	}
	
	
	/* Hatman reaction */
	
	public void hatmanSeePlayer() 
	{
		if (playerIsDead || m_GoBetween.GetGameOn() == false)
		{
			return;
		}

		vTemp2.Set(hatmanTransform.position.x, hatmanTransform.position.y+1, hatmanTransform.position.z);
		vTemp.Set(playerTransform.position.x-vTemp2.x, 
		          playerTransform.position.y+controller.height*0.5f-vTemp2.y, 
		          playerTransform.position.z-vTemp2.z);

		// Are we behind a wall
		RaycastHit hitInfo;

		hatmanSeePlayerRaycast = false;
		if (Physics.Raycast(vTemp2, vTemp, out hitInfo, 40.0f))
		{
			// If too far away, discard player as food! -- depend on difficulty setting
			float	vFarAway = 0.0f;
			if (hatmanMgr.GetInSameRoom() == true)
			{
				vFarAway = 40.0f;
			}else
			{
				switch (m_Sequence.GetDifficulty())
				{
					case -1:			// Insane
					case 0:				// sloth
						vFarAway = 8.0f;
						break;
					
					case 1:				// Blood lust 
						vFarAway = 16.0f;
						break;
					
					case 2:				// TORTURE
						vFarAway = 24.0f;
						break;
					
					case 3:				// Debug
						vFarAway = 32.0f;
						break;
				}
			}

			if (playerSpeed > 4.5f)
			{
				vFarAway += 16.0f;
			}else if(playerSpeed > 1.0f)
			{
				vFarAway += 8.0f;
			}
			if (theFlashLight.gameObject.activeSelf)
			{
				vFarAway += 16.0f;
			}
			
			// For example, at difficulty 1 in another room, running with the light on gives 16 +
			// 16 + 16 = 48, but the ray's 40-unit limit still bounds the hit distance.
			if (vFarAway > hitInfo.distance)
			{
				if (hitInfo.transform.name == "Player Trigger" || hitInfo.transform.name == "FlashLight spotlight")
				{
					hatmanSeePlayerRaycast = true;
				}
			}
		}

		if (hatmanSeePlayerRaycast == true)
		{
			// A sighting cancels any retreat, resumes recording the enemy trail, and drops
			// player-trail following back to followInit while the enemy charges straight at the
			// player.
			hatmanRetreat = 0.0f;
			followHatmanNodesStatus = FollowNodeStatus.followInit;
			hatmanSeePlayerStatus = 2;
			if (followStatus >= FollowNodeStatus.followIdle)
				followStatus = FollowNodeStatus.followInit;
			
			hatmanAnimationManager(HatManAnim.animRun);
			// LookAt here tilts on all axes, so the straight charge can also move vertically.
			transform.LookAt(playerTransform.position);
			transform.position += transform.forward * Time.deltaTime * attackPlayerSpeed;
			if (Vector3.Distance(transform.position, playerTransform.position) < hatmanKillPlayerDistance)
			{
				KillPlayer(true);
			}
			
		}
		else if(hatmanSeePlayerStatus == 2)
		{
			hatmanSeePlayerStatus = 3;
			followStatus = FollowNodeStatus.followIdle;
		}
	}
	
	/* Hatman animation */
	
	// Stop the sounds that may be playing and play the sound that belongs to the animation
	public void killPlayingSounds()
	{
		if (lookAroundSound.isPlaying){
			lookAroundSound.Stop();
		}
		if (walkSound.isPlaying){
			walkSound.Stop();
		}
		if (runSound.isPlaying){
			runSound.Stop();
		}
		if (attackSound.isPlaying){
			attackSound.Stop();
		}
	}
	
	/// <summary>
	/// Outside chapel and girl-chase mode, idle, walk and run become the girl animation while in
	/// the autopsy lab. Requests equal to the last one are ignored, so calling it every frame does
	/// not restart the clip or sound.
	/// </summary>
	public void hatmanAnimationManager(HatManAnim setAnimation)
	{
		if (m_GirlChase == false && m_bChapel == false)
		{
			if (setAnimation == HatManAnim.animIdle || setAnimation == HatManAnim.animWalk || setAnimation == HatManAnim.animRun)
			{
				if (m_Sequence.GetAutopsyLab() == true)
					setAnimation = HatManAnim.animGirl;
			}
		}
		if (setAnimation != prevSetAnimation)
		{
			switch (setAnimation)
			{
			case HatManAnim.animIdle:
			{
				hatmanModel.gameObject.SetActive(true);
				girlModel.gameObject.SetActive(false);
				hatmanModel.GetComponent<Animation>().Play("HM look around");
				killPlayingSounds();
				if (sonidoStatus == true)
				{
					lookAroundSound.Play();
				}
				print("HM look around");
				break;
			}
			case HatManAnim.animWalk:
			{
				hatmanModel.gameObject.SetActive(true);
				girlModel.gameObject.SetActive(false);
				hatmanModel.GetComponent<Animation>().Play("HM walk");
				killPlayingSounds();
				if (sonidoStatus == true)
				{
					walkSound.Play();
				}
				print("HM walk");
				break;
			}
			case HatManAnim.animRun:
			{
				hatmanModel.gameObject.SetActive(true);
				girlModel.gameObject.SetActive(false);
				hatmanModel.GetComponent<Animation>().Play("HM run after you");
				killPlayingSounds();
				if (sonidoStatus == true)
				{
					runSound.Play();
				}
				print("HM run after you");
				break;
			}
			case HatManAnim.animKill:
			{
				hatmanModel.gameObject.SetActive(true);
				girlModel.gameObject.SetActive(false);
				hatmanModel.GetComponent<Animation>().Play("HM Kill you");
				killPlayingSounds();
				if (sonidoStatus == true)
				{
					attackSound.Play();
				}
				print ("HM Kill you");
				break;
			}
			case HatManAnim.animGirl:
			{
				hatmanModel.gameObject.SetActive(false);
				girlModel.gameObject.SetActive(true);
				girlModel.GetComponent<Animation>().Play("Girl_Walk");
				killPlayingSounds();
				// Resetting the voice timer delays the girl's first line by 10 seconds.
				lastTimeSpoke = 0.0f;
				print ("Girl_Walk");
				break;
			}
			}
			prevSetAnimation = setAnimation;
		}
	}

	/// <summary>
	/// Records only while followHatmanNodesStatus is followInit, so the walk back does not record
	/// new points. Squared distances avoid a square root.
	/// </summary>
	public void dropHatmanNode()
	{
		// Find first blank spot and store the current hatman node there
		// then move and store current hatman position
		if (followHatmanNodesStatus == FollowNodeStatus.followInit)
		{
			if ((transform.position - lastHatmanNodePos).sqrMagnitude > (hatmanNodesDistance*hatmanNodesDistance))
			{
				lastHatmanNodePos = transform.position;
				if (hatmanNodes.Count < maxNumberOfHatmanNodes)
				{
					hatmanNodes.Add(lastHatmanNodePos);
				}else
				{
					// When full, points shift left by one and the newest takes the last slot; for
					// example, with a cap of 3, [A, B, C] plus D becomes [B, C, D].
					for(int Index = 0; Index < (hatmanNodes.Count-1); ++Index)
					{
						hatmanNodes[Index] = hatmanNodes[Index+1];
					}
					hatmanNodes[hatmanNodes.Count-1] = lastHatmanNodePos;
				}
			} 
		}
	}

	/// <summary>
	/// Resets the enemy trail and the sighting state together, so recording restarts from scratch.
	/// </summary>
	public void clearHatmanNodes()
	{
		hatmanNodes.Clear();
		hatmanRetreat = 0.0f;
		hatmanSeePlayerStatus = 0;
		followHatmanNodesStatus = FollowNodeStatus.followInit;
	}

	/// <summary>
	/// Walks the enemy trail from its newest point back toward its oldest, removing each point once
	/// reached.
	/// </summary>
	public void followHatmanNodes()
	{
		Vector3 vDest = Vector3.zero;

		if (playerIsDead || m_GoBetween.GetGameOn() == false)
		{
			return;
		}

		// follows the Hatman nodes Stack till out of nodes
		if (followHatmanNodesStatus == FollowNodeStatus.followIdle)
		{
			// Expects at least one recorded point; the walk back starts at the newest one.
			closestHatmanNodeIndex = hatmanNodes.Count-1;

			followHatmanNodesStatus = FollowNodeStatus.followSlow;

			vDest = hatmanNodes[closestHatmanNodeIndex];
			hatmanJourneyLength = Vector3.Distance(hatmanTransform.position, vDest);
			hatmanJourneyStartTime = Time.time;
			hatmanStartMarker = hatmanTransform.position;
			hatmanEndMarker = vDest;
			hatmanSpeedPlus = 0.0f;
			
			hatmanAnimationManager(HatManAnim.animWalk);
		}
		else if (followHatmanNodesStatus == FollowNodeStatus.followSlow || followHatmanNodesStatus == FollowNodeStatus.followFast)
		{
			float distCovered;
			
			if (followHatmanNodesStatus == FollowNodeStatus.followSlow)
			{
				distCovered = (Time.time - hatmanJourneyStartTime)*(hatmanFollowNodesSpeedSlow +hatmanSpeedPlus);				
			}
			else
			{
				distCovered = (Time.time - hatmanJourneyStartTime)*(hatmanFollowNodesSpeedFast +hatmanSpeedPlus);				
			}
			
			float fracJourney = distCovered/hatmanJourneyLength;
			transform.position = Vector3.Lerp(hatmanStartMarker, hatmanEndMarker, fracJourney);
			
			// look at where we are going so it will look like Hatman
			transform.rotation = Quaternion.Slerp(transform.rotation, 
			                                      Quaternion.LookRotation(new Vector3(hatmanEndMarker.x, transform.position.y, hatmanEndMarker.z) - transform.position), 
			                                      Time.deltaTime*2.0f);
			
			if (fracJourney >= 1.0f)
			{
				if (hatmanNodes.Count > closestHatmanNodeIndex)
				{
					vDest = hatmanNodes[closestHatmanNodeIndex];
				}

				// Index 0 is not removed: arriving there switches to followGetLost and leaves that
				// point in the list.
				if (closestHatmanNodeIndex >= 1)
				{
					// Remove the node we have been at
					hatmanNodes.RemoveAt(closestHatmanNodeIndex);
					// Move back one node
					closestHatmanNodeIndex--;
					vDest = hatmanNodes[closestHatmanNodeIndex];
				}else
				{
					followHatmanNodesStatus = FollowNodeStatus.followGetLost;
					hatmanAnimationManager(HatManAnim.animIdle);
				}

				hatmanJourneyLength = Vector3.Distance(hatmanTransform.position, vDest);
				hatmanJourneyStartTime = Time.time;
				hatmanStartMarker = hatmanTransform.position;
				hatmanEndMarker = vDest;
			}
		}
		else if (followHatmanNodesStatus == FollowNodeStatus.followGetLost)
		{
			// Hatman has gone back to where he first saw player. Now wander around looking for player
			transform.rotation = Quaternion.Slerp(transform.rotation, 
			                                      Quaternion.LookRotation(transform.position-playerTransform.position), 
			                                      Time.deltaTime*2.0f);
			// Position minus player position makes him face directly away from the player, then he
			// moves one unit per second. This lasts until a new sighting resets the status.
			transform.position += transform.forward * Time.deltaTime;
		}
	}

	/* Debug */

	public void OnDrawGizmos()
	{
		NodeRecord Node;
		
		// NodeLength also prunes zeroed records here, so drawing gizmos changes the list; the loop
		// stops at the first null or zeroed entry.
		int Length = NodeLength();
		for (int Index = 0; Index < Length; ++Index)
		{
			Node = nodes[Index];
			if ((Node != null) && (Node.timeToGo != 0.0f))
			{
				Vector3 Position = Node.position;
				Gizmos.DrawCube(Position, new Vector3(0.25f, 0.25f, 0.25f));
			}
			else
			{
				break;
			}
		}
	}

	/* Save && Load */

	public void SaveGameState(SaveGame gameSave)
	{
		// Hatman remember the history
		gameSave.SaveInt("nodeCount", nodes.Count);
		for (int Index = 0; Index < nodes.Count; ++Index)
		{
			gameSave.SaveVector3(string.Format("nodes[{0}].position", Index), nodes[Index].position);
			gameSave.SaveFloat(string.Format("nodes[{0}].timeToGo", Index), nodes[Index].timeToGo);
		}

		gameSave.SaveInt("hatmanNodesCount", hatmanNodes.Count);
		for (int Index = 0; Index < hatmanNodes.Count; ++Index)
		{
			gameSave.SaveVector3(string.Format("hatmanNodes[{0}].position", Index), hatmanNodes[Index]);
		}

		gameSave.SaveFloat("attackPlayerSpeed", attackPlayerSpeed);

		gameSave.SaveFloat("timeHiding", timeHiding);
		gameSave.SaveBoolean("playerAlreadyHiding", playerAlreadyHiding);
		
		gameSave.SaveInt("followStatus", (int)followStatus);
		gameSave.SaveInt("closestNodeIndex", closestNodeIndex);
		gameSave.SaveFloat("journeyLength", journeyLength);
		gameSave.SaveFloat("journeyStartTime", journeyStartTime);
		gameSave.SaveFloat("speedPlus", speedPlus);
		gameSave.SaveVector3("startMarker", startMarker);
		gameSave.SaveVector3("endMarker", endMarker);

		gameSave.SaveVector3("lastPosition", lastPosition);
		gameSave.SaveBoolean("playerIsHiding", playerIsHiding);
		gameSave.SaveFloat("playerSpeed", playerSpeed);

		gameSave.SaveBoolean("playerIsDead", playerIsDead);
		gameSave.SaveFloat("gameOverSequence", gameOverSequence);
		gameSave.SaveFloat("gameOverSequenceBlack", gameOverSequenceBlack);
		gameSave.SaveFloat("gameOverSequenceText", gameOverSequenceText);
		gameSave.SaveBoolean("fadeToBlack", fadeToBlack);
		gameSave.SaveBoolean("sonidoStatus", sonidoStatus);
		
		gameSave.SaveBoolean("m_GirlChase", m_GirlChase);
		gameSave.SaveBoolean("m_bChapel", m_bChapel);
		gameSave.SaveBoolean("m_BackOff", m_BackOff);
		gameSave.SaveBoolean("m_Attack", m_Attack);
		gameSave.SaveVector3("m_vTarget", m_vTarget);

		/* Proximity alert */
		gameSave.SaveFloat("proximityAlertDelay", proximityAlertDelay);
		gameSave.SaveBoolean("proximityAlertTrue", proximityAlertTrue);

		/* Hatman see and chase */
		gameSave.SaveBoolean("insideHatmanViewCollider", insideHatmanViewCollider);
		gameSave.SaveInt("hatmanSeePlayerStatus", hatmanSeePlayerStatus);
		gameSave.SaveBoolean("hatmanSeePlayerRaycast", hatmanSeePlayerRaycast);
		gameSave.SaveFloat("hatmanRetreat", hatmanRetreat);

		/* AudioSources */
		gameSave.SaveFloat("lastTimeSpoke", lastTimeSpoke);

		/* Hatman animation */
		gameSave.SaveInt("prevSetAnimation", (int)prevSetAnimation);

		/* Hatman Ai */
		gameSave.SaveVector3("lastHatmanNodePos", lastHatmanNodePos);
		gameSave.SaveInt("followHatmanNodesStatus", (int)followHatmanNodesStatus);
		gameSave.SaveInt("closestHatmanNodeIndex", closestHatmanNodeIndex);
		gameSave.SaveFloat("hatmanJourneyLength", hatmanJourneyLength);
		gameSave.SaveFloat("hatmanJourneyStartTime", hatmanJourneyStartTime);
		gameSave.SaveFloat("hatmanSpeedPlus", hatmanSpeedPlus);
		gameSave.SaveVector3("hatmanStartMarker", hatmanStartMarker);
		gameSave.SaveVector3("hatmanEndMarker", hatmanEndMarker);
	}

	public void LoadGameState(SaveGame gameLoad)
	{
		// The all mighty routine of saving someone soul!
		int Count = 0;
		// Both lists are cleared and rebuilt from their saved counts, replacing any points
		// gathered before the load.
		Vector3 tempPosition = new Vector3();

		Count = gameLoad.LoadInt("nodeCount");
		nodes.Clear();
		for (int Index = 0; Index < Count; ++Index)
		{
			NodeRecord tempRecord = new NodeRecord();
			tempRecord.position = gameLoad.LoadVector3(string.Format("nodes[{0}].position", Index));
			tempRecord.timeToGo = gameLoad.LoadFloat(string.Format("nodes[{0}].timeToGo", Index));
			nodes.Add(tempRecord);
		}

		Count = gameLoad.LoadInt("hatmanNodesCount");
		hatmanNodes.Clear();
		for (int Index = 0; Index < Count; ++Index)
		{
			tempPosition = gameLoad.LoadVector3(string.Format("hatmanNodes[{0}].position", Index));
			hatmanNodes.Add(tempPosition);
		}

		attackPlayerSpeed = gameLoad.LoadFloat("attackPlayerSpeed");

		timeHiding = gameLoad.LoadFloat("timeHiding");
		playerAlreadyHiding = gameLoad.LoadBoolean("playerAlreadyHiding");
		
		followStatus = (FollowNodeStatus)gameLoad.LoadInt("followStatus");
		closestNodeIndex = gameLoad.LoadInt("closestNodeIndex");
		journeyLength = gameLoad.LoadFloat("journeyLength");
		journeyStartTime = gameLoad.LoadFloat("journeyStartTime");
		speedPlus = gameLoad.LoadFloat("speedPlus");
		startMarker = gameLoad.LoadVector3("startMarker");
		endMarker = gameLoad.LoadVector3("endMarker");
		
		lastPosition = gameLoad.LoadVector3("lastPosition");
		playerIsHiding = gameLoad.LoadBoolean("playerIsHiding");
		playerSpeed = gameLoad.LoadFloat("playerSpeed");
		
		playerIsDead = gameLoad.LoadBoolean("playerIsDead");
		gameOverSequence = gameLoad.LoadFloat("gameOverSequence");
		gameOverSequenceBlack = gameLoad.LoadFloat("gameOverSequenceBlack");
		gameOverSequenceText = gameLoad.LoadFloat("gameOverSequenceText");
		fadeToBlack = gameLoad.LoadBoolean("fadeToBlack");
		sonidoStatus = gameLoad.LoadBoolean("sonidoStatus");
		
		m_GirlChase = gameLoad.LoadBoolean("m_GirlChase");
		m_bChapel = gameLoad.LoadBoolean("m_bChapel");
		m_BackOff = gameLoad.LoadBoolean("m_BackOff");
		m_Attack = gameLoad.LoadBoolean("m_Attack");
		m_vTarget = gameLoad.LoadVector3("m_vTarget");

		/* Proximity alert */
		proximityAlertDelay = gameLoad.LoadFloat("proximityAlertDelay");
		proximityAlertTrue = gameLoad.LoadBoolean("proximityAlertTrue");

		/* Hatman see and chase */
		insideHatmanViewCollider = gameLoad.LoadBoolean("insideHatmanViewCollider");
		hatmanSeePlayerStatus = gameLoad.LoadInt("hatmanSeePlayerStatus");
		hatmanSeePlayerRaycast = gameLoad.LoadBoolean("hatmanSeePlayerRaycast");
		hatmanRetreat = gameLoad.LoadFloat("hatmanRetreat");

		/* AudioSources */
		lastTimeSpoke = gameLoad.LoadFloat("lastTimeSpoke");

		/* Hatman animation */
		prevSetAnimation = HatManAnim.animNone;
		hatmanAnimationManager((HatManAnim)gameLoad.LoadInt("prevSetAnimation"));
		
		/* Hatman Ai */
		lastHatmanNodePos = gameLoad.LoadVector3("lastHatmanNodePos");
		followHatmanNodesStatus = (FollowNodeStatus)gameLoad.LoadInt("followHatmanNodesStatus");
		closestHatmanNodeIndex = gameLoad.LoadInt("closestHatmanNodeIndex");
		hatmanJourneyLength = gameLoad.LoadFloat("hatmanJourneyLength");
		hatmanJourneyStartTime = gameLoad.LoadFloat("hatmanJourneyStartTime");
		hatmanSpeedPlus = gameLoad.LoadFloat("hatmanSpeedPlus");
		hatmanStartMarker = gameLoad.LoadVector3("hatmanStartMarker");
		hatmanEndMarker = gameLoad.LoadVector3("hatmanEndMarker");

		// The death effect is hidden after every load, whatever chapel state was restored.
		hatmanDeathEffect.active = false;
	}
}
