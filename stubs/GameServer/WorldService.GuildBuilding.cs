// Stand-in for the game's servers: the guild buildings. It keeps each guild's buildings on the
// world map (their guildbuilding_build_info row, cell, HP, when their building began) and what the
// members keep in a warehouse, and answers from them: the guild's buildings; a building put up by a
// member (the row's members, guild points and gold checked and the points and gold taken, on a cell
// that no castle, unit or other guild building holds; building for the row's BD_Time seconds, then
// standing); the buildings within the world map's view; a warehouse's menu on the world map (the
// warehouse as it stands and what the asking member keeps in it); a march that saves resources into the
// warehouse (they and its gold taken when it sets out, kept for the member when it arrives).
using System;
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
        void OnGuildBuilding()
        {
            OnEmpty(ePACKET_ID.GS_GUILDBUILDING_INFO_GET_REQ, (link, s) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                GS_GUILDBUILDING_INFO_GET_ACK ack = new GS_GUILDBUILDING_INFO_GET_ACK { i32Result = (int)(guild == null ? eRESULT.R_FAIL : eRESULT.SUCC) };
                List<GuildBuilding> buildings = guild?.Buildings ?? new List<GuildBuilding>();
                ack.i32GuildBuildingNum = buildings.Count;
                link.Send(ePACKET_ID.GS_GUILDBUILDING_INFO_GET_ACK, ack, buildings.Select(b => (object)GuildBuildingInfo(guild, b)).ToArray());
            });
            On<GS_GUILDBUILDING_BUILD_REQ>(ePACKET_ID.GS_GUILDBUILDING_BUILD_REQ, (link, s, req) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                NrDataGuildBuildingBuildInfo row = GuildBuildingRow(req.i32GBUnique, 1);
                Item gold = s.Avatar == null ? null : Gold(s.Avatar);
                eRESULT result = eRESULT.SUCC;
                if (guild == null || row == null || guild.Buildings.Any(b => b.Unique == req.i32GBUnique) || guild.Members.Count < row.m_nNeedGuildPerson)
                    result = eRESULT.R_FAIL;
                else if (guild.Fund < row.m_nNeedGuildPoint)
                    result = eRESULT.GP_IS_SHORTAGE;
                else if ((gold?.Count ?? 0) < row.m_nNeedGold)
                    result = eRESULT.NOT_ENOUGH_NPOINT;
                else if (!IsFree(req.Pos_X, req.Pos_Y, 0) || State.Guilds.SelectMany(g => g.Buildings).Any(b => b.X == req.Pos_X && b.Y == req.Pos_Y))
                    result = eRESULT.FAIL_BUILD_IS_LOCK;
                GS_GUILDBUILDING_BUILD_ACK ack = new GS_GUILDBUILDING_BUILD_ACK { i32Result = (int)result };
                if (result == eRESULT.SUCC)
                {
                    GuildBuilding building = new GuildBuilding
                    {
                        ID = State.World.NextUnitID++,
                        Unique = req.i32GBUnique,
                        Level = 1,
                        X = req.Pos_X,
                        Y = req.Pos_Y,
                        HP = row.m_nBD_HPBase,
                        BuildStart = Now(),
                        BuildSeconds = row.m_nBD_Time,
                    };
                    guild.Buildings.Add(building);
                    guild.Fund -= row.m_nNeedGuildPoint;
                    if (gold != null)
                        gold.Count -= row.m_nNeedGold;
                    State.Save();
                    FundChanged(guild, s.Avatar.CID);
                    ack.stGBInfo = GuildBuildingInfo(guild, building);
                    ack.i64GuildFund = guild.Fund;
                    Log("guild {0} builds {1} at ({2},{3}): {4} guild points, {5} gold, standing in {6} s", guild.ID, building.Unique, building.X, building.Y, row.m_nNeedGuildPoint, row.m_nNeedGold, building.BuildSeconds);
                }
                else
                    Log("guild building {0} at ({1},{2}): {3}", req.i32GBUnique, req.Pos_X, req.Pos_Y, result);
                link.Send(ePACKET_ID.GS_GUILDBUILDING_BUILD_ACK, ack);
                if (result == eRESULT.SUCC)
                    SendItems(link, s.Avatar);
            });
            On<GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ>(ePACKET_ID.GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ, (link, s, req) =>
            {
                Guild guild = s.Avatar == null ? null : State.GuildOf(s.Avatar.CID);
                GuildBuilding building = guild?.Buildings.FirstOrDefault(b => b.ID == req.i64GBID);
                GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK ack = new GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK { i32Result = (int)(building == null ? eRESULT.R_FAIL : eRESULT.SUCC) };
                if (building != null)
                {
                    GuildWarehouseSave save = building.Saves.FirstOrDefault(w => w.CID == s.Avatar.CID) ?? new GuildWarehouseSave { CID = s.Avatar.CID };
                    ack.stUnitInfo = GuildBuildingUnitInfo(guild, building);
                    ack.stWareHouseInfo = new GUILDBUILDING_WAREHOUSE_INFO
                    {
                        i64GBID = building.ID,
                        i64CID = save.CID,
                        i32SaveRiceNum = save.Rice,
                        i32SaveWoodNum = save.Wood,
                        i32SaveCopperNum = save.Copper,
                        i32SaveIronNum = save.Iron,
                        i64SaveTime = save.SaveTime,
                    };
                }
                link.Send(ePACKET_ID.GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_ACK, ack);
            });
        }

        /// <summary>The guilds' buildings standing within the view, as the world map draws them.</summary>
        IEnumerable<WORLDMAP_UNIT_INFO> GuildBuildingUnits(Func<int, int, bool> inView) =>
            State.Guilds.SelectMany(g => g.Buildings.Where(b => inView(b.X, b.Y)).Select(b => GuildBuildingUnitInfo(g, b)));

        /// <summary>Select_Sol_Dlg's war type of a march that saves resources into its guild's warehouse.</summary>
        const int WAR_WAREHOUSE_SAVE = 17;
        static readonly long[] s_WarehouseResources = { 600001, 600011, 600021, 600031 };

        /// <summary>The building of the avatar's guild that a warehouse march names (by its id and cell), as a unit to march to; null for none.</summary>
        WorldUnit GuildWarehouseTarget(Avatar avatar, BATTLE_INFO info)
        {
            Guild guild = avatar == null || info.war_type != WAR_WAREHOUSE_SAVE ? null : State.GuildOf(avatar.CID);
            GuildBuilding building = guild?.Buildings.FirstOrDefault(b => b.ID == info.target_id && b.X == info.to_pos.m_iPosX && b.Y == info.to_pos.m_iPosY);
            return building == null ? null : new WorldUnit { ID = building.ID, Type = GuildBuildingUnitType(building.Unique), X = building.X, Y = building.Y };
        }

        /// <summary>
        /// A march that saves into the guild's warehouse takes what it carries and its gold from the
        /// avatar (guildbuilding_warehouse: GoldCost gold for each whole ResourceNum_Value of a kind,
        /// one gold besides); an avatar short of them is refused. True for any other march.
        /// </summary>
        bool LoadForWarehouse(GameLink link, Avatar avatar, BATTLE_INFO info, March march, GS_WAR_START_ACK ack)
        {
            if (info.war_type != WAR_WAREHOUSE_SAVE)
                return true;
            BATTLE_SAVE_RESOURCE_INFO asked = info.save_resource_info;
            int[] amounts = { asked.i32SaveRiceNum, asked.i32SaveWoodNum, asked.i32SaveCopperNum, asked.i32SaveIronNum };
            List<NrDataGuildBuildingWareHouse> rows = WorldTable<NrDataGuildBuildingWareHouse>("guildbuilding/guildbuilding_warehouse").ToList();
            long gold = 1 + Enumerable.Range(0, 4).Sum(i => rows.Where(r => r.m_nResourceType == s_WarehouseResources[i] && r.m_nResourceNum_Value > 0)
                .Sum(r => (long)(amounts[i] / r.m_nResourceNum_Value) * r.m_nGoldCost));
            if (amounts.Any(n => n < 0) || amounts.Sum() == 0 || Enumerable.Range(0, 4).Any(i => ItemCount(avatar, s_WarehouseResources[i]) < amounts[i]) || ItemCount(avatar, GOLD) < gold)
            {
                Log("march to guild warehouse {0} with {1}: nothing carried, or short of it or of its {2} gold: refused", march.TargetID, string.Join("/", amounts), gold);
                link.Send(ePACKET_ID.GS_WAR_START_ACK, ack);
                return false;
            }
            for (int i = 0; i < 4; i++)
                TakeItem(avatar, s_WarehouseResources[i], amounts[i]);
            TakeItem(avatar, GOLD, gold);
            march.Saving = new GuildWarehouseSave { CID = avatar.CID, Rice = amounts[0], Wood = amounts[1], Copper = amounts[2], Iron = amounts[3] };
            Log("avatar {0} carries {1} rice, {2} wood, {3} copper, {4} iron to guild warehouse {5} for {6} gold", avatar.CID, amounts[0], amounts[1], amounts[2], amounts[3], march.TargetID, gold);
            SendItems(link, avatar);
            return true;
        }

        /// <summary>
        /// A warehouse march that has arrived leaves what it carries in the warehouse, kept for the
        /// avatar from now on (given back when the warehouse is gone), and turns for home. False for
        /// any other march.
        /// </summary>
        bool StoreInWarehouse(GameLink link, Avatar avatar, March march, long now)
        {
            GuildWarehouseSave carried = march.Saving;
            if (carried == null)
                return false;
            GuildBuilding building = State.GuildOf(avatar.CID)?.Buildings.FirstOrDefault(b => b.ID == march.TargetID);
            if (building != null)
            {
                GuildWarehouseSave kept = building.Saves.FirstOrDefault(w => w.CID == avatar.CID);
                if (kept == null)
                    building.Saves.Add(kept = new GuildWarehouseSave { CID = avatar.CID });
                kept.Rice += carried.Rice;
                kept.Wood += carried.Wood;
                kept.Copper += carried.Copper;
                kept.Iron += carried.Iron;
                kept.SaveTime = now;
                Log("avatar {0}'s march {1} keeps {2} rice, {3} wood, {4} copper, {5} iron in guild warehouse {6}: {7} rice, {8} wood, {9} copper, {10} iron kept",
                    avatar.CID, march.WarID, carried.Rice, carried.Wood, carried.Copper, carried.Iron, building.ID, kept.Rice, kept.Wood, kept.Copper, kept.Iron);
            }
            else
            {
                int[] back = { carried.Rice, carried.Wood, carried.Copper, carried.Iron };
                for (int i = 0; i < 4; i++)
                    if (back[i] > 0)
                        AddItem(avatar, s_WarehouseResources[i], back[i]);
                Log("avatar {0}'s march {1}: guild warehouse {2} is gone, what it carried is given back", avatar.CID, march.WarID, march.TargetID);
            }
            march.Saving = null;
            march.State = (int)WAR_STATE.RETURN;
            march.StartTime = now;
            march.ArriveTime = now + MoveSeconds(march);
            State.Save();
            SendWarList(link, avatar);
            return true;
        }

        NrDataGuildBuildingBuildInfo GuildBuildingRow(int unique, int level) =>
            WorldTable<NrDataGuildBuildingBuildInfo>("guildbuilding/guildbuilding_build_info").FirstOrDefault(r => r.m_nGB_Idx == unique && r.m_nGB_Level == level);

        /// <summary>eGBuildingState: building until its time has passed, then standing.</summary>
        static byte GuildBuildingState(GuildBuilding building) =>
            (byte)(Now() < building.BuildStart + building.BuildSeconds ? eGBuildingState.GBUILD_STATE_BUILD : eGBuildingState.GBUILD_STATE_COMPLETE);

        /// <summary>The world map's kind of a building, by its basic unique (100 castle, 200 tower, 300 resource, 400 warehouse).</summary>
        static int GuildBuildingUnitType(int unique)
        {
            switch (unique / 100)
            {
                case 1: return (int)eWORLDMAP_UNIT_TYPE.GUILD_CASTLE;
                case 2: return (int)eWORLDMAP_UNIT_TYPE.GUILD_TOWER;
                case 3: return (int)eWORLDMAP_UNIT_TYPE.GUILD_RESOURCE;
                default: return (int)eWORLDMAP_UNIT_TYPE.GUILD_WAREHOUSE;
            }
        }

        static GUILDBUILDING_INFO GuildBuildingInfo(Guild guild, GuildBuilding building) => new GUILDBUILDING_INFO
        {
            i64GBID = building.ID,
            byUnitType = (byte)GuildBuildingUnitType(building.Unique),
            i32Pos_X = building.X,
            i32Pos_Y = building.Y,
            i64GuildID = guild.ID,
            i32GBUnique = building.Unique,
            i32GBLevel = building.Level,
            i32HP_Cur = building.HP,
            byGBState = GuildBuildingState(building),
            i64BuildUpdateTime = building.BuildStart,
        };

        static WORLDMAP_UNIT_INFO GuildBuildingUnitInfo(Guild guild, GuildBuilding building)
        {
            WORLDMAP_UNIT_INFO info = new WORLDMAP_UNIT_INFO { unit_type = GuildBuildingUnitType(building.Unique), is_base = 1, unit_id = building.ID, unique = building.Unique, guild_id = guild.ID };
            info.pos.m_iPosX = building.X;
            info.pos.m_iPosY = building.Y;
            info.gb_info.ui8State = GuildBuildingState(building);
            info.gb_info.i32Level = building.Level;
            Fill(info.guild_name, guild.Name);
            Fill(info.guild_subname, guild.ShortName ?? string.Empty);
            return info;
        }
    }
}
