using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;

/// <summary>
/// One general (hero) the player owns: the record the server sends (DB_General), the stats it
/// sends apart (Stat), the equipped items and the attack info of battle. Values are read from
/// these and from the hero tables of its char kind.
/// </summary>
public class NrGeneral
{
	public const int MAX_SUBGENERAL = 5;

	/// <summary>
	/// Hero record of the general tables: kind, placement and sub generals.
	/// </summary>
	public class T_General
	{
		public int m_nCharKind;
		public byte m_byPosType;
		public byte m_byActive;
		public short m_shBattlePos;
		public short m_shIndexPos;
		public long[] m_lSubGeneralID = new long[MAX_SUBGENERAL];
	}

	/// <summary>
	/// Growth record: level, experience, grade and evolution experience.
	/// </summary>
	public class T_General_Stats
	{
		public int m_nLevel;
		public long m_lExp;
		public int m_nGrade;
		public long m_lGradeExp;
		public long m_EvolutioneExp;
	}

	/// <summary>
	/// Skill record: battle skill and passive skill levels.
	/// </summary>
	public class T_General_Skill
	{
		public int m_nSkillLevel;
		public int m_nPassiveLevel;
	}

	/// <summary>
	/// The whole record of one general as the server sends it, in this field order.
	/// </summary>
	public class DB_General
	{
		public long m_lID;
		public T_General m_cGeneral = new T_General();
		public T_General_Stats m_cStats = new T_General_Stats();
		public T_General_Skill m_cSkill = new T_General_Skill();
	}

	/// <summary>
	/// The four abilities (command, strength, intelligence, politics) and the item option power.
	/// </summary>
	public class Stat
	{
		public float m_Cmd;
		public float m_Str;
		public float m_Int;
		public float m_Pol;
		public float m_ItemOptionPower;

		public float GetTotal()
		{
			return m_Cmd + m_Str + m_Int + m_Pol;
		}
	}

	private DB_General m_kDB = new DB_General();
	private Stat m_kStat;
	private Plugin_Item.GameItem[] m_kItems = new Plugin_Item.GameItem[(int)Plugin_Item.E_ITEM_EQUIP.EQUIP_ITEM_MAX];
	private CHARKIND_ATTACKINFO m_kAttackInfo;
	private float m_fStatBuffRate;

	/// <summary>
	/// Experience the general has gained as a friend's helper; it is handed back when the help
	/// ends.
	/// </summary>
	public long AddHelpExp;

	public NrGeneral()
	{
	}

	public NrGeneral(DB_General a_cDB)
	{
		if (a_cDB != null)
		{
			m_kDB = a_cDB;
		}
	}

	public float StatBuffRate
	{
		get { return m_fStatBuffRate; }
	}

	public long GetGeneralID()						{ return m_kDB.m_lID; }
	public void SetGeneralID(long a_lGeneralID)		{ m_kDB.m_lID = a_lGeneralID; }
	public int GetCharKind()						{ return m_kDB.m_cGeneral.m_nCharKind; }
	public void SetCharKind(int a_nCharKind)		{ m_kDB.m_cGeneral.m_nCharKind = a_nCharKind; }
	public int GetLevel()							{ return m_kDB.m_cStats.m_nLevel; }
	public void SetLevel(int a_nLevel)				{ m_kDB.m_cStats.m_nLevel = a_nLevel; }
	public long GetExp()							{ return m_kDB.m_cStats.m_lExp; }
	public int GetGrade()							{ return m_kDB.m_cStats.m_nGrade; }
	public void SetGrade(int a_nGrade)				{ m_kDB.m_cStats.m_nGrade = a_nGrade; }
	public long GetGradeExp()						{ return m_kDB.m_cStats.m_lGradeExp; }
	public long GetEvolutionExp()					{ return m_kDB.m_cStats.m_EvolutioneExp; }
	public void SetEvolutionExp(long a_lExp)		{ m_kDB.m_cStats.m_EvolutioneExp = a_lExp; }
	public void AddGeneralEvolutionExp(long a_lExp)	{ m_kDB.m_cStats.m_EvolutioneExp += a_lExp; }
	public byte GetPosType()						{ return m_kDB.m_cGeneral.m_byPosType; }
	public byte GetActive()							{ return m_kDB.m_cGeneral.m_byActive; }
	public short GetBattlePos()						{ return m_kDB.m_cGeneral.m_shBattlePos; }
	public short GetIndexPos()						{ return m_kDB.m_cGeneral.m_shIndexPos; }
	public int GetPassiveLevel()					{ return m_kDB.m_cSkill.m_nPassiveLevel; }
	public int GetSkillLevel()						{ return m_kDB.m_cSkill.m_nSkillLevel; }
	public CHARKIND_ATTACKINFO GetAttackInfo()		{ return m_kAttackInfo; }
	public void SetAttackInfo(CHARKIND_ATTACKINFO a_cInfo) { m_kAttackInfo = a_cInfo; }

