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
            Assert.Equal("Daily reward", bottom.GetControl<UITextButton>("BT_BuildingMenu3").text);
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
    }
}
