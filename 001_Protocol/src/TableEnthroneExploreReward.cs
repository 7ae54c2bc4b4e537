/*
 * Loads explore reward rows into a singleton table that holds one row per building kind. The
 * loader empties the table, SetData parses each row and AddBaseData stores it. GetData returns the
 * row for a building kind, or null.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataEnthroneExploreReward : NrTableData
{
	public Int32 buildingKind;
	public Int32 type;
	public Int64 itemKind;
	public Int32 itemCollectTime;
	public Int32 itemWeight;
	public Int32 collectLimit;

	public NrDataEnthroneExploreReward()
	{
		Init();
	}

	public void Init()
	{

	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out buildingKind);
		// Columns 1 and 4 are skipped. Item kind is read as a 64-bit value from column 3, and
		// collect time, weight and limit come from columns 5 to 7.
		iColumn++;
		row.GetColumn(iColumn++, out type);
		row.GetColumn(iColumn++, out itemKind);
		iColumn++;
		row.GetColumn(iColumn++, out itemCollectTime);
		row.GetColumn(iColumn++, out itemWeight);
		row.GetColumn(iColumn++, out collectLimit);
	}
}

public class NrBaseEnthroneExploreReward : NrTableBase
{
	public NrBaseEnthroneExploreReward(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableEnthroneExploreReward>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataEnthroneExploreReward data = new NrDataEnthroneExploreReward();
		data.SetData(row);
		NrTSingleton<NrTableEnthroneExploreReward>.Instance.AddBaseData(data);
	}
}

public class NrTableEnthroneExploreReward : NrTSingleton<NrTableEnthroneExploreReward>
{
	Dictionary<Int32, NrDataEnthroneExploreReward> tableData;

	private NrTableEnthroneExploreReward()
	{
		tableData = new Dictionary<int, NrDataEnthroneExploreReward>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataEnthroneExploreReward baseData)
	{
		if (baseData == null)
			return;

		// The indexer adds or overwrites, so a later row with the same building kind replaces the
		// earlier one.
		tableData[baseData.buildingKind] = baseData;
	}

	public NrDataEnthroneExploreReward GetData(Int32 buildingKind)
	{
		if (tableData.ContainsKey(buildingKind))
		{
			return tableData[buildingKind];
		}

		return null;
	}
}
