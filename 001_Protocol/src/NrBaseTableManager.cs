using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Keeps the table rows that name their kind (NrTableData.SetTypeIndex), one store per kind, each
/// row under the key its kind is looked up by: a character kind by its number, an NPC by its
/// code, a monster's detail by its type and level, and so on. A row handed in again under the
/// same key takes the place of the one kept.
/// </summary>
public class NrBaseTableManager : NrTSingleton<NrBaseTableManager>
{
	/// <summary>
	/// The fields whose values, joined by '_', make a row's key, per kind.
	/// </summary>
	private static readonly Dictionary<NrTableData.eResourceType, string[]> s_kKeyFields = new Dictionary<NrTableData.eResourceType, string[]>
	{
		{ NrTableData.eResourceType.eRT_CHARKIND_INFO,			new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_ANIINFO,		new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_ATTACKINFO,	new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_CLASSINFO,		new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_STATINFO,		new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_MONSTERINFO,	new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_MONSTATINFO,	new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_NPCINFO,		new string[] { "CHARCODE" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_SOLDIERINFO,	new string[] { "CHARKIND" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_SOLGRADEINFO,	new string[] { "CharKind", "SolGrade" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_RIVAL,			new string[] { "nCharKind", "nTargetCharKind" } },
		{ NrTableData.eResourceType.eRT_CHARKIND_RIVALGROUP,	new string[] { "nTargetGroupIndex", "nTargetCharKind" } },
		{ NrTableData.eResourceType.eRT_CHARNPC_INFO,			new string[] { "CHARKIND", "Grade" } },
		{ NrTableData.eResourceType.eRT_MONARCH_INFO,			new string[] { "BODYSTYLE" } },
		{ NrTableData.eResourceType.eRT_GENERAL_GRADE_INFO,		new string[] { "Grade" } },
		{ NrTableData.eResourceType.eRT_GENERALLEARNLIMIT,		new string[] { "charkind", "Grade" } },
		{ NrTableData.eResourceType.eRT_WEAPON_INFO,			new string[] { "WID" } },
		{ NrTableData.eResourceType.eRT_MONSTERDETAILINFO,		new string[] { "m_iMonType", "m_iLevel" } },
		{ NrTableData.eResourceType.eRT_BATTLE_BOSS_CHAR,		new string[] { "m_iMonType" } },
		{ NrTableData.eResourceType.eRT_LIMITINFO_NPC,			new string[] { "CharCode" } },
		{ NrTableData.eResourceType.eRT_LIMITINFO_ITEM,			new string[] { "ItemUnique" } },
		{ NrTableData.eResourceType.eRT_QUEST_NPC_POS_INFO,		new string[] { "strUnique" } },
		{ NrTableData.eResourceType.eRT_EVENTGIVEITEM,			new string[] { "iEventUnique" } },
		{ NrTableData.eResourceType.eRT_HEARSAY_INFO,			new string[] { "iUnique" } },
		{ NrTableData.eResourceType.eRT_ECO_TALK,				new string[] { "CHARCODE" } },
	};

	private Dictionary<NrTableData.eResourceType, Dictionary<string, NrTableData>> m_kTables = new Dictionary<NrTableData.eResourceType, Dictionary<string, NrTableData>>();
	private Dictionary<string, CHARKIND_INFO> m_kCharKindByCode = new Dictionary<string, CHARKIND_INFO>();

	private NrBaseTableManager()
	{
	}

	/// <summary>
	/// Keeps a row. False for a row of no known kind or with an empty key.
	/// </summary>
	public bool SetData(NrTableData kData)
	{
		if (kData == null)
			return false;

		string strKey = MakeKey(kData);
		if (string.IsNullOrEmpty(strKey))
			return false;

		Dictionary<string, NrTableData> kTable;
		if (!m_kTables.TryGetValue(kData.GetTypeIndex(), out kTable))
		{
			kTable = new Dictionary<string, NrTableData>();
			m_kTables.Add(kData.GetTypeIndex(), kTable);
		}
		kTable[strKey] = kData;

		CHARKIND_INFO kCharKind = kData as CHARKIND_INFO;
		if (kCharKind != null && !string.IsNullOrEmpty(kCharKind.CHARCODE))
			m_kCharKindByCode[kCharKind.CHARCODE] = kCharKind;
		return true;
	}

	private NrTableData GetData(NrTableData.eResourceType eType, string strKey)
	{
		Dictionary<string, NrTableData> kTable;
		NrTableData kData;
		if (strKey == null || !m_kTables.TryGetValue(eType, out kTable) || !kTable.TryGetValue(strKey, out kData))
			return null;
		return kData;
	}

	/// <summary>
	/// By character kind number, e.g. "101".
	/// </summary>
	public CHARKIND_INFO GetCharKindInfo(string strCharKind)
	{
		return GetData(NrTableData.eResourceType.eRT_CHARKIND_INFO, strCharKind) as CHARKIND_INFO;
	}

	/// <summary>
	/// By character code.
	/// </summary>
	public CHARKIND_INFO GetCharKindInfoByCode(string strCharCode)
	{
		CHARKIND_INFO kInfo;
		return (strCharCode != null && m_kCharKindByCode.TryGetValue(strCharCode, out kInfo)) ? kInfo : null;
	}

	public CHARKIND_ATTACKINFO GetCharKindAttackInfo(string strCharKind)
	{
		return GetData(NrTableData.eResourceType.eRT_CHARKIND_ATTACKINFO, strCharKind) as CHARKIND_ATTACKINFO;
	}

	public General_Grade_Info_Data GetGeneralGradeInfo(string strGrade)
	{
		return GetData(NrTableData.eResourceType.eRT_GENERAL_GRADE_INFO, strGrade) as General_Grade_Info_Data;
	}

	/// <summary>
	/// By the body style's number.
	/// </summary>
	public NrCharBodyStyleInfo GetCharBodyStyleInfo(string strBodyStyle)
	{
		return GetData(NrTableData.eResourceType.eRT_MONARCH_INFO, strBodyStyle) as NrCharBodyStyleInfo;
	}

	/// <summary>
	/// By the unique of the quest dialog the NPCs stand for.
	/// </summary>
	public QUEST_NPC_POS_INFO GetQuestNPCPosInfo(string strUnique)
	{
		return GetData(NrTableData.eResourceType.eRT_QUEST_NPC_POS_INFO, strUnique) as QUEST_NPC_POS_INFO;
	}

	public LIMITINFO_NPC GetLimitInfoNPC(string strCharCode)
	{
		return GetData(NrTableData.eResourceType.eRT_LIMITINFO_NPC, strCharCode) as LIMITINFO_NPC;
	}

	public EVENTGIVEITEM GetEventGiveItem(string strEventUnique)
	{
		return GetData(NrTableData.eResourceType.eRT_EVENTGIVEITEM, strEventUnique) as EVENTGIVEITEM;
	}

	public WEAPON_INFO GetWeaponInfo(string strWeaponIndex)
	{
		return GetData(NrTableData.eResourceType.eRT_WEAPON_INFO, strWeaponIndex) as WEAPON_INFO;
	}

	public MONSTERDETAILINFO GetMonsterDetailInfoData(int iMonType, int iLevel)
	{
		return GetData(NrTableData.eResourceType.eRT_MONSTERDETAILINFO, iMonType + "_" + iLevel) as MONSTERDETAILINFO;
	}

	public BATTLEBOSSCHAR_DATA GetBattleBossCharData(string strMonType)
	{
		return GetData(NrTableData.eResourceType.eRT_BATTLE_BOSS_CHAR, strMonType) as BATTLEBOSSCHAR_DATA;
	}

	public LIMITINFO_ITEM GetLimitItemInfo(string strItemUnique)
	{
		return GetData(NrTableData.eResourceType.eRT_LIMITINFO_ITEM, strItemUnique) as LIMITINFO_ITEM;
	}

	/// <summary>
	/// By the code of the character that talks.
	/// </summary>
	public ECO_TALK GetEcoTalk(string strCharCode)
	{
		return GetData(NrTableData.eResourceType.eRT_ECO_TALK, strCharCode) as ECO_TALK;
	}

	private static string MakeKey(NrTableData kData)
	{
		string[] kFields;
		if (!s_kKeyFields.TryGetValue(kData.GetTypeIndex(), out kFields))
			return null;

		string[] kValues = new string[kFields.Length];
		Type kType = kData.GetType();
		for (int i = 0; i < kFields.Length; i++)
		{
			FieldInfo kField = kType.GetField(kFields[i], BindingFlags.Public | BindingFlags.Instance);
			object kValue = (kField == null) ? null : kField.GetValue(kData);
			if (kValue == null)
				return null;
			kValues[i] = kValue.ToString();
		}
		return string.Join("_", kValues);
	}
}
