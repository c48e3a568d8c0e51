/*
 * Gates a door on the listed items: on trigger entry, if any item is still active, the attached
 * StaticItemText is shown; otherwise the door's collider is enabled and this object deactivates.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TestCollectedItems : MonoBehaviour {
	
	public Transform[] m_TestItems;
	public Transform m_Door;
	private StaticItemText m_Text;
	
	public void Start () 
	{
		m_Text = GetComponent<StaticItemText>();
		m_Text.SetDraw (false);
	}
	
	public void OnTriggerEnter()
	{
		bool bMissing = false;
		foreach( Transform t in m_TestItems )
		{
			if( t.gameObject.activeSelf == true )
			{
				bMissing = true;
				break;
			}
		}
		
		if( bMissing == true)
		{
			m_Text.SetDraw(true);
		}
		else
		{
			m_Door.GetComponent<Collider>().enabled = true;
			gameObject.SetActive( false );
		}
	}
	
	public void OnTriggerExit()
	{
		m_Text.SetDraw(false);
	}
}
