using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class ExpeditionTests
    {
        const long RICE = 600001L;
        readonly TerritoryEntry m_Territory;

        public ExpeditionTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The general office's menu lists the expeditions; the first one's detail takes its three
        /// generals from the picker and sends them off; once it is back the office opens the reward window,
        /// whose button asks for the reward: the fight plays to its result against the row's monster,
        /// a win's items are in the bag and its challenge reached, and the expedition is listed
        /// again, not out. Sent again, its second reward window of the session plays as the first.
        /// </summary>
        [Fact]
        public void AnExpeditionIsSentFromTheGeneralOfficeAndItsRewardTakenOnceItIsBack()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ExpeditionManager expeditions = NrTSingleton<ExpeditionManager>.Instance;
            OpenExpeditions();
            Assert.Equal("Bandits on the river road", ui.Get<ExpeditionMain_Dlg>(G_ID.EXPEDITION_MAIN_DLG).GetControl<BindScrollView>("NLB_Expedition")
                .GetComponentsInChildren<UILabel>().First(l => l.name == "La_ExpeditionName").text);
            m_Territory.Click("BT_Expedition");
            m_Territory.Click("BT_General");
            for (int i = 1; i <= 3; i++)
                Assert.True(PlayerInput.Click("BT_Select", i));
            m_Territory.Click("BT_Ok");
            Expedition_detail_Dlg detail = ui.Get<Expedition_detail_Dlg>(G_ID.EXPEDITION_DETAIL_DLG);
            Assert.NotEqual(string.Empty, detail.GetControl<UILabel>("La_GName3").text);
            m_Territory.Click("BT_Start");
            m_Territory.RunUntil(() => expeditions.GetExpeditionData(101).complete_time != 0L, 20, "no expedition sent");
            Assert.True(m_Territory.Logged("sent expedition 101"));
            GS_EXPEDITION_START_REQ again = new GS_EXPEDITION_START_REQ { expedition_unique = 101, gid = expeditions.GetExpeditionData(101).act_gid.ToArray() };
            ui.Close(G_ID.EXPEDITION_MAIN_DLG);

            m_Territory.RunUntil(() => expeditions.GetCompleteExpedition() >= 1, 20, "the expedition did not come back");
            long rice = Common_Item.GetItemNum(RICE);
            ExpeditionReward_Dlg reward = TakeReward();
            Assert.Equal("River bandit leader", reward.GetControl<UILabel>("La_EnemyName").text);
            if (m_Territory.Logged("took the reward of expedition 101: won"))
            {
                m_Territory.RunUntil(() => Common_Item.GetItemNum(RICE) == rice + 300, 10, "the win's items are not in the bag");
                Assert.True(NrTSingleton<ChallengeManager>.Instance.IsRewardCondition(3));
            }
            else
                Assert.Equal(rice, Common_Item.GetItemNum(RICE));
            Assert.Equal(0L, expeditions.GetExpeditionData(101).complete_time);
            m_Territory.Click("BT_Close");

            // The same generals sent again: the second reward window of the session plays its fight to its result too.
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_EXPEDITION_START_REQ, again);
            m_Territory.RunUntil(() => expeditions.GetCompleteExpedition() >= 1, 20, "the second expedition did not come back");
            TakeReward();
            m_Territory.Click("BT_Close");
            m_Territory.RunFor(0.5f);
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }

        /// <summary>The general office opens the reward window of the expedition back; its button plays the fight to its result.</summary>
        ExpeditionReward_Dlg TakeReward()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.Click("BT_BDSelect17");
            m_Territory.RunUntil(() => ui.Get<ExpeditionReward_Dlg>(G_ID.EXPEDITION_REWARD_DLG) != null, 10, "no reward window");
            m_Territory.Click("BT_ClearView");
            ExpeditionReward_Dlg reward = ui.Get<ExpeditionReward_Dlg>(G_ID.EXPEDITION_REWARD_DLG);
            m_Territory.RunUntil(() => reward.GetControl<UILabel>("La_ExpNUM").text == "50", 20, "no result shown");
            return reward;
        }

        /// <summary>
        /// The stand-in keeps an expedition out until its time: its reward asked for early is
        /// refused and it stays out; a general out on it is not sent on another (the weakest general
        /// is sent, whom the picker lists last).
        /// </summary>
        [Fact]
        public void AnExpeditionsRewardIsRefusedBeforeItIsBackAndAGeneralOutIsNotSentAgain()
        {
            ExpeditionManager expeditions = NrTSingleton<ExpeditionManager>.Instance;
            long general = NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList().OrderBy(g => g.CalcCombatPower()).First().GetGeneralID();
            GS_EXPEDITION_START_REQ start = new GS_EXPEDITION_START_REQ { expedition_unique = 102 };
            start.gid[0] = general;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_EXPEDITION_START_REQ, start);
            m_Territory.RunUntil(() => expeditions.GetExpeditionData(102).complete_time != 0L, 20, "no expedition sent");

            expeditions.Requset_EXPEDITION_COMPLETE(expeditions.GetExpeditionData(102));
            m_Territory.RunUntil(() => m_Territory.Logged("reward of expedition 102: refused (not back yet)"), 20, "an early reward was not refused");
            start.expedition_unique = 101;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_EXPEDITION_START_REQ, start);
            m_Territory.RunUntil(() => m_Territory.Logged("send expedition 101: refused (generals not free)"), 20, "a general out was sent again");
            m_Territory.RunFor(0.5f);
            Assert.NotEqual(0L, expeditions.GetExpeditionData(102).complete_time);
            Assert.Equal(0L, expeditions.GetExpeditionData(101).complete_time);
        }

        /// <summary>The general office picked shows its menu on MAINBOTTOM, whose expedition entry opens the expeditions.</summary>
        void OpenExpeditions()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.RunUntil(() =>
            {
                PlayerInput.Click("BT_BDSelect17");
                m_Territory.RunFor(0.5f);
                PlayerInput.Click("BT_BuildingMenu2");
                m_Territory.RunFor(1f);
                return ui.Get<ExpeditionMain_Dlg>(G_ID.EXPEDITION_MAIN_DLG) != null;
            }, 30, "no expeditions from the general office's menu");
        }
    }
}
