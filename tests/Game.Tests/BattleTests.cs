using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using PROTOCOL;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class BattleTests
    {
        readonly TerritoryEntry m_Territory;

        public BattleTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        StandIn Server => m_Territory.Server;

        static UIMgr UI => MonoBehaviour_Singleton<UIMgr>.Instance;

        static string[] Labels(Form form, string name) =>
            form.root.GetComponentsInChildren<UILabel>().Where(l => l.name == name).Select(l => l.text).ToArray();

        static int Depth(string view) => UnityEngine.Object.FindObjectsOfType<UIPanel>().First(p => p.name == view + "(Clone)").depth;

        void Until(Func<bool> done, string failure, int seconds = 15) => m_Territory.RunUntil(() => { lock (Server.State) return done(); }, seconds, failure);

        /// <summary>
        /// A colosseum fight from the territory: the hall's cell menu opens the colosseum, the enemies
        /// show (a ranked rival), the fight refused without a team shows the code's message, the
        /// team is set from the generals the avatar holds, the fight the stand-in resolved plays
        /// its turns in the battle window under the player loop, the result window shows the
        /// winner and the rank it gave, a reward card taken adds its item to the avatar's
        /// inventory, the history lists the fight and the ranking's rewards show each grade.
        /// </summary>
        [Fact]
        public void ColosseumFightFromTheHallsMenuToTheRewardAndHistory()
        {
            Avatar hero, rival;
            List<long> ranking;
            lock (Server.State)
            {
                ranking = Server.State.ColosseumRanking.ToList();
                hero = Server.State.FindAvatar("Hero1");
                hero.Colosseum = new Colosseum();
                Server.State.ColosseumRanking.Remove(hero.CID);
                Account account = Server.State.AddAccount("battle-tests-rival", string.Empty, 0, Server.Config.FirstWorldID);
                rival = new Avatar { CID = Server.State.NextCID++, Name = "Rival", Slot = 1, Level = 1, CharKind = 1 };
                account.Avatars.Add(rival);
                for (int i = 0; i < 5; i++)
                {
                    rival.Generals.Add(new General { ID = Server.State.NextGeneralID++, Kind = 101 + i, Level = 1, Position = i + 1 });
                    rival.Colosseum.Team[i] = rival.Generals[i].ID;
                }
                Server.State.ColosseumRanking.Add(rival.CID);
            }
            ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
            colosseum.Clear();
            colosseum.ClearEnemyData();
            try
            {
                // The hall's cell (type 5) shows its menu: details, upgrade and the hall of battle.
                m_Territory.Click("BT_BDSelect5");
                MainBottom_Dlg bottom = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
                Assert.Equal(3, Enumerable.Range(0, MainBottom_Dlg.BUILDING_MENU_MAX).Count(i => bottom.GetControl<UITextButton>("BT_BuildingMenu" + i).gameObject.activeSelf));
                m_Territory.Click("BT_BuildingMenu2");
                m_Territory.RunUntil(() => UI.IsVisible(G_ID.COLOSSEUM_MAIN_DLG), 15, "the colosseum never opened");
                Func<int> shownAt = () => colosseum.GetRankerEnemyList().Concat(colosseum.GetRandomEnemyList()).ToList().FindIndex(e => e.i64CID == rival.CID);
                m_Territory.RunUntil(() => shownAt() >= 0, 15, "the rival is not shown");
                Colosseum_Main_DLG main = UI.Get<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
                Assert.Equal("Rival", main.GetControl<UILabel>("La_EnemyName_" + shownAt()).text);

                // The rival picked, then a fight without a team: refused with the code's message.
                m_Territory.Click("BT_Enemy_" + shownAt());
                m_Territory.RunUntil(() => colosseum.GetEnemyCID() == rival.CID, 15, "the rival's team never came");
                m_Territory.Click("BT_Battle");
                string noTeam = NrTSingleton<TableText>.Instance.GetTextByNotify("155");
                Assert.False(string.IsNullOrEmpty(noTeam));
                m_Territory.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Note" && l.text == noTeam), 15, "no message for a fight without a team");
                m_Territory.Click("Button_OK");

                // The team: five of the generals the avatar holds, picked automatically.
                m_Territory.Click("BT_GenSetting");
                Assert.True(Depth("DLG_PVP_GenSetting_mobile") > Depth("DLG_PVP_Main_mobile"), "the team window is under the colosseum");
                m_Territory.Click("BT_AutoSelect");
                m_Territory.Click("BT_SelectOK");
                m_Territory.RunUntil(() => colosseum.GetGeneralInfo(4).i32GeneralKind > 0, 15, "the team was not set");
                Until(() => hero.Colosseum.Team.All(id => id > 0) && Server.State.ColosseumRanking.Contains(hero.CID), "the stand-in did not keep the team");

                m_Territory.Click("BT_Battle");
                m_Territory.RunUntil(() => UI.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle) != null, 15, "the battle never opened");
                Assert.True(UI.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle).ServerInfo.list.Count > 0);

                // The turns play under the player loop until the result window opens.
                m_Territory.RunUntil(() => UI.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result) != null, 120, "the fight never ended");
                StoryModeBattleResultDlg result = UI.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
                bool won = colosseum.GetBattleResultInfo().winSide == (short)StoryModeBattleDlg.eTeam.ASIDE;
                Assert.Equal(won ? "I_FightSuccess" : "I_FightFail", result.GetControl<UISprite>("DT_Result").spriteName);
                Assert.Equal(1, colosseum.GetBattleCnt());
                // Unranked when the window opened (the team set since), so the rank shows without a change.
                Assert.Equal(0, colosseum.GetBeforeRanking());
                Assert.Equal("Colosseum rank " + colosseum.GetRanking(), result.GetControl<UILabel>("La_MyRank").text);
                lock (Server.State)
                    Assert.True(Server.State.ColosseumRanking.IndexOf(hero.CID) < Server.State.ColosseumRanking.IndexOf(rival.CID) == won);

                // The cards shown and shuffled (each button answers only once the cards are at
                // rest), one taken: its item is now the avatar's, here and on the stand-in.
                int before;
                lock (Server.State)
                    before = hero.Items.Sum(i => i.Count);
                m_Territory.RunUntil(() =>
                {
                    PlayerInput.Click("Button_CardStart");
                    PlayerInput.Click("Button_Reward_Select_0");
                    lock (Server.State)
                        return hero.Colosseum.Rewards.Any(r => r.Taken);
                }, 30, "no reward was taken");
                ColosseumReward taken;
                int count;
                lock (Server.State)
                {
                    taken = hero.Colosseum.Rewards.Single(r => r.Taken);
                    count = hero.Items.Where(i => i.Unique == taken.Unique && i.GeneralID == 0).Sum(i => i.Count);
                    Assert.Equal(before + taken.Num, hero.Items.Sum(i => i.Count));
                }
                m_Territory.RunUntil(() => Common_Item.GetItemNum(taken.Unique) == count, 15, "the reward is not in the inventory");
                UI.Close(G_ID.DLG_StoryMode_Battle_Result);
                UI.Close(G_ID.DLG_StoryMode_Battle);
                m_Territory.RunFor(0.5f);

                // The history: the fight, against the rival, won or lost.
                m_Territory.Click("BT_History");
                m_Territory.RunUntil(() => UI.Get<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG) != null
                    && UI.Get<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG).root.GetComponentsInChildren<UILabel>().Any(l => l.name == "La_EnemyName" && l.text == "Rival"), 15, "the history does not list the fight");
                UISprite mark = UI.Get<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG).root.GetComponentsInChildren<UISprite>().First(s => s.name == "DrawTexture_Result");
                Assert.Equal(won ? "Win_I_WinIcon" : "Win_I_LoseIcon", mark.spriteName);
                m_Territory.Click("BT_Close");
                Assert.Null(UI.Get<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG));
                Assert.True(UI.IsVisible(G_ID.COLOSSEUM_MAIN_DLG));

                // The rank grades' rewards beside the player's rank: each band as its type shows it.
                m_Territory.Click("BT_RankingReward");
                m_Territory.RunUntil(() => UI.Get<Colosseum_RankingReward_DLG>(G_ID.COLOSSEUM_RANKING_REWARD_DLG) != null, 15, "the ranking's rewards never opened");
                Colosseum_RankingReward_DLG rewards = UI.Get<Colosseum_RankingReward_DLG>(G_ID.COLOSSEUM_RANKING_REWARD_DLG);
                m_Territory.RunFor(0.5f);
                Assert.Equal("Rank " + colosseum.GetRanking(), rewards.GetControl<UILabel>("La_MyRank1").text);
                Assert.Equal(new[] { "1", "2~10", "~top 50%", "11 and below" }, Labels(rewards, "La_Rank"));
                Assert.Equal(new[] { "Gold x1,000", "Gold x500", "Gold x300", "Gold x100" }, Labels(rewards, "La_RewardInfo_0"));
                Assert.Equal(new[] { "Rice x300", "Rice x200", "Rice x100", "" }, Labels(rewards, "La_RewardInfo_1"));
                m_Territory.Click("BT_Close");
                Assert.Null(UI.Get<Colosseum_RankingReward_DLG>(G_ID.COLOSSEUM_RANKING_REWARD_DLG));
                m_Territory.Click("BT_Close");
                Assert.False(UI.IsVisible(G_ID.COLOSSEUM_MAIN_DLG));
            }
            finally
            {
                foreach (G_ID id in new[] { G_ID.COLOSSEUM_RANKING_REWARD_DLG, G_ID.COLOSSEUM_HISTORY_DLG, G_ID.DLG_StoryMode_Battle_Result, G_ID.DLG_StoryMode_Battle, G_ID.COLOSSEUM_GENERAL_SELECT_DLG, G_ID.COLOSSEUM_MAIN_DLG })
                    UI.Close(id);
                m_Territory.RunFor(0.5f);
                // The ranking as it was, for the other tests' fights.
                lock (Server.State)
                {
                    Server.State.ColosseumRanking.Clear();
                    Server.State.ColosseumRanking.AddRange(ranking);
                }
            }
        }
    }
}
