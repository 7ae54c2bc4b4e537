/*
 * Loads mail detail rows into a singleton with two indexes: a list for each func value, in load
 * order, and a map from kind to a single row. The loader clears both and passes each parsed row to
 * AddBaseData. Readers either find the first row of a func whose level range covers a castle
 * level, or look a row up by kind.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataMailDetail : NrTableData
{
	public Int32 kind;
	public Int32 enable;
	public Int32 category;
	public string titleLangType;
	public string titleLangIdx;
	public string msgLangType;
	public string msgLangIdx;
	public Int32 func;
	public string condition1;
	public string condition2;
	public Int32 minLevel;
	public Int32 maxLevel;
	public Int64[] itemKind = new Int64[5];
	public Int32[] itemNum = new Int32[5];
	public Int32[] itemLv = new Int32[5];
	public Int64 expireTime;
	public Int64 coolTime;
	public string iconTextureName;

	public NrDataMailDetail()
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
		row.GetColumn(iColumn++, out enable);
		row.GetColumn(iColumn++, out category);
		row.GetColumn(iColumn++, out titleLangType);
		row.GetColumn(iColumn++, out titleLangIdx);
		row.GetColumn(iColumn++, out msgLangType);
		row.GetColumn(iColumn++, out msgLangIdx);
		row.GetColumn(iColumn++, out func);
		// Column 8 is skipped. The five item slots then read kind, count and level in turn,
		// filling columns 13 to 27, so expire time, cool time and icon name come from columns 28
		// to 30.
		iColumn++;
		row.GetColumn(iColumn++, out condition1);
		row.GetColumn(iColumn++, out condition2);
		row.GetColumn(iColumn++, out minLevel);
		row.GetColumn(iColumn++, out maxLevel);
		for (int i = 0; i < 5; i++)
		{
			row.GetColumn(iColumn++, out itemKind[i]);
			row.GetColumn(iColumn++, out itemNum[i]);
			row.GetColumn(iColumn++, out itemLv[i]);
		}
		row.GetColumn(iColumn++, out expireTime);
		row.GetColumn(iColumn++, out coolTime);
		row.GetColumn(iColumn++, out iconTextureName);
	}
}

public class NrBaseMailDetail : NrTableBase
{
	public NrBaseMailDetail(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		NrTSingleton<NrTableMailDetail>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataMailDetail data = new NrDataMailDetail();
		data.SetData(row);
		NrTSingleton<NrTableMailDetail>.Instance.AddBaseData(data);
	}
}

public class NrTableMailDetail : NrTSingleton<NrTableMailDetail>
{
	Dictionary<Int32, List<NrDataMailDetail>> tableData;
	Dictionary<Int32, NrDataMailDetail> kindTableData;

	private NrTableMailDetail()
	{
		tableData = new Dictionary<int, List<NrDataMailDetail>>();
		kindTableData = new Dictionary<int, NrDataMailDetail>();
	}

	public void Clear()
	{
		foreach (KeyValuePair<Int32, List<NrDataMailDetail>> pair in tableData)
		{
			pair.Value.Clear();
		}
		tableData.Clear();
		kindTableData.Clear();
	}

	public void AddBaseData(NrDataMailDetail baseData)
	{
		if (baseData == null)
			return;

		Int32 key = baseData.func;

		if (!tableData.ContainsKey(key))
			tableData.Add(key, new List<NrDataMailDetail>());

		tableData[key].Add(baseData);

		// Only the first row seen for a kind is kept here, unlike the func lists, which keep every
		// row.
		if (kindTableData.ContainsKey(baseData.kind) == false)
		{
			kindTableData.Add(baseData.kind, baseData);
		}
	}

	public NrDataMailDetail GetData(Int32 func, Int32 castleLv)
	{
		List<NrDataMailDetail> list = null;

		if (tableData.TryGetValue(func, out list))
		{
			// 해당 type에서 index
			// for문, 해당 lv에 대해 min max 내에 해당된는 값이 있는지 확인

			for (int i = 0; i < list.Count; i++)
			{
				// Both bounds are inclusive and the first match in load order wins. With ranges 1
				// to 5 and 3 to 9 under one func, level 4 returns the first row and level 7 the
				// second. A level outside every range returns null.
				if (list[i].minLevel <= castleLv && list[i].maxLevel >= castleLv)
				{
					return list[i];
				}
			}
		}

		return null;
	}

	public NrDataMailDetail GetData(Int32 kind)
	{
		if (kindTableData.ContainsKey(kind))
		{
			return kindTableData[kind];
		}

		return null;
	}
}
