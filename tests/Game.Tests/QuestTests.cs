using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityForms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Game.Tests
{
    /// <summary>
    /// The quests from the territory, as the player plays them: the quest list of the main menu's
    /// quest row, a quest accepted through its NPC's talk, its counters raised by what it asks (the
    /// inventory opened, counted by the client; an item used, counted by the stand-in), turned in for
    /// its reward, given up, and a turn-in pressed twice. Each test goes on from the one before (the
    /// quests the stand-in keeps), so they run in the order written.
    /// </summary>
    [Collection("Territory")]
    [TestCaseOrderer("Game.Tests.QuestTests+InOrder", "Game.Tests")]
    public class QuestTests
    {
        readonly TerritoryEntry m_Territory;

        public QuestTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        static FormsManager Forms => NrTSingleton<FormsManager>.Instance;

        static QUEST_CONST.eQUESTSTATE State(string quest) => Forms.iCreater.GetQuestState(quest);

        /// <summary>
        /// Entered by the automatic sign-in (the logout, then the guest's login, which connects its
        /// last avatar at once), with no character left from the avatar choice, as a second start
        /// finds none: the own character stands under its name and its quest is accepted (then
        /// given up again for the tests that follow).
        /// </summary>
        [Fact]
        public void EnteredByTheAutomaticSignInTheOwnCharacterIsNamedAndAcceptsAQuest()
        {
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 7), 30, "no System row");
            m_Territory.Click("BT_Account");
            m_Territory.Click("BT_LogOut");
            m_Territory.Click("Button_OK");
            m_Territory.Stage("StgLoginMobile", 30);
            // A second start's process holds no characters: those of the avatar choice go.
            NrTSingleton<NrCharacterManager>.Instance.Init(false);
            m_Territory.RunFor(10f);
            m_Territory.Click("BT_Login_Guest");
            m_Territory.Click("BT_OK");
            m_Territory.Stage("StgTerritory", 60);
            m_Territory.RunFor(3f);

            Assert.Equal("Hero1", NrTSingleton<NrCharacterManager>.Instance.Get_Name());
            QuestList_DLG list = Accept("10001", 2);
            m_Territory.Click("Button_Delete1");
            m_Territory.Click("Button_OK");
            m_Territory.RunUntil(() => State("10001") == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE, 10, "quest 10001 not given up");
            list.Close();
        }

        [Fact]
        public void TheQuestListShowsAnAcceptableQuestWhichItsNpcsTalkAccepts()
        {
            QuestList_DLG list = OpenGroup();
            Assert.Equal(QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE, State("10001"));
            Assert.Equal("Accept", RowButton(list, 0).Text);

            m_Territory.Click("Button_Start");
            NpcTalkUI_DLG talk = Assert.IsType<NpcTalkUI_DLG>(Forms.GetForm(G_ID.NPCTALK_DLG));
            Assert.True(talk.Visible);
            Assert.Equal("Steward Hyeonri", ((Label)talk.GetControl("Label_Name")).Text);
            m_Territory.Click("Button_Next");
            m_Territory.Click("Button_Next");
            m_Territory.RunUntil(() => State("10001") == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING, 10, "quest 10001 not accepted");

            Assert.True(m_Territory.Logged("accepted quest 10001"));
            Assert.Equal("Open your inventory.", ((Label)list.GetControl("Label_Code1")).Text);
            list.Close();
        }

        /// <summary>
        /// The guide's way of the quest under way leads to its unmet condition's place (10001's:
        /// the tower's first floor, dungeon 2, section 1).
        /// </summary>
        [Fact]
        public void TheWayOfTheQuestUnderWayLeadsToItsConditionsPlace()
        {
            // The quest system is internal to the game: its way is drawn as a quest's update draws it.
            Type system = typeof(CQuestManager).Assembly.GetType("NrQuestSystem");
            system.GetMethod("SetQuestWayPoint").Invoke(typeof(NrTSingleton<>).MakeGenericType(system).GetProperty("Instance").GetValue(null), null);

            FieldInfo destination = typeof(NrWayPointManager).GetField("m_nDestMapIndex", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(201, destination.GetValue(NrTSingleton<NrWayPointManager>.Instance));
        }

        [Fact]
        public void OpeningTheInventoryCountsForTheQuestAskingForIt()
        {
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 30, "no inventory row in the main menu");
            m_Territory.RunUntil(() => m_Territory.Logged("quest 10001: 1/0/0"), 10, "the stand-in counted no inventory opened");
            m_Territory.RunFor(0.5f);

            Assert.Equal(QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE, State("10001"));
            CloseMessageAndInventory();
        }

        [Fact]
        public void ADoneQuestTurnedInShowsItsRewardAndGivesItToTheAvatar()
        {
            long gold = Common_Item.GetItemNum(MainTop_Dlg.GOLD_ITEM_UNIQUE);
            long pouches = Common_Item.GetItemNum(700100L);
            QuestList_DLG list = OpenList();
            Assert.Equal("Complete", ((Button)list.GetControl("Button_Go1")).Text);
            m_Territory.Click("Button_Go1");
            m_Territory.RunUntil(() => Forms.IsShow(G_ID.QUEST_REWARD_DLG), 10, "no reward shown");

            EzForm reward = Forms.GetForm(G_ID.QUEST_REWARD_DLG);
            Assert.Equal("Gold", ((Label)reward.GetControl("Label_Label1")).Text);
            Assert.Equal("500", ((Label)reward.GetControl("Label_Label4")).Text);
            Assert.Equal("Silver Pouch", ((Label)reward.GetControl("Label_ItemName2")).Text);
            Assert.Equal(gold + 500, Common_Item.GetItemNum(MainTop_Dlg.GOLD_ITEM_UNIQUE));
            Assert.Equal(pouches + 1, Common_Item.GetItemNum(700100L));
            Assert.True(Forms.iCreater.IsCompleteQuest("10001"));

            // Closing the reward, the giver talks of the quest that follows.
            m_Territory.Click("Button_Button5");
            Assert.True(Forms.IsShow(G_ID.NPCTALK_DLG));
            Assert.Equal(QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE, State("10002"));
            Forms.GetForm(G_ID.NPCTALK_DLG).Close();
            list.Close();
        }

        [Fact]
        public void AQuestGivenUpLeavesTheQuestsUnderWay()
        {
            QuestList_DLG list = Accept("10002");
            m_Territory.Click("Button_Delete1");
            m_Territory.Click("Button_OK");
            m_Territory.RunUntil(() => State("10002") == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE, 10, "quest 10002 not given up");

            Assert.True(m_Territory.Logged("gave up quest 10002"));
            Assert.False(((Label)list.GetControl("Label_Code1")).Visible);
            list.Close();
        }

        [Fact]
        public void UsingTheItemAQuestAsksForCountsOnTheStandIn()
        {
            Accept("10002").Close();
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 3), 30, "no inventory row in the main menu");
            m_Territory.Click("BT_Select2");
            m_Territory.Click("BT_Use");
            m_Territory.Click("Button_Func_1");
            m_Territory.RunUntil(() => State("10002") == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE, 10, "no item use counted");

            Assert.True(m_Territory.Logged("quest 10002: 1/0/0"));
            CloseMessageAndInventory();
            QuestList_DLG list = OpenList();
            Assert.Equal("Use Silver Pouch (1/1)", ((Label)list.GetControl("Label_Code1")).Text);
            list.Close();
        }

        /// <summary>
        /// The turn-in pressed again before the answer came: the stand-in turns the quest in once and
        /// refuses the second, whose result the game shows (CQuestManager.QuestErrProcess).
        /// </summary>
        [Fact]
        public void AQuestTurnedInTwiceShowsTheRefusalOfTheSecond()
        {
            QuestList_DLG list = OpenList();
            Assert.True(PlayerInput.Click("Button_Go1"));
            Assert.True(PlayerInput.Click("Button_Go1"));
            m_Territory.RunUntil(() => m_Territory.Logged("not under way"), 10, "no second turn-in refused");
            m_Territory.RunFor(1f);

            Assert.True(Forms.iCreater.IsCompleteQuest("10002"));
            Assert.Single(m_Territory.Log, line => line.Contains("turned in quest 10002"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.gameObject.activeInHierarchy && l.text == "That quest is not under way.");
            m_Territory.Click("Button_OK");
            Forms.GetForm(G_ID.QUEST_REWARD_DLG).Close();
            list.Close();
            Assert.DoesNotContain(m_Territory.ClientLog, line => line.StartsWith("Exception"));
        }

        QuestList_DLG OpenList()
        {
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 1), 30, "no quest row in the main menu");
            m_Territory.RunFor(0.5f);
            return Assert.IsType<QuestList_DLG>(Forms.GetForm(G_ID.QUESTLIST_DLG));
        }

        QuestList_DLG OpenGroup()
        {
            QuestList_DLG list = OpenList();
            m_Territory.Click("Button_Group");
            return list;
        }

        /// <summary>The quest accepted from its group's list, through its giver's talk (one line, or the lines given).</summary>
        QuestList_DLG Accept(string quest, int lines = 1)
        {
            QuestList_DLG list = OpenGroup();
            m_Territory.Click("Button_Start");
            for (int i = 0; i < lines; i++)
                m_Territory.Click("Button_Next");
            m_Territory.RunUntil(() => State(quest) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING, 10, "quest " + quest + " not accepted");
            return list;
        }

        /// <summary>The progress message closed, then the item's tooltip and the inventory.</summary>
        void CloseMessageAndInventory()
        {
            m_Territory.Click("Button_OK");
            UIMgr ui = MonoBehaviour_Singleton<UIMgr>.Instance;
            ui.Get<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG)?.Close();
            ui.Get<Inventory_Dlg>(G_ID.INVENTORY_DLG).Close();
            m_Territory.RunFor(0.5f);
        }

        static Button RowButton(QuestList_DLG list, int row) =>
            (Button)((UIListItemContainer)((NewListBox)list.GetControl("NewListBox_Questlist")).GetItem(row)).GetElement(1);

        /// <summary>The tests of a class in the order they are written.</summary>
        public class InOrder : ITestCaseOrderer
        {
            public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase =>
                testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }
}
