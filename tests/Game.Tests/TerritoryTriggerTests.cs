using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class TerritoryTriggerTests
    {
        readonly TerritoryEntry m_Territory;

        public TerritoryTriggerTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// From the start with a new avatar: the territory's section holds the shipped triggers,
        /// read from the data folder, and once the territory window has started them they run to
        /// their end: the tutorial's step saved and the drama watched, both kept by the stand-in
        /// and held by the client, the tutorial mode off again and the drama over.
        /// </summary>
        [Fact]
        public void TheTerritorysTriggersRunForTheNewAvatarFromTheStart()
        {
            EventTriggerDungeonManager triggers = EventTriggerDungeonManager.Instance;
            EventTrigger start = triggers.GetEventTrigger(1, 1, "ET_TERRITORY_START");
            EventTrigger drama = triggers.GetEventTrigger(1, 1, "ET_TERRITORY_DRAMA");
            Assert.NotNull(start);
            Assert.NotNull(drama);
            m_Territory.RunUntil(() => !start.enabled && !drama.enabled, 30, "the territory's triggers did not end");

            GameServer.Avatar avatar = m_Territory.Server.State.Accounts.SelectMany(a => a.Avatars).Single(a => a.Name == "Hero1");
            Assert.Equal(1, avatar.TutorialStep);
            Assert.Equal(new long[] { 2 }, avatar.GameDramaFlags);
            Assert.Equal(1, NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetCharDetail((int)eCHAR_DETAIL_INFO.eCHAR_DETAIL_INFO_TUTORIAL));
            Assert.True(NrTSingleton<NrGameDramaManager>.Instance.IsWatchedGameDrama("000001"));
            Assert.False(NrTSingleton<NrGameDramaManager>.Instance.m_Watching);
            Assert.False(TUTORIAL_MODE.onTutorial);
            Assert.True(m_Territory.Logged("avatar " + avatar.CID + " is at tutorial step 1"));
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
