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
                new NrTable_Item_Sell(CDefinePath.s_strItemSellURL),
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

        [Fact]
        public void TheInventoryShowsTheAvatarsItemsFromTheWayIn()
        {
            UIMgr ui = SetUpUi();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                try
                {
                    Avatar avatar = NewAvatar(server, "Hero1");
                    Enter(server, avatar);
                    Inventory_Dlg inventory = ui.Open<Inventory_Dlg>(G_ID.INVENTORY_DLG);
                    Assert.NotNull(inventory);
                    Settle();
                    Assert.NotNull(Slot(inventory, i => i.m_lUnique == 900001L));
                    Slot(inventory, i => i.m_lUnique == 700100L).SendMessage("OnClick");
                    Settle();
                    PlayerScreen.Look(Console.Out);
                    Inventory_Tooltip_Dlg tooltip = ui.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
                    tooltip.GetControl<UITextButton>("BT_Use").SendMessage("OnClick");
                    Settle();
                    PlayerScreen.Look(Console.Out);
                    Assert.True(PlayerInput.Click("Button_Func_1"));
                    Settle();
                    PlayerScreen.Look(Console.Out);
                    Assert.Equal(1000, Common_Item.GetItemNum(600041L));
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    Common_Item.ClearItem();
                }
            }
        }
    }
}
