// Stand-in for the game's servers: the avatar's own buildings and items, kept with it and sent
// whole on each entering (after the avatar's data, before the end of the first data). At its first
// entering an avatar gets what a new one starts with: the buildings the game's tables make fixed
// (each building kind of building_kind that cannot be demolished, at level 1, on the first free
// cell of its cell type in territory_cell) and the items of the config's [standin]
// new_avatar_items, each in the bag the client's Plugin_Item.GetPosType gives its kind. The
// buildings it enters once are kept as the client reports them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ValtaNix;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // GS_TERRITORY_BUILDING_FIRSTENTER_ACK reads 0 as done.
        const int AVATAR_OK = 0;
        const int AVATAR_FAIL = 1;

        void OnAvatar()
        {
            On<GS_TERRITORY_BUILDING_FIRSTENTER_REQ>(ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_REQ, (link, s, req) =>
            {
                bool standing = s.Avatar != null && s.Avatar.Buildings.Any(b => b.Unique == req.buildingUnique);
                if (standing && !s.Avatar.EnteredBuildings.Contains(req.buildingUnique))
                {
                    s.Avatar.EnteredBuildings.Add(req.buildingUnique);
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_ACK, new GS_TERRITORY_BUILDING_FIRSTENTER_ACK
                {
                    i32Result = standing ? AVATAR_OK : AVATAR_FAIL,
                    buildingUnique = req.buildingUnique,
                });
            });
        }

        /// <summary>The avatar's buildings, the ones it has entered and its items, as the client loads them on entering.</summary>
        void SendAvatar(GameLink link, Avatar avatar)
        {
            if (!avatar.Started)
            {
                StartAvatar(avatar);
                State.Save();
            }
            SendBuildings(link, avatar);
            link.Send(ePACKET_ID.GS_BUILDING_FIRSTENTER_NFY, new GS_BUILDING_FIRSTENTER_NFY { Cnt = avatar.EnteredBuildings.Count },
                avatar.EnteredBuildings.Select(u => (object)new BUILDING_FIRSTENTER { buildingUnique = u }).ToArray());
            SendOwnGeneral(link, avatar);
            link.Send(ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, new GS_ITEM_RELOAD_USER_NFY { result = AVATAR_OK },
                avatar.Items.Select(i => (object)ItemInfo(i)).ToArray());
        }

        /// <summary>The avatar's buildings as they stand, which replace the ones the client keeps.</summary>
        void SendBuildings(GameLink link, Avatar avatar)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            link.Send(ePACKET_ID.GS_TERRITORY_INFO_NFY, new GS_TERRITORY_INFO_NFY { Result = AVATAR_OK, Cnt = (short)avatar.Buildings.Count },
                avatar.Buildings.Select(b => (object)BuildingInfo(b, now)).ToArray());
        }

        /// <summary>What a new avatar starts with: the tables' fixed buildings and the config's items.</summary>
        void StartAvatar(Avatar avatar)
        {
            List<Territory_Cell> cells = Table("territory/territory_cell", row => { Territory_Cell cell = new Territory_Cell(); cell.SetData(row); return cell; })
                .Where(c => c.m_i32Cell_Index > 0).OrderBy(c => c.m_i32Cell_Index).ToList();
            foreach (Building_Kind kind in Table("territory/building_kind", row => { Building_Kind kind = new Building_Kind(); kind.SetData(row); return kind; })
                .Where(k => k.m_i32Index > 0 && k.m_i16IsDelete == 0).OrderBy(k => k.m_i32Index))
            {
                Territory_Cell cell = cells.FirstOrDefault(c => c.m_i16Cell_Type == kind.m_nCell_Type && avatar.Buildings.All(b => b.Cell != c.m_i32Cell_Index));
                if (cell == null)
                {
                    Log("building kind {0} of cell type {1} has no free cell of its type in territory_cell: not given", kind.m_i32Index, kind.m_nCell_Type);
                    continue;
                }
                avatar.Buildings.Add(new Building { ID = State.NextBuildingID++, Unique = kind.m_i32Index, Cell = cell.m_i32Cell_Index, Level = 1 });
            }
            foreach (KeyValuePair<long, int> item in m_Server.Config.NewAvatarItems)
                AddItem(avatar, item.Key, item.Value);
            avatar.Started = true;
        }

        /// <summary>
        /// Adds to the stack of that kind in its bag, or puts a new one in the bag's first free slot;
        /// equipment does not stack (Plugin_Item.Is_Stack): each piece takes a slot of its own, at
        /// the rank its table gives.
        /// </summary>
        Item AddItem(Avatar avatar, long unique, int count)
        {
            byte bag = Plugin_Item.GetPosType(unique);
            Item item = avatar.Items.FirstOrDefault(i => i.Unique == unique && i.PosType == bag && i.GeneralID == 0);
            if (item != null && Plugin_Item.Is_Stack(unique))
            {
                item.Count += count;
                return item;
            }
            for (int n = Plugin_Item.Is_Stack(unique) ? 1 : count; n > 0; n--)
            {
                short slot = 0;
                while (avatar.Items.Any(i => i.PosType == bag && i.Pos == slot))
                    slot++;
                item = new Item { ID = State.NextItemID++, Unique = unique, PosType = bag, Pos = slot, Count = Plugin_Item.Is_Stack(unique) ? count : 1, Level = 1, Rank = (short)(ItemTable(unique)?.m_Rank ?? 0) };
                avatar.Items.Add(item);
            }
            return item;
        }

        /// <summary>The rows of a table of the client's data folder, each read by the client's own row class.</summary>
        IEnumerable<T> Table<T>(string path, Func<NDataReader.Row, T> read)
        {
            NDataReader reader = new NDataReader();
            string file = Path.Combine(m_Server.DataFolder ?? string.Empty, "xml", "customserialize", path + ".valdatec");
            if (!reader.Load(file) || !reader.BeginSection("Table"))
            {
                Log("the table {0} cannot be read", file);
                yield break;
            }
            foreach (NDataReader.Row row in reader)
                yield return read(row);
        }

        /// <summary>The building as the client reads it: its times as the seconds left.</summary>
        static Protocol.Plugin.Define.Building BuildingInfo(Building building, long now) => new Protocol.Plugin.Define.Building
        {
            BuildingID = building.ID,
            Building_Unique = building.Unique,
            Cellpos = building.Cell,
            Level = building.Level,
            BuildingStatus = building.Status,
            BuildingTime = SecondsLeft(building.BuildEnd, now),
            LastCollectTime = SecondsLeft(building.CollectEnd, now),
            LastCollectTime_Sec = building.LastCollect,
            AssignGeneralID = building.AssignGeneralID,
            AssignTime = building.AssignTime,
            WorkGeneralID = building.WorkGeneralID,
            Make_Unique = building.MakeUnique,
            Make_Num = building.MakeNum,
            StartAccelTime = building.AccelStart,
            EndAccelTime = building.AccelEnd,
            AccelRate = building.AccelRate,
        };

        /// <summary>A time to come as the seconds left; none or one passed is 0, which the client reads as ended.</summary>
        static long SecondsLeft(long end, long now) => end > now ? end - now : 0;

        static Plugin_Item.GameItem ItemInfo(Item item)
        {
            Plugin_Item.GameItem info = new Plugin_Item.GameItem
            {
                m_lID = item.ID,
                m_lGeneralID = item.GeneralID,
                m_lUnique = item.Unique,
                m_byPosType = item.PosType,
                m_shPosItem = item.Pos,
                m_nNum = item.Count,
                m_lExp = item.Exp,
                m_nLevel = item.Level,
                m_shRank = item.Rank,
                m_lEndTime = item.EndTime,
                m_bySealInfo = item.Seal,
                m_Reinforce = item.Reinforce,
            };
            for (int i = 0; i < item.Options.Count && i < info.m_Option.Length; i++)
                info.m_Option[i].m_BuffUnique = item.Options[i];
            return info;
        }
    }
}
