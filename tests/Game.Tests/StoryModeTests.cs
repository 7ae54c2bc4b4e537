using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    [TestCaseOrderer("Game.Tests.QuestTests+InOrder", "Game.Tests")]
    public class StoryModeTests
    {
        readonly TerritoryEntry m_Territory;

        public StoryModeTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The castle's story entry opens story mode; Start plays the first mission's dialogue,
        /// then the generals picked start the battle, which the stand-in fights: the battle window
        /// plays it to its result, a reward card is taken, and the mission is kept cleared. A
        /// second start from the same general window is asked again (its start ended with the
        /// answer). The cleared mission is then swept for its free cards, for its action power.
        /// </summary>
        [Fact]
        public void AStoryMissionsDialogueBattleAndRewardRunFromTheCastleAndTheClearedMissionIsSwept()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            UserStoryModeInfo stories = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetUserStoryModeInfo();
            long gold = Common_Item.GetItemNum(700001L);
            OpenStoryMode();
            m_Territory.Click("Button_Start");
            m_Territory.RunFor(1f);
            DialogueDLG dialogue = ui.Get<DialogueDLG>(G_ID.DLG_Dialogue);
            Assert.NotNull(dialogue);
            Assert.Equal("Bandits gather at the pass. We ride at dawn.", dialogue.GetControl<UILabel>("La_Dialogue").text);
            m_Territory.Click("Button_Next");
            m_Territory.RunFor(1f);
            m_Territory.Click("Button_Next");
            m_Territory.RunFor(1f);
            StoryModeGeneralDlg generals = ui.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General);
            Assert.NotNull(generals);

            m_Territory.Click("BT_AutoSelect");
            m_Territory.Click("BT_GWStart");
            m_Territory.RunUntil(() => m_Territory.Logged("fought story mission 1-0: won"), 20, "no story battle fought");
            m_Territory.RunUntil(() => ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result) != null, 60, "no battle result");
            Assert.False(generals.isBusyOnClickStart);
            m_Territory.RunUntil(() =>
            {
                PlayerInput.Click("Button_CardStart");
                m_Territory.RunFor(1f);
                PlayerInput.Click("Button_Reward_Select_0");
                m_Territory.RunFor(0.5f);
                return m_Territory.Logged("took the story reward card");
            }, 60, "no reward card taken");
            m_Territory.RunFor(2f);
            Assert.True(stories.IsClearMission(StoryModeManager.eDifficulty.LEVEL1, 1, 0));
            Assert.True(Common_Item.GetItemNum(700001L) > gold || Common_Item.GetItemNum(700072L) > 0);

            m_Territory.Click("Button_Close");
            m_Territory.RunFor(1f);
            ui.Get<DialogueDLG>(G_ID.DLG_Dialogue)?.Close();
            m_Territory.RunFor(1f);

            OpenStoryMode();
            m_Territory.Click("Button_G5_1");
            m_Territory.Click("Button_Sweep");
            m_Territory.Click("CheckBox_2");
            m_Territory.Click("BT_SweepStart");
            m_Territory.RunUntil(() => m_Territory.Logged("swept mission 1-0"), 20, "no sweep");
            m_Territory.RunUntil(() => ui.Get<StoryMode_Sweep_Result>(G_ID.DLG_StoryMode_Sweep_Result) != null, 30, "no sweep result");
            Assert.True(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetNewActionPow() < 100);
            m_Territory.Click("Button_SWReward");
            ui.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main)?.Close();
            m_Territory.RunFor(1f);
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }

        /// <summary>
        /// Goes on from the sweep, which spent the action power: the cleared mission's start offers
        /// the action power items, the potion is bought there for jade and used, its action power
        /// comes back and the mission starts again. The list, which has no close of its own there,
        /// closes with the story window.
        /// </summary>
        [Fact]
        public void TheStartShortOfActionPowerOffersThePotionThatGivesItBack()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            NrMyCharInfo me = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            long actionPower = me.GetNewActionPow();
            OpenStoryMode();
            m_Territory.Click("Button_G5_1");
            StoryModeDlg story = ui.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main);
            Assert.Equal("Get action power", story.GetControl<UILabel>("Label_BT_Title").text);
            m_Territory.Click("Button_Start");
            m_Territory.Click("BT_golduse");
            m_Territory.Click("Button_OK");
            m_Territory.RunUntil(() => Common_Item.GetItemNum(700101L) == 1, 20, "no potion bought");
            m_Territory.Click("Button_Start");
            m_Territory.Click("BT_itemuse");
            m_Territory.Click("BT_Use");
            m_Territory.Click("Button_Func_1");
            m_Territory.RunUntil(() => me.GetNewActionPow() == actionPower + 50, 20, "no action power back");
            Assert.Equal($"{actionPower + 50}/100", story.GetControl<UILabel>("La_APNUM").text);
            m_Territory.Click("Button_G5_1");
            Assert.Equal("Start", story.GetControl<UILabel>("Label_BT_Title").text);
            Assert.NotNull(ui.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM));
            m_Territory.Click("BT_Close");
            Assert.Null(ui.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main));
            Assert.Null(ui.Get<DLG_CustomUserItem>(G_ID.DLG_CUSTOM_USER_ITEM));
            m_Territory.RunFor(1f);
        }

        /// <summary>
        /// Goes on from the potion used: the cleared mission fought again, its second card picked by
        /// hand; when the selection clock runs out, the free pick left is made on the first card.
        /// </summary>
        [Fact]
        public void TheClocksFreePickTakesACardNotPickedByHand()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            OpenStoryMode();
            m_Territory.Click("Button_G5_1");
            m_Territory.Click("Button_Start");
            m_Territory.RunUntil(() =>
            {
                PlayerInput.Click("Button_Next");
                m_Territory.RunFor(0.5f);
                return ui.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General) != null;
            }, 30, "no general window");
            m_Territory.Click("BT_AutoSelect");
            m_Territory.Click("BT_GWStart");
            m_Territory.RunUntil(() => ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result) != null, 90, "no battle result");
            StoryModeBattleResultDlg result = ui.Get<StoryModeBattleResultDlg>(G_ID.DLG_StoryMode_Battle_Result);
            Func<int> taken = () => { lock (m_Territory.Log) return m_Territory.Log.Count(line => line.Contains("took the story reward card")); };
            int before = taken();
            m_Territory.RunUntil(() =>
            {
                PlayerInput.Click("Button_CardStart");
                m_Territory.RunFor(1f);
                PlayerInput.Click("Button_Reward_Select_1");
                m_Territory.RunFor(0.5f);
                return taken() == before + 1;
            }, 60, "no reward card taken");
            m_Territory.RunUntil(() => taken() == before + 2, 45, "no free pick when the clock ran out");
            m_Territory.RunFor(1f);
            Assert.False(result.GetControl<UITextButton>("Button_Reward_Select_0").isEnabled);
            ui.Close(G_ID.DLG_StoryMode_Battle_Result);
            ui.Close(G_ID.DLG_StoryMode_Battle);
            ui.Get<DialogueDLG>(G_ID.DLG_Dialogue)?.Close();
            ui.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main)?.Close();
            m_Territory.RunFor(1f);
        }

        /// <summary>The castle picked shows its menu on MAINBOTTOM, whose story entry opens story mode.</summary>
        void OpenStoryMode()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.RunUntil(() =>
            {
                PlayerInput.Click("BT_BDSelect12");
                m_Territory.RunFor(0.5f);
                PlayerInput.Click("BT_BuildingMenu4");
                m_Territory.RunFor(1f);
                return ui.Get<StoryModeDlg>(G_ID.DLG_StoryMode_Main) != null;
            }, 30, "no story mode from the castle's menu");
        }
    }
}
