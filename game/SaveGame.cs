using UnityEngine;
using System;

public class SaveGame : MonoBehaviour
{
    public Transform m_JournalHUD;
    public InventoryGUI m_Inventory;
    public MainMenu m_MenuObject;

    private GameObject m_Player;
    /// <summary>
    /// Shared key prefix for every Get/Set call; Save and Load reassign it before each section, and
    /// any later call uses whichever prefix was set last.
    /// </summary>
    string m_FilePrefix;
    RoomMgr m_RoomMgr;
    JournalGuiItem m_Journal;
    SequenceMgr m_Sequence;
    GameObject m_GameObjectRooms;
    GoBetween m_GoBetween;
    HatmanAI m_HatmanAI;
    HatmanMgr m_HatmanMgr;
    SteamStatsAndAchievements m_Achievements;

    /// <summary>
    /// Resolves references by scene object name; the single GameObjectRooms object supplies the
    /// room, sequence and hatman managers.
    /// </summary>
    public void Start()
    {
        m_Player = GameObject.Find("_FPSPlayer");

        m_GameObjectRooms = GameObject.Find("GameObjectRooms");
        m_RoomMgr = m_GameObjectRooms.GetComponent<RoomMgr>();
        m_Sequence = m_GameObjectRooms.GetComponent<SequenceMgr>();
        m_HatmanMgr = m_GameObjectRooms.GetComponent<HatmanMgr>();

        m_Journal = m_JournalHUD.GetComponent<JournalGuiItem>();
        m_GoBetween = m_Player.GetComponent<GoBetween>();

        m_HatmanAI = GameObject.Find("GameObjectHatman").GetComponent<HatmanAI>();

        m_Achievements = m_Player.GetComponent<SteamStatsAndAchievements>();

    }

    public void Update()
    {
    }

    /// <summary>
    /// The prefix must be set before each subsystem call, because the subsystem writes through this
    /// object's Save* methods; SaveFile is flushed only once, after every section has been written.
    /// </summary>
    public void Save()
    {
        m_Achievements.SetSaveGame(true);

        m_FilePrefix = "Journal:";
        // Stored as "Journal:Active", before the journal writes its own keys under the same
        // prefix.
        SaveBoolean("Active", m_JournalHUD.gameObject.activeSelf);
        m_Journal.SaveGameState(this);

        m_FilePrefix = "SequenceMgr:";
        m_Sequence.SaveGameState(this);

        m_FilePrefix = "RoomMgr:";
        m_RoomMgr.SaveGameState(this);

        m_FilePrefix = "Inventory:";
        m_Inventory.SaveGameState(this);

        m_FilePrefix = "HatmanAI:";
        m_HatmanAI.SaveGameState(this);

        m_FilePrefix = "HatmanMgr:";
        m_HatmanMgr.SaveGameState(this);

        // Player keys become e.g. "_FPSPlayer:player:position".
        m_FilePrefix = "_FPSPlayer:";
        SaveVector3("player:position", m_Player.transform.position);
        SaveQuaternion("player:rotation", m_Player.transform.rotation);
        SaveBoolean("IsMale", m_GoBetween.GetIsMale());
        SaveInt("Weapon", m_GoBetween.GetCurrentWeapon());

        SaveFile.Flush();
        m_MenuObject.SetLoadStatus();
    }

    /// <summary>
    /// Must mirror Save's prefixes and key names exactly, or lookups miss and fall back to empty
    /// strings; the held pick-up is cleared before any state is restored.
    /// </summary>
    public void Load()
    {
        m_Achievements.SetLoadGame(true);

        m_GoBetween.ClearPickUp();

        m_FilePrefix = "Journal:";
        m_JournalHUD.gameObject.SetActive(LoadBoolean("Active"));
        m_Journal.LoadGameState(this);

        m_FilePrefix = "SequenceMgr:";
        m_Sequence.LoadGameState(this);

        m_FilePrefix = "RoomMgr:";
        m_RoomMgr.LoadGameState(this);

        m_FilePrefix = "Inventory:";
        m_Inventory.LoadGameState(this);

        m_FilePrefix = "HatmanAI:";
        m_HatmanAI.LoadGameState(this);

        m_FilePrefix = "HatmanMgr:";
        m_HatmanMgr.LoadGameState(this);

        m_FilePrefix = "_FPSPlayer:";
        m_Player.transform.position = LoadVector3("player:position");
        m_Player.transform.rotation = LoadQuaternion("player:rotation");
        m_GoBetween.SetIsMale(LoadBoolean("IsMale"));
        m_GoBetween.SelectWeapon(LoadInt("Weapon"));
        // These flags and the fog range of 16 to 32 are not read from the file; every load resets
        // them to fixed values.
        m_GoBetween.SetJournalOnFire(false);
        m_GoBetween.SetDead(false);
        RenderSettings.fogStartDistance = 16.0f;
        RenderSettings.fogEndDistance   = 32.0f;
    }

    /// <summary>
    /// A missing key yields an empty string; the scalar loaders turn that into 0, 0.0f or false,
    /// while the vector, quaternion and limits loaders pass it to float.Parse, which throws.
    /// </summary>
    public string GetString(string name)
    {
        string key = m_FilePrefix + name;
        if (SaveFile.HasKey(key) == true)
        {
            return SaveFile.GetString(key);
        }
        return string.Empty;
    }

    public void SetString(string name, string value)
    {
        string key = m_FilePrefix + name;
        SaveFile.SetString(key, value);
    }

    public void SaveString(string name, string value)
    {
        SetString(name, value);
    }

