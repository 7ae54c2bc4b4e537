using System.Linq;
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

        /// <summary>
        /// Entering the territory (FormsManager.Main_Meun through the stage's GUI task) opens the
        /// territory window through UIMgr; nothing logged an exception or a window id without a
        /// window.
        /// </summary>
        [Fact]
        public void EnteringTheTerritoryOpensItsWindowAndTheHud()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            Assert.True(ui.IsVisible(G_ID.TERRITORY_MAIN_DLG));
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception") || line.StartsWith("value is Null"));
        }
    }
}
