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
        /// territory window through UIMgr, and once the content limits have come from the
        /// stand-in, the HUD with its four menus, the top one showing the avatar made at the
        /// start; the loading has ended (the login window hidden), nothing logged an exception
        /// or a window id without a window.
        /// </summary>
        [Fact]
        public void EnteringTheTerritoryOpensItsWindowAndTheHud()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            Assert.True(ui.IsVisible(G_ID.TERRITORY_MAIN_DLG));
            Assert.NotNull(ui.Get<Hud_Dlg>(G_ID.HUD));
            Assert.True(Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).isVisible);
            Assert.True(Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG).isVisible);
            Assert.True(Hud_Dlg.GetMenu<MainLeft_Dlg>(G_ID.MAINLEFT_DLG).isVisible);
            Assert.True(Hud_Dlg.GetMenu<MainRight_Dlg>(G_ID.MAINRIGHT_DLG).isVisible);
            Assert.Equal("Hero1", Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).GetControl<UILabel>("La_Name").text);
            Assert.False(ui.IsVisible(G_ID.DLG_MOBILE_LOGIN));
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception") || line.StartsWith("value is Null"));
        }
    }
}
