/*
 * Shows and hides inventory icons. Each item has a flag that is set when it is obtained, and
 * Update activates an icon's GameObject only while the panel is open and that flag is set. The Add
 * methods set those flags, the Used methods switch on a StaticInventoryItem overlay for an item,
 * and the dirty flag limits the SetActive pass to frames where something changed. Start looks up
 * GoBetween and SequenceMgr by GameObject name, and Update depends on both. SaveGameState and
 * LoadGameState store and restore the flags and overlay states through a SaveGame object under
 * fixed key names.
 */
using UnityEngine;

//----------------------------------------------------------------------------
//
// InventoryGUI
//
//----------------------------------------------------------------------------
public class InventoryGUI : MonoBehaviour
{
    /// <summary>
    /// Shown whenever the panel is open, regardless of which items are held.
    /// </summary>
    public GameObject m_Empty;
    public GameObject m_Flashlight;
    public GameObject m_Flatbar;
    public GameObject m_Switch;
    public GameObject m_Fuse;
    public GameObject m_Hammer;
    public GameObject m_Ax;
    public GameObject m_Matches;
    public GameObject m_Cross;

    /// <summary>
    /// When this object's GameObject is inactive, Update sets m_bFlashlightOn.
    /// </summary>
    public Transform m_PUIFlashlight;

    /// <summary>
    /// Being public, these can also be set from the Inspector or from other scripts; each one gates
    /// a single icon together with m_bOn.
    /// </summary>
    public bool m_bFlashlightOn;
    public bool m_bFlatbarOn;
    public bool m_bSwitchOn;
    public bool m_bFuseOn;
    public bool m_bHammerOn;
    public bool m_bAxOn;
    public bool m_bMatchesOn;
    public bool m_bCrossOn;
    /// <summary>
    /// True while the inventory panel is open; toggled in Update.
    /// </summary>
    public bool m_bOn;

    /// <summary>
    /// Starts true so that the first frame in which Update runs its body syncs every icon with the
    /// flags.
    /// </summary>
    public bool m_bDirty = true;

    private GoBetween m_GoBetween;
    private SequenceMgr m_Sequence;

    #region Members

    //------------------------------------------------------------------------

    public void Start()
    {
        // Requires GameObjects named "_FPSPlayer" and "GameObjectRooms" in the scene; Find returns
        // null otherwise, and the GetComponent call then throws.
        m_GoBetween = GameObject.Find("_FPSPlayer").GetComponent<GoBetween>();
        m_Sequence = GameObject.Find("GameObjectRooms").GetComponent<SequenceMgr>();
    }

    //------------------------------------------------------------------------

    public void AddFlatbar()
    {
        // Each Add method only sets a flag and marks the object dirty; the icon appears on the
        // next Update in which the panel is open.
        m_bFlatbarOn = true;
        m_bDirty = true;
    }

    //------------------------------------------------------------------------

    public void AddSwitch()
    {
        m_bSwitchOn = true;
        m_bDirty = true;
    }

    //------------------------------------------------------------------------

    public void AddFuse()
    {
        m_bFuseOn = true;
        m_bDirty = true;
    }

    //------------------------------------------------------------------------

    public void AddHammer()
    {
        m_bHammerOn = true;
        m_bDirty = true;
    }

    //------------------------------------------------------------------------

    public void AddAx()
    {
        m_bAxOn = true;
        m_bDirty = true;
    }

    //------------------------------------------------------------------------
 
	public void AddMatches()
	{
		m_bMatchesOn = true;
		m_bDirty = true;
	}

	//------------------------------------------------------------------------
 
	public void AddCross()
	{
		m_bCrossOn = true;
		m_bDirty = true;
	}

	//------------------------------------------------------------------------
 
	public void UsedFlatbar()
    {
        // Each Used method marks the item's icon with an overlay while keeping it in the
        // inventory. It requires the icon object to carry a StaticInventoryItem.
        StaticInventoryItem item = (StaticInventoryItem)m_Flatbar.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(true);
    }

    //------------------------------------------------------------------------

    public void UsedSwitch()
    {
        StaticInventoryItem item = (StaticInventoryItem)m_Switch.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(true);
    }

    //------------------------------------------------------------------------

    public void UsedFuse()
    {
        StaticInventoryItem item = (StaticInventoryItem)m_Fuse.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(true);
    }

    //------------------------------------------------------------------------

    public void UsedHammer()
    {
        StaticInventoryItem item = (StaticInventoryItem)m_Hammer.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(true);
    }

    //------------------------------------------------------------------------

    public void UsedAx()
    {
        StaticInventoryItem item = (StaticInventoryItem)m_Ax.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(true);
    }

    //------------------------------------------------------------------------
 
	public void UsedMatches()
	{
		StaticInventoryItem item = (StaticInventoryItem)m_Matches.GetComponent(typeof(StaticInventoryItem));
		item.SetDrawOverlay(true);
	}

	//------------------------------------------------------------------------
 
	public void UsedCross()
	{
		StaticInventoryItem item = (StaticInventoryItem)m_Cross.GetComponent(typeof(StaticInventoryItem));
		item.SetDrawOverlay(true);
	}

	//------------------------------------------------------------------------
 
