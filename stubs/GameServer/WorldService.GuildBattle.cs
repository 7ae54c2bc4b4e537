// Stand-in for the game's servers: the guild's joint attacks and the guild suggested to an avatar
// in no guild. A member sets a gathering on another avatar's castle from the march window (its
// general, its soldiers, the minutes it gathers): its troop waits at its castle until the
// gathering's end, and the guild's members join it with marches to the leader's castle, where they
// wait, up to the soldiers the leader's guild building (kind 1300) takes at its level
// (building_detail's make count). At the end each troop sets out for the target and fights it as
// any march on a castle. It answers the guild's gatherings still gathering, their count, a
// gathering's troops, and the suggestion: the strongest guild the avatar may apply to.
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
        /// <summary>The territory's guild building, whose make count is the soldiers its avatar's gathering takes.</summary>
        const int GATHER_BUILDING = 1300;

        void OnGuildBattle()
        {
            On<GS_ALLYBATTLE_GATHER_SET_REQ>(ePACKET_ID.GS_ALLYBATTLE_GATHER_SET_REQ, GatherSet);
            OnEmpty(ePACKET_ID.GS_ALLYBATTLE_GATHER_LIST_REQ, (link, s) =>
            {
                List<GuildGathering> open = OpenGatherings(s.Avatar).ToList();
                link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_LIST_ACK, new GS_ALLYBATTLE_GATHER_LIST_ACK { cnt = open.Count }, open.Select(g => (object)GatherInfo(g)).ToArray());
            });
            OnEmpty(ePACKET_ID.GS_ALLYBATTLE_GATHER_COUNT_REQ, (link, s) =>
                link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_COUNT_ACK, new GS_ALLYBATTLE_GATHER_COUNT_ACK { count = OpenGatherings(s.Avatar).Count() }));
            On<GS_ALLYBATTLE_GATHER_MEMBER_REQ>(ePACKET_ID.GS_ALLYBATTLE_GATHER_MEMBER_REQ, (link, s, req) =>
            {
                GuildGathering gathering = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID)?.Gatherings.FirstOrDefault(g => g.ID == req.AllyBattleID);
                List<object> troops = gathering == null ? new List<object>() : Troops(gathering).Select(t =>
                {
                    BATTLE_INFO info = BattleInfo(t.avatar, t.march);
                    info.leader_id = gathering.LeaderCID;
                    return (object)info;
                }).ToList();
                link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_MEMBER_ACK, new GS_ALLYBATTLE_GATHER_MEMBER_ACK { cnt = troops.Count, isEnd = 1, maxSolNum = gathering?.GatherSolNum ?? 0 }, troops.ToArray());
            });
            OnEmpty(ePACKET_ID.GS_NEWGUILD_SUGGESTION_INFO_REQ, (link, s) =>
            {
                Guild guild = State.Guilds.Where(g => ApplyResult(s.Avatar, g) == NewGuildDefine.eNEWGUILD_RESULT.eNEWGUILD_RESULT_DONE)
                    .OrderByDescending(g => g.MilitaryPoint).ThenByDescending(g => g.Members.Count).FirstOrDefault();
                GS_NEWGUILD_SUGGESTION_INFO_ACK ack = new GS_NEWGUILD_SUGGESTION_INFO_ACK();
                ack.SuggestionInfo.i64GuildID = guild?.ID ?? 0;
                Fill(ack.SuggestionInfo.strGuildName, guild?.Name ?? string.Empty);
                Log("{0} is suggested {1}", s.Avatar?.Name, guild == null ? "no guild" : "guild " + guild.ID + " \"" + guild.Name + "\"");
                link.Send(ePACKET_ID.GS_NEWGUILD_SUGGESTION_INFO_ACK, ack);
            });
        }

        /// <summary>
        /// A gathering on another avatar's castle (not the guild's) with a free general of the
        /// avatar and its soldiers, no more than its guild building takes: its troop waits at its
        /// castle for the gathering's minutes.
        /// </summary>
        void GatherSet(GameLink link, Session s, GS_ALLYBATTLE_GATHER_SET_REQ req)
        {
            BATTLE_INFO info = req.battle_info;
            Avatar avatar = s.Avatar;
            Guild guild = avatar == null ? null : State.GuildOf(avatar.CID);
            Avatar target = Castles().FirstOrDefault(c => c.CID == info.target_id && c.CastleX == info.to_pos.m_iPosX && c.CastleY == info.to_pos.m_iPosY);
            Dictionary<int, int> soldiers = MarchSoldiers(info);
            General general = avatar?.Generals.FirstOrDefault(g => g.ID == info.gid);
            GS_ALLYBATTLE_GATHER_SET_ACK ack = new GS_ALLYBATTLE_GATHER_SET_ACK { result = WORLD_FAIL };
            if (guild == null || !avatar.HasCastle || target == null || State.GuildOf(target.CID) == guild || general == null || avatar.Marches.Any(m => m.GeneralID == general.ID)
                || soldiers.Count == 0 || soldiers.Values.Sum() > GatherSolNum(avatar) || !Holds(avatar, soldiers) || req.gather_minute <= 0)
            {
                Log("gathering of general {0} on castle {1}: in no guild, no such castle or general, the general away, or no soldiers, too many or more than held: refused", info.gid, info.target_id);
                link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_SET_ACK, ack);
                return;
            }
            if (avatar.Marches.Count >= Constant(MAX_MARCHES))
            {
                ack.result = MarchRefusal(eRESULT.ERR_TOO_MANY_ATTACK);
                link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_SET_ACK, ack);
                return;
            }
            long now = Now();
            GuildGathering gathering = new GuildGathering
            {
                ID = State.World.NextAllyBattleID++,
                LeaderCID = avatar.CID,
                TargetCID = target.CID,
                TargetX = target.CastleX,
                TargetY = target.CastleY,
                GatherMinute = req.gather_minute,
                EndTime = now + req.gather_minute * 60L,
                GatherSolNum = GatherSolNum(avatar),
            };
            guild.Gatherings.Add(gathering);
            TakeOut(avatar, soldiers);
            avatar.Marches.Add(new March
            {
                WarID = State.World.NextWarID++,
                GeneralID = general.ID,
                WarType = info.war_type,
                TargetID = target.CID,
                TargetType = (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE,
                FromX = avatar.CastleX,
                FromY = avatar.CastleY,
                ToX = target.CastleX,
                ToY = target.CastleY,
                StartTime = now,
                ArriveTime = gathering.EndTime,
                State = (int)WAR_STATE.STAY,
                Soldiers = soldiers,
                AllyBattleID = gathering.ID,
            });
            State.Save();
            Log("avatar {0} gathers guild {1} on {2}'s castle for {3} minutes: gathering {4}", avatar.CID, guild.ID, target.Name, gathering.GatherMinute, gathering.ID);
            ack.result = WORLD_OK;
            ack.general_kind = general.Kind;
            ack.gather_info = GatherInfo(gathering);
            link.Send(ePACKET_ID.GS_ALLYBATTLE_GATHER_SET_ACK, ack);
            SendWarList(link, avatar);
            SendSoldiers(link, avatar);
            StartMarchClock(link, avatar);
        }

        /// <summary>The gatherings of the avatar's guild that are still gathering.</summary>
        IEnumerable<GuildGathering> OpenGatherings(Avatar avatar)
        {
            Guild guild = avatar == null ? null : State.GuildOf(avatar.CID);
            return (guild?.Gatherings ?? new List<GuildGathering>()).Where(g => g.EndTime > Now());
        }

        /// <summary>The marches of the gathering, with their avatars, its leader's first.</summary>
        IEnumerable<(Avatar avatar, March march)> Troops(GuildGathering gathering) =>
            Castles().SelectMany(a => a.Marches.Where(m => m.AllyBattleID == gathering.ID).Select(m => (a, m))).OrderBy(t => t.a.CID != gathering.LeaderCID);

        /// <summary>The soldiers a gathering of the avatar takes: its guild building's make count at its level.</summary>
        int GatherSolNum(Avatar avatar) =>
            BuildingDetail(GATHER_BUILDING, avatar.Buildings.FirstOrDefault(b => b.Unique == GATHER_BUILDING)?.Level ?? 0)?.m_nMake_MAXCount ?? 0;

        /// <summary>
        /// The leader's castle of the gathering a march joins (by its id), as a unit to march to,
        /// while it gathers, the avatar not in it yet, with room for the march's soldiers; null for
        /// none.
        /// </summary>
        WorldUnit GatheringPlace(Avatar avatar, BATTLE_INFO info)
        {
            GuildGathering gathering = info.allybattle_id == 0 ? null : OpenGatherings(avatar).FirstOrDefault(g => g.ID == info.allybattle_id);
            Avatar leader = gathering == null || Troops(gathering).Any(t => t.avatar == avatar) ? null : State.FindAvatar(gathering.LeaderCID);
            if (leader == null || Troops(gathering).Sum(t => t.march.Soldiers.Values.Sum()) + MarchSoldiers(info).Values.Sum() > gathering.GatherSolNum)
                return null;
            return new WorldUnit { ID = leader.CID, Type = (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE, X = leader.CastleX, Y = leader.CastleY };
        }

        /// <summary>
        /// A troop of a gathering: one that reached the leader's castle waits there until the
        /// gathering's end; one waiting when the end has come sets out for the target. False for
        /// any other march, and for one on its way to the target (fought as any march on a castle).
        /// </summary>
        bool Gathered(GameLink link, Avatar avatar, March march, long now)
        {
            GuildGathering gathering = march.AllyBattleID == 0 ? null : State.Guilds.SelectMany(g => g.Gatherings).FirstOrDefault(g => g.ID == march.AllyBattleID);
            if (gathering == null || march.State == (int)WAR_STATE.LEAVE && march.TargetID == gathering.TargetCID)
                return false;
            if (march.State == (int)WAR_STATE.LEAVE)
            {
                march.State = (int)WAR_STATE.STAY;
                march.ArriveTime = gathering.EndTime;
            }
            else
            {
                march.State = (int)WAR_STATE.LEAVE;
                march.TargetID = gathering.TargetCID;
                march.ToX = gathering.TargetX;
                march.ToY = gathering.TargetY;
                march.StartTime = now;
                march.ArriveTime = now + MoveSeconds(march);
            }
            State.Save();
            Log("avatar {0}'s march {1} of gathering {2}: {3}", avatar.CID, march.WarID, gathering.ID, march.State == (int)WAR_STATE.STAY ? "waits at the leader's castle" : "sets out for the target");
            SendWarList(link, avatar);
            return true;
        }

        /// <summary>The gathering as the guild battle window and the march window read it.</summary>
        ALLYBATTLE_GATHER_GS GatherInfo(GuildGathering gathering)
        {
            Avatar leader = State.FindAvatar(gathering.LeaderCID);
            Avatar target = State.FindAvatar(gathering.TargetCID);
            Guild guild = State.GuildOf(leader.CID);
            Guild targetGuild = State.GuildOf(gathering.TargetCID);
            List<(Avatar avatar, March march)> troops = Troops(gathering).ToList();
            int soldiers = troops.Sum(t => t.march.Soldiers.Values.Sum());
            ALLYBATTLE_GATHER_GS info = new ALLYBATTLE_GATHER_GS
            {
                AllyBattleID = gathering.ID,
                AttackCharID = leader.CID,
                AttackPosX = leader.CastleX,
                AttackPosY = leader.CastleY,
                AttackUserNum = troops.Count,
                AttackSolNum = soldiers,
                AttackGovernMentLv = leader.Level,
                TargetID = gathering.TargetCID,
                TargetUnique = gathering.TargetCID,
                TargetGuildID = targetGuild?.ID ?? 0,
                TargetPos_X = gathering.TargetX,
                TargetPos_Y = gathering.TargetY,
                TargetGovernMentLv = target?.Level ?? 0,
                GatherMinute = gathering.GatherMinute,
                GatherEndTime = gathering.EndTime,
                GatherSolNum = gathering.GatherSolNum,
                CurHaveSolNum = soldiers,
                PortraitCharKind = leader.CharKind,
            };
            Fill(info.AttackName, leader.Name);
            Fill(info.AttackGuildSubName, guild?.ShortName ?? string.Empty);
            Fill(info.AttackGuildName, guild?.Name ?? string.Empty);
            Fill(info.TargetName, target?.Name ?? string.Empty);
            Fill(info.TargetGuildSubName, targetGuild?.ShortName ?? string.Empty);
            Fill(info.TargetGuildName, targetGuild?.Name ?? string.Empty);
            return info;
        }
    }
}
