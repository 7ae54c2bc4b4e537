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
    public class TriggerTests
    {
        /// <summary>
        /// What the start makes ready for the territory's triggers: the texts, the trigger and drama
        /// tables, both window systems (the UI manager as the first scene holds it, the EZ GUI forms
        /// and their camera).
        /// </summary>
        static void SetUp()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            NrGlobalReference.Instance.Dispatch("local");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            StageHelper.TableInspector.LoadTable(BASE_EVENTTRIGGER_MANAGER.GetInstance());
            StageHelper.TableInspector.LoadTable(BASE_GAME_DRAMA_MANAGER.GetInstance());
            // Nothing of an earlier avatar's: no drama watched, the section's file read anew.
            NrTSingleton<NrGameDramaManager>.Instance.SetGameDramaFlag(0, 0);
            TsBundle.Holder.UnloadBundleGroup(TsBundle.Option.defaultStackName);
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

        /// <summary>
        /// The game's connection enters the stand-in as the avatar, the way the login leaves it, up to
        /// the end of the avatar's first data (as the guild tests enter).
        /// </summary>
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

        static long TutorialStep() => NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL);

        /// <summary>
        /// A new avatar enters and the territory's section is loaded from the shipped file as the start
        /// loads it, then made live as the territory's window starts its triggers: the first steps run
        /// (the fade, the caption's talk, the comment at the tutorial's mark) and the step they save is
        /// kept by the stand-in; then the drama plays its talk on the movie window and its flag is set
        /// in the stand-in and the client. Entering again, the avatar's step and flag come back and
        /// neither trigger's state holds any more.
        /// </summary>
        [Fact]
        public void ANewAvatarsTerritoryTriggersRunTheFirstStepsAndTheDramaOnce()
        {
            SetUp();
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                Account account = server.State.AddAccount("trigger-tests", string.Empty, 0, server.Config.FirstWorldID);
                account.AuthKey = "trigger-tests-key";
                GameServer.Avatar avatar = new GameServer.Avatar { CID = server.State.NextCID++, Name = "Hero1", Slot = 1, Level = 1 };
                account.Avatars.Add(avatar);
                Enter(server, avatar);
                Assert.Equal(0, TutorialStep());

                EventTriggerDungeonManager triggers = EventTriggerDungeonManager.Instance;
                triggers.LoadDungeonTrigger(1, 1, true);
                triggers.StartCoroutine(EventTriggerLoader.LoadEventTrigger_ASync(new GameObject("@EventTrigger_Async")));
                RunUntil(() => triggers.GetEventTrigger(1, 1, "ET_TERRITORY_DRAMA") != null);
                EventTrigger_Game start = (EventTrigger_Game)triggers.GetEventTrigger(1, 1, "ET_TERRITORY_START");
                EventTrigger_Game drama = (EventTrigger_Game)triggers.GetEventTrigger(1, 1, "ET_TERRITORY_DRAMA");
                Assert.Equal(1, start.EventTriggerUnique);
                triggers.ActionTrigger_Start();

                RunUntil(() => NrTSingleton<FormsManager>.Instance.IsShow(G_ID.TUTORIAL_FADE));
                Assert.True(start.TriggerOn);
                Assert.True(TUTORIAL_MODE.onTutorial);
                CaptionDlg caption = null;
                RunUntil(() => (caption = MonoBehaviour_Singleton<UIMgr>.Instance.Get<CaptionDlg>(G_ID.CAPTION_DLG)) != null);
                Assert.Equal("Welcome to your territory, my lord. Its people await your orders.", caption.GetControl<UILabel>("La_Talk").text);
                CommentSmallDlg comment = null;
                RunUntil(() => (comment = MonoBehaviour_Singleton<UIMgr>.Instance.Get<CommentSmallDlg>(G_ID.DLG_Caption_Small)) != null);
                Assert.Equal("Your territory: its buildings and cells are here.", comment.GetControl<UILabel>("La_Comment").text);
                RunUntil(() => avatar.TutorialStep == 1);
                Assert.Equal(1, TutorialStep());

                UI_GameDramaTalk talk = null;
                RunUntil(() => (talk = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK) as UI_GameDramaTalk) != null && talk.GetCurrentTalk() == "The town is quiet tonight. Tomorrow, we build.");
                Assert.False(start.TriggerOn);
                Assert.Null(MonoBehaviour_Singleton<UIMgr>.Instance.Get<CommentSmallDlg>(G_ID.DLG_Caption_Small));
                RunUntil(() => !drama.TriggerOn && !drama.enabled);
                Assert.Equal(new long[] { 2 }, avatar.GameDramaFlags);
                Assert.True(NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama("000001"));
                Assert.Null(NrTSingleton<FormsManager>.Instance.GetForm(G_ID.UI_GAME_DRAMA_TALK));
                Assert.False(NrTSingleton<NrGameDramaManager>.Instance.m_Watching);

                // A second login: the step and the flag come back with the avatar's data.
                NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.SetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL, 0);
                NrTSingleton<NrGameDramaManager>.Instance.SetGameDramaFlag(0, 0);
                Enter(server, avatar);
                Assert.Equal(1, TutorialStep());
                Assert.True(NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama("000001"));
                Assert.False(start.IsVerifyState());
                Assert.False(drama.IsVerifyState());
                BaseNet_Game.GetInstance().Quit();
            }
            TsBundle.Holder.UnloadBundleGroup(TsBundle.Option.defaultStackName);
        }
    }
}
