/*
 * Loads ranking event rows into a singleton table keyed by event index; a repeated index keeps the
 * last row. The loader clears the table and passes each parsed row to AddBaseData. Readers fetch a
 * row, the whole dictionary, or a subtitle resolved through TableText.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class DataRankingEvent : NrTableData
{
	public Int32 eventIdx;
	public String eventCode;
	public Int32 group;
	public Int32 day;
	public Int32 rand;
	public Int64 minScore;
	public Int32 duringDay;
	public Int32 ratio;
	public Int32 ratio2;
	public String subTitle;

	public DataRankingEvent()
	{
		Init();
	}

	public void Init()
	{
	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out eventIdx);
		row.GetColumn(iColumn++, out eventCode);
		// Column 2 is skipped, so group comes from column 3 and the subtitle key from column 10.
		iColumn++;
		row.GetColumn(iColumn++, out group);
		row.GetColumn(iColumn++, out day);
		row.GetColumn(iColumn++, out rand);
		row.GetColumn(iColumn++, out minScore);
		row.GetColumn(iColumn++, out duringDay);
		row.GetColumn(iColumn++, out ratio);
		row.GetColumn(iColumn++, out ratio2);
		row.GetColumn(iColumn++, out subTitle);
	}
}

public class BaseRankingEvent : NrTableBase
{
	public BaseRankingEvent(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<TableRankingEvent>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		DataRankingEvent data = new DataRankingEvent();
		data.SetData(row);
		NrTSingleton<TableRankingEvent>.Instance.AddBaseData(data);
	}
}

public class TableRankingEvent : NrTSingleton<TableRankingEvent>
{
	Dictionary<Int32, DataRankingEvent> tableData;

	private TableRankingEvent()
	{
		tableData = new Dictionary<int, DataRankingEvent>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(DataRankingEvent baseData)
	{
		if (baseData == null)
			return;

		if (!tableData.ContainsKey(baseData.eventIdx))
		{
			tableData.Add(baseData.eventIdx, baseData);
		}
		else
		{
			tableData[baseData.eventIdx] = baseData;
		}
	}

	public Dictionary<Int32, DataRankingEvent> GetTable()
	{
		// Returns the live dictionary rather than a copy, so changes a caller makes show up in
		// later lookups.
		return tableData;
	}

	public DataRankingEvent GetData(Int32 eventIdx)
	{
		if (tableData.ContainsKey(eventIdx))
		{
			return tableData[eventIdx];
		}

		return null;
	}

	public String GetSubTitle(Int32 eventIdx)
	{
		if (tableData.ContainsKey(eventIdx))
		{
			// The stored subtitle is passed to TableText as a key, and callers get the text it
			// returns. An unknown event index gives an empty string instead.
			return NrTSingleton<TableText>.Instance.GetTextByInterface(tableData[eventIdx].subTitle);
		}

		return String.Empty;
	}
}
