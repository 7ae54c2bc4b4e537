// Stand-in for the game's servers: the store. When the avatar enters, the game server tells what
// the store sells (GS_STORE_ITEM_NFY): the rows of the game's store table (store/item_shop) that
// the config's [standin_store] rows give goods to, each row's goods (its voucher: the type, the
// item and the count). A store item bought (GS_STORE_BUY_ITEM_REQ) costs the row's price (its
// currency item and count) a time, paid from the avatar's items, and gives its goods; the answer
// (GS_STORE_BUY_ITEM_ACK) carries the items it changed. Nothing here is bought with money.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The store's answers read 0 as done.
        const int STORE_OK = 0;
        const int STORE_FAIL = 1;

        void OnStore()
        {
            On<GS_STORE_BUY_ITEM_REQ>(ePACKET_ID.GS_STORE_BUY_ITEM_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                STORE_ITEM row = StoreRows().FirstOrDefault(r => r.m_Idx == req.m_StoreIDX);
                ITEM_VOUCHER_DATA voucher = StoreVouchers().FirstOrDefault(v => v.i64StoreID == req.m_StoreIDX);
                long price = row == null ? 0 : row.m_nItemNum * req.m_BuyCount;
                List<Item> before = Snapshot(avatar);
                bool ok = row != null && voucher != null && req.m_BuyCount > 0 && row.m_nGroup == req.m_Group && voucher.ui8VoucherType == req.m_Type
                    && price > 0 && Held(avatar, row.m_nItemUnique) >= price;
                if (ok)
                {
                    Take(avatar, avatar.Items.First(i => i.Unique == row.m_nItemUnique && i.GeneralID == 0 && i.Count >= price), (int)price);
                    AddItem(avatar, voucher.i32ItemUnique, voucher.i32ItemNum * req.m_BuyCount);
                    State.Save();
                    Log("avatar {0} bought store item {1} {2} times for {3} of item {4}", avatar.CID, row.m_Idx, req.m_BuyCount, price, row.m_nItemUnique);
                }
                else
                    Log("store item {0} not bought: {1}", req.m_StoreIDX, row == null || voucher == null ? "the store sells none such" : "its price is not there");
                link.Send(ePACKET_ID.GS_STORE_BUY_ITEM_ACK, Packet("GS_STORE_BUY_ITEM_ACK", ("m_Result", ok ? STORE_OK : STORE_FAIL), ("m_StoreIDX", req.m_StoreIDX), ("m_BuyCount", req.m_BuyCount)),
                    Changes(avatar, before));
            });
        }

        /// <summary>What the store sells: each row with goods, then the goods of each.</summary>
        void SendStore(GameLink link, Avatar avatar)
        {
            List<ITEM_VOUCHER_DATA> vouchers = StoreVouchers().ToList();
            List<STORE_ITEM_BASE_DATA> rows = StoreRows().Where(r => vouchers.Any(v => v.i64StoreID == r.m_Idx)).Select(r => new STORE_ITEM_BASE_DATA
            {
                i64Idx = r.m_Idx,
                ui8Group = (byte)r.m_nGroup,
                isRecommend = r.m_isRecommend,
                i32Price = (int)r.m_nPrice,
                fPrice = r.m_fPrice,
                i64ItemUnique = r.m_nItemUnique,
                i32ItemNum = (int)r.m_nItemNum,
                i32BounusItemNum = (int)r.m_nBounusItemNum,
                i32GetMoney = (int)r.m_nGetMoney,
                ui8SaleNum = (byte)r.m_nSaleNum,
                i8Gift = r.m_nGift,
                i8Event = r.m_isEvent,
                i32VipExp = r.m_nVipExp,
            }).ToList();
            link.Send(ePACKET_ID.GS_STORE_ITEM_NFY, new GS_STORE_ITEM_NFY { storeItemCount = rows.Count, voucherCount = vouchers.Count },
                rows.Cast<object>().Concat(vouchers).ToArray());
        }

        IEnumerable<STORE_ITEM> StoreRows() => Table<STORE_ITEM>("store/item_shop");

        /// <summary>The goods of the store's rows ([standin_store]: the row, the voucher type, the item, the count).</summary>
        IEnumerable<ITEM_VOUCHER_DATA> StoreVouchers() => m_Server.Config.Rows("[standin_store]").Select(r => new ITEM_VOUCHER_DATA
        {
            i64StoreID = long.Parse(r["store"]),
            ui8VoucherType = byte.Parse(r["type"]),
            i32ItemUnique = int.Parse(r["item"]),
            i32ItemNum = int.Parse(r["count"]),
        });

        /// <summary>A packet of the client's whose class it keeps to itself, its fields set by name.</summary>
        static object Packet(string name, params (string Field, object Value)[] fields)
        {
            Type type = Packets.Find(name);
            object packet = Activator.CreateInstance(type);
            foreach ((string field, object value) in fields)
            {
                System.Reflection.FieldInfo info = type.GetField(field);
                info.SetValue(packet, Convert.ChangeType(value, info.FieldType));
            }
            return packet;
        }
    }
}
