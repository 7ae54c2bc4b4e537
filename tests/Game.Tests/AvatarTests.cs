using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class AvatarTests
    {
        static readonly ePACKET_ID[] AvatarData = { ePACKET_ID.GS_TERRITORY_INFO_NFY, ePACKET_ID.GS_BUILDING_FIRSTENTER_NFY, ePACKET_ID.GS_ITEM_RELOAD_USER_NFY, ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_ACK };

        /// <summary>
        /// The avatar enters the game as the client does (world login with the key of its sign-in,
        /// connect, session check) on the stand-in's game connection; what it sends of the avatar,
        /// up to the end of its first data, is handed to the game connection's dispatch. Before it
        /// leaves, it may tell of buildings it entered.
        /// </summary>
        static void Enter(StandIn server, Account account, Avatar avatar, params int[] enteredBuildings)
        {
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                socket.Connect(IPAddress.Loopback, server.Worlds[0].Port);
                using (GameLink link = new GameLink(socket))
                {
                    WS_USER_LOGIN_REQ login = new WS_USER_LOGIN_REQ { i64SN = account.SN };
                    TKString.StringChar(account.AuthKey, ref login.szSSOKey);
                    link.Send(ePACKET_ID.WS_USER_LOGIN_REQ, login);
                    WS_USER_LOGIN_ACK loginAck = Next<WS_USER_LOGIN_ACK>(link, ePACKET_ID.WS_USER_LOGIN_ACK);
                    link.Send(ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, new WS_CONNECT_GAMESERVER_REQ { CID = avatar.CID });
                    Next<WS_CONNECT_GAMESERVER_ACK>(link, ePACKET_ID.WS_CONNECT_GAMESERVER_ACK);
                    link.Send(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { CID = avatar.CID, UID = account.SN, SessionKey = loginAck.SessionKey });
                    Next<GS_CLIENT_INIT_END_NFY>(link, ePACKET_ID.GS_CLIENT_INIT_END_NFY);
                    foreach (int unique in enteredBuildings)
                    {
                        link.Send(ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_REQ, new GS_TERRITORY_BUILDING_FIRSTENTER_REQ { buildingUnique = unique });
                        Next<GS_TERRITORY_BUILDING_FIRSTENTER_ACK>(link, ePACKET_ID.GS_TERRITORY_BUILDING_FIRSTENTER_ACK);
                    }
                }
            }
        }

        /// <summary>Reads up to the packet of that id; the avatar's data met on the way goes to the game.</summary>
        static T Next<T>(GameLink link, ePACKET_ID id)
        {
            int got;
            byte[] body;
            do
            {
                Assert.True(link.Receive(out got, out body), "the stand-in closed the connection before " + id);
                if (AvatarData.Contains((ePACKET_ID)got))
                    BaseNet_Game.GetInstance().Dispatch(got, body);
            }
            while (got != (int)id);
            return new NkDeserializePacket(got, body).GetPacket<T>();
        }

        static StandIn StartWithNewAvatar(out Account account, out Avatar avatar)
        {
            StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null });
            account = server.State.AddAccount("avatar-tests", string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = "avatar-tests-key";
            avatar = new Avatar { CID = server.State.NextCID++, Name = "Hero1", Slot = 1, Level = 1 };
            account.Avatars.Add(avatar);
            return server;
        }

        /// <summary>
        /// A new avatar's first entering: the game's tables' fixed buildings (the kinds that cannot
        /// be demolished, on the first cell of their cell type) are loaded into
        /// Common_Building_Manager, and the items it starts with fill the bags the top bar counts.
        /// </summary>
        [Fact]
        public void ANewAvatarsBuildingsAndItemsReachTheGameOnEntering()
        {
            Account account;
            Avatar avatar;
            using (StandIn server = StartWithNewAvatar(out account, out avatar))
            {
                try
                {
                    Enter(server, account, avatar);

                    Assert.True(Common_Building_Manager.IsBuildLoaded);
                    Assert.Equal(100, Common_Building_Manager.Get_UserBuilding(1).Building_Unique);
                    Assert.Equal(1, Common_Building_Manager.Get_GovernmentLv());
                    Assert.Equal(200, Common_Building_Manager.Get_UserBuilding(2).Building_Unique);
                    Assert.NotNull(Common_Building_Manager.Get_UserBuilding_byUnique(1700L));
                    Assert.NotEmpty(server.Config.NewAvatarItems);
                    foreach (KeyValuePair<long, int> item in server.Config.NewAvatarItems)
                        Assert.Equal(item.Value, Plugin_Item.Is_Stack(item.Key) ? Common_Item.GetItemNum(item.Key)
                            : Common_Item.GetItems(Plugin_Item.GetPosType(item.Key)).Count(i => i.m_lUnique == item.Key));
                    Assert.Equal(1000, Common_Item.GetItemNum(MainTop_Dlg.GOLD_ITEM_UNIQUE));
                }
                finally
                {
                    Common_Item.ClearItem();
                    Common_Building_Manager.Clear();
                }
            }
        }

        /// <summary>
        /// The avatar's data at an entering replaces what the game kept: a building or item gone
        /// since the last entering is gone from the game too, and the start is not given again. A
        /// building entered once is kept as entered; one the avatar does not have is refused and
        /// not kept.
        /// </summary>
        [Fact]
        public void EachEnteringReplacesTheBuildingsAndItemsKept()
        {
            Account account;
            Avatar avatar;
            using (StandIn server = StartWithNewAvatar(out account, out avatar))
            {
                try
                {
                    Enter(server, account, avatar, 200, 9999);
                    Assert.True(Common_Building_Manager.Is_FirstBuilding(200));
                    Assert.False(Common_Building_Manager.Is_FirstBuilding(9999));
                    Assert.NotNull(Common_Building_Manager.Get_UserBuilding(2));
                    Assert.Equal(100, Common_Item.GetItemNum(700072L));

                    avatar.Buildings.RemoveAll(b => b.Cell == 2);
                    avatar.Items.RemoveAll(i => i.Unique == 700072L);
                    Enter(server, account, avatar);

                    Assert.Null(Common_Building_Manager.Get_UserBuilding(2));
                    Assert.NotNull(Common_Building_Manager.Get_UserBuilding(1));
                    Assert.Equal(0, Common_Item.GetItemNum(700072L));
                    Assert.Equal(1000, Common_Item.GetItemNum(MainTop_Dlg.GOLD_ITEM_UNIQUE));
                    Assert.Equal(new List<int> { 200 }, avatar.EnteredBuildings);
                }
                finally
                {
                    Common_Item.ClearItem();
                    Common_Building_Manager.Clear();
                }
            }
        }
    }
}
