/*
 * Keeps the client's copy of one guild, filled piece by piece from server info and read back
 * through lookups. Members, applicants and support calls are lists searched one by one by person,
 * character or building id. Skills, rank names and store stock are dictionaries keyed by magic
 * kind, rank byte and store kind. Every rank test goes through GetMemberRank, so a non-member
 * fails each of them. The three names are copied out of the info in AddGuildInfo and then kept
 * apart from it, so their setters change only those copies.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;

namespace NEWGUILD
{
	/// <summary>
	/// The player's guild as the server described it: its info, members, applicants, skills, rank
	/// names, store stock, the members' calls for support and the supports the player has given.
	/// One instance lives in NewGuildManager and is emptied by Clear when the player leaves.
	/// </summary>
	public class NewGuild
	{
		/// <summary>
		/// Starts filled, so the id, fund and join-limit getters give a fresh info's values before
		/// any server info arrives.
		/// </summary>
		private NEWGUILD_INFO m_GuildInfo = new NEWGUILD_INFO();
		private string m_strGuildName = string.Empty;
		private string m_strSubGuildName = string.Empty;
		private string m_strGuildMessage = string.Empty;
		private List<NewGuildMember> m_MemberList = new List<NewGuildMember>();
		private List<NewGuildApplicant> m_ApplicantList = new List<NewGuildApplicant>();
		private Dictionary<int, NewGuildSkill> m_dicSkill = new Dictionary<int, NewGuildSkill>();
		private Dictionary<byte, string> m_dicRankName = new Dictionary<byte, string>();
		private Dictionary<int, NEWGUILD_STORE_INFO> m_dicStoreInfo = new Dictionary<int, NEWGUILD_STORE_INFO>();
		private List<NewGuildSupportReq> m_SupportReqList = new List<NewGuildSupportReq>();
		private List<NEWGUILD_SUPPORT_MEMBER_INFO> m_SupportList = new List<NEWGUILD_SUPPORT_MEMBER_INFO>();

		public void Clear()
		{
			// A new info object rather than field resets, so every getter reading m_GuildInfo
			// starts over from a fresh info.
			this.m_GuildInfo = new NEWGUILD_INFO();
			this.m_strGuildName = string.Empty;
			this.m_strSubGuildName = string.Empty;
			this.m_strGuildMessage = string.Empty;
			this.m_MemberList.Clear();
			this.m_ApplicantList.Clear();
			this.m_dicSkill.Clear();
			this.m_dicRankName.Clear();
			this.m_dicStoreInfo.Clear();
			this.m_SupportReqList.Clear();
			this.m_SupportList.Clear();
		}

		public void AddGuildInfo(NEWGUILD_INFO a_GuildInfo)
		{
			// The info is kept as given, while the three strings go through TKString.NEWString
			// here once; GetGuildName and the others return these converted copies.
			this.m_GuildInfo = a_GuildInfo;
			this.m_strGuildName = TKString.NEWString(a_GuildInfo.strGuildName);
			this.m_strSubGuildName = TKString.NEWString(a_GuildInfo.strShortGuildName);
			this.m_strGuildMessage = TKString.NEWString(a_GuildInfo.strGuildMessage);
		}

		public long GetGuildID()
		{
			return this.m_GuildInfo.i64GuildID;
		}

		public string GetGuildName()
		{
			return this.m_strGuildName;
		}

		public void SetGuildName(string a_strGuildName)
		{
			this.m_strGuildName = a_strGuildName;
		}

		public string GetSubGuildName()
		{
			return this.m_strSubGuildName;
		}

		public void SetGuildSubName(string a_strSubGuildName)
		{
			this.m_strSubGuildName = a_strSubGuildName;
		}

		public string GetGuildMessage()
		{
			return this.m_strGuildMessage;
		}

		public void SetGuildMessage(string a_strGuildMessage)
		{
			this.m_strGuildMessage = a_strGuildMessage;
		}

		public long GetFund()
		{
			return this.m_GuildInfo.i64Fund;
		}

		public void SetGuildFund(long a_i64Fund)
		{
			this.m_GuildInfo.i64Fund = a_i64Fund;
		}

		public long GetGuildMilitaryPoint()
		{
			return this.m_GuildInfo.i64MilitaryPoint;
		}

		public void SetGuildMilitaryPoint(long a_i64MilitaryPoint)
		{
			this.m_GuildInfo.i64MilitaryPoint = a_i64MilitaryPoint;
		}

		public bool IsAutoJoin()
		{
			// Any nonzero byte counts as auto-join; SetAutoJoin stores the byte unchanged.
			return this.m_GuildInfo.ui8IsAutoJoin != 0;
		}

		public int GetJoinLimitLevel()
		{
			return this.m_GuildInfo.i32JoinLimitLevel;
		}

		public long GetJoinLimitMilitaryPoint()
		{
			return this.m_GuildInfo.i32JoinLimitMilitaryPoint;
		}

		public void SetAutoJoin(byte a_byIsAutoJoin, int a_nJoinLimitLevel, long a_lJoinLimitMilitaryPoint)
		{
			this.m_GuildInfo.ui8IsAutoJoin = a_byIsAutoJoin;
			this.m_GuildInfo.i32JoinLimitLevel = a_nJoinLimitLevel;
			this.m_GuildInfo.i32JoinLimitMilitaryPoint = a_lJoinLimitMilitaryPoint;
		}

		/// <summary>
		/// A member already listed is updated in place, so the list keeps its order.
		/// </summary>
		public void AddMemberInfo(NEWGUILDMEMBER_INFO a_MemberInfo)
		{
			// Updating in place keeps the same NewGuildMember object, so anyone holding it from
			// GetMemberList sees the new info.
			NewGuildMember member = this.GetMemberInfoFromPersonID(a_MemberInfo.i64PersonID);
			if (member != null)
			{
				member.SetInfo(a_MemberInfo);
				return;
			}
			this.m_MemberList.Add(new NewGuildMember(a_MemberInfo));
		}

		public int GetMemberCount()
		{
			return this.m_MemberList.Count;
		}

		public List<NewGuildMember> GetMemberList()
		{
			// The live list itself, not a copy: a caller that changes it changes the guild's
			// members.
			return this.m_MemberList;
		}

		public NewGuildMember GetMemberInfoFromPersonID(long a_lPersonID)
		{
			// Through this class's own methods a person id is never listed twice, since
			// AddMemberInfo updates instead of adding, so the first match is the only one.
			for (int i = 0; i < this.m_MemberList.Count; i++)
			{
				if (this.m_MemberList[i].GetPersonID() == a_lPersonID)
				{
					return this.m_MemberList[i];
				}
			}
			return null;
		}

		public void RemoveGuildMember(long a_lPersonID)
		{
			// Removes every entry with the id; an unknown id leaves the list as it was.
			this.m_MemberList.RemoveAll((NewGuildMember member) => member.GetPersonID() == a_lPersonID);
		}

		public bool IsMember(long a_lPersonID)
		{
			return this.GetMemberInfoFromPersonID(a_lPersonID) != null;
		}

		public bool IsMember(string a_strName)
		{
			// Names are compared with ==, so only an exact, case-sensitive match counts.
			return this.m_MemberList.Exists((NewGuildMember member) => member.GetCharName() == a_strName);
		}

		/// <summary>
		/// NONE for anyone who is not a member.
		/// </summary>
		public NewGuildDefine.eNEWGUILD_MEMBER_RANK GetMemberRank(long a_lPersonID)
		{
			NewGuildMember member = this.GetMemberInfoFromPersonID(a_lPersonID);
			if (member == null)
			{
				return NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_NONE;
			}
			return member.GetRank();
		}

		public void ChangeMemberRank(long a_lPersonID, NewGuildDefine.eNEWGUILD_MEMBER_RANK a_eRank)
		{
			NewGuildMember member = this.GetMemberInfoFromPersonID(a_lPersonID);
			if (member != null)
			{
				member.SetRank(a_eRank);
			}
		}

		public bool IsMaster(long a_lPersonID)
		{
			return this.GetMemberRank(a_lPersonID) == NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER;
		}

		public bool IsSubMaster(long a_lPersonID)
		{
			return this.GetMemberRank(a_lPersonID) == NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER;
		}

		/// <summary>
		/// Sub-master or master.
		/// </summary>
		public bool IsOver_SubMaster(long a_lPersonID)
		{
			// Rests on the rank enum's numeric order: any rank whose value is at or above
			// SUB_MASTER passes.
			return this.GetMemberRank(a_lPersonID) >= NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER;
		}

		/// <summary>
		/// A member still in the newbie (initiate) rank, who may not yet call for or give support.
		/// </summary>
		public bool IsNewbieMember(long a_lPersonID)
		{
			return this.GetMemberRank(a_lPersonID) == NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE;
		}

		private NewGuildMember GetMaster()
		{
			// The first master in list order; with none, the three master getters fall back to an
			// empty name, job 0 and id 0.
			return this.m_MemberList.Find((NewGuildMember member) => member.GetRank() == NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER);
		}

		public string GetMasterName()
		{
			NewGuildMember master = this.GetMaster();
			return (master == null) ? string.Empty : master.GetCharName();
		}

		public short GetMasterJob()
		{
			NewGuildMember master = this.GetMaster();
			return (short)((master == null) ? 0 : master.GetJobID());
		}

		public long GetMasterCharID()
		{
			NewGuildMember master = this.GetMaster();
			return (master == null) ? 0L : master.GetPersonID();
		}

		/// <summary>
		/// The member's name behind their job; with a_bUseGradeText the guild rank name goes first.
		/// Empty for anyone who is not a member.
		/// </summary>
		public string GetMemberJobAndName(long a_lPersonID, bool a_bUseGradeText)
		{
			NewGuildMember member = this.GetMemberInfoFromPersonID(a_lPersonID);
			if (member == null)
			{
				return string.Empty;
			}
			// The rank text comes from NewGuildManager, not from this guild's m_dicRankName, and
			// is joined with one space: "{rank text} {job and name}".
			string jobAndName = member.GetCharJobAndName(true);
			if (a_bUseGradeText)
			{
				jobAndName = string.Format("{0} {1}", NrTSingleton<NewGuildManager>.Instance.GetGuildRankNameText(member.GetRank()), jobAndName);
			}
			return jobAndName;
		}

		/// <summary>
		/// A new week starts every member's weekly contribution at zero.
		/// </summary>
		public void InitWeeklyContribute()
		{
			for (int i = 0; i < this.m_MemberList.Count; i++)
			{
				this.m_MemberList[i].SetWeeklyContribute(0);
			}
		}

		public void AddApplicantInfo(NEWGUILDMEMBER_APPLICANT_INFO a_ApplicantInfo)
		{
			// Removed and then appended, so a renewed application moves to the end of the list,
			// unlike a renewed member, who keeps their place.
			this.RemoveApplicant(a_ApplicantInfo.i64PersonID);
			this.m_ApplicantList.Add(new NewGuildApplicant(a_ApplicantInfo));
		}

		public int GetApplicantCount()
		{
			return this.m_ApplicantList.Count;
		}

		public List<NewGuildApplicant> GetApplicantList()
		{
			return this.m_ApplicantList;
		}

		public bool IsApplicantMemberNum(long a_lPersonID)
		{
			// True when the person has an application listed, whatever it holds.
			return this.m_ApplicantList.Exists((NewGuildApplicant applicant) => applicant.GetPersonID() == a_lPersonID);
		}

		public void RemoveApplicant(long a_lPersonID)
		{
			this.m_ApplicantList.RemoveAll((NewGuildApplicant applicant) => applicant.GetPersonID() == a_lPersonID);
		}

		public void AddSkillInfo(NEWGUILD_SKILL_DETAIL_INFO a_SkillInfo)
		{
			// Keyed by magic kind; a known kind keeps its NewGuildSkill object and only its info
			// is replaced.
			int magicKind = a_SkillInfo.GuildSkillInfo.i32MagicKind;
			if (this.m_dicSkill.ContainsKey(magicKind))
			{
				this.m_dicSkill[magicKind].SetInfo(a_SkillInfo);
				return;
			}
			this.m_dicSkill.Add(magicKind, new NewGuildSkill(a_SkillInfo));
		}

		public NewGuildSkill GetGuildSkill(int a_nMagicKind)
		{
			NewGuildSkill result;
			// An unknown kind returns whatever default TryGetValue leaves in result.
			this.m_dicSkill.TryGetValue(a_nMagicKind, out result);
			return result;
		}

		public int GetSkillCompleteCnt()
		{
			int completeCount = 0;
			foreach (NewGuildSkill skill in this.m_dicSkill.Values)
			{
				if (skill.IsMagicComplete())
				{
					completeCount++;
				}
			}
			return completeCount;
		}

		/// <summary>
		/// What the guild's skills give for one kind of bonus, summed over all skills. The kinds
		/// counted in percent (the _PER ones) come back as a fraction: 15 gives 0.15.
		/// </summary>
		public float GetGuildSkillStat(NewGuildDefine.eNEWGUILD_SKILL_TYPE a_eSkillType)
		{
			int statTotal = 0;
			foreach (NewGuildSkill skill in this.m_dicSkill.Values)
			{
				// Each skill adds what it gives for this bonus kind, looked up by the enum's
				// integer value; the sum is kept as an int.
				statTotal += skill.GetParamValue((int)a_eSkillType);
			}
			// The choice reads the enum member's name. Two skills giving 10 and 5 of a _PER kind
			// sum to 15 and return 0.15; a value with no enum name turns into digits and is never
			// taken for a percent.
			if (a_eSkillType.ToString().EndsWith("_PER"))
			{
				return (float)statTotal * 0.01f;
			}
			return (float)statTotal;
		}

		public void SetGuildRankName(byte a_byRank, string a_strRankName)
		{
			// Indexer assignment, so setting a rank again overwrites its name.
			this.m_dicRankName[a_byRank] = a_strRankName;
		}

		/// <summary>
		/// Empty when the guild gave the rank no name of its own.
		/// </summary>
		public string GetGuildRankName(byte a_byRank)
		{
			string result;
			if (!this.m_dicRankName.TryGetValue(a_byRank, out result))
			{
				return string.Empty;
			}
			return result;
		}

		public void SetGuildStoreInfo(NEWGUILD_STORE_INFO a_StoreInfo)
		{
			// A newer stock for the same store kind replaces the older one.
			this.m_dicStoreInfo[a_StoreInfo.i32GuildStoreKind] = a_StoreInfo;
		}

		public NEWGUILD_STORE_INFO GetGuildStoreInfo(int a_nGuildStoreKind)
		{
			NEWGUILD_STORE_INFO result;
			// A store kind never set returns the default TryGetValue leaves.
			this.m_dicStoreInfo.TryGetValue(a_nGuildStoreKind, out result);
			return result;
		}

		/// <summary>
		/// One call per building: a new call for the same building replaces the old one.
		/// </summary>
		public void SetSupportReqInfo(NEWGUILD_SUPPORT_INFO a_SupportInfo)
		{
			// The removal matches the building id alone, so an old call for that building is
			// dropped whatever its level or support type.
			this.RemoveSupportReqInfo(a_SupportInfo.i64BuildingID);
			this.m_SupportReqList.Add(new NewGuildSupportReq(a_SupportInfo));
		}

		public List<NewGuildSupportReq> GetSupportReqList()
		{
			return this.m_SupportReqList;
		}

		public NewGuildSupportReq GetSupportReqInfo(long a_lBuildingID)
		{
			return this.m_SupportReqList.Find((NewGuildSupportReq req) => req.GetBuildingID() == a_lBuildingID);
		}

		public bool RemoveSupportReqInfo(long a_lBuildingID)
		{
			// True when at least one call was removed.
			return this.m_SupportReqList.RemoveAll((NewGuildSupportReq req) => req.GetBuildingID() == a_lBuildingID) > 0;
		}

		/// <summary>
		/// Drops every call of one member (who left the guild).
		/// </summary>
		public void RemoveSupportReqInfo_CID(long a_lCID)
		{
			// Matches the caller's character id, not the building, so all of that member's
			// buildings lose their calls.
			this.m_SupportReqList.RemoveAll((NewGuildSupportReq req) => req.GetCharID() == a_lCID);
		}

		public bool IsExistSupportReqInfo(long a_lBuildingID, int a_nBuildingLevel, NewGuildDefine.eNEWGUILD_SUPPORT_TYPE a_eSupportType)
		{
			// All three must match, so a call for the same building at another level or of another
			// support type does not count.
			return this.m_SupportReqList.Exists((NewGuildSupportReq req) => req.GetBuildingID() == a_lBuildingID && req.GetBuildingLevel() == a_nBuildingLevel && req.GetSupportType() == a_eSupportType);
		}

		public void ClearSupportInfo()
		{
			// Empties only the supports given; members' calls stay.
			this.m_SupportList.Clear();
		}

		public void AddSupportInfo(NEWGUILD_SUPPORT_MEMBER_INFO a_SupportMemberInfo)
		{
			// Appended with no duplicate check; IsExistSupportInfo only asks whether any match
			// exists, so a repeated entry does not change its answer.
			this.m_SupportList.Add(a_SupportMemberInfo);
		}

		/// <summary>
		/// Drops the supports given to one member's buildings.
		/// </summary>
		public void RemoveSupportReq_CID(long a_lTargetCID)
		{
			this.m_SupportList.RemoveAll((NEWGUILD_SUPPORT_MEMBER_INFO info) => info.i64TargetCharID == a_lTargetCID);
		}

		/// <summary>
		/// Whether the player has already supported this building.
		/// </summary>
		public bool IsExistSupportInfo(long a_lBuildingID)
		{
			// The player's id is read once, before the search; supports others gave to the same
			// building do not count.
			long myCharID = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
			return this.m_SupportList.Exists((NEWGUILD_SUPPORT_MEMBER_INFO info) => info.i64BuildingID == a_lBuildingID && info.i64CharID == myCharID);
		}

		/// <summary>
		/// A call the player can answer: another member's, not yet supported by the player, with
		/// supports still open.
		/// </summary>
		private bool IsSupportReqAble(NewGuildSupportReq a_Req)
		{
			// The cheapest test goes first: the player's own calls are ruled out before the
			// support list is searched.
			if (NrTSingleton<NrCharacterManager>.Instance.IsEqualCID(a_Req.GetCharID()))
			{
				return false;
			}
			if (this.IsExistSupportInfo(a_Req.GetBuildingID()))
			{
				return false;
			}
			// A count of zero or below leaves nothing to give, so the call is not counted.
			return a_Req.GetSupportCount() > 0;
		}

		public int GetSupportReqAbleCount()
		{
			// FindAll builds a new list only to count it, running IsSupportReqAble once per call.
			return this.m_SupportReqList.FindAll(new System.Predicate<NewGuildSupportReq>(this.IsSupportReqAble)).Count;
		}

		public NewGuildSupportReq GetSupportReqInfo_able()
		{
			// The first answerable call in list order; as SetSupportReqInfo appends, that is the
			// oldest remaining one. Null when there is none.
			return this.m_SupportReqList.Find(new System.Predicate<NewGuildSupportReq>(this.IsSupportReqAble));
		}
	}
}
