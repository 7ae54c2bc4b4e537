/*
 * Loads enthrone castle rows into a singleton lookup keyed by building kind.
 * NrBaseEnthroneCastleInfo empties the shared table, then turns each parsed row into an
 * NrDataEnthroneCastleInfo through SetData and hands it to AddBaseData. Readers fetch a row by
 * building kind or resolve its display name through TableText.
 */
using System;
using System.Collections.Generic;
using Row = ValtaNix.NDataReader.Row;

public class NrDataEnthroneCastleInfo : NrTableData
{
	public const Int32 MONSTER_MAX = 4;
	public const Int32 REWARD_NUM = 3;

	public Int32 buildingKind;
	public Int32 type;
	public Int32 targetKind;
	public Int32 effectKey;
	public Int32 charKind;
	public Int32 eventIdx;
	public Int32 langType;
	public string langIdx;
	public Int32 catapultAtkMin;
	public Int32 catapultAtkMax;
	public Int64 occupationTime;

	/// <summary>
	/// These arrays are sized by MONSTER_MAX and REWARD_NUM, and SetData fills their slots in
	/// place, so the loops there must use the same constants.
	/// </summary>
	public Int32[] monKind = new Int32[MONSTER_MAX];
	public Int32[] monNum = new Int32[MONSTER_MAX];
	public Int32[] mailReward = new Int32[REWARD_NUM];

	public Int32 monsterTier;
	public Int32 monsterLv;

	public NrDataEnthroneCastleInfo()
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
		// Column 1 is skipped, so type comes from column 2.
		iColumn++;
		row.GetColumn(iColumn++, out type);
		row.GetColumn(iColumn++, out targetKind);
		row.GetColumn(iColumn++, out effectKey);
		row.GetColumn(iColumn++, out charKind);

		// Kind and count alternate for each monster slot. Columns 0 to 5 are taken above, so slot
		// 0 reads columns 6 and 7 and slot 3 reads columns 12 and 13.
		for (Int32 i = 0; i < NrDataEnthroneCastleInfo.MONSTER_MAX; ++i)
		{
			row.GetColumn(iColumn++, out monKind[i]);
			row.GetColumn(iColumn++, out monNum[i]);
		}

		row.GetColumn(iColumn++, out eventIdx);
		row.GetColumn(iColumn++, out langType);
		row.GetColumn(iColumn++, out langIdx);
		row.GetColumn(iColumn++, out catapultAtkMin);
		row.GetColumn(iColumn++, out catapultAtkMax);
		row.GetColumn(iColumn++, out occupationTime);

		for (Int32 i = 0; i < NrDataEnthroneCastleInfo.REWARD_NUM; ++i)
		{
			row.GetColumn(iColumn++, out mailReward[i]);
		}

		// Column 23, after the rewards in columns 20 to 22, is skipped, so tier and level come
		// from columns 24 and 25.
		iColumn++;

		row.GetColumn(iColumn++, out monsterTier);
		row.GetColumn(iColumn++, out monsterLv);
	}
}

public class NrBaseEnthroneCastleInfo : NrTableBase
{
	public NrBaseEnthroneCastleInfo(string filePath)
		: base(filePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		// Empties the shared table in the constructor body, which C# runs only after the base
		// constructor has returned.
		NrTSingleton<NrTableEnthroneCastleInfo>.Instance.Clear();
	}

	public override void ParseRowData(Row row)
	{
		NrDataEnthroneCastleInfo data = new NrDataEnthroneCastleInfo();
		data.SetData(row);
		NrTSingleton<NrTableEnthroneCastleInfo>.Instance.AddBaseData(data);
	}
}

public class NrTableEnthroneCastleInfo : NrTSingleton<NrTableEnthroneCastleInfo>
{
	Dictionary<Int32, NrDataEnthroneCastleInfo> tableData;

	private NrTableEnthroneCastleInfo()
	{
		tableData = new Dictionary<int, NrDataEnthroneCastleInfo>();
	}

	public void Clear()
	{
		tableData.Clear();
	}

	public void AddBaseData(NrDataEnthroneCastleInfo baseData)
	{
		if (baseData == null)
			return;

		// A repeated building kind replaces the earlier row, so the last row loaded wins.
		if (tableData.ContainsKey(baseData.buildingKind))
		{
			tableData[baseData.buildingKind] = baseData;
		}
		else
		{
			tableData.Add(baseData.buildingKind, baseData);
		}
	}

	public NrDataEnthroneCastleInfo GetData(Int32 buildingKind)
	{
		if (tableData.ContainsKey(buildingKind))
		{
			return tableData[buildingKind];
		}

		return null;
	}

	public string GetCastleName(Int32 buildingKind)
	{
		NrDataEnthroneCastleInfo data = GetData(buildingKind);
		if (data != null)
		{
			string name = NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
			return name;
		}
		else
		{
			return string.Empty;
		}
	}
}
