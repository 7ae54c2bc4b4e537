// Stand-in for the game's servers: the game server's guilds. It keeps the guilds the avatars make
// (names, message, master and members with their ranks, applicants, join settings) and answers
// from them: the avatar's own guild on entering and whenever it changes, the guild list a page at
// a time (by name, or the strongest first), a guild's details and members, making a guild (with
// the limits of the newguild_constant table and the code's result for a name already taken),
// applying to one, and the master's answer to an applicant.
using System;
using System.Collections.Generic;
using System.IO;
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

        void OnGuild()
        {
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
                    i32MaxMemberNum = MaxMembers(),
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
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                {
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
                link.Send(ePACKET_ID.GS_NEWGUILD_CREATE_ACK, new GS_NEWGUILD_CREATE_ACK { i32Result = (int)result });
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
                }
                link.Send(ePACKET_ID.GS_NEWGUILD_MEMBER_APPLY_ACK, new GS_NEWGUILD_MEMBER_APPLY_ACK { i32Result = (int)result, i64GuildID = req.i64GuildID });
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
                else if (req.byIsJoin == 1 && guild.Members.Count >= MaxMembers())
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
                i32MaxMemberNum = MaxMembers(),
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
            }
            link.Send(ePACKET_ID.GS_NEWGUILD_INFO_ACK, ack, records.ToArray());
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
            if (guild.AutoJoin && guild.Members.Count >= MaxMembers())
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

        static byte Rank(Guild guild, long cid) => guild.Members.FirstOrDefault(m => m.CID == cid)?.Rank ?? 0;

        Avatar Master(Guild guild) =>
            State.FindAvatar(guild.Members.FirstOrDefault(m => m.Rank == (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER)?.CID ?? 0);

        int MaxMembers() => (int)GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT.eNEWGUILD_CONSTANT_MAX_MEMBER_NUM);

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
                i32MaxMemberNum = MaxMembers(),
                i16MasterJobId = -1,
                i64MasterCharId = master?.CID ?? 0,
            };
            Fill(info.strGuildName, guild.Name);
            Fill(info.strGuildSubName, guild.ShortName);
            Fill(info.strMasterName, master?.Name ?? string.Empty);
            return info;
        }

        Dictionary<int, float> m_GuildConstants;

        /// <summary>A value of the newguild_constant table (index, value), 0 when the table has no row for it.</summary>
        float GuildConstant(NewGuildDefine.eNEWGUILD_CONSTANT index)
        {
            if (m_GuildConstants == null)
            {
                m_GuildConstants = new Dictionary<int, float>();
                string file = Path.Combine(m_Server.DataFolder ?? string.Empty, "xml", "customserialize", "newguild_constant.valdatec");
                foreach (string[] row in File.Exists(file) ? File.ReadAllLines(file).Where(l => !l.StartsWith("[")).Select(l => l.Split('\t')) : new string[0][])
                {
                    if (row.Length >= 2 && int.TryParse(row[0], out int key) && float.TryParse(row[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value))
                        m_GuildConstants[key] = value;
                }
            }
            return m_GuildConstants.TryGetValue((int)index, out float found) ? found : 0f;
        }
    }
}
