/*
 * Loads the guild store table into the NrTableNewGuildStore singleton. The singleton indexes each
 * NrDataNewGuildStore by store kind for single lookups, and by store group as a list in row order.
 * NrBaseNewGuildStore calls the singleton's Clear in its constructor body, and each parsed row
 * goes through AddBaseData.
 */
using UnityEngine;
using System.Collections.Generic;
using ValtaNix;
#region 테이블데이터에서 참조 클래스 선언및 정의
public class NrDataNewGuildStore : NrTableData
{
    public int m_nStoreKind;
	public int m_nStoreGroup;
	public long m_lItemUnique;
	public long m_lGPValue_Buy;
	public long m_lGPValue_Sell;


    public NrDataNewGuildStore()
        :base()
	{
	}

    /// <summary>
    /// Columns by position: 0 kind, 1 group, 2 item unique, 3 skipped, 4 buy value, 5 sell value.
    /// The item unique and both values are 64-bit.
    /// </summary>
    public override void SetData(NDataReader.Row row)
    {
		int nColumn = 0;

		row.GetColumn(nColumn++, out m_nStoreKind);
		row.GetColumn(nColumn++, out m_nStoreGroup);
		row.GetColumn(nColumn++, out m_lItemUnique);
		++nColumn;
		row.GetColumn(nColumn++, out m_lGPValue_Buy);
		row.GetColumn(nColumn++, out m_lGPValue_Sell);
    }
}

public class NrBaseNewGuildStore : NrTableBase
{
    public NrBaseNewGuildStore(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		NrTSingleton<NrTableNewGuildStore>.Instance.Clear();
    }

    public override void ParseRowData(NDataReader.Row row)
    {
		NrDataNewGuildStore newdata = new NrDataNewGuildStore();
		newdata.SetData(row);
        NrTSingleton<NrTableNewGuildStore>.Instance.AddBaseData(newdata);
    }
}
#endregion

#region NrTableNewGuildStore - 테이블데이터 클래스
public class NrTableNewGuildStore : NrTSingleton<NrTableNewGuildStore>
{
	Dictionary<int, NrDataNewGuildStore> dic_GuildStoreData = new Dictionary<int, NrDataNewGuildStore>();
	/// <summary>
	/// Maps each store group to every entry of that group, in the order the rows were added.
	/// </summary>
	Dictionary<int, List<NrDataNewGuildStore>> m_dic_NewGuildStore_Grade = new Dictionary<int, List<NrDataNewGuildStore>>();

	//=========================================================================
	//	NrTableNewGuildStore - 생성자
	//=========================================================================
	NrTableNewGuildStore()
	{

	}

	//=========================================================================
	//	Clear
	//=========================================================================
	public void Clear()
	{

	}

	/// <summary>
	/// The kind index overwrites a duplicate kind while the group index appends, so one store group
	/// list can hold two records of the same kind.
	/// </summary>
	public void AddBaseData(NrDataNewGuildStore baseData)
	{
		if (dic_GuildStoreData.ContainsKey(baseData.m_nStoreKind) == true)
		{
			dic_GuildStoreData[baseData.m_nStoreKind] = baseData;
		}
		else
		{
			dic_GuildStoreData.Add(baseData.m_nStoreKind, baseData);
		}

		if (m_dic_NewGuildStore_Grade.ContainsKey(baseData.m_nStoreGroup) == true)
		{
			m_dic_NewGuildStore_Grade[baseData.m_nStoreGroup].Add(baseData);
		}
		else
		{
			List<NrDataNewGuildStore> list = new List<NrDataNewGuildStore>();
			list.Add(baseData);
			m_dic_NewGuildStore_Grade.Add(baseData.m_nStoreGroup, list);
		}
	}

	public NrDataNewGuildStore Get(int a_nStoreKind)
	{
		if (dic_GuildStoreData.ContainsKey(a_nStoreKind) == false)
		{
			return null;
		}

		return dic_GuildStoreData[a_nStoreKind];
	}

	/// <summary>
	/// The argument is matched against m_nStoreGroup keys, not store kinds. Returns the stored list
	/// itself, or null when no row had that group.
	/// </summary>
	public List<NrDataNewGuildStore> Get_StoreGradeList(int a_nStoreKind)
	{
		if (m_dic_NewGuildStore_Grade.ContainsKey(a_nStoreKind) == false)
		{
			return null;
		}

		return m_dic_NewGuildStore_Grade[a_nStoreKind];
	}
}
#endregion