    /// <summary>
    /// Each element is followed by '#', e.g. {"a","b"} becomes "a#b#"; an element containing '#'
    /// would split into extra entries on load.
    /// </summary>
    public void SaveStringArray(string name, string[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index] + "#";
        }
        SetString(name, values);
    }

    public void SaveInt(string name, int value)
    {
        SetString(name, value.ToString());
    }

    public void SaveIntArray(string name, int[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index].ToString() + "#";
        }
        SetString(name, values);
    }

    public void SaveFloat(string name, float value)
    {
        SetString(name, value.ToString());
    }

    public void SaveFloatArray(string name, float[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index].ToString() + "#";
        }
        SetString(name, values);
    }

    public void SaveBoolean(string name, bool value)
    {
        SetString(name, value.ToString());
    }

    public void SaveBooleanArray(string name, bool[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index].ToString() + "#";
        }
        SetString(name, values);
    }

    public void SaveVector3(string name, Vector3 value)
    {
        // Components are joined with '&', e.g. (1, 2, 3) becomes "1&2&3", which LoadVector3 splits
        // back into three floats.
        SetString(name, value.x + "&" + value.y + "&" + value.z);
    }

    public void SaveVector3Array(string name, Vector3[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index].x + "&" + value[index].y + "&" + value[index].z + "#";
        }
        SetString(name, values);
    }

    public void SaveQuaternion(string name, Quaternion value)
    {
        // The order x, y, z, w matches the Quaternion constructor arguments used in
        // LoadQuaternion.
        SetString(name, value.x + "&" + value.y + "&" + value.z + "&" + value.w);
    }

    public void SaveQuaternionArray(string name, Quaternion[] value)
    {
        string values = string.Empty;
        for (int index = 0; index < value.Length; index++)
        {
            values += value[index].x + "&" + value[index].y + "&" + value[index].z + "&" + value[index].w + "#";
        }
        SetString(name, values);
    }

    public void SaveLimits(string name, Limits value)
    {
        // Six fields in this order; LoadLimits passes them back to the Limits constructor in the
        // same order.
        SetString(name, value.m_MinX + "&" + value.m_MaxX + "&" + value.m_MinY + "&" + value.m_MaxY + "&" + value.m_MinZ + "&" + value.m_MaxZ);
    }

    public string LoadString(string name)
    {
        return GetString(name);
    }

    /// <summary>
    /// Splitting "a#b#" gives {"a","b",""}, and dropping the last token yields two entries; a
    /// missing key splits into {""}, giving an empty array.
    /// </summary>
    public string[] LoadStringArray(string name)
    {
        // "#"[0] is the char '#', as Split here takes a char.
        string[] tokens = GetString(name).Split("#"[0]);
        string[] value = new string[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            value[index] = tokens[index];
        }
        return value;
    }

    public int LoadInt(string name)
    {
        string value = GetString(name);
        // An absent key gives an empty string, which returns 0 here instead of reaching int.Parse.
        if (value.Length > 0)
        {
            return int.Parse(value);
        }
        return 0;
    }

    public int[] LoadIntArray(string name)
    {
        // The same trailing-'#' rule as LoadStringArray applies: the final empty token is skipped,
        // so an empty list loads as a zero-length array.
        string[] tokens = GetString(name).Split("#"[0]);
        int[] value = new int[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            value[index] = int.Parse(tokens[index]);
        }
        return value;
    }

    public float LoadFloat(string name)
    {
        string value = GetString(name);
        if (value.Length > 0)
        {
            return float.Parse(value);
        }
        return 0.0f;
    }

    public float[] LoadFloatArray(string name)
    {
        string[] tokens = GetString(name).Split("#"[0]);
        float[] value = new float[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            value[index] = float.Parse(tokens[index]);
        }
        return value;
    }

    public bool LoadBoolean(string name)
    {
        string value = GetString(name);
        if (value.Length > 0)
        {
            return bool.Parse(value);
        }
        return false;
    }

    public bool[] LoadBooleanArray(string name)
    {
        string[] tokens = GetString(name).Split("#"[0]);
        bool[] value = new bool[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            value[index] = bool.Parse(tokens[index]);
        }
        return value;
    }

    public Vector3 LoadVector3(string name)
    {
        // Expects exactly the "x&y&z" form written by SaveVector3; fewer than three tokens throws
        // on indexing.
        string[] tokens = GetString(name).Split("&"[0]);
        return new Vector3(float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]));
    }

    public Vector3[] LoadVector3Array(string name)
    {
        // First split on '#' into elements, then split each element on '&' into its components.
        string[] tokens = GetString(name).Split("#"[0]);
        Vector3[] value = new Vector3[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            string[] values = tokens[index].Split("&"[0]);
            value[index] = new Vector3(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]));
        }
        return value;
    }

    public Quaternion LoadQuaternion(string name)
    {
        // Four tokens in x, y, z, w order; the quaternion is rebuilt as stored, without
        // normalising it.
        string[] tokens = GetString(name).Split("&"[0]);
        return new Quaternion(float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]));
    }

    public Quaternion[] LoadQuaternionArray(string name)
    {
        string[] tokens = GetString(name).Split("#"[0]);
        Quaternion[] value = new Quaternion[tokens.Length - 1];
        for (int index = 0; index < tokens.Length - 1; index++)
        {
            string[] values = tokens[index].Split("&"[0]);
            value[index] = new Quaternion(float.Parse(values[0]), float.Parse(values[1]), float.Parse(values[2]), float.Parse(values[3]));
        }
        return value;
    }

    public Limits LoadLimits(string name)
    {
        // Six tokens are required, in the order SaveLimits wrote them.
        string[] tokens = GetString(name).Split("&"[0]);
        return new Limits(float.Parse(tokens[0]), float.Parse(tokens[1]), float.Parse(tokens[2]), float.Parse(tokens[3]), float.Parse(tokens[4]), float.Parse(tokens[5]));
    }
}