	/// <summary>
	/// Kinds below 20 are the lords (the player's own characters), as CPlayer.IsLord counts them.
	/// </summary>
	public bool IsLord()
	{
		return GetCharKind() < 20;
	}

	/// <summary>
	/// The experience and the grade it was earned at; the level follows from the level table.
	/// </summary>
	public void SetExp(long a_lExp, int a_nGrade)
	{
		m_kDB.m_cStats.m_lExp = a_lExp;
		m_kDB.m_cStats.m_nGrade = a_nGrade;
		int nLevel = NrTSingleton<NrLevelMgr>.Instance.CalcLevel_By_Exp(a_lExp, a_nGrade);
		if (nLevel > 0)
		{
			m_kDB.m_cStats.m_nLevel = nLevel;
		}
	}

	public long GetSubGeneralID(int a_nSlot)
	{
		if (a_nSlot < 0 || a_nSlot >= MAX_SUBGENERAL)
			return 0L;
		return m_kDB.m_cGeneral.m_lSubGeneralID[a_nSlot];
	}

	public void SetSubGeneralID(int a_nSlot, long a_lSubGeneralID)
	{
		if (a_nSlot < 0 || a_nSlot >= MAX_SUBGENERAL)
			return;
		m_kDB.m_cGeneral.m_lSubGeneralID[a_nSlot] = a_lSubGeneralID;
	}

