/*
 * Reports whether the main menu is on and showing the page numbered menuId, using MainMenu on _HUD
 * and GoBetween on _FPSPlayer, both looked up in Start.
 */
using UnityEngine;

public class ShowHide : MonoBehaviour {
    public int menuId;
	private MainMenu pMenu;
	private GoBetween m_GoBetween;
	// Use this for initialization
	void Start () {
        GameObject pMenuItem = GameObject.Find("_HUD");
        if (pMenuItem != null)
        {
           pMenu = pMenuItem.GetComponent<MainMenu>();
        }
        else
        {
            pMenu = null;
        }
        pMenuItem = GameObject.Find("_FPSPlayer");
        if (pMenuItem != null)
        {
            m_GoBetween = pMenuItem.GetComponent<GoBetween>();
        }
        else
        {
            m_GoBetween = null;
        }
	}

	public bool GetShow()
	{
		// If either object was missing in Start, this always returns false.
		if (pMenu != null && m_GoBetween != null)
		{
			int nCurrentMenu = pMenu.getCurrentMenu();
			return (m_GoBetween.GetMenuOn() == true && nCurrentMenu == menuId);
		}
		return false;
	}
}
