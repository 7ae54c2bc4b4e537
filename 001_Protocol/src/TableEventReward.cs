/*
 * Loads event reward rows into a singleton table keyed by reward index; a repeated index keeps the
 * last row. The loader clears the table and passes each parsed DataEventReward to AddBaseData.
 * Readers either fetch one row or take the whole dictionary.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class DataEventReward : NrTableData
{
	public Int32 rewardIdx;
	public Int32 eventIdx;
	public Int32 mailKind;
	public Int32 rewardType;
	public Int32 minRank;
	public Int32 maxRank;
	public Int64 achievementRewardPoint;

	public DataEventReward()
	{
		Init();
	}

	public void Init()
	{
	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out rewardIdx);
		row.GetColumn(iColumn++, out eventIdx);
		// Column 2 is skipped, so mail kind comes from column 3 and the 64-bit achievement point
		// comes from column 7.
		iColumn++;
		row.GetColumn(iColumn++, out mailKind);
		row.GetColumn(iColumn++, out rewardType);
		row.GetColumn(iColumn++, out minRank);
		row.GetColumn(iColumn++, out maxRank);
		row.GetColumn(iColumn++, out achievementRewardPoint);
		iColumn++;
	}
}

public class BaseEventReward : NrTableBase
{
	public BaseEventReward(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<TableEventReward>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		DataEventReward data = new DataEventReward();
		data.SetData(row);
		NrTSingleton<TableEventReward>.Instance.AddBaseData(data);
	}
}

public class TableEventReward : NrTSingleton<TableEventReward>
{
	Dictionary<Int32, DataEventReward> tableData;

	private TableEventReward()
	{
		tableData = new Dictionary<int, DataEventReward>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(DataEventReward baseData)
	{
		if (baseData == null)
			return;

		if (!tableData.ContainsKey(baseData.rewardIdx))
		{
			tableData.Add(baseData.rewardIdx, baseData);
		}
		else
		{
			tableData[baseData.rewardIdx] = baseData;
		}
	}

	public Dictionary<Int32, DataEventReward> GetTable()
	{
		// Returns the table's own dictionary rather than a copy. Changes a caller makes to it
		// affect every later lookup, and the next Clear discards them.
		return tableData;
	}

	public DataEventReward GetData(Int32 rewardIdx)
	{
		if (tableData.ContainsKey(rewardIdx))
		{
			return tableData[rewardIdx];
		}

		return null;
	}
}
