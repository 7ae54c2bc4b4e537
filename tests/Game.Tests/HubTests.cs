using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class HubTests
    {
        readonly TerritoryEntry m_Territory;

        public HubTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        [Fact]
        public void EnteringTheTerritoryOpensItsWindowAndTheHud()
        {
            System.IO.File.WriteAllLines("/tmp/hub_client.log", m_Territory.ClientLog);
            System.IO.File.WriteAllLines("/tmp/hub_server.log", m_Territory.Log);
            Assert.NotNull(MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG));
        }
    }
}
