using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class MainMenuTests
    {
        readonly TerritoryEntry m_Territory;

        public MainMenuTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// Entering the territory opens the main menu and the chat button with its main windows
        /// (FormsManager.Main_Meun); the menu lists the main menu table's rows, named, in their
        /// sort order, and a row's button opens the window of its content: the guild row, the
        /// guild list.
        /// </summary>
        [Fact]
        public void MainMenuOpensWithTheTerritoryListsItsRowsAndARowOpensItsWindow()
        {
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            Assert.True(forms.IsShow(G_ID.CHAT_MOBILE_BTN_DLG));
            Main_Menu_Dlg menu = Assert.IsType<Main_Menu_Dlg>(forms.GetForm(G_ID.MAIN_MENU_DLG));
            Assert.True(menu.Visible);
            NewListBox list = menu.Get_MainList();
            string[] names = { "Quests", "Generals", "Inventory", "Map", "Mail", "Community", "System", "Recruit", "Learn", "Guild", "Events", "Rankings" };
            Assert.Equal(names.Length, list.Count);
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(names[i], ((Label)((UIListItemContainer)list.GetItem(i)).GetElement(0)).Text);

            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            Button guild = (Button)((UIListItemContainer)list.GetItem(9)).GetElement(1);
            guild.OnInput(new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP });
            m_Territory.RunFor(1f);

            Assert.True(ui.IsVisible(G_ID.NEWGUILD_MAIN_DLG));
            ui.Close(G_ID.NEWGUILD_MAIN_DLG);
        }

        /// <summary>
        /// The Map row (the fourth) opens the map window from its UI file; its unity button opens the
        /// military unity window as its child, and its close button closes both.
        /// </summary>
        [Fact]
        public void TheMapRowOpensTheMapWindow()
        {
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            Assert.True(PlayerInput.Click("BT_Menu", 4));
            m_Territory.RunFor(0.5f);
            Assert.True(Assert.IsType<UI_WorldMap>(forms.GetForm(G_ID.WORLDMAP_DLG)).Visible);
            m_Territory.Click("worldmap_unity");
            Assert.True(forms.IsShow(G_ID.MILITARY_UNITE));
            m_Territory.Click("worldmap_close");
            Assert.False(forms.IsShow(G_ID.WORLDMAP_DLG) || forms.IsShow(G_ID.MILITARY_UNITE));
        }
    }
}
