using System;
using System.IO;
using Teldetec.Framework.Stage;
using UnityEngine;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Game")]
    public class MainMenuTests
    {
        /// <summary>The data folder that ships with the game (Assets/ beside Game.csproj).</summary>
        static string DataRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.csproj")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "Assets");
        }

        [Fact]
        public void MainMenuOpensWithTheTerritoryListsItsTableRowsInTheirOrder()
        {
            PlayerLoopHost.Reset();
            PlayerLoopHost.DataFolder = DataRoot();
            TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, DataRoot() + "/");
            NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Clear();
            Assert.True(new NrTextTable_ForTsTxtMgr("Interface", "customserialize/text/text_interface").LoadFromVALDATEC("customserialize/text/text_interface"));
            Assert.True(StageHelper.TableInspector.LoadTable(new NrTable_Main_Menu(CDefinePath.MAIN_MENU_PATH)));
            FormsManager forms = NrTSingleton<FormsManager>.Instance;
            forms.SetCreateFactory(new CCreateFormFactory_User());

            Scene.ChangeSceneType(Scene.Type.TERRITORY);
            forms.Main_Meun();

            Main_Menu_Dlg menu = Assert.IsType<Main_Menu_Dlg>(forms.GetForm(G_ID.MAIN_MENU_DLG));
            NewListBox list = menu.Get_MainList();
            Assert.Equal(10, list.Count);
            string[] names = { "Quests", "Generals", "Inventory", "Map", "Mail", "Community", "System", "Recruit", "Learn", "Guild" };
            for (int i = 0; i < names.Length; i++)
                Assert.Equal(names[i], ((UnityForms.Label)((UIListItemContainer)list.GetItem(i)).GetElement(0)).Text);

            forms.CloseForm(G_ID.MAIN_MENU_DLG);
            forms.CloseForm(G_ID.CHAT_MOBILE_BTN_DLG);
        }
    }
}
