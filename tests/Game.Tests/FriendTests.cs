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
    public class FriendTests
    {
        /// <summary>
        /// What the start makes ready for the community window: the texts (the start-up group the message boxes' title is in too), the EZ GUI forms with
        /// their factory and camera, the UI manager and the territory camera as the first scene holds it.
        /// </summary>
        static void SetUp()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            NrGlobalReference.Instance.Dispatch("local");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            NrTSingleton<TableTextBeforePatch>.Instance.LoadTextList_TXT();
            NrTSingleton<FormsManager>.Instance.SetCreateFactory(new CCreateFormFactory_User());
            new GameObject("GUICamera").AddComponent<GUICamera>();
            GameObject camera = new GameObject("TerritoryCamera");
            CameraMgr cameras = new GameObject("CameraMgr").AddComponent<CameraMgr>();
            cameras.territory_Cam = camera.AddComponent<UICamera>();
            camera.AddComponent<CameraHandler>();
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.uiRoot2D = new GameObject("UIRoot").AddComponent<UIRoot>();
            ui.Init();
        }

        static GameServer.Avatar NewAvatar(StandIn server, string name)
        {
            Account account = server.State.AddAccount("friend-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = name + "-key";
            GameServer.Avatar avatar = new GameServer.Avatar { CID = server.State.NextCID++, Name = name, Slot = 1, Level = 1 };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>The game's connection enters the stand-in as the avatar, up to the end of its first data.</summary>
        static void Enter(StandIn server, GameServer.Avatar avatar)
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
            RunUntil(() => avatar.LastLoginTime > 0);
            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            RunUntil(() => NrGlobalReference.Instance.IsRecievedEndPacket);
        }

        /// <summary>Runs frames of 50 ms and the game's connection until the condition holds (20 s at most).</summary>
        static void RunUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 20000, "not in time");
                BaseNet_Game.GetInstance().Update();
                PlayerLoopHost.RunFrame(0.05f);
                System.Threading.Thread.Sleep(1);
            }
        }

        static void Click(string name) => RunUntil(() => PlayerInput.Click(name));

        /// <summary>
        /// A control of the window pressed and tapped, as the player's click does (a window opened
        /// again is pressed through its own controls: the closed one's rows may still be found by name).
        /// </summary>
        static void Press(object target)
        {
            AutoSpriteControlBase control = (AutoSpriteControlBase)target;
            POINTER_INFO ptr = new POINTER_INFO { targetObj = control, evt = POINTER_INFO.INPUT_EVENT.PRESS };
            control.OnInput(ref ptr);
            ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
            control.OnInput(ref ptr);
        }

        /// <summary>The community window as the main menu's Community row opens it.</summary>
        static CommunityUI_DLG OpenCommunity()
        {
            NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.COMMUNITY_DLG);
            // A window closed goes at the end of the frame.
            RunUntil(() => UnityEngine.Object.FindObjectsOfType<NewListBox>().Length == 0);
            Common_Main_Menu.Menu_Click((int)Common_Main_Menu.E_INDEX.COMMUNITY);
            CommunityUI_DLG community = (CommunityUI_DLG)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.COMMUNITY_DLG);
            // Its pages are set up once it has shown: the friend count is written then.
            RunUntil(() => ((Label)community.GetControl("Label_Label10")).Text.StartsWith("Friends "));
            return community;
        }

        static string MessageShown() => UnityEngine.Object.FindObjectsOfType<UILabel>().LastOrDefault(l => l.name == "Label_Note" && l.gameObject.activeInHierarchy)?.text;

        /// <summary>
        /// One avatar asks another to be its friend by name from the community window; the other,
        /// entering, finds the request among its invitations and accepts it: each is then the
        /// other's friend, in the stand-in and in the community's friend list. A name no avatar has
        /// and a second request are refused with the code's messages.
        /// </summary>
        [Fact]
        public void AFriendIsFoundAskedAndAcceptedBetweenTwoAvatars()
        {
            SetUp();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                GameServer.Avatar hero = NewAvatar(server, "Hero1");
                GameServer.Avatar pal = NewAvatar(server, "Pal");

                Enter(server, hero);
                OpenCommunity();
                Click("TextField_TextField7");
                PlayerInput.Type("Nobody");
                Click("Button_Button11");
                RunUntil(() => MessageShown() == "There is no ruler of that name.");
                Click("Button_OK");
                Click("TextField_TextField7");
                PlayerInput.Type("Pal");
                Click("Button_Button11");
                RunUntil(() => MessageShown() == "Pal was asked to be your friend.");
                Click("Button_OK");
                Assert.Single(pal.Mails, m => m.Type == 1011 && m.From == "Hero1");
                Click("TextField_TextField7");
                PlayerInput.Type("Pal");
                Click("Button_Button11");
                RunUntil(() => MessageShown() == "That ruler is your friend or was asked already.");
                Click("Button_OK");

                Enter(server, pal);
                CommunityUI_DLG community = OpenCommunity();
                Assert.Equal(0, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kFriendInfo.GetFriendCount());
                NewListBox tabs = (NewListBox)community.GetControl("NewListBox_NewListBox1");
                Press(tabs.GetItem(1));
                NewListBox invitations = (NewListBox)community.GetControl("NewListBox_NewListBox3");
                RunUntil(() => invitations.Count == 1);
                Assert.Equal("Hero1", invitations.Get_Element<Label>(0, 2).Text);
                Press(invitations.Get_Element<Button>(0, 3));
                RunUntil(() => NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kFriendInfo.GetFriendCount() == 1);
                Assert.Equal(new[] { hero.CID }, pal.Events.Friends);
                Assert.Equal(new[] { pal.CID }, hero.Events.Friends);
                Assert.DoesNotContain(pal.Mails, m => m.Type == 1011);
                Press(tabs.GetItem(0));
                NewListBox friends = (NewListBox)community.GetControl("NewListBox_NewListBox2");
                Assert.Equal("Hero1", friends.Get_Element<Label>(0, 2).Text);

                Enter(server, hero);
                USER_FRIEND_INFO friend = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_kFriendInfo.GetFriendDictionary().Values.Single();
                Assert.Equal("Pal", TKString.NEWString(friend.szName));
                NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.COMMUNITY_DLG);
                BaseNet_Game.GetInstance().Quit();
            }
        }
    }
}