	public string GetName()
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(GetCharKind());
	}

	public string GetSubName()
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(GetCharKind());
	}

	/// <summary>
	/// The general record replaces kind and placement; the ID stays.
	/// </summary>
	public void SetGeneralInfo(T_General a_cGeneral)
	{
		if (a_cGeneral != null)
			m_kDB.m_cGeneral = a_cGeneral;
	}

	public void SetGeneralSkill(T_General_Skill a_cSkill)
	{
		if (a_cSkill != null)
			m_kDB.m_cSkill = a_cSkill;
	}

	public void SetGeneralStats(T_General_Stats a_cStats)
	{
		if (a_cStats != null)
			m_kDB.m_cStats = a_cStats;
	}

	public void SetGeneralStat(Stat a_cStat)
	{
		m_kStat = a_cStat;
	}

	#region Items
	/// <summary>
	/// The item goes to the slot it names; a count of zero or less empties that slot.
	/// </summary>
	public void SetItem(Plugin_Item.GameItem a_cItem)
	{
		if (a_cItem == null)
			return;
		short shPos = a_cItem.m_shPosItem;
		if (shPos < 0 || shPos >= m_kItems.Length)
			return;
		m_kItems[shPos] = (a_cItem.m_nNum > 0) ? a_cItem : null;
	}

	public Plugin_Item.GameItem GetItem(short a_shPos)
	{
		if (a_shPos < 0 || a_shPos >= m_kItems.Length)
			return null;
		return m_kItems[a_shPos];
	}

	public Plugin_Item.GameItem[] GetItems()
	{
		List<Plugin_Item.GameItem> list = new List<Plugin_Item.GameItem>();
		for (int i = 0; i < m_kItems.Length; i++)
		{
			if (m_kItems[i] != null)
				list.Add(m_kItems[i]);
		}
		return list.ToArray();
	}

	public void ClearItem()
	{
		for (int i = 0; i < m_kItems.Length; i++)
			m_kItems[i] = null;
	}

	/// <summary>
	/// True when the item is an equipment item that belongs in the slot. With a_bCheckLevel the
	/// general's level must also lie within the item's use levels (a max of 0 means no cap).
	/// </summary>
	public bool Is_Equip(Plugin_Item.GameItem a_cItem, Plugin_Item.E_ITEM_EQUIP a_eEquip, bool a_bCheckLevel)
	{
		if (a_cItem == null)
			return false;
		if (Plugin_Item.GetEquipmentPos(a_cItem.m_lUnique) != a_eEquip)
			return false;
		if (a_bCheckLevel)
		{
			Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(a_cItem.m_lUnique);
			if (info != null)
			{
				if (GetLevel() < info.m_nUseMinLevel)
					return false;
				if (info.m_nUseMaxLevel > 0 && GetLevel() > info.m_nUseMaxLevel)
					return false;
			}
		}
		return true;
	}
	#endregion

	#region Abilities
	private GENERAL_LEARN_LIMIT GetLearnLimit(int a_nGrade)
	{
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralLearnLimit(GetCharKind(), a_nGrade);
	}

	/// <summary>
	/// The hero table's value for the kind and level; a missing row (-1) counts as 0.
	/// </summary>
	private static float TableValue(float a_fValue)
	{
		return (a_fValue < 0f) ? 0f : a_fValue;
	}

	/// <summary>
	/// Type 0 is the general as it stands: the stats the server sent, or without them the hero
	/// table at its level and grade. Type 1 reckons the stat for the grade given: the hero table
	/// at its level plus the grade's learn limit.
	/// </summary>
	public float Get_CMD(int a_nGrade, int a_nType = 0)
	{
		if (a_nType == 0 && m_kStat != null)
			return m_kStat.m_Cmd;
		float fValue = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(GetCharKind(), GetLevel()));
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			fValue += limit.command;
		return fValue;
	}

	public float Get_STR(int a_nGrade, int a_nType = 0)
	{
		if (a_nType == 0 && m_kStat != null)
			return m_kStat.m_Str;
		float fValue = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(GetCharKind(), GetLevel()));
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			fValue += limit.strength;
		return fValue;
	}

	public float Get_INT(int a_nGrade, int a_nType = 0)
	{
		if (a_nType == 0 && m_kStat != null)
			return m_kStat.m_Int;
		float fValue = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(GetCharKind(), GetLevel()));
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			fValue += limit.intelligence;
		return fValue;
	}

	/// <summary>
	/// Politics has no learn limit column, so the grade does not change it.
	/// </summary>
	public float Get_POL(int a_nGrade, int a_nType = 0)
	{
		if (a_nType == 0 && m_kStat != null)
			return m_kStat.m_Pol;
		return TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(GetCharKind(), GetLevel()));
	}

	public float Get_Stat_Total()
	{
		int nGrade = GetGrade();
		return Get_CMD(nGrade, 0) + Get_STR(nGrade, 0) + Get_INT(nGrade, 0) + Get_POL(nGrade, 0);
	}

	/// <summary>
	/// Sum of one item value over the equipped items.
	/// </summary>
	private int SumItemValue(Func<Item_Total_Info, int> a_fnValue)
	{
		int nSum = 0;
		for (int i = 0; i < m_kItems.Length; i++)
		{
			if (m_kItems[i] == null)
				continue;
			Item_Total_Info info = Item_Total_Manager.Get_Instance().Get_Value(m_kItems[i].m_lUnique);
			if (info != null)
				nSum += a_fnValue(info);
		}
		return nSum;
	}

	/// <summary>
	/// Hit points: command and strength at the level, one tenth each per level, plus the items'
	/// HP when the general as it stands is asked (type 0).
	/// </summary>
	public int Get_HP(int a_nLevel, int a_nGrade, int a_nType)
	{
		float fCmd = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(GetCharKind(), a_nLevel));
		float fStr = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(GetCharKind(), a_nLevel));
		int nHP = (int)((fCmd + fStr) * a_nLevel / 10f) + a_nLevel;
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			nHP += limit.command;
		if (a_nType == 0)
			nHP += SumItemValue(info => info.m_nHP);
		return nHP;
	}

	/// <summary>
	/// Damage grows with strength at the level; the weapon's damage is added for the general as it
	/// stands (type 0).
	/// </summary>
	public int Get_MinDamage(int a_nLevel, int a_nType)
	{
		float fStr = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(GetCharKind(), a_nLevel));
		int nDamage = (int)(fStr / 2f) + a_nLevel;
		if (a_nType == 0)
			nDamage += SumItemValue(info => info.m_nMinDamage);
		return nDamage;
	}

	public int Get_MaxDamage(int a_nLevel, int a_nType)
	{
		float fStr = TableValue(NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(GetCharKind(), a_nLevel));
		int nDamage = (int)fStr + a_nLevel;
		if (a_nType == 0)
			nDamage += SumItemValue(info => info.m_nMaxDamage);
		return nDamage;
	}

	/// <summary>
	/// Defense is the grade's learn limit base plus one per level, and the armour for type 0.
	/// </summary>
	public int Get_Defense(int a_nLevel, int a_nGrade, int a_nType)
	{
		int nDefense = a_nLevel;
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			nDefense += limit.limit_base_def;
		if (a_nType == 0)
			nDefense += SumItemValue(info => info.m_nDefense);
		return nDefense;
	}

	public int Get_MagicDefense(int a_nLevel, int a_nGrade, int a_nType)
	{
		int nDefense = a_nLevel;
		GENERAL_LEARN_LIMIT limit = GetLearnLimit(a_nGrade);
		if (limit != null)
			nDefense += limit.limit_base_magicdef;
		if (a_nType == 0)
			nDefense += SumItemValue(info => info.m_nMagicDefense);
		return nDefense;
	}
	#endregion

	#region Combat power
	/// <summary>
	/// The four abilities weighted by the battle constants 13 to 16, as
	/// Common_General.GetGeneralLevelCombatPower weighs them.
	/// </summary>
	private static float StatCombatPower(float a_fCmd, float a_fStr, float a_fInt, float a_fPol)
	{
		return (long)(a_fCmd * BATTLE_CONSTANT_Manager.GetInstance().GetValue(13))
			+ (long)(a_fStr * BATTLE_CONSTANT_Manager.GetInstance().GetValue(14))
			+ (long)(a_fInt * BATTLE_CONSTANT_Manager.GetInstance().GetValue(15))
			+ (long)(a_fPol * BATTLE_CONSTANT_Manager.GetInstance().GetValue(16));
	}

	private float SubGeneralCombatPower()
	{
		float fPower = 0f;
		for (int i = 0; i < MAX_SUBGENERAL; i++)
		{
			long lSubID = GetSubGeneralID(i);
			if (lSubID > 0)
				fPower += Common_General.GetSubGeneralCombatPower(this, i + 1, lSubID);
		}
		return fPower;
	}

	public float CalcCombatPower()
	{
		return CalcCombatPower(null, null, Plugin_Item.E_ITEM_EQUIP.INVALID);
	}

	/// <summary>
	/// Abilities, equipped items and sub generals. With a_eEquip a real slot, the item in that slot
	/// is counted as a_cAddItem instead (a_cRemoveItem, when given, is left out).
	/// </summary>
	public float CalcCombatPower(Plugin_Item.GameItem a_cAddItem, Plugin_Item.GameItem a_cRemoveItem, Plugin_Item.E_ITEM_EQUIP a_eEquip)
	{
		int nGrade = GetGrade();
		float fPower = StatCombatPower(Get_CMD(nGrade, 0), Get_STR(nGrade, 0), Get_INT(nGrade, 0), Get_POL(nGrade, 0));
		for (int i = 0; i < m_kItems.Length; i++)
		{
			Plugin_Item.GameItem item = m_kItems[i];
			if ((int)a_eEquip == i)
				item = a_cAddItem;
			if (item == null || item.Equals(a_cRemoveItem))
				continue;
			fPower += Common_Item.GetItemCombatPower(item);
		}
		if (m_kStat != null)
			fPower += m_kStat.m_ItemOptionPower;
		return fPower + SubGeneralCombatPower();
	}

	/// <summary>
	/// The combat power the general would have at another grade (type 1 abilities).
	/// </summary>
	public float NextCalcCombatPower(int a_nGrade)
	{
		float fPower = StatCombatPower(Get_CMD(a_nGrade, 1), Get_STR(a_nGrade, 1), Get_INT(a_nGrade, 1), Get_POL(a_nGrade, 1));
		for (int i = 0; i < m_kItems.Length; i++)
		{
			if (m_kItems[i] != null)
				fPower += Common_Item.GetItemCombatPower(m_kItems[i]);
		}
		return fPower + SubGeneralCombatPower();
	}

	/// <summary>
	/// How the combat power changes, in whole percent, when the item takes its slot.
	/// </summary>
	public float ComparePower(Plugin_Item.GameItem a_cItem)
	{
		float fCur = CalcCombatPower();
		if (a_cItem == null || fCur <= 0f)
			return 0f;
		float fNew = CalcCombatPower(a_cItem, null, Plugin_Item.GetEquipmentPos(a_cItem.m_lUnique));
		return (float)Math.Round((fNew - fCur) / fCur * 100f, 1);
	}
	#endregion

	#region Territory work
	/// <summary>
	/// Warehouse room the general adds to a base count: the politics bracket rate of the stat
	/// table, in percent.
	/// </summary>
	public int calc_warehouse_save_num(int a_nBaseCount)
	{
		int nRate = NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(eGeneralStatType.POL, (int)Get_POL(GetGrade(), 0));
		return (int)(a_nBaseCount * nRate / 100f);
	}

	/// <summary>
	/// Soldiers the general can lead: the command stat, at least one.
	/// </summary>
	public int calc_sol_max_available()
	{
		return Math.Max(1, (int)Get_CMD(GetGrade(), 0));
	}

	/// <summary>
	/// Keeps the stat bracket rate for gathering on a world unit: resource tiles (unit type 2) use
	/// the resource's stat (resource types 1 to 4 take strength, command, intelligence and
	/// politics, as the stat table's sale columns 1 to 4), any other unit uses strength.
	/// </summary>
	public void SetBuffRateUnit(int a_nUnitType, int a_nResourceType)
	{
		eGeneralStatType eStat = eGeneralStatType.STR;
		float fValue = Get_STR(GetGrade(), 0);
		if (a_nUnitType == 2)
		{
			switch (a_nResourceType)
			{
				case 2: eStat = eGeneralStatType.CMD; fValue = Get_CMD(GetGrade(), 0); break;
				case 3: eStat = eGeneralStatType.INT; fValue = Get_INT(GetGrade(), 0); break;
				case 4: eStat = eGeneralStatType.POL; fValue = Get_POL(GetGrade(), 0); break;
			}
		}
		m_fStatBuffRate = NrTSingleton<GeneralStatValueManger>.Instance.Get_StatResourceRate(eStat, (int)fValue);
	}
	#endregion
}
