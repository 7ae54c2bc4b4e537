/*
 * Loads the guild skill detail table. NrBaseNewGuildSkillDetail parses each row into an
 * NrDataNewGuildSkillDetail and stores it in the NrTableNewGuildSkillDetail singleton, keyed by
 * magic kind. Each record reads its columns strictly by position. It converts three effect-type
 * strings to NEWGUILD_MAGIC codes and fills three groups of required items. The loader empties the
 * singleton in its constructor body, and lookups return null for unknown kinds or out-of-range
 * item indices.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using ValtaNix;
#region 테이블데이터에서 참조 클래스 선언및 정의
public class NrDataNewGuildSkillDetail : NrTableData
{
	/// <summary>
	/// Slots per item group for the second and third groups. GetNeedItemInfo also uses it as the
	/// highest valid need index, so need indices 1 and 2 map to slots 0 and 1.
	/// </summary>
	private const int NEED_ITEM_MAX = 2;

    public int m_nMagicKind;
	public int m_nMagicLevel;
	/// <summary>
	/// Three effect slots, each holding a type code from GetParamType and an integer value. The
	/// constructor fills every slot so SetData can write into them directly.
	/// </summary>
	public NEWGUILD_SKILL_PARAM_INFO[] m_Param = new NEWGUILD_SKILL_PARAM_INFO[3];
	public SIMPLE_ITEM m_nNeedItem_1 = new SIMPLE_ITEM();
	public SIMPLE_ITEM[] m_nNeedItem_2 = new SIMPLE_ITEM[NEED_ITEM_MAX];
	public SIMPLE_ITEM[] m_nNeedItem_3 = new SIMPLE_ITEM[NEED_ITEM_MAX];

	/// <summary>
	/// Allocates every array element up front, because SetData writes through m_Param[i] and the
	/// item arrays and would hit null entries otherwise.
	/// </summary>
	public NrDataNewGuildSkillDetail()
		: base()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_Param[i] = new NEWGUILD_SKILL_PARAM_INFO();
		}

		for (int i = 0; i < NEED_ITEM_MAX; ++i)
		{
			m_nNeedItem_2[i] = new SIMPLE_ITEM();
			m_nNeedItem_3[i] = new SIMPLE_ITEM();
		}
	}

    /// <summary>
    /// Column order is fixed: 0 kind, 1 level, 2 skipped, 3 to 8 three type/value pairs, 9 and 10
    /// the single first item, 11 to 14 and 15 to 18 two item pairs each, 19 columns in all.
    /// Inserting a column shifts every later read.
    /// </summary>
    public override void SetData(NDataReader.Row row)
    {
		int nClum = 0;
		string strParam = string.Empty;

		row.GetColumn(nClum++, out m_nMagicKind);
		row.GetColumn(nClum++, out m_nMagicLevel);
		// Column 2 is stepped over without being stored.
		++nClum;
	
		for (int i = 0; i < 3; ++i)
		{
			// The type column arrives as text and is mapped on the next line; an unrecognised
			// string, empty included, becomes -1.
			row.GetColumn(nClum++, out strParam);
			m_Param[i].i32MagicType = GetParamType(strParam);
			row.GetColumn(nClum++, out m_Param[i].i32ParamValue);
		}

		// 세력 무역상이 주는 버프 임무템(하나만 필요)
		row.GetColumn(nClum++, out m_nNeedItem_1.i64ItemUnique);
		row.GetColumn(nClum++, out m_nNeedItem_1.i32ItemNum);

		// 중앙군주가 주는 버프 임무템(하나만 필요)
		for (int i = 0; i < NEED_ITEM_MAX; ++i)
		{
			row.GetColumn(nClum++, out m_nNeedItem_2[i].i64ItemUnique);
			row.GetColumn(nClum++, out m_nNeedItem_2[i].i32ItemNum);
		}

		// 적 지휘자에게 빼앗는 버프 임무템(둘 중 하나만 필요하면 2개)
		for(int i = 0; i < NEED_ITEM_MAX; ++i)
		{
			row.GetColumn(nClum++, out m_nNeedItem_3[i].i64ItemUnique);
			row.GetColumn(nClum++, out m_nNeedItem_3[i].i32ItemNum);
		}
    }

	/// <summary>
	/// Maps an effect name from the table to its NEWGUILD_MAGIC value as an int. Matching is exact
	/// and case-sensitive, so "add_member" would not match.
	/// </summary>
	public int GetParamType(string a_strParamType)
	{
		switch (a_strParamType)
		{
		case "ADD_MEMBER" : return (int)NEWGUILD_MAGIC.NPT_ADD_MEMBER;
		case "BUILDTIME_PER": return (int)NEWGUILD_MAGIC.NPT_BUILDTIME_PER;
		case "ADD_GENERALEXP_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_GENERALEXP_PER;
		case "SCIENCETIME_PER": return (int)NEWGUILD_MAGIC.NPT_SCIENCETIME_PER;
		case "ADD_RICE_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_RICE_PER;
		case "ADD_WOOD_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_WOOD_PER;
		case "ADD_COPPER_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_COPPER_PER;
		case "ADD_IRON_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_IRON_PER;
		case "ADD_PIKE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_PIKE_ATT_PER;
		case "ADD_HORSE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_HORSE_ATT_PER;
		case "ADD_ARCHER_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_ARCHER_ATT_PER;
		case "ADD_SIEGE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_ADD_SIEGE_ATT_PER;
		case "DEBUFF_PIKE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_PIKE_ATT_PER;
		case "DEBUFF_HORSE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_HORSE_ATT_PER;
		case "DEBUFF_ARCHER_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_ARCHER_ATT_PER;
		case "DEBUFF_SIEGE_ATT_PER": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_SIEGE_ATT_PER;
        case "ADD_RICE_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_RICE_ADD;
        case "ADD_WOOD_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_WOOD_ADD;
        case "ADD_COPPER_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_COPPER_ADD;
        case "ADD_IRON_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_IRON_ADD;
        case "ADD_PIKE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_PIKE_ATT_ADD;
        case "ADD_HORSE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_HORSE_ATT_ADD;
        case "ADD_ARCHER_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_ARCHER_ATT_ADD;
        case "ADD_SIEGE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_ADD_SIEGE_ATT_ADD;
        case "DEBUFF_PIKE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_PIKE_ATT_ADD;
        case "DEBUFF_HORSE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_HORSE_ATT_ADD;
        case "DEBUFF_ARCHER_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_ARCHER_ATT_ADD;
        case "DEBUFF_SIEGE_ATT_ADD": return (int)NEWGUILD_MAGIC.NPT_DEBUFF_SIEGE_ATT_ADD;
		}

		// Unknown names end here, giving -1 as the effect type.
		return -1;
	}

	/// <summary>
	/// Returns one required item: the button index selects the group, and the 1-based need index
	/// selects the slot within the second or third group. For example, button index 2 with need
	/// index 2 passes every check and, when 2 matches neither trader type, returns
	/// m_nNeedItem_3[1]. Need index 3 returns null.
	/// </summary>
	public SIMPLE_ITEM GetNeedItemInfo(int a_nBtnIndex, byte a_nNeedIndex)
	{
		// Only button indices 0, 1 and 2 are accepted.
		if (a_nBtnIndex < 0 || a_nBtnIndex > 2) { return null; }
		// A nonzero button needs a need index of at least 1, because the index is used minus one
		// as an array slot. Since the parameter is a byte, this only rejects 0.
		if (a_nBtnIndex != 0 && a_nNeedIndex <= 0) { return null; }
		// Need indices above NEED_ITEM_MAX would run past the two-slot arrays.
		if (a_nNeedIndex > NEED_ITEM_MAX) { return null; }

		// The commerce trader group has a single item, so the need index is not used here.
		if (a_nBtnIndex == (int)NEWGUILD_TRADER_TYPE.NTT_COMMERCE) { return m_nNeedItem_1; }
		if (a_nBtnIndex == (int)NEWGUILD_TRADER_TYPE.NTT_LORD) { return m_nNeedItem_2[a_nNeedIndex - 1]; }
		// Every other accepted button index falls through to the third group.
		return m_nNeedItem_3[a_nNeedIndex - 1];
	}
}

public class NrBaseNewGuildSkillDetail : NrTableBase
{
    public NrBaseNewGuildSkillDetail(string filePath)
        : base(filePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
		// Empties the shared table in the constructor body; the base constructor call has already
		// run by this point.
		NrTSingleton<NrTableNewGuildSkillDetail>.Instance.Clear();
    }

    public override void ParseRowData(NDataReader.Row row)
    {
		NrDataNewGuildSkillDetail newdata = new NrDataNewGuildSkillDetail();
		newdata.SetData(row);
        NrTSingleton<NrTableNewGuildSkillDetail>.Instance.AddBaseData(newdata);
    }
}
#endregion

#region NrTableNewGuildSkillDetail - 테이블데이터 클래스
public class NrTableNewGuildSkillDetail : NrTSingleton<NrTableNewGuildSkillDetail>
{
	Dictionary<int, NrDataNewGuildSkillDetail> m_dic_NewGuildSkill = new Dictionary<int, NrDataNewGuildSkillDetail>();

	//=========================================================================
	//	NrTableNewGuildSkillDetail - 생성자
	//=========================================================================
	NrTableNewGuildSkillDetail()
	{

	}

	//=========================================================================
	//	Clear - 리스트 초기화
	//=========================================================================
	public void Clear()
	{
		m_dic_NewGuildSkill.Clear();
	}

	/// <summary>
	/// Keyed only by m_nMagicKind, so a later row with the same kind replaces the earlier one
	/// whatever its m_nMagicLevel.
	/// </summary>
	public void AddBaseData(NrDataNewGuildSkillDetail baseData)
	{
		if (m_dic_NewGuildSkill.ContainsKey(baseData.m_nMagicKind) == true)
		{
			m_dic_NewGuildSkill[baseData.m_nMagicKind] = baseData;
		}
		else
		{
			m_dic_NewGuildSkill.Add(baseData.m_nMagicKind, baseData);
		}
	}

	/// <summary>
	/// Returns null for a kind that was never added; callers must check before reading fields.
	/// </summary>
	public NrDataNewGuildSkillDetail Get(int a_nMagicKind)
	{
		if (m_dic_NewGuildSkill.ContainsKey(a_nMagicKind) == false)
		{
			return null;
		}

		return m_dic_NewGuildSkill[a_nMagicKind];
	}
}
#endregion