    // Update is called once per frame
    public void Update()
    {
        // The body runs while the game is on and either the player is alive before the end of the
        // game, or the panel is still open. Example: if the player dies with the panel open, m_bOn
        // keeps the body running, the toggle below closes the panel, and from the next frame the
        // outer test fails, so the panel stays closed.
        if (m_GoBetween.GetGameOn() == true && ((m_GoBetween.GetDead() == false && m_Sequence.IsEndOfGame() == false) || m_bOn == true))
        {
            // Combined with the outer test, death or end of game can only close the panel, never
            // open it, because the body does not run when the panel is already closed in those
            // states.
            if (m_GoBetween.GetDead() == true || m_Sequence.IsEndOfGame() == true || sInput.GetKeyDown("Inventory"))
            {
                m_bOn = !m_bOn;
                m_bDirty = true;
            }

            // Nothing in this class sets m_bFlashlightOn back to false, so once set it stays true;
            // LoadGameState also forces it to true.
            if (m_bFlashlightOn == false && m_PUIFlashlight.gameObject.activeSelf == false)
            {
                m_bFlashlightOn = true;
                m_bDirty = true;
            }

            // SetActive runs only when m_bDirty is set, which happens through an Add method, a
            // toggle or a load. Changes made directly to the public flags from outside take effect
            // only once something else marks the object dirty.
            if (m_bDirty == true)
            {
                m_Empty.SetActive(m_bOn);
                m_Flashlight.SetActive(m_bOn && m_bFlashlightOn);
                m_Flatbar.SetActive(m_bOn && m_bFlatbarOn);
                m_Switch.SetActive(m_bOn && m_bSwitchOn);
                m_Fuse.SetActive(m_bOn && m_bFuseOn);
                m_Hammer.SetActive(m_bOn && m_bHammerOn);
                m_Ax.SetActive(m_bOn && m_bAxOn);
                m_Matches.SetActive(m_bOn && m_bMatchesOn);
                m_Cross.SetActive(m_bOn && m_bCrossOn);

                m_bDirty = false;
            }
        }
    }

    #endregion // Members 


    //////////////////////////////////////////////////////////////////////////
    // Save / Load

    //------------------------------------------------------------------------

    public void SaveGameState(SaveGame gameSave)
    {
        // Save important members
        gameSave.SaveBoolean("On", m_bOn);
        // These key names must match the ones read in LoadGameState. m_bFlashlightOn is not saved;
        // loading sets it to true.
        gameSave.SaveBoolean("FlatbarOn", m_bFlatbarOn);
        gameSave.SaveBoolean("SwitchOn", m_bSwitchOn);
        gameSave.SaveBoolean("FuseOn", m_bFuseOn);
        gameSave.SaveBoolean("HammerOn", m_bHammerOn);
        gameSave.SaveBoolean("AxOn", m_bAxOn);
        gameSave.SaveBoolean("MatchesOn", m_bMatchesOn);
        gameSave.SaveBoolean("CrossOn", m_bCrossOn);

        // Overlay state is read from each icon's StaticInventoryItem, so the flags and overlays of
        // all seven items are saved and restored together.
        StaticInventoryItem item = (StaticInventoryItem)m_Flatbar.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Flatbar:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Switch.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Switch:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Fuse.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Fuse:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Hammer.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Hammer:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Ax.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Ax:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Matches.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Matches:Overlay", item.GetDrawOverlay());

        item = (StaticInventoryItem)m_Cross.GetComponent(typeof(StaticInventoryItem));
        gameSave.SaveBoolean("Cross:Overlay", item.GetDrawOverlay());
    }

    //------------------------------------------------------------------------

    public void LoadGameState(SaveGame gameLoad)
    {
        // Load important members
        m_bOn = gameLoad.LoadBoolean("On");
        // Not read from the save, so the flashlight icon is always enabled after a load.
        m_bFlashlightOn = true;
        m_bFlatbarOn = gameLoad.LoadBoolean("FlatbarOn");
        m_bSwitchOn = gameLoad.LoadBoolean("SwitchOn");
        m_bFuseOn = gameLoad.LoadBoolean("FuseOn");
        m_bHammerOn = gameLoad.LoadBoolean("HammerOn");
        m_bAxOn = gameLoad.LoadBoolean("AxOn");
        m_bMatchesOn = gameLoad.LoadBoolean("MatchesOn");
        m_bCrossOn = gameLoad.LoadBoolean("CrossOn");

        StaticInventoryItem item = (StaticInventoryItem)m_Flatbar.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Flatbar:Overlay"));

        item = (StaticInventoryItem)m_Switch.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Switch:Overlay"));

        item = (StaticInventoryItem)m_Fuse.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Fuse:Overlay"));

        item = (StaticInventoryItem)m_Hammer.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Hammer:Overlay"));

        item = (StaticInventoryItem)m_Ax.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Ax:Overlay"));

        item = (StaticInventoryItem)m_Matches.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Matches:Overlay"));

        item = (StaticInventoryItem)m_Cross.GetComponent(typeof(StaticInventoryItem));
        item.SetDrawOverlay(gameLoad.LoadBoolean("Cross:Overlay"));

        // Marks the object dirty so the next Update that runs its body reapplies every icon's
        // visibility from the loaded flags.
        m_bDirty = true;
    }
}
