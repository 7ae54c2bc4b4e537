// Stand-in for the game's servers: the world map. Each avatar's castle stands on the map from its
// first entering (on a free cell, spiralling out from the map's middle); around it the stand-in
// lays the world's resource tiles and monsters, one of each row of the game's tables
// (world/world_resource_detail: kind, level, amount; world/world_monster: the monsters), on the
// free cells nearest the castle. The units around the place the client asks about are answered
// from that state.
// The marches: a march sets out from the avatar's castle with one of its generals and the soldiers
// it is given, taken from the avatar's (no more than it holds); it takes, each way, the cells
// between castle and target times the slowest of its soldier kinds' move speed
// (soldier/soldier_detail, at least a second a cell). On arriving it is resolved from the state and
// the tables: a resource tile is gathered (what its soldiers carry, soldier_detail's loadage, up to
// what the tile holds), a monster is fought (each side's strength the sum over its soldiers of
// attack, defence and HP from soldier_detail, the monster's soldiers from monster_soldier_detail;
// the stronger side wins and each side loses its soldiers in the ratio of the other's strength to
// its own). Coming home it hands its load to the avatar's items and the soldiers it has left to the
// avatar's soldiers. A clock of the connection pushes each step when its time has come.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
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
            On<GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ>(ePACKET_ID.GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ, TargetResourceInfo);
            On<GS_WAR_START_REQ>(ePACKET_ID.GS_WAR_START_REQ, WarStart);
            On<GS_WORLDMAP_FIND_NEAR_MON_REQ>(ePACKET_ID.GS_WORLDMAP_FIND_NEAR_MON_REQ, FindNearMonster);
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
                .Concat(State.World.Units.Where(u => InView(u.X, u.Y)).Select(UnitInfo)).Concat(GuildBuildingUnits(InView)).ToList();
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
            FillEnthrone(info, unit);
            return info;
        }

        /// <summary>
        /// The monster of the asked level nearest the asked place (of the highest level below it when there is
        /// none of that level); none at or below the level fails.
        /// </summary>
        void FindNearMonster(GameLink link, Session s, GS_WORLDMAP_FIND_NEAR_MON_REQ req)
        {
            WorldUnit monster = State.World.Units.Where(u => u.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER && u.Level <= req.find_mon_lv)
                .OrderByDescending(u => u.Level).ThenBy(u => Math.Pow(u.X - req.x, 2) + Math.Pow(u.Y - req.y, 2)).FirstOrDefault();
            GS_WORLDMAP_FIND_NEAR_MON_ACK ack = new GS_WORLDMAP_FIND_NEAR_MON_ACK { result = monster != null ? WORLD_OK : WORLD_FAIL, find_mon_lv = req.find_mon_lv, x = req.x, y = req.y };
            if (monster != null)
            {
                ack.find_mon = UnitInfo(monster);
                Log("the monster of level {0} nearest ({1},{2}): unit {3} at ({4},{5})", req.find_mon_lv, req.x, req.y, monster.ID, monster.X, monster.Y);
            }
            link.Send(ePACKET_ID.GS_WORLDMAP_FIND_NEAR_MON_ACK, ack);
        }

        /// <summary>The resource tile as it is now, and whether another avatar's march is on its way to it.</summary>
        void TargetResourceInfo(GameLink link, Session s, GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ req)
        {
            WorldUnit unit = State.World.Units.FirstOrDefault(u => u.ID == req.resource_id);
            GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK ack = new GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK();
            if (unit != null)
            {
                ack.target_info = UnitInfo(unit);
                ack.coming_user_exist = Castles().Where(c => c != s.Avatar).Any(c => c.Marches.Any(m => m.TargetID == unit.ID));
            }
            link.Send(ePACKET_ID.GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK, ack);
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

        /// <summary>The marches an avatar may have under way at once (common_constant's Common_Constant_96, as the client counts them).</summary>
        const string MAX_MARCHES = "Common_Constant_96";

        readonly Dictionary<GameLink, Timer> m_MarchClocks = new Dictionary<GameLink, Timer>();

        /// <summary>Result codes the war answers give (0 done).</summary>
        static int MarchRefusal(eRESULT result) => (int)result;

        void WarStart(GameLink link, Session s, GS_WAR_START_REQ req)
        {
            BATTLE_INFO info = req.battle_info;
            Avatar avatar = s.Avatar;
            GS_WAR_START_ACK ack = new GS_WAR_START_ACK { result = WORLD_FAIL, battle_info = info };
            // The target by its id and its cell: another avatar's castle is asked for by its unit id, the
            // avatar's CID, which a tile's id may equal.
            WorldUnit target = State.World.Units.FirstOrDefault(u => u.ID == info.target_id && u.X == info.to_pos.m_iPosX && u.Y == info.to_pos.m_iPosY);
            Avatar castle = target == null ? Castles().FirstOrDefault(c => c.CID == info.target_id && c != avatar && c.CastleX == info.to_pos.m_iPosX && c.CastleY == info.to_pos.m_iPosY) : null;
            if (castle != null)
                target = new WorldUnit { ID = castle.CID, Type = (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE, X = castle.CastleX, Y = castle.CastleY };
            target = target ?? GuildWarehouseTarget(avatar, info) ?? GatheringPlace(avatar, info);
            Dictionary<int, int> soldiers = MarchSoldiers(info);
            if (avatar == null || !avatar.HasCastle || target == null || avatar.Generals.All(g => g.ID != info.gid) || avatar.Marches.Any(m => m.GeneralID == info.gid) || soldiers.Count == 0
                || !Holds(avatar, soldiers))
            {
                Log("war start of general {0} to unit {1}: no such target or general, the general away, or no soldiers or more than held: refused", info.gid, info.target_id);
                link.Send(ePACKET_ID.GS_WAR_START_ACK, ack);
                return;
            }
            if (avatar.Marches.Count >= Constant(MAX_MARCHES))
            {
                ack.result = MarchRefusal(eRESULT.ERR_TOO_MANY_ATTACK);
                link.Send(ePACKET_ID.GS_WAR_START_ACK, ack);
                return;
            }

            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            March march = new March
            {
                WarID = State.World.NextWarID++,
                GeneralID = info.gid,
                WarType = info.war_type,
                TargetID = target.ID,
                TargetType = target.Type,
                FromX = avatar.CastleX,
                FromY = avatar.CastleY,
                ToX = target.X,
                ToY = target.Y,
                StartTime = now,
                State = (int)WAR_STATE.LEAVE,
                Soldiers = soldiers,
                AllyBattleID = info.allybattle_id,
            };
            march.ArriveTime = now + MoveSeconds(march);
            if (!LoadForWarehouse(link, avatar, info, march, ack))
                return;
            TakeOut(avatar, soldiers);
            avatar.Marches.Add(march);
            State.Save();
            Log("avatar {0}'s general {1} marches to unit {2} ({3}) at ({4},{5}), arriving in {6} s", avatar.CID, march.GeneralID, target.ID, (eWORLDMAP_UNIT_TYPE)target.Type, target.X, target.Y, march.ArriveTime - now);

            ack.result = WORLD_OK;
            ack.battle_info = BattleInfo(avatar, march);
            link.Send(ePACKET_ID.GS_WAR_START_ACK, ack);
            SendWarList(link, avatar);
            SendSoldiers(link, avatar);
            StartMarchClock(link, avatar);
        }

        /// <summary>The soldiers a march asks for, by kind.</summary>
        static Dictionary<int, int> MarchSoldiers(BATTLE_INFO info) =>
            info.soldiers.Where(x => x != null && x.solnum > 0).GroupBy(x => x.solkind).ToDictionary(g => g.Key, g => g.Sum(x => x.solnum));

        /// <summary>Whether the avatar holds the soldiers of each kind a march asks for.</summary>
        bool Holds(Avatar avatar, Dictionary<int, int> soldiers) =>
            soldiers.All(k => avatar.Soldiers.Where(x => x.Kind == k.Key).Sum(x => x.Count) >= k.Value);

        /// <summary>Soldiers join the avatar's stock (those led by no general).</summary>
        static void AddSoldiers(Avatar avatar, int kind, int count)
        {
            Soldier held = avatar.Soldiers.FirstOrDefault(x => x.Kind == kind && x.GeneralID == 0);
            if (held == null)
                avatar.Soldiers.Add(new Soldier { Kind = kind, Count = count });
            else
                held.Count += count;
        }

        /// <summary>Takes the soldiers of a march setting out out of the avatar's.</summary>
        void TakeOut(Avatar avatar, Dictionary<int, int> soldiers)
        {
            foreach (KeyValuePair<int, int> kind in soldiers)
            {
                int left = kind.Value;
                foreach (Soldier held in avatar.Soldiers.Where(x => x.Kind == kind.Key))
                {
                    int take = Math.Min(left, held.Count);
                    held.Count -= take;
                    left -= take;
                }
            }
        }

        /// <summary>The seconds a march takes one way: the cells times the slowest soldier kind's speed (a second a cell at least).</summary>
        long MoveSeconds(March march)
        {
            Dictionary<int, SoldierStats> stats = SoldierTable();
            float speed = march.Soldiers.Keys.Select(k => stats.TryGetValue(k, out SoldierStats st) ? st.MoveSpeed : 0f).DefaultIfEmpty(0f).Max();
            double cells = Math.Sqrt(Math.Pow(march.ToX - march.FromX, 2) + Math.Pow(march.ToY - march.FromY, 2));
            return (long)Math.Ceiling(cells * Math.Max(speed, 1f));
        }

        sealed class SoldierStats
        {
            public int Attack, Defence, HP, Loadage, BattlePoint;
            public float MoveSpeed;
            public long Strength => (long)Attack + Defence + HP;
        }

        /// <summary>soldier/soldier_detail by kind: columns 3-5 attack, defence, HP, 7 loadage, 8 battle point, 13 move speed (as Base_Soldier reads them).</summary>
        Dictionary<int, SoldierStats> SoldierTable()
        {
            Dictionary<int, SoldierStats> stats = new Dictionary<int, SoldierStats>();
            foreach (NDataReader.Row row in WorldRows("soldier/soldier_detail"))
            {
                row.GetColumn(0, out int kind);
                SoldierStats st = new SoldierStats();
                row.GetColumn(3, out st.Attack);
                row.GetColumn(4, out st.Defence);
                row.GetColumn(5, out st.HP);
                row.GetColumn(7, out st.Loadage);
                row.GetColumn(8, out st.BattlePoint);
                row.GetColumn(13, out st.MoveSpeed);
                stats[kind] = st;
            }
            return stats;
        }

        int Constant(string name)
        {
            foreach (NDataReader.Row row in WorldRows("common_constant"))
            {
                row.GetColumn(0, out string key);
                if (key.Trim() == name)
                {
                    row.GetColumn(1, out int value);
                    return value;
                }
            }
            return 0;
        }

        BATTLE_INFO BattleInfo(Avatar avatar, March march)
        {
            BATTLE_INFO info = new BATTLE_INFO
            {
                war_id = march.WarID,
                char_id = avatar.CID,
                war_type = march.WarType,
                target_id = march.TargetID,
                start_time = march.StartTime,
                arrive_time = march.ArriveTime,
                state = (byte)march.State,
                gid = march.GeneralID,
                allybattle_id = march.AllyBattleID,
            };
            General general = avatar.Generals.FirstOrDefault(g => g.ID == march.GeneralID);
            if (general != null)
            {
                info.general_kind = general.Kind;
                info.general_grade = general.Grade;
                info.general_level = general.Level;
            }
            bool home = march.State == (int)WAR_STATE.RETURN;
            info.from_pos.m_iPosX = home ? march.ToX : march.FromX;
            info.from_pos.m_iPosY = home ? march.ToY : march.FromY;
            info.to_pos.m_iPosX = home ? march.FromX : march.ToX;
            info.to_pos.m_iPosY = home ? march.FromY : march.ToY;
            int i = 0;
            foreach (KeyValuePair<int, int> kind in march.Soldiers.Where(k => k.Value > 0).Take(info.soldiers.Length))
            {
                info.soldiers[i].solkind = kind.Key;
                info.soldiers[i].solnum = kind.Value;
                i++;
            }
            Fill(info.user_name, avatar.Name);
            return info;
        }

        void SendWarList(GameLink link, Avatar avatar) =>
            link.Send(ePACKET_ID.GS_WAR_LIST_NFY, new GS_WAR_LIST_NFY { count = avatar.Marches.Count }, avatar.Marches.Select(m => (object)BattleInfo(avatar, m)).ToArray());

        /// <summary>Once a half second, the connection's marches whose time has come take their next step.</summary>
        void StartMarchClock(GameLink link, Avatar avatar)
        {
            lock (m_MarchClocks)
            {
                if (m_MarchClocks.ContainsKey(link))
                    return;
                Timer clock = null;
                clock = new Timer(_ =>
                {
                    try
                    {
                        lock (State)
                            StepMarches(link, avatar);
                    }
                    catch (Exception e) when (e is ObjectDisposedException || e is System.Net.Sockets.SocketException || e is System.IO.IOException)
                    {
                        lock (m_MarchClocks)
                            m_MarchClocks.Remove(link);
                        clock.Dispose();
                    }
                }, null, 500, 500);
                m_MarchClocks[link] = clock;
            }
        }

        void StepMarches(GameLink link, Avatar avatar)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (March march in avatar.Marches.Where(m => m.ArriveTime <= now).ToList())
            {
                if (march.State == (int)WAR_STATE.LEAVE || march.State == (int)WAR_STATE.STAY)
                    Arrive(link, avatar, march, now);
                else if (march.State == (int)WAR_STATE.RETURN)
                    ComeHome(link, avatar, march);
            }
        }

        /// <summary>The march reaches its target, is resolved, and turns for home.</summary>
        void Arrive(GameLink link, Avatar avatar, March march, long now)
        {
            if (march.Scout)
            {
                Scouted(link, avatar, march, now);
                return;
            }
            if (StoreInWarehouse(link, avatar, march, now))
                return;
            if (Gathered(link, avatar, march, now))
                return;
            WorldUnit target = State.World.Units.FirstOrDefault(u => u.ID == march.TargetID);
            Avatar castle = march.TargetType == (int)eWORLDMAP_UNIT_TYPE.USER_CASTLE ? Castles().FirstOrDefault(c => c.CID == march.TargetID) : null;
            if (castle != null)
                target = null;
            march.State = (int)WAR_STATE.BATTLE;
            link.Send(ePACKET_ID.GS_WORLDMAP_BATTLE_START_NFY, new GS_WORLDMAP_BATTLE_START_NFY { result = WORLD_OK, battle_info = BattleInfo(avatar, march) });

            GS_WORLDMAP_BATTLE_RESULT_NFY result = new GS_WORLDMAP_BATTLE_RESULT_NFY { is_attacker = 1, general_id = march.GeneralID };
            if (target != null)
            {
                result.enemy_info.unit_type = target.Type;
                result.enemy_info.mon_id = target.ID;
                result.enemy_info.mon_level = target.Level;
                if (target.Type == (int)eWORLDMAP_UNIT_TYPE.USER_RESOURCE)
                    Gather(march, target);
                else if (target.Type == (int)eWORLDMAP_UNIT_TYPE.MONSTER)
                    FightMonster(march, target);
            }
            if (castle != null)
            {
                result.enemy_info.unit_type = march.TargetType;
                result.enemy_info.mon_id = castle.CID;
                result.enemy_info.mon_level = castle.Level;
                Fill(result.enemy_info.castle_owner_name, castle.Name);
                Fill(result.castle_leader_name, castle.Name);
                FightCastle(link, avatar, march, castle);
            }
            result.win = (byte)(march.Won ? 1 : 0);
            link.Send(ePACKET_ID.GS_WORLDMAP_BATTLE_RESULT_NFY, result);
            Log("avatar {0}'s march {1} at unit {2}: {3}, carries {4} of item {5}, soldiers left {6}", avatar.CID, march.WarID, march.TargetID,
                march.Won ? "won" : "lost", march.LoadNum, march.LoadUnique, march.Soldiers.Values.Sum());

            march.State = (int)WAR_STATE.RETURN;
            march.StartTime = now;
            march.ArriveTime = now + MoveSeconds(march);
            State.Save();
            SendWarList(link, avatar);
        }

        /// <summary>A resource tile gives what the soldiers carry, up to what it holds; an emptied tile leaves the map.</summary>
        void Gather(March march, WorldUnit tile)
        {
            Dictionary<int, SoldierStats> stats = SoldierTable();
            long carry = march.Soldiers.Sum(k => (long)k.Value * (stats.TryGetValue(k.Key, out SoldierStats st) ? st.Loadage : 0));
            march.LoadNum = Math.Min(carry, tile.Amount);
            march.LoadUnique = ResourceItem(tile.ResourceType);
            march.Won = march.LoadNum > 0;
            tile.Amount -= (int)march.LoadNum;
            if (tile.Amount <= 0)
                State.World.Units.Remove(tile);
        }

        /// <summary>The item a resource kind is kept as (Plugin_Common.get_resource_itemunique: rice, wood, copper, iron).</summary>
        static long ResourceItem(int resourceType) => resourceType switch
        {
            0 => 600001,
            1 => 600011,
            2 => 600021,
            3 => 600031,
            _ => 0,
        };

        /// <summary>
        /// The march against the monster's soldiers (its world_monster row's group in
        /// monster_soldier_detail, less those it has lost before): the stronger side wins, each loses
        /// soldiers in the ratio of the other's strength to its own; a beaten monster leaves the map.
        /// </summary>
        void FightMonster(March march, WorldUnit monster)
        {
            Dictionary<int, SoldierStats> stats = SoldierTable();
            long Strength(IEnumerable<KeyValuePair<int, int>> side) => side.Sum(k => (long)k.Value * (stats.TryGetValue(k.Key, out SoldierStats st) ? Math.Max(st.Strength, 1) : 1));

            WORLD_MONSTER row = WorldTable<WORLD_MONSTER>("world/world_monster").FirstOrDefault(m => m.MonsterUnique == monster.Unique);
            Dictionary<int, int> enemy = WorldTable<MONSTER_SOLDIER_DETAIL>("world/monster_soldier_detail")
                .Where(d => row != null && d.GroupIDX == row.group_mon).GroupBy(d => d.SolKInd).ToDictionary(g => g.Key, g => g.Sum(d => d.Solnum_Max));
            if (monster.Amount > 0)
                enemy = Scale(enemy, monster.Amount);
            long mine = Strength(march.Soldiers), theirs = Strength(enemy);
            march.Won = mine > theirs;
            march.Soldiers = Lose(march.Soldiers, mine == 0 ? 1.0 : Math.Min(1.0, (double)theirs / mine));
            Dictionary<int, int> left = Lose(enemy, theirs == 0 ? 1.0 : Math.Min(1.0, (double)mine / theirs));
            if (march.Won)
            {
                State.World.Units.Remove(monster);
                march.LoadUnique = ResourceItem(0);
                march.LoadNum = monster.Level * 100L;
            }
            else
                monster.Amount = Math.Max(left.Values.Sum(), 1);
        }

        /// <summary>
        /// A squad of a castle fight: its avatar, the general leading it (none: soldiers led by no
        /// general, under the avatar itself), the soldiers it draws on (those led by that general ID,
        /// 0 the unled), their kind, its soldiers and those the fight left.
        /// </summary>
        sealed class Squad
        {
            public Avatar Owner;
            public General General;
            public long From;
            public int Kind, Num, Left;
        }

        /// <summary>
        /// The castle's defence: each general with the soldiers it leads (those it is given, else the
        /// avatar's unled ones up to its command, of the first kind with soldiers left, as the
        /// colosseum's squads are led); the unled soldiers left over defend under the avatar itself.
        /// </summary>
        List<Squad> DefenceSquads(Avatar defender)
        {
            List<Squad> squads = defender.Soldiers.Where(x => x.Count > 0 && x.GeneralID != 0).GroupBy(x => (x.GeneralID, x.Kind)).Select(g => new Squad
            {
                Owner = defender, General = defender.Generals.FirstOrDefault(gen => gen.ID == g.Key.GeneralID), From = g.Key.GeneralID, Kind = g.Key.Kind, Num = g.Sum(x => x.Count),
            }).ToList();
            Dictionary<int, int> unled = defender.Soldiers.Where(x => x.Count > 0 && x.GeneralID == 0).GroupBy(x => x.Kind).OrderBy(g => g.Key).ToDictionary(g => g.Key, g => g.Sum(x => x.Count));
            foreach (General general in defender.Generals.Where(g => squads.All(sq => sq.From != g.ID)).ToList())
            {
                int num = Lead(general, unled, out int kind);
                if (num == 0)
                    break;
                squads.Add(new Squad { Owner = defender, General = general, Kind = kind, Num = num });
            }
            squads.AddRange(unled.Where(k => k.Value > 0).Select(k => new Squad { Owner = defender, Kind = k.Key, Num = k.Value }));
            return squads;
        }

        /// <summary>A side's losses of each kind fall on its squads of that kind in turn.</summary>
        static void Fall(List<Squad> squads, Dictionary<int, int> left)
        {
            foreach (IGrouping<int, Squad> kind in squads.GroupBy(sq => sq.Kind))
            {
                int lost = kind.Sum(sq => sq.Num) - left[kind.Key];
                foreach (Squad squad in kind)
                {
                    int take = Math.Min(lost, squad.Num);
                    squad.Left = squad.Num - take;
                    lost -= take;
                }
            }
        }

        /// <summary>
        /// The march (its general leading a squad of each kind it took) against the castle's
        /// defence (DefenceSquads); strengths and losses as with a monster, the defender's losses
        /// leaving its soldiers. Both avatars keep a war report (each side's leader with its castle's
        /// cell, its soldiers alive and dead and the battle points they were worth, its squads) and
        /// its replay.
        /// </summary>
        void FightCastle(GameLink link, Avatar attacker, March march, Avatar defender)
        {
            Dictionary<int, SoldierStats> stats = SoldierTable();
            long Strength(IEnumerable<KeyValuePair<int, int>> side) => side.Sum(k => (long)k.Value * (stats.TryGetValue(k.Key, out SoldierStats st) ? Math.Max(st.Strength, 1) : 1));

            General general = attacker.Generals.FirstOrDefault(g => g.ID == march.GeneralID);
            Dictionary<int, int> sent = march.Soldiers;
            List<Squad> attack = sent.Select(k => new Squad { Owner = attacker, General = general, Kind = k.Key, Num = k.Value }).ToList();
            List<Squad> defence = DefenceSquads(defender);
            Dictionary<int, int> enemy = defence.GroupBy(sq => sq.Kind).ToDictionary(g => g.Key, g => g.Sum(sq => sq.Num));
            long mine = Strength(sent), theirs = Strength(enemy);
            march.Won = mine > theirs;
            march.Soldiers = Lose(sent, mine == 0 ? 1.0 : Math.Min(1.0, (double)theirs / mine));
            Fall(attack, march.Soldiers);
            Fall(defence, Lose(enemy, theirs == 0 ? 1.0 : Math.Min(1.0, (double)mine / theirs)));
            foreach (Squad squad in defence)
            {
                int lost = squad.Num - squad.Left;
                foreach (Soldier soldier in defender.Soldiers.Where(x => x.Kind == squad.Kind && x.GeneralID == squad.From))
                {
                    int take = Math.Min(lost, soldier.Count);
                    soldier.Count -= take;
                    lost -= take;
                }
            }

            int Alive(List<Squad> side) => side.Sum(sq => sq.Left);
            int Dead(List<Squad> side) => side.Sum(sq => sq.Num - sq.Left);
            int LoseBP(List<Squad> side) => side.Sum(sq => (sq.Num - sq.Left) * (stats.TryGetValue(sq.Kind, out SoldierStats st) ? st.BattlePoint : 0));
            List<WarSide> sides = new List<WarSide>
            {
                new WarSide { CID = attacker.CID, Name = attacker.Name, PortraitKind = attacker.CharKind, Level = attacker.Level, Attack = true, Win = march.Won, Alive = Alive(attack), Dead = Dead(attack), Kill = Dead(defence), LoseBP = LoseBP(attack), CastleX = attacker.CastleX, CastleY = attacker.CastleY },
                new WarSide { CID = defender.CID, Name = defender.Name, PortraitKind = defender.CharKind, Level = defender.Level, Attack = false, Win = !march.Won, Alive = Alive(defence), Dead = Dead(defence), Kill = Dead(attack), LoseBP = LoseBP(defence), CastleX = defender.CastleX, CastleY = defender.CastleY },
            };
            List<WarUnit> units = attack.Concat(defence).Select(sq => new WarUnit
            {
                CID = sq.Owner.CID, Name = sq.Owner.Name, Attack = sq.Owner == attacker, CharType = (byte)(sq.General != null ? 1 : 0), GeneralKind = sq.General?.Kind ?? 0, SolKind = sq.Kind, Alive = sq.Left, Dead = sq.Num - sq.Left,
            }).ToList();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (Avatar side in new[] { attacker, defender })
                side.WarReports.Add(new WarReport { ID = State.NextWarReportID++, HistoryType = (byte)WAR_HISTORY_TYPE.ATTACK, Attack = side == attacker, Win = (side == attacker) == march.Won, Time = now, Sides = sides, Units = units });
            AddCastleReplay(attacker, defender, attack, defence, march.Won);
            Log("avatar {0} attacks {1}'s castle: {2} against {3}, {4}; war report kept for both", attacker.Name, defender.Name, mine, theirs, march.Won ? "won" : "lost");
            link.Send(ePACKET_ID.GS_WAR_HISTORY_RECEIVE_NFY, new GS_WAR_HISTORY_RECEIVE_NFY { war_history_type = (long)WAR_HISTORY_TYPE.ATTACK });
        }

        static Dictionary<int, int> Lose(Dictionary<int, int> side, double share) =>
            side.ToDictionary(k => k.Key, k => k.Value - (int)Math.Ceiling(k.Value * share));

        /// <summary>A side cut down to the given number of soldiers, each kind in its share.</summary>
        static Dictionary<int, int> Scale(Dictionary<int, int> side, int total)
        {
            int all = side.Values.Sum();
            return all <= total ? side : side.ToDictionary(k => k.Key, k => (int)((long)k.Value * total / all));
        }

        /// <summary>The march is home: its load joins the avatar's items, the soldiers it has left the avatar's, and the client hears of them.</summary>
        void ComeHome(GameLink link, Avatar avatar, March march)
        {
            avatar.Marches.Remove(march);
            march.State = (int)WAR_STATE.BATTLE_END;
            if (march.LoadUnique != 0 && march.LoadNum > 0)
                AddItem(avatar, march.LoadUnique, (int)march.LoadNum);
            foreach (KeyValuePair<int, int> kind in march.Soldiers.Where(k => k.Value > 0))
                AddSoldiers(avatar, kind.Key, kind.Value);
            State.Save();
            Log("avatar {0}'s march {1} is home with {2} of item {3}", avatar.CID, march.WarID, march.LoadNum, march.LoadUnique);
            link.Send(ePACKET_ID.GS_WAR_RETURN_COMPLETE_NFY, new GS_WAR_RETURN_COMPLETE_NFY { result = WORLD_OK, battle_info = BattleInfo(avatar, march) });
            link.Send(ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, new GS_ITEM_RELOAD_USER_NFY { result = AVATAR_OK }, avatar.Items.Select(i => (object)ItemInfo(i)).ToArray());
            SendSoldiers(link, avatar);
            SendWarList(link, avatar);
        }
    }
}
