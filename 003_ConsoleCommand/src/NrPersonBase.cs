/*
 * Holds one character's data: its owned generals keyed by ID, basic info and parts, and its
 * soldier, military, injury, cooldown, plunder message and hunt lists, all created in the
 * constructor. Most general queries walk the general dictionary, skip lords and generals whose
 * character kind is 0 or less, then filter by active state and position type. CheckPlunderTime is
 * meant to be called repeatedly. It compares each plunder message's remaining time with the
 * registered alarm thresholds and shows a running notice, using the message's broadcast flags so
 * each threshold fires once.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityForms;

public class NrPersonBase
{
	/// <summary>
	/// Indices 0 to 7 match CheckPlunderTime's loop and the message's broadcast flag indices. Only
	/// entries placed in m_dicPlunderALARM ever fire.
	/// </summary>
	public enum ePlunder_ALARM
	{
		alarm_03_Minute,
		alarm_04_Minute,
		alarm_05_Minute,
		alarm_06_Minute,
		alarm_07_Minute,
		alarm_08_Minute,
		alarm_09_Minute,
		alarm_10_Minute,
		alarm_end
	}

	/// <summary>
	/// SetGeneral adds with Dictionary.Add, so registering an ID that is already present throws.
	/// </summary>
	protected Dictionary<long, NrGeneral> m_diGeneralList = new Dictionary<long, NrGeneral>();

	protected NrCharBasicInfo m_kCharBasicInfo;

	protected NrCharBasePart m_kCharBasicPart;

	public NrSoldierList m_kSoldierList;

	public NrMilitaryList m_kMilitaryList;

	public NrHospitalHistory m_kHospitalHistoryList;

	public long m_i64LastLoginTime = -1L;

	public NrCharCoolTimeList m_kCharCoolTimeInfo;

	public NrPlunderMessageList m_kPlunderMessageList;

	public NrInjuryList m_kInjuryList;

	public NrCharMilitaryHuntInfo m_MilitaryHuntInfo;

	public NrSubCharHelper m_kSubChar;

	/// <summary>
	/// Starts at 1 but the constructor overwrites it from the character manager.
	/// </summary>
	private byte m_Difficulty = 1;

	/// <summary>
	/// Five levels, one for each difficulty 1 to 5, read through GetLevelByDifficult.
	/// </summary>
	public short[] m_DifficultyLevel;

	/// <summary>
	/// Maps an alarm to its threshold in minutes.
	/// </summary>
	private Dictionary<NrPersonBase.ePlunder_ALARM, int> m_dicPlunderALARM = new Dictionary<NrPersonBase.ePlunder_ALARM, int>();

	public byte Difficuly
	{
		get
		{
			return m_Difficulty;
		}
		set
		{
			m_Difficulty = value;
		}
	}

	public NrPersonBase()
	{
		m_kCharBasicInfo = new NrCharBasicInfo();
		m_kCharBasicPart = new NrCharBasePart();
		m_kMilitaryList = new NrMilitaryList();
		m_kSoldierList = new NrSoldierList();
		m_kInjuryList = new NrInjuryList();
		m_kHospitalHistoryList = new NrHospitalHistory();
		m_kSubChar = new NrSubCharHelper();
		m_DifficultyLevel = new short[5];
		m_kCharCoolTimeInfo = new NrCharCoolTimeList();
		m_kPlunderMessageList = new NrPlunderMessageList();
		m_MilitaryHuntInfo = new NrCharMilitaryHuntInfo();
		// Needs NrCharacterManager's MyCharInfo to exist already, so a person can't be built
		// before the manager holds its own character.
		m_Difficulty = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetDifficulty();
		// Must run only once, because a second call would Add existing keys and throw.
		SetAlarmList();
	}

	public long GetCID()
	{
		return m_kCharBasicInfo.m_nCID;
	}

	public long GetGeneralID()
	{
		return m_kCharBasicInfo.m_lGeneralID;
	}

	public void SetGeneralID(long a_lGeneralID)
	{
		m_kCharBasicInfo.m_lGeneralID = a_lGeneralID;
	}

	public int GetCharKind()
	{
		return GetCharKind(GetGeneralID());
	}

	/// <summary>
	/// An ID of 0 means this person's current general. When no general has that ID yet, this
	/// person's general ID is switched to it and a new level-0 general is created and registered.
	/// </summary>
	public void SetCharKind(long a_lGeneralID, int a_nCharKind)
	{
		if (a_lGeneralID == 0L)
		{
			a_lGeneralID = GetGeneralID();
		}
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general == null)
		{
			SetGeneralID(a_lGeneralID);
			general = new NrGeneral();
			general.SetGeneralID(a_lGeneralID);
			general.SetCharKind(a_nCharKind);
			general.SetLevel(0);
			SetGeneral(general);
		}
		else
		{
			general.SetCharKind(a_nCharKind);
		}
	}

	/// <summary>
	/// Returns 0 when the ID isn't in the list, the same value the filters below treat as having no
	/// character kind.
	/// </summary>
	public int GetCharKind(long a_lGeneralID)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
		{
			return general.GetCharKind();
		}
		return 0;
	}

	public void Clear_General_List()
	{
		m_diGeneralList.Clear();
	}

	public void Delete_General(long a_lGeneralID)
	{
		m_diGeneralList.Remove(a_lGeneralID);
	}

	public void SetGeneral(NrGeneral a_cGeneral)
	{
		m_diGeneralList.Add(a_cGeneral.GetGeneralID(), a_cGeneral);
	}

	public void SetGeneralInfo(long a_lGeneralID, NrGeneral.T_General a_cGeneral)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
		{
			general.SetGeneralInfo(a_cGeneral);
		}
	}

	public void SetGeneralSkill(long a_lGeneralID, NrGeneral.T_General_Skill a_cSkill)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
		{
			general.SetGeneralSkill(a_cSkill);
		}
	}

	public void SetGeneralStats(long a_lGeneralID, NrGeneral.T_General_Stats a_cStats)
	{
		NrGeneral general = GetGeneral(a_lGeneralID);
		if (general != null)
		{
			general.SetGeneralStats(a_cStats);
		}
	}

	/// <summary>
	/// Keeps the general's current grade while replacing its experience.
	/// </summary>
	public void SetGeneralExp(long generalId, long exp)
	{
		NrGeneral general = GetGeneral(generalId);
		if (general != null)
		{
			general.SetExp(exp, general.GetGrade());
		}
	}

	public void SetGeneralStat(long generalID, NrGeneral.Stat stat)
	{
		NrGeneral general = GetGeneral(generalID);
		if (general != null)
		{
			general.SetGeneralStat(stat);
		}
	}

	/// <summary>
	/// A negative position type turns off the position filter. Lords are always left out, judged by
	/// the character manager rather than by the general object.
	/// </summary>
	public long[] GetGeneralKey(int a_nPosType)
	{
		List<long> generalIds = new List<long>();
		foreach (long key in m_diGeneralList.Keys)
		{
			if (NrTSingleton<NrCharacterManager>.Instance.IsLord(key))
			{
				continue;
			}
			if (a_nPosType >= 0 && NrTSingleton<NrCharacterManager>.Instance.GetGeneralPosType(key) != a_nPosType)
			{
				continue;
			}
			generalIds.Add(key);
		}
		return generalIds.ToArray();
	}

	/// <summary>
	/// With a position filter, active generals are dropped too. With a negative type, active ones
	/// are kept, so the result mixes both states.
	/// </summary>
	public NrGeneral[] GetGeneralValue(int a_nPosType)
	{
		List<NrGeneral> generals = new List<NrGeneral>();
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (a_nPosType >= 0 && general.GetPosType() != a_nPosType)
			{
				continue;
			}
			if (general.GetActive() == 1 && a_nPosType >= 0)
			{
				continue;
			}
			generals.Add(general);
		}
		return generals.ToArray();
	}

	/// <summary>
	/// Uses the same filters as GetActiveGeneralCount, which counts instead of building an array.
	/// </summary>
	public NrGeneral[] GetActiveGeneralList()
	{
		List<NrGeneral> generals = new List<NrGeneral>();
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (general.GetActive() == 0)
			{
				continue;
			}
			generals.Add(general);
		}
		return generals.ToArray();
	}

	public int GetActiveGeneralCount()
	{
		int result = 0;
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (general.GetActive() == 0)
			{
				continue;
			}
			result++;
		}
		return result;
	}

	/// <summary>
	/// Keeps only active generals at position type 0.
	/// </summary>
	public NrGeneral[] GetMissionCapableActiveGeneralList()
	{
		List<NrGeneral> generals = new List<NrGeneral>();
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (general.GetActive() == 0)
			{
				continue;
			}
			if (general.GetPosType() != 0)
			{
				continue;
			}
			generals.Add(general);
		}
		return generals.ToArray();
	}

	/// <summary>
	/// Keeps inactive generals at position type 0 or 4.
	/// </summary>
	public NrGeneral[] GetRegisterSubGeneralList()
	{
		List<NrGeneral> generals = new List<NrGeneral>();
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (general.GetActive() == 1)
			{
				continue;
			}
			if (general.GetPosType() == 0 || general.GetPosType() == 4)
			{
				generals.Add(general);
			}
		}
		return generals.ToArray();
	}

	/// <summary>
	/// Keeps generals that have an awakening table row for their character kind.
	/// </summary>
	public NrGeneral[] GetAwakeningCapableGeneralList()
	{
		List<NrGeneral> generals = new List<NrGeneral>();
		foreach (NrGeneral general in m_diGeneralList.Values)
		{
			if (general.IsLord())
			{
				continue;
			}
			if (general.GetCharKind() <= 0)
			{
				continue;
			}
			if (NrTSingleton<NrTableGeneral_AwakeningInfoManager>.Instance.GetDataByBase_CharKind(general.GetCharKind()) == null)
			{
				continue;
			}
			// Compares the level against the max level the grade allows, and keeps only generals
			// where these match.
			if (Common_General.GetGeneralMaxLevelByGrade(general.GetGrade()) != general.GetLevel())
			{
				continue;
			}
			generals.Add(general);
		}
		return generals.ToArray();
	}

	/// <summary>
	/// Builds the generals offered for the item slot itemPos. For an active owner, each of its five
	/// sub-general slots with a positive ID is looked up through the character manager. A
	/// sub-general is added outright when the owner's position type is 0, and otherwise only when
	/// its own slot is empty.
	/// </summary>
	public NrGeneral[] GetItemEquipGeneralList(short itemPos)
	{
		List<NrGeneral> equipGenerals = new List<NrGeneral>();
		foreach (NrGeneral ownedGeneral in m_diGeneralList.Values)
		{
			if (ownedGeneral.IsLord())
			{
				continue;
			}
			if (ownedGeneral.GetCharKind() <= 0)
			{
				continue;
			}
			if (ownedGeneral.GetActive() == 1)
			{
				for (int i = 0; i < 5; i++)
				{
					long subGeneralID = ownedGeneral.GetSubGeneralID(i);
					if (subGeneralID <= 0)
					{
						continue;
					}
					NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(subGeneralID);
					if (general != null)
					{
						if (ownedGeneral.GetPosType() == 0)
						{
							equipGenerals.Add(general);
						}
						else
						{
							Plugin_Item.GameItem subGeneralItem = general.GetItem(itemPos);
							if (subGeneralItem == null)
							{
								equipGenerals.Add(general);
							}
						}
					}
				}
				// An active owner away from position 0 is offered itself only when its own slot is
				// empty. An inactive owner is offered only at position 0.
				if (ownedGeneral.GetPosType() != 0)
				{
					Plugin_Item.GameItem ownItem = ownedGeneral.GetItem(itemPos);
					if (ownItem != null)
					{
						continue;
					}
				}
			}
			else if (ownedGeneral.GetPosType() != 0)
			{
				continue;
			}
			equipGenerals.Add(ownedGeneral);
		}
		return equipGenerals.ToArray();
	}

	public NrGeneral[] GetGeneralListForWeaponType(string weaponType)
	{
		List<NrGeneral> matchingGenerals = new List<NrGeneral>();
		foreach (NrGeneral ownedGeneral in m_diGeneralList.Values)
		{
			if (ownedGeneral.IsLord())
			{
				continue;
			}
			if (ownedGeneral.GetCharKind() <= 0)
			{
				continue;
			}
			// Compares the weapon value's ToString text with weaponType, so the argument must
			// match that text exactly, including case.
			if (weaponType.Equals(Common_General.Get_Weapon(ownedGeneral.GetGeneralID()).ToString()))
			{
				matchingGenerals.Add(ownedGeneral);
			}
		}
		return matchingGenerals.ToArray();
	}

	public NrGeneral GetGeneral()
	{
		return GetGeneral(GetGeneralID());
	}

	public NrGeneral GetGeneral(long a_lGeneralID)
	{
		if (m_diGeneralList.ContainsKey(a_lGeneralID))
		{
			return m_diGeneralList[a_lGeneralID];
		}
		return null;
	}

	/// <summary>
	/// The overload chosen matters: an int argument lands here and is taken as a character kind,
	/// while a long goes to the ID lookup. Returns the first match in dictionary order, or null.
	/// </summary>
	public NrGeneral GetGeneral(int a_nCharKind)
	{
		foreach (NrGeneral ownedGeneral in m_diGeneralList.Values)
		{
			if (ownedGeneral.GetCharKind() == a_nCharKind)
			{
				return ownedGeneral;
			}
		}
		return null;
	}

	public string GetGeneralName(long a_lGeneraID)
	{
		NrGeneral general = GetGeneral(a_lGeneraID);
		if (general != null)
		{
			return general.GetName();
		}
		// A missing general gives an empty name, not null.
		return string.Empty;
	}

	public NrCharBasicInfo GetBasicInfo()
	{
		return m_kCharBasicInfo;
	}

	public void SetBasePart(NrCharBasePart pkBasicPart)
	{
		m_kCharBasicPart = pkBasicPart;
	}

	public NrCharBasePart GetBasePart()
	{
		return m_kCharBasicPart;
	}

	public int GetBasePartData(eCHAR_BASEPART ePartID)
	{
		return m_kCharBasicPart.GetData(ePartID);
	}

	public void SetCharName(string name)
	{
		m_kCharBasicInfo.m_szCharName = name;
	}

	public string GetCharName()
	{
		return m_kCharBasicInfo.m_szCharName;
	}

	public void SetWeaponType(byte weapontype)
	{
		m_kCharBasicInfo.m_WeaponType = weapontype;
	}

	public byte GetWeaponType()
	{
		return m_kCharBasicInfo.m_WeaponType;
	}

	/// <summary>
	/// Difficulty 1 to 5 maps to index 0 to 4, so 3 reads m_DifficultyLevel[2]. Any other value
	/// returns 0.
	/// </summary>
	public short GetLevelByDifficult(byte difficulty)
	{
		if (difficulty >= 1 && difficulty <= 5)
		{
			return m_DifficultyLevel[difficulty - 1];
		}
		return 0;
	}

	public NrCharCoolTimeList GetCoolTimeListInfo()
	{
		return m_kCharCoolTimeInfo;
	}

	public NrCharMilitaryHuntInfo GetMilitaryHunt()
	{
		return m_MilitaryHuntInfo;
	}

	public bool IsMilitaryAction()
	{
		return m_kMilitaryList.IsMilitaryAction();
	}

	/// <summary>
	/// Only the 3- and 10-minute alarms are registered, so CheckPlunderTime skips indices 1 to 6.
	/// </summary>
	private void SetAlarmList()
	{
		m_dicPlunderALARM.Add(NrPersonBase.ePlunder_ALARM.alarm_03_Minute, 3);
		m_dicPlunderALARM.Add(NrPersonBase.ePlunder_ALARM.alarm_10_Minute, 10);
	}

	/// <summary>
	/// For each message, fires at most one alarm per call: the first index whose threshold the
	/// remaining time has reached and whose broadcast flag is still clear. It then sets that flag
	/// so the same alarm doesn't fire again. For example, with 250 seconds left, index 0 needs 180
	/// or less and is passed over, while index 7 needs 600 or less and fires with 250 / 60 = 4
	/// minutes.
	/// </summary>
	public void CheckPlunderTime()
	{
		foreach (NrPlunderMessage plunderMessage in m_kPlunderMessageList.Get_PlunderNrMessageList())
		{
			for (int i = 0; i < 8; i++)
			{
				if (!m_dicPlunderALARM.ContainsKey((NrPersonBase.ePlunder_ALARM)i))
				{
					continue;
				}
				if (plunderMessage.IsBroadcastCheck(i))
				{
					continue;
				}
				// Remaining time is cut to whole seconds before the comparison.
				int leftSeconds = (int)plunderMessage.GetLeftTime();
				int alarmSeconds = m_dicPlunderALARM[(NrPersonBase.ePlunder_ALARM)i] * 60;
				if (leftSeconds <= alarmSeconds)
				{
					SetRunningNotice(plunderMessage, leftSeconds / 60);
					plunderMessage.SetBroadcastCheck(i, true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The defender gets text "Broadcast"/"2", and the attacker or a battle participant gets "1",
	/// each with the minute count filled into the "minutes" parameter. Anyone else sees nothing,
	/// though the caller still sets the flag.
	/// </summary>
	private void SetRunningNotice(NrPlunderMessage msg, int minute)
	{
		if (msg.i64CID_DefenseUsr == GetCID())
		{
			string noticeText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref noticeText, NrTSingleton<TableText>.Instance.GetText("Broadcast", "2"), "minutes", minute);
			// LoadForm's result is cast with as, so a missing or differently typed form shows
			// nothing instead of throwing.
			RunningNotice_DLG noticeDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RUNNINGNOTICE_DLG) as RunningNotice_DLG;
			if (noticeDlg != null)
			{
				noticeDlg.SetString(noticeText);
				noticeDlg.Show();
			}
		}
		else if (msg.i64CID_AttackUser == GetCID() || msg.bBattleUser)
		{
			string noticeText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref noticeText, NrTSingleton<TableText>.Instance.GetText("Broadcast", "1"), "minutes", minute);
			RunningNotice_DLG noticeDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RUNNINGNOTICE_DLG) as RunningNotice_DLG;
			if (noticeDlg != null)
			{
				noticeDlg.SetString(noticeText);
				noticeDlg.Show();
			}
		}
	}

	public byte GetCountry()
	{
		return GetBasicInfo().m_nCountry;
	}

	public void SetCountry(byte a_nCountry)
	{
		GetBasicInfo().m_nCountry = a_nCountry;
	}
}
