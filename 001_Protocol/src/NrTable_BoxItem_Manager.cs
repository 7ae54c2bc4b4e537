/*
 * Singleton list of box-content rows, appended by the table loader and scanned in full to list or
 * count the entries of one box.
 */
using UnityEngine;
using System.Collections.Generic;

public class NrTable_BoxItem_Manager : NrTSingleton<NrTable_BoxItem_Manager>
{
	List<BoxItem> m_lsCollection = new List<BoxItem>();

	NrTable_BoxItem_Manager() { }

	public void Clear() { m_lsCollection.Clear(); }
	public void Set_Value(BoxItem a_cValue) { this.m_lsCollection.Add(a_cValue); }
		
	public BoxItem[] GetBoxDetail( long boxUnique)
	{
		List<BoxItem> result = new List<BoxItem>();
		foreach( var data in m_lsCollection)
		{
			if( data.boxUnique == boxUnique)
				result.Add(data);
		}

		// Returns an empty array, not null, when the box has no rows, and rows keep their load
		// order.
		return result.ToArray();
	}
	
	public int GetBoxItemCount( long boxUnique)
	{
		int count = 0;
		foreach( var data in m_lsCollection)
		{
			if( data.boxUnique == boxUnique)
				count++;
		}
		
		return count;
	}
}
