using System.Linq;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class RaidTests
    {
        readonly TerritoryEntry m_Territory;

        public RaidTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        /// <summary>
        /// The event window's hideout row asks the raid's info: the raid window opens on the level
        /// the stand-in's raid has reached (its boss named, its end counted down, the later levels
        /// not reached), with the ranking of all levels, where the player has no rank yet; the
        /// level's tab asks that level's ranking; the help names the pick-up generals' raid damage
        /// bonus. The boss not yet found, the state button offers the way to the world, where the big map opens;
        /// a throne region picked on it closes it over the world map.
        /// </summary>
        [Fact]
        public void TheHideoutEventOpensTheRaidWithItsBossAndRankings()
        {
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 11), 15, "no notice row");
            m_Territory.RunUntil(() => ui.Get<Event_Dlg>(G_ID.EVENT_DLG) != null, 15, "the event window did not open");
            m_Territory.RunFor(0.5f);
            int row = NrTSingleton<EventManager>.Instance.GetEventData(true).Select(e => TKString.NEWString(e.event_Code)).ToList().IndexOf("hideout00") + 1;
            Assert.True(row > 0);
            Assert.True(PlayerInput.Click("BT_Detail", row));
            m_Territory.RunUntil(() => m_Territory.Logged("asked the raid's ranking of level 0: 0 rows, not ranked"), 20, "no raid ranking asked");
            DLG_Raid_Event raid = ui.Get<DLG_Raid_Event>(G_ID.EVENT_RAID);
            Assert.NotNull(raid);
            m_Territory.RunFor(0.5f);
            Assert.Equal(eRAID_STATE.BEGIN, RaidSystem.Instance.RAID_FLOW_STATE);
            Assert.Equal("Bandit chief", raid.dataBindContext.Get<UILabel>("La_GeneralName").text);
            Assert.Equal("Ends in", raid.dataBindContext.Get<UILabel>("La_BossLimitTimeName").text);
            Assert.Equal("Not ranked", raid.dataBindContext.Get<UILabel>("La_MyRank_Value").text);
            Assert.Equal("?", raid.dataBindContext.Get<UITabButton>("TabButton_2").GetComponentInChildren<UILabel>().text);

            m_Territory.Click("TabButton_1");
            m_Territory.RunUntil(() => m_Territory.Logged("asked the raid's ranking of level 1"), 20, "the level's ranking was not asked");
            m_Territory.Click("BT_Help");
            m_Territory.RunUntil(() => ui.Get<DLG_Raid_Help>(G_ID.HELP_RAID) != null, 10, "no raid help");
            string first = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name((int)NrTSingleton<NrTablePickupRate>.Instance.GetList()[0].charKind);
            Assert.Equal(first + ": raid damage +1%", ui.Get<DLG_Raid_Help>(G_ID.HELP_RAID).dataBindContext.Get<UILabel>("Label_9").text);
            ui.Close(G_ID.HELP_RAID);
            m_Territory.Click("BT_RaidState");
            m_Territory.RunUntil(() => ui.Get<MsgBoxUI>(G_ID.MSGBOXUI_DLG) != null, 10, "no way to the world offered");
            // To the world: once it is up, the big map opens over it with the player's castle marked
            // and asks where the guild's castles stand; a throne region picked moves the world there.
            m_Territory.Click("Button_OK");
            m_Territory.Stage("StgWorldNew", 60);
            m_Territory.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.DLG_World_BigMap), 30, "the big map did not open");
            m_Territory.RunUntil(() => m_Territory.Logged("Hero1 asked the guild's castles: in no guild"), 20, "the guild's castles were not asked");
            DLG_World_BigMap bigMap = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_World_BigMap>();
            Assert.True(bigMap.GetControl<UITextButton>("Mark_MyCastle").gameObject.activeInHierarchy);
            Assert.False(bigMap.GetControl<UITextButton>("BT_nakyang").gameObject.activeInHierarchy);
            m_Territory.Click("CB_Enthrone");
            m_Territory.RunFor(0.5f);
            m_Territory.Click("BT_nakyang");
            m_Territory.RunUntil(() => !MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.DLG_World_BigMap), 10, "the big map did not close");
            Assert.True(MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.WORLD_MAIN_DLG));
            m_Territory.Click("BT_Territory");
            m_Territory.Stage("StgTerritory", 60);
            m_Territory.RunUntil(() => MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.TERRITORY_MAIN_DLG), 30, "the territory window did not come back");
            m_Territory.RunFor(3f);
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }
    }
}
