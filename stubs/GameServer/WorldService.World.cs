// Stand-in for the game's servers: the world map. Each avatar's castle stands on the map from its
// first entering (on a free cell, spiralling out from the map's middle); around it the stand-in
// lays the world's resource tiles and monsters, one of each row of the game's tables
// (world/world_resource_detail: kind, level, amount; world/world_monster: the monsters), on the
// free cells nearest the castle. The units around the place the client asks about are answered
// from that state.
using System;
using System.Collections.Generic;
using System.IO;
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
        /// <summary>The map's cells on each side (WorldCellManager.IsCellEmpty's bounds).</summary>
        const int WORLD_CELLS = 1200;
        /// <summary>The cells the client shows around its centre (WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH/HEIGHT).</summary>
        const int VIEW_CELLS_X = 30;
        const int VIEW_CELLS_Y = 18;
        /// <summary>Castles stand this many cells apart at least; the units around one lie within it.</summary>
        const int CASTLE_SPACING = 12;

        const int WORLD_OK = 0;
        const int WORLD_FAIL = 1;

        void OnWorld()
        {
            // The client tells which scene it shows; the stand-in keeps nothing of it.
            OnNotice(ePACKET_ID.GS_SCENE_CHANGE_LOG_NFY);
            On<GS_WORLDMAP_UNITLIST_REQ>(ePACKET_ID.GS_WORLDMAP_UNITLIST_REQ, UnitList);
            On<GS_WORLDMAP_UNIT_REQ>(ePACKET_ID.WORLDMAP_UNIT_REQ, UnitAt);
        }

        /// <summary>
        /// What the world map pushes to an entering avatar: its one territory, its castle's cell
        /// (placed now if it has none yet). Its TID is the avatar's CID.
        /// </summary>
        void SendWorld(GameLink link, Avatar avatar)
        {
            PlaceCastle(avatar);
            TERRITORY_INFO info = new TERRITORY_INFO { TID = avatar.CID, i32PosX = avatar.CastleX, i32PosY = avatar.CastleY };
            link.Send(ePACKET_ID.GS_LOGIN_TERRITORY_INFO_NFY, new GS_LOGIN_TERRITORY_INFO_NFY { NumTerritories = 1 }, info);
        }

        /// <summary>
        /// A castle for an avatar that has none: the first cell, spiralling out from the middle of the
        /// map, at CASTLE_SPACING from every other castle and unit; then its neighbourhood.
        /// </summary>
        void PlaceCastle(Avatar avatar)
        {
            if (avatar.HasCastle)
                return;
            int middle = WORLD_CELLS / 2;
            for (int ring = 0; ring < WORLD_CELLS / CASTLE_SPACING / 2; ring++)
            {
                foreach ((int x, int y) in Ring(middle, middle, ring * CASTLE_SPACING))
                {
                    if (!IsFree(x, y, CASTLE_SPACING - 1))
                        continue;
                    avatar.HasCastle = true;
                    avatar.CastleX = x;
                    avatar.CastleY = y;
                    SeedAround(x, y);
                    State.Save();
                    Log("avatar {0} \"{1}\" has its castle at ({2},{3})", avatar.CID, avatar.Name, x, y);
                    return;
                }
            }
        }

        /// <summary>The cells on the square ring at the distance around a cell (the cell itself at 0).</summary>
        static IEnumerable<(int, int)> Ring(int cx, int cy, int distance)
        {
            if (distance == 0)
            {
                yield return (cx, cy);
                yield break;
            }
            for (int d = -distance; d < distance; d++)
            {
                yield return (cx + d, cy - distance);
                yield return (cx + distance, cy + d);
                yield return (cx - d, cy + distance);
                yield return (cx - distance, cy - d);
            }
        }

        IEnumerable<Avatar> Castles() => State.Accounts.SelectMany(a => a.Avatars).Where(c => c.HasCastle);

        /// <summary>No castle nor unit within the distance of the cell, which lies on the map.</summary>
        bool IsFree(int x, int y, int distance)
        {
            if (x < 1 || y < 1 || x >= WORLD_CELLS - 2 || y >= WORLD_CELLS - 2)
                return false;
            if (Castles().Any(c => Math.Abs(c.CastleX - x) <= distance && Math.Abs(c.CastleY - y) <= distance))
                return false;
            return !State.World.Units.Any(u => Math.Abs(u.X - x) <= distance && Math.Abs(u.Y - y) <= distance);
        }

        /// <summary>
        /// One resource tile for each row of world_resource_detail (its kind, level and amount) and
        /// one monster for each row of world_monster, on the free cells nearest the castle.
        /// </summary>
        void SeedAround(int cx, int cy)
        {
            List<(int, int)> cells = Enumerable.Range(3, CASTLE_SPACING / 2 - 2).SelectMany(d => Ring(cx, cy, d)).ToList();
            int next = 0;
            (int, int)? Cell()
            {
                while (next < cells.Count)
                {
                    (int x, int y) = cells[next];
                    next += 3;
                    if (IsFree(x, y, 1))
                        return (x, y);
                }
                return null;
            }

            foreach (NDataReader.Row row in WorldRows("world/world_resource_detail"))
            {
                row.GetColumn(0, out int type);
                row.GetColumn(1, out int level);
                row.GetColumn(2, out int amount);
                (int, int)? cell = Cell();
                if (cell == null)
                    break;
                AddUnit((int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE, type + 1, cell.Value, level, type, amount);
            }
            foreach (WORLD_MONSTER monster in WorldTable<WORLD_MONSTER>("world/world_monster"))
            {
                (int, int)? cell = Cell();
                if (cell == null)
                    break;
                AddUnit((int)eWORLDMAP_UNIT_TYPE.MONSTER, monster.MonsterUnique, cell.Value, monster.group_mon, 0, 0);
            }
        }

        WorldUnit AddUnit(int type, long unique, (int x, int y) cell, int level, int resourceType, int amount)
        {
            WorldUnit unit = new WorldUnit
            {
                ID = State.World.NextUnitID++,
                Type = type,
                Unique = unique,
                X = cell.x,
                Y = cell.y,
                Level = level,
                ResourceType = resourceType,
                Amount = amount,
            };
            State.World.Units.Add(unit);
            return unit;
        }

        /// <summary>The castles and units within the client's view around the cell, all in one answer.</summary>
        void UnitList(GameLink link, Session s, GS_WORLDMAP_UNITLIST_REQ req)
        {
            int cx = req.pos.m_iPosX, cy = req.pos.m_iPosY;
            bool InView(int x, int y) => Math.Abs(x - cx) <= VIEW_CELLS_X / 2 + 2 && Math.Abs(y - cy) <= VIEW_CELLS_Y / 2 + 2;
            List<WORLDMAP_UNIT_INFO> units = Castles().Where(c => InView(c.CastleX, c.CastleY)).Select(CastleInfo)
                .Concat(State.World.Units.Where(u => InView(u.X, u.Y)).Select(UnitInfo)).ToList();
            GS_WORLDMAP_UNITLIST_ACK ack = new GS_WORLDMAP_UNITLIST_ACK
            {
                result = WORLD_OK,
                drawType = (int)req.drawType,
                count = units.Count,
                start = 1,
                end = 1,
            };
            ack.center.m_iPosX = cx;
            ack.center.m_iPosY = cy;
            link.Send(ePACKET_ID.GS_WORLDMAP_UNITLIST_ACK, ack, units.Cast<object>().ToArray());
        }

        /// <summary>The unit standing on the asked cell (a castle, else a unit), as the stand-in has it now.</summary>
        void UnitAt(GameLink link, Session s, GS_WORLDMAP_UNIT_REQ req)
        {
            int x = req.pos.m_iPosX, y = req.pos.m_iPosY;
            Avatar castle = Castles().FirstOrDefault(c => c.CastleX == x && c.CastleY == y);
            WorldUnit unit = State.World.Units.FirstOrDefault(u => u.X == x && u.Y == y);
            WORLDMAP_UNIT_INFO info = castle != null ? CastleInfo(castle) : unit != null ? UnitInfo(unit) : null;
            GS_WORLDMAP_UNIT_ACK ack = new GS_WORLDMAP_UNIT_ACK { result = info != null ? WORLD_OK : WORLD_FAIL, drawType = (int)req.drawType };
            if (info != null)
                link.Send(ePACKET_ID.GS_WORLDMAP_UNIT_ACK, ack, info);
            else
                link.Send(ePACKET_ID.GS_WORLDMAP_UNIT_ACK, ack);
        }

        static WORLDMAP_UNIT_INFO CastleInfo(Avatar avatar)
        {
            WORLDMAP_UNIT_INFO info = new WORLDMAP_UNIT_INFO { unit_type = (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE, is_base = 1, unit_id = avatar.CID, unique = avatar.CID };
            info.pos.m_iPosX = avatar.CastleX;
            info.pos.m_iPosY = avatar.CastleY;
            info.territory_info.charID = avatar.CID;
            info.territory_info.government_lv = avatar.Level;
            info.territory_info.portrait_charkind = avatar.CharKind;
            Fill(info.name, avatar.Name);
            Fill(info.territory_info.name, avatar.Name);
            return info;
        }

        WORLDMAP_UNIT_INFO UnitInfo(WorldUnit unit)
        {
            WORLDMAP_UNIT_INFO info = new WORLDMAP_UNIT_INFO { unit_type = unit.Type, is_base = 1, unit_id = unit.ID, unique = unit.Unique };
            info.pos.m_iPosX = unit.X;
            info.pos.m_iPosY = unit.Y;
            switch ((eWORLDMAP_UNIT_TYPE)unit.Type)
            {
                case eWORLDMAP_UNIT_TYPE.USER_RESOURCE:
                    info.resource_info.resource_type = unit.ResourceType;
                    info.resource_info.level = unit.Level;
                    info.resource_info.itemnum = unit.Amount;
                    break;
                case eWORLDMAP_UNIT_TYPE.MONSTER:
                    info.mon_info.level = unit.Level;
                    break;
            }
            return info;
        }

        /// <summary>The rows of a table of the client's data folder (its path under xml/customserialize, lower case).</summary>
        IEnumerable<NDataReader.Row> WorldRows(string path)
        {
            NDataReader reader = new NDataReader();
            string file = Path.Combine(m_Server.DataFolder ?? string.Empty, "xml", "customserialize", path + ".valdatec");
            if (!reader.Load(file) || !reader.BeginSection("Table"))
            {
                Log("the table {0} cannot be read", file);
                return Enumerable.Empty<NDataReader.Row>();
            }
            return reader.Cast<NDataReader.Row>().ToList();
        }

        /// <summary>The rows of a table read by the client's own row class.</summary>
        IEnumerable<T> WorldTable<T>(string path) where T : NrTableData, new() =>
            WorldRows(path).Select(row =>
            {
                T data = new T();
                data.SetData(row);
                return data;
            }).ToList();
    }
}
