using UnityEngine;

public class SerialNumberEntry : MonoBehaviour
{
    public Rect windowRect = new Rect (20, 20, 360, 75);
    public string serial = string.Empty;
    // Keys must be between 0 and 32 - the maximum number of keys you can have
	// We have 4 keys for 4 variations on validation so they can't be sniffed
    public uint[] myBaseKeys = new uint[4];
    public bool validProduct;
    private bool bSteam = true;
    private bool bDesura = false;
    private bool bPS3 = false;
 
    public byte checkKey = (byte)0;
    public Transform m_DemoName;

    private GameObject pMainMenus;
    private bool bActivate = false;
    
    //===============================
	// OnStart
	//===============================
    public void Start()
    {

        // Set up the keys for use BEFORE init

        myBaseKeys[0] = (uint)1;
        // Keys must be set before Guardian.Init.
        myBaseKeys[1] = (uint)6;
        myBaseKeys[2] = (uint)11;
        myBaseKeys[3] = (uint)25;
        // This is vital - needs to be done AFTER the key setup
        Guardian.Init(myBaseKeys);

        // Set some more of our stuff that has to be done once at the start
        Guardian.Spacing = 6;
        // Centers the window using its fixed size.
        windowRect.x = Screen.width/2 - windowRect.width/2;
		windowRect.y = Screen.height/2 - windowRect.height/2;

		string sName;
		if (bSteam)
		{
			sName = "STEAM "; 
		}
		else if (bDesura)
		{
			sName = "DESURA";
		}
		else if (bPS3)
		{
			sName = "PS3   ";
		}
		else
		{
			sName = PlayerPrefs.GetString("SerialKey");
		}
        // Platform builds skip the key check entirely. The platform names are padded to 6
        // characters for the suffix below.
        if (bDesura || bSteam || bPS3 || (sName!=string.Empty && Guardian.ValidateKey(sName,(int)checkKey,myBaseKeys[checkKey]))) 
		{
        	validProduct = true;
        	serial = sName;
        	GameObject.Find(name).SetActive(false);
     		int i = sName.Length;
     		// Shows the last 6 characters. Substring throws if the key is shorter than 6.
     		m_DemoName.GetComponent<StaticItemText>().SetText(" - "+sName.Substring(i-6, 6));
     	}
        else
        {
        	// Menus stay hidden until a valid key is entered.
        	pMainMenus = GameObject.Find("Sam's Menus");
        	pMainMenus.SetActive(false);
        }
    }//===============================
	// OnGUI
	//===============================
    public void OnGUI()
    {
		
        if (!validProduct)
        {
            windowRect = GUI.Window(0, windowRect, DoMyWindow, Language.Get("REGISTRATION_TITLE"));
        }
    }
 
	//===============================
	// DoMyWindow
	//===============================
    public void DoMyWindow(int windowID)
    {
        serial = GUILayout.TextField(serial);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(Language.Get("REGISTRATION_ENTER"), GUILayout.Width(167)))
        {
            // checkKey indexes myBaseKeys, so it must stay below 4.
            if (serial != string.Empty && Guardian.ValidateKey(serial,(int)checkKey,myBaseKeys[checkKey]))
            {
                
                validProduct = true;
                Camera.main.backgroundColor = Color.green;
                PlayerPrefs.SetString("SerialKey", serial);
     		    int i = serial.Length;
     			m_DemoName.GetComponent<StaticItemText>().SetText(" - "+serial.Substring(i-6, 6));
                bActivate = true;

                
            }
        }
        else if (GUILayout.Button(Language.Get("MENU_EXIT"), GUILayout.Width(167)))
        {
            Application.Quit();
        }
        GUILayout.EndHorizontal();
    }

	public void Update()
	{
		// Menus are re-shown here rather than inside the GUI callback. pMainMenus is set only when
		// the start-up check failed, which is the only case that reaches this.
		if (bActivate)
		{
			gameObject.SetActive(false);
			pMainMenus.SetActive(true);

			bActivate = false;
		}
	}
}
