/*
 * Groups buff rows by their idx key, keeping every row that shares a key in one list in load
 * order. AddBaseData fills the table and Clear empties it. The getters answer from the first row
 * of a key's list.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrTableEnthroneBuff : NrTSingleton<NrTableEnthroneBuff>
{
	Dictionary<Int32, List<NrDataEnthroneBuff>> tableData;

	private NrTableEnthroneBuff()
	{
		tableData = new Dictionary<int, List<NrDataEnthroneBuff>>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataEnthroneBuff baseData)
	{
		if (baseData == null)
			return;

		if (tableData.ContainsKey(baseData.idx))
		{
			tableData[baseData.idx].Add(baseData);
		}
		else
		{
			tableData.Add(baseData.idx, new List<NrDataEnthroneBuff>());
			tableData[baseData.idx].Add(baseData);
		}
	}

	public List<NrDataEnthroneBuff> GetData(Int32 idx)
	{
		if (tableData.ContainsKey(idx))
		{
			return tableData[idx];
		}

		return null;
	}

	public List<Int32> GetIdxList(Int32 buffType)
	{
		List<Int32> result = new List<Int32>();
		Int32 idx;

		var enumerator = tableData.Keys.GetEnumerator();
		while (enumerator.MoveNext())
		{
			idx = enumerator.Current;
			// Reads only the first row of each list. AddBaseData adds a row in the same step that
			// creates a list, so a list built there holds at least one row.
			if (tableData[idx][0].buffType == buffType)
			{
				result.Add(idx);
			}
		}

		return result;
	}

	public Int32 GetEffectKey(Int32 idx)
	{
		if (tableData.ContainsKey(idx) && tableData[idx].Count > 0)
		{
			return tableData[idx][0].effectKey;
		}

		return 0;
	}

	public string GetIcon(Int32 idx)
	{
		if (tableData.ContainsKey(idx) && tableData[idx].Count > 0)
		{
			return tableData[idx][0].icon;
		}

		return string.Empty;
	}
}
