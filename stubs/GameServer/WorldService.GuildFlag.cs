// Stand-in for the game's servers: the game server's guild flags. It keeps each guild's flag (its
// flag and pattern parts from the guild_flag table, their hues and the edge) and the parts the
// guild bought with its points, and answers from them: a flag set by the master or sub-master
// (for the gold common_constant's COMMON_CS_CHARACTER_CHANGE_GOLD, as the client checks it), a
// part bought (its guild_flag points taken from the guild's fund), and the guild's flag and bought
// parts sent with the guild on entering; the other members in the game are told of each change.
using System.Collections.Generic;
using System.Linq;
using NEWGUILD;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        void OnGuildFlag()
        {
            On<GS_GUILD_FLAG_SET_REQ>(ePACKET_ID.GS_GUILD_FLAG_SET_REQ, (link, s, req) =>
            {
                Guild guild = State.GuildOf(s.Avatar.CID);
                GUILD_FLAG_INFO info = req.info ?? new GUILD_FLAG_INFO();
                int cost = CommonConstant("COMMON_CS_CHARACTER_CHANGE_GOLD");
                Item gold = Gold(s.Avatar);
                NewGuildDefine.eNEWGUILD_RESULT result = FlagPartResult(guild, s.Avatar, info.FlagIDX, GuildFlagManager.FLAG_TYPE.FLAG);
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                    result = FlagPartResult(guild, s.Avatar, info.PatternIDX, GuildFlagManager.FLAG_TYPE.PATTERN);
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE && (gold?.Count ?? 0) < cost)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_CREATE_NOGOLD;
                GS_GUILD_FLAG_SET_ACK ack = new GS_GUILD_FLAG_SET_ACK { result = (int)result };
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                {
                    guild.Flag = new GuildFlag
                    {
                        FlagIDX = info.FlagIDX,
                        FlagHue = info.FlagHue,
                        PatternIDX = info.PatternIDX,
                        PatternHue = info.PatternHue,
                        EdgeLock = (byte)(info.EdgeLock == 1 ? 1 : 0),
                        EdgeHue = info.EdgeLock == 1 ? info.EdgeHue : (short)0,
                    };
                    if (cost > 0)
                    {
                        gold.Count -= cost;
                        if (gold.Count == 0)
                            s.Avatar.Items.Remove(gold);
                    }
                    State.Save();
                    Log("avatar {0} set the flag of guild {1}: flag {2} (hue {3}), pattern {4} (hue {5}), edge {6}", s.Avatar.CID, guild.ID,
                        guild.Flag.FlagIDX, guild.Flag.FlagHue, guild.Flag.PatternIDX, guild.Flag.PatternHue, guild.Flag.EdgeLock);
                    ack.info = FlagInfo(guild);
                    if (cost > 0)
                        SendItems(link, s.Avatar);
                    SendTo(InGame(a => a.CID != s.Avatar.CID && State.GuildOf(a.CID) == guild), ePACKET_ID.GS_GUILD_FLAGCHANGE_NFY, new GS_GUILD_FLAGCHANGE_NFY { info = FlagInfo(guild) });
                }
                link.Send(ePACKET_ID.GS_GUILD_FLAG_SET_ACK, ack);
            });

            On<GS_GUILD_FLAG_BUY_REQ>(ePACKET_ID.GS_GUILD_FLAG_BUY_REQ, (link, s, req) =>
            {
                Guild guild = State.GuildOf(s.Avatar.CID);
                Guild_Flag_Data part = FlagParts().FirstOrDefault(d => d.IDX == req.IDX);
                NewGuildDefine.eNEWGUILD_RESULT result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
                if (guild == null || guild.ID != req.GuildID)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
                else if (Rank(guild, s.Avatar.CID) < (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTAUTHORITY;
                else if (part == null)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST_DATA;
                else if (guild.BoughtFlags.Contains(part.IDX))
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_ALREADY_PACKET;
                else if (guild.Fund < part.GuildPoint)
                    result = NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_ENOUGH_FUND;
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                {
                    guild.Fund -= part.GuildPoint;
                    guild.BoughtFlags.Add(part.IDX);
                    State.Save();
                    Log("avatar {0} bought flag part {1} for guild {2}: {3} points, {4} left", s.Avatar.CID, part.IDX, guild.ID, part.GuildPoint, guild.Fund);
                }
                link.Send(ePACKET_ID.GS_GUILD_FLAG_BUY_ACK, new GS_GUILD_FLAG_BUY_ACK { result = (int)result, GuildID = req.GuildID, IDX = req.IDX });
                if (result == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                    SendTo(InGame(a => State.GuildOf(a.CID) == guild), ePACKET_ID.GS_GUILD_FLAGBUY_NFY, new GS_GUILD_FLAGBUY_NFY { guildID = guild.ID, IDX = part.IDX, i64GuildFund_Update = guild.Fund });
            });
        }

        /// <summary>The guild's flag, once set, and the parts it bought, as the client takes them on entering.</summary>
        void SendGuildFlag(GameLink link, Guild guild)
        {
            if (guild.Flag != null)
                link.Send(ePACKET_ID.GS_GUILD_LOGIN_FLAG_NFY, new GS_GUILD_LOGIN_FLAG_NFY { info = FlagInfo(guild) });
            link.Send(ePACKET_ID.GS_GUILD_LOGIN_FLAG_BUYINFO_NFY, new GS_GUILD_LOGIN_FLAG_BUYINFO_NFY { count = guild.BoughtFlags.Count },
                guild.BoughtFlags.Select(idx => (object)new GUILD_FLAG_BUYINFO { GuildID = guild.ID, IDX = idx }).ToArray());
        }

        GUILD_FLAG_INFO FlagInfo(Guild guild) => new GUILD_FLAG_INFO
        {
            GuildID = guild.ID,
            FlagIDX = guild.Flag.FlagIDX,
            FlagHue = guild.Flag.FlagHue,
            PatternIDX = guild.Flag.PatternIDX,
            PatternHue = guild.Flag.PatternHue,
            EdgeLock = guild.Flag.EdgeLock,
            EdgeHue = guild.Flag.EdgeHue,
        };

        /// <summary>The guild_flag table's parts, each read by the client's own row class.</summary>
        List<Guild_Flag_Data> FlagParts() =>
            Table("guild/guild_flag", row => { Guild_Flag_Data data = new Guild_Flag_Data(); data.SetData(row); return data; }).ToList();

        /// <summary>
        /// Whether the avatar may put that part on its guild's flag: a master or sub-master, a part of
        /// the table of that kind, bought first when it costs points.
        /// </summary>
        NewGuildDefine.eNEWGUILD_RESULT FlagPartResult(Guild guild, Avatar avatar, int idx, GuildFlagManager.FLAG_TYPE type)
        {
            if (guild == null)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOT_MEMBER;
            if (Rank(guild, avatar.CID) < (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_SUB_MASTER)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTAUTHORITY;
            Guild_Flag_Data part = FlagParts().FirstOrDefault(d => d.IDX == idx);
            if (part == null || part.Type != (int)type)
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST_DATA;
            if (part.GuildPoint > 0 && !guild.BoughtFlags.Contains(idx))
                return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_NOTEXIST;
            return NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE;
        }
    }
}
