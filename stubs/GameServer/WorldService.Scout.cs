// Stand-in for the game's servers: scouting another avatar's castle. A scout sets out from the
// avatar's castle at the cost in rice the client shows (battle_constant's minimum plus the
// distance times its ratio) and takes the distance times the world map's moving speed each way.
// On arriving it looks at the target as the stand-in keeps it: the avatar, its castle's cell, its
// generals and the soldiers they lead, the resources it holds. What it saw is kept as a scout
// report in the scouter's war reports (the mailbox's war category opens it) and the scouter hears
// of it; then the scout comes home.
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
        // battle_constant rows the scout reads, as the client's scout window does.
        const int WORLD_MAP_MOVING_SPEED = 10085;
        const int SCOUT_COST_DISTANCE_RATIO = 10087;
        const int SCOUT_COST_MINIMUM_VALUE = 10088;
        /// <summary>The item a scout is paid in (ITEM_NO.NO_600001, the rice).</summary>
        const long SCOUT_COST_UNIQUE = 600001;

        void OnScout()
        {
            On<GS_WAR_SCOUT_START_REQ>(ePACKET_ID.GS_WAR_SCOUT_START_REQ, ScoutStart);
            On<GS_SCOUT_HISTORY_REQ>(ePACKET_ID.GS_SCOUT_HISTORY_REQ, ScoutHistory);
        }

        void ScoutStart(GameLink link, Session s, GS_WAR_SCOUT_START_REQ req)
        {
            BATTLE_INFO info = req.battle_info;
            Avatar avatar = s.Avatar;
            GS_WAR_SCOUT_START_ACK ack = new GS_WAR_SCOUT_START_ACK { result = WORLD_FAIL, battle_info = info };
            Avatar castle = Castles().FirstOrDefault(c => c.CID == info.target_id && c != avatar && c.CastleX == info.to_pos.m_iPosX && c.CastleY == info.to_pos.m_iPosY);
            if (avatar == null || !avatar.HasCastle || castle == null)
            {
                Log("scout of unit {0} at ({1},{2}): no such castle: refused", info.target_id, info.to_pos.m_iPosX, info.to_pos.m_iPosY);
                link.Send(ePACKET_ID.GS_WAR_SCOUT_START_ACK, ack);
                return;
            }
            if (avatar.Marches.Count >= Constant(MAX_MARCHES))
            {
                ack.result = MarchRefusal(eRESULT.ERR_TOO_MANY_ATTACK);
                link.Send(ePACKET_ID.GS_WAR_SCOUT_START_ACK, ack);
                return;
            }
            double distance = Math.Sqrt(Math.Pow(castle.CastleX - avatar.CastleX, 2) + Math.Pow(castle.CastleY - avatar.CastleY, 2));
            int cost = (int)BattleConstant(SCOUT_COST_MINIMUM_VALUE) + (int)(distance * BattleConstant(SCOUT_COST_DISTANCE_RATIO));
            if (ItemCount(avatar, SCOUT_COST_UNIQUE) < cost)
            {
                Log("scout of {0}'s castle: {1} rice asked, {2} held: refused", castle.Name, cost, ItemCount(avatar, SCOUT_COST_UNIQUE));
                link.Send(ePACKET_ID.GS_WAR_SCOUT_START_ACK, ack);
                return;
            }
            TakeItem(avatar, SCOUT_COST_UNIQUE, cost);

            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            March march = new March
            {
                WarID = State.World.NextWarID++,
                WarType = info.war_type,
                TargetID = castle.CID,
                TargetType = (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE,
                FromX = avatar.CastleX,
                FromY = avatar.CastleY,
                ToX = castle.CastleX,
                ToY = castle.CastleY,
                StartTime = now,
                State = (int)WAR_STATE.LEAVE,
                Scout = true,
            };
            march.ArriveTime = now + ScoutSeconds(march);
            avatar.Marches.Add(march);
            State.Save();
            Log("avatar {0} scouts {1}'s castle at ({2},{3}) for {4} rice, arriving in {5} s", avatar.Name, castle.Name, castle.CastleX, castle.CastleY, cost, march.ArriveTime - now);

            ack.result = WORLD_OK;
            ack.battle_info = BattleInfo(avatar, march);
            link.Send(ePACKET_ID.GS_WAR_SCOUT_START_ACK, ack);
            link.Send(ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, new GS_ITEM_RELOAD_USER_NFY { result = AVATAR_OK }, avatar.Items.Select(i => (object)ItemInfo(i)).ToArray());
            SendWarList(link, avatar);
            StartMarchClock(link, avatar);
        }

        /// <summary>The seconds a scout takes one way: the distance times the world map's moving speed (as the client's scout window counts, a second a cell at least).</summary>
        long ScoutSeconds(March march)
        {
            double cells = Math.Sqrt(Math.Pow(march.ToX - march.FromX, 2) + Math.Pow(march.ToY - march.FromY, 2));
            return (long)Math.Ceiling(cells * Math.Max(BattleConstant(WORLD_MAP_MOVING_SPEED), 1f));
        }

        /// <summary>
        /// The scout at the castle: what it sees is kept as the scouter's report (the castle's owner and
        /// cell, the general leading most soldiers, the soldiers by kind, the four resources held) and
        /// the scouter hears of it; the scout turns for home.
        /// </summary>
        void Scouted(GameLink link, Avatar avatar, March march, long now)
        {
            Avatar castle = Castles().FirstOrDefault(c => c.CID == march.TargetID);
            if (castle != null)
            {
                List<Soldier> seen = castle.Soldiers.Where(x => x.Count > 0).Select(x => new Soldier { Kind = x.Kind, Count = x.Count, GeneralID = x.GeneralID }).ToList();
                General leader = castle.Generals.OrderByDescending(g => seen.Where(x => x.GeneralID == g.ID).Sum(x => x.Count)).FirstOrDefault();
                avatar.WarReports.Add(new WarReport
                {
                    ID = State.NextWarReportID++,
                    HistoryType = (byte)WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY,
                    Attack = true,
                    Win = true,
                    Time = now,
                    Sides = { new WarSide { CID = castle.CID, Name = castle.Name, PortraitKind = castle.CharKind, Level = castle.Level, Alive = seen.Sum(x => x.Count) } },
                    Units = leader == null ? new List<WarUnit>() : new List<WarUnit> { new WarUnit { CID = castle.CID, Name = castle.Name, CharType = 1, GeneralKind = leader.Kind, SolKind = leader.SoldierKind } },
                    SeenX = castle.CastleX,
                    SeenY = castle.CastleY,
                    SeenGenerals = castle.Generals.Count,
                    SeenSoldiers = seen,
                    SeenResources = Enumerable.Range(0, 4).Select(i => (int)ItemCount(castle, ResourceItem(i))).ToList(),
                });
                Log("avatar {0}'s scout saw {1}'s castle: {2} soldiers, {3} generals", avatar.Name, castle.Name, seen.Sum(x => x.Count), castle.Generals.Count);
                GS_SCOUT_RESULT_NFY result = new GS_SCOUT_RESULT_NFY { result = WORLD_OK, HistoryType = (byte)WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY };
                Fill(result.target_user_name, castle.Name);
                link.Send(ePACKET_ID.GS_SCOUT_RESULT_NFY, result);
            }
            march.State = (int)WAR_STATE.RETURN;
            march.StartTime = now;
            march.ArriveTime = now + ScoutSeconds(march);
            State.Save();
            SendWarList(link, avatar);
        }

        /// <summary>A scout report as the client opens it: what was seen, the soldiers by kind after it.</summary>
        void ScoutHistory(GameLink link, Session s, GS_SCOUT_HISTORY_REQ req)
        {
            WarReport report = Reports(s).FirstOrDefault(r => r.ID == req.war_history_id && r.HistoryType == (byte)WAR_HISTORY_TYPE.KNOW_TARGET_HISTORY);
            GS_SCOUT_HISTORY_ACK ack = new GS_SCOUT_HISTORY_ACK();
            ack.HistoryInfo.WarHistoryID = req.war_history_id;
            if (report == null)
            {
                link.Send(ePACKET_ID.GS_SCOUT_HISTORY_ACK, ack);
                return;
            }
            report.Read = true;
            State.Save();
            WarSide target = report.Sides.FirstOrDefault() ?? new WarSide();
            WarUnit leader = report.Units.FirstOrDefault();
            SCOUT_HISTORY_INFO info = ack.HistoryInfo;
            info.HistoryType = report.HistoryType;
            info.ScouterCharID = s.Avatar.CID;
            info.CharID = target.CID;
            info.Pos_X = report.SeenX;
            info.Pos_Y = report.SeenY;
            info.ServerTime = report.Time;
            info.GeneralKind = leader?.GeneralKind ?? 0;
            info.GeneralNum = report.SeenGenerals;
            info.TotalSolNum = target.Alive;
            for (int i = 0; i < report.SeenResources.Count && i < info.ResourceNum.Length; i++)
                info.ResourceNum[i] = report.SeenResources[i];
            Fill(info.CharName, target.Name);
            List<SOLDIER_INFO> soldiers = report.SeenSoldiers.GroupBy(x => x.Kind).Select(g => new SOLDIER_INFO { Sol_Kind = (short)g.Key, Sol_Cnt = g.Sum(x => x.Count) }).ToList();
            ack.SolListCount = soldiers.Count;
            link.Send(ePACKET_ID.GS_SCOUT_HISTORY_ACK, ack, soldiers.Cast<object>().ToArray());
        }
    }
}
