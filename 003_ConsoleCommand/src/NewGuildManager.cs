/*
 * Client-side store and message hub for the local player's guild. It keeps the guild-wide limits
 * sent by the server and passes most queries and updates to one NewGuild object. It also holds
 * per-player data: own skill progress, the shared skill time limit, invite lists and the suggested
 * guild. Outgoing requests are filled into protocol objects and sent through SendPacket, usually
 * with the loading spinner shown; NewGuildResult and OnRecv_All_GuildSupport_Recv hide it again.
 * Result codes become TableText messages posted to the system message panel. Support-for-everyone
 * runs as a chain in which each server reply triggers the next set request, and Update_UI and
 * Clear_UI fan out to whichever guild dialogs are open.
 */
using System;
using System.Collections.Generic;
using NEWGUILD;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using UnityForms;

/// <summary>
/// Guild membership, applicants, skills, support requests, the store and rank names live in
/// m_NewGuild. This class adds server limits, the player's own skill and invite state, and the
/// packet and dialog glue around them.
/// </summary>
public class NewGuildManager : NrTSingleton<NewGuildManager>
{
	/// <summary>
	/// One-shot callback: SetPostDelegate stores it and ExcutePostDelegate runs it once and then
	/// drops it. The field is public, so it can also be assigned directly.
	/// </summary>
	public delegate void PostDelegate();
	public PostDelegate m_PostDelegate;
	/// <summary>
	/// Server-sent guild limits. Only AddGuildInfo writes them, and Clear leaves them unchanged, so
	/// they keep their last values across a guild reset.
	/// </summary>
	private long m_lCreateMoney;
	private short m_iLevelForCreate;
	private int m_iMaxGuildNum;
	private int m_iMaxMemberNum;
	private int m_iMaxApplicantsNum;
	private byte m_byNewMasterCheckDay;
	private long m_i64NewbieLimitTime;
	private int m_iReadyApplicantCount;
	/// <summary>
	/// Character ID of the applicant whose request is in flight. RemoveApplicant acts only on this
	/// ID and resets it to 0. In NewGuildResult, 0 means no request is pending.
	/// </summary>
	private long _lRequestApplicantUserId;
	private NewGuild m_NewGuild = new NewGuild();
	/// <summary>
	/// The player's own progress per guild skill, one entry per Add_GuildSkill_Mine call. Entries
	/// are appended without a duplicate check, so a lookup returns the first entry for a magic
	/// kind.
	/// </summary>
	private List<NewGuildSkill_Member> m_ListMyGuildSkill = new List<NewGuildSkill_Member>();
	/// <summary>
	/// A single time-limit record shared by every skill in m_ListMyGuildSkill, not one per skill.
	/// </summary>
	private NewGuildSkill_Member_Time m_MySkillTime = new NewGuildSkill_Member_Time();
	/// <summary>
	/// Rebuilt from scratch on every GetRankText call, so it holds only the texts loaded by the
	/// latest call.
	/// </summary>
	private Dictionary<NewGuildDefine.eNEWGUILD_MEMBER_RANK, string> rankTexts;
	private NEWGUILD_SUGGESTION_INFO m_SuggestionInfo;
	/// <summary>
	/// Invite candidates keyed by character ID; SetInviteList overwrites an existing key instead of
	/// throwing.
	/// </summary>
	private Dictionary<long, NEWGUILD_INVITE_LIST_INFO> m_dic_User_InviteList = new Dictionary<long, NEWGUILD_INVITE_LIST_INFO>();
	/// <summary>
	/// Per-character invited flag; a missing key reads as not invited in IsInvitedUser.
	/// </summary>
	private Dictionary<long, bool> m_dic_User_Invited = new Dictionary<long, bool>();
	private long m_lSuggestionCoolTime;
	/// <summary>
	/// True while a support set request is outstanding. Send_GS_NEWGUILD_SUPPORT_SET_REQ sets it;
	/// the end of the support chain and every NewGuildResult clear it.
	/// </summary>
	private bool m_bIsNowSendAllSupport;

	/// <summary>
	/// The constructor is private, so no other class can create an instance with new. Fields not
	/// listed here, such as the cool time and the pending applicant ID, start at their default of
	/// 0.
	/// </summary>
	private NewGuildManager()
	{
		this.m_lCreateMoney = 0L;
		this.m_iLevelForCreate = 0;
		this.m_iMaxGuildNum = 0;
		this.m_iMaxMemberNum = 0;
		this.m_iMaxApplicantsNum = 0;
		this.m_byNewMasterCheckDay = 0;
		this.m_i64NewbieLimitTime = 0L;
		this.m_iReadyApplicantCount = 0;
		this.m_SuggestionInfo = new NEWGUILD_SUGGESTION_INFO();
	}

	/// <summary>
	/// Resets guild data, own skills and both invite tables, and swaps in fresh skill-time and
	/// suggestion objects. Code still holding the object from GetSuggestionInfo keeps the old one.
	/// Server limits, suggestion cool time, pending applicant ID, the send flag and the post
	/// delegate are left unchanged.
	/// </summary>
	public void Clear()
	{
		this.m_NewGuild.Clear();
		this.m_ListMyGuildSkill.Clear();
		this.m_dic_User_InviteList.Clear();
		this.m_dic_User_Invited.Clear();
		this.m_MySkillTime = new NewGuildSkill_Member_Time();
		this.m_SuggestionInfo = new NEWGUILD_SUGGESTION_INFO();
	}

