/*
 * Keeps TERRITORY_CELL records in one Hashtable keyed by territory ID. ParseRowData builds a cell
 * from each data row and stores it only if that ID is new, so the first row for an ID wins.
 * GetData and GetValues_ICollection read the store, and Clear empties it.
 */
using System.Collections;

public class BASE_TERRITORY_CELL : NrTSingleton<BASE_TERRITORY_CELL>
{
	private Hashtable m_TerritoryList = new Hashtable();
	
	private BASE_TERRITORY_CELL()
	{
	}
	
	public void Clear()
	{
		m_TerritoryList.Clear();
	}
	
	public void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		TERRITORY_CELL tmp_Data = new TERRITORY_CELL();
		tmp_Data.SetData(tsRow);
		
		if (m_TerritoryList.ContainsKey(tmp_Data.m_TerritoryID) == false)
		{
			m_TerritoryList.Add(tmp_Data.m_TerritoryID, tmp_Data);
		}
	}
	
	public TERRITORY_CELL GetData(long ID)
	{
		// Keys were added as boxed long values, so the lookup must also use a long; the long
		// parameter widens an int argument before it is boxed.
		if (m_TerritoryList.ContainsKey(ID) == true)
			return m_TerritoryList[ID] as TERRITORY_CELL;
		return null;
	}
	
	public ICollection GetValues_ICollection()
	{
		return m_TerritoryList.Values;
	}
} // public class BASE_TERRITORY_CELL : NrTSingleton<BASE_TERRITORY_CELL>
