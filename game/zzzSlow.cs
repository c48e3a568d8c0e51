/*
 * Every physics step, looks up the player object m_Count times and fetches its GoBetween, keeping
 * neither result.
 */
using UnityEngine;

public class zzzSlow : MonoBehaviour {

	public int m_Count = 6000;

	private void Start() {

	}

	private void Update() {

	}

	private void FixedUpdate() {
		for (int i = 0 ; i != m_Count ; ++i )
		{
			GameObject findIt = GameObject.Find( "_FPSPlayer" );
			GoBetween goBetween = findIt.GetComponent<GoBetween>();
		}
	}
}
