// Stand-in for the game's servers: the throne and its flags. The world's throne buildings stand
// on the map where the world throne table puts them (world/world_enthrone: kind, start cell,
// size; its type 3 a catapult), placed when the stand-in starts unless its world holds them; the capital (kind 1)
// is the throne, held by the avatar the world keeps as its holder (WorldMap.ThroneCID, since
// ThroneSince), every other building by the avatar it keeps on the unit. A building's reign is
// its holder's since-time and the occupation time of its enthrone/enthrone_castleinfo row; the
// holder's guild is the guild the avatar is a member of.
// The holder of a building sets one resource flag for it (a unit of the map): on a free cell of
// an area of world/world_flagset, of one of the four resources; the avatar that set it demolishes
// it. The flags are answered from the units the world keeps.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using ValtaNix;

namespace GameServer
{
    public sealed partial class WorldService
    {
        /// <summary>The capital's kind (ENTHRONE_BUILDING_KIND.CAPITAL) and the catapult's type (SHARED_BUILDING_KIND).</summary>
        const int THRONE_CAPITAL = 1;
        const int THRONE_TYPE_CATAPULT = 3;

        /// <summary>The flag's resources (WORLD_ENTHRONE_FLAG_RESORCE_TYPE, as eRESOURCE_TYPE): rice 0 to iron 3.</summary>
        const int FLAG_RICE = 0;
        const int FLAG_IRON = 3;

        void OnEnthrone()
        {
            On<GS_ENTHRONE_OCCUPATION_GET_REQ>(ePACKET_ID.GS_ENTHRONE_OCCUPATION_GET_REQ, OccupationGet);
            On<GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ>(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ, FlagDeployInfo);
            On<GS_WORLD_ENTHRONE_FLAG_SET_REQ>(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_SET_REQ, FlagSet);
            On<GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ>(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ, FlagDestroy);
            lock (State)
                PlaceThrones();
        }

        static bool IsThrone(int type) =>
            type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_RED || type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_BLUE ||
            type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_YELLOW || type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT;

        /// <summary>
        /// Each row of the world throne table not yet on the map, at its start cell: the capital as
        /// the throne, a catapult as one, every other kind as a state castle.
        /// </summary>
        void PlaceThrones()
        {
            bool placed = false;
            foreach (WORLD_ENTHRONE row in WorldTable<WORLD_ENTHRONE>("world/world_enthrone"))
            {
                if (row.World_building_kind <= 0 || State.World.Units.Any(u => IsThrone(u.Type) && u.Unique == row.World_building_kind))
                    continue;
                eWORLDMAP_UNIT_TYPE type = row.Type == THRONE_TYPE_CATAPULT ? eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT
                    : row.World_building_kind == THRONE_CAPITAL ? eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE : eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_1;
                AddUnit((int)type, row.World_building_kind, (row.xStart, row.yStart), 0, 0, 0);
                Log("the throne building {0} ({1}) stands at ({2},{3})", row.World_building_kind, type, row.xStart, row.yStart);
                placed = true;
            }
            if (placed)
                State.Save();
        }

        /// <summary>The avatar holding a throne building: the world's throne holder for the capital, the building's own else.</summary>
        long Holder(WorldUnit throne) => throne.Unique == THRONE_CAPITAL ? State.World.ThroneCID : throne.OwnerCID;

        /// <summary>enthrone_castleinfo's row of the kind (the occupation time its reign lasts), null for none.</summary>
        NrDataEnthroneCastleInfo ThroneRow(long kind) =>
            WorldTable<NrDataEnthroneCastleInfo>("enthrone/enthrone_castleinfo").FirstOrDefault(r => r.buildingKind == kind);

