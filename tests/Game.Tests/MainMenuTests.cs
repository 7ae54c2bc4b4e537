using System;
using System.IO;
using Teldetec.Framework.Stage;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class MainMenuTests
    {
        public MainMenuTests(TerritoryEntry territory)
        {
        }

        /// <summary>
        /// Entering the territory (FormsManager.Main_Meun) opens the main menu with the rows of
        /// its table, in their order.
        /// </summary>
        [Fact]
        public void MainMenuOpensWithTheTerritoryListsItsTableRowsInTheirOrder()
        {
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            Main_Menu_Dlg menu = Assert.IsType<Main_Menu_Dlg>(forms.GetForm(G_ID.MAIN_MENU_DLG));
            NewListBox list = menu.Get_MainList();
            Assert.Equal(10, list.Count);
            string[] names = { "Quests", "Generals", "Inventory", "Map", "Mail", "Community", "System", "Recruit", "Learn", "Guild" };
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(names[i], ((UnityForms.Label)((UIListItemContainer)list.GetItem(i)).GetElement(0)).Text);
        }
    }
}
