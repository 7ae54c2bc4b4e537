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
        /// The way a quest points (the quest list's Go on quest 10001 under way: its condition's
        /// place is the tower's first floor, dungeon 2 section 1): the quest system asks for the
        /// warp (GS_WARP_REQ), the stand-in keeps the floor open, warps the avatar in and makes its
        /// character there; the game enters StgDungeon, whose loading ends once that character
        /// stands there and the section's triggers are read, and shows the floor's window, whose
        /// button leaves: the floor is closed, the avatar warped back to the territory and the
        /// floor's window closed with the stage.
        /// The way starts after a trip to the world map and home: the territory entered again
        /// starts its triggers' post-load with no read under way, which must not wait for the
        /// dungeon's read and take it.
        /// </summary>
        [Fact]
        public void AQuestsWayLeadsIntoTheDungeonAndOut()
        {
            m_Territory.Click("BT_World");
            m_Territory.Stage("StgWorldNew", 60);
            m_Territory.Click("BT_Territory");
            m_Territory.Stage("StgTerritory", 60);
            m_Territory.RunUntil(() => UIMgr.Instance.IsVisible(G_ID.TERRITORY_MAIN_DLG), 30, "the territory window did not come back");
            m_Territory.RunFor(3f);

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
            m_Territory.RunUntil(() => NrTSingleton<FormsManager>.Instance.IsShow(G_ID.USER_DUNGEON_DLG), 60, "the dungeon's window not shown in the dungeon");
            Assert.StartsWith("Monsters ", ((Label)NrTSingleton<FormsManager>.Instance.GetForm(G_ID.USER_DUNGEON_DLG).GetControl("Label_MonsterCount")).Text);

            m_Territory.Click("Button_Enter");
            m_Territory.Stage("StgTerritory", 60);
            Assert.True(m_Territory.Logged("closed dungeon 1"));
            Assert.True(Common_User_Dungeon.Is_First((int)eWARP_MODE.INFINITY_TOWER));
            Assert.False(Common_User_Dungeon.Is_User_Dungeon());
            Assert.False(NrTSingleton<FormsManager>.Instance.IsShow(G_ID.USER_DUNGEON_DLG));
        }
    }
}
