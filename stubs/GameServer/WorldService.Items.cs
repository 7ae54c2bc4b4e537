// Stand-in for the game's servers: the avatar's items and what is done with them. It answers each
// item request from the avatar's items (WorldService.Avatar.cs keeps and sends them) and the game's
// item tables: an item used (a supply of the EVENT_ITEM function gives the item and count of its
// first two parameters), a box opened (item_box_detail's rows: all of them, the one picked or one
// at random, by the box's type), equipment moved onto a general and back, sold (item_sell's price
// in gold), deleted, upgraded with other equipment (item_exp's experience, item_rank's silver) and
// merged into a rank higher (item_merge_cost's silver), pieces merged all at once into the items
// they make (item_piece). Each answer carries its result and then the
// items it changed, a place left empty as a record of count 0. The player's own general (the avatar,
// general 0) is sent on entering before the items, which are its. An item of the action power
// function the story window lists (VALUE_CHECK_28) used gives the action power of its first parameter.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The answers read 0 as done.
        const int ITEM_OK = 0;
        const int ITEM_FAIL = 1;
        // The silver that upgrades, merges and reinforcements cost.
        const long SILVER = 600041L;

        readonly Dictionary<long, Item_Total_Info> m_ItemTable = new Dictionary<long, Item_Total_Info>();

        void OnItems()
        {
            On<GS_ITEM_USE_REQ>(ePACKET_ID.CG_ITEM_USE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item item = Held(avatar, req.m_cItem);
                Item_Total_Info info = item == null ? null : ItemTable(item.Unique);
                int use = Math.Max(req.m_nUseItemNum, 1);
                List<Item> before = Snapshot(avatar);
                bool actionPower = info != null && info.m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.VALUE_CHECK_28;
                bool ok = info != null && item.Count >= use && (info.m_byFunctions == (int)Plugin_Item.E_SUPPLY_FUNCTION.EVENT_ITEM || actionPower) && info.m_laParam[0] > 0;
                if (ok)
                {
                    Take(avatar, item, use);
                    if (actionPower)
                    {
                        avatar.ActionPower = ActionPower(avatar) + info.m_laParam[0] * use;
                        SendActionPower(link, avatar);
                    }
                    else
                        AddItem(avatar, info.m_laParam[0], (int)Math.Max(info.m_laParam[1], 1) * use);
                    State.Save();
                    CountQuest(link, avatar, (int)QUEST_CONST.eQUESTCODE.QUESTCODE_USEITEM, req.m_cItem.m_lUnique, use);
                }
                else
                    Log("item use of {0}: not an item of a function the stand-in gives for", req.m_cItem.m_lUnique);
                link.Send(ePACKET_ID.GS_ITEM_USE_ACK, new GS_ITEM_USE_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL, m_lItemUnique = req.m_cItem.m_lUnique, m_nUseItemNum = use },
                    Changes(avatar, before));
            });

            On<GS_BOX_USE_REQ>(ePACKET_ID.GS_BOX_USE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item box = avatar.Items.FirstOrDefault(i => i.Unique == req.boxUnique && i.GeneralID == 0 && i.PosType == Plugin_Item.GetPosType(req.boxUnique));
                Item_Total_Info info = ItemTable(req.boxUnique);
                List<BoxItem> contents = Table("item/item_box_detail", row => { BoxItem b = new BoxItem(); b.SetData(row); return b; }).Where(b => b.boxUnique == req.boxUnique).ToList();
                List<Item> before = Snapshot(avatar);
                bool ok = box != null && info != null && req.count > 0 && box.Count >= req.count && contents.Count > 0
                    && (info.m_BoxType != (int)BoxItem.boxType.SELECT || (req.selectIndex >= 0 && req.selectIndex < contents.Count));
                if (ok)
                {
                    Take(avatar, box, req.count);
                    for (int n = 0; n < req.count; n++)
                    {
                        IEnumerable<BoxItem> given = info.m_BoxType == (int)BoxItem.boxType.RANDOM ? new[] { contents[m_Random.Next(contents.Count)] }
                            : info.m_BoxType == (int)BoxItem.boxType.SELECT ? new[] { contents[req.selectIndex] } : contents;
                        foreach (BoxItem b in given)
                            AddItem(avatar, b.itemUnique, b.itemNum);
                    }
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_BOX_USE_ACK, new GS_BOX_USE_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL, boxUnique = req.boxUnique, count = req.count }, Changes(avatar, before));
            });

            On<GS_ITEM_MOVE_REQ>(ePACKET_ID.CG_ITEM_MOVE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                List<Item> before = Snapshot(avatar);
                bool ok = Move(avatar, Held(avatar, req.m_cSrcItem), req.m_cDesItem);
                if (ok)
                    State.Save();
                link.Send(ePACKET_ID.GS_ITEM_MOVE_ACK, new GS_ITEM_MOVE_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL }, Changes(avatar, before));
            });

            On<GS_ITEM_SELL_REQ>(ePACKET_ID.CG_ITEM_SELL_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item item = Held(avatar, req.m_cItemVerify);
                Item_Total_Info info = item == null ? null : ItemTable(item.Unique);
                long price = info == null ? 0 : Table("item/item_sell", row => { Item_Sell sell = new Item_Sell(); sell.SetData(row); return sell; })
                    .Where(p => p.m_nItemQualityLevel == info.m_Rank && p.m_shItemRank == item.Rank).Select(p => p.m_lPrice).FirstOrDefault();
                List<Item> before = Snapshot(avatar);
                bool ok = item != null && item.GeneralID == 0 && price > 0;
                if (ok)
                {
                    avatar.Items.Remove(item);
                    AddItem(avatar, GOLD, (int)price);
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_ITEM_SELL_ACK, new GS_ITEM_SELL_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL, m_lPrice = ok ? price : 0 }, Changes(avatar, before));
            });

            On<GS_ITEM_DELETE_REQ>(ePACKET_ID.CG_ITEM_DELETE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item item = Held(avatar, req.m_cItemVerify);
                List<Item> before = Snapshot(avatar);
                bool ok = item != null && item.GeneralID == 0;
                if (ok)
                {
                    avatar.Items.Remove(item);
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_ITEM_DELETE_ACK, new GS_ITEM_DELETE_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL }, Changes(avatar, before));
            });

            On<GS_ITEM_LEVELUP_REQ>(ePACKET_ID.GS_ITEM_LEVELUP_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item item = Held(avatar, req.m_LevelUpItem);
                List<Item> materials = req.m_UseItem.Take(Math.Clamp(req.m_UseItemNum, 0, req.m_UseItem.Length)).Select(v => Held(avatar, v)).ToList();
                List<Item> before = Snapshot(avatar);
                bool ok = item != null && materials.Count > 0 && materials.All(m => m != null && m != item && m.GeneralID == 0 && ItemTable(m.Unique)?.m_IsUpgrade == 1)
                    && materials.Distinct().Count() == materials.Count && item.Level < ItemTable(item.Unique).m_Item_Max_Level;
                // Each material costs what item_rank asks for its quality and level.
                List<Item_Rank> costs = ok ? materials.Select(m => ItemRanks().FirstOrDefault(r => r.m_QualityLevel == ItemTable(m.Unique).m_nQualityLevel && r.m_Item_Level == m.Level)).ToList() : null;
                ok = ok && costs.All(c => c != null) && costs.GroupBy(c => c.m_Cost_ItemUnique).All(g => Held(avatar, g.Key) >= g.Sum(c => c.m_ItemNum));
                if (ok)
                {
                    foreach (IGrouping<long, Item_Rank> cost in costs.GroupBy(c => c.m_Cost_ItemUnique))
                        Take(avatar, avatar.Items.First(i => i.Unique == cost.Key && i.GeneralID == 0), cost.Sum(c => c.m_ItemNum));
                    foreach (Item material in materials)
                    {
                        item.Exp += material.Exp + ItemExps().Where(e => e.m_QualityLevel == ItemTable(material.Unique).m_nQualityLevel && e.m_Grade == material.Rank && e.m_Level == 1).Select(e => e.m_Exp).FirstOrDefault();
                        avatar.Items.Remove(material);
                    }
                    item.Level = LevelOf(item);
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_ITEM_LEVELUP_ACK, new GS_ITEM_LEVELUP_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL }, Changes(avatar, before));
            });

            On<GS_ITEM_LEVELMODIFY_REQ>(ePACKET_ID.GS_ITEM_LEVELMODIFY_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item item = Held(avatar, req.m_LevelUpItem);
                List<Item> before = Snapshot(avatar);
                if (item != null && item.Level != LevelOf(item))
                {
                    item.Level = LevelOf(item);
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_ITEM_LEVELMODIFY_ACK, new GS_ITEM_LEVELMODIFY_ACK { m_nResult = item != null ? ITEM_OK : ITEM_FAIL }, Changes(avatar, before));
            });

            On<GS_ITEM_MERGE_REQ>(ePACKET_ID.GS_ITEM_MERGE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                Item target = Held(avatar, req.m_TargetItem);
                Item used = Held(avatar, req.m_UseItem);
                Item_Total_Info targetInfo = target == null ? null : ItemTable(target.Unique);
                Item_Total_Info usedInfo = used == null ? null : ItemTable(used.Unique);
                Item_Merge_Cost cost = target == null ? null : Table("item/item_merge_cost", row => { Item_Merge_Cost c = new Item_Merge_Cost(); c.SetData(row); return c; })
                    .FirstOrDefault(c => c.ItemRank == target.Rank);
                List<Item> before = Snapshot(avatar);
                bool ok = targetInfo != null && usedInfo != null && target != used && used.GeneralID == 0 && cost != null
                    && targetInfo.m_Upgrade_Type == usedInfo.m_Upgrade_Type && target.Rank == used.Rank && usedInfo.m_IsEnhance == 1
                    && target.Level == targetInfo.m_Item_Max_Level && used.Level == usedInfo.m_Item_Max_Level && Held(avatar, cost.ItemUnique) >= cost.ItemNum;
                if (ok)
                {
                    Take(avatar, avatar.Items.First(i => i.Unique == cost.ItemUnique && i.GeneralID == 0), cost.ItemNum);
                    avatar.Items.Remove(used);
                    target.Rank++;
                    target.Level = 1;
                    target.Exp = 0;
                    State.Save();
                }
                link.Send(ePACKET_ID.GS_ITEM_MERGE_ACK, new GS_ITEM_MERGE_ACK { m_nResult = ok ? ITEM_OK : ITEM_FAIL, m_NewItem = ok ? ItemInfo(target) : new Plugin_Item.GameItem() },
                    Changes(avatar, before));
            });

            // Every piece stack makes as many of its table's complete item as its count holds the
            // pieces each needs (item_piece), which are used; what is over stays.
            OnEmpty(ePACKET_ID.GS_ITEM_PIECE_USE_ALL_REQ, (link, s) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                List<Item> before = Snapshot(avatar);
                int made = 0;
                foreach (Item piece in avatar.Items.Where(i => i.GeneralID == 0 && i.PosType == (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_PIECE).ToList())
                {
                    Item_Total_Info info = ItemTable(piece.Unique);
                    int count = info == null || info.m_Need_ItemNum <= 0 || ItemTable(info.m_Complete_Unique) == null ? 0 : piece.Count / info.m_Need_ItemNum;
                    if (count <= 0)
                        continue;
                    Take(avatar, piece, count * info.m_Need_ItemNum);
                    AddItem(avatar, info.m_Complete_Unique, count);
                    made += count;
                    Log("{0} merged {1} pieces {2} into {3} of item {4}", avatar.Name, count * info.m_Need_ItemNum, piece.Unique, count, info.m_Complete_Unique);
                }
                if (made > 0)
                    State.Save();
                link.Send(ePACKET_ID.GS_ITEM_PIECE_USE_ALL_ACK, new GS_ITEM_PIECE_USE_ALL_ACK { m_nResult = made > 0 ? ITEM_OK : ITEM_FAIL }, Changes(avatar, before));
            });

            // The inventory window asks, as it opens, for the items whose time is up to be taken
            // away; they are, and the items are sent again.
            m_Handlers[(int)ePACKET_ID.GS_CHECK_ITEM_REMAIN_TIME_NFY] = (link, s, packet) =>
            {
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                if (s.Avatar == null || s.Avatar.Items.RemoveAll(i => i.EndTime > 0 && i.EndTime <= now) == 0)
                    return;
                State.Save();
                link.Send(ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, new GS_ITEM_RELOAD_USER_NFY { result = ITEM_OK }, s.Avatar.Items.Select(i => (object)ItemInfo(i)).ToArray());
            };
            m_Notices.Add((int)ePACKET_ID.GS_CHECK_ITEM_REMAIN_TIME_NFY);
        }

        /// <summary>
        /// The player's own general, which is the avatar itself (its kind and level) under the id 0
        /// the client gives it (NrPersonBase.GetGeneralID before any other): the bags' items are its,
        /// and equipment taken off comes back to it. Sent before the items, as the avatar's other
        /// generals are, so that the items a general wears find it.
        /// </summary>
        void SendOwnGeneral(GameLink link, Avatar avatar)
        {
            link.Send(ePACKET_ID.GS_GENERALS_NFY, new GS_GENERALS_NFY { Cnt = 1 }, DBGeneral(new General { ID = 0, Kind = avatar.CharKind, Level = avatar.Level }));
        }

        /// <summary>
        /// Puts the item where the client asks: on a general's slot of its kind of equipment, or
        /// into a bag (its own, at the slot given or the first free one); the item in the way goes
        /// where the moved one was.
        /// </summary>
        bool Move(Avatar avatar, Item item, Plugin_Item.Item_Verify to)
        {
            if (item == null)
                return false;
            bool toGeneral = to.m_byPosType == (byte)Plugin_Item.E_ITEM_POSTYPE.GENERAL;
            if (toGeneral && ((to.m_lGeneralID != 0 && GeneralsOf(avatar).All(g => g.ID != to.m_lGeneralID)) || to.m_shPosItem != (short)Plugin_Item.GetEquipmentPos(item.Unique)))
                return false;
            if (!toGeneral && to.m_byPosType != Plugin_Item.GetPosType(item.Unique))
                return false;
            short pos = to.m_shPosItem;
            if (!toGeneral && pos < 0)
                for (pos = 0; avatar.Items.Any(i => i.GeneralID == 0 && i.PosType == to.m_byPosType && i.Pos == pos); pos++) { }
            long general = toGeneral ? to.m_lGeneralID : 0;
            Item there = avatar.Items.FirstOrDefault(i => i != item && i.PosType == to.m_byPosType && i.Pos == pos && i.GeneralID == general);
            if (there != null)
            {
                there.PosType = item.PosType;
                there.Pos = item.Pos;
                there.GeneralID = item.GeneralID;
            }
            item.PosType = to.m_byPosType;
            item.Pos = pos;
            item.GeneralID = general;
            return true;
        }

        /// <summary>The avatar's item the client names (by its id and kind); null for none.</summary>
        static Item Held(Avatar avatar, Plugin_Item.Item_Verify verify) =>
            avatar.Items.FirstOrDefault(i => i.ID == verify.m_lID && i.Unique == verify.m_lUnique);

        /// <summary>How many of the kind the avatar holds in its bags.</summary>
        static long Held(Avatar avatar, long unique) => avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).Sum(i => (long)i.Count);

        /// <summary>Takes the count from the stack; an empty stack is gone.</summary>
        static void Take(Avatar avatar, Item item, int count)
        {
            item.Count -= count;
            if (item.Count <= 0)
                avatar.Items.Remove(item);
        }

        /// <summary>The level the item's experience gives (item_exp), at most its table's maximum.</summary>
        int LevelOf(Item item)
        {
            Item_Total_Info info = ItemTable(item.Unique);
            List<Item_Exp> levels = ItemExps().Where(e => e.m_QualityLevel == info.m_nQualityLevel && e.m_Grade == item.Rank && e.m_Level >= 1 && e.m_Level <= info.m_Item_Max_Level)
                .OrderBy(e => e.m_Level).ToList();
            return Math.Max(1, levels.Where(e => e.m_NeedExp <= item.Exp).Select(e => e.m_Level).DefaultIfEmpty(item.Level).Max());
        }

        IEnumerable<Item_Exp> ItemExps() => Table("item/item_exp", row => { Item_Exp e = new Item_Exp(); e.SetData(row); return e; });

        IEnumerable<Item_Rank> ItemRanks() => Table("item/item_rank", row => { Item_Rank r = new Item_Rank(); r.SetData(row); return r; });

        /// <summary>A copy of each item as it is before a change.</summary>
        static List<Item> Snapshot(Avatar avatar) => avatar.Items.Select(i => new Item
        {
            ID = i.ID, Unique = i.Unique, GeneralID = i.GeneralID, PosType = i.PosType, Pos = i.Pos, Count = i.Count, Exp = i.Exp, Level = i.Level,
            Rank = i.Rank, EndTime = i.EndTime, Seal = i.Seal, Reinforce = i.Reinforce, Options = i.Options.ToList(),
        }).ToList();

        /// <summary>
        /// The items a change touched, as the client's records: first each place an item left (the
        /// item there with a count of 0), then each item new or changed as it is now.
        /// </summary>
        static object[] Changes(Avatar avatar, List<Item> before)
        {
            List<object> records = new List<object>();
            foreach (Item old in before)
            {
                Item now = avatar.Items.FirstOrDefault(i => i.ID == old.ID);
                if (now == null || now.PosType != old.PosType || now.Pos != old.Pos || now.GeneralID != old.GeneralID)
                {
                    Plugin_Item.GameItem gone = ItemInfo(old);
                    gone.m_nNum = 0;
                    records.Add(gone);
                }
            }
            foreach (Item now in avatar.Items)
            {
                Item old = before.FirstOrDefault(i => i.ID == now.ID);
                if (old == null || old.PosType != now.PosType || old.Pos != now.Pos || old.GeneralID != now.GeneralID || old.Count != now.Count
                    || old.Exp != now.Exp || old.Level != now.Level || old.Rank != now.Rank || old.Reinforce != now.Reinforce)
                    records.Add(ItemInfo(now));
            }
            return records.ToArray();
        }

        /// <summary>The item tables' row of the kind (weapons, armour, rides, treasures, materials, supplies, boxes, pieces); null for none.</summary>
        Item_Total_Info ItemTable(long unique)
        {
            lock (m_ItemTable)
            {
                if (m_ItemTable.Count == 0)
                {
                    var tables = new (string Path, Action<Item_Total_Info, ValtaNix.NDataReader.Row> Read)[]
                    {
                        ("item/item_weapon", (i, r) => i.Set_Weapon(r)), ("item/item_armor", (i, r) => i.Set_Armor(r)), ("item/item_ride", (i, r) => i.Set_Ride(r)),
                        ("item/item_treasure", (i, r) => i.Set_Treasure(r)), ("item/item_material", (i, r) => i.Set_Material(r)),
                        ("item/item_supplies", (i, r) => i.Set_Supplies(r)), ("item/item_box", (i, r) => i.Set_Box(r)), ("item/item_piece", (i, r) => i.Set_Piece(r)),
                    };
                    foreach (var table in tables)
                        foreach (Item_Total_Info info in Table(table.Path, row => { Item_Total_Info info = new Item_Total_Info(); table.Read(info, row); return info; }))
                            m_ItemTable[info.m_lUnique] = info;
                }
                return m_ItemTable.TryGetValue(unique, out Item_Total_Info found) ? found : null;
            }
        }
    }
}
