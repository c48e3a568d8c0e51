/*
 * Binds named game actions to keys, axes and virtual axes in the sInput singleton, loads and saves
 * those bindings through PlayerPrefs, and each frame copies the resulting input into the GoBetween
 * component on the same GameObject. Bindings are kept in two PlayerPrefs namespaces: plain action
 * names for keyboard mode and "JS:"-prefixed names otherwise. Each stored value is tagged "key:",
 * "axis:" or "vaxis:" so the loaders know which kind of binding to restore. Start must run before
 * Update, because it fetches GoBetween and SequenceMgr and initializes sInput. Update also handles
 * weapon selection by number keys and by prev/next cycling, gated by item state read from
 * SequenceMgr.
 */
using UnityEngine;


//----------------------------------------------------------------------------
//
// InputHandler
//
//----------------------------------------------------------------------------
public class InputHandler : MonoBehaviour
{
    /// <summary>
    /// Must carry a SequenceMgr component; Start fetches it from here and Update dereferences it
    /// every frame.
    /// </summary>
    public Transform m_GameObjectRooms;

    /// <summary>
    /// Taken from this same GameObject in Start; receives the per-frame input values and weapon
    /// selections.
    /// </summary>
    private GoBetween m_GoBetween;

    /// <summary>
    /// Chooses the PlayerPrefs namespace in SetKey, SetAxis and SetVirtualAxis: plain action names
    /// when true, "JS:" plus the name when false. Start overwrites this initial value from the
    /// "UseKeyboard" preference.
    /// </summary>
    private bool m_bUseKeyboard = true;
    /// <summary>
    /// Applied only to the vertical axis, and only in keyboard mode; see Update.
    /// </summary>
    private bool m_bInvert;
    /// <summary>
    /// Set only at the end of Start, after every binding is in place; reported by IsInitialized.
    /// </summary>
    private bool m_bInit;

    /// <summary>
    /// Read every frame for end-of-game state and for whether each item has been picked up and not
    /// yet used.
    /// </summary>
    private SequenceMgr m_Sequence;

    #region Members
  
    //------------------------------------------------------------------------

