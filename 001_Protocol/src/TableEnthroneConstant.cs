/*
 * Loads enthrone constant rows, each an idx with four integer values, into a singleton table keyed
 * by idx; a repeated idx keeps the last row. The loader clears the table and feeds each row
 * through SetData and AddBaseData. GetValue picks one of the four values by position.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataEnthroneConstant : NrTableData
{
	public Int32 idx;
	public Int32 value0;
	public Int32 value1;
	public Int32 value2;
	public Int32 value3;

	public NrDataEnthroneConstant()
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
		// Column 1 is skipped, so value0 to value3 come from columns 2 to 5.
		iColumn++;
		row.GetColumn(iColumn++, out value0);
		row.GetColumn(iColumn++, out value1);
		row.GetColumn(iColumn++, out value2);
		row.GetColumn(iColumn++, out value3);
	}
}

public class NrBaseEnthroneConstant : NrTableBase
{
	public NrBaseEnthroneConstant(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableEnthroneConstant>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataEnthroneConstant data = new NrDataEnthroneConstant();
		data.SetData(row);
		NrTSingleton<NrTableEnthroneConstant>.Instance.AddBaseData(data);
	}
}

public class NrTableEnthroneConstant : NrTSingleton<NrTableEnthroneConstant>
{
	Dictionary<Int32, NrDataEnthroneConstant> tableData;

	private NrTableEnthroneConstant()
	{
		tableData = new Dictionary<int, NrDataEnthroneConstant>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataEnthroneConstant baseData)
	{
		if (baseData == null)
			return;

		if (tableData.ContainsKey(baseData.idx))
		{
			tableData[baseData.idx] = baseData;
		}
		else
		{
			tableData.Add(baseData.idx, baseData);
		}
	}


	public NrDataEnthroneConstant GetData(Int32 idx)
	{
		if (tableData.ContainsKey(idx))
		{
			return tableData[idx];
		}

		return null;
	}

	public Int32 GetValue(Int32 idx, Int32 valueIdx)
	{
		if (tableData.ContainsKey(idx))
		{
			// valueIdx 0, 1 and 2 select value0 to value2. Every other number, such as 3, -1 or 9,
			// falls through to value3.
			if (valueIdx == 0)
				return tableData[idx].value0;
			else if (valueIdx == 1)
				return tableData[idx].value1;
			else if (valueIdx == 2)
				return tableData[idx].value2;
			else
				return tableData[idx].value3;
		}
		// An unknown idx returns 0, which a caller cannot tell apart from a stored zero.
		return 0;
	}
}
