// Stand-in for the game's servers: the game server's guilds. It keeps the guilds the avatars make
// (names, message, master and members with their ranks, applicants, join settings) and answers
// from them: the avatar's own guild on entering and whenever it changes, the guild list a page at
// a time (by name, or the strongest first), a guild's details and members, making a guild (with
// the limits of the newguild_constant table and the code's result for a name already taken),
// applying to one, and the master's answer to an applicant.
using System;
using System.Collections.Generic;
using System.Linq;
using NEWGUILD;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The guild list's page, as NewGuild_Main_Dlg shows it.
        const int GUILDS_PER_PAGE = 4;
        // The gold item, which making a guild costs.
        const long GOLD = 700001L;

        void OnGuild()
        {
            // The big map asks where the guild's members' castles stand (the request holds nothing).
            OnEmpty(ePACKET_ID.GS_NEWGUILD_CASTLE_POS_REQ, (link, s) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                List<NEWGUILD_CASTLE_POS> castles = (guild?.Members ?? new List<GuildMember>()).Select(m => State.FindAvatar(m.CID))
                    .Where(a => a != null && a.HasCastle).Select(a => new NEWGUILD_CASTLE_POS { i64PersonID = a.CID, i32PosX = a.CastleX, i32PosY = a.CastleY }).ToList();
                Log("{0} asked the guild's castles: {1}", s.Avatar?.Name, guild == null ? "in no guild" : castles.Count + " of " + guild.Members.Count + " members");
                link.Send(ePACKET_ID.GS_NEWGUILD_CASTLE_POS_ACK, new GS_NEWGUILD_CASTLE_POS_ACK { i32Count = castles.Count }, castles.Cast<object>().ToArray());
            });

            On<GS_NEWGUILD_LIST_REQ>(ePACKET_ID.GS_NEWGUILD_LIST_REQ, (link, s, req) =>
            {
                string name = TKString.NEWString(req.strGuildName).Trim();
                IEnumerable<Guild> guilds = State.Guilds.Where(g => name.Length == 0 || g.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
                guilds = req.i8SortType == 1 ? guilds.OrderByDescending(g => g.MilitaryPoint).ThenBy(g => g.ID) : guilds.OrderBy(g => g.ID);
                List<Guild> all = guilds.ToList();
                int pages = Math.Max((all.Count + GUILDS_PER_PAGE - 1) / GUILDS_PER_PAGE, 1);
                int page = Math.Clamp(req.i32CurPageNum, 0, pages - 1);
                List<Guild> shown = all.Skip(page * GUILDS_PER_PAGE).Take(GUILDS_PER_PAGE).ToList();
                GS_NEWGUILD_LIST_ACK ack = new GS_NEWGUILD_LIST_ACK { i32CurPageNum = page, i32MaxPageNum = pages, i32GuildListNum = shown.Count };
                link.Send(ePACKET_ID.GS_NEWGUILD_LIST_ACK, ack, shown.Select(ListInfo).ToArray());
            });

            On<GS_NEWGUILD_DETAILINFO_REQ>(ePACKET_ID.GS_NEWGUILD_DETAILINFO_REQ, (link, s, req) =>
            {
                Guild guild = State.FindGuild(req.i64GuildID) ?? throw new UnansweredException("no guild " + req.i64GuildID);
                Avatar master = Master(guild);
                GS_NEWGUILD_DETAILINFO_ACK ack = new GS_NEWGUILD_DETAILINFO_ACK
                {
                    i64GuildID = guild.ID,
                    byIsAutoJoin = (byte)(guild.AutoJoin ? 1 : 0),
                    i16MasterJobId = -1,
                    i32CurMemberNum = guild.Members.Count,
                    i32MaxMemberNum = MaxMembers(guild),
                    i32JoinLimitLevel = guild.JoinLimitLevel,
                    i64JoinLimitMilitaryPoint = guild.JoinLimitMilitaryPoint,
                    i64GuildMilitaryPoint = guild.MilitaryPoint,
                    i64MasterCharId = master?.CID ?? 0,
                };
                Fill(ack.strGuildName, guild.Name);
                Fill(ack.strGuildSubName, guild.ShortName);
                Fill(ack.strMasterName, master?.Name ?? string.Empty);
                link.Send(ePACKET_ID.GS_NEWGUILD_DETAILINFO_ACK, ack);
            });

            On<GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ>(ePACKET_ID.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ, (link, s, req) =>
            {
                Guild guild = State.FindGuild(req.l_GuildID) ?? throw new UnansweredException("no guild " + req.l_GuildID);
                List<object> members = guild.Members.Select(m => (object)new NEWGUILD_VIEWMEMBER_INFO { m_NEWGUILDMEMBER_INFO = MemberInfo(guild, m, s) }).ToList();
                link.Send(ePACKET_ID.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK, new GS_NEWGUILD_VIEW_GUILDMEMBER_GET_ACK { i32MemberNum = members.Count }, members.ToArray());
            });

            On<GS_NEWGUILD_CREATE_REQ>(ePACKET_ID.GS_NEWGUILD_CREATE_REQ, (link, s, req) =>
            {
                string name = TKString.NEWString(req.strGuildName).Trim();
                string shortName = TKString.NEWString(req.strShortGuildName).Trim();
                NewGuildDefine.eNEWGUILD_RESULT result = CreateResult(s.Avatar, name, shortName);
                GS_NEWGUILD_CREATE_ACK ack = new GS_NEWGUILD_CREATE_ACK { i32Result = (int)result };
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                {
                    Item gold = Gold(s.Avatar);
                    gold.Count -= (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_CREATE_MONEY);
                    ack.Item = ItemInfo(gold);
                    if (gold.Count == 0)
                        s.Avatar.Items.Remove(gold);
                    Guild guild = new Guild
                    {
                        ID = State.NextGuildID++,
                        Name = name,
                        ShortName = shortName,
                        Message = TKString.NEWString(req.strGuildMessage),
                        CreateDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    };
                    guild.Members.Add(new GuildMember { CID = s.Avatar.CID, Rank = (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER, JoinDate = guild.CreateDate });
                    State.Guilds.Add(guild);
                    foreach (Guild other in State.Guilds)
                        other.Applicants.RemoveAll(a => a.CID == s.Avatar.CID);
                    State.Save();
                    Log("avatar {0} made guild {1} \"{2}\"", s.Avatar.CID, guild.ID, guild.Name);
                    SendGuildInfo(link, s.Avatar);
                }
                link.Send(ePACKET_ID.GS_NEWGUILD_CREATE_ACK, ack);
            });

            On<GS_NEWGUILD_MEMBER_APPLY_REQ>(ePACKET_ID.GS_NEWGUILD_MEMBER_APPLY_REQ, (link, s, req) =>
            {
                Guild guild = State.FindGuild(req.i64GuildID);
                NewGuildDefine.eNEWGUILD_RESULT result = ApplyResult(s.Avatar, guild);
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                {
                    long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    if (guild.AutoJoin)
                    {
                        guild.Members.Add(NewMember(s.Avatar.CID, now));
                        foreach (Guild other in State.Guilds)
                            other.Applicants.RemoveAll(a => a.CID == s.Avatar.CID);
                        Log("avatar {0} joined guild {1}", s.Avatar.CID, guild.ID);
                    }
                    else
                    {
                        guild.Applicants.Add(new GuildApplicant { CID = s.Avatar.CID, ApplyDate = now });
                        Log("avatar {0} applied to guild {1}", s.Avatar.CID, guild.ID);
                    }
                    State.Save();
                    if (guild.AutoJoin)
                        SendGuildInfo(link, s.Avatar);
                    else
                        ApplicantCame(guild);
                }
                link.Send(ePACKET_ID.GS_NEWGUILD_MEMBER_APPLY_ACK, new GS_NEWGUILD_MEMBER_APPLY_ACK { i32Result = (int)result, i64GuildID = req.i64GuildID });
            });

            On<GS_NEWGUILD_SKILL_SET_REQ>(ePACKET_ID.GS_NEWGUILD_SKILL_SET_REQ, (link, s, req) =>
            {
                GS_NEWGUILD_SKILL_SET_ACK ack = new GS_NEWGUILD_SKILL_SET_ACK();
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                NrDataNewGuildSkill kind = SkillKinds().FirstOrDefault(k => k.m_nMagicKind == req.i32MagicKind);
                NrDataNewGuildSkillDetail detail = SkillDetails().FirstOrDefault(d => d.m_nMagicKind == req.i32MagicKind);
                GuildSkill skill = guild?.Skills.FirstOrDefault(k => k.MagicKind == req.i32MagicKind);
                SIMPLE_ITEM need = detail?.GetNeedItemInfo(req.i32ButtonIndex, req.byBtnValue);
                Item item = need == null ? null : s.Avatar.Items.FirstOrDefault(i => i.Unique == need.i64ItemUnique && i.GeneralID == 0);
                NewGuildDefine.eNEWGUILD_RESULT result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
                if (guild == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else if (kind == null || need == null || kind.m_nSkillGrade > SkillGrade(guild))
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_NOT_OPEN;
                else if (skill != null && skill.Exp >= kind.m_nSkillExp_Max)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_TIME_OVERFLOW;
                else if (item == null || item.Count < need.i32ItemNum)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SKILL_NOT_ENOUGH_FUND;
                else
                {
                    if (skill == null)
                        guild.Skills.Add(skill = new GuildSkill { MagicKind = req.i32MagicKind });
                    item.Count -= need.i32ItemNum;
                    ack.Item = ItemInfo(item);
                    if (item.Count == 0)
                        s.Avatar.Items.Remove(item);
                    skill.Exp = Math.Min(skill.Exp + CommonConstant("NEWGUILD_SKILL_RESEARCH_" + (req.i32ButtonIndex + 1) + "_EXP"), kind.m_nSkillExp_Max);
                    skill.Complete = skill.Exp >= kind.m_nSkillExp_Max;
                    int contribute = CommonConstant("NEWGUILD_SKILL_RESEARCH_" + (req.i32ButtonIndex + 1) + "_CONTRIBUTE");
                    guild.Members.First(m => m.CID == s.Avatar.CID).Contribute += contribute;
                    guild.Fund += contribute;
                    State.Save();
                    FundChanged(guild, s.Avatar.CID);
                    ack.SkillInfo = SkillInfo(guild, skill);
                    Log("avatar {0} gave {1} of item {2} to skill {3} of guild {4}: {5} exp", s.Avatar.CID, need.i32ItemNum, need.i64ItemUnique, skill.MagicKind, guild.ID, skill.Exp);
                }
                ack.i32Result = (int)result;
                ack.i64GuildFund = guild?.Fund ?? 0;
                link.Send(ePACKET_ID.GS_NEWGUILD_SKILL_SET_ACK, ack);
            });

            On<PROTOCOL.GAME.GS_NEWGUILD_SUPPORTREQ_SET_REQ>(ePACKET_ID.GS_NEWGUILD_SUPPORTREQ_SET_REQ, (link, s, req) =>
            {
                GS_NEWGUILD_SUPPORTREQ_SET_ACK ack = new GS_NEWGUILD_SUPPORTREQ_SET_ACK();
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                Building building = s.Avatar?.Buildings.FirstOrDefault(b => b.ID == req.i64BuildingID);
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                NewGuildDefine.eNEWGUILD_RESULT result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
                if (guild == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else if (Rank(guild, s.Avatar.CID) == (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTAUTHORITY;
                else if (building == null || req.bySupportType != (byte)NewGuildDefine.eNEWGUILD_SUPPORT_TYPE.eNEWGUILD_ST_BUILDING_UPGRADE)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST_DATA;
                else if (building.BuildEnd <= now)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_TIMEOVER;
                else if (guild.SupportReqs.Any(r => r.BuildingID == building.ID && r.BuildingLevel == building.Level && r.SupportType == req.bySupportType))
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_ALREADY_PACKET;
                else
                {
                    // A call for the same building's earlier work gives way to the new one.
                    guild.SupportReqs.RemoveAll(r => r.BuildingID == building.ID);
                    GuildSupportReq call = new GuildSupportReq
                    {
                        CID = s.Avatar.CID,
                        BuildingID = building.ID,
                        BuildingUnique = building.Unique,
                        BuildingLevel = building.Level,
                        SupportType = req.bySupportType,
                        SupportCount = SupportLevel(building.Level)?.m_nSupportCount ?? 0,
                    };
                    guild.SupportReqs.Add(call);
                    State.Save();
                    ack.SupportInfo = SupportInfo(guild, call);
                    Log("avatar {0} called guild {1} to support its building {2}", s.Avatar.CID, guild.ID, building.ID);
                }
                ack.i32Result = (int)result;
                link.Send(ePACKET_ID.GS_NEWGUILD_SUPPORTREQ_SET_ACK, ack);
            });

            On<GS_NEWGUILD_SUPPORT_INFO_GET_REQ>(ePACKET_ID.GS_NEWGUILD_SUPPORT_INFO_GET_REQ, (link, s, req) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                GS_NEWGUILD_SUPPORT_INFO_GET_ACK ack = new GS_NEWGUILD_SUPPORT_INFO_GET_ACK { byIsUIOpen = req.byIsUIOpen };
                List<object> records = new List<object>();
                if (guild == null)
                    ack.i32Result = (int)NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else
                {
                    List<GuildSupportReq> calls = OpenSupportReqs(guild).ToList();
                    records.AddRange(calls.Select(r => (object)SupportInfo(guild, r)));
                    ack.i32SupportReqNum = calls.Count;
                    List<GuildSupportReq> given = calls.Where(r => r.Supporters.Contains(s.Avatar.CID)).ToList();
                    records.AddRange(given.Select(r => (object)SupportMemberInfo(guild, r, s.Avatar.CID)));
                    ack.i32SupportNum = given.Count;
                }
                link.Send(ePACKET_ID.GS_NEWGUILD_SUPPORT_INFO_GET_ACK, ack, records.ToArray());
            });

            On<GS_NEWGUILD_SUPPORT_SET_REQ>(ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_REQ, (link, s, req) =>
            {
                GS_NEWGUILD_SUPPORT_SET_ACK ack = new GS_NEWGUILD_SUPPORT_SET_ACK { IsSupportAll = req.IsSupportAll, IsSupportEnd = req.IsSupportEnd };
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                GuildSupportReq call = guild == null ? null : OpenSupportReqs(guild).FirstOrDefault(r => r.BuildingID == req.i64BuildingID && r.CID == req.i64TargetCID);
                NewGuildDefine.eNEWGUILD_RESULT result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
                if (guild == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else if (Rank(guild, s.Avatar.CID) == (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTAUTHORITY;
                else if (call == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_NOT_EXIST;
                else if (call.CID == s.Avatar.CID)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_SELF;
                else if (call.SupportCount <= 0 || call.Supporters.Contains(s.Avatar.CID))
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_SUPPORT_COUNTOVER;
                else
                {
                    call.SupportCount--;
                    call.Supporters.Add(s.Avatar.CID);
                    Building building = State.FindAvatar(call.CID).Buildings.First(b => b.ID == call.BuildingID);
                    building.BuildEnd -= SupportLevel(call.BuildingLevel)?.m_nSupportSecond ?? 0;
                    State.Save();
                    ack.SupportMemberInfo = SupportMemberInfo(guild, call, s.Avatar.CID);
                    ack.SupportInfo = SupportInfo(guild, call);
                    Log("avatar {0} supported building {1} of avatar {2}", s.Avatar.CID, call.BuildingID, call.CID);
                    SupportArrived(guild, call);
                }
                ack.i32Result = (int)result;
                link.Send(ePACKET_ID.GS_NEWGUILD_SUPPORT_SET_ACK, ack);
            });

            On<GS_NEWGUILD_MEMBER_JOIN_REQ>(ePACKET_ID.GS_NEWGUILD_MEMBER_JOIN_REQ, (link, s, req) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                GuildApplicant applicant = guild?.Applicants.FirstOrDefault(a => a.CID == req.i64PersonID);
                GS_NEWGUILD_MEMBER_JOIN_ACK ack = new GS_NEWGUILD_MEMBER_JOIN_ACK { i64PersonID = req.i64PersonID, byIsJoin = req.byIsJoin };
                NewGuildDefine.eNEWGUILD_RESULT result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
                if (guild == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else if (Rank(guild, s.Avatar.CID) < (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTAUTHORITY;
                else if (applicant == null || State.FindAvatar(applicant.CID) == null || State.GuildOf(applicant.CID) != null)
                {
                    // An applicant gone (deleted, or in a guild since) is taken off the list.
                    guild.Applicants.RemoveAll(a => a.CID == req.i64PersonID);
                    State.Save();
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_NOTEXIST;
                }
                else if (req.byIsJoin == 1 && guild.Members.Count >= MaxMembers(guild))
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_OVERMEMBER;
                else
                {
                    guild.Applicants.Remove(applicant);
                    if (req.byIsJoin == 1)
                    {
                        GuildMember member = NewMember(applicant.CID, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                        guild.Members.Add(member);
                        foreach (Guild other in State.Guilds)
                            other.Applicants.RemoveAll(a => a.CID == applicant.CID);
                        ack.MemberInfo = MemberInfo(guild, member, s);
                    }
                    State.Save();
                    Log("avatar {0} {1} avatar {2} in guild {3}", s.Avatar.CID, req.byIsJoin == 1 ? "took" : "turned away", applicant.CID, guild.ID);
                    if (req.byIsJoin == 1)
                        SendGuildTo(applicant.CID);
                }
                ack.i32Result = (int)result;
                link.Send(ePACKET_ID.GS_NEWGUILD_MEMBER_JOIN_ACK, ack);
            });
        }

        /// <summary>
        /// The avatar's guild (an empty one, guild id 0, for none) with the limits of the constant
        /// table, then its members, and for its master and sub-master its applicants.
        /// </summary>
        void SendGuildInfo(GameLink link, Avatar avatar)
        {
            Guild guild = State.GuildOf(avatar.CID);
            GS_NEWGUILD_INFO_ACK ack = new GS_NEWGUILD_INFO_ACK
            {
                i64CreateMoney = (long)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_CREATE_MONEY),
                i16LevelForCreate = (short)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_LEVEL_FOR_CREATE),
                i32MaxGuildNum = (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_NUM),
                // the client adds what the guild's skills give (NewGuildManager.GetMaxMemberNum)
                i32MaxMemberNum = (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_MEMBER_NUM),
                i32MaxApplicantsNum = (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_APPLICANTS_NUM),
                ui8NewMasterCheckDay = (byte)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_NEWMASTER_CHECK_DAY),
                i64NewbieLimitTime = (long)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_NEWBIE_LIMIT_TIME),
            };
            List<object> records = new List<object>();
            if (guild != null)
            {
                ack.GuildInfo = new NEWGUILD_INFO
                {
                    i16WorldID = (short)m_WorldID,
                    i64GuildID = guild.ID,
                    i64CreateDate = guild.CreateDate,
                    i64Fund = guild.Fund,
                    ui8IsAutoJoin = (byte)(guild.AutoJoin ? 1 : 0),
                    i32JoinLimitLevel = guild.JoinLimitLevel,
                    i32JoinLimitMilitaryPoint = guild.JoinLimitMilitaryPoint,
                    i64MilitaryPoint = guild.MilitaryPoint,
                };
                Fill(ack.GuildInfo.strGuildName, guild.Name);
                Fill(ack.GuildInfo.strShortGuildName, guild.ShortName);
                Fill(ack.GuildInfo.strGuildMessage, guild.Message);
                Session self = new Session { Avatar = avatar };
                records.AddRange(guild.Members.Select(m => (object)MemberInfo(guild, m, self)));
                ack.i32MemberNum = guild.Members.Count;
                if (Rank(guild, avatar.CID) >= (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER)
                {
                    List<GuildApplicant> applicants = guild.Applicants.Where(a => State.FindAvatar(a.CID) != null).ToList();
                    records.AddRange(applicants.Select(a => (object)ApplicantInfo(a)));
                    ack.i32ApplicantNum = applicants.Count;
                }
                records.AddRange(guild.Skills.Select(k => (object)SkillInfo(guild, k)));
                ack.i32SkillNum = guild.Skills.Count;
                List<GuildSupportReq> calls = OpenSupportReqs(guild).ToList();
                records.AddRange(calls.Select(r => (object)SupportInfo(guild, r)));
                ack.i32SupportReqNum = calls.Count;
            }
            link.Send(ePACKET_ID.GS_NEWGUILD_INFO_ACK, ack, records.ToArray());
            if (guild != null)
                SendGuildFlag(link, guild);
        }

        NewGuildDefine.eNEWGUILD_RESULT CreateResult(Avatar avatar, string name, string shortName)
        {
            if (avatar == null)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_CHARNAME;
            if (State.GuildOf(avatar.CID) != null)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ALREADY_GUILDMEMBER;
            if (name.Length == 0)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_GUILDNAME;
            if (shortName.Length == 0)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ISNULL_SHORTGUILDNAME;
            if (name.Length > NewGuildDefine.NEWGUILD_NAME_LEN)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_LENGTHOVER_GUILDNAME;
            if (shortName.Length > NewGuildDefine.NEWGUILD_SHORT_NAME_LEN)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_LENGTHOVER_SHORTGUILDNAME;
            if (shortName.Length < NewGuildDefine.NEWGUILD_SHORT_NAME_MIN_LEN)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_MINLENGTH_SHORTGUILDNAME;
            if (avatar.Level < GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_LEVEL_FOR_CREATE))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NOLEVEL;
            if (State.Guilds.Count >= GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_NUM))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_MAX;
            if (State.Guilds.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_OVERLAP;
            if (State.Guilds.Any(g => string.Equals(g.ShortName, shortName, StringComparison.OrdinalIgnoreCase)))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_SHORTGUILDNAME_OVERLAP;
            if ((Gold(avatar)?.Count ?? 0) < GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_CREATE_MONEY))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NOGOLD;
            return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
        }

        NewGuildDefine.eNEWGUILD_RESULT ApplyResult(Avatar avatar, Guild guild)
        {
            if (guild == null)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST;
            if (avatar == null || State.GuildOf(avatar.CID) != null)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_ALREADY_GUILDMEMBER;
            if (guild.Applicants.Any(a => a.CID == avatar.CID))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_ALREADY;
            if (avatar.Level < guild.JoinLimitLevel)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_LIMIT_LEVEL;
            // The stand-in keeps no military points of an avatar (0), below any limit set.
            if (guild.JoinLimitMilitaryPoint > 0)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_LIMIT_MP;
            if (guild.AutoJoin && guild.Members.Count >= MaxMembers(guild))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_JOIN_OVERMEMBER;
            if (!guild.AutoJoin && guild.Applicants.Count >= GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_APPLICANTS_NUM))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_APPLICANT_FULL;
            return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
        }

        /// <summary>A new member starts as an initiate, a regular one when the constant table gives initiates no time.</summary>
        GuildMember NewMember(long cid, long now) => new GuildMember
        {
            CID = cid,
            JoinDate = now,
            Rank = (byte)(GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_NEWBIE_LIMIT_TIME) > 0
                ? NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_INITIATE : NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_REGULAR),
        };

        /// <summary>The calls whose building is still at work and still a member's.</summary>
        IEnumerable<GuildSupportReq> OpenSupportReqs(Guild guild)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return guild.SupportReqs.Where(r => guild.Members.Any(m => m.CID == r.CID)
                && (State.FindAvatar(r.CID)?.Buildings.Any(b => b.ID == r.BuildingID && b.Level == r.BuildingLevel && b.BuildEnd > now) ?? false));
        }

        /// <summary>The supports a call of a building's level takes, and the seconds each takes off (territory/deplomaccy_detail).</summary>
        NrDataNewGuildSupport SupportLevel(int level) =>
            Table("territory/deplomaccy_detail", row => { NrDataNewGuildSupport data = new NrDataNewGuildSupport(); data.SetData(row); return data; }).FirstOrDefault(d => d.m_nBuildingLevel == level);

        static NEWGUILD_SUPPORT_INFO SupportInfo(Guild guild, GuildSupportReq call) => new NEWGUILD_SUPPORT_INFO
        {
            i64GuildID = guild.ID,
            i64CharID = call.CID,
            i64BuildingID = call.BuildingID,
            i32BuildingUnique = call.BuildingUnique,
            i32BuildingLevel = call.BuildingLevel,
            i32SupportLevel = call.BuildingLevel,
            ui8SupportType = call.SupportType,
            i32SupportCount = call.SupportCount,
        };

        static NEWGUILD_SUPPORT_MEMBER_INFO SupportMemberInfo(Guild guild, GuildSupportReq call, long supporter) => new NEWGUILD_SUPPORT_MEMBER_INFO
        {
            i64BuildingID = call.BuildingID,
            i64GuildID = guild.ID,
            i64CharID = supporter,
            i64TargetCharID = call.CID,
        };

        /// <summary>The avatar's gold (item 700001) in its bag; null for none.</summary>
        static Item Gold(Avatar avatar) => avatar.Items.FirstOrDefault(i => i.Unique == GOLD && i.GeneralID == 0);

        static byte Rank(Guild guild, long cid) => guild.Members.FirstOrDefault(m => m.CID == cid)?.Rank ?? 0;

        Avatar Master(Guild guild) =>
            State.FindAvatar(guild.Members.FirstOrDefault(m => m.Rank == (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER)?.CID ?? 0);

        /// <summary>The constant table's members, and those the guild's finished skills add.</summary>
        int MaxMembers(Guild guild) => (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_MEMBER_NUM)
            + guild.Skills.Where(k => k.Complete).Sum(k => SkillInfo(guild, k).Param.Where(p => p.i32MagicType == (int)NEWGUILD_MAGIC.NPT_ADD_MEMBER).Sum(p => p.i32ParamValue));

        /// <summary>The skill as the client reads it: the parameters of its detail row once it is done.</summary>
        NEWGUILD_SKILL_DETAIL_INFO SkillInfo(Guild guild, GuildSkill skill)
        {
            NEWGUILD_SKILL_DETAIL_INFO info = new NEWGUILD_SKILL_DETAIL_INFO();
            info.GuildSkillInfo.i64GuildID = guild.ID;
            info.GuildSkillInfo.i32MagicKind = skill.MagicKind;
            info.GuildSkillInfo.i32MagicExp = skill.Exp;
            info.GuildSkillInfo.by8IsResearchComplete = (byte)(skill.Complete ? 1 : 0);
            NrDataNewGuildSkillDetail detail = SkillDetails().FirstOrDefault(d => d.m_nMagicKind == skill.MagicKind);
            for (int i = 0; skill.Complete && detail != null && i < info.Param.Length; i++)
            {
                info.Param[i].i32MagicType = detail.m_Param[i].i32MagicType;
                info.Param[i].i32ParamValue = detail.m_Param[i].i32ParamValue;
            }
            return info;
        }

        /// <summary>The grade of skills the guild may research: one more for every eight it finished, as NewGuildManager.GetSkillGradeArea counts.</summary>
        static int SkillGrade(Guild guild) => Math.Min(guild.Skills.Count(k => k.Complete) / NewGuildDefine.NEWGUILD_GRADE_SKILL_MAX + 1, NewGuildDefine.NEWGUILD_GRADE_MAX);

        IEnumerable<NrDataNewGuildSkill> SkillKinds() => Table("guild/guild_skill_kind", row => { NrDataNewGuildSkill kind = new NrDataNewGuildSkill(); kind.SetData(row); return kind; });

        IEnumerable<NrDataNewGuildSkillDetail> SkillDetails() => Table("guild/guild_skill_detail", row => { NrDataNewGuildSkillDetail detail = new NrDataNewGuildSkillDetail(); detail.SetData(row); return detail; });

        /// <summary>A value of the common_constant table (name, value), 0 when it has no row of that name.</summary>
        int CommonConstant(string name) => Table("common_constant", row => { row.GetColumn(0, out string key); row.GetColumn(1, out int value); return (key, value); })
            .FirstOrDefault(c => c.key == name).value;

        /// <summary>A member as the client's NEWGUILDMEMBER_INFO holds it; the asking avatar itself is the one known to be on.</summary>
        NEWGUILDMEMBER_INFO MemberInfo(Guild guild, GuildMember member, Session s)
        {
            Avatar avatar = State.FindAvatar(member.CID);
            NEWGUILDMEMBER_INFO info = new NEWGUILDMEMBER_INFO
            {
                i64PersonID = member.CID,
                i64GuildID = guild.ID,
                i32Level = avatar?.Level ?? 0,
                ui8Rank = member.Rank,
                i64JoinDate = member.JoinDate,
                i64LoginDate = avatar?.LastLoginTime ?? 0,
                i32FaceCharKind = avatar?.CharKind ?? 0,
                byCountry = avatar?.Country ?? 0,
                i32Contribute = member.Contribute,
                byIsConnected = (byte)(s.Avatar != null && s.Avatar.CID == member.CID ? 1 : 0),
            };
            Fill(info.strCharName, avatar?.Name ?? string.Empty);
            return info;
        }

        NEWGUILDMEMBER_APPLICANT_INFO ApplicantInfo(GuildApplicant applicant)
        {
            Avatar avatar = State.FindAvatar(applicant.CID);
            NEWGUILDMEMBER_APPLICANT_INFO info = new NEWGUILDMEMBER_APPLICANT_INFO
            {
                i64PersonID = applicant.CID,
                i32Level = avatar.Level,
                i64ApplicantDate = applicant.ApplyDate,
                i32FaceCharKind = avatar.CharKind,
                byCountry = avatar.Country,
            };
            Fill(info.strCharName, avatar.Name);
            return info;
        }

        object ListInfo(Guild guild)
        {
            Avatar master = Master(guild);
            NEWGUILD_LIST_INFO info = new NEWGUILD_LIST_INFO
            {
                i64GuildID = guild.ID,
                i64MilitaryPoint = guild.MilitaryPoint,
                i32CurMemberNum = guild.Members.Count,
                i32MaxMemberNum = MaxMembers(guild),
                i16MasterJobId = -1,
                i64MasterCharId = master?.CID ?? 0,
            };
            Fill(info.strGuildName, guild.Name);
            Fill(info.strGuildSubName, guild.ShortName);
            Fill(info.strMasterName, master?.Name ?? string.Empty);
            return info;
        }

        /// <summary>A value of the newguild_constant table (index, value), 0 when the table has no row for it.</summary>
        float GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT index)
        {
            NEWGUILD_CONSTANT row = Table("newguild_constant", r => { NEWGUILD_CONSTANT c = new NEWGUILD_CONSTANT(); c.SetData(r); return c; })
                .FirstOrDefault(c => c.CONSTANT_IDX == (int)index);
            return row != null && float.TryParse(row.VALUE, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value) ? value : 0f;
        }
    }
}