    public void Start()
    {
        // Initialize members
        m_GoBetween = GetComponent<GoBetween>();
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();

        // Initialize the input singleton
        sInput.Init();

        // Get whether we should use the KEYBOARD_Player moving
        string strUseKeyboard = PlayerPrefs.GetString("UseKeyboard", "true");
        // Any stored value other than exactly "true" selects joystick mode; a missing preference
        // defaults to "true", so a fresh install starts in keyboard mode.
        m_bUseKeyboard = (strUseKeyboard == "true");
        // The mode has to be decided before these SetKey calls, because SetKey reads
        // m_bUseKeyboard to choose which PlayerPrefs namespace to search. Each default passed here
        // is used only when no stored binding exists for that action.
        if (m_bUseKeyboard == true)
        {
            // VERY HARD CODED!
            SetKey("StrafeLeft", "A");		// This must be "A"
            SetKey("StrafeRight", "D");		// This must be "D"
            SetKey("Forward", "W");		    // This must be "W"
            SetKey("Backward", "S");		// This must be "S"
            SetKey("LeanLeft", "Q");
            SetKey("LeanRight", "E");
            SetKey("Crouch", "C");
            SetKey("Jump", KeyCode.Space);	// This must be "Space"
            SetKey("PrevWeapon", KeyCode.PageUp);
            SetKey("NextWeapon", KeyCode.PageDown);
            SetKey("Inventory", KeyCode.I);
            SetKey("Journal", KeyCode.J);
            SetKey("Enter", KeyCode.Mouse0);
            SetKey("Zoom", KeyCode.Mouse1);
            SetKey("Run", KeyCode.LeftShift);
            SetKey("VoiceOverToggle", "V");
            SetKey("VoiceOverPlay", "P");
            SetKey("PrevPage", KeyCode.LeftArrow);
            SetKey("NextPage", KeyCode.RightArrow);
            
            SetKey("Flashlight", KeyCode.F);
            // The four virtual axes are bound directly through sInput, not through SetVirtualAxis,
            // so in keyboard mode stored "vaxis:" entries for them are not read here. Move
            // combines the Backward and Forward keys, and Strafe combines StrafeLeft and
            // StrafeRight.
            sInput.SetKeyVirtualAxis("Move", "Backward", "Forward");
            sInput.SetKeyVirtualAxis("Strafe", "StrafeLeft", "StrafeRight");
            sInput.SetAxisVirtualAxis("Horizontal", "Mouse X", false);
            sInput.SetAxisVirtualAxis("Vertical", "Mouse Y", false);
        }
        else
        {
            // Every action defaults to "key:None" here, so in joystick mode an action only gets a
            // real binding if a "JS:" entry was stored, for example by Save.
            SetKey("StrafeLeft", KeyCode.None);
            SetKey("StrafeRight", KeyCode.None);
            SetKey("Forward", KeyCode.None);
            SetKey("Backward", KeyCode.None);
            SetKey("LeanLeft", KeyCode.None);
            SetKey("LeanRight", KeyCode.None);
            SetKey("Crouch", KeyCode.None);
            SetKey("Jump", KeyCode.None);
            SetKey("PrevWeapon", KeyCode.None);
            SetKey("NextWeapon", KeyCode.None);
            SetKey("Inventory", KeyCode.None);
            SetKey("Journal", KeyCode.None);
            SetKey("Enter", KeyCode.None);
            SetKey("Zoom", KeyCode.None);
            SetKey("Run", KeyCode.None);
            SetKey("VoiceOverToggle", KeyCode.None);
            SetKey("VoiceOverPlay", KeyCode.None);
            SetKey("PrevPage", KeyCode.None);
            SetKey("NextPage", KeyCode.None);
            SetKey("MouseUp", KeyCode.None);
            SetKey("MouseDown", KeyCode.None);
            SetKey("MouseLeft", KeyCode.None);
            SetKey("MouseRight", KeyCode.None);
            SetKey("Flashlight", KeyCode.None);

            // With no stored "JS:Move", the value is "vaxis:None", which is stripped to "None" and
            // passed to sInput.SetAxisVirtualAxis. A stored "key:" or "axis:" entry rebinds the
            // action as a key or an axis instead.
            SetVirtualAxis("Move", "None");
            SetVirtualAxis("Strafe", "None");
            SetVirtualAxis("Horizontal", "None");
            SetVirtualAxis("Vertical", "None");
        }

        // Get whether to invert the mouse movement
        string strInvert = PlayerPrefs.GetString("InvertMouse", "false");
        // Inversion is enabled only by the exact string "true"; the default is "false".
        m_bInvert = (strInvert == "true");

        // Forbid the numerate keys
        sInput.ForbidKey(KeyCode.Alpha1);
        sInput.ForbidKey(KeyCode.Alpha2);
        sInput.ForbidKey(KeyCode.Alpha3);
        sInput.ForbidKey(KeyCode.Alpha4);
        sInput.ForbidKey(KeyCode.Alpha5);
        sInput.ForbidKey(KeyCode.Alpha6);
        sInput.ForbidKey(KeyCode.Alpha7);
        sInput.ForbidKey(KeyCode.Alpha8);
        sInput.ForbidKey(KeyCode.Alpha9);
        sInput.ForbidKey(KeyCode.Escape);

        m_bInit = true;
    }

    //--------------------------------------------------------------------------

    public bool GetInvertMouse()
    {
        return m_bInvert;
    }

    //--------------------------------------------------------------------------

    public void SetInvertMouse(bool bInvert)
    {
        // Updates the in-memory flag and the "InvertMouse" preference; this method does not call
        // PlayerPrefs.Save itself.
        m_bInvert = bInvert;
        string strInvert = "true";
        if (bInvert == false)
            strInvert = "false";

        PlayerPrefs.SetString("InvertMouse", strInvert);
    }

    //--------------------------------------------------------------------------

    public bool GetUseKeyboard()
    {
        return m_bUseKeyboard;
    }

