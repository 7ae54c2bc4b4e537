// Stand-in for the game's servers: the events. The events run are the rows of the event schedule
// (event/event_schedule_info), each from the day the stand-in started for a week. The daily
// attendance: seven days of rewards (the config's [standin_daily_reward]), one day taken a day in
// order, its items given; the first round of seven is a new ruler's (the newbie attendance), and
// after the seventh day a new round starts the next day. The holiday attendance is kept by no one
// here: it is answered as an event that cannot be used now. A coupon is one the stand-in was given
// (its config's [standin_coupon], or a test's own, kept in State.Coupons): used once, its gift is
// mailed; any other code is no coupon. The avatar's part is kept with it (AvatarEvents) and sent
// when it enters.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The answers read 0 as done.
        const int EVENT_OK = 0;
        const int EVENT_FAIL = 1;
        const int DAILY_DAYS = 7;
        // EVENT_DATA.buttonVisibleState: 1 the event window's button opens the event's own window.
        const int EVENT_BUTTON_WINDOW = 1;

        readonly long m_EventsStart = Today();

        void OnEvents()
        {
            On<GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ>(ePACKET_ID.GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                AvatarEvents events = avatar.Events;
                NewDailyRound(events);
                List<Item> before = Snapshot(avatar);
                bool ok = events.DailyDay != Today() && req.selectIndex == events.DailyLastIndex + 1 && req.selectIndex < DAILY_DAYS;
                if (ok)
                {
                    foreach (KeyValuePair<long, int> reward in DailyReward(req.selectIndex))
                        AddItem(avatar, reward.Key, reward.Value);
                    events.DailyLastIndex = req.selectIndex;
                    events.DailyDay = Today();
                    State.Save();
                    Log("{0} took the daily reward of day {1}", avatar.Name, req.selectIndex + 1);
                }
                else
                    Log("{0}'s daily reward of day {1} refused ({2})", avatar.Name, req.selectIndex + 1, events.DailyDay == Today() ? "taken today" : "not the next day");
                link.Send(ePACKET_ID.GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK, new GS_CHAR_DAILY_REWARD_ITEM_ADD_ACK { i32Result = ok ? EVENT_OK : EVENT_FAIL, selectIndex = req.selectIndex },
                    Changes(avatar, before));
            });

            On<GS_COUPON_USE_REQ>(ePACKET_ID.GU_COUPON_USE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                foreach (Coupon given in m_Server.Config.Coupons.Where(c => State.Coupons.All(k => k.Code != c.Code)))
                    State.Coupons.Add(new Coupon { Code = given.Code, MailType = given.MailType, Text = given.Text, Items = given.Items.ToList() });
                string code = TKString.NEWString(req.couponCode).Trim();
                Coupon coupon = State.Coupons.FirstOrDefault(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));
                GS_COUPON_USE_ACK ack = new GS_COUPON_USE_ACK { result = (int)(coupon == null ? eResultCoupon.R_FAIL_NO_COUPON : coupon.UsedBy != 0 ? eResultCoupon.R_FAIL_ALREADY : eResultCoupon.R_OK) };
                if (ack.result == (int)eResultCoupon.R_OK)
                {
                    coupon.UsedBy = avatar.CID;
                    Mail mail = SendMail(avatar, coupon.MailType, string.Empty, coupon.Text, coupon.Items.Select(i => new KeyValuePair<long, int>(i.Unique, i.Num)));
                    ack.mailID = mail.ID;
                    ack.itemKind = coupon.Items.FirstOrDefault()?.Unique ?? 0;
                    ack.itemNum = coupon.Items.FirstOrDefault()?.Num ?? 0;
                    State.Save();
                }
                Log("{0} used coupon \"{1}\": {2}", avatar.Name, code, (eResultCoupon)ack.result);
                link.Send(ePACKET_ID.GS_COUPON_USE_ACK, ack);
            });
        }

        /// <summary>What the avatar has of the events, sent when it enters.</summary>
        void SendEvents(GameLink link, Avatar avatar)
        {
            List<EVENT_DATA> running = Events();
            dynamic list = Packets.New("GS_GAME_EVENT_ADD_NFY");
            list.i16EventNum = (short)running.Count;
            link.Send(ePACKET_ID.GS_GAME_EVENT_ADD_NFY, list, running.Cast<object>().ToArray());

            AvatarEvents events = avatar.Events;
            NewDailyRound(events);
            GS_CHAR_DAILY_REWARD_INFO_NFY daily = new GS_CHAR_DAILY_REWARD_INFO_NFY
            {
                lastCheckIndex = events.DailyLastIndex,
                byTodayCheckEnd = (byte)(events.DailyDay == Today() ? 1 : 0),
                byNewbie = (byte)(events.DailyRounds == 0 ? 1 : 0),
            };
            link.Send(ePACKET_ID.GS_CHAR_DAILY_REWARD_INFO_NFY, daily, Enumerable.Range(0, DAILY_DAYS).Select(day =>
            {
                DAILY_REWARD_INFO info = new DAILY_REWARD_INFO();
                List<KeyValuePair<long, int>> rewards = DailyReward(day);
                for (int i = 0; i < rewards.Count && i < info.rewardUnique.Length; i++)
                {
                    info.rewardUnique[i] = rewards[i].Key;
                    info.rewardNum[i] = rewards[i].Value;
                }
                return (object)info;
            }).ToArray());

            link.Send(ePACKET_ID.GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY, new GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY { i32Result = EVENT_FAIL, lastCheckIndex = -1 });
        }

        /// <summary>The events of the schedule, each run for a week from the day the stand-in started.</summary>
        List<EVENT_DATA> Events() => Table("event/event_schedule_info", row => { EventScheduleInfo e = new EventScheduleInfo(); e.SetData(row); return e; })
            .Select(e =>
            {
                EVENT_DATA data = new EVENT_DATA
                {
                    IDX = e.IDX,
                    isActive = 1,
                    startTime = m_EventsStart,
                    endTime = m_EventsStart + 7 * 86400L,
                    isDoing = 1,
                    buttonVisibleState = EVENT_BUTTON_WINDOW,
                };
                TKString.StringChar(e.EventCode, ref data.event_Code);
                return data;
            }).ToList();

        /// <summary>After the seventh day, a new round of seven starts on a later day.</summary>
        void NewDailyRound(AvatarEvents events)
        {
            if (events.DailyLastIndex < DAILY_DAYS - 1 || events.DailyDay == Today())
                return;
            events.DailyLastIndex = -1;
            events.DailyRounds++;
            State.Save();
        }

        List<KeyValuePair<long, int>> DailyReward(int day) =>
            day >= 0 && day < m_Server.Config.DailyRewards.Count ? m_Server.Config.DailyRewards[day].Take(5).ToList() : new List<KeyValuePair<long, int>>();
    }
}