	/// <summary>
	/// Closes the guild dialogs through UIMgr, except the hideout, which is a FormsManager form and
	/// is closed there. No data is cleared, so pair this with Clear when leaving a guild.
	/// </summary>
	public void Clear_UI()
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_MEMBER_DLG, string.Empty);
		NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.NEWGUILD_HIDEOUT_DLG);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_MAINSELECT_DLG, string.Empty);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_MAIN_MYGUILD_DLG, string.Empty);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_SKILL_DETAIL_DLG, string.Empty);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_SKILL_DLG, string.Empty);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_OPTION_DLG, string.Empty);
		MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.NEWGUILD_INVITE_DLG, string.Empty);
	}

	/// <summary>
	/// Copies the server limits into this manager first, then hands the nested GuildInfo to
	/// m_NewGuild. The limits are stored even when that guild info describes no guild.
	/// </summary>
	public void AddGuildInfo(PROTOCOL.GS_NEWGUILD_INFO_ACK ACK)
	{
		this.m_lCreateMoney = ACK.i64CreateMoney;
		this.m_iLevelForCreate = ACK.i16LevelForCreate;
		this.m_iMaxGuildNum = ACK.i32MaxGuildNum;
		this.m_iMaxApplicantsNum = ACK.i32MaxApplicantsNum;
		this.m_byNewMasterCheckDay = ACK.ui8NewMasterCheckDay;
		this.m_i64NewbieLimitTime = ACK.i64NewbieLimitTime;
		this.m_iMaxMemberNum = ACK.i32MaxMemberNum;
		this.m_NewGuild.AddGuildInfo(ACK.GuildInfo);
	}

	public void AddMemberInfo(NEWGUILDMEMBER_INFO NewGuildMemberInfo)
	{
		this.m_NewGuild.AddMemberInfo(NewGuildMemberInfo);
	}

	public void AddApplicantInfo(NEWGUILDMEMBER_APPLICANT_INFO NewGuildApplicantInfo)
	{
		this.m_NewGuild.AddApplicantInfo(NewGuildApplicantInfo);
	}

	public void AddGuildSkillInfo(NEWGUILD_SKILL_DETAIL_INFO NewGuildSkillInfo)
	{
		this.m_NewGuild.AddSkillInfo(NewGuildSkillInfo);
	}

	public void SetSupportReqInfo(NEWGUILD_SUPPORT_INFO NewSupportInfo)
	{
		this.m_NewGuild.SetSupportReqInfo(NewSupportInfo);
	}

	public void ClearSupportInfo()
	{
		this.m_NewGuild.ClearSupportInfo();
	}

	public void AddGuildSupportInfo(NEWGUILD_SUPPORT_MEMBER_INFO a_SupportMemberInfo)
	{
		this.m_NewGuild.AddSupportInfo(a_SupportMemberInfo);
	}

	public void SetGuildFund(long i64GuildFund)
	{
		this.m_NewGuild.SetGuildFund(i64GuildFund);
	}

	public void SetRequestingApplicantUserId(long lID)
	{
		this._lRequestApplicantUserId = lID;
	}

	public long GetGuildID()
	{
		return this.m_NewGuild.GetGuildID();
	}

	public int GetMemberCount()
	{
		return this.m_NewGuild.GetMemberCount();
	}

	public string GetGuildName()
	{
		return this.m_NewGuild.GetGuildName();
	}

	public string GetSubGuildName()
	{
		return this.m_NewGuild.GetSubGuildName();
	}

	public string GetGuildMessage()
	{
		return this.m_NewGuild.GetGuildMessage();
	}

	public string GetMasterName()
	{
		return this.m_NewGuild.GetMasterName();
	}

	public short GetMasterJob()
	{
		return this.m_NewGuild.GetMasterJob();
	}

	public long GetMasterCharID()
	{
		return this.m_NewGuild.GetMasterCharID();
	}

	public long GetGuildMilitaryPoint()
	{
		return this.m_NewGuild.GetGuildMilitaryPoint();
	}

	public bool IsAutoJoin()
	{
		return this.m_NewGuild.IsAutoJoin();
	}

	public int GetJoinLimitLevel()
	{
		return this.m_NewGuild.GetJoinLimitLevel();
	}

	public long GetJoinLimitMilitaryPoint()
	{
		return this.m_NewGuild.GetJoinLimitMilitaryPoint();
	}

	public long GetGuildFund()
	{
		return this.m_NewGuild.GetFund();
	}

	public bool IsMaster(long lPersonID)
	{
		return this.m_NewGuild.IsMaster(lPersonID);
	}

	public bool IsSubMaster(long lPersonID)
	{
		return this.m_NewGuild.IsSubMaster(lPersonID);
	}

	public bool IsOver_SubMaster(long lPersonID)
	{
		return this.m_NewGuild.IsOver_SubMaster(lPersonID);
	}

	public bool IsApplicantMemberNum(long lPersonID)
	{
		return this.m_NewGuild.IsApplicantMemberNum(lPersonID);
	}

	public bool IsMember(long lPersonID)
	{
		return this.m_NewGuild.IsMember(lPersonID);
	}

	public bool IsMember(string name)
	{
		return this.m_NewGuild.IsMember(name);
	}

	public bool IsNewbieMember(long lPersonID)
	{
		return this.m_NewGuild.IsNewbieMember(lPersonID);
	}

	public List<NewGuildMember> GetMemberList()
	{
		return this.m_NewGuild.GetMemberList();
	}

	public NewGuildMember GetMemberInfoFromPersonID(long lPersonID)
	{
		return this.m_NewGuild.GetMemberInfoFromPersonID(lPersonID);
	}

	public string GetMemberJobAndName(long lPersonID, bool useGradeText)
	{
		return this.m_NewGuild.GetMemberJobAndName(lPersonID, useGradeText);
	}

	public void InitWeeklyContribute()
	{
		this.m_NewGuild.InitWeeklyContribute();
	}

	/// <summary>
	/// Applicant counts are shown only to leaders. For any character other than the master or a
	/// sub-master this returns 0, even when m_NewGuild holds applicants.
	/// </summary>
	public int GetApplicantCount()
	{
		long charID = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
		if (this.IsMaster(charID) || this.IsSubMaster(charID))
		{
			return this.m_NewGuild.GetApplicantCount();
		}
		return 0;
	}

	public List<NewGuildApplicant> GetApplicantList()
	{
		return this.m_NewGuild.GetApplicantList();
	}

	/// <summary>
	/// Removes the applicant only when lPersonID equals the ID recorded by
	/// SetRequestingApplicantUserId; any other ID is ignored. After a removal the pending ID goes
	/// back to 0, so a second call with the same ID does nothing.
	/// </summary>
	public void RemoveApplicant(long lPersonID)
	{
		if (this._lRequestApplicantUserId != lPersonID)
		{
			return;
		}
		this.m_NewGuild.RemoveApplicant(lPersonID);
		this._lRequestApplicantUserId = 0L;
	}

	public void RemoveGuildMember(long lPersonID)
	{
		this.m_NewGuild.RemoveGuildMember(lPersonID);
	}

	public int GetSkillCompleteCnt()
	{
		return this.m_NewGuild.GetSkillCompleteCnt();
	}

	public NewGuildSkill GetGuildSkill(int a_nMagicKind)
	{
		return this.m_NewGuild.GetGuildSkill(a_nMagicKind);
	}

	/// <summary>
	/// Maps the number of finished guild skills to a grade through GetSkillGradeArea; for example,
	/// 10 finished skills give 10 / 8 + 1 = 2.
	/// </summary>
	public int GetCompleteSkillGrade()
	{
		int skillCompleteCnt = this.GetSkillCompleteCnt();
		return this.GetSkillGradeArea(skillCompleteCnt);
	}

	public void SetGuildRankName(byte a_byRank, string a_strRankName)
	{
		this.m_NewGuild.SetGuildRankName(a_byRank, a_strRankName);
	}

	public string GetGuildRankName(byte a_byRank)
	{
		return this.m_NewGuild.GetGuildRankName(a_byRank);
	}

	public void SetGuildStoreInfo(NEWGUILD_STORE_INFO a_StoreInfo)
	{
		this.m_NewGuild.SetGuildStoreInfo(a_StoreInfo);
	}

	public NEWGUILD_STORE_INFO GetGuildStoreInfo(int a_nGuildStoreKind)
	{
		return this.m_NewGuild.GetGuildStoreInfo(a_nGuildStoreKind);
	}

	public List<NewGuildSupportReq> GetSupportReqList()
	{
		return this.m_NewGuild.GetSupportReqList();
	}

	public NewGuildSupportReq GetSupportReqInfo(long a_lBuildingID)
	{
		return this.m_NewGuild.GetSupportReqInfo(a_lBuildingID);
	}

	public bool RemoveSupportReqInfo(long a_lBuildingID)
	{
		return this.m_NewGuild.RemoveSupportReqInfo(a_lBuildingID);
	}

	public void RemoveSupportReqInfo_CID(long a_lCID)
	{
		this.m_NewGuild.RemoveSupportReqInfo_CID(a_lCID);
	}

	public void RemoveSupportInfo_CID(long a_lTargetCID)
	{
		this.m_NewGuild.RemoveSupportReq_CID(a_lTargetCID);
	}

	public bool IsExistSupportInfo(long a_lBuildingID)
	{
		return this.m_NewGuild.IsExistSupportInfo(a_lBuildingID);
	}

	public bool IsExistSupportReqInfo(long a_lBuildingID, int a_nBuildingLevel, NewGuildDefine.eNEWGUILD_SUPPORT_TYPE a_eSupportType)
	{
		return this.m_NewGuild.IsExistSupportReqInfo(a_lBuildingID, a_nBuildingLevel, a_eSupportType);
	}

	public bool IsNowSendAllSupport()
	{
		return this.m_bIsNowSendAllSupport;
	}

	public void SetNowSendAllSupport(bool a_bIsNowSendAllSupport)
	{
		this.m_bIsNowSendAllSupport = a_bIsNowSendAllSupport;
	}

	public int GetSupportReqAbleCount()
	{
		return this.m_NewGuild.GetSupportReqAbleCount();
	}

	public void SetGuildMilitaryPoint(long i64GuildMilitaryPoint)
	{
		this.m_NewGuild.SetGuildMilitaryPoint(i64GuildMilitaryPoint);
	}

	public void SetReadyApplicantCount(int iReadyApplicantCount)
	{
		this.m_iReadyApplicantCount = iReadyApplicantCount;
	}

	/// <summary>
	/// Adds the member-count bonus from the add-member guild skill to the server base, truncating
	/// the float. For example, a base of 30 and a stat of 5.7 give 35. It reads m_NewGuild directly
	/// and so skips the no-guild check in GetGuildSkillStat.
	/// </summary>
	public int GetMaxMemberNum()
	{
		return this.m_iMaxMemberNum + (int)this.m_NewGuild.GetGuildSkillStat(NewGuildDefine.eNEWGUILD_SKILL_TYPE.eNEWGUILD_SKILL_ADD_MEMBER);
	}

	/// <summary>
	/// With no guild (ID 0 or below) every skill stat reads as 0, whatever m_NewGuild still holds.
	/// </summary>
	public float GetGuildSkillStat(NewGuildDefine.eNEWGUILD_SKILL_TYPE a_eSkillType)
	{
		if (this.GetGuildID() <= 0L)
		{
			return 0f;
		}
		return this.m_NewGuild.GetGuildSkillStat(a_eSkillType);
	}

	/// <summary>
	/// A rank name set by the guild wins; only a null or empty custom name falls back to the
	/// default text from GetRankText.
	/// </summary>
	public string GetGuildRankNameText(NewGuildDefine.eNEWGUILD_MEMBER_RANK eRank)
	{
		string guildRankName = this.GetGuildRankName((byte)eRank);
		if (!string.IsNullOrEmpty(guildRankName))
		{
			return guildRankName;
		}
		return this.GetRankText(eRank);
	}

	/// <summary>
	/// The int is cast straight to the rank enum, so a value outside the enum ends up in the
	/// not-found branch and returns an empty string.
	/// </summary>
	public string GetRankText(int rank)
	{
		return this.GetRankText((NewGuildDefine.eNEWGUILD_MEMBER_RANK)rank);
	}

	/// <summary>
	/// Loads all five default rank texts into rankTexts and then looks up eRank. A rank not among
	/// the five returns string.Empty instead of throwing.
	/// </summary>
	public string GetRankText(NewGuildDefine.eNEWGUILD_MEMBER_RANK eRank)
	{
		this.rankTexts = new Dictionary<NewGuildDefine.eNEWGUILD_MEMBER_RANK, string>();
		string rankText = string.Empty;
		rankText = NrTSingleton<TableText>.Instance.GetTextByInterface("1652");
		this.rankTexts.Add(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE, rankText);
		rankText = NrTSingleton<TableText>.Instance.GetTextByInterface("721");
		this.rankTexts.Add(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR, rankText);
		rankText = NrTSingleton<TableText>.Instance.GetTextByInterface("1653");
		this.rankTexts.Add(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_OFFICER, rankText);
		rankText = NrTSingleton<TableText>.Instance.GetTextByInterface("718");
		this.rankTexts.Add(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER, rankText);
		rankText = NrTSingleton<TableText>.Instance.GetTextByInterface("533");
		this.rankTexts.Add(NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER, rankText);
		if (!this.rankTexts.ContainsKey(eRank))
		{
			return string.Empty;
		}
		return this.rankTexts[eRank];
	}

	/// <summary>
	/// Returns the longer rank descriptions; any rank not matched by the switch yields
	/// string.Empty.
	/// </summary>
	public string GetRankTextAll(NewGuildDefine.eNEWGUILD_MEMBER_RANK eRank)
	{
		string result = string.Empty;
		switch (eRank)
		{
		case NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1944");
			break;
		case NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1943");
			break;
		case NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_OFFICER:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1942");
			break;
		case NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1941");
			break;
		case NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1940");
			break;
		}
		return result;
	}

	/// <summary>
	/// Turns a last-login time into display text. The difference from Plugin_Common.GetCurTime is
	/// counted in 86400-unit days.
	/// </summary>
	public string GetLoginDate(long i64LoginDate)
	{
		string result = string.Empty;
		long elapsedTime = Plugin_Common.GetCurTime() - i64LoginDate;
		// Anything under one full day, including a login time later than the current time (a
		// negative difference), uses the single fixed text.
		if (elapsedTime < 86400L)
		{
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1671");
		}
		else
		{
			// Whole days by integer division. For example, 200000 elapsed gives 200000 / 86400 =
			// 2, which replaces the "day" parameter in the template.
			int elapsedDays = (int)(elapsedTime / 86400L);
			string daysText = NrTSingleton<TableText>.Instance.GetTextByInterface("1672");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, new object[]
			{
				daysText,
				"day",
				elapsedDays.ToString()
			});
		}
		return result;
	}

	/// <summary>
	/// Builds the X/Y position text. Either coordinate below zero or equal to 9999 switches to the
	/// fallback text instead of showing numbers.
	/// </summary>
	public string GetMemberPos(int a_nPosX, int a_nPosY)
	{
		string result = string.Empty;
		if (a_nPosX < 0 || a_nPosY < 0 || a_nPosX == 9999 || a_nPosY == 9999)
		{
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("2244");
		}
		else
		{
			string posText = NrTSingleton<TableText>.Instance.GetTextByInterface("249");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, new object[]
			{
				posText,
				"X",
				a_nPosX.ToString(),
				"Y",
				a_nPosY.ToString()
			});
		}
		return result;
	}

	/// <summary>
	/// Returns the same image name whatever the guild.
	/// </summary>
	public string GetGuildMarkImageName()
	{
		string result = "I_GuildMark";
		return result;
	}

	public NewGuild GetNewGuild()
	{
		return this.m_NewGuild;
	}

	public void ChangeGuildName(string strGuildName)
	{
		this.m_NewGuild.SetGuildName(strGuildName);
	}

	public void ChangeGuildSubName(string strGuildSubName)
	{
		this.m_NewGuild.SetGuildSubName(strGuildSubName);
	}

	public void ChangeGuildMessage(string strGuildMessage)
	{
		this.m_NewGuild.SetGuildMessage(strGuildMessage);
	}

	public NewGuildDefine.eNEWGUILD_MEMBER_RANK GetMemberRank(long charID)
	{
		return this.m_NewGuild.GetMemberRank(charID);
	}

	public void ChangeMemberRank(long lPersonID, NewGuildDefine.eNEWGUILD_MEMBER_RANK eRank)
	{
		this.m_NewGuild.ChangeMemberRank(lPersonID, eRank);
	}

	/// <summary>
	/// The auto-join flag arrives as a byte and is passed on unchanged with the level and military
	/// point limits.
	/// </summary>
	public void ChangeJoinOption(byte a_byIsAutoJoin, int a_nAutoJoinLevel, long a_nAutoJoinMilitaryPoint)
	{
		this.m_NewGuild.SetAutoJoin(a_byIsAutoJoin, a_nAutoJoinLevel, a_nAutoJoinMilitaryPoint);
	}

	public void Leave()
	{
	}

	/// <summary>
	/// Central handler for guild result codes. It first clears the support-send flag, releases
	/// button locks and hides the spinner, so any result unblocks the UI. It then picks a message
	/// per code and posts it as a negative system message.
	/// </summary>
	public void NewGuildResult(int a_nResult)
	{
		this.SetNowSendAllSupport(false);
		NrTSingleton<ButtonClickManager>.Instance.Release_AllButtonCheck();
		LoadingSpin_Dlg.Show_LoadingSpin(false);
		string resultMessage = string.Empty;
		switch ((NewGuildDefine.eNEWGUILD_RESULT)a_nResult)
		{
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST_VALDATEC:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST_DATA:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_ALREADY_PACKET:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("331");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NOLEVEL:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("0");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NOGOLD:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2466");
			break;
		// This case opens a message box through NewGuildResultOutCheckHour and leaves
		// resultMessage empty, so no system message follows.
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_OUT_CHECK_HOUR:
			this.NewGuildResultOutCheckHour();
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ALREADY_GUILDMEMBER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("760");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTAUTHORITY:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DELETE_NOTMASTER:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTAUTHORITY:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGERANK_MAX_ADMIN:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGERANK_MAX_SUBMASTER:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGERANK_ETC:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_MEMBER_NOT_FOUND:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("249");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_OVERLAP:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("761");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_GUILDNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_CHARNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_LENGTHOVER_GUILDNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NAME_FAILED:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGENAME_EMPTY:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("762");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_MAX:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("763");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTADDMEMBER:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_OVERMEMBER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("780");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_FULL:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("781");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_ALREADY:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("764");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_APPLICANT:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("765");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("248");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_ENOUGH_FUND:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("24");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_LIMIT_LEVEL:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("766");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_LIMIT_MP:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("767");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_SHORTGUILDNAME_OVERLAP:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("3021");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_SHORTGUILDNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_LENGTHOVER_SHORTGUILDNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_MINLENGTH_SHORTGUILDNAME:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_SHORTGUILDNAME_FAILED:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGESUBNAME_EMPTY:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("3021");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_LEAVE_MASTER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("782");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CHANGERANK_NEWBIE_LIMITTIME:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("768");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLY_CANCEL:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("873");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTEXIST:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("769");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_NOT_ENOUGH_FUND:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("771");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_TIME_OVERFLOW:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("770");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_TIME_ALREADY:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_TIME_NOTLIMIT:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1517");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_NOT_OPEN:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1516");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_TIMEOVER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1696");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_NOT_EXIST:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1696");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_COUNTOVER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1699");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_SELF:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("1698");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_STORE_LACK_ITEMNUM:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("2150");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_STORE_INVENTORY_OVER:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_STORE_ITEMCOUNT_OVER:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("2151");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_STORE_LACK_GUILDPOINT:
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_STORE_LACK_CONTRIBUTE:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("2152");
			break;
		case NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_INVITE_FAIL:
			resultMessage = NrTSingleton<TableText>.Instance.GetTextByNotify("14");
			break;
		// Codes not listed are posted with their enum name. The return skips the JOIN_NOTEXIST
		// handling and the final message step.
		default:
			Main_UI_SystemMessage.ADDMessage(string.Format("Newguild Error : {0}", (NewGuildDefine.eNEWGUILD_RESULT)a_nResult), SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
			return;
		}
		// When the join target no longer exists, the pending applicant is dropped locally, the
		// guild war count is renewed and an open member dialog is refreshed.
		if (a_nResult == (int)NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTEXIST)
		{
			// With no pending applicant ID the method returns here, so the join-not-exist text is
			// not posted either.
			if (this._lRequestApplicantUserId == 0L)
			{
				return;
			}
			this.RemoveApplicant(this._lRequestApplicantUserId);
			NrTSingleton<GuildWarManager>.Instance.GuildWarCountReNew();
			NewGuild_Member_Dlg newGuild_Member_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Member_Dlg>(G_ID.NEWGUILD_MEMBER_DLG, string.Empty);
			if (newGuild_Member_Dlg != null)
			{
				newGuild_Member_Dlg.Update_UI();
			}
		}
		// Empty text, for example from the message-box case, posts nothing.
		if (!string.IsNullOrEmpty(resultMessage))
		{
			Main_UI_SystemMessage.ADDMessage(resultMessage, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
		}
	}

	/// <summary>
	/// A guild counts as existing only when its ID is positive; 0 or a negative ID means none.
	/// </summary>
	public bool IsExistGuild()
	{
		return this.GetGuildID() > 0L;
	}

	public void Set_GuildSkillTimeInfo(NEWGUILDMEMBER_SKILL_TIME_INFO a_SkillMemberTimeInfo)
	{
		this.m_MySkillTime.SetData(a_SkillMemberTimeInfo);
	}

	public void Change_GuildSkillTimeInfo(long i64SkillLimitTime, byte byIsSkillLimitOver)
	{
		this.m_MySkillTime.SetChangeData(i64SkillLimitTime, byIsSkillLimitOver);
	}

	public long GetSkillLimitTime()
	{
		return this.m_MySkillTime.GetSkillLimitTime();
	}

	public bool IsSkillLimitOver()
	{
		return this.m_MySkillTime.IsSkillLimitOver();
	}

	/// <summary>
	/// Wraps the server record in a new NewGuildSkill_Member and appends it; calling again for the
	/// same magic kind adds a second entry.
	/// </summary>
	public void Add_GuildSkill_Mine(NEWGUILD_SKILL_MEMBER_INFO NewGuildSkillMemberInfo)
	{
		NewGuildSkill_Member item = new NewGuildSkill_Member(NewGuildSkillMemberInfo);
		this.m_ListMyGuildSkill.Add(item);
	}

	/// <summary>
	/// Linear search in insertion order; returns null when the player has no entry for that magic
	/// kind.
	/// </summary>
	public NewGuildSkill_Member GetGuildSkill_Mine(int a_nMagicKind)
	{
		for (int i = 0; i < this.m_ListMyGuildSkill.Count; i++)
		{
			if (a_nMagicKind == this.m_ListMyGuildSkill[i].GetMagicKind())
			{
				return this.m_ListMyGuildSkill[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Sends a time-init request, with cash use off, for each owned skill once the shared limit is
	/// over and its time has passed. It returns true if any request went out.
	/// </summary>
	public bool CheckInitSkill()
	{
		bool result = false;
		for (int i = 0; i < this.m_ListMyGuildSkill.Count; i++)
		{
			// The condition reads the shared m_MySkillTime, not the skill at index i. On a given
			// call either every owned skill gets a request or none does.
			if (this.IsSkillLimitOver())
			{
				if (this.GetSkillLimitTime() < Plugin_Common.GetCurTime())
				{
					this.Send_GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ(this.m_ListMyGuildSkill[i].GetMagicKind(), this.GetSkillLimitTime(), false);
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Grade rises by one for every 8 finished skills and is capped at 4. For example, 0 to 7 gives
	/// 1, 8 gives 2, 17 gives 3, and 24 or 40 give 4.
	/// </summary>
	public int GetSkillGradeArea(int a_nCompleteCnt)
	{
		int gradeArea = a_nCompleteCnt / 8 + 1;
		if (gradeArea > 4)
		{
			gradeArea = 4;
		}
		return gradeArea;
	}

	/// <summary>
	/// A skill the player has no entry for reads as 0 for every button index.
	/// </summary>
	public byte GetSkillResearch_BtnValue(int a_nMagicKind, int a_nBtnIndex)
	{
		NewGuildSkill_Member guildSkill_Mine = this.GetGuildSkill_Mine(a_nMagicKind);
		if (guildSkill_Mine == null)
		{
			return 0;
		}
		return guildSkill_Mine.GetBtnValue(a_nBtnIndex);
	}

	/// <summary>
	/// Refreshes each guild dialog that is currently open; a null lookup means that dialog is not
	/// shown and is skipped. The hideout is fetched from FormsManager, the rest from UIMgr.
	/// </summary>
	public void Update_UI()
	{
		NewGuild_Main_MyGuild_Dlg newGuild_Main_MyGuild_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Main_MyGuild_Dlg>(G_ID.NEWGUILD_MAIN_MYGUILD_DLG, string.Empty);
		if (newGuild_Main_MyGuild_Dlg != null)
		{
			newGuild_Main_MyGuild_Dlg.UpdateComponent();
		}
		NewGuild_Member_Dlg newGuild_Member_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Member_Dlg>(G_ID.NEWGUILD_MEMBER_DLG, string.Empty);
		if (newGuild_Member_Dlg != null)
		{
			newGuild_Member_Dlg.Update_UI();
		}
		NewGuild_Hideout_Dlg newGuild_Hideout_Dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.NEWGUILD_HIDEOUT_DLG) as NewGuild_Hideout_Dlg;
		if (newGuild_Hideout_Dlg != null)
		{
			newGuild_Hideout_Dlg.RefreshHideoutList();
		}
		NewGuild_Skill_Dlg newGuild_Skill_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Skill_Dlg>(G_ID.NEWGUILD_SKILL_DLG, string.Empty);
		if (newGuild_Skill_Dlg != null)
		{
			newGuild_Skill_Dlg.Update_UI();
		}
		NewGuild_Skill_Detail_Dlg newGuild_Skill_Detail_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Skill_Detail_Dlg>(G_ID.NEWGUILD_SKILL_DETAIL_DLG, string.Empty);
		if (newGuild_Skill_Detail_Dlg != null)
		{
			newGuild_Skill_Detail_Dlg.Update_UI();
		}
		NewGuild_Option_Dlg newGuild_Option_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Option_Dlg>(G_ID.NEWGUILD_OPTION_DLG, string.Empty);
		if (newGuild_Option_Dlg != null)
		{
			newGuild_Option_Dlg.Update_UI();
		}
		NewGuild_Option_Guildinfo_Dlg newGuild_Option_Guildinfo_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Option_Guildinfo_Dlg>(G_ID.NEWGUILD_OPTION_GUILDINFO_DLG, string.Empty);
		if (newGuild_Option_Guildinfo_Dlg != null)
		{
			newGuild_Option_Guildinfo_Dlg.Update_RankName();
		}
		NewGuild_Store_Main_DLG newGuild_Store_Main_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Store_Main_DLG>(G_ID.NEWGUILD_STORE_DLG, string.Empty);
		if (newGuild_Store_Main_DLG != null)
		{
			newGuild_Store_Main_DLG.Update_UI();
		}
		NewGuild_GPRank_Dlg newGuild_GPRank_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_GPRank_Dlg>(G_ID.NEWGUILD_GPRANK_DLG, string.Empty);
		if (newGuild_GPRank_Dlg != null)
		{
			newGuild_GPRank_Dlg.Update_UI();
		}
		NewGuild_AccGuildReward_DLG newGuild_AccGuildReward_DLG = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_AccGuildReward_DLG>(G_ID.NEWGUILD_ACCGUILDREWARD_DLG, string.Empty);
		if (newGuild_AccGuildReward_DLG != null)
		{
			newGuild_AccGuildReward_DLG.Update_UI();
		}
	}

	/// <summary>
	/// The bool goes out as a byte, 1 for cash use and 0 otherwise, and the spinner stays up until
	/// the server reply is handled.
	/// </summary>
	public void Send_GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ(int a_i32MagicKind, long a_i64LimitTime, bool a_byUseCash)
	{
		GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ gS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ = new GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ();
		gS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ.i32MagicKind = a_i32MagicKind;
		gS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ.i64LimitTime = a_i64LimitTime;
		gS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ.byUseCash = (byte)((!a_byUseCash) ? 0 : 1);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ, gS_NEWGUILD_SKILLMEMBER_TIMEINIT_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	/// <summary>
	/// Requests support data for the player's guild. Nothing is sent while the content limit hides
	/// guild support. A newbie gets a warning, but only when the UI is being opened.
	/// </summary>
	public void Send_GS_NEWGUILD_SUPPORT_INFO_GET_REQ(bool a_bIsUIOpen)
	{
		if (!NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_GuildSupport_Work())
		{
			return;
		}
		if (a_bIsUIOpen && NrTSingleton<NewGuildManager>.Instance.IsNewbieMember(NrTSingleton<NrCharacterManager>.Instance.GetCharID()))
		{
			string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1947");
			Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.NEGATIVE_MESSAGE);
			return;
		}
		// Without a guild the request is dropped. The notify text and fail sound play only for a
		// UI open, so background refreshes fail silently.
		if (!NrTSingleton<NewGuildManager>.Instance.IsExistGuild())
		{
			if (a_bIsUIOpen)
			{
				string msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1358");
				DLG_Notify_Message_mobile.SetNotifyMsg(msg);
				TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
			}
			return;
		}
		GS_NEWGUILD_SUPPORT_INFO_GET_REQ gS_NEWGUILD_SUPPORT_INFO_GET_REQ = new GS_NEWGUILD_SUPPORT_INFO_GET_REQ();
		gS_NEWGUILD_SUPPORT_INFO_GET_REQ.byIsUIOpen = (byte)((!a_bIsUIOpen) ? 0 : 1);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORT_INFO_GET_REQ, gS_NEWGUILD_SUPPORT_INFO_GET_REQ);
		// Background refreshes, with a_bIsUIOpen false, send the request without blocking the
		// screen.
		if (a_bIsUIOpen)
		{
			LoadingSpin_Dlg.Show_LoadingSpin(true);
		}
	}

	/// <summary>
	/// Sends one support request from the support-everyone chain. It returns false, sending
	/// nothing, when there is no guild, no request can be supported, no supportable request is
	/// found, or that building already has support info.
	/// </summary>
	public bool GuildSupport_Member_All()
	{
		if (!this.IsExistGuild())
		{
			return false;
		}
		int supportReqAbleCount = this.GetSupportReqAbleCount();
		if (supportReqAbleCount <= 0)
		{
			return false;
		}
		bool a_bIsSupportEnd = false;
		// With one or no supportable requests left, this send is marked as the last.
		// OnRecv_All_GuildSupport_Recv then ends the chain instead of asking for the next.
		if (supportReqAbleCount <= 1)
		{
			a_bIsSupportEnd = true;
		}
		NewGuildSupportReq supportReqInfo_able = this.m_NewGuild.GetSupportReqInfo_able();
		if (supportReqInfo_able == null)
		{
			return false;
		}
		// A building that already has support info is not sent again, and the chain stops here
		// with false.
		bool hasSupportInfo = this.m_NewGuild.IsExistSupportInfo(supportReqInfo_able.GetBuildingID());
		if (hasSupportInfo)
		{
			return false;
		}
		this.Send_GS_NEWGUILD_SUPPORT_SET_REQ(supportReqInfo_able.GetBuildingID(), supportReqInfo_able.GetCharID(), true, a_bIsSupportEnd);
		return true;
	}

	/// <summary>
	/// Sets the in-flight flag before sending; NewGuildResult or the chain end clears it. Both
	/// bools go out as 0/1 bytes, and the spinner stays shown while the chain runs.
	/// </summary>
	public void Send_GS_NEWGUILD_SUPPORT_SET_REQ(long i64BuildingID, long i64TargetCID, bool a_bIsSupportAll, bool a_bIsSupportEnd)
	{
		this.SetNowSendAllSupport(true);
		TsLog.LogError("Send Support ReqID : {0}", new object[]
		{
			i64BuildingID
		});
		GS_NEWGUILD_SUPPORT_SET_REQ gS_NEWGUILD_SUPPORT_SET_REQ = new GS_NEWGUILD_SUPPORT_SET_REQ();
		gS_NEWGUILD_SUPPORT_SET_REQ.i64BuildingID = i64BuildingID;
		gS_NEWGUILD_SUPPORT_SET_REQ.i64TargetCID = i64TargetCID;
		gS_NEWGUILD_SUPPORT_SET_REQ.IsSupportAll = (byte)((!a_bIsSupportAll) ? 0 : 1);
		gS_NEWGUILD_SUPPORT_SET_REQ.IsSupportEnd = (byte)((!a_bIsSupportEnd) ? 0 : 1);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_REQ, gS_NEWGUILD_SUPPORT_SET_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	/// <summary>
	/// Maps a support type byte to its label; a type not matched by the switch yields string.Empty.
	/// </summary>
	public string Get_SupportTypeText(byte SupportType)
	{
		string result = string.Empty;
		switch ((NewGuildDefine.eNEWGUILD_SUPPORT_TYPE)SupportType)
		{
		case NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_BUILDING_UPGRADE:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1341");
			break;
		case NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_FORGE_PRODUCE:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1343");
			break;
		case NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_HEAL_SOLDIER:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1344");
			break;
		case NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_STAFFOFFICE_RESEARCH:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("1342");
			break;
		case NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_FORGE_REINFORCE:
			result = NrTSingleton<TableText>.Instance.GetTextByInterface("3227");
			break;
		}
		return result;
	}

	/// <summary>
	/// Reply to a support set request. For a support-everyone reply with the end flag, the chain
	/// finishes: spinner off, flag cleared, success message, sound and dialog refresh.
	/// </summary>
	public void OnRecv_All_GuildSupport_Recv(byte IsSupportAll, byte IsSupportEnd)
	{
		if (IsSupportAll == 1)
		{
			if (IsSupportEnd == 1)
			{
				LoadingSpin_Dlg.Show_LoadingSpin(false);
				NrTSingleton<NewGuildManager>.Instance.SetNowSendAllSupport(false);
				string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1455");
				Main_UI_SystemMessage.ADDMessage(message, SYSTEM_MESSAGE_TYPE.NORMAL_MESSAGE);
				NrSound.ImmedatePlay("UI_SFX", "DOMESTIC", "GUILD_SUPPORT");
				NewGuild_Support_Dlg newGuild_Support_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG, string.Empty);
				if (newGuild_Support_Dlg != null)
				{
					newGuild_Support_Dlg.Update_UI();
				}
				TsLog.LogError("Send Support Complete!", new object[0]);
			}
			else if (!NrTSingleton<NewGuildManager>.Instance.GuildSupport_Member_All())
			{
				LoadingSpin_Dlg.Show_LoadingSpin(false);
				TsLog.LogError("Send Support Failed!", new object[0]);
			}
		}
		else
		{
			LoadingSpin_Dlg.Show_LoadingSpin(false);
			NewGuild_Support_Dlg newGuild_Support_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<NewGuild_Support_Dlg>(G_ID.NEWGUILD_SUPPORT_DLG, string.Empty);
			if (newGuild_Support_Dlg != null)
			{
				newGuild_Support_Dlg.Update_UI();
			}
		}
	}

	/// <summary>
	/// Replaces any stored callback; only the most recent one runs.
	/// </summary>
	public void SetPostDelegate(NewGuildManager.PostDelegate a_PostDelegate)
	{
		this.m_PostDelegate = a_PostDelegate;
	}

	/// <summary>
	/// Runs the stored callback at most once. The field is cleared after the call, so a callback
	/// registered from inside the running one is cleared as well.
	/// </summary>
	public void ExcutePostDelegate()
	{
		if (this.m_PostDelegate != null)
		{
			this.m_PostDelegate();
			this.m_PostDelegate = null;
		}
	}

	/// <summary>
	/// Always copies the guild ID. The name is copied into the existing character buffer only when
	/// that buffer is not null.
	/// </summary>
	public void SetSuggestionInfo(NEWGUILD_SUGGESTION_INFO a_SuggestionInfo)
	{
		this.m_SuggestionInfo.i64GuildID = a_SuggestionInfo.i64GuildID;
		if (this.m_SuggestionInfo.strGuildName != null)
		{
			TKString.CharChar(a_SuggestionInfo.strGuildName, ref this.m_SuggestionInfo.strGuildName);
		}
		TsLog.LogError("SuggestionGuild : {0}", new object[]
		{
			TKString.NEWString(a_SuggestionInfo.strGuildName)
		});
	}

	public NEWGUILD_SUGGESTION_INFO GetSuggestionInfo()
	{
		return this.m_SuggestionInfo;
	}

	/// <summary>
	/// Asks for a suggested guild only when the player has no guild; members send nothing.
	/// </summary>
	public void Send_GS_NEWGUILD_SUGGESTION_INFO_REQ()
	{
		if (NrTSingleton<NewGuildManager>.Instance.IsExistGuild())
		{
			return;
		}
		GS_NEWGUILD_SUGGESTION_INFO_REQ gS_NEWGUILD_SUGGESTION_INFO_REQ = new GS_NEWGUILD_SUGGESTION_INFO_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SUGGESTION_INFO_REQ, gS_NEWGUILD_SUGGESTION_INFO_REQ);
	}

	/// <summary>
	/// Plain apply: the invited flag goes out as 0.
	/// </summary>
	public void Send_GS_NEWGUILD_MEMBER_APPLY_REQ(long i64GuildID)
	{
		this.Send_GS_NEWGUILD_MEMBER_APPLY_REQ(i64GuildID, 0);
	}

	/// <summary>
	/// A guild ID of 0 or below sends nothing and leaves the spinner off.
	/// </summary>
	public void Send_GS_NEWGUILD_MEMBER_APPLY_REQ(long i64GuildID, byte byIsInvited)
	{
		if (i64GuildID <= 0L)
		{
			return;
		}
		GS_NEWGUILD_MEMBER_APPLY_REQ gS_NEWGUILD_MEMBER_APPLY_REQ = new GS_NEWGUILD_MEMBER_APPLY_REQ();
		gS_NEWGUILD_MEMBER_APPLY_REQ.i64GuildID = i64GuildID;
		gS_NEWGUILD_MEMBER_APPLY_REQ.byIsInvited = byIsInvited;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_MEMBER_APPLY_REQ, gS_NEWGUILD_MEMBER_APPLY_REQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	public void Send_GS_NEWGUILD_SYSTEMCHAT_SET_NFY(string a_strMsg)
	{
		GS_NEWGUILD_SYSTEMCHAT_SET_NFY gS_NEWGUILD_SYSTEMCHAT_SET_NFY = new GS_NEWGUILD_SYSTEMCHAT_SET_NFY();
		// Copies the message into the packet's fixed character field before sending; no spinner is
		// shown for this notify.
		TKString.StringChar(a_strMsg, ref gS_NEWGUILD_SYSTEMCHAT_SET_NFY.szMsg);
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_SYSTEMCHAT_SET_NFY, gS_NEWGUILD_SYSTEMCHAT_SET_NFY);
	}

	public void Send_GS_NEWGUILD_GPRANKING_REWARD_GET_NFY()
	{
		GS_NEWGUILD_GPRANKING_REWARD_GET_NFY gS_NEWGUILD_GPRANKING_REWARD_GET_NFY = new GS_NEWGUILD_GPRANKING_REWARD_GET_NFY();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_GPRANKING_REWARD_GET_NFY, gS_NEWGUILD_GPRANKING_REWARD_GET_NFY);
	}

	public void Send_GS_NEWGUILD_INVITELIST_GET_REQ()
	{
		GS_NEWGUILD_INVITELIST_GET_REQ gS_NEWGUILD_INVITELIST_GET_REQ = new GS_NEWGUILD_INVITELIST_GET_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_NEWGUILD_INVITELIST_GET_REQ, gS_NEWGUILD_INVITELIST_GET_REQ);
	}

	/// <summary>
	/// Stores the cool time as given; this class does not compare it with the current time.
	/// </summary>
	public void SetGuildSuggestionCoolTime(long i64CoolTime)
	{
		this.m_lSuggestionCoolTime = i64CoolTime;
	}

	public long GetGuildSuggestionCoolTime()
	{
		return this.m_lSuggestionCoolTime;
	}

	public void ClearInviteList()
	{
		this.m_dic_User_InviteList.Clear();
	}

	/// <summary>
	/// Upsert keyed by the entry's character ID, so a repeated ID replaces the older entry.
	/// </summary>
	public void SetInviteList(NEWGUILD_INVITE_LIST_INFO a_InviteInfo)
	{
		if (this.m_dic_User_InviteList.ContainsKey(a_InviteInfo.i64CID))
		{
			this.m_dic_User_InviteList[a_InviteInfo.i64CID] = a_InviteInfo;
		}
		else
		{
			this.m_dic_User_InviteList.Add(a_InviteInfo.i64CID, a_InviteInfo);
		}
	}

	public Dictionary<long, NEWGUILD_INVITE_LIST_INFO> GetInviteList()
	{
		return this.m_dic_User_InviteList;
	}

	/// <summary>
	/// Upsert of the invited flag; setting false keeps the key but makes IsInvitedUser return
	/// false.
	/// </summary>
	public void SetInvitedInfo(long i64CID, bool IsInvited)
	{
		if (this.m_dic_User_Invited.ContainsKey(i64CID))
		{
			this.m_dic_User_Invited[i64CID] = IsInvited;
		}
		else
		{
			this.m_dic_User_Invited.Add(i64CID, IsInvited);
		}
	}

	/// <summary>
	/// True only when the character has an entry and that entry is true.
	/// </summary>
	public bool IsInvitedUser(long i64CID)
	{
		return this.m_dic_User_Invited.ContainsKey(i64CID) && this.m_dic_User_Invited[i64CID];
	}

	/// <summary>
	/// Opens the sub-name dialog only for the guild master, and only while the sub name equals
	/// string.Empty. A null sub name does not equal string.Empty, so it does not open the dialog.
	/// </summary>
	public void NewGuildSubNameCheck()
	{
		NewGuildDefine.eNEWGUILD_MEMBER_RANK memberRank = this.m_NewGuild.GetMemberRank(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID);
		if (memberRank != NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER)
		{
			return;
		}
		if (this.m_NewGuild.GetSubGuildName() != string.Empty)
		{
			return;
		}
		NewGuild_GuildSubName_Dlg newGuild_GuildSubName_Dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.NEWGUILD_SUB_NAME_DLG) as NewGuild_GuildSubName_Dlg;
		if (newGuild_GuildSubName_Dlg != null)
		{
			newGuild_GuildSubName_Dlg.Show();
		}
	}

	/// <summary>
	/// Shows how long the player must wait after leaving a guild. The leave time is converted with
	/// Plugin_Common.GetDueDate, and its day, hour and minute fill the template together with the
	/// "num" text.
	/// </summary>
	public void NewGuildResultOutCheckHour()
	{
		string title = string.Empty;
		string cooldownMessage = string.Empty;
		string replacement = string.Empty;
		DateTime dueDate = Plugin_Common.GetDueDate(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_i64NewGuildLeaveTime);
		replacement = NrTSingleton<TableText>.Instance.GetTextByInterface("3235");
		title = NrTSingleton<TableText>.Instance.GetTextByInterface("3230");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref cooldownMessage, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("3228"),
			"num",
			replacement,
			"day",
			dueDate.Day,
			"hour",
			dueDate.Hour,
			"min",
			dueDate.Minute
		});
		MsgBoxUI.Create(title, cooldownMessage);
	}
}
