using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer;
using Teldetec.Framework.Stage;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class BattleTests
    {
        /// <summary>
        /// The shipped data folder seen through a fresh folder of links, its settings pointed at
        /// the stand-in's ports.
        /// </summary>
        static string FreshDataFolder(StandIn server)
        {
            string assets = FirstScene.FindDataFolder();
            string folder = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
            Link(assets, folder, "Persistent", "Cache", "Resources");
            Link(Path.Combine(assets, "Resources"), Path.Combine(folder, "Resources"), "NrConfigFile.txt", "Fenbetix");
            Link(Path.Combine(assets, "Resources", "Fenbetix"), Path.Combine(folder, "Resources", "Fenbetix"), "buildsetting.txt");
            File.WriteAllText(Path.Combine(folder, "Resources", "NrConfigFile.txt"), "WS_ServerIP=127.0.0.1\nWS_ServerPort=" + server.Worlds[0].Port + "\n");
            File.WriteAllText(Path.Combine(folder, "Resources", "Fenbetix", "buildsetting.txt"), "service=dev\ncdn_url=http://127.0.0.1:" + server.ConfigHost.Port + "/clientconfig\n");
            return folder;
        }

        static void Link(string from, string to, params string[] except)
        {
            Directory.CreateDirectory(to);
            foreach (string entry in Directory.GetFileSystemEntries(from))
            {
                string name = Path.GetFileName(entry);
                if (except.Contains(name)) continue;
                string link = Path.Combine(to, name);
                if (Directory.Exists(entry)) Directory.CreateSymbolicLink(link, entry);
                else File.CreateSymbolicLink(link, entry);
            }
        }

        /// <summary>Runs frames at the player's pace until the condition holds (false after the seconds).</summary>
        static bool RunUntil(Func<bool> done, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                PlayerLoopHost.RunFrame();
                Thread.Sleep(15);
            }
            return true;
        }

        static void RunFor(double seconds) => RunUntil(() => false, seconds);

        /// <summary>A line of the player's input; a click waits (a few seconds at most) for its control to show.</summary>
        static void Input(string line)
        {
            if (line.StartsWith("click "))
                RunUntil(() => PlayerInput.Click(line.Substring(6)), 10);
            else
                PlayerInput.Apply(line);
            PlayerLoopHost.RunFrame();
        }

        /// <summary>The README's way in: a guest login, the terms, a new avatar named Hero1, entered.</summary>
        static void EnterTerritory(List<string> serverLog)
        {
            Assert.True(RunUntil(() => StageSystem.GetCurrentStageName() == "StgLoginMobile", 30));
            Input("click BT_Login_Guest");
            RunFor(3);
            Input("click BT_OK");
            RunFor(3);
            Input("click BTN_OK");
            Assert.True(RunUntil(() => StageSystem.GetCurrentStageName() == "StgSelectAvatarMobile", 60));
            RunFor(2);
            Input("click Button_Button0");
            RunFor(4);
            Input("click name_Textfield");
            RunFor(2);
            Input("Hero1");
            RunFor(2);
            // The make step goes ahead only if the name check's answer came within two frames;
            // the player presses again when it did not.
            for (int i = 0; i < 5 && !Logged(serverLog, "made avatar"); i++)
            {
                Input("click Button_Button0");
                RunUntil(() => Logged(serverLog, "made avatar"), 3);
            }
            Assert.True(Logged(serverLog, "made avatar"));
            RunFor(2);
            Input("click Button_Button1");
            Assert.True(RunUntil(() => StageSystem.GetCurrentStageName() == "StgTerritory", 60));
            RunFor(2);
        }

        /// <summary>
        /// The auth manager's and auth server's connectors keep their one instance, and the address
        /// it was made with, for the whole run: the test starts from none and leaves none behind.
        /// </summary>
        static void ForgetConnectors()
        {
            ValtaNix.AuthManager.Connector.Stop();
            typeof(ValtaNix.AuthManager.Connector).GetField("_connector", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            typeof(ValtaNix.AuthServer.Connector).GetField("_connector", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        static bool Logged(List<string> log, string text)
        {
            lock (log) return log.Any(l => l.Contains(text));
        }

        /// <summary>
        /// A colosseum fight from the territory: the colosseum window opens as the hall's cell
        /// menu opens it, the fight refused without a team shows the code's message, the team is
        /// set from the generals the avatar was given, the enemy (a ranked rival the stand-in
        /// keeps) is picked, the fight the stand-in resolved plays its turns in the battle window
        /// under the player loop, the result window shows the winner, and a reward card taken
        /// adds its item to the avatar's inventory.
        /// </summary>
        [Fact(Skip = "passes alone; after another test has run the start in this process the login keeps that run's state (the guest sign-in is not sent): waits for the territory harness of the hub's issue")]
        public void ColosseumFightPlaysFromTheStandInsResultToTheReward()
        {
            List<string> serverLog = new List<string>();
            StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = l => { lock (serverLog) serverLog.Add(l); } });
            string data = FreshDataFolder(server);
            try
            {
                // A rival already ranked, with a team of the general table's kinds.
                lock (server.State)
                {
                    Account account = server.State.AddAccount("rival", string.Empty, 0, server.Config.FirstWorldID);
                    Avatar rival = new Avatar { CID = server.State.NextCID++, Name = "Rival", CharKind = 1, Slot = 1, Level = 1 };
                    account.Avatars.Add(rival);
                    for (int i = 0; i < 5; i++)
                    {
                        rival.Generals.Add(new General { ID = server.State.NextGeneralID++, Kind = 101 + i, Level = 1, Position = i + 1 });
                        rival.Colosseum.Team[i] = rival.Generals[i].ID;
                    }
                    server.State.ColosseumRanking.Add(rival.CID);
                }

                // The first run's setup again, on this data folder's settings (an earlier run in
                // this process marked it passed and read the settings of its own folder).
                PlayerLoopHost.Reset();
                PlayerLoopHost.DataFolder = data;
                NmMainFrameWork.Is1stRunPassed = false;
                NrTSingleton<NrConfigFile>.Instance.LoadData();
                ForgetConnectors();
                Assert.NotNull(FirstScene.Load(data));
                EnterTerritory(serverLog);

                UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
                ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
                ui.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
                colosseum.Send_GS_COLOSSEUM_INFO_GET_REQ();
                Assert.True(RunUntil(() => colosseum.GetRandomEnemyList().Count + colosseum.GetRankerEnemyList().Count > 0, 10));
                Assert.Equal("Rival", TKString.NEWString(colosseum.GetRankerEnemyList()[0].szCharName));

                // The rival picked, then a fight without a team: refused with the code's message.
                Input("click BT_Enemy_0");
                Assert.True(RunUntil(() => colosseum.GetEnemyCID() > 0, 10));
                Input("click BT_Battle");
                Assert.True(RunUntil(() => Logged(serverLog, "refused (RESULT_FAIL_ENTRY)"), 10));

                // The team: the five generals the avatar holds, picked automatically.
                Assert.Equal(5, NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList().Length);
                Input("click BT_GenSetting");
                Input("click BT_AutoSelect");
                Input("click BT_SelectOK");
                Assert.True(RunUntil(() => colosseum.GetGeneralInfo(4).i32GeneralKind > 0, 10));

                Input("click BT_Battle");
                Assert.True(RunUntil(() => ui.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle) != null, 10));
                StoryModeBattleDlg battle = ui.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
                int attacks = colosseum.GetBattleAttackInfo().Count;
                Assert.True(attacks > 0);
                Assert.Equal(attacks, battle.ServerInfo.list.Count);

                // The turns play under the player loop until the result window opens.
                Assert.True(RunUntil(() => ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result) != null, 120));
                StoryModeBattleResultDlg result = ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
                StoryModeBattleDlg.eTeam winner = (StoryModeBattleDlg.eTeam)colosseum.GetBattleResultInfo().winSide;
                Assert.Equal(winner == StoryModeBattleDlg.eTeam.ASIDE ? "I_FightSuccess" : "I_FightFail", result.GetControl<UISprite>("DT_Result").spriteName);
                Assert.Equal(1, colosseum.GetBattleCnt());

                // The cards shown, shuffled (each button answers only once the cards are at
                // rest), one taken: its item is now the avatar's.
                Stopwatch clock = Stopwatch.StartNew();
                while (!Logged(serverLog, "took the reward card") && clock.Elapsed.TotalSeconds < 30)
                {
                    PlayerInput.Click("Button_CardStart");
                    PlayerInput.Click("Button_Reward_Select_0");
                    RunFor(0.5);
                }
                Assert.True(Logged(serverLog, "took the reward card"));
                Avatar hero;
                lock (server.State)
                    hero = server.State.FindAvatar("Hero1");
                AvatarItem taken = hero.Items.Single();
                Assert.True(RunUntil(() => Common_Item.GetItemNum(taken.Unique) == taken.Num, 10));
            }
            finally
            {
                lock (serverLog) File.WriteAllLines(Path.Combine(Path.GetTempPath(), "battle-tests-server.log"), serverLog);
                ForgetConnectors();
                server.Dispose();
                PlayerLoopHost.Reset();
                Directory.Delete(data, true);
            }
        }
    }
}