    //--------------------------------------------------------------------------

    public void SetUseKeyboard(bool bUseKeyboard)
    {
        // The flag is assigned before the SetKey and SetVirtualAxis calls below because they read
        // it to pick the prefs namespace; assigning it afterwards would load the bindings of the
        // previous mode.
        m_bUseKeyboard = bUseKeyboard;

        string strUseKeyboard = "true";
        if (m_bUseKeyboard == false)
            strUseKeyboard = "false";

        PlayerPrefs.SetString("UseKeyboard", strUseKeyboard);

        // Rebuilds every binding for the new mode in the same way as Start; stored bindings for
        // the new mode override these defaults.
        if (m_bUseKeyboard == true)
        {
            SetKey("StrafeLeft", "A");		// This must be "A"
            SetKey("StrafeRight", "D");		// This must be "D"
            SetKey("Forward", "W");		    // This must be "W"
            SetKey("Backward", "S");		// This must be "S"
            SetKey("LeanLeft", "Q");
            SetKey("LeanRight", "E");
            SetKey("Crouch", "C");
            SetKey("Jump", KeyCode.Space);	// This must be "Space"
            SetKey("PrevWeapon", KeyCode.PageUp);
            SetKey("NextWeapon", KeyCode.PageDown);
            SetKey("Inventory", KeyCode.I);
            SetKey("Journal", KeyCode.J);
            SetKey("Enter", KeyCode.Mouse0);
            SetKey("Zoom", KeyCode.Mouse1);
            SetKey("Run", KeyCode.LeftShift);
            SetKey("VoiceOverToggle", "V");
            SetKey("VoiceOverPlay", "P");
            SetKey("PrevPage", KeyCode.LeftArrow);
            SetKey("NextPage", KeyCode.RightArrow);
            // Passing "F" gives the same default as KeyCode.F in Start, because the KeyCode
            // overload converts to the enum name.
            SetKey("Flashlight", "F");

            sInput.SetAxisVirtualAxis("Horizontal", "Mouse X", false);
            sInput.SetAxisVirtualAxis("Vertical", "Mouse Y", false);
            sInput.SetKeyVirtualAxis("Move", "Backward", "Forward");
            sInput.SetKeyVirtualAxis("Strafe", "StrafeLeft", "StrafeRight");
        }
        else
        {
            SetKey("StrafeLeft", KeyCode.None);
            SetKey("StrafeRight", KeyCode.None);
            SetKey("Forward", KeyCode.None);
            SetKey("Backward", KeyCode.None);
            SetKey("LeanLeft", KeyCode.None);
            SetKey("LeanRight", KeyCode.None);
            SetKey("Crouch", KeyCode.None);
            SetKey("Jump", KeyCode.None);
            SetKey("PrevWeapon", KeyCode.None);
            SetKey("NextWeapon", KeyCode.None);
            SetKey("Inventory", KeyCode.None);
            SetKey("Journal", KeyCode.None);
            SetKey("Enter", KeyCode.None);
            SetKey("Zoom", KeyCode.None);
            SetKey("Run", KeyCode.None);
            SetKey("VoiceOverToggle", KeyCode.None);
            SetKey("VoiceOverPlay", KeyCode.None);
            SetKey("PrevPage", KeyCode.None);
            SetKey("NextPage", KeyCode.None);

            SetVirtualAxis("Move", "None");
            SetVirtualAxis("Strafe", "None");
            SetVirtualAxis("Horizontal", "None");
            SetVirtualAxis("Vertical", "None");
        }

        // Get whether to invert the mouse movement
        string strInvert = PlayerPrefs.GetString("InvertMouse", "false");
        // Re-read from PlayerPrefs, which SetInvertMouse and Save both keep in step with
        // m_bInvert.
        m_bInvert = (strInvert == "true");
    }

    //--------------------------------------------------------------------------

    public bool IsInitialized()
    {
        return m_bInit;
    }

    //--------------------------------------------------------------------------

    public void SetKey(string action, KeyCode defValue)
    {
        // Converts the KeyCode to its enum name and delegates to the string overload; for example,
        // KeyCode.Space becomes "Space" and KeyCode.None becomes "None".
        SetKey(action, defValue.ToString());
    }

