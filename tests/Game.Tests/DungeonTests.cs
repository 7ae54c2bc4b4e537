using Protocol.Plugin.Define;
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
        /// The dungeon tables are loaded; a dungeon opened from the territory is kept by the
        /// stand-in and its unique comes back to Common_User_Dungeon; a second of the same kind
        /// is refused while it is open; closed, the kind has none open again.
        /// </summary>
        [Fact]
        public void ADungeonIsOpenedOnceAndClosed()
        {
            const int OCCUPY = (int)eWARP_MODE.OCCUPY;
            Assert.NotNull(DUNGEON_SECTION_Manager.Get_Instance().Get_Value(2, 1));
            Assert.True(Common_User_Dungeon.Is_First(OCCUPY));
            User_Dungeon_Dlg dlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.USER_DUNGEON_DLG) as User_Dungeon_Dlg;
            dlg.Set_Unique(7, OCCUPY);
            m_Territory.Click("Button_Enter");
            m_Territory.RunUntil(() => Common_User_Dungeon.Get_Unique(OCCUPY) == 7, 20, "no dungeon opened");
            Assert.True(m_Territory.Logged("opened dungeon 7"));
            dlg.Set_Unique(8, OCCUPY);
            m_Territory.Click("Button_Enter");
            m_Territory.RunUntil(() => m_Territory.Logged("asked to open dungeon 8: one of its kind is open already"), 20, "a second dungeon not refused");
            Assert.Equal(7, Common_User_Dungeon.Get_Unique(OCCUPY));
            Common_User_Dungeon.Send_Close(7);
            m_Territory.RunUntil(() => Common_User_Dungeon.Is_First(OCCUPY), 20, "the dungeon not closed");
            Assert.True(m_Territory.Logged("closed dungeon 7"));
            dlg.Close();
        }
    }
}
