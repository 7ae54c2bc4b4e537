// Stand-in for the game's servers: the events. The events run are the rows of the event schedule
// (event/event_schedule_info), each from the day the stand-in started for a week. The daily
// attendance: seven days of rewards (the config's [standin_daily_reward]), one day taken a day in
// order, its items given; the first round of seven is a new ruler's (the newbie attendance), and
// after the seventh day a new round starts the next day. The holiday attendance is kept by no one
// here: it is answered as an event that cannot be used now. A coupon is one the stand-in was given
// (its config's [standin_coupon], or a test's own, kept in State.Coupons): used once, its gift is
// mailed; any other code is no coupon. Friends: a ruler asked by name finds the request in its
// mailbox (a mail of type 1011, the community's invitations) and accepts or refuses it; accepted,
// each is the other's friend (sent whole when an avatar enters, and to who accepts at once); a
// friend deleted is no more either's. The avatar's part is kept with it (AvatarEvents) and sent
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

        // The mail type of a friend request (CommunityUI_DLG lists these as its invitations).
        const int FRIEND_REQUEST_MAIL = 1011;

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

            On<GS_FRIEND_SEARCH_REQ>(ePACKET_ID.GS_FRIEND_SEARCH_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                string name = TKString.NEWString(req.name).Trim();
                Avatar target = State.FindAvatar(name);
                GS_FRIEND_SEARCH_ACK ack = new GS_FRIEND_SEARCH_ACK { i32SrcWorldID = m_WorldID, i64SrcCid = avatar.CID, i32SrcLevel = avatar.Level };
                if (target == null || target == avatar)
                    ack.Result = (int)eRESULT.NONE_USER;
                else if (avatar.Events.Friends.Contains(target.CID) || target.Mails.Any(m => m.Type == FRIEND_REQUEST_MAIL && m.From == avatar.Name))
                    ack.Result = (int)eRESULT.ALREADY_USER;
                else
                {
                    SendMail(target, FRIEND_REQUEST_MAIL, avatar.Name, string.Empty, null);
                    ack.i32TargetWorldID = m_WorldID;
                    ack.i64TargetCid = target.CID;
                    ack.i32TargetLevel = target.Level;
                    TKString.StringChar(target.Name, ref ack.Name);
                }
                Log("{0} asked \"{1}\" to be a friend: {2}", avatar.Name, name, ack.Result == 0 ? "sent" : ((eRESULT)ack.Result).ToString());
                link.Send(ePACKET_ID.GS_FRIEND_SEARCH_ACK, ack);
            });

            On<GS_FRIEND_APPLY_YES_NO_REQ>(ePACKET_ID.GS_FRIEND_APPLY_YES_NO_REQ, (link, s, req) =>
            {
                // ui8YesNo 0 accepts, anything else refuses; the request goes either way.
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                string name = TKString.NEWString(req.Name);
                Avatar asker = State.FindAvatar(name);
                bool asked = avatar.Mails.RemoveAll(m => m.Type == FRIEND_REQUEST_MAIL && m.From == name) > 0;
                State.Save();
                if (!asked || asker == null || req.ui8YesNo != 0)
                {
                    Log("{0} refused \"{1}\" as a friend{2}", avatar.Name, name, asked ? string.Empty : " (no such request)");
                    return;
                }
                if (!avatar.Events.Friends.Contains(asker.CID))
                    avatar.Events.Friends.Add(asker.CID);
                if (!asker.Events.Friends.Contains(avatar.CID))
                    asker.Events.Friends.Add(avatar.CID);
                State.Save();
                Log("{0} and {1} are friends", avatar.Name, asker.Name);
                link.Send(ePACKET_ID.GS_ADD_FRIEND_ACK, new GS_ADD_FRIEND_ACK { Result = 0, i64Cid = asker.CID, pFriend = FriendInfo(asker) });
            });

            On<GS_DEL_FRIEND_REQ>(ePACKET_ID.GS_DEL_FRIEND_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                bool removed = avatar.Events.Friends.Remove(req.i64FriendCID);
                State.FindAvatar(req.i64FriendCID)?.Events.Friends.Remove(avatar.CID);
                State.Save();
                link.Send(ePACKET_ID.GS_DEL_FRIEND_ACK, new GS_DEL_FRIEND_ACK { Result = removed ? 0 : (int)eRESULT.NONE_USER, i64FriendPersonID = req.i64FriendCID });
            });
        }

        /// <summary>What the avatar has of the events, sent when it enters.</summary>
        void SendEvents(GameLink link, Avatar avatar)
        {
            SendEventList(link, avatar);
            SendEventRewards(link, avatar);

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

            List<Avatar> friends = events.Friends.Select(cid => State.FindAvatar(cid)).Where(f => f != null).ToList();
            link.Send(ePACKET_ID.GS_FRIEND_LIST_NFY, new GS_FRIEND_LIST_NFY { byFriendInfoCount = (byte)friends.Count }, friends.Select(f => (object)FriendInfo(f)).ToArray());

            link.Send(ePACKET_ID.GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY, new GS_CHAR_CHRISTMAS_DAILY_REWARD_INFO_NFY { i32Result = EVENT_FAIL, lastCheckIndex = -1 });
        }

        /// <summary>The events the avatar takes part in: those of the schedule, but the opening gift once it is taken.</summary>
        void SendEventList(GameLink link, Avatar avatar)
        {
            List<EVENT_DATA> running = Events().Where(e => !(avatar.Events.OpenEventTaken && TKString.NEWString(e.event_Code) == OPEN_EVENT)).ToList();
            dynamic list = Packets.New("GS_GAME_EVENT_ADD_NFY");
            list.i16EventNum = (short)running.Count;
            link.Send(ePACKET_ID.GS_GAME_EVENT_ADD_NFY, list, running.Cast<object>().ToArray());
        }

        /// <summary>A friend as the friend notices send it: its level, and since when it is away (its last entering).</summary>
        static USER_FRIEND_INFO FriendInfo(Avatar friend)
        {
            USER_FRIEND_INFO info = new USER_FRIEND_INFO { i64CID = friend.CID, i16Level = friend.Level, i64LogOutTime = friend.LastLoginTime };
            TKString.StringChar(friend.Name, ref info.szName);
            return info;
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