    //--------------------------------------------------------------------------

	public void SetKey(string action, string defValue)
	{
        // Get the action from the PlayerPrefs if it exists
        string strAction;
        // Looks up the stored binding under the action name, or under "JS:" plus the name in
        // joystick mode, and falls back to "key:" plus the default. Example: in keyboard mode with
        // no stored "Jump", the result is "key:Space", which is stripped to "Space" and reaches
        // sInput.SetKey("Jump", "Space").
        if (m_bUseKeyboard == true)
            strAction = PlayerPrefs.GetString(action, "key:" + defValue);
        else
            strAction = PlayerPrefs.GetString("JS:" + action, "key:" + defValue);

        // Set the inputed action that we need
        if (strAction.Length > 4 && strAction.Substring(0, 4) == "key:")
        {
            // If there is such a key place it in
            strAction = strAction.Substring(4, strAction.Length - 4);
        }
        else if (strAction.Length > 5 && strAction.Substring(0, 5) == "axis:")
        {
            // If there is not a key place in the axis then
            sInput.SetAxis(action, strAction.Substring(5, strAction.Length - 5), false);
            // A stored "axis:" entry rebinds the action as an axis instead of a key, so the key
            // binding below must be skipped.
            return;
        }

        // Set the key
        sInput.SetKey(action, strAction);
    }

    //--------------------------------------------------------------------------

    public void SetAxis(string action, string defValue)
    {
        // Get the action from the PlayerPrefs if it exists
        string strAction;
        // Uses the same lookup as SetKey, but with an "axis:" default. A stored "key:" or "vaxis:"
        // entry overrides the requested kind, and a value matching none of the three prefixes is
        // bound as an axis name as it stands.
        if (m_bUseKeyboard == true)
            strAction = PlayerPrefs.GetString(action, "axis:" + defValue);
        else
            strAction = PlayerPrefs.GetString("JS:" + action, "axis:" + defValue);

        // Set the inputed action that we need
        if (strAction.Length > 5 && strAction.Substring(0, 5) == "axis:")
        {
            // If there is such a key place it in
            strAction = strAction.Substring(5, strAction.Length - 5);
        }
        else if (strAction.Length > 4 && strAction.Substring(0, 4) == "key:")
        {
            // Set the key
            sInput.SetKey(action, strAction.Substring(4, strAction.Length - 4));
            return;
        }
        else if (strAction.Length > 6 && strAction.Substring(0, 6) == "vaxis:")
        {
            // Set the key
            sInput.SetAxisVirtualAxis(action, strAction.Substring(6, strAction.Length - 6), false);
            return;
        }

        // Set the key
        sInput.SetAxis(action, strAction, false);
    }

    //--------------------------------------------------------------------------

    public void SetVirtualAxis(string action, string defValue)
    {
        // Get the action from the PlayerPrefs if it exists
        string strAction;
        // Uses the same lookup pattern with a "vaxis:" default. Each branch handles one of the
        // three prefixes that Save writes, so a stored entry can turn a virtual axis into a plain
        // key or axis.
        if (m_bUseKeyboard == true)
            strAction = PlayerPrefs.GetString(action, "vaxis:" + defValue);
        else
            strAction = PlayerPrefs.GetString("JS:" + action, "vaxis:" + defValue);

        // Set the inputed action that we need
        if (strAction.Length > 6 && strAction.Substring(0, 6) == "vaxis:")
        {
            // If there is such a key place it in
            strAction = strAction.Substring(6, strAction.Length - 6);
        }
        else if (strAction.Length > 4 && strAction.Substring(0, 4) == "key:")
        {
            // Set the key
            sInput.SetKey(action, strAction.Substring(4, strAction.Length - 4)); 
            return;
        }
        else if (strAction.Length > 5 && strAction.Substring(0, 5) == "axis:")
        {
            // Set the key
            sInput.SetAxis(action, strAction.Substring(5, strAction.Length - 5), false);
            return;
        }

        // Set the key
        sInput.SetAxisVirtualAxis(action, strAction, false);
    }

