/*
 * Each frame, outside the loading screen, deactivates the parent of each listed castle object
 * farther than 150 units from the main camera, and reactivates it once back in range.
 */
using UnityEngine;
using System.Collections.Generic;

class CastleNames : MonoBehaviour
{
	Transform		m_Camera;

	List<GameObject> m_CastleList = new List<GameObject>();
	
	void Start ()
	{
		m_Camera = Camera.main.transform;
	}
	void Update ()
	{
		if ( NrLoadPageScreen.IsShow() == true )
			return;

		for ( int i=0;i<m_CastleList.Count;i++ )
		{
			if( Vector3.Distance( m_CastleList[i].transform.position, m_Camera.position ) > 150.0f )
			{
				// The check reads the parent's own flag, the same object it toggles.
				if ( m_CastleList[i].transform.parent.gameObject.activeSelf == true )
					m_CastleList[i].transform.parent.gameObject.SetActive(false);
			}
			else
			{
				// Distance is read from the child, which keeps its position while its parent is
				// inactive.
				if( m_CastleList[i].transform.parent.gameObject.activeSelf == false )
					m_CastleList[i].transform.parent.gameObject.SetActive(true);
			}
		}
	}
	
	void OnDestory()
	{
		for ( int i=0;i<m_CastleList.Count;i++ )
		{
            GameObject obj = m_CastleList[i];
            Destroy(obj);
		}
		m_CastleList.Clear();
	}
}
