using System.Linq;
using Protocol.Plugin.Define;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The territory's own jobs, from its cells as the player reaches them: each test clicks the
    /// cell buttons (BT_BDSelect with the cell type) and the windows' buttons, and reads what the
    /// game shows and what the stand-in kept. Cells: 1 the castle (type 12), 2 the altar (2), 17
    /// the farm's (20), 18 the copper mine's (21), 19 the lumber mill's (22, in the sealed area 1).
    /// </summary>
    [Collection("Territory")]
    public class TerritoryJobTests
    {
        const long GOLD = 700001, RICE = 600001, WOOD = 600011, COPPER = 600021, IRON = 600031;
        readonly TerritoryEntry m_Territory;

        public TerritoryJobTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        static UIMgr UI => MonoBehaviour_Singleton<UIMgr>.Instance;

        static Building At(int cell) => Common_Building_Manager.Get_UserBuilding(cell);

        static MainBottom_Dlg Bottom => Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);

        /// <summary>The texts of the building menu's buttons shown on the HUD's bottom bar.</summary>
        static string[] Menu() => Enumerable.Range(0, MainBottom_Dlg.BUILDING_MENU_MAX)
            .Select(i => Bottom.GetControl<UITextButton>("BT_BuildingMenu" + i))
            .Where(b => b.gameObject.activeSelf).Select(b => b.text).ToArray();

        /// <summary>Picks the cell, then its menu's entry of that text.</summary>
        void PickMenu(string cellButton, string entry)
        {
            m_Territory.Click(cellButton);
            int index = System.Array.IndexOf(Menu(), entry);
            Assert.True(index >= 0, entry + " is not in the menu " + string.Join(", ", Menu()));
            m_Territory.Click("BT_BuildingMenu" + index);
        }

        void RunUntil(System.Func<bool> done, string failure, int seconds = 30) => m_Territory.RunUntil(done, seconds, failure);

        /// <summary>
        /// A building picked shows its menu on the HUD's bottom bar (ShowFunctionButton through the
        /// function type of its kind, SetMainMenu by its cell type): the castle's details, upgrade,
        /// commander and castle wall; an empty cell opens the building list of its cell type.
        /// </summary>
        [Fact]
        public void BuildingAndEmptyCellShowTheirMenus()
        {
            m_Territory.Click("BT_BDSelect12");
            Assert.Equal(new[] { "Details", "Upgrade", "Commander", "Castle wall", "Story" }, Menu());

            m_Territory.Click("BT_BDSelect21");
            RunUntil(() => UI.IsVisible(G_ID.BUILDLIST_DLG), "no building list");
            Assert.Equal("Copper mine", UI.Get<DLG_Build_List>(G_ID.BUILDLIST_DLG).GetControl<UILabel>("La_BuildingName").text);
            Assert.Empty(Menu());
            m_Territory.Click("BT_Close");
            Assert.False(UI.IsVisible(G_ID.BUILDLIST_DLG));
        }

        /// <summary>
        /// A farm built on its empty cell (the building list's build) costs its level's wood, is
        /// at work for its time and stands at level 1 after it, named on its cell.
        /// </summary>
        [Fact]
        public void BuildingBuiltOnAnEmptyCellStandsAfterItsTime()
        {
            BuildFarm();
            Assert.Equal("Lv.1 Farm", Common_Building_Manager.Get_UserBuilding_LevelName(17));
        }

        void BuildFarm()
        {
            if (At(17) != null)
                return;
            long wood = Common_Item.GetItemNum(600011);
            m_Territory.Click("BT_BDSelect20");
            m_Territory.Click("BT_Built02");
            RunUntil(() => At(17) != null, "the farm was not added");
            Assert.Equal(1, At(17).BuildingStatus);
            RunUntil(() => Common_Item.GetItemNum(600011) == wood - 200, "the farm's wood was not taken");
            RunUntil(() => At(17).BuildingStatus == 0, "the farm was not done after its time", 40);
            Assert.Equal(1, At(17).Level);
        }

        /// <summary>A ready farm picked is harvested: its level's rice comes to the top bar.</summary>
        [Fact]
        public void HarvestAddsToTheResources()
        {
            BuildFarm();
            RunUntil(() => Plugin_Common.Is_End_Time(At(17).LastCollectTime), "the farm's rice was not ready", 40);
            long rice = Common_Item.GetItemNum(RICE);
            m_Territory.Click("BT_BDSelect20");
            RunUntil(() => Common_Item.GetItemNum(RICE) == rice + 500, "no rice harvested");
            RunUntil(() => Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).GetControl<UILabel>("La_Rice").text == Plugin_Common.Number_Format(rice + 500), "the top bar shows no harvest");
            Assert.False(Plugin_Common.Is_End_Time(At(17).LastCollectTime));
        }

        /// <summary>
        /// The altar upgraded at once for gold (the upgrade window's BT_Built01 and the confirm
        /// box): its next level, its copper and a gold a minute of its time taken.
        /// </summary>
        [Fact]
        public void UpgradeFinishedAtOnceWithGold()
        {
            Assert.Equal(1, At(2).Level);
            long gold = Common_Item.GetItemNum(GOLD), copper = Common_Item.GetItemNum(COPPER);
            PickMenu("BT_BDSelect2", "Upgrade");
            m_Territory.Click("BT_Built01");
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.name == "Label_Gold" && l.text == "1");
            m_Territory.Click("BT_OK");
            RunUntil(() => At(2).Level == 2 && At(2).BuildingStatus == 0, "the altar was not upgraded");
            RunUntil(() => Common_Item.GetItemNum(GOLD) == gold - 1 && Common_Item.GetItemNum(COPPER) == copper - 500, "the upgrade's costs were not taken");
        }

        /// <summary>
        /// An upgrade the avatar has too little rice for shows the code's buy box with the rice
        /// short; bought with gold, the upgrade starts, and its work is finished for gold from the
        /// building's menu.
        /// </summary>
        [Fact]
        public void ShortResourcesAreBoughtThenTheWorkFinishedWithGold()
        {
            if (At(1).Level == 1)
            {
                PickMenu("BT_BDSelect12", "Upgrade");
                m_Territory.Click("BT_Built01");
                m_Territory.Click("BT_OK");
                RunUntil(() => At(1).Level == 2 && At(1).BuildingStatus == 0, "the castle was not upgraded");
            }
            long rice = Common_Item.GetItemNum(RICE);
            Assert.True(rice < 6000);
            PickMenu("BT_BDSelect12", "Upgrade");
            m_Territory.Click("BT_Built02");
            RunUntil(() => UI.IsVisible(G_ID.MSGBOX_BUYRESOURCE_DLG), "no buy box");
            Assert.EndsWith(Plugin_Common.Number_Format(6000 - rice), UI.Get<MsgBox_BuyResource_Dlg>(G_ID.MSGBOX_BUYRESOURCE_DLG).GetControl<UILabel>("La_BuyResource0").text);
            long gold = Common_Item.GetItemNum(GOLD);
            m_Territory.Click("BT_OK");
            RunUntil(() => At(1).BuildingStatus == 3, "the castle's upgrade did not start");
            // The items come after the upgrade's answer.
            RunUntil(() => Common_Item.GetItemNum(RICE) == 0 && Common_Item.GetItemNum(GOLD) == gold - (6000 - rice + 999) / 1000, "the rice bought was not spent on the upgrade");

            PickMenu("BT_BDSelect12", "Use gold");
            m_Territory.Click("BT_OK");
            RunUntil(() => At(1).Level == 3 && At(1).BuildingStatus == 0, "the castle's upgrade was not finished");
        }

        /// <summary>
        /// The sealed area's forest picked opens its box; its copper paid, the area is open (the
        /// char detail the stand-in sends) and its cell takes a building: the lumber mill's list.
        /// </summary>
        [Fact]
        public void SealedCellOpened()
        {
            Assert.False(Common_Building_Manager.IsCellPosSeal(19));
            long copper = Common_Item.GetItemNum(COPPER);
            m_Territory.Click("BT_Forest0");
            m_Territory.Click("Button_OK");
            RunUntil(() => Common_Building_Manager.IsCellPosSeal(19), "the area was not opened");
            RunUntil(() => Common_Item.GetItemNum(COPPER) == copper - 1000, "the area's copper was not taken");
            m_Territory.Click("BT_BDSelect22");
            RunUntil(() => UI.IsVisible(G_ID.BUILDLIST_DLG), "the opened cell shows no building list");
            Assert.Equal("Lumber mill", UI.Get<DLG_Build_List>(G_ID.BUILDLIST_DLG).GetControl<UILabel>("La_BuildingName").text);
            m_Territory.Click("BT_Close");
        }

        /// <summary>
        /// A copper mine built at once for gold, then pulled down from its details (BT_Built02 and
        /// the confirm box): after its tenth of its build time its cell is empty again.
        /// </summary>
        [Fact]
        public void BuildingDemolished()
        {
            m_Territory.Click("BT_BDSelect21");
            m_Territory.Click("BT_Built01");
            m_Territory.Click("BT_OK");
            RunUntil(() => At(18) != null && At(18).BuildingStatus == 0, "the copper mine was not built at once");
            PickMenu("BT_BDSelect21", "Details");
            m_Territory.Click("BT_Built02");
            m_Territory.Click("BT_OK");
            RunUntil(() => At(18) == null, "the copper mine was not pulled down");
            Assert.Contains(m_Territory.Log, line => line.Contains("building 2200 on cell 18 pulled down"));
        }

        /// <summary>
        /// The sword training ground built at once, its menu's Train opens the training window; with
        /// a general picked to lead it (BT_Gselect), the count the base cap allows (5) trained for
        /// its rice and wood; after its time the collect button takes the soldiers into the army.
        /// </summary>
        [Fact]
        public void SoldiersTrainedAndTakenIntoTheArmy()
        {
            BuildTrainingGround();
            NrSoldierList soldiers = NrTSingleton<NrCharacterManager>.Instance.GetMyPersonInfo().m_kSoldierList;
            int held = soldiers.GetSolCount(1);
            long rice = Common_Item.GetItemNum(RICE);
            PickMenu("BT_BDSelect6", "Train");
            RunUntil(() => UI.IsVisible(G_ID.BUILD_TRAINING), "no training window");
            m_Territory.Click("BT_Gselect");
            m_Territory.Click("BT_Select");
            Assert.Equal("5", UI.Get<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING).GetControl<UIInput>("TF_Solnum").value);
            m_Territory.Click("BT_make");
            RunUntil(() => At(12).Make_Unique == 1 && At(12).Make_Num == 5, "the training did not start");
            RunUntil(() => Common_Item.GetItemNum(RICE) == rice - 50, "the training's rice was not taken");
            Assert.False(UI.IsVisible(G_ID.BUILD_TRAINING));

            RunUntil(() => Plugin_Common.Is_End_Time(At(12).LastCollectTime), "the training did not end", 40);
            m_Territory.Click("BT_Collection6");
            RunUntil(() => soldiers.GetSolCount(1) == held + 5, "the soldiers were not taken");
            Assert.Equal(0, At(12).Make_Unique);
        }

        /// <summary>
        /// The training window's minus button stops at a count of 1: pressed as often as the count
        /// the cap allows (5), the count shows 1, not 0.
        /// </summary>
        [Fact]
        public void TrainingCountStopsAtOneOnMinus()
        {
            BuildTrainingGround();
            PickMenu("BT_BDSelect6", "Train");
            RunUntil(() => UI.IsVisible(G_ID.BUILD_TRAINING), "no training window");
            m_Territory.Click("BT_Gselect");
            m_Territory.Click("BT_Select");
            for (int i = 0; i < 5; i++)
                m_Territory.Click("BT_HSMinus");
            Assert.Equal("1", UI.Get<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING).GetControl<UIInput>("TF_Solnum").value);
            m_Territory.Click("BT_Close");
            Assert.False(UI.IsVisible(G_ID.BUILD_TRAINING));
        }

        void BuildTrainingGround()
        {
            if (At(12) != null)
                return;
            m_Territory.Click("BT_BDSelect6");
            m_Territory.Click("BT_Built01");
            m_Territory.Click("BT_OK");
            RunUntil(() => At(12) != null && At(12).BuildingStatus == 0, "the training ground was not built");
        }

        /// <summary>
        /// The training ground's upgrade while its condition (the castle at level 2; the castle held
        /// at level 1 for it) is not met: the code's message names the castle, the arrow points at
        /// the castle's cell and no upgrade is asked for.
        /// </summary>
        [Fact]
        public void UpgradeRefusedForItsCondition()
        {
            BuildTrainingGround();
            byte castleLevel = At(1).Level;
            int asked = m_Territory.Log.Count(line => line.Contains("GS_TERRITORY_BUILDING_UPGRADE_REQ"));
            try
            {
                At(1).Level = 1;
                PickMenu("BT_BDSelect6", "Upgrade");
                m_Territory.Click("BT_Built02");
                RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "Label_Note" && l.text == "Castle must be upgraded first."), "no message for the condition");
                Assert.Equal("BT_BDSelect12", FocusEffect.RecommendChallengeEffectParent.transform.parent.name);
                m_Territory.Click("Button_OK");
            }
            finally
            {
                At(1).Level = castleLevel;
            }
            Assert.Equal(asked, m_Territory.Log.Count(line => line.Contains("GS_TERRITORY_BUILDING_UPGRADE_REQ")));
        }

        /// <summary>
        /// A training short of wood: the buy box buys the wood with gold, and the stand-in carries
        /// out the task the buy carries, the training's request; its soldiers are taken after it.
        /// </summary>
        [Fact]
        public void TrainingShortOfWoodStartsOnceTheWoodIsBought()
        {
            BuildTrainingGround();
            Plugin_Item.GameItem wood = Common_Item.GetItem(WOOD).Get_Clone();
            GameServer.Avatar hero = m_Territory.Server.State.FindAvatar("Hero1");
            GameServer.Item kept = hero.Items.First(i => i.Unique == WOOD);
            try
            {
                lock (m_Territory.Server.State)
                    hero.Items.Remove(kept);
                Common_Item.SetItemNum(WOOD, 0);
                PickMenu("BT_BDSelect6", "Train");
                RunUntil(() => UI.IsVisible(G_ID.BUILD_TRAINING), "no training window");
                m_Territory.Click("BT_Gselect");
                m_Territory.Click("BT_Select");
                for (int i = 0; i < 5; i++)
                    m_Territory.Click("BT_HSPlus");
                m_Territory.Click("BT_make");
                RunUntil(() => UI.IsVisible(G_ID.MSGBOX_BUYRESOURCE_DLG), "no buy box");
                m_Territory.Click("BT_OK");
                RunUntil(() => At(12).Make_Unique == 1 && At(12).Make_Num == 5, "the training did not start");
                RunUntil(() => Plugin_Common.Is_End_Time(At(12).LastCollectTime), "the training did not end", 40);
                m_Territory.Click("BT_Collection6");
                RunUntil(() => At(12).Make_Unique == 0, "the soldiers were not taken");
            }
            finally
            {
                lock (m_Territory.Server.State)
                {
                    hero.Items.RemoveAll(i => i.Unique == WOOD);
                    hero.Items.Add(kept);
                }
                Common_Item.SetItem(wood);
            }
        }

        /// <summary>
        /// From the staff office's menu (Research) its board, a research's detail and start: the
        /// office is at work on its first level for the level's iron; finished at once for gold
        /// (BT_AccStart and the confirm box, showing the gold), the research has its level, shown
        /// in the detail and on the board.
        /// </summary>
        [Fact]
        public void ResearchStartedAndFinishedWithGold()
        {
            if (At(7) == null)
            {
                m_Territory.Click("BT_BDSelect18");
                m_Territory.Click("BT_Built01");
                m_Territory.Click("BT_OK");
                RunUntil(() => At(7) != null && At(7).BuildingStatus == 0, "the staff office was not built");
            }
            long iron = Common_Item.GetItemNum(IRON);
            PickMenu("BT_BDSelect18", "Research");
            RunUntil(() => UI.IsVisible(G_ID.DLG_STAFF_OFFICE), "no research board");
            m_Territory.Click("BT_Skill1");
            RunUntil(() => UI.IsVisible(G_ID.DLG_STAFF_OFFICE_DETAIL), "no research detail");
            m_Territory.Click("BT_Start");
            StaffOfficeManager office = NrTSingleton<StaffOfficeManager>.Instance;
            RunUntil(() => office.GetStaffOfficeResearchWork().IsWork(), "the research did not start");
            Assert.Equal(2001L, office.GetStaffOfficeResearchWork().GetIdx());
            RunUntil(() => Common_Item.GetItemNum(IRON) == iron - 500, "the research's iron was not taken");

            m_Territory.Click("BT_AccStart");
            UILabel cost = UI.Get<Territory_MessageBox_DLG>(G_ID.MSGBOX_TERRITORY_DLG).GetControl<UILabel>("Label_Gold");
            Assert.True(cost.gameObject.activeSelf && int.Parse(cost.text) > 0, "the box shows no gold: " + cost.text);
            m_Territory.Click("BT_OK");
            RunUntil(() => office.GetStaffOfficeResearch(2001L)?.GetLevel() == 1, "the research was not finished");
            Assert.False(office.GetStaffOfficeResearchWork().IsWork());
            Assert.Equal("Shield wall Lv.1/2", UI.Get<DlgStaffOfficeDetail>(G_ID.DLG_STAFF_OFFICE_DETAIL).GetControl<UILabel>("La_Researchname").text);
            RunUntil(() => UnityEngine.Object.FindObjectsOfType<UILabel>().Any(l => l.name == "La_SkillLearn1" && l.text.EndsWith("1/2")), "the board does not show the level");
            if (UI.IsVisible(G_ID.DLG_STAFF_OFFICE_DETAIL))
                m_Territory.Click("BT_Close2");
            m_Territory.Click("BT_Close");
            RunUntil(() => !UI.IsVisible(G_ID.DLG_STAFF_OFFICE), "the research board did not close");
        }
    }
}
