using Protocol.Plugin.Define;
using Teldetec.Framework.Stage;
using UnityForms;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class DungeonTests
    {
        readonly TerritoryEntry m_Territory;

        public DungeonTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The tower's first floor (dungeon 2, section 1) opened from its window in the territory:
        /// the stand-in keeps it and warps the avatar in, the game enters StgDungeon and shows the
        /// floor's window there (Show_Dungeon_UI), whose button now leaves: the dungeon is closed
        /// and the avatar warped back to the territory.
        /// </summary>
        [Fact]
        public void ADungeonIsOpenedEnteredAndLeft()
        {
            const int TOWER = (int)eWARP_MODE.INFINITY_TOWER;
            User_Dungeon_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.USER_DUNGEON_DLG) as User_Dungeon_Dlg;
            dlg.Set_Unique((long)E_INFINITY_TOWER_ID.FIRST, TOWER);
            m_Territory.Click("Button_Enter");
            m_Territory.Stage("StgDungeon", 60);
            Assert.True(m_Territory.Logged("opened dungeon 1 (2, section 1)"));
            Assert.Equal(1, Common_User_Dungeon.Get_Unique(TOWER));
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.IsShow(G_ID.USER_DUNGEON_DLG), 60, "the dungeon's window not shown in the dungeon");
            Assert.Equal(Scene.Type.DUNGEON, Scene.CurScene);
            Assert.True(Common_User_Dungeon.Is_User_Dungeon());

            m_Territory.Click("Button_Enter");
            m_Territory.Stage("StgTerritory", 60);
            Assert.True(m_Territory.Logged("closed dungeon 1"));
            Assert.True(Common_User_Dungeon.Is_First(TOWER));
            Assert.False(Common_User_Dungeon.Is_User_Dungeon());
            NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.USER_DUNGEON_DLG);
        }
    }
}
