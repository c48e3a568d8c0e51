/*
 * Runs the game's progression. It tracks which quest items have been queued, picked up and used,
 * and how many journal pages the player may collect, and it opens or closes rooms through RoomMgr
 * as each milestone is reached. Page pickups arrive through pickupPage, and item pickups are
 * drained from GoBetween in Update. AddPage places either the pending quest item or a page in each
 * new room. Hatman difficulty and music follow the collected page count through
 * difficultiesByProgress, and SaveGameState and LoadGameState store the same state under matching
 * string keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class SequenceMgr : MonoBehaviour
{
	/// <summary>
	/// Page prefab that AddPage clones; clones are named "PAGE" so pickupPage can find and hide
	/// them.
	/// </summary>
	public Transform			pagesObject;
	public int					pagesEachRoomsMin;
	public int					pagesEachRoomsMax;

	public Transform 			m_JournalHUD;
	/// <summary>
	/// Cap on the total pages the player can collect. Milestone methods only raise it (7, 11, 12,
	/// 14, 18, 19, 20, 21), and EndOfGame sets 22, which IsEndOfGame tests for.
	/// </summary>
	public int					m_AvailablePages = 7;
	private JournalGuiItem		m_Journal;

	public Transform			m_Flatbar;
	public Transform			m_Switch;
	public Transform			m_Hammer;
	public Transform			m_Ax;
	public Transform			m_Matches;
	public Transform			m_Cross;

	/// <summary>
	/// Progress flags; each one is written and read by SaveGameState and LoadGameState under a key
	/// matching its name.
	/// </summary>
	public bool					m_PickedUpAx			= false;

	public bool					m_DroppedMatches		= false;
	public bool					m_PickedUpMatches		= false;

	public bool					m_DroppedFlatbar		= false;
	public bool					m_PickedUpFlatbar		= false;

	public bool					m_DroppedSwitch			= false;
	public bool					m_PickedUpSwitch		= false;

	public bool					m_PickedUpFuse			= false;

	public bool					m_DroppedHammer			= false;
	public bool					m_PickedUpHammer		= false;

	public bool					m_PickedUpCross			= false;

	public bool					m_SeeLockedSection		= false;
	public bool					m_LockedSection			= false;

	public bool					m_BridgeGate			= false;

	public bool					m_AutopsyLab			= false;
	public bool					m_SeeElevator			= false;
	public bool					m_PlacedFuse			= false;

	public bool					m_StabCorpse			= false;
	/// <summary>
	/// Static, so every instance shares it and it outlives the component; Start resets it to false.
	/// </summary>
	public static bool			retireHatman			= false;

	/// <summary>
	/// -1 while the Hatman is inactive; otherwise 0 to 3, set by difficultiesByProgress or forced
	/// to 3 by Update when the page timer runs out.
	/// </summary>
	public static int			hatmanDifficulty		= -1;
	private bool				itsTimeForFinalRoom		= false;
	public float				maxTimeAllowedWithoutPages = 300.0f;
	/// <summary>
	/// Starts at 0, so the countdown in Update does nothing until pickupPage first sets it to
	/// maxTimeAllowedWithoutPages.
	/// </summary>
	private float				timeWithoutCollectingPage;

	public AudioSource			m_PickUpSnd;

	public InventoryGUI 		m_InventoryGUI;

	private bool				m_bUsedSwitch			= false;
	private bool				m_bUsedMatches			= false;
	private bool				m_bUsedAx				= false;

	// sequence contraptions
	private HatmanMgr			m_HatMan;
	private RoomMgr 			m_Room;
	private GameObject			m_GameObjectHatMan;
	private HatmanAI			m_HatmanAI;
	
	// event occurences
	public enum Events {			
			AddPagesAvailable,
			AddLockedSection,
			DropCrowbar,
			AddLab,
			DropSwitch,
			AddDownstairs		
	}

	/// <summary>
	/// Seconds since the last progress event; Update queues the next quest item once it passes 300.
	/// </summary>
	private float				m_LastEventTimer;
	/// <summary>
	/// Prefab of the quest item waiting to be placed by AddPage; null means pages are placed
	/// instead. Drop methods set it, and PickedUpItem clears it.
	/// </summary>
	private Transform			m_CurrentPUItem;

	/// <summary>
	/// Each flag ensures that its music stage is started only once.
	/// </summary>
	private bool				m_Music1				= false;
	private bool				m_Music2				= false;
	private bool				m_Music3				= false;

	/// <summary>
	/// Counts only while GoBetween reports the game on, and is passed to GameWon at the end.
	/// </summary>
	private float				m_GameTime				= 0.0f;

	private GoBetween 			m_GoBetween;
	private SteamStatsAndAchievements m_Achievements;
	private inGameMusicMixer 	m_InGameMusic;

	public bool GetBridgeGate()
	{
		return m_BridgeGate;
	}


	/// <summary>
	/// Passing false only clears the flag. Passing true raises the page cap to 20, favours the
	/// tunnel entry room, removes the bridge room, opens the morgue, consumes the hammer and
	/// enables room set 3.
	/// </summary>
	public void SetBridgeGate(bool bDone)
	{
		m_BridgeGate = bDone;
		if (bDone)
		{
			if (m_AvailablePages < 20)
			{
				m_AvailablePages = 20;
			}
			m_Room.SetRoomRandomChance("TunnelSpace_EnterRoom", 200);
			m_Room.MakeRoomAvailable("TunnelSpace_EnterRoom", true);
			m_Room.MakeRoomAvailable("TunnelSpace_Bridge", false);
			m_Room.RemoveRoom("TunnelSpace_Bridge");
			// open morgue rooms
			m_Room.MakeRoomAvailable("Morgue_3x3", true);
			// eat materiales for hummer fixing		
			m_InventoryGUI.UsedHammer();
			m_Room.EnableRoomSet(3);
			
			// reset timer
			m_LastEventTimer = 0.0f;
		}
	}

	public bool GetLockedSection ()
	{
		return m_LockedSection;
	}

	/// <summary>
	/// On completion, raises the page cap to 14, lowers the chance of the locked section, makes the
	/// elevator room available and likely, consumes the flatbar and enables room set 2.
	/// </summary>
	public void SetLockedSection (bool bDone) {
		m_LockedSection = bDone;
		if (bDone)
		{
			if (m_AvailablePages < 14)
			{
				m_AvailablePages = 14;
			}
			m_Room.SetRoomRandomChance("Locked_Section_A", 10);
			m_Room.MakeRoomAvailable("ElevatorRoom", true);
			m_Room.SetRoomRandomChance("ElevatorRoom", 100);
			// eat materiales for flatbar fixing	
			m_InventoryGUI.UsedFlatbar();
			m_Room.EnableRoomSet(2);
			
			// reset timer
			m_LastEventTimer = 0.0f;
		}
	}

	/// <summary>
	/// Reports m_LockedSection, which SetLockedSection sets when it consumes the flatbar.
	/// </summary>
	public bool GetUsedFlatbar ()
	{
		return m_LockedSection;
	}

	public float GetLastEventTimer()
	{
		return m_LastEventTimer;
	}

	/// <summary>
	/// Acts only on the first call. It queues the flatbar for AddPage and marks Locked_Section_A
	/// unavailable until PickedUpFlatbar makes it available again.
	/// </summary>
	public void DropFlatbar()
	{
		if (!m_DroppedFlatbar)
		{
			m_CurrentPUItem = m_Flatbar;
			m_DroppedFlatbar = true;
			m_Room.MakeRoomAvailable("Locked_Section_A", false);
		}
	}
	public void PickedUpFlatbar()
	{
		PickedUpItem("PUI_Flatbar");
		m_Room.MakeRoomAvailable("Locked_Section_A", true);
		m_Room.SetRoomRandomChance("Locked_Section_A", 50);
		m_InventoryGUI.AddFlatbar();
		m_PickedUpFlatbar = true;
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpFlatbar()
	{
		return m_PickedUpFlatbar;
	}

	public void PickedUpAx()
	{
		PickedUpItem("PUI_Ax");

		m_PickedUpAx = true;
		m_InventoryGUI.AddAx();
	}
	public void UseAx()
	{
		m_bUsedAx = true;
		m_InventoryGUI.UsedAx();
		m_LastEventTimer = 0.0f;
	}

	public bool GetPickedUpAx ()
	{
		return m_PickedUpAx;
	}
	public bool GetUsedAx ()
	{
		return m_bUsedAx;
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so deactivating each match lets the next Find
	/// reach another copy; the loop ends when none remain. This matters because AddPage may have
	/// placed the same item in several rooms. Clearing m_CurrentPUItem lets AddPage return to pages
	/// and lets Update queue the next item.
	/// </summary>
	public void PickedUpItem(string name)
	{
		m_CurrentPUItem = null;
		while (true)
		{
			GameObject pu = GameObject.Find(name);
			if (pu != null)
			{
				pu.SetActive(false);
			}
			else break;
		}
		if (m_PickUpSnd != null)
		{
			m_PickUpSnd.Play();
		}
	}

	/// <summary>
	/// Unguarded, so a call from pickupPage at page 7 replaces any item already pending.
	/// </summary>
	public void DropMatches()
	{
		m_CurrentPUItem = m_Matches;
		m_DroppedMatches = true;
	}
	/// <summary>
	/// Raises the page cap to 12 and makes the locked section available at chance 50.
	/// </summary>
	public void PickedUpMatches()
	{
		PickedUpItem("PUI_BoxOfMatches");
		if (m_AvailablePages < 12)
		{
			m_AvailablePages = 12;
		}
		m_Room.MakeRoomAvailable("Locked_Section_A", true);
		m_Room.SetRoomRandomChance("Locked_Section_A", 50);
		m_InventoryGUI.AddMatches();
		m_PickedUpMatches = true;
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpMatches()
	{
		return m_PickedUpMatches;
	}

	/// <summary>
	/// Acts only on the first call; autopsy_room stays unavailable until PickedUpSwitch makes it
	/// available again.
	/// </summary>
	public void DropSwitch()
	{
		if (!m_DroppedSwitch)
		{
			m_CurrentPUItem = m_Switch;
			m_DroppedSwitch = true;
			m_Room.MakeRoomAvailable("autopsy_room", false);
		}
	}
	public void PickedUpSwitch()
	{
		PickedUpItem("PUI_AutopsySwitch");
		m_Room.MakeRoomAvailable("autopsy_room", true);
		m_Room.SetRoomRandomChance("autopsy_room", 500);
		m_PickedUpSwitch = true;
		m_InventoryGUI.AddSwitch();
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpSwitch()
	{
		return m_PickedUpSwitch;
	}
	
	/// <summary>
	/// Acts once, and only before the fuse is picked up, because PickedUpFuse sets m_AutopsyLab.
	/// </summary>
	public void SeeElevator()
	{		
		if (!m_AutopsyLab && !m_SeeElevator)
		{
			// see elevator puzzle completion
			m_Room.MakeRoomAvailable("autopsy_room", true);
			m_Room.SetRoomRandomChance("autopsy_room", 100);
			m_Room.MakeRoomAvailable("ElevatorRoom", false);
			m_Room.SetRoomRandomChance("ElevatorRoom", 10);
			m_SeeElevator = true;
			// reset timer
			m_LastEventTimer = 0.0f;
		}
	}
	public bool GetElevatorSeen()
	{
		return m_SeeElevator;
	}
	
	public bool GetAutopsyLab()
	{
		return m_AutopsyLab;
	}
	
	public bool GetPlacedFuse()
	{
		return m_PlacedFuse;
	}
	public void PlacedFuse()
	{
		m_PlacedFuse = true;
		m_InventoryGUI.UsedFuse();
		m_LastEventTimer = 0.0f;
	}
	/// <summary>
	/// Raises the cap to 19 and tries DropHammer, which queues the hammer only if the fuse is
	/// placed and no item is pending.
	/// </summary>
	public void ExitElevator()
	{
		// open downstairs
		m_Room.MakeRoomAvailable("ElevatorRoom", false);
		if (m_AvailablePages < 19)
		{
			m_AvailablePages = 19;
		}
		DropHammer();
		m_LastEventTimer = 0.0f;
	}
	public bool GetUsedSwitch()
	{
		return m_bUsedSwitch;
	}
	public void UsedSwitch()
	{
		m_InventoryGUI.UsedSwitch();
		m_bUsedSwitch = true;
		m_LastEventTimer = 0.0f;
	}

	public bool GetUsedMatches()
	{
		return m_bUsedMatches;
	}
	public void UsedMatches()
	{
		m_InventoryGUI.UsedMatches();
		m_bUsedMatches = true;
		m_LastEventTimer = 0.0f;
	}

	/// <summary>
	/// Setting m_AutopsyLab here also blocks any later SeeElevator.
	/// </summary>
	public void PickedUpFuse()
	{
		m_AutopsyLab = true;
		if (m_AvailablePages < 18)
		{
			m_AvailablePages = 18;
		}
		m_Room.MakeRoomAvailable("autopsy_room", false);
		m_Room.MakeRoomAvailable("ElevatorRoom", true);
		m_Room.SetRoomRandomChance("ElevatorRoom", 20);
		m_InventoryGUI.AddFuse();
		m_PickedUpFuse = true;
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpFuse()
	{
		return m_PickedUpFuse;
	}

	/// <summary>
	/// Both conditions are required: without a placed fuse, or with another item pending, the
	/// hammer is not queued.
	/// </summary>
	public void DropHammer()
	{
		if (m_PlacedFuse && m_CurrentPUItem == null)
		{
			m_CurrentPUItem = m_Hammer;
			m_DroppedHammer = true;
		}
	}
	public void PickedUpHammer()
	{
		PickedUpItem("PUI_Hammer");
		m_InventoryGUI.AddHammer();
		m_Room.MakeRoomAvailable("TunnelSpace_Bridge", true);
		m_Room.SetRoomRandomChance("TunnelSpace_Bridge", 200);
		m_PickedUpHammer = true;
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpHammer()
	{
		return m_PickedUpHammer;
	}

	/// <summary>
	/// No dropped flag is kept, and Update never calls this, so the cross is queued only when an
	/// outside caller asks.
	/// </summary>
	public void DropCross()
	{
		m_CurrentPUItem = m_Cross;
	}
	public void PickedUpCross()
	{
		PickedUpItem("PUI_Cross");
		m_PickedUpCross = true;
		m_InventoryGUI.AddCross();
		m_LastEventTimer = 0.0f;
	}
	public bool GetPickedUpCross()
	{
		return m_PickedUpCross;
	}
	/// <summary>
	/// Each call that returns true also adds the cross to the inventory and resets the event timer.
	/// </summary>
	public bool GetCrossPickedUp()
	{
		if (m_GoBetween.GetPickUp("PUI_Cross"))
		{
			m_InventoryGUI.AddCross();
			m_LastEventTimer = 0.0f;
			return true;
		}
		return false;
	}

	public void SeeMorgue() 
	{
		if (m_AvailablePages < 21)
		{
			m_AvailablePages = 21;
		}
		m_LastEventTimer = 0.0f;
	}

	public bool GetStabbedCorpse() {
		return m_StabCorpse;
	}
	public void StabCorpse() {
		m_StabCorpse = true;
		m_InventoryGUI.UsedCross();
		m_LastEventTimer = 0.0f;
	}

	public bool RetireHatMan() {
		return retireHatman;
	}
	public int GetDifficulty(){
		return hatmanDifficulty;
	}
	public bool TimeForFinalRoom()
	{
		return itsTimeForFinalRoom;
	}
	public void SetTimeForFinalRoom(bool bIsTime)
	{
		itsTimeForFinalRoom = bIsTime;
	}

	public bool SpawnHatman ()
	{
		return false;
	}

	/// <summary>
	/// Sets the cap to exactly 22, the value IsEndOfGame tests for.
	/// </summary>
	public void EndOfGame ()
	{
		m_AvailablePages = 22;
		m_Journal.EndOfGame();
		m_Achievements.GameWon(m_GameTime);
		m_InGameMusic.TurnOff();
	}

	public bool IsEndOfGame()
	{
		return m_AvailablePages == 22;
	}

	/// <summary>
	/// Pages still collectable; for example, a cap of 11 with 9 pages collected gives 2.
	/// </summary>
	public int GetAvailablePages ()
	{
		return m_AvailablePages-m_Journal.GetCollectedPages();
	}


	// Use this for initialization
	public void Start() 
	{
		// get references
		m_HatMan 			= GetComponent<HatmanMgr> ();
		// Both managers must be on the same GameObject as this component.
		m_Room 				= GetComponent<RoomMgr>();
		m_Journal			= m_JournalHUD.GetComponent<JournalGuiItem>();


		// others
		m_GameObjectHatMan	= GameObject.Find ("GameObjectHatman");
		// Start needs scene objects named "GameObjectHatman", "_FPSPlayer" and "_inGameMusic"; if
		// any is absent, the GetComponent calls on the null result throw.
		m_HatmanAI			= m_GameObjectHatMan.GetComponent<HatmanAI>();
		GameObject _player	= GameObject.Find("_FPSPlayer");
		m_GoBetween			= _player.GetComponent<GoBetween>();
		
		m_Achievements		= _player.GetComponent<SteamStatsAndAchievements>();
		m_InGameMusic		= GameObject.Find("_inGameMusic").GetComponent<inGameMusicMixer>();
		
		// Static values are reset here because they survive from a previous session.
		hatmanDifficulty	= -1;
		retireHatman		= false;
		
		// initialize sequence
		m_AvailablePages	= 7;
		
		// init current ataied items
		m_CurrentPUItem		= m_Ax;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		// All timers and pickup handling pause while GoBetween reports the game off.
		if (m_GoBetween.GetGameOn())
		{
			m_GameTime += Time.deltaTime;

			// countdorn and update difficulty
			if (timeWithoutCollectingPage > 0.0f)
			{
				// When the countdown crosses zero, difficulty jumps to 3 until the next page
				// pickup recomputes it and restarts the countdown.
				timeWithoutCollectingPage -= Time.deltaTime;
				if (timeWithoutCollectingPage <= 0.0f)
				{
					hatmanDifficulty = 3;
				}
			}

			// process events
			m_LastEventTimer += Time.deltaTime;
			// Queues the next item in the chain (matches, then flatbar, switch and hammer), each
			// gated on the previous step. This happens only after 300 quiet seconds, with at least
			// 3 pages collected and nothing already pending.
			if (m_LastEventTimer > 300.0f && m_Journal.GetCollectedPages() >= 3 && m_CurrentPUItem == null)
			{			
				if (!m_DroppedMatches)
				{
					DropMatches();
					m_LastEventTimer = 0.0f;
				}
				else if (m_PickedUpMatches && !m_DroppedFlatbar)
				{
					DropFlatbar();
					m_LastEventTimer = 0.0f;
				}
				else if (m_LockedSection && !m_DroppedSwitch)
				{
					DropSwitch();
					m_LastEventTimer = 0.0f;
				}
				else if (m_PlacedFuse && !m_DroppedHammer)
				{
					DropHammer();
					m_LastEventTimer = 0.0f;
				}
			}

			// check if player found code pieces
			while (m_GoBetween.GetPickUpCount() > 0)
			{
				// The loop ends only when GetPickUpCount reaches 0, so each GetPickUpName call
				// must consume one entry.
				string sPickUpName = m_GoBetween.GetPickUpName();
				// These comparisons work because AddPage names each clone after its prefab.
				if (sPickUpName == m_Matches.name)
				{
					PickedUpMatches();
				}
				else if (sPickUpName == m_Flatbar.name)
				{
					PickedUpFlatbar();
				}
				else if (sPickUpName == m_Switch.name)
				{
					PickedUpSwitch();
				}
				else if (sPickUpName == "PUI_FuseGreen")
				{
					// The fuse has no prefab field, so it is matched by its literal name.
					PickedUpFuse();
				}
				else if (sPickUpName == m_Hammer.name)
				{
					PickedUpHammer();
				}
				else if (sPickUpName == m_Ax.name)
				{
					PickedUpAx();
				}
				else if (sPickUpName == m_Cross.name)
				{
					PickedUpCross();
				}
				// Any pickup, recognised or not, resets the event timer.
				m_LastEventTimer = 0.0f;
			}
		}
	}

	public void pickupPage()
	{
		m_Journal.AddPage();
		print ("SequenceMgr: SequenceMgr: pickupPage() - PAGE_"+m_Journal.GetCollectedPages());
		m_LastEventTimer = 0.0f;
		
		int iPg = m_Journal.GetCollectedPages();
		
		if (iPg == 3)
		{
			m_LastEventTimer = 0.0f;
		}
		else if (iPg == 4)
		{
			// Collecting page 4 activates the Hatman, and difficultiesByProgress then gives
			// difficulty 0.
			m_HatMan.Activate(true);
			retireHatman = false;
		}
		else if (iPg == 7)
		{
				// we need to generate the matches right now
				DropMatches();

				// first page need others to go further
				if (m_AvailablePages < 11)
				{
					// Raised here because 7 pages would otherwise exhaust the starting cap of 7.
					m_AvailablePages = 11;
				}

				// first "positive" step. If last step was to go DOWN
				// this step should not have effect
				if (m_Room.GetCurrentSet() == 1)
				{
					// Pages 7 to 10 open rooms only while room set 1 is current, so progress in a
					// later set is not undone.
					m_Room.MakeRoomAvailable("Basement_Section", true);
				}
		}
		else if (iPg == 8)
		{
			// second "positive" step. If last step was to go DOWN
			// this step should not have effect
				if (m_Room.GetCurrentSet() == 1)
				{
					m_Room.MakeRoomAvailable("StairwayUp_2x3", true);
				}
		}
		else if (iPg == 9)
		{
			if (m_Room.GetCurrentSet() == 1)
			{
			
				m_Room.MakeRoomAvailable("Roof_Area", true);
			}
		}
		else if (iPg == 10)
		{
			if (m_Room.GetCurrentSet() == 1)
			{
				m_Room.MakeRoomAvailable("FoyerRoom", true);
			}
		}
        else if (iPg == 19)
        {
            // Page 19 closes the elevator room and opens the morgue.
            m_Room.MakeRoomAvailable("ElevatorRoom", false);
            // open morgue
            m_Room.MakeRoomAvailable("Morgue_3x3", true);
        }
        else if (iPg == 21)
        {
	        // Page 21 starts the ending: it retires the Hatman and, if his sight status is below 2
	        // and he is not retreating, sends him off walking. It also opens End_Hallway.
	        itsTimeForFinalRoom = true;
			retireHatman = true;
			if (m_HatmanAI.GetSeePlayerStatus() < 2 && m_HatmanAI.GetRetreat() == 0.0f)
			{				
				m_HatmanAI.SetFollowHatmanNodesStatus(HatmanAI.FollowNodeStatus.followGetLost);
				m_HatmanAI.hatmanAnimationManager(HatmanAI.HatManAnim.animWalk);
			}
			m_Room.MakeRoomAvailable("End_Hallway", true);
        }
	
		// Once the cap is reached, for example 11 collected with a cap of 11, every remaining
		// "PAGE" object is hidden with the same Find loop used in PickedUpItem.
		if (m_AvailablePages <= m_Journal.GetCollectedPages())
		{
			while (true)
			{
				GameObject page = GameObject.Find("PAGE");
				if (page!=null)
				{
					page.SetActive(false);
				}
				else break;
				
				
			};
		}
		
		difficultiesByProgress();
		// Each page restarts the no-page countdown from the full allowance.
		timeWithoutCollectingPage = maxTimeAllowedWithoutPages;
	}



	/// <summary>
	/// Recomputes difficulty from the collected page count and overrides any value forced by the
	/// page timer.
	/// </summary>
	public void difficultiesByProgress ()
	{
		int iPg = m_Journal.GetCollectedPages();
		int iAuxDifficulty = hatmanDifficulty;

		// The else-if chain advances at most one music stage per call. With 10 pages and no stage
		// yet set, this call starts stage 1 and a later call starts stage 2.
		if (iPg >= 3 && !m_Music1)
		{
			m_InGameMusic.setMusic(1);
			m_Music1 = true;
		}
		else if (iPg >= 10 && !m_Music2)
		{
			m_InGameMusic.setMusic(2);
			m_Music2 = true;
		}
		else if (iPg >= 16 && !m_Music3)
		{
			m_InGameMusic.setMusic(3);
			m_Music3 = true;
		}
		// Bands: under 4 pages gives -1, 4 to 6 gives 0, 7 to 14 gives 1, 15 to 19 gives 2, and 20
		// or more gives 3.
		if (iPg < 4)
		{
			hatmanDifficulty = -1;
		}
		else if (iPg < 7)
		{
			hatmanDifficulty = 0;
		}
		else if (iPg < 15)
		{
			hatmanDifficulty = 1;
		}
		else if (iPg < 20)
		{
			hatmanDifficulty = 2;
		}
		else
		{
			hatmanDifficulty = 3;
		}

		// Speed is pushed only when the value changed and the Hatman is active (not -1).
		if (m_HatmanAI != null && iAuxDifficulty != hatmanDifficulty && hatmanDifficulty >= 0)
		{
			m_HatmanAI.setHatmanSpeedByDifficulty(hatmanDifficulty);
		}
	}

	public void  AddPage(Transform newRoom)
	{
		int iPg = m_Journal.GetCollectedPages();
		// Runs while pages remain under the cap, or while an item is pending even if the cap is
		// reached.
		if (m_AvailablePages - iPg > 0 || m_CurrentPUItem != null)
		{
			List<Transform> pageCandidates = new List<Transform>();
			foreach(Transform child in newRoom.transform)
			{
 				// Looks only at direct children named "Dummy_Objects" and their direct children
 				// named "Dummy_Page"; a room with none of these gets nothing.
 				if (child.transform.name == "Dummy_Objects")
   				{
   					foreach(Transform piece in child.transform)
	   				{
	   					if (piece.transform.name == "Dummy_Page")
	   					{
	   						pageCandidates.Add(piece.transform);
	   					}
	   				}
   				}
			}
			if (pageCandidates.Count > 0)
			{
				// set page
				Transform page = pageCandidates[Random.Range(0, pageCandidates.Count)];
				Transform clone;
				if (m_CurrentPUItem!=null)
				{
					// The prefab's own position is added as an offset from the marker.
					// m_CurrentPUItem is not cleared here, so each new room can receive another
					// copy until the item is picked up.
					clone = (Transform) Instantiate (m_CurrentPUItem, page.transform.position+m_CurrentPUItem.transform.position, page.transform.rotation);
					clone.name = m_CurrentPUItem.name;
				}
				else
				{
					clone = (Transform) Instantiate (pagesObject, page.transform.position, page.transform.rotation);
					// Named "PAGE" so pickupPage can find and hide unused pages.
					clone.name = "PAGE";
				}
				clone.parent = newRoom;
			}
		}
	}

	public void SaveGameState(SaveGame gameSave)
	{
		gameSave.SaveInt("AvailablePages", m_AvailablePages);
		
		gameSave.SaveBoolean("PickedUpAx", m_PickedUpAx);

		gameSave.SaveBoolean("DroppedMatches", m_DroppedMatches);
		gameSave.SaveBoolean("PickedUpMatches", m_PickedUpMatches);

		gameSave.SaveBoolean("DroppedFlatbar", m_DroppedFlatbar);
		gameSave.SaveBoolean("PickedUpFlatbar", m_PickedUpFlatbar);

		gameSave.SaveBoolean("DroppedSwitch", m_DroppedSwitch);
		gameSave.SaveBoolean("PickedUpSwitch", m_PickedUpSwitch);

		gameSave.SaveBoolean("PickedUpFuse", m_PickedUpFuse);

		gameSave.SaveBoolean("DroppedHammer", m_DroppedHammer);
		gameSave.SaveBoolean("PickedUpHammer", m_PickedUpHammer);

		gameSave.SaveBoolean("PickedUpCross", m_PickedUpCross);

		gameSave.SaveBoolean("SeeLockedSection", m_SeeLockedSection);
		gameSave.SaveBoolean("LockedSection", m_LockedSection);

		gameSave.SaveBoolean("BridgeGate", m_BridgeGate);

		gameSave.SaveBoolean("AutopsyLab", m_AutopsyLab);
		gameSave.SaveBoolean("SeeElevator", m_SeeElevator);
		gameSave.SaveBoolean("PlacedFuse", m_PlacedFuse);

		gameSave.SaveBoolean("StabCorpse", m_StabCorpse);

		gameSave.SaveBoolean("UsedSwitch", m_bUsedSwitch);
		gameSave.SaveBoolean("UsedMatches", m_bUsedMatches);
		gameSave.SaveBoolean("UsedAx", m_bUsedAx);

		gameSave.SaveBoolean("retireHatman", retireHatman);
		gameSave.SaveBoolean("itsTimeForFinalRoom", itsTimeForFinalRoom);

		
		gameSave.SaveBoolean("Music1", m_Music1);
		gameSave.SaveBoolean("Music2", m_Music2);
		gameSave.SaveBoolean("Music3", m_Music3);
		
		gameSave.SaveFloat("timeWithoutCollectingPage", timeWithoutCollectingPage);

		gameSave.SaveFloat("LastEventTimer", m_LastEventTimer);
		// The pending item is saved as a label, because a Transform reference cannot be stored;
		// "None" covers null.
		if (m_CurrentPUItem==m_Matches)
		{
			gameSave.SaveString("CurrentPUItem", "Matches");
		}
		else if (m_CurrentPUItem==m_Flatbar)
		{
			gameSave.SaveString("CurrentPUItem", "Flatbar");
		}
		else if (m_CurrentPUItem==m_Switch)
		{
			gameSave.SaveString("CurrentPUItem", "Switch");
		}
		else if (m_CurrentPUItem==m_Hammer)
		{
			gameSave.SaveString("CurrentPUItem", "Hammer");
		}
		else if (m_CurrentPUItem==m_Ax)
		{
			gameSave.SaveString("CurrentPUItem", "Ax");
		}
		else if (m_CurrentPUItem==m_Cross)
		{
			gameSave.SaveString("CurrentPUItem", "Cross");
		}
		else gameSave.SaveString("CurrentPUItem", "None");
	}
	
	public void LoadGameState(SaveGame gameLoad)
	{
		// Difficulty is not read back; the difficultiesByProgress call at the end recomputes it
		// from the restored page count.
		m_AvailablePages		= gameLoad.LoadInt("AvailablePages");
		
		m_PickedUpAx			= gameLoad.LoadBoolean("PickedUpAx");

		m_DroppedMatches		= gameLoad.LoadBoolean("DroppedMatches");
		m_PickedUpMatches		= gameLoad.LoadBoolean("PickedUpMatches");

		m_DroppedFlatbar		= gameLoad.LoadBoolean("DroppedFlatbar");
		m_PickedUpFlatbar		= gameLoad.LoadBoolean("PickedUpFlatbar");

		m_DroppedSwitch			= gameLoad.LoadBoolean("DroppedSwitch");
		m_PickedUpSwitch		= gameLoad.LoadBoolean("PickedUpSwitch");

		m_PickedUpFuse			= gameLoad.LoadBoolean("PickedUpFuse");

		m_DroppedHammer			= gameLoad.LoadBoolean("DroppedHammer");
		m_PickedUpHammer		= gameLoad.LoadBoolean("PickedUpHammer");

		m_PickedUpCross			= gameLoad.LoadBoolean("PickedUpCross");

		m_SeeLockedSection		= gameLoad.LoadBoolean("SeeLockedSection");
		m_LockedSection			= gameLoad.LoadBoolean("LockedSection");

		m_BridgeGate			= gameLoad.LoadBoolean("BridgeGate");

		m_AutopsyLab			= gameLoad.LoadBoolean("AutopsyLab");
		m_SeeElevator			= gameLoad.LoadBoolean("SeeElevator");
		m_PlacedFuse			= gameLoad.LoadBoolean("PlacedFuse");

		m_StabCorpse			= gameLoad.LoadBoolean("StabCorpse");

		m_bUsedSwitch			= gameLoad.LoadBoolean("UsedSwitch");
 		m_bUsedMatches			= gameLoad.LoadBoolean("UsedMatches");
 		m_bUsedAx				= gameLoad.LoadBoolean("UsedAx");

		retireHatman			= gameLoad.LoadBoolean("retireHatman");
		itsTimeForFinalRoom		= gameLoad.LoadBoolean("itsTimeForFinalRoom");

		m_Music1				= gameLoad.LoadBoolean("Music1");
		m_Music2				= gameLoad.LoadBoolean("Music2");
		m_Music3				= gameLoad.LoadBoolean("Music3");
		
		// Restores only the highest music stage that had been reached.
		if (m_Music3)
			m_InGameMusic.setMusic(3);
		else if (m_Music2)
			m_InGameMusic.setMusic(2);
		else if (m_Music1)
			m_InGameMusic.setMusic(1);


		timeWithoutCollectingPage = gameLoad.LoadFloat("timeWithoutCollectingPage");
		
		m_LastEventTimer		= gameLoad.LoadFloat("LastEventTimer"); 

		string sTemp = gameLoad.LoadString("CurrentPUItem");
		if (sTemp=="Matches")
		{
			m_CurrentPUItem		= m_Matches;
		}
		else if (sTemp=="Flatbar")
		{
			m_CurrentPUItem		= m_Flatbar;
		}
		else if (sTemp=="Switch")
		{
			m_CurrentPUItem		= m_Switch;
		}
		else if (sTemp=="Hammer")
		{
			m_CurrentPUItem		= m_Hammer;
		}
		else if (sTemp=="Ax")
		{
			m_CurrentPUItem		= m_Ax;
		}
		else if (sTemp=="Cross")
		{
			m_CurrentPUItem		= m_Cross;
		}
		else m_CurrentPUItem	= null;


		// collect the rest of the weapons
		m_GoBetween.AddWeapon("2Flashlight");
		// The flashlight is always restored, and every other tool is restored only if its pickup
		// flag was saved as true.
		if (m_PickedUpFlatbar) { m_GoBetween.AddWeapon("3Flatbar"); }
		if (m_PickedUpSwitch) { m_GoBetween.AddWeapon("4AutopsySwitch"); }
		if (m_PickedUpFuse) { m_GoBetween.AddWeapon("5FuseGreen"); }
		if (m_PickedUpHammer) { m_GoBetween.AddWeapon("6Hammer"); }
		if (m_PickedUpAx) { m_GoBetween.AddWeapon("7Ax"); }
		if (m_PickedUpMatches) { m_GoBetween.AddWeapon("8Matches"); }
		if (m_PickedUpCross) { m_GoBetween.AddWeapon("9Cross"); }

		difficultiesByProgress();
	}
}
