/*
 * Loads monster info rows, which hold stats, two experience values and a grade, into a singleton
 * table keyed by the pair of kind and level. The loader clears the table and passes each parsed
 * row to AddBaseData, where a repeated pair keeps the last row.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataMonsterInfo : NrTableData
{
	public Int32 kind;
	public Int32 monLv;
	public Int32 statCmd;
	public Int32 statStr;
	public Int32 statInt;
	public Int32 statPol;
	public Int64 goonzuExp;
	public Int64 generalExp;
	public Int32 grade;

	public NrDataMonsterInfo()
	{
		Init();
	}

	public void Init()
	{
	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out kind);
		// Column 1 is skipped, so level comes from column 2 and grade from column 9.
		iColumn++;
		row.GetColumn(iColumn++, out monLv);
		row.GetColumn(iColumn++, out statCmd);
		row.GetColumn(iColumn++, out statStr);
		row.GetColumn(iColumn++, out statInt);
		row.GetColumn(iColumn++, out statPol);
		row.GetColumn(iColumn++, out goonzuExp);
		row.GetColumn(iColumn++, out generalExp);
		row.GetColumn(iColumn++, out grade);
	}
}

public class NrBaseMonsterInfo : NrTableBase
{
	public NrBaseMonsterInfo(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableMonsterInfo>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataMonsterInfo data = new NrDataMonsterInfo();
		data.SetData(row);
		NrTSingleton<NrTableMonsterInfo>.Instance.AddBaseData(data);
	}
}

public class NrTableMonsterInfo : NrTSingleton<NrTableMonsterInfo>
{
	Dictionary<KeyValuePair<Int32, Int32>, NrDataMonsterInfo> tableData;

	private NrTableMonsterInfo()
	{
		tableData = new Dictionary<System.Collections.Generic.KeyValuePair<int, int>, NrDataMonsterInfo>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataMonsterInfo baseData)
	{
		if (baseData == null)
			return;
		int kindKey = baseData.kind;
		int levelKey = baseData.monLv;
		// Building the key from both kind and level lets one kind hold a separate row for each
		// level.
		KeyValuePair<Int32, Int32> key = new KeyValuePair<Int32, Int32>(kindKey, levelKey);

		if (tableData.ContainsKey(key) == false)
		{
			tableData.Add(key, baseData);
		}
		else
		{
			tableData[key] = baseData;
		}
	}

	/// <summary>
	/// Requires an exact match on kind and level. If a kind has rows for levels 1 and 3, level 2
	/// returns null rather than a neighbouring row.
	/// </summary>
	public NrDataMonsterInfo GetData(Int32 kind, Int32 level)
	{
		KeyValuePair<Int32, Int32> key = new KeyValuePair<Int32, Int32>(kind, level);
		if (tableData.ContainsKey(key))
		{
			return tableData[key];
		}

		return null;
	}
}
