using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The territory's own jobs, from its cells as the player reaches them: each test clicks the
    /// cell buttons (BT_BDSelect with the cell type) and the windows' buttons, and reads what the
    /// game shows and what the stand-in kept.
    /// </summary>
    [Collection("Territory")]
    public class TerritoryJobTests
    {
        readonly TerritoryEntry m_Territory;

        public TerritoryJobTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// A building picked shows its menu on the HUD's bottom bar (ShowFunctionButton through the
        /// function type of its kind, SetMainMenu by its cell type): the castle's details, upgrade,
        /// commander and castle wall; an empty cell opens the building list of its cell type.
        /// </summary>
        [Fact]
        public void BuildingAndEmptyCellShowTheirMenus()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.Click("BT_BDSelect12");
            MainBottom_Dlg bottom = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
            string[] menu = Enumerable.Range(0, MainBottom_Dlg.BUILDING_MENU_MAX)
                .Select(i => bottom.GetControl<UITextButton>("BT_BuildingMenu" + i))
                .Where(b => b.gameObject.activeSelf).Select(b => b.text).ToArray();
            Assert.Equal(new[] { "Details", "Upgrade", "Commander", "Castle wall", "Story" }, menu);

            m_Territory.Click("BT_BDSelect20");
            m_Territory.RunFor(0.5f);
            DLG_Build_List list = ui.Get<DLG_Build_List>(G_ID.BUILDLIST_DLG);
            Assert.True(ui.IsVisible(G_ID.BUILDLIST_DLG));
            Assert.Equal("Farm", list.GetControl<UILabel>("La_BuildingName").text);
            Assert.False(bottom.GetControl<UITextButton>("BT_BuildingMenu0").gameObject.activeSelf);
            m_Territory.Click("BT_Close");
            Assert.False(ui.IsVisible(G_ID.BUILDLIST_DLG));
        }
    }
}