        /// <summary>The throne building's or the flag's part of a unit's info, from the holder or the setter the world keeps.</summary>
        void FillEnthrone(WORLDMAP_UNIT_INFO info, WorldUnit unit)
        {
            if (IsThrone(unit.Type))
            {
                Avatar holder = State.FindAvatar(Holder(unit));
                if (holder == null)
                    return;
                Guild guild = State.GuildOf(holder.CID);
                info.enthrone_info.char_id = holder.CID;
                info.enthrone_info.portrait_charkind = holder.CharKind;
                Fill(info.enthrone_info.name, holder.Name);
                if (unit.Unique == THRONE_CAPITAL)
                {
                    info.enthrone_info.reignTimeStart = State.World.ThroneSince;
                    info.enthrone_info.reignTimeEnd = State.World.ThroneSince + (ThroneRow(unit.Unique)?.occupationTime ?? 0);
                }
                if (guild != null)
                {
                    info.enthrone_info.guild_id = guild.ID;
                    Fill(info.enthrone_info.guild_name, guild.Name);
                    Fill(info.enthrone_info.guild_subname, guild.ShortName ?? string.Empty);
                }
            }
            else if (unit.Type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG)
            {
                info.enthrone_flag_info.resource_type = unit.ResourceType;
                info.enthrone_flag_info.building_kind = (int)unit.Unique;
                info.enthrone_flag_info.char_id = unit.OwnerCID;
                info.enthrone_flag_info.cool_time = unit.CoolTime;
                Avatar owner = State.FindAvatar(unit.OwnerCID);
                Guild guild = owner != null ? State.GuildOf(owner.CID) : null;
                if (owner != null)
                    Fill(info.name, owner.Name);
                if (guild != null)
                {
                    info.territory_info.guild_id = guild.ID;
                    Fill(info.territory_info.guild_name, guild.Name);
                    Fill(info.territory_info.guild_subname, guild.ShortName ?? string.Empty);
                }
            }
        }

        /// <summary>Who reigns in the building of the asked kind, and since when and until when.</summary>
        void OccupationGet(GameLink link, Session s, GS_ENTHRONE_OCCUPATION_GET_REQ req)
        {
            GS_ENTHRONE_OCCUPATION_GET_ACK ack = new GS_ENTHRONE_OCCUPATION_GET_ACK { buildingKind = req.buildingKind };
            WorldUnit throne = State.World.Units.FirstOrDefault(u => IsThrone(u.Type) && u.Unique == req.buildingKind);
            NrDataEnthroneCastleInfo row = ThroneRow(req.buildingKind);
            ack.occupationTime = row?.occupationTime ?? 0;
            Avatar holder = throne != null ? State.FindAvatar(Holder(throne)) : null;
            if (holder != null)
            {
                ack.occupyCharID = holder.CID;
                ack.occupyCharPortrait = holder.CharKind;
                Fill(ack.occupyCharName, holder.Name);
                Guild guild = State.GuildOf(holder.CID);
                if (guild != null)
                {
                    ack.occupyGuildID = guild.ID;
                    Fill(ack.occupyGuildName, guild.Name);
                }
                if (throne.Unique == THRONE_CAPITAL)
                {
                    ack.reignTimeStart = State.World.ThroneSince;
                    ack.reignTimeEnd = State.World.ThroneSince + ack.occupationTime;
                }
            }
            Log("the throne building {0} is held by {1}", req.buildingKind, holder != null ? "avatar " + holder.CID + " \"" + holder.Name + "\"" : "no one");
            link.Send(ePACKET_ID.GS_ENTHRONE_OCCUPATION_GET_ACK, ack);
        }

        IEnumerable<WorldUnit> Flags() => State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG);

        /// <summary>The flags set on the map, each after the count.</summary>
        void FlagDeployInfo(GameLink link, Session s, GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_REQ req)
        {
            List<WORLDMAP_UNIT_INFO> flags = Flags().Select(UnitInfo).ToList();
            link.Send(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK, new GS_WORLD_ENTHRONE_FLAG_DEPLOY_INFO_ACK { i32Count = flags.Count }, flags.Cast<object>().ToArray());
        }

