/*
 * Loads invading monster rows and indexes each one twice in a singleton: once by the pair of
 * monster kind and level, and once by its unique id. The loader clears both indexes and feeds each
 * parsed row to AddBaseData, which writes the same object into both dictionaries. Lookups go by
 * kind and level, by kind at level 1, or by unique id.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataInvadeMonster : NrTableData
{
	public Int32 monUniq;
	public Int32 monKind;
	public Int32 monLv;
	public Int32 groupDrop;
	public Int32 groupMon;
	public Int32 spawnDist;
	public Int32 coolTimeLoseMin;
	public Int32 coolTimeLosdMax;
	public Int32 coolTimeWinMin;
	public Int32 coolTimeWinMax;
	public Int32 invadeLangType;
	public string invadeLangIdx;

	public NrDataInvadeMonster()
	{
		Init();
	}

	public void Init()
	{
	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out monUniq);
		row.GetColumn(iColumn++, out monKind);
		// Column 2 is skipped, so level comes from column 3 and the four cool-time bounds come
		// from columns 7 to 10.
		iColumn++;
		row.GetColumn(iColumn++, out monLv);
		row.GetColumn(iColumn++, out groupDrop);
		row.GetColumn(iColumn++, out groupMon);
		row.GetColumn(iColumn++, out spawnDist);
		row.GetColumn(iColumn++, out coolTimeLoseMin);
		row.GetColumn(iColumn++, out coolTimeLosdMax);
		row.GetColumn(iColumn++, out coolTimeWinMin);
		row.GetColumn(iColumn++, out coolTimeWinMax);
	}
}

public class NrBaseInvadeMonster : NrTableBase
{
	public NrBaseInvadeMonster(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableInvadeMonster>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataInvadeMonster data = new NrDataInvadeMonster();
		data.SetData(row);
		NrTSingleton<NrTableInvadeMonster>.Instance.AddBaseData(data);
	}
}

public class NrTableInvadeMonster : NrTSingleton<NrTableInvadeMonster>
{
	Dictionary<KeyValuePair<Int32, Int32>, NrDataInvadeMonster> tableKindData;
	Dictionary<Int32, NrDataInvadeMonster> tableUniqData;

	private NrTableInvadeMonster()
	{
		tableKindData = new Dictionary<System.Collections.Generic.KeyValuePair<int, int>, NrDataInvadeMonster>();
		tableUniqData = new Dictionary<int, NrDataInvadeMonster>();
	}

	public void Clear()
	{
		tableKindData.Clear();
		tableUniqData.Clear();
	}

	public void AddBaseData(NrDataInvadeMonster baseData)
	{
		if (baseData == null)
			return;
		int kindKey = baseData.monKind;
		int levelKey = baseData.monLv;
		// KeyValuePair is a struct, so two keys match only when both kind and level are equal.
		KeyValuePair<Int32, Int32> key = new KeyValuePair<Int32, Int32>(kindKey, levelKey);

		if (tableKindData.ContainsKey(key) == false)
		{
			tableKindData.Add(key, baseData);
		}
		else
		{
			// Each dictionary overwrites on its own key. If row A (uniq 10, kind 5, level 1) is
			// followed by row B (uniq 11, kind 5, level 1), the kind lookup returns B while uniq
			// 10 still returns A.
			tableKindData[key] = baseData;
		}

		if (tableUniqData.ContainsKey(baseData.monUniq) == false)
		{
			tableUniqData.Add(baseData.monUniq, baseData);
		}
		else
		{
			tableUniqData[baseData.monUniq] = baseData;
		}
	}

	public NrDataInvadeMonster GetData(Int32 kind, Int32 level)
	{
		KeyValuePair<Int32, Int32> key = new KeyValuePair<Int32, Int32>(kind, level);
		if (tableKindData.ContainsKey(key))
		{
			return tableKindData[key];
		}

		return null;
	}

	public NrDataInvadeMonster GetDataCharKind(int charkind)
	{
		// The level is fixed at 1, so a kind with no level-1 row returns null even when it has
		// rows at other levels.
		KeyValuePair<Int32, Int32> key = new KeyValuePair<Int32, Int32>(charkind, 1);
		if (tableKindData.ContainsKey(key))
		{
			return tableKindData[key];
		}

		return null;
	}

	public NrDataInvadeMonster GetData(Int32 uniq)
	{
		if (tableUniqData.ContainsKey(uniq))
		{
			return tableUniqData[uniq];
		}

		return null;
	}
}
