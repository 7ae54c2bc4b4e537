// Stand-in for the game's servers: the territory's own jobs on the avatar's buildings and items.
// A building is added on an empty cell of its kind's cell type (building_kind) once the
// conditions and costs of its level 1 (building_detail) are met; it is built, upgraded or pulled
// down over the time the table gives (a tenth of its level's time to pull down), or at once for
// gold (common_constant's GOLD_ONE_MINIT seconds a gold, INSTANT_BUILDING_COMPLETION to upgrade,
// BUILDING_DELETE_NOW to pull down), and a work in its last SET_INSTANTLY_CONSTRUCT_TIME minutes
// is finished free when the player asks.
// While the avatar is in the territory, the works whose time is over are finished a second after
// and the client is told (GS_BUILDING_DATA_NFY, GS_BUILDING_DELETE_NFY). A building that makes a
// resource (make type 3) has it ready again as long after each harvest as its level took to
// build. Items taken or given are sent again whole (GS_ITEM_RELOAD_USER_NFY).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The territory's answers read 0 as done.
        const int TERRITORY_OK = 0;
        const int TERRITORY_FAIL = 1;

        // Building.Status: at rest, being built, being pulled down, being upgraded (the client's eBUILDSTATUS).
        const byte BUILD_REST = 0;
        const byte BUILD_NEW = 1;
        const byte BUILD_DESTROY = 2;
        const byte BUILD_UPGRADE = 3;

        // Building_Detail.m_nMake_Type of a building whose resource is harvested.
        const int MAKE_HARVEST = 3;

        // USE_GOLD_REQ's ui8UstType: a building's work.
        const byte GOLD_USE_BUILDING = 1;

        readonly Dictionary<GameLink, Timer> m_TerritoryTimers = new Dictionary<GameLink, Timer>();

        void OnTerritory()
        {
            // The territory's first frame: the areas the avatar opened and the work slots its
            // buildings at work take are told, and the works whose
            // time is over from now on are finished while the connection lasts (after what the
            // content limits' handler sends).
            Action<GameLink, Session, PROTOCOL.NkDeserializePacket> entered = m_Handlers[(int)ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY];
            m_Handlers[(int)ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY] = (link, s, packet) =>
            {
                entered(link, s, packet);
                if (s.Avatar != null && s.Avatar.OpenAreas.Count > 0)
                    SendOpenAreas(link, s.Avatar);
                if (s.Avatar != null)
                    SendWorkCells(link, s.Avatar);
                WatchWorks(link, s);
            };

            OnTraining();
            On<GS_TERRITORY_ADD_BUILDING_REQ>(ePACKET_ID.GS_TERRITORY_ADD_BUILDING_REQ, AddBuilding);
            On<GS_TERRITORY_BUILDING_UPGRADE_REQ>(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_REQ, UpgradeBuilding);
            On<GS_TERRITORY_BUILDING_DELETE_REQ>(ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_REQ, DeleteBuilding);
            On<GS_TERRITORY_FREE_COMPLETE_REQ>(ePACKET_ID.GS_TERRITORY_FREE_COMPLETE_REQ, FreeComplete);
            On<GS_TERRITORY_USE_GOLD_REQ>(ePACKET_ID.GS_TERRITORY_USE_GOLD_REQ, UseGold);
            On<GS_TERRITORY_HARVEST_REQ>(ePACKET_ID.GS_TERRITORY_HARVEST_REQ, Harvest);
            On<GS_TERRITORY_RESOURCE_EXPANSION_REQ>(ePACKET_ID.GS_TERRITORY_RESOURCE_EXPANSION_REQ, Expand);
            On<GS_TERRITORY_BUY_RESOURCE_REQ>(ePACKET_ID.GS_TERRITORY_BUY_RESOURCE_REQ, BuyResource);
            On<GS_RESEARCH_WORK_START_REQ>(ePACKET_ID.GS_RESEARCH_WORK_START_REQ, StartResearch);
            On<GS_RESEARCH_WORK_COMPLETE_REQ>(ePACKET_ID.GS_RESEARCH_WORK_COMPLETE_REQ, (link, s, req) => CompleteResearch(link, s, req.i64ResearchIDX, false));
            On<GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ>(ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ, (link, s, req) => CompleteResearch(link, s, req.i64ResearchIDX, true));
        }

        /// <summary>
        /// A research of the staff office started at its next level (staffoffice_detail): the
        /// office standing at the level's building condition, the researches it needs done, its
        /// items paid; it is done after the level's time.
        /// </summary>
        void StartResearch(GameLink link, Session s, GS_RESEARCH_WORK_START_REQ req)
        {
            GS_RESEARCH_WORK_START_ACK ack = new GS_RESEARCH_WORK_START_ACK { i32Result = TERRITORY_FAIL, i64ResearchIDX = req.i64ResearchIDX, i64GeneralID = req.i64GeneralID };
            Avatar avatar = s.Avatar;
            int level = (avatar?.Researches.FirstOrDefault(r => r.Index == req.i64ResearchIDX)?.Level ?? 0) + 1;
            STAFF_OFFICE_DETAIL detail = ResearchDetail(req.i64ResearchIDX, level);
            string refusal = avatar == null || detail == null ? "no such research level"
                : avatar.ResearchWork != null ? "a research is at work"
                : detail.NEED_BUILDING_IDX > 0 && !avatar.Buildings.Any(b => b.Unique == detail.NEED_BUILDING_IDX && b.Level >= detail.NEED_BUILDING_LEVEL && b.Status != BUILD_NEW) ? "the building it needs is missing"
                : null;
            for (int i = 0; refusal == null && i < detail.NEED_RESEARCH_IDX.Length; i++)
            {
                long need = detail.NEED_RESEARCH_IDX[i];
                if (need > 0 && (avatar.Researches.FirstOrDefault(r => r.Index == need)?.Level ?? 0) < detail.NEED_RESEARCH_LEVEL[i])
                    refusal = string.Format("research {0} of level {1} is missing", need, detail.NEED_RESEARCH_LEVEL[i]);
            }
            for (int i = 0; refusal == null && i < detail.NEED_ITEM_UNIQUE.Length; i++)
            {
                if (detail.NEED_ITEM_CNT[i] > 0 && ItemCount(avatar, detail.NEED_ITEM_UNIQUE[i]) < detail.NEED_ITEM_CNT[i])
                    refusal = string.Format("not enough of item {0}", detail.NEED_ITEM_UNIQUE[i]);
            }
            if (refusal != null)
            {
                Log("research {0}: {1}: refused", req.i64ResearchIDX, refusal);
                link.Send(ePACKET_ID.GS_RESEARCH_WORK_START_ACK, ack);
                return;
            }
            for (int i = 0; i < detail.NEED_ITEM_UNIQUE.Length; i++)
            {
                if (detail.NEED_ITEM_CNT[i] > 0)
                    TakeItem(avatar, detail.NEED_ITEM_UNIQUE[i], detail.NEED_ITEM_CNT[i]);
            }
            avatar.ResearchWork = new Research { Index = req.i64ResearchIDX, Level = level, CompleteTime = Now() + detail.TIME, GeneralID = req.i64GeneralID };
            State.Save();
            Log("avatar {0} researches {1} to level {2} ({3} s)", avatar.CID, req.i64ResearchIDX, level, detail.TIME);
            ack.i32Result = TERRITORY_OK;
            ack.i32ResearchLevel = level;
            ack.i64CompleteTime = avatar.ResearchWork.CompleteTime;
            link.Send(ePACKET_ID.GS_RESEARCH_WORK_START_ACK, ack);
            SendItems(link, avatar);
        }

        /// <summary>
        /// The research at work done: once its time is over, or at once for a gold each
        /// TIME_RESOURCE_RATION seconds it has left.
        /// </summary>
        void CompleteResearch(GameLink link, Session s, long index, bool now)
        {
            ePACKET_ID answer = now ? ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK : ePACKET_ID.GS_RESEARCH_WORK_COMPLETE_ACK;
            Avatar avatar = s.Avatar;
            Research work = avatar?.ResearchWork;
            long left = work == null ? 0 : Math.Max(0, work.CompleteTime - Now());
            long gold = now ? left / Math.Max(1, CommonConstant("TIME_RESOURCE_RATION")) : 0;
            string refusal = work == null || work.Index != index ? "no such research at work"
                : !now && left > 0 ? "its time is not over"
                : ItemCount(avatar, GOLD_UNIQUE) < gold ? "not enough gold"
                : null;
            if (refusal != null)
            {
                Log("finishing research {0}: {1}: refused", index, refusal);
                link.Send(answer, ResearchDone(TERRITORY_FAIL, index, 0, 0, now));
                return;
            }
            TakeItem(avatar, GOLD_UNIQUE, gold);
            Research done = avatar.Researches.FirstOrDefault(r => r.Index == index);
            if (done == null)
                avatar.Researches.Add(done = new Research { Index = index });
            done.Level = work.Level;
            avatar.ResearchWork = null;
            State.Save();
            Log("avatar {0}: research {1} done at level {2}", avatar.CID, index, done.Level);
            link.Send(answer, ResearchDone(TERRITORY_OK, index, done.Level, work.GeneralID, now));
            if (gold > 0)
                SendItems(link, avatar);
        }

        static object ResearchDone(int result, long index, int level, long general, bool now) => now
            ? (object)new GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_ACK { i32Result = result, i64ResearchIDX = index, i32ResearchLevel = level, i64GeneralID = general }
            : new GS_RESEARCH_WORK_COMPLETE_ACK { i32Result = result, i64ResearchIDX = index, i32ResearchLevel = level, i64GeneralID = general };

        STAFF_OFFICE_DETAIL ResearchDetail(long index, int level) =>
            Table("staffoffice/staffoffice_detail", row => { STAFF_OFFICE_DETAIL detail = new STAFF_OFFICE_DETAIL(); detail.SetData(row); return detail; })
                .FirstOrDefault(d => d.RESEARCH_IDX == index && d.LEVEL == level);

        // GS_TERRITORY_BUY_RESOURCE_REQ's m_nPACKET_ID: the task the resources were short for
        // (MsgBox_BuyResource_Dlg.Set_Tasking's callers), done once they are bought.
        const int TASK_ADD_BUILDING = 50015;
        const int TASK_UPGRADE_BUILDING = 50021;
        const int TASK_TRAINING = 50023;

        /// <summary>
        /// Resources bought with gold: each the gold of guildbuilding_warehouse's row for it (its
        /// gold a block of its count, a block begun paid whole); then the task they were short for.
        /// </summary>
        void BuyResource(GameLink link, Session s, GS_TERRITORY_BUY_RESOURCE_REQ req)
        {
            GS_TERRITORY_BUY_RESOURCE_ACK ack = new GS_TERRITORY_BUY_RESOURCE_ACK
            {
                i32Result = TERRITORY_FAIL,
                m_nPACKET_ID = req.m_nPACKET_ID,
                m_i32CellPos = req.m_i32CellPos,
                i32Building_Unique = req.i32Building_Unique,
                m_ui8NowState = req.m_ui8NowState,
                m_i32SolKind = req.m_i32SolKind,
                m_i32Sol_Num = req.m_i32Sol_Num,
                m_i64Work_GeneralID = req.m_i64Work_GeneralID,
                m_i64ResearchIDX = req.m_i64ResearchIDX,
                m_bIsOnProcess = req.m_bIsOnProcess,
            };
            Avatar avatar = s.Avatar;
            List<NrDataGuildBuildingWareHouse> rates = Table("guildbuilding/guildbuilding_warehouse", row => { NrDataGuildBuildingWareHouse rate = new NrDataGuildBuildingWareHouse(); rate.SetData(row); return rate; }).ToList();
            long gold = 0;
            string refusal = avatar == null ? "no avatar" : null;
            for (int i = 0; refusal == null && i < req.m_alItemUnique.Length; i++)
            {
                if (req.m_anItemNum[i] <= 0)
                    continue;
                NrDataGuildBuildingWareHouse rate = rates.FirstOrDefault(r => r.m_nResourceType == req.m_alItemUnique[i]);
                if (rate == null || rate.m_nResourceNum_Value <= 0)
                    refusal = string.Format("item {0} is no resource sold", req.m_alItemUnique[i]);
                else
                    gold += (long)Math.Ceiling((double)req.m_anItemNum[i] / rate.m_nResourceNum_Value) * rate.m_nGoldCost;
            }
            if (refusal == null && ItemCount(avatar, GOLD_UNIQUE) < gold)
                refusal = "not enough gold";
            if (refusal != null)
            {
                Log("buying resources: {0}: refused", refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_BUY_RESOURCE_ACK, ack);
                return;
            }
            TakeItem(avatar, GOLD_UNIQUE, gold);
            for (int i = 0; i < req.m_alItemUnique.Length; i++)
            {
                if (req.m_anItemNum[i] > 0)
                {
                    AddItem(avatar, req.m_alItemUnique[i], req.m_anItemNum[i]);
                    ack.m_alItemUnique[i] = req.m_alItemUnique[i];
                    ack.m_anItemNum[i] = req.m_anItemNum[i];
                }
            }
            State.Save();
            Log("avatar {0} buys resources for {1} gold", avatar.CID, gold);
            ack.i32Result = TERRITORY_OK;
            link.Send(ePACKET_ID.GS_TERRITORY_BUY_RESOURCE_ACK, ack);
            SendItems(link, avatar);
            if (req.m_nPACKET_ID == TASK_ADD_BUILDING)
                AddBuilding(link, s, new GS_TERRITORY_ADD_BUILDING_REQ { i32Cellpos = req.m_i32CellPos, i32Building_Unique = req.i32Building_Unique, ui8NowBuild = req.m_ui8NowState });
            else if (req.m_nPACKET_ID == TASK_UPGRADE_BUILDING)
                UpgradeBuilding(link, s, new GS_TERRITORY_BUILDING_UPGRADE_REQ
                {
                    i32Cellpos = req.m_i32CellPos,
                    i32Building_Unique = req.i32Building_Unique,
                    i32BuildingLevel = avatar.Buildings.FirstOrDefault(b => b.Cell == req.m_i32CellPos)?.Level ?? 0,
                    ui8NowUpgrade = req.m_ui8NowState,
                    i64WorkGeneralID = req.m_i64Work_GeneralID,
                });
            else if (req.m_nPACKET_ID == TASK_TRAINING)
                StartTraining(link, s, new GS_TERRITORY_CONSCRIPTION_START_REQ { i32Cellpos = req.m_i32CellPos, i32Building_Unique = req.i32Building_Unique, i32SolKind = req.m_i32SolKind, i32Sol_Num = req.m_i32Sol_Num, ui8NowGetSol = req.m_ui8NowState, i64WorkGeneralID = req.m_i64Work_GeneralID });
            else if (req.m_nPACKET_ID == (int)ePACKET_ID.GAME_MEDI_BUY_REQ)
                BuyCure(link, s, WoundedCure(avatar, req.m_ui8NowState, req.m_i32CellPos));
            else if (req.m_nPACKET_ID == (int)ePACKET_ID.GS_RESEARCH_WORK_START_REQ)
                StartResearch(link, s, new GS_RESEARCH_WORK_START_REQ { i64ResearchIDX = req.m_i64ResearchIDX, i64GeneralID = req.m_i64Work_GeneralID });
            else if (req.m_nPACKET_ID == (int)ePACKET_ID.GS_IMMEDIATE_RESEARCH_WORK_COMPLETE_REQ)
                CompleteResearch(link, s, req.m_i64ResearchIDX, true);
            else if (req.m_nPACKET_ID != 0)
                Log("buying resources: task {0} is not done here", req.m_nPACKET_ID);
        }

        /// <summary>
        /// A sealed area opened, once the castle (cell 1) has the area's level, for the area's
        /// items; the client keeps the areas opened as its char details 5 + area (over 0: open).
        /// </summary>
        void Expand(GameLink link, Session s, GS_TERRITORY_RESOURCE_EXPANSION_REQ req)
        {
            GS_TERRITORY_RESOURCE_EXPANSION_ACK ack = new GS_TERRITORY_RESOURCE_EXPANSION_ACK { i32Expansion_Index = req.i32SealIndex, i32Result = TERRITORY_FAIL };
            Avatar avatar = s.Avatar;
            Territory_Expansion area = TerritoryExpansions().FirstOrDefault(e => e.m_i32Index == req.i32SealIndex);
            string refusal = avatar == null || area == null ? "no such area"
                : avatar.OpenAreas.Contains(area.m_i32Index) ? "the area is open"
                : (avatar.Buildings.FirstOrDefault(b => b.Cell == 1)?.Level ?? 0) < area.m_i32LimitLV ? "the castle's level is too low"
                : null;
            for (int i = 0; refusal == null && i < area.m_alNeedItemUnique.Length; i++)
            {
                if (area.m_anNeedItemNum[i] > 0 && ItemCount(avatar, area.m_alNeedItemUnique[i]) < area.m_anNeedItemNum[i])
                    refusal = string.Format("not enough of item {0}", area.m_alNeedItemUnique[i]);
            }
            if (refusal != null)
            {
                Log("opening area {0}: {1}: refused", req.i32SealIndex, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_RESOURCE_EXPANSION_ACK, ack);
                return;
            }
            for (int i = 0; i < area.m_alNeedItemUnique.Length; i++)
            {
                if (area.m_anNeedItemNum[i] > 0)
                    TakeItem(avatar, area.m_alNeedItemUnique[i], area.m_anNeedItemNum[i]);
            }
            avatar.OpenAreas.Add(area.m_i32Index);
            State.Save();
            Log("avatar {0} opens area {1}", avatar.CID, area.m_i32Index);
            SendItems(link, avatar);
            SendOpenAreas(link, avatar);
            ack.i32Result = TERRITORY_OK;
            ack.lItemUnique = area.m_alNeedItemUnique[0];
            link.Send(ePACKET_ID.GS_TERRITORY_RESOURCE_EXPANSION_ACK, ack);
        }

        /// <summary>The areas the avatar has opened, as the client's char details 5 + area.</summary>
        void SendOpenAreas(GameLink link, Avatar avatar)
        {
            link.Send(ePACKET_ID.GS_CHAR_DETAIL_INFO_NFY, new GS_CHAR_DETAIL_INFO_NFY { server_time = Now(), ui8Count = (byte)avatar.OpenAreas.Count },
                avatar.OpenAreas.Select(a => (object)new CHAR_DETAIL_INFO { i32DetailType = 5 + a, i64DetailValue = 1 }).ToArray());
        }

        void AddBuilding(GameLink link, Session s, GS_TERRITORY_ADD_BUILDING_REQ req)
        {
            GS_TERRITORY_ADD_BUILDING_ACK ack = new GS_TERRITORY_ADD_BUILDING_ACK { i32Building_Unique = req.i32Building_Unique, i32Cellpos = req.i32Cellpos, i32Result = TERRITORY_FAIL };
            Avatar avatar = s.Avatar;
            Territory_Cell cell = TerritoryCells().FirstOrDefault(c => c.m_i32Cell_Index == req.i32Cellpos);
            Building_Kind kind = BuildingKinds().FirstOrDefault(k => k.m_i32Index == req.i32Building_Unique);
            Building_Detail level = BuildingDetail(req.i32Building_Unique, 1);
            string refusal = avatar == null ? "no avatar"
                : cell == null || kind == null || level == null ? "no such cell, kind or level 1"
                : kind.m_nCell_Type != cell.m_i16Cell_Type ? "the kind is not of the cell's type"
                : avatar.Buildings.Any(b => b.Cell == cell.m_i32Cell_Index) ? "the cell is taken"
                : !CellOpen(avatar, cell.m_i32Cell_Index) ? "the cell is sealed"
                : Unmet(avatar, level);
            long gold = req.ui8NowBuild == 1 ? GoldFor(level.m_lBuild_Time) : 0;
            if (refusal == null && ItemCount(avatar, GOLD_UNIQUE) < gold)
                refusal = "not enough gold";
            if (refusal != null)
            {
                Log("building {0} on cell {1}: {2}: refused", req.i32Building_Unique, req.i32Cellpos, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_ADD_BUILDING_ACK, ack);
                return;
            }

            long now = Now();
            PayCosts(avatar, level);
            TakeItem(avatar, GOLD_UNIQUE, gold);
            Building building = new Building { ID = State.NextBuildingID++, Unique = kind.m_i32Index, Cell = cell.m_i32Cell_Index, Level = 1, Status = BUILD_NEW, BuildEnd = now + level.m_lBuild_Time };
            building.WorkPos = FreeWorkPos(avatar);
            avatar.Buildings.Add(building);
            State.Save();
            Log("avatar {0} builds {1} on cell {2} ({3} s)", avatar.CID, building.Unique, building.Cell, req.ui8NowBuild == 1 ? 0 : level.m_lBuild_Time);

            ack.i32Result = TERRITORY_OK;
            ack.i32WorkPos = building.WorkPos;
            ack.i64BuildingID = building.ID;
            ack.i64CharID = avatar.CID;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_ADD_BUILDING_ACK, ack);
            SendItems(link, avatar);
            if (req.ui8NowBuild == 1 || level.m_lBuild_Time <= 0)
                FinishWork(link, avatar, building);
        }

        void UpgradeBuilding(GameLink link, Session s, GS_TERRITORY_BUILDING_UPGRADE_REQ req)
        {
            GS_TERRITORY_BUILDING_UPGRADE_ACK ack = new GS_TERRITORY_BUILDING_UPGRADE_ACK { i32Cellpos = req.i32Cellpos, i32Result = TERRITORY_FAIL, i32WorkPos = -1, i64WorkGeneralID = req.i64WorkGeneralID };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos);
            Building_Detail next = building == null ? null : BuildingDetail(building.Unique, building.Level + 1);
            string refusal = building == null ? "no building there"
                : building.Status != BUILD_REST ? "the building is at work"
                : next == null ? "no next level"
                : Unmet(avatar, next);
            long gold = req.ui8NowUpgrade == 1 && next != null ? GoldFor(next.m_lBuild_Time, "INSTANT_BUILDING_COMPLETION") : 0;
            if (refusal == null && ItemCount(avatar, GOLD_UNIQUE) < gold)
                refusal = "not enough gold";
            if (refusal != null)
            {
                Log("upgrade on cell {0}: {1}: refused", req.i32Cellpos, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_ACK, ack);
                return;
            }

            long now = Now();
            PayCosts(avatar, next);
            TakeItem(avatar, GOLD_UNIQUE, gold);
            building.Status = BUILD_UPGRADE;
            building.BuildEnd = now + next.m_lBuild_Time;
            building.WorkGeneralID = req.i64WorkGeneralID;
            building.WorkPos = FreeWorkPos(avatar);
            State.Save();
            Log("avatar {0} upgrades building {1} on cell {2} to level {3} ({4} s)", avatar.CID, building.Unique, building.Cell, building.Level + 1, req.ui8NowUpgrade == 1 ? 0 : next.m_lBuild_Time);

            ack.i32Result = TERRITORY_OK;
            ack.i32WorkPos = building.WorkPos;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_UPGRADE_ACK, ack);
            SendItems(link, avatar);
            if (req.ui8NowUpgrade == 1 || next.m_lBuild_Time <= 0)
                FinishWork(link, avatar, building);
        }

        void DeleteBuilding(GameLink link, Session s, GS_TERRITORY_BUILDING_DELETE_REQ req)
        {
            GS_TERRITORY_BUILDING_DELETE_ACK ack = new GS_TERRITORY_BUILDING_DELETE_ACK { i32Result = TERRITORY_FAIL, i32Work_Type = BUILD_DESTROY };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.ID == req.i64BuildingID && b.Cell == req.i32Cellpos);
            Building_Kind kind = building == null ? null : BuildingKinds().FirstOrDefault(k => k.m_i32Index == building.Unique);
            long time = building == null ? 0 : Math.Max(1, (BuildingDetail(building.Unique, building.Level)?.m_lBuild_Time ?? 0) / 10);
            long gold = req.ui8NowDelete == 1 ? Math.Max(1, (long)Math.Ceiling((double)time / Math.Max(1, CommonConstant("BUILDING_DELETE_NOW")))) : 0;
            string refusal = building == null ? "no such building there"
                : building.Status != BUILD_REST ? "the building is at work"
                : kind == null || kind.m_i16IsDelete == 0 ? "its kind cannot be pulled down"
                : building.AssignGeneralID > 0 || building.MakeNum > 0 ? "a general or a making is in it"
                : ItemCount(avatar, GOLD_UNIQUE) < gold ? "not enough gold"
                : null;
            if (refusal != null)
            {
                Log("pulling down building {0}: {1}: refused", req.i64BuildingID, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_ACK, ack);
                return;
            }

            long now = Now();
            TakeItem(avatar, GOLD_UNIQUE, gold);
            building.Status = BUILD_DESTROY;
            building.BuildEnd = now + time;
            State.Save();
            Log("avatar {0} pulls down building {1} on cell {2} ({3} s)", avatar.CID, building.Unique, building.Cell, req.ui8NowDelete == 1 ? 0 : time);

            ack.i32Result = TERRITORY_OK;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_DELETE_ACK, ack);
            if (gold > 0)
                SendItems(link, avatar);
            if (req.ui8NowDelete == 1)
                FinishWork(link, avatar, building);
        }

        /// <summary>A work in its last free minutes is finished when the player asks.</summary>
        void FreeComplete(GameLink link, Session s, GS_TERRITORY_FREE_COMPLETE_REQ req)
        {
            GS_TERRITORY_FREE_COMPLETE_ACK ack = new GS_TERRITORY_FREE_COMPLETE_ACK { i32Result = TERRITORY_FAIL, i32WorkPos = -1 };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos && b.Unique == req.i32Building_Unique);
            long now = Now();
            string refusal = building == null ? "no such building there"
                : building.Status == BUILD_REST ? "the building is not at work"
                : building.BuildEnd - now > CommonConstant("SET_INSTANTLY_CONSTRUCT_TIME") * 60L ? "more time left than is finished free"
                : null;
            if (refusal != null)
            {
                Log("free finish on cell {0}: {1}: refused", req.i32Cellpos, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_FREE_COMPLETE_ACK, ack);
                return;
            }
            ack.i32Result = TERRITORY_OK;
            ack.i32WorkPos = building.WorkPos;
            ack.i64CharID = avatar.CID;
            ack.i64Work_GeneralID = building.WorkGeneralID;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_FREE_COMPLETE_ACK, ack);
            FinishWork(link, avatar, building);
        }

        /// <summary>A building's work finished at once, for a gold each GOLD_ONE_MINIT seconds of the time it has left.</summary>
        void UseGold(GameLink link, Session s, GS_TERRITORY_USE_GOLD_REQ req)
        {
            GS_TERRITORY_USE_GOLD_ACK ack = new GS_TERRITORY_USE_GOLD_ACK { i32Result = TERRITORY_FAIL, i32Work_Type = req.ui8UstType };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos);
            long now = Now();
            long gold = building == null ? 0 : GoldFor(building.BuildEnd - now);
            string refusal = building == null ? "no building there"
                : req.ui8UstType != GOLD_USE_BUILDING ? "no such work to finish"
                : building.Status == BUILD_REST ? "the building is not at work"
                : ItemCount(avatar, GOLD_UNIQUE) < gold ? "not enough gold"
                : null;
            if (refusal != null)
            {
                Log("gold finish on cell {0}: {1}: refused", req.i32Cellpos, refusal);
                link.Send(ePACKET_ID.GS_TERRITORY_USE_GOLD_ACK, ack);
                return;
            }
            TakeItem(avatar, GOLD_UNIQUE, gold);
            Log("avatar {0} finishes the work of building {1} for {2} gold", avatar.CID, building.Unique, gold);
            ack.i32Result = TERRITORY_OK;
            ack.i64CharID = avatar.CID;
            ack.i64Work_GeneralID = building.WorkGeneralID;
            ack.i32Work_Value = (int)gold;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_USE_GOLD_ACK, ack);
            SendItems(link, avatar);
            FinishWork(link, avatar, building);
        }

        /// <summary>A resource building's harvest, once it is ready: its level's make count of its resource.</summary>
        void Harvest(GameLink link, Session s, GS_TERRITORY_HARVEST_REQ req)
        {
            GS_TERRITORY_HARVEST_ACK ack = new GS_TERRITORY_HARVEST_ACK { i32Result = TERRITORY_FAIL };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos && b.Unique == req.i32Building_Unique);
            Building_Detail level = building == null ? null : BuildingDetail(building.Unique, building.Level);
            long now = Now();
            string refusal = level == null ? "no such building there"
                : level.m_nMake_Type != MAKE_HARVEST ? "it makes nothing to harvest"
                : building.Status == BUILD_NEW || building.Status == BUILD_DESTROY ? "it is not standing"
                : building.CollectEnd > now ? "not ready yet"
                : null;
            if (refusal != null)
            {
                Log("harvest on cell {0}: {1}: refused", req.i32Cellpos, refusal);
                if (building != null)
                    ack.Building = BuildingInfo(building, now);
                link.Send(ePACKET_ID.GS_TERRITORY_HARVEST_ACK, ack);
                return;
            }
            AddItem(avatar, level.m_lMake_Index, level.m_nMake_Count);
            building.LastCollect = now;
            building.CollectEnd = now + Math.Max(1, level.m_lBuild_Time);
            State.Save();
            Log("avatar {0} harvests {1} of {2} from cell {3}", avatar.CID, level.m_nMake_Count, level.m_lMake_Index, building.Cell);
            ack.i32Result = TERRITORY_OK;
            ack.i64ItemUnique = level.m_lMake_Index;
            ack.i32ItemNum = level.m_nMake_Count;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_HARVEST_ACK, ack);
            SendItems(link, avatar);
        }

        /// <summary>
        /// Ends the building's work: a building built or upgraded rests at its new level (a resource
        /// building's first harvest ready after its level's time), one pulled down is gone.
        /// </summary>
        void FinishWork(GameLink link, Avatar avatar, Building building)
        {
            long now = Now();
            byte before = building.Status;
            building.WorkPos = -1;
            if (before == BUILD_DESTROY)
            {
                avatar.Buildings.Remove(building);
                State.Save();
                Log("avatar {0}: building {1} on cell {2} pulled down", avatar.CID, building.Unique, building.Cell);
                link.Send(ePACKET_ID.GS_BUILDING_DELETE_NFY, new GS_BUILDING_DELETE_NFY
                {
                    i32Result = TERRITORY_OK,
                    i64BuildingID = building.ID,
                    i32BuildingUnique = building.Unique,
                    i32Cellpos = building.Cell,
                    i32Level = building.Level,
                });
                return;
            }
            if (before == BUILD_UPGRADE)
                building.Level++;
            building.Status = BUILD_REST;
            building.BuildEnd = 0;
            building.WorkGeneralID = 0;
            Building_Detail level = BuildingDetail(building.Unique, building.Level);
            if (level != null && level.m_nMake_Type == MAKE_HARVEST && before == BUILD_NEW)
                building.CollectEnd = now + Math.Max(1, level.m_lBuild_Time);
            State.Save();
            Log("avatar {0}: building {1} on cell {2} done at level {3}", avatar.CID, building.Unique, building.Cell, building.Level);
            link.Send(ePACKET_ID.GS_BUILDING_DATA_NFY, new GS_BUILDING_DATA_NFY { i32Result = TERRITORY_OK, ui8BeforStatus = before, Building = BuildingInfo(building, now) });
        }

        /// <summary>Each second while the connection lasts, the works of the avatar whose time is over are finished.</summary>
        void WatchWorks(GameLink link, Session s)
        {
            if (m_TerritoryTimers.ContainsKey(link))
                return;
            Timer timer = null;
            timer = new Timer(_ =>
            {
                try
                {
                    lock (State)
                    {
                        Avatar avatar = s.Avatar;
                        long now = Now();
                        foreach (Building building in avatar?.Buildings.Where(b => b.Status != BUILD_REST && b.BuildEnd <= now).ToList() ?? new List<Building>())
                            FinishWork(link, avatar, building);
                    }
                }
                catch (Exception e) when (e is ObjectDisposedException || e is System.IO.IOException || e is SocketException)
                {
                    lock (m_TerritoryTimers)
                        m_TerritoryTimers.Remove(link);
                    timer.Dispose();
                }
            });
            lock (m_TerritoryTimers)
                m_TerritoryTimers[link] = timer;
            timer.Change(1000, 1000);
        }

        /// <summary>The lowest of the territory's six work slots no other building's work takes; -1 when all are taken.</summary>
        static int FreeWorkPos(Avatar avatar)
        {
            for (int pos = 0; pos < 6; pos++)
            {
                if (avatar.Buildings.All(b => b.WorkPos != pos))
                    return pos;
            }
            return -1;
        }

        /// <summary>The work slots the avatar's buildings at work take (GS_TERRITORY_WORKCELL_DATA_NFY: the slot and its cell).</summary>
        void SendWorkCells(GameLink link, Avatar avatar)
        {
            foreach (Building building in avatar.Buildings.Where(b => b.WorkPos >= 0))
                link.Send(ePACKET_ID.GS_TERRITORY_WORKCELL_DATA_NFY, new GS_TERRITORY_WORKCELL_DATA_NFY { i32WorkType = building.WorkPos, i32WorkCell = building.Cell });
        }

        /// <summary>Why the avatar cannot have the level: a condition building missing, or a cost it cannot pay; null when it can.</summary>
        string Unmet(Avatar avatar, Building_Detail level)
        {
            for (int i = 0; i < level.m_i32Build_Condition_BDIndex.Length; i++)
            {
                int kind = level.m_i32Build_Condition_BDIndex[i];
                int kindLevel = level.m_i32Build_Condition_BDLevel[i];
                if (kind != 0 && !avatar.Buildings.Any(b => b.Unique == kind && b.Level >= kindLevel && b.Status != BUILD_NEW))
                    return string.Format("building {0} of level {1} is missing", kind, kindLevel);
            }
            for (int i = 0; i < level.m_lNeed_ItemUnique.Length; i++)
            {
                if (level.m_nNeed_ItemCNT[i] > 0 && ItemCount(avatar, level.m_lNeed_ItemUnique[i]) < level.m_nNeed_ItemCNT[i])
                    return string.Format("not enough of item {0}", level.m_lNeed_ItemUnique[i]);
            }
            return null;
        }

        void PayCosts(Avatar avatar, Building_Detail level)
        {
            for (int i = 0; i < level.m_lNeed_ItemUnique.Length; i++)
            {
                if (level.m_nNeed_ItemCNT[i] > 0)
                    TakeItem(avatar, level.m_lNeed_ItemUnique[i], level.m_nNeed_ItemCNT[i]);
            }
        }

        /// <summary>The gold a work of that many seconds costs to finish at once: a gold each GOLD_ONE_MINIT (or the rate named) seconds begun.</summary>
        long GoldFor(long seconds, string rate = "GOLD_ONE_MINIT") => seconds <= 0 ? 0 : (long)Math.Ceiling((double)seconds / Math.Max(1, CommonConstant(rate)));

        /// <summary>A cell of an expansion area is open once the area is (the avatar's OpenAreas).</summary>
        bool CellOpen(Avatar avatar, int cell)
        {
            Territory_Expansion area = TerritoryExpansions().FirstOrDefault(e => e.m_anCellIndex.Contains(cell));
            return area == null || avatar.OpenAreas.Contains(area.m_i32Index);
        }

        /// <summary>How many of the kind the avatar holds in its bags.</summary>
        static long ItemCount(Avatar avatar, long unique) => avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).Sum(i => (long)i.Count);

        /// <summary>Takes the count from the avatar's stacks of the kind; a stack emptied is gone.</summary>
        static void TakeItem(Avatar avatar, long unique, long count)
        {
            foreach (Item item in avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).ToList())
            {
                if (count <= 0)
                    break;
                int taken = (int)Math.Min(item.Count, count);
                item.Count -= taken;
                count -= taken;
                if (item.Count == 0)
                    avatar.Items.Remove(item);
            }
        }

        IEnumerable<Territory_Cell> TerritoryCells() =>
            Table("territory/territory_cell", row => { Territory_Cell cell = new Territory_Cell(); cell.SetData(row); return cell; });

        IEnumerable<Building_Kind> BuildingKinds() =>
            Table("territory/building_kind", row => { Building_Kind kind = new Building_Kind(); kind.SetData(row); return kind; });

        IEnumerable<Territory_Expansion> TerritoryExpansions() =>
            Table("territory/territory_expansion", row => { Territory_Expansion area = new Territory_Expansion(); area.SetData(row); return area; }).Where(e => e.m_i32Index > 0);

        Building_Detail BuildingDetail(int kind, int level) =>
            Table("territory/building_detail", row => { Building_Detail detail = new Building_Detail(); detail.SetData(row); return detail; })
                .LastOrDefault(d => d.m_i32BDIndex == kind && d.m_nLevel == level);
    }
}
