// Stand-in for the game's servers: the rankings window's rankings, from the stand-in's avatars. The
// rulers by level (the higher first, the older avatar first among equals) and by the level of the
// building on their territory's first cell (GROWTH2_CELL, the castle's; the building's level, then
// the older avatar); a ranking of figures the stand-in keeps for no one (power, war points, the
// guilds') has no rows. A ranking is sent as one page.
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        void OnRankings()
        {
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
                }
                int mine = rows.FindIndex(r => (r as RANK_USER_CHAR_LV)?.charID == avatar.CID || (r as RANK_USER_CASTLE_LV)?.charID == avatar.CID) + 1;
                Log("{0} asked the ranking {1}: {2} rows, {3}", avatar.Name, (eRankingType)req.rankType, rows.Count, mine > 0 ? "ranked " + mine : "not ranked");
                link.Send(ePACKET_ID.GS_RANKING_GET_ACK, new GS_RANKING_GET_ACK { rankType = req.rankType, cnt = rows.Count, divideCnt = rows.Count, isEnd = 1 }, rows.ToArray());
            });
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
