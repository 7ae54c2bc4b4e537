/*
 * Drives the in-process territory through the dock's trader, the exchange shop, the store and the
 * VIP window, then checks the labels shown and the item counts before and after each purchase.
 * OpenDock and OpenStore click through the menus and give the frames time to open each window.
 * Held and Labels read the bags and the UI state the assertions compare. Every test starts from
 * the same TerritoryEntry, so bag contents and open windows carry over between tests. That is why
 * counts are read before acting and each test ends with CloseAll.
 */
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store, the trader and the exchange shop at the dock, VIP and the purchases, from the
    /// territory entered in-process: the dock's menu (its cell, then MAINBOTTOM's buttons) opens the
    /// trader, whose gold button opens the store; the inventory's VIP button opens the VIP window.
    /// Each test closes what it opened.
    /// </summary>
    [Collection("Territory")]
    public class StoreTests
    {
        /// <summary>
        /// Item unique of the gold currency: purchases are checked by reading its count with
        /// Common_Item.GetItemNum before and after.
        /// </summary>
        const long GOLD = 700001L;
        /// <summary>
        /// Shared territory whose click, run, wait and log helpers drive every step; the windows
        /// and bags it holds persist from test to test.
        /// </summary>
        readonly TerritoryEntry m_Territory;

        public StoreTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The UIMgr singleton is looked up again on each use, so Get calls always see the current
        /// set of open windows.
        /// </summary>
        static UIMgr UI => MonoBehaviour_Singleton<UIMgr>.Instance;

        /// <summary>The dock's menu button of that place (4 the trader, 5 the exchange shop).</summary>
        void OpenDock(int menu)
        {
            // Selects the dock's cell first so that MAINBOTTOM shows that building's menu buttons;
            // the waits let those frames build the windows before the next click.
            m_Territory.Click("BT_BDSelect7");
            m_Territory.RunFor(1f);
            m_Territory.Click("BT_BuildingMenu" + menu);
            m_Territory.RunFor(2f);
        }

        /// <summary>The trader's gold button opens the store on its gold tab; a tab picked shows its list.</summary>
        Store_Dlg OpenStore(string tab)
        {
            // The trader's window must be open before BT_GoldBuy exists to be clicked.
            OpenDock(4);
            m_Territory.Click("BT_GoldBuy");
            m_Territory.RunFor(1f);
            m_Territory.Click(tab);
            m_Territory.RunFor(1f);
            return UI.Get<Store_Dlg>(G_ID.STORE_DLG);
        }

        /// <summary>
        /// Windows close in the order given, so callers list message boxes before the windows under
        /// them; the half second lets the closes finish.
        /// </summary>
        void CloseAll(params G_ID[] ids)
        {
            foreach (G_ID id in ids)
                UI.Close(id);
            m_Territory.RunFor(0.5f);
        }

        /// <summary>How many of the kind the bags hold (a stack's count, or a piece of equipment each).</summary>
        static long Held(long unique) =>
            Common_Item.GetItems(Plugin_Item.GetPosType(unique)).Where(i => i.m_lUnique == unique).Sum(i => (long)i.m_nNum);

        /// <summary>
        /// GetComponentsInChildren without an argument skips inactive objects, so only the shown
        /// labels are returned, in hierarchy order.
        /// </summary>
        static string[] Labels(Form form, string name) =>
            form.root.GetComponentsInChildren<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();

        [Fact]
        public void TheStoreListsWhatTheStandInSellsAndAnItemBoughtWithGoldIsInTheBag()
        {
            Store_Dlg store = OpenStore("TabButton_3");
            Assert.Equal(new[] { "Rice Sack", "Wood Bundle" }, Labels(store, "La_Name"));
            // Counts are taken after the store opens and before the click, so the later checks
            // compare against this test's own starting values.
            long gold = Common_Item.GetItemNum(GOLD), rice = Common_Item.GetItemNum(600001L);

            m_Territory.Click("BT_Purchase");
            m_Territory.RunUntil(() => UI.Get<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG) != null, 10, "no buy box");
            Assert.Equal("Rice Sack", UI.Get<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG).GetControl<UILabel>("La_ItemName").text);
            m_Territory.Click("Button_OK");
            // Waits on the bag count itself, since the item arrives only after the server answers;
            // 1000 rice for 100 gold is the price asserted below.
            m_Territory.RunUntil(() => Common_Item.GetItemNum(600001L) == rice + 1000, 10, "no rice came");

            Assert.Equal(gold - 100, Common_Item.GetItemNum(GOLD));
            Assert.Null(UI.Get<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG));
            // The store's remaining-gold label must follow the purchase without reopening, e.g.
            // 5000 held shows "4900".
            Assert.Equal((gold - 100).ToString(), store.GetControl<UILabel>("La_GoldRemain").text);
            CloseAll(G_ID.STORE_DLG, G_ID.TRADE_DLG);
        }

        [Fact]
        public void AnItemDearerThanTheGoldHeldShowsHowMuchGoldIsShortAndSendsNothing()
        {
            OpenStore("TabButton_6");
            long gold = Common_Item.GetItemNum(GOLD);
            // Clicks the second BT_Purchase row of the cash tab, the item priced at 5000 gold.
            Assert.True(PlayerInput.Click("BT_Purchase", 2));
            m_Territory.RunFor(1f);

            MsgBox_BuyGold_Dlg shortOf = UI.Get<MsgBox_BuyGold_Dlg>(G_ID.MSGBOX_BUYGOLD_DLG);
            // The n0 format groups digits in the current culture, e.g. 1200 held gives "You are
            // 3,800 gold short."
            Assert.Equal($"You are {5000 - gold:n0} gold short.", shortOf.GetControl<UILabel>("La_BuyResource0").text);
            Assert.Null(UI.Get<MsgBox_BuyItem_Dlg>(G_ID.MSGBOX_BUYITEM_DLG));
            // The server log proves that no buy request left the client.
            Assert.False(m_Territory.Logged("bought store item 56002"));
            CloseAll(G_ID.MSGBOX_BUYGOLD_DLG, G_ID.STORE_DLG, G_ID.TRADE_DLG);
        }

        [Fact]
        public void TheCashTabAfterALongerListWalksOnlyItsOwnRowsShownAsWhenOpenedStraight()
        {
            Store_Dlg store = OpenStore("TabButton_6");
            LoopScrollViewManager rows = store.GetControl<BindScrollView>("NLB_BuyResource").loopManager;
            // The loop scroll's item scripts for this tab: 3 rows here, then 2 after the switch.
            Assert.Equal(3, rows.itemScripts.Count);
            // Only log lines written after the tab switch are searched for exceptions.
            int logged = m_Territory.ClientLog.Count;
            m_Territory.Click("TabButton_1");
            m_Territory.RunFor(1f);

            Assert.Equal(2, rows.itemScripts.Count);
            Assert.DoesNotContain(m_Territory.ClientLog.Skip(logged), line => line.StartsWith("Exception"));
            Assert.Equal(new[] { "500 gold and 10 jade.", "3,000 gold." }, Labels(store, "La_DetailTxt"));
            Assert.Equal(2, store.root.GetComponentsInChildren<UITextButton>().Count(b => b.name == "BT_Tooltip"));
            CloseAll(G_ID.STORE_DLG, G_ID.TRADE_DLG);
        }

        /// <summary>A product's count reset while the cash tab is shown lists the cash tab's rows again.</summary>
        [Fact]
        public void TheCashTabListsItsOwnRowsAgainWhenAProductsCountResets()
        {
            Store_Dlg store = OpenStore("TabButton_1");
            string[] rows = Labels(store, "La_Name");
            // Store 2001 gets a refresh time of 1 while the tab is shown; the list is rebuilt and
            // must match the rows read before.
            NrTSingleton<CashStoreManager>.Instance.CashStore.SetResetTime(new Protocol.Plugin.Define.VOUCHER_DATA { i64StoreID = 2001, i64RefreshTime = 1 });
            m_Territory.RunFor(0.5f);

            Assert.Equal(rows, Labels(store, "La_Name"));
            CloseAll(G_ID.STORE_DLG, G_ID.TRADE_DLG);
        }

        [Fact]
        public void ATradersOfferBoughtGivesItsGoodsAndTheOffersRefreshFreeThenForGold()
        {
            OpenDock(4);
            Trade_Dlg trade = UI.Get<Trade_Dlg>(G_ID.TRADE_DLG);
            Assert.Equal(8, Labels(trade, "La_ItemName").Length);
            // The offers are drawn at random: the first the bags can pay for (the buy box opens for it).
            int offer = Enumerable.Range(0, 8).First(i => Common_Item.GetItemNum(TradeManager.GetNeedItemUnique(i)) >= TradeManager.GetNeedItemNum(i));
            int item = TradeManager.GetItemUnique(offer), count = TradeManager.GetItemNum(offer), price = TradeManager.GetNeedItemNum(offer);
            long priceItem = TradeManager.GetNeedItemUnique(offer);
            long held = Held(item), paid = Held(priceItem);

            Assert.True(PlayerInput.Click("BT_Purchase", offer + 1));
            m_Territory.RunFor(1f);
            m_Territory.Click("Button_OK02");
            m_Territory.RunUntil(() => m_Territory.Logged("bought the trader's offer " + offer), 10, "the offer was not bought");
            m_Territory.RunFor(1f);
            // When the goods and the price are the same item, both changes land on one count, e.g.
            // 1000 given and 100 paid is a net gain of 900.
            Assert.Equal(held + count - (item == priceItem ? price : 0), Held(item));
            Assert.Equal(paid - price + (item == priceItem ? count : 0), Held(priceItem));

            for (int free = 3; free > 0; free--)
            {
                Assert.Equal($"Refresh ({free} free)", trade.GetControl<UITextButton>("BT_Refresh_FREE").text);
                m_Territory.Click("BT_Refresh_FREE");
                // The server's refresh count rises by one per free refresh: free 3, 2 and 1 wait
                // for counts 1, 2 and 3.
                m_Territory.RunUntil(() => TradeManager.GetRefreshCount() == 4 - free, 10, "no refresh came");
                m_Territory.RunFor(0.5f);
            }
            // After three free refreshes the free button hides and the paid one shows a price of
            // 20 gold; clicking it opens only a buy box, which is closed unconfirmed.
            Assert.False(trade.GetControl<UITextButton>("BT_Refresh_FREE").gameObject.activeSelf);
            Assert.Equal("20", trade.GetControl<UILabel>("La_GoldNum").text);
            m_Territory.Click("BT_Refresh");
            m_Territory.RunUntil(() => UI.Get<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG) != null, 10, "no buy box");
            Assert.NotNull(UI.Get<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG));
            CloseAll(G_ID.MSGBOX_BUY_DLG, G_ID.TRADE_DLG);
        }

        [Fact]
        public void AnExchangeTakesTheMaterialsAndGivesTheGoods()
        {
            OpenDock(5);
            Trade_ExchangeShop_Dlg shop = UI.Get<Trade_ExchangeShop_Dlg>(G_ID.TRADE_EXCHANGESHOP_DLG);
            Assert.Equal(new[] { "Iron Sword" }, Labels(shop, "La_ItemName"));
            // Swords are counted with Held because each is its own piece of equipment; the
            // materials are stacks read with GetItemNum.
            long swords = Held(1001L), nails = Common_Item.GetItemNum(600101L), iron = Common_Item.GetItemNum(600031L);

            m_Territory.Click("BT_Exchange");
            m_Territory.RunFor(1f);
            m_Territory.Click("Button_OK");
            m_Territory.RunUntil(() => Held(1001L) == swords + 1, 10, "no sword came");

            Assert.Equal(nails - 2, Common_Item.GetItemNum(600101L));
            Assert.Equal(iron - 1000, Common_Item.GetItemNum(600031L));
            // The material label reads held over needed, e.g. 10 nails before the trade shows "8 /
            // 2".
            Assert.Equal($"{nails - 2} / 2", Labels(shop, "La_Item_1").Single());
            CloseAll(G_ID.TRADE_EXCHANGESHOP_DLG);
        }

        [Fact]
        public void TheInventorysVipButtonShowsTheAvatarsVipState()
        {
            // The main menu row may not exist yet, so the third BT_Menu click is retried until it
            // succeeds.
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 30, "no inventory row in the main menu");
            m_Territory.RunFor(1f);
            m_Territory.Click("BT_vip");
            m_Territory.RunFor(2f);

            DLG_Vip vip = UI.Get<DLG_Vip>(G_ID.DLG_VIP);
            UserVip state = NrTSingleton<UserData>.Instance.Vip;
            Assert.Equal(10, state.GetExp());
            Assert.Equal(1, state.GetDaily());
            Assert.Equal("VIP 0", vip.GetControl<UILabel>("La_VIPPresentLevel").text);
            Assert.Equal("10", vip.GetControl<UILabel>("La_VIPExp1").text);
            // With 10 experience this text puts the next level at 100.
            Assert.Equal("90 more to the next level", vip.GetControl<UILabel>("La_RemainExp").text);
            Assert.Equal(new[] { "VIP 1", "VIP 2", "VIP 3" }, vip.root.GetComponentsInChildren<UITextButton>().Where(b => b.name == "BT_VIPLevel").Select(b => b.text));
            Assert.Equal(new[] { "Resource output", "Auto-repulse time" }, Labels(vip, "La_BuffName"));
            CloseAll(G_ID.DLG_VIP, G_ID.INVENTORY_DLG);
        }

        /// <summary>A player at VIP 2 finds VIP 2 marked in the level list and its three perks listed.</summary>
        [Fact]
        public void TheVipWindowMarksThePlayersVipLevelAndListsItsPerks()
        {
            UserVip state = NrTSingleton<UserData>.Instance.Vip;
            long exp = state.GetExp(), before = state.GetBeforeExp();
            // Sets experience to 600 and keeps the other VIP fields; the values read just above
            // are restored in finally, even after a failed assertion.
            state.SetVipData(600, state.GetBuffTime(), state.GetNextCheckTime(), state.GetDaily());
            try
            {
                m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 30, "no inventory row in the main menu");
                m_Territory.RunFor(1f);
                m_Territory.Click("BT_vip");
                m_Territory.RunFor(2f);

                DLG_Vip vip = UI.Get<DLG_Vip>(G_ID.DLG_VIP);
                // Rows holding a level button whose DT_VIPSelect marker is active; exactly one,
                // VIP 2, is expected.
                Assert.Equal(new[] { "VIP 2" }, vip.root.GetComponentsInChildren<LoopBaseItem>().Where(r => r.Get<UITextButton>("BT_VIPLevel") != null)
                    .Where(r => r.Get<UISprite>("DT_VIPSelect").gameObject.activeSelf).Select(r => r.Get<UITextButton>("BT_VIPLevel").text));
                Assert.Equal(new[] { "Resource output", "Auto-repulse time", "Building queues" }, Labels(vip, "La_BuffName"));
            }
            finally
            {
                CloseAll(G_ID.DLG_VIP, G_ID.INVENTORY_DLG);
                state.SetVipData(exp, state.GetBuffTime(), state.GetNextCheckTime(), state.GetDaily());
                state.SetBeforeExp(before);
            }
        }

        [Fact]
        public void ACashProductsPurchaseReachesTheBillingServerAndEndsUnpaidWithNothingGiven()
        {
            OpenStore("TabButton_1");
            long gold = Common_Item.GetItemNum(GOLD), jade = Common_Item.GetItemNum(700072L);
            m_Territory.Click("BT_Purchase");
            m_Territory.RunUntil(() => UI.Get<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG) != null, 10, "no product box");
            Assert.Equal("Gold Pouch", UI.Get<Store_BuyInfo_Dlg>(G_ID.STORE_BUYINFO_DLG).GetControl<UILabel>("LB_ProductName").text);
            m_Territory.Click("Button_OK");
            m_Territory.RunFor(1f);
            m_Territory.Click("Button_OK");
            // The second OK confirms the payment step; the test then waits for the billing
            // server's unpaid answer for gold_500.
            m_Territory.RunUntil(() => m_Territory.Logged("gold_500: not paid"), 10, "the billing server was not asked");
            m_Territory.RunFor(1f);

            Assert.True(m_Territory.Logged("asks to buy cash product 2001: it may"));
            // The billing flow must be left idle after the refusal, so a later purchase can start.
            Assert.False(BillingManager.Instance.getBillingBase().isProcessing);
            Assert.Contains(m_Territory.ClientLog, line => line.Contains("Errorcode = 301"));
            // Neither currency changes, because the product was never paid for.
            Assert.Equal(gold, Common_Item.GetItemNum(GOLD));
            Assert.Equal(jade, Common_Item.GetItemNum(700072L));
            CloseAll(G_ID.STORE_DLG, G_ID.TRADE_DLG);
        }
    }
}
