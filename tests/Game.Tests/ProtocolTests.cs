using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;
using Teldetec.Framework.Stage;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ProtocolTests
    {
        /// <summary>The stage that waits for the game server's session check, as StgInitialize does.</summary>
        class SessionCheckStage : AStage
        {
            public int Answers;

            public override Scene.Type SceneType() { return Scene.Type.STG_INITIALIZE; }
            public override void OnPrepareSceneChange() { }
            public override void OnEnter() { }
            public override void OnExit() { }
            protected override void OnUpdateAfterStagePrework() { }

            public bool GS_AUTH_SESSION_ACK()
            {
                Answers++;
                return true;
            }
        }

        /// <summary>
        /// A request goes out as the game sends it (SendPacket over the game server connection,
        /// here to a listener of the test's own) and the bytes that arrive read back equal by
        /// their id.
        /// </summary>
        [Fact]
        public void RequestPacketIsWrittenAndReadBackEqual()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(IPAddress.Loopback.ToString(), port));
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    WS_CONNECT_GAMESERVER_REQ req = new WS_CONNECT_GAMESERVER_REQ();
                    req.i64PacketKey = -5;
                    req.CHID = 3;
                    req.CID = 1234567890123;
                    req.eCountryCode = 2;
                    Assert.True(SendPacket.GetInstance().SendObject(ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, req));

                    NetworkStream stream = server.GetStream();
                    byte[] head = ReadExactly(stream, 8);
                    int size = BitConverter.ToInt32(head, 0);
                    int id = BitConverter.ToInt32(head, 4);
                    Assert.Equal((int)ePACKET_ID.WS_CONNECT_GAMESERVER_REQ, id);
                    Assert.Equal(8 + 8 + 2 + 8 + 4, size);

                    // Read back as a server does: by the id alone.
                    WS_CONNECT_GAMESERVER_REQ back = Assert.IsType<WS_CONNECT_GAMESERVER_REQ>(PacketTypes.Read(id, ReadExactly(stream, size - 8)));
                    Assert.Equal(req.i64PacketKey, back.i64PacketKey);
                    Assert.Equal(req.CHID, back.CHID);
                    Assert.Equal(req.CID, back.CID);
                    Assert.Equal(req.eCountryCode, back.eCountryCode);
                }
            }
            finally
            {
                BaseNet_Game.GetInstance().Quit();
                listener.Stop();
            }
        }

        /// <summary>
        /// The game server's answers to the session check arrive on the game connection; the frame's
        /// read (NrPacketInspector.Update, as NrMainSystem runs it) hands each to the receive
        /// function registered under its id: a refused check is not handed on, a good one reaches
        /// the waiting stage.
        /// </summary>
        [Fact]
        public void ReceivedSessionCheckAnswerReachesTheWaitingStage()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                SessionCheckStage stage = new SessionCheckStage();
                StageSystem.SetStartStage(stage);
                StageSystem.Update();

                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(BaseNet_Game.GetInstance().ConnectGameServer(IPAddress.Loopback.ToString(), port));
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    byte[] refused = SendPacket.MakePacket((int)ePACKET_ID.GS_AUTH_SESSION_ACK, new GS_AUTH_SESSION_ACK { Result = 1 });
                    byte[] good = SendPacket.MakePacket((int)ePACKET_ID.GS_AUTH_SESSION_ACK, new GS_AUTH_SESSION_ACK { i64PacketKey = 7, Result = 0 });
                    server.GetStream().Write(refused, 0, refused.Length);
                    server.GetStream().Write(good, 0, good.Length);

                    // Both answers are read (the inspector lists each packet handled) before counting.
                    NrPacketInspector inspector = NrTSingleton<NrPacketInspector>.Instance;
                    int before = System.Linq.Enumerable.Count(inspector.GetQueue(), n => n == "GS_AUTH_SESSION_ACK");
                    System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
                    while (System.Linq.Enumerable.Count(inspector.GetQueue(), n => n == "GS_AUTH_SESSION_ACK") < before + 2 && clock.Elapsed < TimeSpan.FromSeconds(5))
                        inspector.Update();

                    Assert.Equal(1, stage.Answers);
                }
            }
            finally
            {
                BaseNet_Game.GetInstance().Quit();
                listener.Stop();
            }
        }

        /// <summary>
        /// A receive function is registered under the packet id its name names; one whose name
        /// names none is never reached. The throne's answers are among those registered.
        /// </summary>
        [Fact]
        public void EveryReceiveFunctionNamesAPacketId()
        {
            Type receive = typeof(BaseNet_Game).Assembly.GetType("PROTOCOL.NrReceiveGame");
            foreach (System.Reflection.MethodInfo method in receive.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                System.Reflection.ParameterInfo[] parameters = method.GetParameters();
                if (method.ReturnType == typeof(void) && parameters.Length == 1 && parameters[0].ParameterType == typeof(NkDeserializePacket))
                    Assert.True(Enum.IsDefined(typeof(ePACKET_ID), method.Name), method.Name);
            }
            Assert.NotNull(receive.GetMethod(ePACKET_ID.GS_ENTHRONE_BUFF_GIVE_ACK.ToString()));
        }

        /// <summary>
        /// An item the server puts in the normal bag (INVEN_NORMAL) reads back through the bag the
        /// inventory window's first tab asks for (POS_INVENTORY), slot by slot and as a list.
        /// </summary>
        [Fact]
        public void ItemInTheNormalBagReadsBackThroughTheInventoryTab()
        {
            Plugin_Item.GameItem item = new Plugin_Item.GameItem();
            item.m_lID = 9001;
            item.m_lUnique = 600101;
            item.m_byPosType = (byte)Plugin_Item.E_ITEM_POSTYPE.INVEN_NORMAL;
            item.m_shPosItem = 3;
            item.m_nNum = 2;
            try
            {
                Common_Item.SetItem(item);

                Assert.Same(item, Common_Item.GetItem((byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY, (short)3));
                Assert.Contains(item, Common_Item.GetItems((byte)Plugin_Item.E_ITEM_POSTYPE.POS_INVENTORY));
            }
            finally
            {
                Common_Item.ClearItem();
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(bytes, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return bytes;
        }
    }
}
