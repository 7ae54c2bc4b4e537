using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class ChallengeTests
    {
        readonly TerritoryEntry m_Territory;

        public ChallengeTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The HUD's challenge button opens the challenges at the day's tab, where the goal the new
        /// avatar has reached (its castle at level 1) offers its reward; taken, the stand-in gives
        /// its gold, the goal leaves the list and a second ask for it is refused.
        /// </summary>
        [Fact]
        public void TheChallengeButtonOpensTheGoalsAndAReachedGoalsRewardIsTakenOnce()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            long gold = Common_Item.GetItemNum(700001L);
            m_Territory.Click("BT_Challenge");
            m_Territory.RunFor(1f);
            ChallengeDlg challenges = ui.Get<ChallengeDlg>(G_ID.CHALLENGE_DLG);
            Assert.NotNull(challenges);
            Assert.Contains(challenges.gameobject.GetComponentsInChildren<UILabel>(), l => l.name == "LB_MissonTitle" && l.text == "Raise the castle to level 1");

            // The castle goal's reward button, among the goals' (a story cleared before offers its own too).
            int castle = challenges.gameobject.GetComponentsInChildren<UITextButton>().Where(b => b.name == "BT_Reward" && b.gameObject.activeInHierarchy)
                .Select(b => b.data).ToList().IndexOf(1) + 1;
            Assert.True(PlayerInput.Click("BT_Reward", castle));
            m_Territory.RunUntil(() => m_Territory.Logged("took the reward of challenge 1"), 10, "no reward taken");
            m_Territory.RunFor(1f);
            Assert.Equal(gold + 50, Common_Item.GetItemNum(700001L));
            Assert.DoesNotContain(challenges.gameobject.GetComponentsInChildren<UILabel>(), l => l.name == "LB_MissonTitle" && l.text == "Raise the castle to level 1");

            NrTSingleton<ChallengeManager>.Instance.RequestChallengeReward(1, null);
            m_Territory.RunUntil(() => m_Territory.Logged("challenge 1, taken already: refused"), 10, "a second reward was not refused");
            m_Territory.RunFor(0.5f);
            Assert.Equal(gold + 50, Common_Item.GetItemNum(700001L));
            challenges.Close();
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
