using System;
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

        /// <summary>
        /// The way a quest points (the quest list's Go on quest 10001 under way: its condition's
        /// place is the tower's first floor, dungeon 2 section 1): the quest system asks for the
        /// warp (GS_WARP_REQ), the stand-in keeps the floor open and warps the avatar in, the game
        /// enters StgDungeon. The dungeon's loading then waits for the own character's object
        /// (CommonTasks.WaitMyCharacterReadyToAction), which nothing sets yet, so the floor's
        /// window is not reached: the floor is closed as its button closes it (Send_Close), and
        /// the avatar is warped back to the territory.
        /// </summary>
        [Fact]
        public void AQuestsWayLeadsIntoTheDungeonAndOut()
        {
            CQuest quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique("10001");
            CSelQuestInfo way = new CSelQuestInfo { m_SelQuest = quest, bType = 1, m_SeldQuestCondition = quest.GetQuestCommon().cQuestCondition[0] };
            // The quest system is internal to the game: its auto path is called as the quest list's Go calls it.
            Type system = typeof(CQuestManager).Assembly.GetType("NrQuestSystem");
            object instance = typeof(NrTSingleton<>).MakeGenericType(system).GetProperty("Instance").GetValue(null);
            system.GetMethod("QuestAutoPath").Invoke(instance, new object[] { way });
            m_Territory.Stage("StgDungeon", 60);
            Assert.True(m_Territory.Logged("opened dungeon 1 (2, section 1) by a warp"));
            Assert.Equal(1, Common_User_Dungeon.Get_Unique((int)eWARP_MODE.INFINITY_TOWER));
            Assert.True(Common_User_Dungeon.Is_User_Dungeon());

            Common_User_Dungeon.Send_Close(1);
            m_Territory.Stage("StgTerritory", 60);
            Assert.True(Common_User_Dungeon.Is_First((int)eWARP_MODE.INFINITY_TOWER));
            Assert.False(Common_User_Dungeon.Is_User_Dungeon());
        }
    }
}
