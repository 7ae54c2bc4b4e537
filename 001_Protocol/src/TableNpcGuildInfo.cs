/*
 * Loads NPC guild rows into a singleton table keyed by guild id; a repeated id keeps the last row.
 * The loader clears the table and passes each parsed row to AddBaseData. Readers fetch one guild
 * or ask how many are stored.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataNpcGuildInfo : NrTableData
{
	public Int32 guildID;
	public Int32 langType;  // string table
	public string langIdx;
	public Int32 posX;
	public Int32 posY;
	public Int32 areaX;
	public Int32 areaY;
	public Int32 buffIdx;
	public Int32 capitalType;
	public string guildMark;

	public NrDataNpcGuildInfo()
	{
		Init();
	}

	public void Init()
	{

	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out guildID);
		row.GetColumn(iColumn++, out langType);
		row.GetColumn(iColumn++, out langIdx);
		// Column 3 is skipped, so position, area, buff index, capital type and mark come from
		// columns 4 to 10.
		iColumn++;
		row.GetColumn(iColumn++, out posX);
		row.GetColumn(iColumn++, out posY);
		row.GetColumn(iColumn++, out areaX);
		row.GetColumn(iColumn++, out areaY);
		row.GetColumn(iColumn++, out buffIdx);
		row.GetColumn(iColumn++, out capitalType);
		row.GetColumn(iColumn++, out guildMark);
	}
}

public class NrBaseNpcGuildInfo : NrTableBase
{
	public NrBaseNpcGuildInfo(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableNpcGuildInfo>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataNpcGuildInfo data = new NrDataNpcGuildInfo();
		data.SetData(row);
		NrTSingleton<NrTableNpcGuildInfo>.Instance.AddBaseData(data);
	}
}

public class NrTableNpcGuildInfo : NrTSingleton<NrTableNpcGuildInfo>
{
	Dictionary<Int32, NrDataNpcGuildInfo> tableData;

	private NrTableNpcGuildInfo()
	{
		tableData = new Dictionary<int, NrDataNpcGuildInfo>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataNpcGuildInfo baseData)
	{
		if (baseData == null)
			return;

		tableData[baseData.guildID] = baseData;
	}

	public NrDataNpcGuildInfo GetData(Int32 guildID)
	{
		if (tableData.ContainsKey(guildID))
		{
			return tableData[guildID];
		}

		return null;
	}

	public Int32 GetGuildNum()
	{
		// Counts distinct guild ids, not rows read: three rows where two share an id give 2.
		return tableData.Count;
	}
}
