/*
 * Fills a room with randomly chosen furniture in place of its placeholder objects. spawnFurniture
 * clears the used flags, then looks at each child of the room's Dummy_Objects node whose name
 * matches an ObjectRecord. For each match, it picks an item by weighted chance with PickOne,
 * creates it at the placeholder's pose, and returns records with the indices and pose used.
 * addFurniture takes those same values to place an item directly, and hideDummies deactivates the
 * placeholders on its own.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class random_furniture2 : MonoBehaviour {
	
	[System.Serializable]
	public class ItemRecord
	{
		public Transform m_Object;
		public int m_Chances;
		public bool m_OnlyOnePerRoom;
        /// <summary>
        /// m_Used is protected, so Unity does not serialize it; it only tracks picks made during
        /// the current spawn.
        /// </summary>
        protected bool m_Used;

        public bool GetUsed()
        {
            return this.m_Used;
        }

        public void SetUsed(bool used)
        {
            m_Used = used;
        }
	}

	[System.Serializable]
	public class ObjectRecord
	{
		public string m_Name;
		public ItemRecord[] m_Items;
	}

	[System.Serializable]
	public class FurnitureRecord
	{
		public int m_ObjectIndex;
		public int m_ItemIndex;
		public Vector3 m_Position;
		public Quaternion m_Rotation;
	}

	public bool hideDummiesRenderer = false;
	public Transform m_EmptyNode;
	public ObjectRecord[] m_Objects;
		
	public void Initialize()
	{
		foreach (ObjectRecord record in m_Objects)
		{
			foreach (ItemRecord item in record.m_Items)
			{
                item.SetUsed(false);
            }
		}
	}
	
	public int PickOne(ItemRecord[] items)
	{	
		// A single item is returned without looking at its weight or used flag.
		if (items.Length == 1)
		{
			return 0;
		}
		
		int totalChances = 0;
		foreach (ItemRecord item in items)
		{
			// An item marked only-one-per-room that has already been used is left out here and in
			// the walk below; the two loops must use the same filter so the roll maps onto the
			// same ranges.
			if (item.m_OnlyOnePerRoom == false || !item.GetUsed())
                {
				    totalChances += item.m_Chances;
			    }
		}
		
		// Range over ints excludes totalChances, so roll is 0 to totalChances-1; a total of 0 gives -1 below.
		int roll = UnityEngine.Random.Range(0, totalChances);
		// Example with weights 3 and 1: totalChances is 4, a roll of 2 returns index 0, and a roll
		// of 3 passes the first item (3 − 3 = 0) and returns index 1.
		for (int t = 0; t < items.Length; t++)
		{
			ItemRecord item = items[t];
			if (item.m_OnlyOnePerRoom == false || !item.GetUsed())
			{
                if (roll < item.m_Chances)
                    {
				        return t;
                    }
				roll -= item.m_Chances;
			}
		}
		
		return -1;	
	}
	
    public void addFurniture(Transform roomT, int objectIndex, int itemIndex, Vector3 position, Quaternion rotation)
    {
        ItemRecord item = m_Objects[objectIndex].m_Items[itemIndex];
        // Marks the item as used so a later PickOne skips it when it is only one per room; the
        // used flags are not cleared here.
        item.SetUsed(true);
        Transform newObject = Instantiate(item.m_Object, position, rotation) as Transform;
        newObject.parent = roomT;
    }
        
	public void hideDummies(Transform roomT)
	{
		if (hideDummiesRenderer)
		{
			foreach (Transform child in roomT.transform)
			{
				if (child.transform.name == "Dummy_Objects")
				{ 	
					foreach (Transform dummy in child.transform)
					{
						// Each dummy needs a Renderer component, because its GameObject is reached
						// through that component.
						dummy.GetComponent<Renderer>().gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	public List<FurnitureRecord> spawnFurniture(Transform roomT)
	{
		List<FurnitureRecord> pArray=new List<FurnitureRecord>();
		// New objects are parented only after the scan, so roomT's list of children does not
		// change while it is being enumerated.
		List<Transform> pTransforms=new List<Transform>();

		Initialize();
		
		foreach (Transform child in roomT.transform)
		{
			if (child.transform.name == "Dummy_Objects")
			{ 	
				foreach (Transform dummy in child.transform)
				{			
					for (int i=0;i < m_Objects.Length;i++)
					{
						if (dummy.transform.name == m_Objects[i].m_Name)
						{										
							// Object names are not required to be unique, so a dummy that matches
							// several ObjectRecords gets one item from each.
							int nIndex = this.PickOne(m_Objects[i].m_Items);
							if (nIndex != -1)
							{
								ItemRecord pRecord = m_Objects[i].m_Items[nIndex];
								if (pRecord.m_Object != null)
								{
                                    FurnitureRecord record = new FurnitureRecord();
									record.m_ObjectIndex = i;
									record.m_ItemIndex = nIndex;
									record.m_Position = dummy.transform.position;
									record.m_Rotation = dummy.transform.rotation;

									pRecord.SetUsed(true);
									Transform newObject = Instantiate(pRecord.m_Object, record.m_Position, record.m_Rotation) as Transform;

                                    pArray.Add(record);
									pTransforms.Add(newObject);
								}								
							}

							// Only dummies whose names match a record are hidden, and hiding
							// happens after their pose has been read.
							if (hideDummiesRenderer)
							{
								dummy.GetComponent<Renderer>().gameObject.SetActive(false);
							}
						}					
					}
				}
			}
		}

        for (int i = 0; i < pTransforms.Count; i++)
        {
            Transform newObject = pTransforms[i];
            newObject.parent = roomT;
        }

		return pArray;
	}
}
