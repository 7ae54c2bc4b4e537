using System;
using System.Linq;
using GameServer;
using PROTOCOL;
using PROTOCOL.GAME.ID;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The events from the territory, as the player reaches them: the daily reward, the event
    /// window and its rewards, the rankings, a coupon and a friend.
    /// </summary>
    [Collection("Territory")]
    public class EventsTests
    {
        readonly TerritoryEntry m_Territory;

        public EventsTests(TerritoryEntry territory)
        {
            m_Territory = territory;
        }

        StandIn Server => m_Territory.Server;

        Avatar Hero
        {
            get { lock (Server.State) return Server.State.FindAvatar("Hero1"); }
        }

        static UIMgr Ui => MonoBehaviour_Singleton<UIMgr>.Instance;

        int Logs(string text)
        {
            lock (m_Territory.Log) return m_Territory.Log.Count(line => line.Contains(text));
        }

        /// <summary>
        /// The daily reward shown on entering was taken (the entry's input): the stand-in kept the
        /// day and gave its gold. Opened again from the harbour's menu it shows the day taken, its
        /// take button off, so a second click sends nothing; a second take sent the same day is
        /// refused. The newbie attendance shows a day's rewards in its detail.
        /// </summary>
        [Fact]
        public void TheDailyRewardIsTakenOnceADayAndShowsItsDays()
        {
            Assert.Equal(1, Logs("Hero1 took the daily reward of day 1"));
            lock (Server.State)
            {
                Assert.Equal(0, Hero.Events.DailyLastIndex);
                Assert.Contains(Hero.Items, i => i.Unique == 700001L && i.Count >= 1100);
            }
            Assert.True(Daily_RewardManager.GetIsTodayCheckEnd());
            Assert.Equal(0, Daily_RewardManager.GetLastCheckIndex());
            Assert.False(Ui.IsVisible(G_ID.DAILY_REWARD_DLG));

            m_Territory.Click("BT_BDSelect7");
            MainBottom_Dlg bottom = Hud_Dlg.GetMenu<MainBottom_Dlg>(G_ID.MAINBOTTOM_DLG);
            Assert.Equal("Daily Reward", bottom.GetControl<UITextButton>("BT_BuildingMenu3").text);
            m_Territory.Click("BT_BuildingMenu3");
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.DAILY_REWARD_DLG), 15, "the daily reward did not open");
            Daily_Reward_Dlg daily = Ui.Get<Daily_Reward_Dlg>(G_ID.DAILY_REWARD_DLG, string.Empty);
            m_Territory.RunFor(0.5f);
            Assert.Equal("Attendance for new rulers", daily.GetControl<UILabel>("LB_title").text);
            Assert.Equal("1 days taken", daily.GetControl<UILabel>("Label_DayCount").text);
            Assert.True(daily.GetControl<UISprite>("DrawTexture_Complete01").gameObject.activeSelf);
            Assert.False(daily.GetControl<UISprite>("DrawTexture_Complete02").gameObject.activeSelf);
            Assert.False(daily.GetControl<UITextButton>("Button_OK").isEnabled);
            m_Territory.Click("Button_OK");
            m_Territory.RunFor(1f);
            Assert.Equal(1, Logs("GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ from"));

            // The next day's take sent the same day, as the window would send it.
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ, new GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ { selectIndex = 1 });
            m_Territory.RunUntil(() => Logs("Hero1's daily reward of day 2 refused (taken today)") == 1, 15, "the second take was not refused");
            m_Territory.RunFor(0.5f);
            Assert.Equal(0, Daily_RewardManager.GetLastCheckIndex());
            lock (Server.State) Assert.Equal(0, Hero.Events.DailyLastIndex);

            m_Territory.Click("Button_RewardInfo01");
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.DAILY_REWARD_DETAIL_DLG), 15, "the day's detail did not open");
            Daily_Reward_Detail_Dlg detail = Ui.Get<Daily_Reward_Detail_Dlg>(G_ID.DAILY_REWARD_DETAIL_DLG, string.Empty);
            Assert.Equal("Gold", detail.GetControl<UILabel>("Label_ItemName01").text);
            Assert.Equal("x100", detail.GetControl<UILabel>("Label_ItemNum01").text);
            m_Territory.Click("Button_Close");
            daily.Close();
            m_Territory.RunFor(0.5f);
            Assert.False(Ui.IsVisible(G_ID.DAILY_REWARD_DLG));
        }
        /// <summary>The label of that name shown in an open window, or null.</summary>
        static UILabel Shown(string name) =>
            UnityEngine.Object.FindObjectsOfType<UILabel>().FirstOrDefault(l => l.name == name && l.gameObject.activeInHierarchy);

        void Until(string label, string text) =>
            m_Territory.RunUntil(() => Shown(label)?.text == text, 15, label + " never showed \"" + text + "\" (it shows \"" + Shown(label)?.text + "\")");

        void UseCoupon(string code)
        {
            m_Territory.Click("TF_Cupon");
            PlayerInput.Type(code);
            m_Territory.Click("BT_OK");
        }

        /// <summary>
        /// A coupon the stand-in was given, typed in the system window's coupon window, mails its
        /// gift and is used up: typed again it is refused, as is a code the stand-in was never given.
        /// </summary>
        [Fact]
        public void ACouponGivenToTheStandInIsUsedOnce()
        {
            Coupon coupon = new Coupon { Code = "EVENTS-TEST", MailType = 103, Text = "A test's gift.", Items = { new MailItem { Unique = 700072L, Num = 7 } } };
            lock (Server.State) Server.State.Coupons.Add(coupon);
            // The System row, the seventh of the main menu's rows.
            m_Territory.RunUntil(() => PlayerInput.Click("BT_Menu", 7), 15, "no System row");
            m_Territory.Click("BT_Coupon");
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.DLG_COUPON), 15, "the coupon window did not open");

            UseCoupon("EVENTS-TEST");
            Until("Label_Note", "The coupon's gift was sent to your mailbox.");
            lock (Server.State)
            {
                Assert.Equal(Hero.CID, coupon.UsedBy);
                Mail gift = Hero.Mails.Single(m => m.Text == "A test's gift.");
                Assert.Equal(103, gift.Type);
                Assert.Equal(new[] { (700072L, 7) }, gift.Items.Select(i => (i.Unique, i.Num)));
            }
            Assert.Equal(string.Empty, Ui.Get<DLG_Coupon>(G_ID.DLG_COUPON).GetControl<UIInput>("TF_Cupon").value);
            m_Territory.Click("Button_OK");

            UseCoupon("EVENTS-TEST");
            Until("Label_Note", "That coupon has been used.");
            m_Territory.Click("Button_OK");
            UseCoupon("NO-SUCH-COUPON");
            Until("Label_Note", "There is no such coupon.");
            m_Territory.Click("Button_OK");
            lock (Server.State) Assert.Equal(1, Hero.Mails.RemoveAll(m => m.Text == "A test's gift."));
            NrTSingleton<MailBoxManager>.Instance.Check_NewMail_Count();

            Ui.Close(G_ID.DLG_COUPON);
            Ui.Close(G_ID.SYSTEM_MAIN_DLG);
            m_Territory.RunFor(0.5f);
        }

        void ClickNth(string name, int nth) => m_Territory.RunUntil(() => PlayerInput.Click(name, nth), 15, "no " + name + " " + nth);

        /// <summary>
        /// The main menu's Events row opens the event window with the stand-in's events; the
        /// opening gift's button opens its box, whose OK takes the gift once: its items given, the
        /// event gone from the list, a second take refused. The growth plan's steps stay locked
        /// while its pass is not bought (a take sent anyway is refused); the second growth event's
        /// first step (castle level 1) is taken once.
        /// </summary>
        [Fact]
        public void TheEventWindowListsTheEventsAndTheirRewardsAreTakenOnce()
        {
            int gold;
            lock (Server.State) gold = Hero.Items.Where(i => i.Unique == 700001L).Sum(i => i.Count);
            ClickNth("BT_Menu", 11);
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.EVENT_DLG), 15, "the event window did not open");
            m_Territory.RunFor(0.5f);
            Assert.Equal(new[] { "open_event", "growth_event", "growth_event2", "hideout00", "king_event" }, NrTSingleton<EventManager>.Instance.GetEventData(true).Select(e => TKString.NEWString(e.event_Code)));

            ClickNth("BT_Detail", 1);
            m_Territory.Click("BT_OK");
            m_Territory.RunUntil(() => Logs("Hero1 took the opening gift") == 1, 15, "the gift was not taken");
            m_Territory.RunUntil(() => NrTSingleton<EventManager>.Instance.GetEventData("open_event") == null, 15, "the gift stayed in the list");
            lock (Server.State)
            {
                Assert.True(Hero.Events.OpenEventTaken);
                Assert.Equal(gold + 500, Hero.Items.Where(i => i.Unique == 700001L).Sum(i => i.Count));
            }
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_OPENEVENT_ITEM_ADD_REQ, new GS_OPENEVENT_ITEM_ADD_REQ());
            m_Territory.RunUntil(() => Logs("Hero1's opening gift refused (taken)") == 1, 15, "the second take was not refused");

            m_Territory.RunFor(0.5f);
            ClickNth("BT_Detail", 1);
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.GROWTHEVENT_DLG), 15, "the growth plan did not open");
            Assert.False(NrTSingleton<GrowthEventManager>.Instance.IsOpen());
            ClickNth("BT_Reward", 1);
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GROWTHEVENT_ITEM_ADD_REQ, new GS_GROWTHEVENT_ITEM_ADD_REQ { IDX = 1 });
            m_Territory.RunUntil(() => Logs("Hero1's growth plan step 1 refused (the plan is not bought)") == 1, 15, "the locked step was not refused");
            Ui.Close(G_ID.GROWTHEVENT_DLG);

            m_Territory.RunFor(0.5f);
            ClickNth("BT_Detail", 2);
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.GROWTHEVENT2_DLG), 15, "the second growth event did not open");
            m_Territory.RunFor(0.5f);
            ClickNth("BT_Reward", 1);
            m_Territory.RunUntil(() => NrTSingleton<GrowthEvent2Manager>.Instance.IsCheckEnd(1), 15, "the step was not taken");
            Assert.Equal(1, Logs("Hero1 took growth event 2 step 1"));
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GROWTHEVENT2_ITEM_ADD_REQ, new GS_GROWTHEVENT2_ITEM_ADD_REQ { IDX = 1 });
            m_Territory.RunUntil(() => Logs("Hero1's growth event 2 step 1 refused (taken)") == 1, 15, "the second take was not refused");
            lock (Server.State) Assert.Equal(new[] { 1 }, Hero.Events.Growth2Steps);

            Ui.Close(G_ID.GROWTHEVENT2_DLG);
            Ui.Close(G_ID.EVENT_DLG);
            m_Territory.RunFor(0.5f);
        }

        /// <summary>
        /// The main menu's Rankings row opens the rankings; a ruler's ranking lists the stand-in's
        /// avatars from its state (a ruler of a higher level first) and shows the player's own
        /// rank; a ranking the stand-in keeps no figures for lists no one: not ranked; the guilds'
        /// ranking lists its guilds by military points, a guild's button asking its details.
        /// </summary>
        [Fact]
        public void TheRankingsListTheStandInsAvatars()
        {
            lock (Server.State)
            {
                Account account = Server.State.AddAccount("events-tests-ranker", string.Empty, 0, Server.Config.FirstWorldID);
                account.Avatars.Add(new Avatar { CID = Server.State.NextCID++, Name = "Ranker", Slot = 1, Level = 9 });
            }
            ClickNth("BT_Menu", 12);
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.DLG_RANKING), 15, "the rankings did not open");
            DLG_Ranking ranking = Ui.Get<DLG_Ranking>(G_ID.DLG_RANKING, string.Empty);

            m_Territory.Click("Toggle6_Player_Lv_Rank");
            m_Territory.RunUntil(() => ranking.GetControl<UILabel>("Label_MyRank02").text.StartsWith("Rank"), 15, "no rank shown");
            Assert.Equal(1, Logs("Hero1 asked the ranking RT_LEVEL_PLAYER"));
            BindScrollView levels = ranking.GetControl<BindScrollView>("NLB6_Player_Lv_Rank");
            DLG_Ranking.RankData[] rows = levels.loopManager.itemDatas.Cast<DLG_Ranking.RankCellData>().Select(c => c.rankData).ToArray();
            Assert.Equal("Ranker", rows[0].nick);
            Assert.Equal(9, rows[0].charLv);
            int mine = Array.FindIndex(rows, r => r.nick == "Hero1") + 1;
            Assert.True(mine > 1);
            Assert.Equal("Rank " + mine, ranking.GetControl<UILabel>("Label_MyRank02").text);

            // The send lock of the window's tabs lasts three seconds.
            m_Territory.RunFor(3.5f);
            m_Territory.Click("Toggle3_Player_Power_Rank");
            m_Territory.RunUntil(() => Logs("Hero1 asked the ranking RT_POWER_PLAYER: 0 rows, not ranked") == 1, 15, "the power ranking was not asked");
            m_Territory.RunUntil(() => ranking.GetControl<UILabel>("Label_MyRank02").text == "Not ranked", 15, "still ranked");
            Assert.Empty(ranking.GetControl<BindScrollView>("NLB3_Player_Power_Rank").loopManager.itemDatas);

            // The guilds by their military points; a guild's button asks its details.
            long guildID;
            lock (Server.State)
            {
                Avatar master = Server.State.FindAvatar("Ranker");
                Guild guild = new Guild { ID = Server.State.NextGuildID++, Name = "Rankers", ShortName = "RK", MilitaryPoint = int.MaxValue };
                guild.Members.Add(new GuildMember { CID = master.CID, Rank = (byte)NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER });
                Server.State.Guilds.Add(guild);
                guildID = guild.ID;
            }
            m_Territory.RunFor(3.5f);
            m_Territory.Click("Toggle1_Guild_Power_Rank");
            m_Territory.RunUntil(() => Logs("Hero1 asked the ranking RT_POWER_GUILD") == 1, 15, "the guild ranking was not asked");
            BindScrollView guilds = ranking.GetControl<BindScrollView>("NLB1_Guild_Power_Rank");
            m_Territory.RunUntil(() => guilds.loopManager.itemDatas.Count > 0, 15, "no guild listed");
            DLG_Ranking.RankData first = ((DLG_Ranking.RankCellData)guilds.loopManager.itemDatas[0]).rankData;
            Assert.Equal("Rankers", first.guildName);
            Assert.Equal(guildID, first.guildID);
            m_Territory.Click("BT_GuildInfo");
            m_Territory.RunUntil(() => Logs("GS_NEWGUILD_DETAILINFO_REQ from") > 0, 15, "the guild's details were not asked");
            m_Territory.RunFor(1f);
            Ui.Close(G_ID.NEWGUILD_GUILDINFO_DLG);

            Ui.Close(G_ID.DLG_RANKING);
            m_Territory.RunFor(0.5f);
        }

        /// <summary>
        /// The ranking event's button in the event window opens the event ranking on its week's
        /// tab (the week's events the stand-in answered on entering): the stand-in's avatars ranked
        /// by their points (level times the event's ratio), the player's own rank and points.
        /// </summary>
        [Fact]
        public void TheEventRankingRanksTheStandInsAvatarsByTheirPoints()
        {
            lock (Server.State)
            {
                Account account = Server.State.AddAccount("events-tests-racer", string.Empty, 0, Server.Config.FirstWorldID);
                account.Avatars.Add(new Avatar { CID = Server.State.NextCID++, Name = "Racer", Slot = 1, Level = 20 });
            }
            Assert.True(DLG_EventRanking.IsEventEnable(1));
            Assert.False(DLG_EventRanking.IsEventEnable(2));
            ClickNth("BT_Menu", 11);
            m_Territory.RunUntil(() => Ui.IsVisible(G_ID.EVENT_DLG), 15, "the event window did not open");
            m_Territory.RunFor(0.5f);
            int button = Array.FindIndex(NrTSingleton<EventManager>.Instance.GetEventData(true), e => TKString.NEWString(e.event_Code) == "king_event") + 1;
            ClickNth("BT_Detail", button);
            m_Territory.RunUntil(() => Logs("Hero1 asked the event ranking of week 1 (king_event)") > 0, 15, "the week's ranking was not asked");
            UnityForms.FormsManager forms = NrTSingleton<UnityForms.FormsManager>.Instance;
            DLG_EventRanking ranking = (DLG_EventRanking)forms.GetForm(G_ID.EVENTRANKING_DLG);
            UnityForms.Label myRank = (UnityForms.Label)ranking.GetControl("Label_MyRank02");
            m_Territory.RunUntil(() => myRank.Text.StartsWith("Rank"), 15, "no rank shown");
            int level;
            lock (Server.State) level = Hero.Level;
            Assert.Equal((level * 10) + " points", ((UnityForms.Label)ranking.GetControl("Label_MyPoint02")).Text);
            string asked;
            lock (m_Territory.Log) asked = m_Territory.Log.Last(l => l.Contains("Hero1 asked the event ranking"));
            int rank = int.Parse(asked.Split(new[] { "ranked " }, StringSplitOptions.None)[1].Split(' ')[0]);
            Assert.True(rank > 1, asked);
            Assert.Equal("Rank " + rank, myRank.Text);

            ranking.Close();
            Ui.Close(G_ID.EVENT_DLG);
            m_Territory.RunFor(0.5f);
        }
    }
}
