/*
 * Keeps table records in one Hashtable per record type, created on the first AddTableData for that
 * type. GetTableData looks a record up by its type and string key.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class NrTableManager : NrTSingleton<NrTableManager>
{
	private Dictionary<Type, Hashtable> m_arTable;

	private NrTableManager()
	{
		this.m_arTable = new Dictionary<Type, Hashtable>();
	}

	public void Clear()
	{
	}

	public void AddTableData(Type kType, string kDataKey, NrTableData kDataInfo)
	{
		Hashtable hashtable = null;
		if (this.m_arTable.ContainsKey(kType))
		{
			hashtable = this.m_arTable[kType];
		}
		if (hashtable == null)
		{
			hashtable = new Hashtable();
			this.m_arTable.Add(kType, hashtable);
		}
		// Hashtable.Add throws on a duplicate or null key, so each key can be added only once per
		// type.
		hashtable.Add(kDataKey, kDataInfo);
	}

	public NrTableData GetTableData(Type kType, string strKey)
	{
		// Returns null for an unknown type or an unknown key instead of throwing.
		if (!this.m_arTable.ContainsKey(kType))
		{
			return null;
		}
		Hashtable hashtable = this.m_arTable[kType];
		if (!hashtable.ContainsKey(strKey))
		{
			return null;
		}
		return hashtable[strKey] as NrTableData;
	}
}
