using System;
using System.Diagnostics;
using System.Linq;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ItemTests
    {
        /// <summary>
        /// The UI manager as the first scene holds it, the form factory, and the texts and item
        /// tables the start loads, for the item windows.
        /// </summary>
        static UIMgr SetUpUi()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PlayerLoopHost.DataFolder + "/");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            foreach (NrTableBase table in new NrTableBase[]
            {
                new NrTable_Item_Weapon(CDefinePath.s_strItemWeaponURL), new NrTable_Item_Material(CDefinePath.s_strItemMaterialURL),
                new NrTable_Item_Supplies(CDefinePath.s_strItemSuppliesURL), new NrTable_Item_Box(CDefinePath.s_strItemBoxURL),
                new NrTable_BoxItem(CDefinePath.BOXITEM_DETAIL_URL), new NrTable_Item_Exp(CDefinePath.s_strItemExpURL),
                new NrTable_Item_Rank(CDefinePath.s_strItemRankURL), new NrTable_Item_Merge_Cost(CDefinePath.s_steItemMergeCostURL),
                new NrTable_Item_Sell(CDefinePath.s_strItemSellURL), new NrTable_Item_Piece(CDefinePath.s_strItemPieceURL),
            })
                Assert.True(StageHelper.TableInspector.LoadTable(table), table.GetType().Name);
            NrTSingleton<FormsManager>.Instance.SetCreateFactory(new CCreateFormFactory_User());
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
            return ui;
        }

        static Avatar NewAvatar(StandIn server, string name)
        {
            Account account = server.State.AddAccount("item-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = name + "-key";
            Avatar avatar = new Avatar { CID = server.State.NextCID++, Name = name, Slot = 1, Level = 1, CharKind = server.Config.NewAvatarKind };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>
        /// The game's connection enters the stand-in as the avatar, the way the login leaves it, up
        /// to the end of the avatar's first data.
        /// </summary>
        static void Enter(StandIn server, Avatar avatar)
        {
            Account account = server.State.Accounts.First(a => a.Avatars.Contains(avatar));
            NrCharAccountInfo info = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo;
            info.m_i64SN = account.SN;
            info.m_strSSOKey = account.AuthKey;
            NrTSingleton<NrMainSystem>.Instance.SetLastestCID(avatar.CID);
            BaseNet_Game net = BaseNet_Game.GetInstance();
            net.Quit();
            avatar.LastLoginTime = 0;
            Assert.True(net.ConnectGameServer(StandIn.Host, server.Worlds[0].Port));
            Pump(() => avatar.LastLoginTime > 0);
            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            Pump(() => NrGlobalReference.Instance.IsRecievedEndPacket);
        }

        /// <summary>Runs frames and the game's connection until the condition holds (10 s at most).</summary>
        static void Pump(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 10000, "no answer in time");
                BaseNet_Game.GetInstance().Update();
                PlayerLoopHost.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>Runs frames and the game's connection until the stand-in has answered everything sent so far.</summary>
        static void Settle()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 300)
            {
                if (BaseNet_Game.GetInstance().Update() > 0)
                    clock.Restart();
                PlayerLoopHost.RunFrame();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>The inventory's slot button showing the item, in the rows its list has made.</summary>
        static UITextButton Slot(Inventory_Dlg inventory, Func<Plugin_Item.GameItem, bool> item)
        {
            BindScrollView list = inventory.GetControl<BindScrollView>("NLB_itemslot");
            foreach (LoopBaseItem row in list.loopManager.itemScripts)
                for (int i = 0; i < 7; i++)
                {
                    UITextButton button = row.Get<UITextButton>("BT_Select" + i);
                    if (button != null && button.gameObject.activeInHierarchy && button.data is Plugin_Item.GameItem shown && item(shown))
                        return button;
                }
            return null;
        }

        /// <summary>The inventory opened at the tab, as the main menu's inventory row opens it.</summary>
        static Inventory_Dlg OpenInventory(UIMgr ui, int tab)
        {
            Inventory_Dlg inventory = ui.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG) ?? ui.Open<Inventory_Dlg>(G_ID.INVENTORY_DLG);
            inventory.GetControl<UITabBar>("TB_ToolBar").Clk_TabBtn((uint)tab);
            Settle();
            return inventory;
        }

        /// <summary>The tooltip of the inventory's item, opened as a tap on its slot opens it.</summary>
        static Inventory_Tooltip_Dlg Tooltip(UIMgr ui, int tab, Func<Plugin_Item.GameItem, bool> item)
        {
            UITextButton slot = Slot(OpenInventory(ui, tab), item);
            Assert.NotNull(slot);
            slot.SendMessage("OnClick");
            Settle();
            return ui.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
        }

        /// <summary>Clicks a button of the window, then each control named in the windows it opened.</summary>
        static void Do(Form form, string button, params string[] then)
        {
            form.GetControl<UITextButton>(button).SendMessage("OnClick");
            Settle();
            foreach (string name in then)
            {
                Assert.True(PlayerInput.Click(name), "no control " + name);
                Settle();
            }
        }

        static bool Shown(string label, string text) =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == label && l.gameObject.activeInHierarchy && l.text == text);

        /// <summary>How many of the kind the bags hold.</summary>
        static int Held(long unique) => Common_Item.GetItems(Plugin_Item.GetPosType(unique)).Where(i => i.m_lUnique == unique).Sum(i => i.m_nNum);

        /// <summary>A new avatar entered (given what it starts with), the test's body run on it, and all closed after.</summary>
        static void WithAvatar(Action<UIMgr, StandIn, Avatar> body)
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                try
                {
                    Avatar avatar = NewAvatar(server, "Hero1");
                    Enter(server, avatar);
                    body(ui, server, avatar);
                }
                finally
                {
                    foreach (G_ID id in new[] { G_ID.ITEM_MERGE_DLG, G_ID.ITEMLIST_DLG, G_ID.ITEM_UPGRADE_DLG, G_ID.ITEM_UPGRADE_RESULT_DLG, G_ID.DLG_AutoPieceMerge_Result, G_ID.INVENTORY_TOOLTIP_DLG, G_ID.INVENTORY_DLG })
                        ui.Get(id)?.Close();
                    foreach (G_ID id in new[] { G_ID.ITEM_SELECT_DLG, G_ID.ITEM_SELL_DLG, G_ID.USE_BOXITEM_DLG, G_ID.eWINDOW_COM_GENERAL_LIST })
                        NrTSingleton<FormsManager>.Instance.CloseForm(id);
                    BaseNet_Game.GetInstance().Quit();
                    Common_Item.ClearItem();
                    PlayerLoopHost.Reset();
                }
            }
        }

        /// <summary>
        /// The inventory opens on the bag of the items the avatar starts with (a box, a silver
        /// pouch, five nails); its equipment tab shows the weapons, a slot each at level 1.
        /// </summary>
        [Fact]
        public void TheInventoryShowsTheAvatarsItemsFromTheWayIn()
        {
            WithAvatar((ui, server, avatar) =>
            {
                Inventory_Dlg inventory = OpenInventory(ui, 0);
                Assert.Equal("Inventory", inventory.GetControl<UILabel>("LB_title").text);
                Assert.NotNull(Slot(inventory, i => i.m_lUnique == 900001L));
                Assert.NotNull(Slot(inventory, i => i.m_lUnique == 700100L));
                Assert.NotNull(Slot(inventory, i => i.m_lUnique == 600101L && i.m_nNum == 5));
                inventory = OpenInventory(ui, 1);
                Assert.Equal(3, avatar.Items.Where(i => i.Unique == 1001L).Count(i => Slot(inventory, s => s.m_lID == i.ID) != null));
                Assert.NotNull(Slot(inventory, i => i.m_lUnique == 1003L));
                Assert.True(Shown("La_num0", "Lv.1"));
            });
        }

        /// <summary>
        /// The silver pouch used from its window gives its table's silver; the box opened adds what
        /// it holds and is gone; both stay so at the next login.
        /// </summary>
        [Fact]
        public void AnItemUsedAndABoxOpenedAddWhatTheyHoldAndStaySoAfterTheNextLogin()
        {
            WithAvatar((ui, server, avatar) =>
            {
                int spears = Held(1003L);
                Do(Tooltip(ui, 0, i => i.m_lUnique == 700100L), "BT_Use", "Button_Func_1");
                Assert.Equal(1000, Held(600041L));
                Assert.Equal(0, Held(700100L));

                Slot(OpenInventory(ui, 0), i => i.m_lUnique == 900001L).SendMessage("OnClick");
                Settle();
                Assert.True(PlayerInput.Click("BT_Yes"));
                Settle();
                Assert.Equal(1500, Held(600041L));
                Assert.Equal(spears + 1, Held(1003L));
                Assert.Null(NrTSingleton<FormsManager>.Instance.GetForm(G_ID.USE_BOXITEM_DLG));

                Enter(server, avatar);
                Assert.Equal(1500, Held(600041L));
                Assert.Equal(0, Held(900001L));
                Assert.Equal(spears + 1, Held(1003L));
            });
        }

        /// <summary>
        /// The item window shown for the nails (no use) and, still open, for the silver pouch:
        /// its use button is live again and uses the pouch.
        /// </summary>
        [Fact]
        public void TheItemWindowShownForAnotherItemOffersThatItemsUse()
        {
            WithAvatar((ui, server, avatar) =>
            {
                Do(Tooltip(ui, 0, i => i.m_lUnique == 600101L), "BT_Use");
                Do(Tooltip(ui, 0, i => i.m_lUnique == 700100L), "BT_Use", "Button_Func_1");
                Assert.Equal(1000, Held(600041L));
            });
        }

        /// <summary>
        /// A sword equipped from its window on a general picked from the list goes onto that
        /// general's weapon slot and out of the bag, in the game and the stand-in, and stays there
        /// at the next login; taken off from its window, it comes back to the bag.
        /// </summary>
        [Fact]
        public void AWeaponIsEquippedOnAGeneralAndTakenOff()
        {
            WithAvatar((ui, server, avatar) =>
            {
                GameServer.Item sword = avatar.Items.First(i => i.Unique == 1001L);
                Do(Tooltip(ui, 1, i => i.m_lID == sword.ID), "BT_Use", "Button_Func_1", "NewListBox_General_Row0");
                NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue().First(g => g.GetItems().Length > 0);
                Assert.Equal(sword.ID, general.GetItem((short)Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON).m_lID);
                Assert.Null(Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.INVENTORY, sword.ID));
                Assert.Equal(general.GetGeneralID(), sword.GeneralID);

                Enter(server, avatar);
                general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(sword.GeneralID);
                Plugin_Item.GameItem worn = general.GetItem((short)Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON);
                Assert.Equal(sword.ID, worn.m_lID);

                Common_Item.Show_Item_Select(worn, Item_Select_Dlg.E_TYPE.E_EQUIP);
                Assert.True(PlayerInput.Click("Button_Func_0"));
                Settle();
                Assert.Null(general.GetItem((short)Plugin_Item.E_ITEM_EQUIP.EQUIP_WEAPON));
                Assert.NotNull(Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.INVENTORY, sword.ID));
                Assert.Equal(0, sword.GeneralID);
            });
        }

        /// <summary>
        /// A spear sold from its window brings item_sell's price in gold; the nails deleted from
        /// theirs (after the confirmation) are gone; both stay so at the next login.
        /// </summary>
        [Fact]
        public void AnItemIsSoldForGoldAndOneDeleted()
        {
            WithAvatar((ui, server, avatar) =>
            {
                int gold = Held(700001L), spears = Held(1003L);
                Do(Tooltip(ui, 1, i => i.m_lUnique == 1003L), "BT_Use", "Button_Func_0", "Button_Positive");
                Assert.Equal(gold + 100, Held(700001L));
                Assert.Equal(spears - 1, Held(1003L));

                Do(Tooltip(ui, 0, i => i.m_lUnique == 600101L), "BT_Use", "Button_Func_0", "Button_OK");
                Assert.Equal(0, Held(600101L));

                Enter(server, avatar);
                Assert.Equal(gold + 100, Held(700001L));
                Assert.Equal(spears - 1, Held(1003L));
                Assert.Equal(0, Held(600101L));
            });
        }

        /// <summary>
        /// A sword upgraded with a spear from the upgrade window its tooltip opens: without the
        /// silver the spear costs, the code's message and nothing sent; with the pouch's silver, the
        /// spear is spent for its experience and the sword reaches the next level, in the window and
        /// the stand-in.
        /// </summary>
        [Fact]
        public void AnItemIsUpgradedOnceItsSilverIsThere()
        {
            WithAvatar((ui, server, avatar) =>
            {
                GameServer.Item sword = avatar.Items.First(i => i.Unique == 1001L);
                Do(Tooltip(ui, 1, i => i.m_lID == sword.ID), "BT_Upgrade");
                Item_Upgrade_Dlg upgrade = ui.Get<Item_Upgrade_Dlg>(G_ID.ITEM_UPGRADE_DLG);
                LoopBaseItem materials = upgrade.GetControl<BindScrollView>("NLB_MaterialSlot").GetItem(0);
                GameServer.Item spear = avatar.Items.First(i => i.ID == ((Plugin_Item.GameItem)materials.Get<UITextButton>("BT_Select0").data).m_lID);
                materials.Get<UITextButton>("BT_Select0").SendMessage("OnClick");
                Assert.Equal("100", upgrade.GetControl<UILabel>("La_CostNum").text);
                Do(upgrade, "BT_Upgrade", "Button_OK");
                Assert.True(Shown("Label_Note", "You do not have the silver this upgrade costs."));
                Assert.Equal(1, sword.Level);
                Assert.True(PlayerInput.Click("Button_OK"));

                Do(Tooltip(ui, 0, i => i.m_lUnique == 700100L), "BT_Use", "Button_Func_1");
                Do(upgrade, "BT_Upgrade", "Button_OK");
                Assert.Equal(2, sword.Level);
                Assert.DoesNotContain(spear, avatar.Items);
                Assert.Equal(900, Held(600041L));
                Assert.Equal(2, Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.INVENTORY, sword.ID).m_nLevel);
                Assert.Equal("Lv.2", upgrade.GetControl<UILabel>("La_LevelText_0").text);
            });
        }

        /// <summary>
        /// A spear at its top level merged with another from the merge window its tooltip opens (the
        /// other picked from the list of those that fit): the other and the merge's silver are
        /// spent and the spear is a rank higher, back at level 1, shown in the merge's result.
        /// </summary>
        [Fact]
        public void TwoItemsAreMergedIntoOneOfAHigherRank()
        {
            WithAvatar((ui, server, avatar) =>
            {
                Do(Tooltip(ui, 0, i => i.m_lUnique == 700100L), "BT_Use", "Button_Func_1");
                GameServer.Item spear = avatar.Items.First(i => i.Unique == 1003L);
                int spears = Held(1003L);
                Do(Tooltip(ui, 1, i => i.m_lID == spear.ID), "BT_Merge");
                Item_Merge_Dlg merge = ui.Get<Item_Merge_Dlg>(G_ID.ITEM_MERGE_DLG);
                Do(merge, "Button_Select");
                ItemList_Dlg list = ui.Get<ItemList_Dlg>(G_ID.ITEMLIST_DLG);
                list.GetControl<BindScrollView>("NLB_ItemList").GetItem(0).Get<UITextButton>("BT_Select").SendMessage("OnClick");
                Settle();
                Do(merge, "BT_Upgrade", "Button_OK");
                Assert.Equal(2, spear.Rank);
                Assert.Equal(spears - 1, Held(1003L));
                Assert.Equal(800, Held(600041L));
                PlayerLoopHost.RunFrames(20, 0.05f);
                Assert.True(Shown("La_ItemName", "Bronze Spear"));
                Assert.Equal(2, Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.INVENTORY, spear.ID).m_shRank);
            });
        }

        /// <summary>
        /// The pieces tab's merge-all lists the swords the avatar's twelve sword pieces make (two,
        /// of five each); its OK merges them: ten pieces spent, two swords in the equipment bag,
        /// the window closed, and so at the next login.
        /// </summary>
        [Fact]
        public void PiecesAreMergedAllAtOnceIntoTheItemsTheyMake()
        {
            WithAvatar((ui, server, avatar) =>
            {
                int swords = Held(1001L);
                Assert.Equal(12, Held(1100001L));
                Do(OpenInventory(ui, 2), "BT_AutoMerge");
                DLG_AutoPieceMerge_Result merge = ui.Get<DLG_AutoPieceMerge_Result>(G_ID.DLG_AutoPieceMerge_Result);
                LoopBaseItem row = merge.GetControl<BindScrollView>("NLB_MergeResult").GetItem(0);
                Assert.Equal("Iron Sword Piece", row.Get<UILabel>("La_PieceName").text);
                Assert.Equal("10", row.Get<UILabel>("La_PieceNum").text);
                Assert.Equal("2", row.Get<UILabel>("La_ItemNum").text);
                Do(merge, "BT_OK");
                Assert.Null(ui.Get<DLG_AutoPieceMerge_Result>(G_ID.DLG_AutoPieceMerge_Result));
                Assert.Equal(2, Held(1100001L));
                Assert.Equal(swords + 2, Held(1001L));

                Enter(server, avatar);
                Assert.Equal(2, Held(1100001L));
                Assert.Equal(swords + 2, Held(1001L));
            });
        }

        /// <summary>
        /// The bag's items given an end time show their time left; the equipment tab then shows
        /// its items, which have none, in the same slots, with no time left shown.
        /// </summary>
        [Fact]
        public void ASlotShowsNoTimeLeftForAnItemWithoutAnEndTime()
        {
            WithAvatar((ui, server, avatar) =>
            {
                foreach (GameServer.Item item in avatar.Items.Where(i => i.PosType == (byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY))
                    item.EndTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600;
                Enter(server, avatar);
                Assert.NotNull(Slot(OpenInventory(ui, 0), i => i.m_lEndTime > 0));
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.name.StartsWith("La_RemainTime") && l.gameObject.activeInHierarchy);
                OpenInventory(ui, 1);
                Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.name.StartsWith("La_RemainTime") && l.gameObject.activeInHierarchy);
            });
        }
    }
}
