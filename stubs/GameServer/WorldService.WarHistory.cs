// Stand-in for the game's servers: the war reports. Each fight the stand-in resolves leaves a
// report with both sides (AddWarReport, called where the fight is resolved): each avatar keeps its
// own copy, listed newest first, opened with both sides' leaders and totals, its units (the
// generals and the soldiers they led) shown apart, read, deleted one by one, or all up to the
// newest the client holds read or deleted at once.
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
        // The results the war history's answers carry: 0 done, else refused.
        const int REPORT_OK = 0;
        const int REPORT_FAIL = 1;

        void OnWarHistory()
        {
            OnEmpty(ePACKET_ID.GS_WAR_HISTORY_LIST_REQ, (link, s) =>
            {
                List<WarReport> reports = Reports(s).ToList();
                link.Send(ePACKET_ID.GS_WAR_HISTORY_LIST_ACK, new GS_WAR_HISTORY_LIST_ACK { cnt = reports.Count }, reports.Select(r => (object)new WAR_HISTORY_LIST
                {
                    WarHistoryID = r.ID,
                    HistoryType = r.HistoryType,
                    IsWin = (byte)(r.Win ? 1 : 0),
                    IsAttack = (byte)(r.Attack ? 1 : 0),
                    ServerTime = r.Time,
                    IsRead = (byte)(r.Read ? WAR_HISTORY_ISREAD.READ : WAR_HISTORY_ISREAD.NOT_READ),
                }).ToArray());
            });

            On<GS_WAR_HISTORY_INFO_REQ>(ePACKET_ID.GS_WAR_HISTORY_INFO_REQ, (link, s, req) =>
            {
                WarReport report = Reports(s).FirstOrDefault(r => r.ID == req.war_history_id);
                List<WAR_HISTORY_INFO> sides = new List<WAR_HISTORY_INFO>();
                if (report != null)
                {
                    report.Read = true;
                    State.Save();
                    sides.AddRange(report.Sides.Select(side => SideInfo(report, side)));
                }
                link.Send(ePACKET_ID.GS_WAR_HISTORY_INFO_ACK, new GS_WAR_HISTORY_INFO_ACK { war_history_id = req.war_history_id, cnt = sides.Count }, sides.Cast<object>().ToArray());
            });

            On<GS_WAR_HISTORY_SOLDIER_REQ>(ePACKET_ID.GS_WAR_HISTORY_SOLDIER_REQ, (link, s, req) =>
            {
                WarReport report = Reports(s).FirstOrDefault(r => r.ID == req.war_history_id);
                List<WAR_HISTORY_SOLDIER> units = report == null ? new List<WAR_HISTORY_SOLDIER>() : report.Units.Select(unit =>
                {
                    WAR_HISTORY_SOLDIER info = new WAR_HISTORY_SOLDIER
                    {
                        WarHistoryID = report.ID,
                        CharID = unit.CID,
                        IsAttack = (byte)(unit.Attack ? WAR_HISTORY_ISATTACK.ATTACK : WAR_HISTORY_ISATTACK.DEFENCE),
                        SolKind = unit.SolKind,
                        AliveCnt = unit.Alive,
                        WoundCnt = unit.Wound,
                        DeadCnt = unit.Dead,
                        CharType = unit.CharType,
                        GeneralKind = unit.GeneralKind,
                    };
                    Fill(info.CharName, unit.Name);
                    return info;
                }).ToList();
                link.Send(ePACKET_ID.GS_WAR_HISTORY_SOLDIER_ACK, new GS_WAR_HISTORY_SOLDIER_ACK { war_history_id = req.war_history_id, cnt = units.Count }, units.Cast<object>().ToArray());
            });

            On<GS_WAR_HISTORY_DELETE_REQ>(ePACKET_ID.GS_WAR_HISTORY_DELETE_REQ, (link, s, req) =>
            {
                int removed = s.Avatar?.WarReports.RemoveAll(r => r.ID == req.war_history_id) ?? 0;
                if (removed > 0)
                    State.Save();
                link.Send(ePACKET_ID.GS_WAR_HISTORY_DELETE_ACK, new GS_WAR_HISTORY_DELETE_ACK { result = removed > 0 ? REPORT_OK : REPORT_FAIL, war_history_id = req.war_history_id });
            });

            On<GS_WAR_HISTORY_DELETE_ALL_REQ>(ePACKET_ID.GS_WAR_HISTORY_DELETE_ALL_REQ, (link, s, req) =>
            {
                // The reports up to the newest the client holds: one that came after it stays.
                s.Avatar?.WarReports.RemoveAll(r => r.ID <= req.latest_war_history_id);
                State.Save();
                link.Send(ePACKET_ID.GS_WAR_HISTORY_DELETE_ALL_ACK, new GS_WAR_HISTORY_DELETE_ALL_ACK { result = s.Avatar != null ? REPORT_OK : REPORT_FAIL });
            });

            On<GS_WAR_HISTORY_READ_ALL_REQ>(ePACKET_ID.GS_WAR_HISTORY_READ_ALL_REQ, (link, s, req) =>
            {
                foreach (WarReport report in Reports(s).Where(r => r.ID <= req.latest_war_history_id))
                    report.Read = true;
                State.Save();
                link.Send(ePACKET_ID.GS_WAR_HISTORY_READ_ALL_ACK, new GS_WAR_HISTORY_READ_ALL_ACK { result = s.Avatar != null ? REPORT_OK : REPORT_FAIL, latest_war_history_id = req.latest_war_history_id });
            });
        }

        /// <summary>The connected avatar's reports, newest first.</summary>
        static IEnumerable<WarReport> Reports(Session s) => (s.Avatar?.WarReports ?? new List<WarReport>()).OrderByDescending(r => r.ID);

        /// <summary>
        /// The report of a colosseum fight the stand-in resolved, for both avatars: the attacker's
        /// team against the defender's, each general standing or beaten as the fight left it (a
        /// general's hit points less the damage the attacks did to its slot), the soldiers it led
        /// counted alive or dead with it. The attacker's connection hears that a report came.
        /// </summary>
        void AddWarReport(GameLink link, Avatar attacker, Avatar defender, General[] attackTeam, General[] defenceTeam, Fight fight)
        {
            int[] damage = new int[fight.Result.hp.Length];
            foreach (StoryMode_AttackInfo attack in fight.Attacks)
            {
                int slot = (int)(attack.enemyTargetID & 0xFF);
                if (slot < damage.Length)
                    damage[slot] += attack.value;
            }
            bool Beaten(int slot) => damage[slot] >= fight.Result.hp[slot];
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            List<WarUnit> units = new List<WarUnit>();
            List<WarSide> sides = new List<WarSide>();
            for (int side = 0; side < 2; side++)
            {
                Avatar avatar = side == 0 ? attacker : defender;
                General[] team = side == 0 ? attackTeam : defenceTeam;
                WarSide total = new WarSide { CID = avatar.CID, Name = avatar.Name, PortraitKind = avatar.CharKind, Level = avatar.Level, Attack = side == 0, Win = fight.WinSide == side };
                for (int i = 0; i < team.Length; i++)
                {
                    if (team[i] == null)
                        continue;
                    int slot = side * TEAM_SIZE + i;
                    bool beaten = Beaten(slot);
                    units.Add(new WarUnit
                    {
                        CID = avatar.CID,
                        Name = avatar.Name,
                        Attack = side == 0,
                        CharType = 1,
                        GeneralKind = team[i].Kind,
                        SolKind = team[i].SoldierKind,
                        Alive = beaten ? 0 : team[i].Soldiers,
                        Dead = beaten ? team[i].Soldiers : 0,
                    });
                    total.Alive += beaten ? 0 : team[i].Soldiers;
                    total.Dead += beaten ? team[i].Soldiers : 0;
                    total.LoseBP += beaten ? CombatPower(team[i]) : 0;
                }
                sides.Add(total);
            }
            // What each side beat is what the other lost.
            sides[0].Kill = sides[1].Dead;
            sides[1].Kill = sides[0].Dead;
            foreach (Avatar avatar in new[] { attacker, defender })
            {
                bool attacks = avatar == attacker;
                avatar.WarReports.Add(new WarReport
                {
                    ID = State.NextWarReportID++,
                    HistoryType = (byte)WAR_HISTORY_TYPE.ATTACK,
                    Attack = attacks,
                    Win = fight.WinSide == (attacks ? 0 : 1),
                    Time = now,
                    Sides = sides,
                    Units = units,
                });
            }
            State.Save();
            Log("war report of {0}'s fight with {1} kept for both", attacker.Name, defender.Name);
            link.Send(ePACKET_ID.GS_WAR_HISTORY_RECEIVE_NFY, new GS_WAR_HISTORY_RECEIVE_NFY { war_history_type = (long)WAR_HISTORY_TYPE.ATTACK });
        }

        /// <summary>A side of the report as the client reads it: its leader, whose row is the avatar's own too.</summary>
        static WAR_HISTORY_INFO SideInfo(WarReport report, WarSide side)
        {
            WAR_HISTORY_INFO info = new WAR_HISTORY_INFO
            {
                WarHistoryID = report.ID,
                CharID = side.CID,
                WarID = report.ID,
                IsAttack = (byte)(side.Attack ? WAR_HISTORY_ISATTACK.ATTACK : WAR_HISTORY_ISATTACK.DEFENCE),
                IsWin = (byte)(side.Win ? 1 : 0),
                IsLeader = (byte)WAR_HISTORY_LEADER.LEADER,
                GovernmentLevel = side.Level,
                Total_Sol_KillCnt = side.Kill,
                Total_Sol_WoundCnt = side.Wound,
                Total_Sol_AliveCnt = side.Alive,
                Total_Sol_DeadCnt = side.Dead,
                Total_LoseBP = side.LoseBP,
                WarTime = report.Time,
                i32PortraitCharKind = side.PortraitKind,
            };
            info.CastlePos.m_iPosX = side.CastleX;
            info.CastlePos.m_iPosY = side.CastleY;
            Fill(info.CharName, side.Name);
            return info;
        }
    }
}
