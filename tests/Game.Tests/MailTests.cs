using System;
using System.Linq;
using GameServer;
using Protocol.Plugin.Define;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Territory")]
    public class MailTests
    {
        readonly TerritoryEntry m_Territory;

        public MailTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        StandIn Server => m_Territory.Server;

        Avatar Hero
        {
            get { lock (Server.State) return Server.State.FindAvatar("Hero1"); }
        }

        /// <summary>The label of that name shown in an open window, or null.</summary>
        static UILabel Shown(string name) =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.name == name && l.gameObject.activeInHierarchy);

        void Until(string label, string text) =>
            m_Territory.RunUntil(() => Shown(label)?.text == text, 15, label + " never showed \"" + text + "\" (it shows \"" + Shown(label)?.text + "\")");

        void Until(Func<bool> done, string failure) => m_Territory.RunUntil(() => { lock (Server.State) return done(); }, 15, failure);

        /// <summary>The mailbox opened anew from the main menu's Mail row, as the player opens it.</summary>
        void OpenMailbox()
        {
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty)?.Close();
            m_Territory.RunFor(0.5f);
            // The Mail row, the fifth of the menu's rows.
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 5), 15, "no Mail row");
            m_Territory.RunUntil(() => UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty) != null, 15, "no mailbox");
        }

        void Write(string to, string text)
        {
            m_Territory.Click("BT_Mail_write");
            m_Territory.Click("TF_Addressee");
            PlayerInput.Type(to);
            m_Territory.Click("TA_Text");
            PlayerInput.Type(text);
            m_Territory.Click("BT_Finish");
        }

        /// <summary>
        /// The mailbox opens from the main menu with the unread gift of a new avatar counted; the
        /// gift read shows its items, taken they are the avatar's (the top bar's gold and rice
        /// grow), and the mail, now empty, is deleted from its row.
        /// </summary>
        [Fact]
        public void TheMailboxFromTheMainMenuCountsTheGiftWhoseItemsAreTakenThenItIsDeleted()
        {
            OpenMailbox();
            Until("La_Category1", "Notices (1)");
            Until("La_Mail_Title", "A gift for a new ruler");

            int gold = Common_Item.GetItemNum(700001L), rice = Common_Item.GetItemNum(600001L);
            m_Territory.Click("BT_ViewMail");
            Until("La_Text1", "Welcome to your territory. Take these supplies to start.");
            Until("La_Itemnum1", "100");
            Until("La_Itemnum2", "500");
            m_Territory.Click("BT_Finish1");
            m_Territory.RunUntil(() => Common_Item.GetItemNum(700001L) == gold + 100 && Common_Item.GetItemNum(600001L) == rice + 500, 15, "the gift's items never came");
            Until("La_Gold", Plugin_Common.Number_Format((long)(gold + 100)));
            Until(() => Hero.Mails.Single(m => m.Type == 101).ItemsTaken, "the stand-in kept the items in the mail");

            // Taken, the mail's row offers to delete it; deleted, the notices are empty.
            m_Territory.Click("BT_Receive1");
            Until(() => Hero.Mails.All(m => m.Type != 101), "the mail was not deleted");
            m_Territory.RunUntil(() => Shown("La_ListEmpty") != null, 15, "the list is not empty");
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
        }

        /// <summary>
        /// A letter written to another avatar of the stand-in arrives in its mailbox; one to a name
        /// no avatar has shows the code's message (the result's notice). Two letters to oneself
        /// come as unread letters, all read at once, then all deleted at once.
        /// </summary>
        [Fact]
        public void ALetterArrivesANameNoAvatarHasIsRefusedAndTheLettersAreReadAndDeletedAtOnce()
        {
            Avatar friend;
            lock (Server.State)
            {
                Account account = Server.State.AddAccount("mail-tests-friend", string.Empty, 0, Server.Config.FirstWorldID);
                friend = new Avatar { CID = Server.State.NextCID++, Name = "Friend", Slot = 1, Level = 1, CharKind = 1 };
                account.Avatars.Add(friend);
            }
            OpenMailbox();
            Write("Friend", "Hello Friend");
            Until(() => friend.Mails.Any(m => m.From == "Hero1" && m.Text == "Hello Friend" && m.Type == 601 && !m.Read), "the letter never arrived");

            Write("Nobody", "Hello?");
            Until("Label_Note", NrTSingleton<TableText>.Instance.GetTextByNotify(((int)eRESULT.NONE_USER).ToString()));
            Assert.Equal("There is no avatar of that name.", Shown("Label_Note").text);
            m_Territory.Click("Button_OK");

            Write("Hero1", "One");
            Write("Hero1", "Two");
            Until(() => Hero.Mails.Count(m => m.Type == 601 && !m.Read) == 2, "the letters to oneself never came");
            NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();
            Until("La_Category6", "Letters (2)");
            m_Territory.Click("BT_Category6");
            m_Territory.RunUntil(() => NrTSingleton<MailBoxManager>.Instance.Get_MailBoxList_Count() == 2, 15, "the letters are not listed");
            m_Territory.Click("BT_All_Read");
            Until("La_Category6", "Letters");
            Until(() => Hero.Mails.Where(m => m.Type == 601).All(m => m.Read), "the letters were not read");

            m_Territory.Click("BT_All_Delete");
            Until(() => Hero.Mails.All(m => m.Type != 601), "the letters were not deleted");
            m_Territory.RunUntil(() => Shown("La_ListEmpty") != null, 15, "the list is not empty");
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
        }

        /// <summary>
        /// A colosseum fight the stand-in resolved leaves a war report with both avatars: the
        /// left menu's war list shows it unread, opened it shows both sides, its detail the
        /// generals that fought with the soldiers they led, and it is deleted from its row.
        /// </summary>
        [Fact]
        public void AColosseumFightsWarReportIsListedOpenedWithItsSoldiersAndDeleted()
        {
            Avatar rival;
            lock (Server.State)
            {
                Account account = Server.State.AddAccount("mail-tests-rival", string.Empty, 0, Server.Config.FirstWorldID);
                rival = new Avatar { CID = Server.State.NextCID++, Name = "Rival", Slot = 1, Level = 1, CharKind = 1 };
                account.Avatars.Add(rival);
                for (int i = 0; i < 5; i++)
                {
                    rival.Generals.Add(new General { ID = Server.State.NextGeneralID++, Kind = 101 + i, Level = 1, Position = i + 1, SoldierKind = 1, Soldiers = 10 });
                    rival.Colosseum.Team[i] = rival.Generals[i].ID;
                }
                Server.State.ColosseumRanking.Add(rival.CID);
                // The hero's team: its first five generals, each leading soldiers.
                for (int i = 0; i < 5; i++)
                {
                    Hero.Generals[i].SoldierKind = 2;
                    Hero.Generals[i].Soldiers = 20;
                    Hero.Colosseum.Team[i] = Hero.Generals[i].ID;
                }
                Server.State.ColosseumRanking.Add(Hero.CID);
            }
            // The fight as the colosseum's window starts it: the rival picked, then the battle.
            ColosseumManager colosseum = NrTSingleton<ColosseumManager>.Instance;
            colosseum.ClearEnemyData();
            UIMgr.Instance.Open<Colosseum_Main_DLG>(G_ID.COLOSSEUM_MAIN_DLG);
            colosseum.Send_GS_COLOSSEUM_INFO_GET_REQ();
            m_Territory.RunUntil(() => colosseum.GetRankerEnemyList().Count > 0 && colosseum.GetGeneralInfo(4)?.i32GeneralKind > 0, 15, "no rival shown");
            m_Territory.Click("BT_Enemy_0");
            m_Territory.RunUntil(() => colosseum.GetEnemyCID() == rival.CID, 15, "the rival was not picked");
            m_Territory.Click("BT_Battle");
            Until(() => Hero.WarReports.Count == 1 && rival.WarReports.Count == 1, "no war report was kept");
            bool won;
            lock (Server.State)
            {
                WarReport report = Hero.WarReports[0];
                Assert.True(report.Attack);
                Assert.False(rival.WarReports[0].Attack);
                Assert.NotEqual(report.Win, rival.WarReports[0].Win);
                won = report.Win;
            }
            m_Territory.RunUntil(() => UIMgr.Instance.Get<StoryModeBattleDlg>(G_ID.DLG_StoryMode_Battle) != null, 15, "the battle never started");
            UIMgr.Instance.Close(G_ID.DLG_StoryMode_Battle);
            UIMgr.Instance.Close(G_ID.COLOSSEUM_MAIN_DLG);
            m_Territory.RunFor(0.5f);

            // The stand-in told of the report: the unread count came with it.
            m_Territory.RunUntil(() => NrTSingleton<MailBoxManager>.Instance.Get_MailNum((int)eMAIL_CATEGORY_TYPE.War) == 1, 15, "the report was not counted");
            m_Territory.Click("BT_WarList");
            Until("La_Category2", "War reports (1)");
            Until("La_Mail_Title", won ? "You attacked and won." : "You attacked and lost.");
            m_Territory.Click("BT_ViewMail");
            m_Territory.RunUntil(() => UIMgr.Instance.Get<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty) != null, 15, "the report never opened");
            Until("La_UserName", "Hero1");
            Until("La_EnemyName", "Rival");
            Until("Label_Role01", "Attacker");
            Until("La_Category2", "War reports");
            Until(() => Hero.WarReports[0].Read, "the report was not read");

            m_Territory.Click("BT_Detail");
            m_Territory.RunUntil(() => UIMgr.Instance.Get<WarHistory_SolDetail_Dlg>(G_ID.WARHISTORY_SOLDETAIL_DLG, string.Empty) != null, 15, "the detail never opened");
            WarHistory_SolDetail_Dlg detail = UIMgr.Instance.Get<WarHistory_SolDetail_Dlg>(G_ID.WARHISTORY_SOLDETAIL_DLG, string.Empty);
            BindScrollView attack = detail.GetControl<BindScrollView>("NLB_Attack"), defence = detail.GetControl<BindScrollView>("NLB_Defence");
            Assert.Equal(5, attack.loopManager.itemDatas.Count);
            Assert.Equal(5, defence.loopManager.itemDatas.Count);
            Assert.All(attack.loopManager.itemDatas.Cast<WAR_HISTORY_SOLDIER>(), s => Assert.Equal(20, s.AliveCnt + s.DeadCnt));
            Assert.All(defence.loopManager.itemDatas.Cast<WAR_HISTORY_SOLDIER>(), s => Assert.Equal(1, s.SolKind));
            detail.Close();
            UIMgr.Instance.Get<WarHistory_Dlg>(G_ID.WARHISTORY_DLG, string.Empty).Close();

            m_Territory.Click("BT_Receive1");
            Until(() => Hero.WarReports.Count == 0, "the report was not deleted");
            m_Territory.RunUntil(() => Shown("La_ListEmpty") != null, 15, "the list is not empty");
            Assert.Single(rival.WarReports);
            UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty).Close();
        }

        /// <summary>
        /// A report's units of one owner are listed under the owner's name once: the first row
        /// shows the owner's layer, the next one the plain layer under it.
        /// </summary>
        [Fact]
        public void AReportsUnitsOfOneOwnerShowTheOwnersNameOnce()
        {
            WarHistoryManager manager = NrTSingleton<WarHistoryManager>.Instance;
            for (int kind = 1; kind <= 2; kind++)
                manager.add_soldier_detail(new WAR_HISTORY_SOLDIER { WarHistoryID = 68, CharID = 7, IsAttack = (byte)WAR_HISTORY_ISATTACK.ATTACK, SolKind = kind, AliveCnt = 10 });
            manager.Show_WAR_HISTORY_SOLDIER_DETAIL(68);
            WarHistory_SolDetail_Dlg detail = UIMgr.Instance.Get<WarHistory_SolDetail_Dlg>(G_ID.WARHISTORY_SOLDETAIL_DLG, string.Empty);
            try
            {
                LoopScrollViewManager rows = detail.GetControl<BindScrollView>("NLB_Attack").loopManager;
                Assert.Equal(2, rows.itemScripts.Count);
                Assert.True(rows.itemScripts[0].GetLayer(0).activeSelf);
                Assert.False(rows.itemScripts[1].GetLayer(0).activeSelf);
                Assert.True(rows.itemScripts[1].GetLayer(1).activeSelf);
            }
            finally
            {
                detail.Close();
            }
        }
    }
}