    //--------------------------------------------------------------------------

    public void ChangeKey(string action, string value)
    {
        // Rebinds in sInput only; nothing reaches PlayerPrefs until Save walks the current
        // bindings.
        sInput.SetKey(action, value);
    }

    //--------------------------------------------------------------------------

    public void ChangeAxis(string action, string value)
    {
        // Like ChangeKey, this leaves PlayerPrefs untouched until Save runs.
        sInput.SetAxis(action, value, false);
    }

    //--------------------------------------------------------------------------

    public void Save()
    {
        // Set the virtual axes
        for (int i = 0; i < sInput.GetVirtualAxesCount(); i++)
        {
            // Each binding is written back with the prefix its loader expects, so the next SetKey,
            // SetAxis or SetVirtualAxis call restores the same kind of binding. Example: Move
            // bound to an input named X is stored as "Move" = "vaxis:X" in keyboard mode, or as
            // "JS:Move" = "vaxis:X" otherwise.
            string action = sInput.GetVirtualAxisAction(i);
            string input = sInput.GetInputName(action);

            if (m_bUseKeyboard == true)
            {
                // In keyboard mode, Horizontal and Vertical are not stored; in joystick mode every
                // virtual axis is stored.
                if (action != "Horizontal" && action != "Vertical")
                    PlayerPrefs.SetString(action, "vaxis:" + input);
            }
            else
            {
                PlayerPrefs.SetString("JS:" + action, "vaxis:" + input);
            }
        }

        // Set the keys
        for (int i = 0; i < sInput.GetKeyCount(); i++)
        {
            string action = sInput.GetKeyAction(i);
            string input = sInput.GetInputName(action);

            if (m_bUseKeyboard == true)
                PlayerPrefs.SetString(action, "key:" + input);
            else
                PlayerPrefs.SetString("JS:" + action, "key:" + input);
        }

        // Set the axis
        for (int i = 0; i < sInput.GetAxesCount(); i++)
        {
            string action = sInput.GetAxisAction(i);
            string input = sInput.GetInputName(action);

            if (m_bUseKeyboard == true)
                PlayerPrefs.SetString(action, "axis:" + input);
            else
                PlayerPrefs.SetString("JS:" + action, "axis:" + input);
        }

        // Set whether to invert the mouse
        string strInvert = "true";
        if (m_bInvert == false)
            strInvert = "false";
        PlayerPrefs.SetString("InvertMouse", strInvert);

        // Set whether to use the keyboard
        string strUseKeyboard = "false";
        if (m_bUseKeyboard == true)
            strUseKeyboard = "true";
        PlayerPrefs.SetString("UseKeyboard", strUseKeyboard);

        // Clean up some keys
        PlayerPrefs.DeleteKey("Inv1");
        PlayerPrefs.DeleteKey("Inv2");
        PlayerPrefs.DeleteKey("Inv3");
        PlayerPrefs.DeleteKey("Inv4");
        PlayerPrefs.DeleteKey("Inv5"); 
        PlayerPrefs.DeleteKey("Inv6");
        PlayerPrefs.DeleteKey("Inv7");
        PlayerPrefs.DeleteKey("Inv8");
        PlayerPrefs.DeleteKey("Inv9");

            // Save the values
        PlayerPrefs.Save();
    }

    //--------------------------------------------------------------------------
    // Update is called once per frame

