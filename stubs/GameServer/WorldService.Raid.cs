// Stand-in for the game's servers: the world raid. The raid is the hideout event of
// event/event_schedule_info (its code "hideout00"; hideout01-04 name its later levels), running
// while the stand-in's events run; its boss is world_hideout's row of the level reached
// (DisplayLevel). The raid's discoverer, finisher and each avatar's contribution at each level are
// kept (State.Raid); nothing here fights the boss, so the boss keeps its hit points less the
// contributions, is not yet found (no place on the world), and the ranking lists the avatars that
// contributed, most first (the level 0: all levels together).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const int RAID_RANKS = 150;

        void OnRaid()
        {
            // The request holds nothing.
            OnEmpty(ePACKET_ID.C2CS_WORLD_RAID_INFO_REQ, (link, s) =>
            {
                CS2C_WORLD_RAID_INFO_ACK ack = RaidInfo();
                Log("{0} asked the raid: event {1}, level {2}, state {3}", s.Avatar?.Name, ack.i64EventIndex, ack.i32Level, (eRAID_STATE)ack.i8State);
                link.Send(ePACKET_ID.CS2C_WORLD_RAID_INFO_ACK, ack);
            });

            On<C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ>(ePACKET_ID.C2GS_HIDEOUT_CONTRIBUTE_RANKING_GET_REQ, (link, s, req) =>
            {
                GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK ack = new GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK { i32HideoutLevel = req.i32Level };
                List<RaidContribution> kept = State.Raid.Contributions.Where(c => req.i32Level == 0 || c.Level == req.i32Level).ToList();
                List<KeyValuePair<long, long>> ranks = kept.GroupBy(c => c.CID).Select(g => new KeyValuePair<long, long>(g.Key, g.Sum(c => c.Amount)))
                    .OrderByDescending(r => r.Value).ToList();
                ack.RankListCount = Math.Min(ranks.Count, RAID_RANKS);
                for (int i = 0; i < ack.RankListCount; i++)
                {
                    Avatar avatar = State.FindAvatar(ranks[i].Key);
                    ack.RankList[i].CharId = ranks[i].Key;
                    ack.RankList[i].Contribution = ranks[i].Value;
                    TKString.StringChar(avatar?.Name ?? string.Empty, ref ack.RankList[i].NickName);
                }
                ack.MyRank = s.Avatar == null ? 0 : ranks.FindIndex(r => r.Key == s.Avatar.CID) + 1;
                if (req.i32Level > 0)
                {
                    TKString.StringChar(RaidNameOf(State.Raid.Discoverers, req.i32Level), ref ack.szFirstCharName);
                    TKString.StringChar(RaidNameOf(State.Raid.Finishers, req.i32Level), ref ack.szFinalCharName);
                }
                Log("{0} asked the raid's ranking of level {1}: {2} rows, {3}", s.Avatar?.Name, req.i32Level, ack.RankListCount,
                    ack.MyRank > 0 ? "ranked " + ack.MyRank : "not ranked");
                link.Send(ePACKET_ID.GS2C_HIDEOUT_CONTRIBUTE_RANKING_GET_ACK, ack);
            });
        }

        /// <summary>The raid as it stands: its event, the level reached, its state and times, its boss and what is left of it.</summary>
        CS2C_WORLD_RAID_INFO_ACK RaidInfo()
        {
            CS2C_WORLD_RAID_INFO_ACK ack = new CS2C_WORLD_RAID_INFO_ACK();
            EVENT_DATA raid = Events().FirstOrDefault(e => TKString.NEWString(e.event_Code).Trim().StartsWith("hideout", StringComparison.OrdinalIgnoreCase));
            if (raid == null)
                return ack;
            long now = Now();
            int level = 1 + State.Raid.Finishers.Count;
            DataWorldHideout boss = Table("world/world_hideout", row => { DataWorldHideout h = new DataWorldHideout(); h.SetData(row); return h; })
                .FirstOrDefault(h => h.Unique > 3 && h.DisplayLevel == level);
            ack.i64EventIndex = raid.IDX;
            ack.i32Level = level;
            ack.i32LastLevel = level;
            ack.i8State = (byte)(now < raid.startTime ? eRAID_STATE.NONE : now < raid.endTime ? eRAID_STATE.BEGIN : eRAID_STATE.END);
            ack.i64RemainTimeBegin = Math.Max(0L, raid.startTime - now);
            ack.i64RemainTimeEnd = Math.Max(0L, raid.endTime - now);
            if (boss != null)
            {
                ack.i64HideoutUnique = boss.Unique;
                long dealt = State.Raid.Contributions.Where(c => c.Level == level).Sum(c => c.Amount);
                ack.i8HP = (byte)Math.Max(0L, 100L - 100L * dealt / Math.Max(1, boss.MaxHp));
            }
            RaidKill found = State.Raid.Discoverers.FirstOrDefault(d => d.Level == level);
            if (found != null)
            {
                ack.i64FirstCharID = found.CID;
                TKString.StringChar(RaidNameOf(State.Raid.Discoverers, level), ref ack.szFirstCharName);
            }
            return ack;
        }

        string RaidNameOf(List<RaidKill> kills, int level)
        {
            RaidKill kill = kills.FirstOrDefault(k => k.Level == level);
            return kill == null ? string.Empty : State.FindAvatar(kill.CID)?.Name ?? string.Empty;
        }
    }
}
