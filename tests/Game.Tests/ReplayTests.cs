using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class ReplayTests
    {
        readonly TerritoryEntry m_Territory;

        public ReplayTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        StandIn Server => m_Territory.Server;

        /// <summary>The text of a line of a log.</summary>
        static string Line(ChatLabel log, int index) => ((Component)log.GetItem(index)).GetComponentInChildren<Label>().text;

        void Until(Func<bool> done, string failure) => m_Territory.RunUntil(() => { lock (Server.State) return done(); }, 15, failure);

        /// <summary>
        /// The war report of a colosseum fight the stand-in resolved offers its replay: the replay
        /// window fetches the fight's file from the config host, shows a side's soldiers with their
        /// buffs, plays its turns and ends in the result window, won or lost as the report says,
        /// whose log lists every attack.
        /// </summary>
        [Fact]
        public void AColosseumFightsWarReportPlaysItsReplay()
        {
            Avatar hero, rival;
            List<long> ranking;
            List<Soldier> heroSoldiers;
            lock (Server.State)
            {
                ranking = Server.State.ColosseumRanking.ToList();
                hero = Server.State.FindAvatar("Hero1");
                Account account = Server.State.AddAccount("replay-tests-rival", string.Empty, 0, Server.Config.FirstWorldID);
                rival = new Avatar { CID = Server.State.NextCID++, Name = "Challenger", Slot = 1, Level = 1, CharKind = 1 };
                account.Avatars.Add(rival);
                // The generals lead their avatars' soldiers: the rival's spearmen, the hero's archers.
                rival.Soldiers.Add(new Soldier { Kind = 1, Count = 50 });
                heroSoldiers = hero.Soldiers;
                hero.Soldiers = new List<Soldier> { new Soldier { Kind = 2, Count = 100 } };
                for (int i = 0; i < 5; i++)
                {
                    rival.Generals.Add(new General { ID = Server.State.NextGeneralID++, Kind = 101 + i, Level = 1, Position = i + 1 });
                    rival.Colosseum.Team[i] = rival.Generals[i].ID;
                    hero.Colosseum.Team[i] = hero.Generals[i].ID;
                }
                Server.State.ColosseumRanking.Add(rival.CID);
            }
            ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
            colosseum.ClearEnemyData();
            UIMgr.Instance.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
            colosseum.Send_GS_COLOSSEUM_INFO_GET_REQ();
            // The window's enemies: the rankers, then the others.
            Func<int> shownAt = () => colosseum.GetRankerEnemyList().Concat(colosseum.GetRandomEnemyList()).ToList().FindIndex(e => e.i64CID == rival.CID);
            m_Territory.RunUntil(() => shownAt() >= 0, 15, "the rival is not shown");
            m_Territory.Click("BT_Enemy_" + shownAt());
            m_Territory.Click("BT_Battle");
            Until(() => rival.WarReports.Count == 1, "no war report was kept");
            bool won;
            lock (Server.State)
                won = hero.WarReports.Last().Win;
            m_Territory.RunUntil(() => UIMgr.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle) != null, 15, "the battle never started");
            UIMgr.Instance.Close(G_ID.DLG_StoryMode_Battle);
            UIMgr.Instance.Close(G_ID.COLOSSEUM_MAIN_DLG);
            m_Territory.RunFor(0.5f);

            m_Territory.Click("BT_WarList");
            m_Territory.Click("BT_ViewMail");
            m_Territory.RunUntil(() => UIMgr.Instance.Get<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty) != null, 15, "the report never opened");
            m_Territory.Click("BT_Replay");
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) != null, 15, "the replay never opened");
            m_Territory.RunUntil(() => m_Territory.Logged("GET /cdn/replay/"), 15, "the replay was not fetched");
            Assert.Contains(m_Territory.Log, line => line.Contains("GET /cdn/replay/") && line.Contains("200 OK"));

            // The attacker's soldiers with their buffs: one kind, the hero's archers.
            m_Territory.Click("BT_BuffInfo1");
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) != null, 15, "the soldiers' buffs never opened");
            // No buff came with the fight.
            AssertArchersLedByStrength50(NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG));

            // The turns play under the player loop, a line each attack, then the result.
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG) != null, 120, "the replay never ended");
            EzForm result = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG);
            Assert.Equal(won ? "Victory" : "Defeat", ((Label)result.GetControl("La_BattleEnd")).text);
            Assert.Equal((won ? "You won against" : "You lost against") + " Challenger.", ((Label)result.GetControl("La_History")).text);

            // The result's log: every attack of the stand-in's file a line, and the winner last.
            string[] attackLines;
            lock (Server.State)
                attackLines = Server.State.Replays.Single(r => r.Key.EndsWith("/" + hero.WarReports.Last().ID + ".txt")).Value.Split('\n').Where(l => l.StartsWith("Attack ")).ToArray();
            int attacks = attackLines.Length;
            int[] first = ((ReplayParser.Attack)ReplayParser.MSG.Parse(attackLines[0])).DefNum;
            m_Territory.Click("Button_ViewLog");
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) != null, 15, "the log never opened");
            Assert.Null(NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG));
            ChatLabel log = (ChatLabel)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG).GetControl("ChatLabel_Chat0");
            Assert.Equal(attacks + 1, log.Count);
            Assert.Equal(string.Format("Turn 1: the attacker's squad 1 (Archers) strikes first at Spearmen: {0} fall, {1} left.", first[0] - first[1], first[1]), Line(log, 0));
            Assert.Equal(won ? "Hero1 won the attack." : "Challenger held the castle.", Line(log, attacks));
            NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG).Close();
            m_Territory.Click("BT_Exit");
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) == null, 15, "the replay stayed open");

            UIMgr.Instance.Get<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty).Close();
            m_Territory.Click("BT_Receive1");
            Until(() => hero.WarReports.Count == 0, "the report was not deleted");
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
            // The ranking and the hero's soldiers as they were, for the other tests.
            lock (Server.State)
            {
                Server.State.ColosseumRanking.Clear();
                Server.State.ColosseumRanking.AddRange(ranking);
                hero.Soldiers = heroSoldiers;
            }
        }

        /// <summary>
        /// A replay whose side has fewer guild buff values than the four weapon slots still shows
        /// that side's soldiers with their buffs (a guild buff of zero leaves their attack as it was).
        /// </summary>
        [Fact]
        public void AReplayWithOneGuildBuffShowsItsSoldiersBuffs()
        {
            Soldier_BuffInfo_Dlg buffs = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
            buffs.SetGeneralInfo(new ReplayParser.User { GenKind = 101, Str = 50 }, new ReplayParser.User { GenKind = 102 }, 0, false);
            buffs.SetInfo(new List<ReplayParser.Soldier> { new ReplayParser.Soldier { Kind = 2, Num = 100, Hp = 1, Atk = 1, Def = 1 } }, null,
                new List<ReplayParser.GuildBuff> { new ReplayParser.GuildBuff { value = 0f } });
            AssertArchersLedByStrength50(buffs);
        }

        /// <summary>
        /// The buff window lists one kind, the archers, and closes: the leading general's strength
        /// (50) alone adds to an archer's attack (1), by battle_constant 58's rate (1000).
        /// </summary>
        static void AssertArchersLedByStrength50(EzForm buffs)
        {
            NewListBox kinds = (NewListBox)buffs.GetControl("NLB_Solinfo");
            Assert.Equal(1, kinds.Count);
            Func<string, string> shown = name => ((Component)kinds.GetItem(0)).GetComponentsInChildren<Label>().Single(l => l.name == name).text;
            Assert.Equal("Archers", shown("La_SolName1"));
            Assert.Equal(Plugin_Common.Number_Format(1f + 50f / 1000f) + " (base 1)", shown("La_attnum1"));
            buffs.Close();
        }

        /// <summary>
        /// A replay the config host does not hold (a report of which no fight was written down)
        /// is not played: the window asked for it closes, and the loading spinner with it.
        /// </summary>
        [Fact]
        public void AReplayThatIsNotThereClosesItsWindow()
        {
            RePlaymode_Battle_Dlg replay = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
            LoadingSpin_Dlg.Show_LoadingSpin(true);
            replay.SetResultUserInfo(true, "Nobody", 0L, "Hero1", NrTSingleton<NrCharacterManager>.Instance.GetCharID());
            replay.SetBattleInfo(987654L, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) == null, 15, "the replay stayed open");
            Assert.Contains(m_Territory.Log, line => line.Contains("/987654.txt: 404 Not Found"));
            Assert.Null(NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAY_RESULT_DLG));
            Assert.False(UIMgr.Instance.Get<LoadingSpin_Dlg>(G_ID.LOADINGSPIN_DLG, string.Empty).isVisible);
        }
    }
}