        /// <summary>
        /// A flag of the building's holder: one a building, of one of the four resources, on a cell
        /// of a flag area of world_flagset that no unit nor castle takes (a flag takes two cells each way).
        /// </summary>
        void FlagSet(GameLink link, Session s, GS_WORLD_ENTHRONE_FLAG_SET_REQ req)
        {
            Avatar avatar = s.Avatar;
            int x = req.i32PosX, y = req.i32PosY;
            WorldUnit throne = State.World.Units.FirstOrDefault(u => IsThrone(u.Type) && u.Unique == req.i32BuildingKind);
            bool inArea = WorldTable<WORLD_FLAGSET>("world/world_flagset").Any(a => x >= a.Range_X1 && x < a.Range_X2 && y >= a.Range_Y1 && y < a.Range_Y2);
            bool taken = Castles().Any(c => c.CastleX <= x + 1 && c.CastleX + 1 >= x && c.CastleY <= y + 1 && c.CastleY + 1 >= y)
                || State.World.Units.Any(u => u.X <= x + 1 && u.X + UnitSize(u) >= x && u.Y <= y + 1 && u.Y + UnitSize(u) >= y);
            GS_WORLD_ENTHRONE_FLAG_SET_ACK ack = new GS_WORLD_ENTHRONE_FLAG_SET_ACK { i32Result = WORLD_FAIL };
            if (avatar == null || throne == null || Holder(throne) != avatar.CID || req.i32ResourceType < FLAG_RICE || req.i32ResourceType > FLAG_IRON
                || Flags().Any(f => f.Unique == req.i32BuildingKind) || !inArea || taken)
            {
                Log("a flag of building {0} at ({1},{2}): not its holder, a flag already set, outside the flag areas or the cell taken: refused", req.i32BuildingKind, x, y);
                link.Send(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_SET_ACK, ack);
                return;
            }
            WorldUnit flag = AddUnit((int)eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG, req.i32BuildingKind, (x, y), 0, req.i32ResourceType, 0);
            flag.OwnerCID = avatar.CID;
            State.Save();
            Log("avatar {0} sets the flag {1} of building {2} (resource {3}) at ({4},{5})", avatar.CID, flag.ID, req.i32BuildingKind, req.i32ResourceType, x, y);
            ack.i32Result = WORLD_OK;
            ack.flag_info = UnitInfo(flag);
            link.Send(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_SET_ACK, ack);
        }

        /// <summary>The cells a unit takes beyond its own, each way (WorldCellManager.IsCellEmpty's sizes).</summary>
        int UnitSize(WorldUnit unit)
        {
            if (unit.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER)
                return 2;
            if (IsThrone(unit.Type) && unit.Type != (int)eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT)
                return (WorldTable<WORLD_ENTHRONE>("world/world_enthrone").FirstOrDefault(r => r.World_building_kind == unit.Unique)?.size ?? 3) - 1;
            return 1;
        }

        /// <summary>The avatar's own flag leaves the map.</summary>
        void FlagDestroy(GameLink link, Session s, GS_WORLD_ENTHRONE_FLAG_DESTROY_REQ req)
        {
            WorldUnit flag = Flags().FirstOrDefault(f => f.ID == req.i64EnthroneFlagID);
            GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK ack = new GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK { i32Result = WORLD_FAIL, i64EnthroneFlagID = req.i64EnthroneFlagID };
            if (flag != null && s.Avatar != null && flag.OwnerCID == s.Avatar.CID)
            {
                State.World.Units.Remove(flag);
                State.Save();
                ack.i32Result = WORLD_OK;
                Log("avatar {0} demolishes the flag {1} at ({2},{3})", s.Avatar.CID, flag.ID, flag.X, flag.Y);
            }
            else
                Log("the flag {0} demolished: no such flag or not the avatar's: refused", req.i64EnthroneFlagID);
            link.Send(ePACKET_ID.GS_WORLD_ENTHRONE_FLAG_DESTROY_ACK, ack);
        }
    }
}
