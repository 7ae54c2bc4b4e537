/*
 * Loads NPC castle rows into a singleton table keyed by idx. Each row holds placement, group and
 * size values plus four season bundle names. The loader clears the table and hands each parsed row
 * to AddBaseData, and GetData returns the row for an idx, or null.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataNpcCastleInfo : NrTableData
{
	public Int32 idx;
	public Int32 langType;  // string table
	public string langIdx;
	public Int32 area;
	public Int32 castleType;
	public Int32 guildID;
	public Int32 lv;
	public Int32 makeNum;
	public Int32 hp;
	public Int32 generalGroup;
	public Int32 resourceGroup;
	public Int32 solGroup;
	public Int32 castleSize;
	/// <summary>
	/// SetData reads these as strings in spring, summer, autumn, winter order, which must match the
	/// table's column order.
	/// </summary>
	public string bundleSpring;
	public string bundleSummer;
	public string bundleAutumn;
	public string bundleWinter;

	public NrDataNpcCastleInfo()
	{
		Init();
	}

	public void Init()
	{

	}

	public override void SetData(Row row)
	{
		Int32 iColumn = 0;

		row.GetColumn(iColumn++, out idx);
		row.GetColumn(iColumn++, out langType);
		row.GetColumn(iColumn++, out langIdx);
		row.GetColumn(iColumn++, out area);
		row.GetColumn(iColumn++, out castleType);
		row.GetColumn(iColumn++, out guildID);
		// Column 6 is skipped, so level comes from column 7 and the four bundle names from columns
		// 14 to 17.
		iColumn++;
		row.GetColumn(iColumn++, out lv);
		row.GetColumn(iColumn++, out makeNum);
		row.GetColumn(iColumn++, out hp);
		row.GetColumn(iColumn++, out generalGroup);
		row.GetColumn(iColumn++, out resourceGroup);
		row.GetColumn(iColumn++, out solGroup);
		row.GetColumn(iColumn++, out castleSize);
		row.GetColumn(iColumn++, out bundleSpring);
		row.GetColumn(iColumn++, out bundleSummer);
		row.GetColumn(iColumn++, out bundleAutumn);
		row.GetColumn(iColumn++, out bundleWinter);
	}
}

public class NrBaseNpcCastleInfo : NrTableBase
{
	public NrBaseNpcCastleInfo(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableNpcCastleInfo>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataNpcCastleInfo data = new NrDataNpcCastleInfo();
		data.SetData(row);
		NrTSingleton<NrTableNpcCastleInfo>.Instance.AddBaseData(data);
	}
}

public class NrTableNpcCastleInfo : NrTSingleton<NrTableNpcCastleInfo>
{
	Dictionary<Int32, NrDataNpcCastleInfo> tableData;

	private NrTableNpcCastleInfo()
	{
		tableData = new Dictionary<int, NrDataNpcCastleInfo>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataNpcCastleInfo baseData)
	{
		if (baseData == null)
			return;

		// The indexer adds a new idx or overwrites an existing one, so for duplicate idx values
		// only the last row loaded is kept.
		tableData[baseData.idx] = baseData;
	}

	public NrDataNpcCastleInfo GetData(Int32 idx)
	{
		if (tableData.ContainsKey(idx))
		{
			return tableData[idx];
		}

		return null;
	}
}
