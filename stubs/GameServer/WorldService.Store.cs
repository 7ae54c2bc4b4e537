// Stand-in for the game's servers: the store. When the avatar enters, the game server tells what
// the store sells (GS_STORE_ITEM_NFY): the rows of the game's store table (store/item_shop) that
// the config's [standin_store] rows give goods to, each row's goods (its voucher: the type, the
// item and the count). A store item bought (GS_STORE_BUY_ITEM_REQ) costs the row's price (its
// currency item and count) a time, paid from the avatar's items, and gives its goods; the answer
// (GS_STORE_BUY_ITEM_ACK) carries the items it changed. The trader at the dock offers eight of the
// goods of the config's [standin_trade] rows, drawn anew every [standin_trade_refresh] hours or when
// a refresh is asked for (the first ones of a draw free, then for their gold); an offer bought costs
// its price and gives its goods, and another is drawn in its place. The exchange shop lists by tab
// the goods of its table (store/exchangeshop) that [standin_exchange] sells, each with what is left
// of its stock in its limit's period and its deadline; an exchange takes the materials the table
// names and gives the goods. The avatar's VIP state is sent when it enters (GS_VIP_GET_NFY): the
// first entering of a day counts the days in a row it entered and adds that day's experience of
// vip/vip_daily_reward_info (the last day's from then on). The cash store's products are the
// config's [standin_cashstore] rows (told when the avatar enters, GS_CASHSTORE_ITEM_NFY, with what
// it bought of them); a product asked to be bought (GU_BILLING_CHECK_VALIDATE_REQ) may be while
// its sale count is not used up and a period product of it does not run, and the client then asks
// the billing server, which never takes a payment: nothing here is bought with money. What the
// avatar holds from products paid with money (none so far) is counted for the charged items window
// (GS_CHARGED_ITEM_COUNT_REQ/ACK), and the gold it bought this month against the month's steps of
// store/item_accpurchasereward, whose rewards are taken a step at a time (GS_GOLD_REWARD_GET_REQ/ACK).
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
        // The trader's offers are eight.
        const int TRADE_SLOTS = 8;
        // The exchange shop's list comes a page of at most twenty goods at a time; a goods ever sold has the deadline -1.
        const int EXCHANGE_PAGE = 20;
        const long EXCHANGE_NO_DEADLINE = -1L;

        const long DAY = 86400L;

        // A goods sold for some hours is sold from the stand-in's start (unix seconds).
        readonly long m_ExchangeFrom = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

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

        void OnTrade()
        {
            On<PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_REQ>(ePACKET_ID.GS_CHAR_TRADE_ITEM_ADD_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                TradeOffers(avatar);
                TradeOffer offer = req.selectIndex >= 0 && req.selectIndex < avatar.TradeOffers.Count ? avatar.TradeOffers[req.selectIndex] : null;
                bool ok = offer != null && offer.Item > 0 && Held(avatar, offer.PriceItem) >= offer.Price;
                if (ok)
                {
                    Take(avatar, avatar.Items.First(i => i.Unique == offer.PriceItem && i.GeneralID == 0 && i.Count >= offer.Price), offer.Price);
                    AddItem(avatar, offer.Item, offer.Count);
                    Log("avatar {0} bought the trader's offer {1}: {2} of item {3} for {4} of item {5}", avatar.CID, req.selectIndex, offer.Count, offer.Item, offer.Price, offer.PriceItem);
                    avatar.TradeOffers[req.selectIndex] = TradeGoods()[m_Random.Next(TradeGoods().Count)];
                    State.Save();
                    SendItems(link, avatar);
                }
                link.Send(ePACKET_ID.GS_CHAR_TRADE_ITEM_ADD_ACK, new PROTOCOL.GS_CHAR_TRADE_ITEM_ADD_ACK { result = ok ? STORE_OK : STORE_FAIL, data = TradeSet(avatar) });
            });

            On<PROTOCOL.GS_CHAR_TRADE_REFRESH_REQ>(ePACKET_ID.GS_CHAR_TRADE_REFRESH_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                TradeOffers(avatar);
                int cost = TradeRefreshCost(avatar);
                bool ok = req.refreshCount == avatar.TradeRefreshCount && Held(avatar, GOLD) >= cost;
                if (ok)
                {
                    if (cost > 0)
                    {
                        Take(avatar, avatar.Items.First(i => i.Unique == GOLD && i.GeneralID == 0 && i.Count >= cost), cost);
                        SendItems(link, avatar);
                    }
                    DrawTradeOffers(avatar);
                    avatar.TradeRefreshCount++;
                    State.Save();
                    Log("avatar {0} refreshed the trader's offers for {1} gold", avatar.CID, cost);
                }
                link.Send(ePACKET_ID.GS_CHAR_TRADE_REFRESH_ACK, new PROTOCOL.GS_CHAR_TRADE_REFRESH_ACK { result = ok ? STORE_OK : STORE_FAIL });
                if (ok)
                    SendTrade(link, avatar);
            });
        }

        void OnExchange()
        {
            On<C2GS_ITEM_EXCHANGE_LIST_GET_REQ>(ePACKET_ID.C2GS_ITEM_EXCHANGE_LIST_GET_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                List<(DataExchangeShop Goods, Dictionary<string, string> Rule)> page = ExchangeGoods().Where(g => int.Parse(g.Rule["tab"]) == req.TabType)
                    .Skip(Math.Max(0, req.ListStartIndex)).Take(Math.Clamp(req.ListItemCount, 0, EXCHANGE_PAGE)).ToList();
                GS2C_ITEM_EXCHANGE_LIST_GET_ACK ack = new GS2C_ITEM_EXCHANGE_LIST_GET_ACK { ResultCode = STORE_OK, ListStartIndex = req.ListStartIndex, ListItemCount = page.Count };
                for (int i = 0; i < page.Count; i++)
                {
                    ack.GoodsIdxs[i] = page[i].Goods.GoodsIndex;
                    ack.ExpireTimes[i] = ExchangeDeadline(page[i].Rule);
                    ack.RemainedItemsCount[i] = ExchangeStock(avatar, page[i].Goods, page[i].Rule);
                }
                link.Send(ePACKET_ID.GS2C_ITEM_EXCHANGE_LIST_GET_ACK, ack);
            });

            On<C2GS_ITEM_EXCHANGE_REQ>(ePACKET_ID.C2GS_ITEM_EXCHANGE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                (DataExchangeShop goods, Dictionary<string, string> rule) = ExchangeGoods().FirstOrDefault(g => g.Goods.GoodsIndex == req.GoodsIdx);
                long deadline = rule == null ? 0 : ExchangeDeadline(rule);
                List<(long Item, int Count)> materials = goods == null ? null : Enumerable.Range(0, DataExchangeShop.NEED_MATERIAL_NUM)
                    .Where(i => goods.NeedMaterialUniques[i] > 0).Select(i => (goods.NeedMaterialUniques[i], goods.NeedMaterialCounts[i])).ToList();
                bool ok = goods != null && (deadline == EXCHANGE_NO_DEADLINE || deadline > DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                    && (goods.LimitedType == ExchangeShopManager.LimitedType.None || ExchangeStock(avatar, goods, rule) > 0)
                    && materials.All(m => Held(avatar, m.Item) >= m.Count);
                if (ok)
                {
                    foreach ((long item, int count) in materials)
                        Take(avatar, avatar.Items.First(i => i.Unique == item && i.GeneralID == 0 && i.Count >= count), count);
                    Item made = AddItem(avatar, goods.GoodsUnique, goods.GoodsCount);
                    if (goods.GoodsLevel > 0 && !Plugin_Item.Is_Stack(goods.GoodsUnique))
                        made.Level = goods.GoodsLevel;
                    avatar.ExchangeBuys.Add(new ExchangeBuy { Goods = goods.GoodsIndex, Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
                    State.Save();
                    Log("avatar {0} exchanged for goods {1}: {2} of item {3}", avatar.CID, goods.GoodsIndex, goods.GoodsCount, goods.GoodsUnique);
                    SendItems(link, avatar);
                }
                link.Send(ePACKET_ID.GS2C_ITEM_EXCHANGE_ACK, new GS2C_ITEM_EXCHANGE_ACK
                {
                    ResultCode = ok ? STORE_OK : STORE_FAIL,
                    GoodsIdx = req.GoodsIdx,
                    StockCount = goods == null ? 0 : ExchangeStock(avatar, goods, rule),
                });
            });
        }

        /// <summary>The exchange shop's goods the stand-in sells ([standin_exchange]), each with its rule.</summary>
        List<(DataExchangeShop Goods, Dictionary<string, string> Rule)> ExchangeGoods()
        {
            List<DataExchangeShop> table = Table<DataExchangeShop>("store/exchangeshop").ToList();
            return m_Server.Config.Rows("[standin_exchange]").Select(r => (table.FirstOrDefault(g => g.GoodsIndex == long.Parse(r["goods"])), r))
                .Where(g => g.Item1 != null).ToList();
        }

        /// <summary>When the goods is no longer sold (unix seconds), or that it is ever sold.</summary>
        long ExchangeDeadline(Dictionary<string, string> rule)
        {
            int hours = int.Parse(rule["hours"]);
            return hours < 0 ? EXCHANGE_NO_DEADLINE : m_ExchangeFrom + 3600L * hours;
        }

        /// <summary>What is left of the goods' stock in its limit's period (the day, the week, the month, or ever).</summary>
        static int ExchangeStock(Avatar avatar, DataExchangeShop goods, Dictionary<string, string> rule)
        {
            DateTime now = DateTime.UtcNow;
            DateTime from;
            switch (goods.LimitedType)
            {
                case ExchangeShopManager.LimitedType.None:
                    return 0;
                case ExchangeShopManager.LimitedType.Day:
                    from = now.Date;
                    break;
                case ExchangeShopManager.LimitedType.Week:
                    from = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
                    break;
                case ExchangeShopManager.LimitedType.Month:
                    from = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;
                default:
                    from = DateTime.MinValue;
                    break;
            }
            long since = from == DateTime.MinValue ? long.MinValue : new DateTimeOffset(from, TimeSpan.Zero).ToUnixTimeSeconds();
            return Math.Max(0, int.Parse(rule["stock"]) - avatar.ExchangeBuys.Count(b => b.Goods == goods.GoodsIndex && b.Time >= since));
        }

        /// <summary>
        /// The avatar's VIP state, its daily experience added first at the first entering of a day:
        /// the days in a row go on from yesterday, else start again at 1.
        /// </summary>
        void SendVip(GameLink link, Avatar avatar)
        {
            long today = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / DAY * DAY;
            if (avatar.VipDay != today)
            {
                avatar.VipDaily = avatar.VipDay == today - DAY ? avatar.VipDaily + 1 : 1;
                avatar.VipDay = today;
                List<NrDataVipDaily> days = Table<NrDataVipDaily>("vip/vip_daily_reward_info").OrderBy(d => d.day).ToList();
                NrDataVipDaily reward = days.LastOrDefault(d => d.day <= avatar.VipDaily);
                avatar.VipExp += reward?.exp ?? 0;
                State.Save();
                Log("avatar {0} entered {1} days in a row: {2} VIP experience, {3} in all", avatar.CID, avatar.VipDaily, reward?.exp ?? 0, avatar.VipExp);
            }
            link.Send(ePACKET_ID.GS_VIP_GET_NFY, new GS_VIP_GET_NFY { vipExp = avatar.VipExp, buffTime = avatar.VipBuffTime, nextCheckTime = today + DAY, daily = avatar.VipDaily });
        }

        void OnBilling()
        {
            // The billing server is told this game server's key, the world's name (the request has no body).
            m_Handlers[(int)ePACKET_ID.GU_BILLING_SERVERNAME_REQ] = (link, s, packet) =>
            {
                PROTOCOL.GS_BILLING_SERVERNAME_ACK ack = new PROTOCOL.GS_BILLING_SERVERNAME_ACK();
                TKString.StringChar(m_Server.Config.Worlds.FirstOrDefault(w => w.Id == m_WorldID)?.Name ?? string.Empty, ref ack.ServerName);
                link.Send(ePACKET_ID.GU_BILLING_SERVERNAME_ACK, ack);
            };

            On<PROTOCOL.GS_BILLING_CHECK_VALIDATE_REQ>(ePACKET_ID.GU_BILLING_CHECK_VALIDATE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                CASHSTORE_ITEM_BASE_DATA product = CashProducts().FirstOrDefault(p => p.IDX == req.IDX);
                bool ok = product != null && (product.SaleNum <= 0 || avatar.CashBuys.Count(b => b.Goods == product.IDX) < product.SaleNum);
                Log("avatar {0} asks to buy cash product {1}: {2}", avatar.CID, req.IDX, ok ? "it may, the billing server is asked" : "it may not");
                link.Send(ePACKET_ID.GU_BILLING_CHECK_VALIDATE_ACK, new PROTOCOL.GS_BILLING_CHECK_VALIDATE_ACK { Result = ok ? STORE_OK : STORE_FAIL, IDX = req.IDX });
            });

            m_Handlers[(int)ePACKET_ID.GU_BILLING_LOG_BUY_NFY] = (link, s, packet) =>
            {
                PROTOCOL.GS_BILLING_LOG_BUY_NFY log = packet.GetPacket<PROTOCOL.GS_BILLING_LOG_BUY_NFY>();
                if (log != null)
                    Log("billing log: cash product {0} {1} {2}", log.cashStoreIDX, log.isSuccess ? "bought" : "not bought", TKString.NEWString(log.errorMessage));
            };
            OnNotice(ePACKET_ID.GU_BILLING_LOG_RESTORE_NFY);
            OnNotice(ePACKET_ID.GU_BILLING_LOG_SUCCESS_NFY);
        }

        void OnGoldReward()
        {
            // The request has no body.
            m_Handlers[(int)ePACKET_ID.GS_CHARGED_ITEM_COUNT_REQ] = (link, s, packet) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                link.Send(ePACKET_ID.GS_CHARGED_ITEM_COUNT_ACK, new PROTOCOL.GS_CHARGED_ITEM_COUNT_ACK
                {
                    goldCount = Charged(avatar, GOLD, false), silverCount = Charged(avatar, SILVER, false), riceCount = Charged(avatar, 600001L, false),
                    woodCount = Charged(avatar, 600011L, false), copperCount = Charged(avatar, 600021L, false), ironCount = Charged(avatar, 600031L, false),
                    dragonballCount = Charged(avatar, 700072L, false),
                });
            };

            On<GS_GOLD_REWARD_GET_REQ>(ePACKET_ID.GS_GOLD_REWARD_GET_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                GoldRewardMonth(avatar);
                List<GoldReward_Data> steps = GoldRewardSteps().Where(r => r.BuyGold <= Charged(avatar, GOLD, true)).ToList();
                GoldReward_Data step = req.rewardNum == avatar.GoldRewardNum && avatar.GoldRewardNum < steps.Count ? steps[avatar.GoldRewardNum] : null;
                List<Item> before = Snapshot(avatar);
                GS_GOLD_REWARD_GET_ACK ack = new GS_GOLD_REWARD_GET_ACK { result = step != null ? STORE_OK : STORE_FAIL };
                if (step != null)
                {
                    for (int k = 0; k < GoldReward_Data.REWARD_NUM; k++)
                        if (step.ItemUnique[k] > 0)
                        {
                            AddItem(avatar, step.ItemUnique[k], step.ItemNum[k]);
                            ack.m_ItemUnique[k] = step.ItemUnique[k];
                            ack.m_ItemNum[k] = step.ItemNum[k];
                        }
                    avatar.GoldRewardNum++;
                    State.Save();
                }
                else
                    Log("gold purchase reward {0} not given: the gold bought this month reaches {1} steps", req.rewardNum, steps.Count);
                ack.rewardNum = avatar.GoldRewardNum;
                link.Send(ePACKET_ID.GS_GOLD_REWARD_GET_ACK, ack, Changes(avatar, before));
            });
        }

        /// <summary>The month's gold purchase reward state: the month, the gold bought in it, the rewards taken.</summary>
        void SendGoldReward(GameLink link, Avatar avatar)
        {
            GoldRewardMonth(avatar);
            link.Send(ePACKET_ID.GS_GOLD_REWARD_NFY, new GS_GOLD_REWARD_NFY { month = (byte)avatar.GoldRewardMonth, goldPoint = Charged(avatar, GOLD, true), goldRewardNum = avatar.GoldRewardNum });
        }

        /// <summary>The rewards taken start again with a new month.</summary>
        static void GoldRewardMonth(Avatar avatar)
        {
            if (avatar.GoldRewardMonth == DateTime.UtcNow.Month)
                return;
            avatar.GoldRewardMonth = DateTime.UtcNow.Month;
            avatar.GoldRewardNum = 0;
        }

        /// <summary>This month's steps of the gold purchase reward, fewest gold first.</summary>
        List<GoldReward_Data> GoldRewardSteps() =>
            Table<GoldReward_Data>("store/item_accpurchasereward").Where(r => r.Month == DateTime.UtcNow.Month).OrderBy(r => r.BuyGold).ToList();

        /// <summary>How many of the item the avatar got from products paid with money (this month's only, or all).</summary>
        int Charged(Avatar avatar, long unique, bool thisMonth)
        {
            DateTime now = DateTime.UtcNow;
            long since = thisMonth ? new DateTimeOffset(new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc)).ToUnixTimeSeconds() : long.MinValue;
            List<ITEM_CASHVOUCHER_DATA> vouchers = CashVouchers();
            return avatar.CashBuys.Where(b => b.Time >= since)
                .Sum(b => vouchers.Where(v => v.i64IDX == b.Goods && v.i32ItemUnique == unique).Sum(v => v.i32ItemNum));
        }

        /// <summary>The cash store's products, the items each gives, and what the avatar bought of them.</summary>
        void SendCashStore(GameLink link, Avatar avatar)
        {
            List<CASHSTORE_ITEM_BASE_DATA> products = CashProducts();
            List<ITEM_CASHVOUCHER_DATA> vouchers = CashVouchers();
            List<STOREBUYCOUNT_INFO> counts = products.Where(p => p.SaleNum > 0 && avatar.CashBuys.Any(b => b.Goods == p.IDX))
                .Select(p => new STOREBUYCOUNT_INFO { i64StoreID = p.IDX, i32BuyCount = avatar.CashBuys.Count(b => b.Goods == p.IDX) }).ToList();
            link.Send(ePACKET_ID.GS_CASHSTORE_ITEM_NFY, new GS_CASHSTORE_ITEM_NFY { itemCount = products.Count, voucherCount = vouchers.Count, buyCountCount = counts.Count, boughtCount = 0 },
                products.Cast<object>().Concat(vouchers).Concat(counts).ToArray());
        }

        /// <summary>
        /// The cash store's products ([standin_cashstore]: the product, its group, its name and
        /// explanation texts, its price, its store id, how many may be bought (0: no limit) and
        /// whether it is new or recommended).
        /// </summary>
        List<CASHSTORE_ITEM_BASE_DATA> CashProducts() => m_Server.Config.Rows("[standin_cashstore]").Select(r =>
        {
            CASHSTORE_ITEM_BASE_DATA product = new CASHSTORE_ITEM_BASE_DATA
            {
                IDX = long.Parse(r["product"]),
                group = int.Parse(r["group"]),
                textKey = int.Parse(r["text"]),
                m_ExplainKey = int.Parse(r["explain"]),
                Price_TW = long.Parse(r["price"]),
                SaleNum = short.Parse(r["sale"]),
                isNew = r["new"] == "1",
                isRecommend = r["recommend"] == "1",
                isShow = true,
            };
            TKString.StringChar("0", ref product.iconPath);
            TKString.StringChar(r["pid"], ref product.MyCardPID);
            TKString.StringChar(r["pid"], ref product.GooglePID);
            TKString.StringChar(r["pid"], ref product.OnePID);
            TKString.StringChar(r["pid"], ref product.ApplePID);
            return product;
        }).ToList();

        /// <summary>The items each cash product gives ([standin_cashstore] items: "kind:count" apart by spaces; gold is the gold voucher).</summary>
        List<ITEM_CASHVOUCHER_DATA> CashVouchers() => m_Server.Config.Rows("[standin_cashstore]").SelectMany(r =>
            r["items"].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(item => new ITEM_CASHVOUCHER_DATA
            {
                i64IDX = long.Parse(r["product"]),
                ui8VoucherType = (short)(long.Parse(item.Split(':')[0]) == GOLD ? (int)E_VOUCHER_TYPE.GOLD : 1),
                i32ItemUnique = int.Parse(item.Split(':')[0]),
                i32ItemNum = int.Parse(item.Split(':')[1]),
            })).ToList();

        /// <summary>The trader's offers and the seconds until they are drawn anew.</summary>
        void SendTrade(GameLink link, Avatar avatar)
        {
            TradeOffers(avatar);
            link.Send(ePACKET_ID.GS_CHAR_TRADE_SET_NFY, TradeSet(avatar));
            link.Send(ePACKET_ID.GS_CHAR_TRADE_AUTO_REFRESH_NFY, new PROTOCOL.GS_CHAR_TRADE_AUTO_REFRESH_NFY { leftRefreshTime = Math.Max(0, avatar.TradeRefreshTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds()) });
        }

        /// <summary>The avatar's offers, drawn anew when none were drawn yet or their time has passed.</summary>
        void TradeOffers(Avatar avatar)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if (avatar.TradeOffers.Count > 0 && avatar.TradeRefreshTime > now)
                return;
            DrawTradeOffers(avatar);
            avatar.TradeRefreshCount = 0;
            Dictionary<string, string> rule = m_Server.Config.Rows("[standin_trade_refresh]").FirstOrDefault();
            avatar.TradeRefreshTime = now + 3600L * (rule == null ? 24 : int.Parse(rule["hours"]));
            State.Save();
        }

        /// <summary>Eight offers drawn from the trader's goods, each of them once while there are enough.</summary>
        void DrawTradeOffers(Avatar avatar)
        {
            List<TradeOffer> goods = TradeGoods();
            avatar.TradeOffers.Clear();
            List<TradeOffer> left = new List<TradeOffer>();
            while (goods.Count > 0 && avatar.TradeOffers.Count < TRADE_SLOTS)
            {
                if (left.Count == 0)
                    left.AddRange(goods);
                int n = m_Random.Next(left.Count);
                avatar.TradeOffers.Add(left[n]);
                left.RemoveAt(n);
            }
            avatar.TradeSetTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>The goods the trader draws his offers from ([standin_trade]).</summary>
        List<TradeOffer> TradeGoods() => m_Server.Config.Rows("[standin_trade]").Select(r => new TradeOffer
        {
            Item = int.Parse(r["item"]), Count = int.Parse(r["count"]), PriceItem = int.Parse(r["price_item"]), Price = int.Parse(r["price"]),
            ViewCash = int.Parse(r["view_cash"]), Special = r["special"] == "1", Color = short.Parse(r["color"]),
        }).ToList();

        /// <summary>The gold a refresh costs now: none for the first ones of a draw.</summary>
        int TradeRefreshCost(Avatar avatar)
        {
            Dictionary<string, string> rule = m_Server.Config.Rows("[standin_trade_refresh]").FirstOrDefault();
            return rule == null || avatar.TradeRefreshCount < int.Parse(rule["free"]) ? 0 : int.Parse(rule["cost"]);
        }

        PROTOCOL.GS_CHAR_TRADE_SET_NFY TradeSet(Avatar avatar)
        {
            PROTOCOL.GS_CHAR_TRADE_SET_NFY set = new PROTOCOL.GS_CHAR_TRADE_SET_NFY
            {
                listSettingTime = avatar.TradeSetTime,
                refreshCount = (short)avatar.TradeRefreshCount,
                refreshCost = (short)TradeRefreshCost(avatar),
            };
            for (int i = 0; i < avatar.TradeOffers.Count && i < TRADE_SLOTS; i++)
            {
                TradeOffer offer = avatar.TradeOffers[i];
                set.itemUnique[i] = offer.Item;
                set.itemNum[i] = offer.Count;
                set.needItem_Unique[i] = offer.PriceItem;
                set.needItem_Num[i] = offer.Price;
                set.view_Cash[i] = offer.ViewCash;
                set.isSpecial[i] = offer.Special;
                set.slotColor[i] = offer.Color;
            }
            return set;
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
