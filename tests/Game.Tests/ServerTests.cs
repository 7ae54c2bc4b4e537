using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using GameServer;
using UnityEngine;
using ValtaNix.AuthManager.PROTOCOL;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class ServerTests
    {
        private class WorldAnswer : ValtaNix.AuthManager.AuthManagerHandler
        {
            public CUM_WorldID_Get_ACK? Ack;

            public override void OnCUM_WorldID_Get_REQ(CUM_WorldID_Get_ACK packet)
            {
                Ack = packet;
            }
        }

        /// <summary>
        /// The client's first step against its servers, as the login takes it: the config comes
        /// from the address of its build settings (here pointed at the stand-in, started in this
        /// process at free ports), the auth manager connector goes to the address the config names,
        /// and its world request is answered with the world and auth server of a login id not seen
        /// before, which has consented to nothing yet.
        /// </summary>
        [Fact]
        public void AuthManagerOfTheServedConfigAnswersTheWorldRequest()
        {
            WithServedConfig(server =>
            {
                Assert.Equal(server.AuthManager.Port, TKConfig.I.AuthManager.Port);

                WorldAnswer handler = new WorldAnswer();
                Assert.True(ValtaNix.AuthManager.Connector.Start(handler));
                ValtaNix.AuthManager.Connector.Instance.WorldID_Get("tester");
                Stopwatch clock = Stopwatch.StartNew();
                while (handler.Ack == null && clock.ElapsedMilliseconds < 10000)
                {
                    ValtaNix.AuthManager.Connector.Instance.RecvUpdate();
                    ValtaNix.AuthManager.Connector.Instance.SendUpdate();
                    System.Threading.Thread.Sleep(10);
                }

                Assert.NotNull(handler.Ack);
                Assert.Equal(server.Config.FirstWorldID, handler.Ack.Value.worldID);
                Assert.Equal(StandIn.Host, handler.Ack.Value.serverIP);
                Assert.Equal(server.Auth.Port, handler.Ack.Value.serverPort);
                Assert.Equal(0, handler.Ack.Value.IsTermsConsent);
            });
        }

        private class LoginAnswer : ValtaNix.AuthServer.AuthServerHandler
        {
            public int Acks;

            public override void OnLogin_3P2(ValtaNix.AuthServer.PROTOCOL.CU_3P2_LOGIN_ACK packet)
            {
                Acks++;
            }
        }

        /// <summary>
        /// Logins after the first, as a login again takes them: the auth manager's connector and
        /// the auth server's are started again on their sockets closed since (the session's end,
        /// the idle timeout), and each answer comes, time after time.
        /// </summary>
        [Fact]
        public void TheAuthConnectorsStartedAgainGetEachAnswer()
        {
            WithServedConfig(server =>
            {
                WorldAnswer world = new WorldAnswer();
                LoginAnswer login = new LoginAnswer();
                for (int i = 0; i < 40; i++)
                {
                    ValtaNix.AuthManager.Connector.Start(world);
                    ValtaNix.AuthManager.Connector.Instance.WorldID_Get("tester");
                    Pump(() => world.Ack != null, ValtaNix.AuthManager.Connector.Instance.RecvUpdate, ValtaNix.AuthManager.Connector.Instance.SendUpdate);
                    world.Ack = null;
                    ValtaNix.AuthManager.Connector.Instance.AuthManagerEnd();
                    ValtaNix.AuthManager.Connector.Instance.SendUpdate();

                    ValtaNix.AuthServer.Connector.Start("AuthServer", "AuthServer", StandIn.Host, server.Auth.Port, login, string.Empty, false, false, true);
                    ValtaNix.AuthServer.Connector.Instance.Login_3P2("tester", "tester", 0, 0, "tester", 0, 0, string.Empty);
                    int acks = login.Acks;
                    Pump(() => login.Acks > acks, ValtaNix.AuthServer.Connector.Instance.RecvUpdate, ValtaNix.AuthServer.Connector.Instance.SendUpdate);
                    ValtaNix.AuthServer.Connector.Instance.SockClose();
                }
            });
        }

        /// <summary>
        /// The stand-in started in this process at free ports, the config read from the address of
        /// the build settings pointed at it, no connector made yet.
        /// </summary>
        static void WithServedConfig(Action<StandIn> test)
        {
            string data = Path.Combine(Path.GetTempPath(), "ServerTests-" + Guid.NewGuid().ToString("N"));
            string buildSetting = Path.Combine(data, "Resources", "Fenbetix", "buildsetting.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(buildSetting));
            File.WriteAllText(buildSetting, "service=dev\ncdn_url=http://127.0.0.1:0/clientconfig\n");
            string oldData = PlayerLoopHost.DataFolder;

            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = data, AnyPorts = true, Log = null }))
            {
                try
                {
                    File.WriteAllText(buildSetting, "service=dev\ncdn_url=http://127.0.0.1:" + server.ConfigHost.Port + "/clientconfig\n");
                    PlayerLoopHost.DataFolder = data;
                    TKConfig.I.Init();
                    ForgetAuthManagerConnector();
                    test(server);
                }
                finally
                {
                    ForgetAuthManagerConnector();
                    PlayerLoopHost.DataFolder = oldData;
                    Directory.Delete(data, true);
                }
            }
        }

        static void Pump(Func<bool> done, Action recv, Action send)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 2000, "no answer");
                send();
                recv();
                System.Threading.Thread.Sleep(5);
            }
        }

        /// <summary>
        /// The connectors keep their one instance, and the address it was made with, for the whole
        /// run: a test starts from none and leaves none behind.
        /// </summary>
        private static void ForgetAuthManagerConnector()
        {
            ValtaNix.AuthManager.Connector.Stop();
            typeof(ValtaNix.AuthManager.Connector).GetField("_connector", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            ValtaNix.AuthServer.Connector.Stop();
            typeof(ValtaNix.AuthServer.Connector).GetField("_connector", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
