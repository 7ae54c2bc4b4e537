// Stand-in for the game's servers: the rankings window's rankings, from the stand-in's avatars. The
// rulers by level (the higher first, the older avatar first among equals) and by the level of the
// building on their territory's first cell (GROWTH2_CELL, the castle's; the building's level, then
// the older avatar); the guilds by their military points (the older guild first among equals); a
// ranking of figures the stand-in keeps for no one (the rulers' power and war points, the guilds'
// war points) has no rows. A ranking is sent as one page.
// The ranking events (event/ranking_event): the rows of group 0 are the week's events, each on the
// tab of its day (1-6) and run duringDay days from the day the events start; the row of index
// OVERALL_RANKING is the overall ranking (asked as week 7). A ruler's points in a ranking event are its
// level times the event's ratio, and it is ranked from the event's minScore; the overall points are
// the sum of the week's. The next ranking is sorted on the next hour.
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
        // DLG_EventRanking: the overall ranking's event index, and the week it is asked as.
        const int OVERALL_RANKING = 20000;
        const int OVERALL_WEEK = 7;

        void OnRankings()
        {
            // The request has no body.
            OnEmpty(ePACKET_ID.GAME_GS_EVENT_RANKING_DATA_GET_REQ, (link, s) =>
            {
                GS_EVENT_RANKING_DATA_GET_ACK ack = new GS_EVENT_RANKING_DATA_GET_ACK
                {
                    eventID = m_EventsStart,
                    dateTime = m_EventsStart,
                    nextEventTime = m_EventsStart + 7 * 86400L,
                    nextRankSortTime = Now() / 3600L * 3600L + 3600L,
                };
                for (int week = 0; week < ack.rankType.Length; week++)
                {
                    DataRankingEvent e = WeekEvent(week);
                    ack.rankType[week] = e?.eventIdx ?? 0;
                    ack.enableEvent[week] = (byte)(e == null ? 1 : 0);
                    ack.eventEndTime[week] = e == null ? 0 : m_EventsStart + e.duringDay * 86400L;
                }
                link.Send(ePACKET_ID.GS_EVENT_RANKING_DATA_GET_ACK, ack);
            });

            On<GS_EVENT_RANKING_GET_REQ>(ePACKET_ID.GS_EVENT_RANKING_GET_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                DataRankingEvent e = WeekEvent(req.week);
                List<DataRankingEvent> counted = e == null ? new List<DataRankingEvent>() : e.eventIdx == OVERALL_RANKING
                    ? Enumerable.Range(1, OVERALL_WEEK - 1).Select(WeekEvent).Where(w => w != null).ToList() : new List<DataRankingEvent> { e };
                List<KINGEVENT_USER_RANK> rows = new List<KINGEVENT_USER_RANK>();
                foreach (var ranked in State.Accounts.SelectMany(a => a.Avatars).Select(a => new { Avatar = a, Score = counted.Sum(c => (long)a.Level * c.ratio) })
                    .Where(r => e != null && r.Score >= e.minScore).OrderByDescending(r => r.Score).ThenBy(r => r.Avatar.CreateDate).ThenBy(r => r.Avatar.CID))
                {
                    KINGEVENT_USER_RANK row = new KINGEVENT_USER_RANK { rank = rows.Count + 1, charID = ranked.Avatar.CID, userPortrait = ranked.Avatar.CharKind, score = ranked.Score };
                    char[] subName = new char[4];
                    RankGuild(ranked.Avatar, ref row.guildID, ref row.guildName, ref subName);
                    TKString.StringChar(ranked.Avatar.Name, ref row.nick);
                    rows.Add(row);
                }
                KINGEVENT_USER_RANK mine = rows.FirstOrDefault(r => r.charID == avatar.CID);
                Log("{0} asked the event ranking of week {1} ({2}): {3} rows, {4}", avatar.Name, req.week, e?.eventCode ?? "none", rows.Count, mine == null ? "not ranked" : "ranked " + mine.rank + " with " + mine.score);
                link.Send(ePACKET_ID.GS_EVENT_RANKING_GET_ACK, new GS_EVENT_RANKING_GET_ACK { week = req.week, rankType = e?.eventIdx ?? 0, cnt = rows.Count, divideCnt = rows.Count, isEnd = 1 }, rows.Cast<object>().ToArray());
            });

            On<GS_RANKING_GET_REQ>(ePACKET_ID.GS_RANKING_GET_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                List<Avatar> all = State.Accounts.SelectMany(a => a.Avatars).ToList();
                List<object> rows = new List<object>();
                switch ((eRankingType)req.rankType)
                {
                    case eRankingType.RT_LEVEL_PLAYER:
                        foreach (Avatar a in all.OrderByDescending(a => a.Level).ThenBy(a => a.CreateDate).ThenBy(a => a.CID))
                        {
                            RANK_USER_CHAR_LV row = new RANK_USER_CHAR_LV { rank = rows.Count + 1, charID = a.CID, userPortrait = a.CharKind, charLv = a.Level };
                            RankGuild(a, ref row.guildID, ref row.guildName, ref row.guildSubName);
                            TKString.StringChar(a.Name, ref row.nick);
                            rows.Add(row);
                        }
                        break;
                    case eRankingType.RT_CASTLE_PLAYER:
                        foreach (Avatar a in all.OrderByDescending(CastleLevel).ThenBy(a => a.CreateDate).ThenBy(a => a.CID))
                        {
                            RANK_USER_CASTLE_LV row = new RANK_USER_CASTLE_LV { rank = rows.Count + 1, charID = a.CID, userPortrait = a.CharKind, castleLv = CastleLevel(a) };
                            RankGuild(a, ref row.guildID, ref row.guildName, ref row.guildSubName);
                            TKString.StringChar(a.Name, ref row.nick);
                            rows.Add(row);
                        }
                        break;
                    case eRankingType.RT_POWER_GUILD:
                        foreach (Guild g in State.Guilds.OrderByDescending(g => g.MilitaryPoint).ThenBy(g => g.CreateDate).ThenBy(g => g.ID))
                        {
                            Avatar master = State.FindAvatar(g.Members.FirstOrDefault(m => m.Rank == (byte)NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER)?.CID ?? 0);
                            RANK_GUILD_MILITARY row = new RANK_GUILD_MILITARY { rank = rows.Count + 1, guildID = g.ID, militaryPoint = g.MilitaryPoint, masterCharID = master?.CID ?? 0 };
                            TKString.StringChar(g.Name, ref row.guildName);
                            TKString.StringChar(g.ShortName ?? string.Empty, ref row.guildSubName);
                            TKString.StringChar(master?.Name ?? string.Empty, ref row.guildMaster);
                            rows.Add(row);
                        }
                        break;
                }
                long myGuild = State.GuildOf(avatar.CID)?.ID ?? -1;
                int mine = rows.FindIndex(r => (r as RANK_GUILD_MILITARY)?.guildID == myGuild || (r as RANK_USER_CHAR_LV)?.charID == avatar.CID || (r as RANK_USER_CASTLE_LV)?.charID == avatar.CID) + 1;
                Log("{0} asked the ranking {1}: {2} rows, {3}", avatar.Name, (eRankingType)req.rankType, rows.Count, mine > 0 ? "ranked " + mine : "not ranked");
                link.Send(ePACKET_ID.GS_RANKING_GET_ACK, new GS_RANKING_GET_ACK { rankType = req.rankType, cnt = rows.Count, divideCnt = rows.Count, isEnd = 1 }, rows.ToArray());
            });
        }

        /// <summary>The ranking event of a week's tab: the overall one for weeks 0 and 7, else the group 0 event of that day.</summary>
        DataRankingEvent WeekEvent(int week)
        {
            List<DataRankingEvent> events = Table("event/ranking_event", row => { DataRankingEvent e = new DataRankingEvent(); e.SetData(row); return e; }).ToList();
            return week == 0 || week == OVERALL_WEEK ? events.FirstOrDefault(e => e.eventIdx == OVERALL_RANKING)
                : events.FirstOrDefault(e => e.group == 0 && e.day == week);
        }

        static int CastleLevel(Avatar avatar) => avatar.Buildings.FirstOrDefault(b => b.Cell == GROWTH2_CELL)?.Level ?? 0;

        void RankGuild(Avatar avatar, ref long guildID, ref char[] name, ref char[] subName)
        {
            Guild guild = State.GuildOf(avatar.CID);
            if (guild == null)
                return;
            guildID = guild.ID;
            TKString.StringChar(guild.Name, ref name);
            TKString.StringChar(guild.ShortName ?? string.Empty, ref subName);
        }
    }
}
