// The settings, controls and credits pages (jobs 5, 7, 8): what their scripts read beyond the
// layout BuildMenus gives them.
using UnityEngine;

public static partial class Scene
{
	// Key labels show their key names through the language table (ControlInputGUI strips the
	// marker a name without an entry comes back with)
	static void BuildMenuPages(GameObject menus)
	{
		foreach (ControlInputGUI key in menus.GetComponentsInChildren<ControlInputGUI>(true))
		{
			key.m_Translate = true;
		}
	}
}
