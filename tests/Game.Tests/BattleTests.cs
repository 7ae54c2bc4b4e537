using System;
using System.Diagnostics;
using System.Linq;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class BattleTests
    {
        /// <summary>
        /// The UI manager as the first scene holds it (its root and the territory camera), and the
        /// texts and tables the start loads that the colosseum and the fight read.
        /// </summary>
        static UIMgr SetUpUi()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = FirstScene.FindDataFolder();
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PlayerLoopHost.DataFolder + "/");
            NrTSingleton<TableText>.Instance.LoadTextList_TXT(TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE));
            COMMON_CONSTANT_Manager.GetInstance().LoadFromVALDATEC(COMMON_CONSTANT_Manager.GetInstance().m_strFilePath);
            BATTLE_CONSTANT_Manager.GetInstance().LoadFromVALDATEC(BATTLE_CONSTANT_Manager.GetInstance().m_strFilePath);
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
            Account account = server.State.AddAccount("battle-tests-" + name, string.Empty, 0, server.Config.FirstWorldID);
            account.AuthKey = name + "-key";
            Avatar avatar = new Avatar { CID = server.State.NextCID++, Name = name, CharKind = 1, Slot = 1, Level = 1 };
            account.Avatars.Add(avatar);
            return avatar;
        }

        /// <summary>
        /// The game's connection enters the stand-in as the avatar, the way the login leaves it,
        /// up to the end of the avatar's first data (its generals among it).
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
            Run(() => avatar.LastLoginTime > 0, 10);

            NrGlobalReference.Instance.IsRecievedEndPacket = false;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AUTH_SESSION_REQ, new GS_AUTH_SESSION_REQ { UID = account.SN, SessionKey = account.SessionKey, CID = avatar.CID });
            Run(() => NrGlobalReference.Instance.IsRecievedEndPacket, 10);
        }

        /// <summary>Runs the game's connection and frames until the condition holds.</summary>
        static void Run(Func<bool> done, double seconds)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "not done in time");
                BaseNet_Game.GetInstance().Update();
                PlayerLoopHost.RunFrame();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A click of the player on the control of that name in the topmost window.</summary>
        static void Click(string name)
        {
            Run(() => PlayerInput.Click(name), 10);
            PlayerLoopHost.RunFrame();
        }

        /// <summary>
        /// A colosseum fight: the colosseum window opens as the hall's cell menu opens it, the
        /// enemies show (a ranked rival), the fight refused without a team shows the code's
        /// message, the team is set from the generals the avatar was given, the fight the stand-in
        /// resolved plays its turns in the battle window under the player loop, the result window
        /// shows the winner, and a reward card taken adds its item to the avatar's inventory.
        /// </summary>
        [Fact]
        public void ColosseumFightPlaysFromTheStandInsResultToTheReward()
        {
            using (StandIn server = StandIn.Start(new StandInOptions { DataFolder = FirstScene.FindDataFolder(), AnyPorts = true, Log = null }))
            {
                UIMgr ui = SetUpUi();
                Avatar hero, rival;
                lock (server.State)
                {
                    rival = NewAvatar(server, "Rival");
                    for (int i = 0; i < 5; i++)
                    {
                        rival.Generals.Add(new General { ID = server.State.NextGeneralID++, Kind = 101 + i, Level = 1, Position = i + 1 });
                        rival.Colosseum.Team[i] = rival.Generals[i].ID;
                    }
                    server.State.ColosseumRanking.Add(rival.CID);
                    hero = NewAvatar(server, "Hero");
                }
                // The generals another run left with the game are not the hero's.
                foreach (NrGeneral general in NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue())
                    NrTSingleton<NrCharacterManager>.Instance.ClearGeneral(general.GetGeneralID());
                Enter(server, hero);
                NrTSingleton<ColosseumManager>.Instance.Clear();
                NrTSingleton<ColosseumManager>.Instance.ClearEnemyData();
                try
                {
                    ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
                    ui.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
                    colosseum.Send_GS_COLOSSEUM_INFO_GET_REQ();
                    Run(() => colosseum.GetRankerEnemyList().Count > 0, 10);
                    Assert.Equal("Rival", TKString.NEWString(colosseum.GetRankerEnemyList()[0].szCharName));

                    // The rival picked, then a fight without a team: refused with the code's message.
                    Click("BT_Enemy_0");
                    Run(() => colosseum.GetEnemyCID() == rival.CID, 10);
                    Click("BT_Battle");
                    string noTeam = NrTSingleton<TableText>.Instance.GetTextByNotify("155");
                    Assert.False(string.IsNullOrEmpty(noTeam));
                    Run(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Note" && l.text == noTeam), 10);
                    Click("Button_OK");

                    // The team: the five generals the avatar holds, picked automatically.
                    Assert.Equal(5, NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList().Length);
                    Click("BT_GenSetting");
                    Click("BT_AutoSelect");
                    Click("BT_SelectOK");
                    Run(() => colosseum.GetGeneralInfo(4).i32GeneralKind > 0, 10);

                    Click("BT_Battle");
                    Run(() => ui.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle) != null, 10);
                    StoryModeBattleDlg battle = ui.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle);
                    Assert.True(battle.ServerInfo.list.Count > 0);

                    // The turns play under the player loop until the result window opens.
                    Run(() => ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result) != null, 120);
                    StoryModeBattleResultDlg result = ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
                    bool won = colosseum.GetBattleResultInfo().winSide == (short)StoryModeBattleDlg.eTeam.ASIDE;
                    Assert.Equal(won ? "I_FightSuccess" : "I_FightFail", result.GetControl<UISprite>("DT_Result").spriteName);
                    Assert.Equal(1, colosseum.GetBattleCnt());
                    lock (server.State)
                        Assert.Equal(won ? 1 : 2, server.State.ColosseumRanking.IndexOf(hero.CID) + 1);

                    // The cards shown and shuffled (each button answers only once the cards are at
                    // rest), one taken: its item is now the avatar's, here and on the stand-in.
                    int[] before;
                    lock (server.State)
                        before = hero.Items.Select(i => i.Count).ToArray();
                    Run(() =>
                    {
                        PlayerInput.Click("Button_CardStart");
                        PlayerInput.Click("Button_Reward_Select_0");
                        lock (server.State)
                            return hero.Colosseum.Rewards.Any(r => r.Taken);
                    }, 30);
                    ColosseumReward taken;
                    int count;
                    lock (server.State)
                    {
                        taken = hero.Colosseum.Rewards.Single(r => r.Taken);
                        count = hero.Items.Where(i => i.Unique == taken.Unique && i.GeneralID == 0).Sum(i => i.Count);
                        Assert.Equal(before.Sum() + taken.Num, hero.Items.Sum(i => i.Count));
                    }
                    Run(() => Common_Item.GetItemNum(taken.Unique) == count, 10);
                }
                finally
                {
                    BaseNet_Game.GetInstance().Quit();
                    PlayerLoopHost.Reset();
                }
            }
        }
    }
}