    public void Update()
    {
        bool bMenuOn = m_GoBetween.GetMenuOn();
        bool bGameOn = m_GoBetween.GetGameOn();
        // The cursor stays locked unless a menu is open while the game is not running. For
        // example, menu on with game off unlocks it, but menu on during play keeps it locked.
        Screen.lockCursor = (bMenuOn == false || bGameOn == true);

        // While GetDead is true, nothing below is pushed into GoBetween and weapon selection is
        // skipped.
        if (m_GoBetween.GetDead() == false)
        {
            // Get the input from this singleton
            m_GoBetween.SetHorizAxis(sInput.Get("Horizontal"));

            float fVertical = sInput.Get("Vertical");
            // Inversion applies only in keyboard mode. For example, a vertical reading of 0.3
            // becomes -0.3 when m_bInvert is set, but stays 0.3 in joystick mode.
            if (m_bUseKeyboard == true && m_bInvert == true)
                fVertical = -fVertical;
            m_GoBetween.SetVertAxis(fVertical);

            // Enter and Jump use GetKeyDown and report only the frame in which the press starts;
            // the other actions use GetKey and report true for as long as they are held.
            m_GoBetween.SetEnterDown(sInput.GetKeyDown("Enter"));
            m_GoBetween.SetForward(sInput.GetKey("Forward"));
            m_GoBetween.SetBackward(sInput.GetKey("Backward"));
            m_GoBetween.SetStrafeLeft(sInput.GetKey("StrafeLeft"));
            m_GoBetween.SetStrafeRight(sInput.GetKey("StrafeRight"));
            m_GoBetween.SetLeanLeft(sInput.GetKey("LeanLeft"));
            m_GoBetween.SetLeanRight(sInput.GetKey("LeanRight"));
            m_GoBetween.SetCrouch(sInput.GetKey("Crouch"));
            m_GoBetween.SetJump(sInput.GetKeyDown("Jump"));
            m_GoBetween.SetZoom(sInput.GetKey("Zoom"));
            m_GoBetween.SetRun(sInput.GetKey("Run"));

            //////////////////////////////////////////////////////////

            if (m_Sequence.IsEndOfGame() == false)
            {
                // Cleared each frame before any SelectWeapon call below.
                m_GoBetween.ClearSelectedWeaponFlag();

                // The Flashlight action toggles between slots 2 and 1: from slot 2 it selects 1,
                // and from any other slot it selects 2.
                if (sInput.GetKeyDown("Flashlight") == true)
                {
                    if (m_GoBetween.GetCurrentWeapon() == 2)
                        m_GoBetween.SelectWeapon(1);
                    else
                        m_GoBetween.SelectWeapon(2);
                }

                // Slots 1 and 2 are always selectable. Slots 3 to 9 require their item to be
                // picked up and not yet used, tested with the same SequenceMgr conditions as the
                // cycling switches below.
                if (Input.GetKeyDown(KeyCode.Alpha1))
                    m_GoBetween.SelectWeapon(1);

                if (Input.GetKeyDown(KeyCode.Alpha2))
                    m_GoBetween.SelectWeapon(2);

                if (m_Sequence.GetPickedUpFlatbar() == true && m_Sequence.GetUsedFlatbar() == false && Input.GetKeyDown(KeyCode.Alpha3))
                    m_GoBetween.SelectWeapon(3);

                if (m_Sequence.GetPickedUpSwitch() == true && m_Sequence.GetUsedSwitch() == false && Input.GetKeyDown(KeyCode.Alpha4))
                    m_GoBetween.SelectWeapon(4);

                if (m_Sequence.GetPickedUpFuse() == true && m_Sequence.GetPlacedFuse() == false && Input.GetKeyDown(KeyCode.Alpha5))
                    m_GoBetween.SelectWeapon(5);

                if (m_Sequence.GetPickedUpHammer() == true && m_Sequence.GetBridgeGate() == false && Input.GetKeyDown(KeyCode.Alpha6))
                    m_GoBetween.SelectWeapon(6);

                if (m_Sequence.GetPickedUpAx() == true && m_Sequence.GetUsedAx() == false && Input.GetKeyDown(KeyCode.Alpha7))
                    m_GoBetween.SelectWeapon(7);

				if (m_Sequence.GetPickedUpMatches() == true && m_Sequence.GetUsedMatches() == false && Input.GetKeyDown(KeyCode.Alpha8))
					m_GoBetween.SelectWeapon(8);

				if (m_Sequence.GetPickedUpCross() == true && m_Sequence.GetStabbedCorpse() == false && Input.GetKeyDown(KeyCode.Alpha9))
					m_GoBetween.SelectWeapon(9);

                // Steps backwards from the current slot, wrapping from 1 to 9, until it reaches a
                // selectable slot. Slots 1 and 2 always match, so the loop ends within nine steps.
                // Example: at slot 1 with only the flatbar (slot 3) held and unused, slots 9 down
                // to 4 are rejected and 3 is accepted.
                if (sInput.GetKeyDown("PrevWeapon") == true)
                {
                    int nCurWeapon = m_GoBetween.GetCurrentWeapon();
                    bool bFound = false;
                    while (bFound == false)
                    {
                        nCurWeapon--;
                        if (nCurWeapon < 1)
                            nCurWeapon = 9;

                        // These conditions must stay identical to those guarding the number keys
                        // above and to the NextWeapon switch below; otherwise cycling and direct
                        // selection will offer different slots.
                        switch (nCurWeapon)
                        {
                            case 1:
                            case 2:
                                bFound = true;
                                break;
                            case 3:
                                bFound = (m_Sequence.GetPickedUpFlatbar() == true && m_Sequence.GetUsedFlatbar() == false);
                                break;
                            case 4:
                                bFound = (m_Sequence.GetPickedUpSwitch() == true && m_Sequence.GetUsedSwitch() == false);
                                break;
                            case 5:
                                bFound = (m_Sequence.GetPickedUpFuse() == true && m_Sequence.GetPlacedFuse() == false);
                                break;
                            case 6:
                                bFound = (m_Sequence.GetPickedUpHammer() == true && m_Sequence.GetBridgeGate() == false);
                                break;
                            case 7:
                                bFound = (m_Sequence.GetPickedUpAx() == true && m_Sequence.GetUsedAx() == false);
                                break;
                            case 8:
                                bFound = (m_Sequence.GetPickedUpMatches() == true && m_Sequence.GetUsedMatches() == false);
                                break;
                            case 9:
								bFound = (m_Sequence.GetPickedUpCross() == true && m_Sequence.GetStabbedCorpse() == false);
                                break;
                        }
                    }
                    if (nCurWeapon != m_GoBetween.GetCurrentWeapon())
                        m_GoBetween.SelectWeapon(nCurWeapon);
                }

                if (sInput.GetKeyDown("NextWeapon") == true)
                {
                    // Mirrors the PrevWeapon search, stepping forwards and wrapping from 9 to 1.
                    // Example: at slot 9 the first step wraps to 1, which always matches.
                    int nCurWeapon = m_GoBetween.GetCurrentWeapon();
                    bool bFound = false;
                    while (bFound == false)
                    {
                        nCurWeapon++;
                        if (nCurWeapon > 9)
                            nCurWeapon = 1;

                        switch (nCurWeapon)
                        {
                            case 1:
                            case 2:
                                bFound = true;
                                break;
                            case 3:
                                bFound = (m_Sequence.GetPickedUpFlatbar() == true && m_Sequence.GetUsedFlatbar() == false);
                                break;
                            case 4:
                                bFound = (m_Sequence.GetPickedUpSwitch() == true && m_Sequence.GetUsedSwitch() == false);
                                break;
                            case 5:
                                bFound = (m_Sequence.GetPickedUpFuse() == true && m_Sequence.GetPlacedFuse() == false);
                                break;
                            case 6:
                                bFound = (m_Sequence.GetPickedUpHammer() == true && m_Sequence.GetBridgeGate() == false);
                                break;
                            case 7:
                                bFound = (m_Sequence.GetPickedUpAx() == true && m_Sequence.GetUsedAx() == false);
                                break;
                            case 8:
                                bFound = (m_Sequence.GetPickedUpMatches() == true && m_Sequence.GetUsedMatches() == false);
                                break;
                            case 9:
								bFound = (m_Sequence.GetPickedUpCross() == true && m_Sequence.GetStabbedCorpse() == false);
                                break;
                        }
            }

                    if (nCurWeapon != m_GoBetween.GetCurrentWeapon())
                        m_GoBetween.SelectWeapon(nCurWeapon);
                }
            }
        }
    }

    #endregion // Members 
}
