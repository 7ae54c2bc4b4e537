// Stand-in for the game's servers: the events' own rewards. The opening gift (open_event): its box
// opens OPEN_EVENT_REWARD_TIME hours (event/event_constant) after the events start; its items are those
// of the mail kind of the event's event/event_reward row (mail/mail_detail); taken once, the event is no
// more the avatar's. The growth plan (growth_event, event/growth_plan): a step is taken once, when the plan's
// pass is bought (the cash store's, which stays unpaid here) and the ruler's level reaches the step's.
// The second growth event (growth_event2, event/growth_plan_2): a step is taken once, when the
// building on the territory's first cell reaches the step's level; its four items are given. What is
// taken is kept with the avatar (AvatarEvents) and sent when it enters and after each take.
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const string OPEN_EVENT = "open_event";
        // The cell whose building's level the second growth event's steps ask for.
        const int GROWTH2_CELL = 1;

        void OnEventRewards()
        {
            // The request has no body.
            OnEmpty(ePACKET_ID.GS_OPENEVENT_ITEM_ADD_REQ, (link, s) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                long left = OpenEventLeft();
                if (avatar.Events.OpenEventTaken || left > 0)
                {
                    Log("{0}'s opening gift refused ({1})", avatar.Name, avatar.Events.OpenEventTaken ? "taken" : "opens in " + left + " s");
                    return;
                }
                foreach (KeyValuePair<long, int> item in OpenEventItems())
                    AddItem(avatar, item.Key, item.Value);
                avatar.Events.OpenEventTaken = true;
                State.Save();
                Log("{0} took the opening gift", avatar.Name);
                SendItems(link, avatar);
                SendEventList(link, avatar);
            });

            On<GS_GROWTHEVENT_ITEM_ADD_REQ>(ePACKET_ID.GS_GROWTHEVENT_ITEM_ADD_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                GrowthEvent step = Table("event/growth_plan", row => { GrowthEvent e = new GrowthEvent(); e.SetData(row); return e; }).FirstOrDefault(e => e.IDX == req.IDX);
                string refused = step == null ? "no such step" : !avatar.Events.GrowthOpen ? "the plan is not bought"
                    : avatar.Events.GrowthSteps.Contains(step.IDX) ? "taken" : avatar.Level < step.param ? "level " + step.param + " not reached" : null;
                if (refused == null)
                {
                    AddItem(avatar, step.rewardUnique, step.rewardNum);
                    avatar.Events.GrowthSteps.Add(step.IDX);
                    State.Save();
                    SendItems(link, avatar);
                }
                if (refused == null)
                    Log("{0} took growth plan step {1}", avatar.Name, req.IDX);
                else
                    Log("{0}'s growth plan step {1} refused ({2})", avatar.Name, req.IDX, refused);
                SendGrowth(link, avatar);
            });

            On<GS_GROWTHEVENT2_ITEM_ADD_REQ>(ePACKET_ID.GS_GROWTHEVENT2_ITEM_ADD_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                GrowthEvent2 step = Table("event/growth_plan_2", row => { GrowthEvent2 e = new GrowthEvent2(); e.SetData(row); return e; }).FirstOrDefault(e => e.IDX == req.IDX);
                int level = avatar.Buildings.FirstOrDefault(b => b.Cell == GROWTH2_CELL)?.Level ?? 0;
                string refused = step == null ? "no such step" : avatar.Events.Growth2Steps.Contains(step.IDX) ? "taken"
                    : level < step.param ? "building level " + step.param + " not reached" : null;
                if (refused == null)
                {
                    for (int i = 0; i < GrowthEvent2.REWARD_NUM; i++)
                        if (step.rewardUnique[i] != 0 && step.rewardNum[i] > 0)
                            AddItem(avatar, step.rewardUnique[i], step.rewardNum[i]);
                    avatar.Events.Growth2Steps.Add(step.IDX);
                    State.Save();
                    SendItems(link, avatar);
                }
                if (refused == null)
                    Log("{0} took growth event 2 step {1}", avatar.Name, req.IDX);
                else
                    Log("{0}'s growth event 2 step {1} refused ({2})", avatar.Name, req.IDX, refused);
                SendGrowth(link, avatar);
            });
        }

        /// <summary>The events' rewards the avatar has, sent when it enters.</summary>
        void SendEventRewards(GameLink link, Avatar avatar)
        {
            GS_OPENEVENT_INFO_NFY open = new GS_OPENEVENT_INFO_NFY { i64LeftSecond = OpenEventLeft() };
            List<KeyValuePair<long, int>> items = OpenEventItems();
            for (int i = 0; i < items.Count && i < open.i64ItemUnique.Length; i++)
            {
                open.i64ItemUnique[i] = items[i].Key;
                open.i32ItemNum[i] = items[i].Value;
            }
            link.Send(ePACKET_ID.GS_OPENEVENT_INFO_NFY, open);
            SendGrowth(link, avatar);
        }

        void SendGrowth(GameLink link, Avatar avatar)
        {
            GS_GROWTHEVENT_DATA_NFY growth = new GS_GROWTHEVENT_DATA_NFY { isOpen = (byte)(avatar.Events.GrowthOpen ? 1 : 0) };
            growth.checkEndIDXCount = Math.Min(avatar.Events.GrowthSteps.Count, growth.checkEndIDX.Length);
            avatar.Events.GrowthSteps.Take(growth.checkEndIDXCount).ToArray().CopyTo(growth.checkEndIDX, 0);
            link.Send(ePACKET_ID.GS_GROWTHEVENT_DATA_NFY, growth);

            GS_GROWTHEVENT2_DATA_NFY growth2 = new GS_GROWTHEVENT2_DATA_NFY();
            growth2.checkEndIDXCount = Math.Min(avatar.Events.Growth2Steps.Count, growth2.checkEndIDX.Length);
            avatar.Events.Growth2Steps.Take(growth2.checkEndIDXCount).ToArray().CopyTo(growth2.checkEndIDX, 0);
            link.Send(ePACKET_ID.GS_GROWTHEVENT2_DATA_NFY, growth2);
        }

        /// <summary>The seconds until the opening gift's box opens: OPEN_EVENT_REWARD_TIME hours after the events start.</summary>
        long OpenEventLeft()
        {
            string hours = Table("event/event_constant", row => row).Where(row => row.GetColumn(0) == "OPEN_EVENT_REWARD_TIME").Select(row => row.GetColumn(1)).FirstOrDefault();
            return Math.Max(0L, m_EventsStart + long.Parse(hours ?? "0") * 3600L - Now());
        }

        /// <summary>
        /// The opening gift's items: the mail kind of the open event's reward row in event/event_reward
        /// (its event index the schedule's open_event row), its items in mail/mail_detail.
        /// </summary>
        List<KeyValuePair<long, int>> OpenEventItems()
        {
            int idx = Table("event/event_schedule_info", row => { EventScheduleInfo e = new EventScheduleInfo(); e.SetData(row); return e; }).FirstOrDefault(e => e.EventCode == OPEN_EVENT)?.IDX ?? -1;
            HashSet<int> kinds = new HashSet<int>(Table("event/event_reward", row => { DataEventReward r = new DataEventReward(); r.SetData(row); return r; }).Where(r => r.eventIdx == idx).Select(r => r.mailKind));
            return Table("mail/mail_detail", row => { NrDataMailDetail m = new NrDataMailDetail(); m.SetData(row); return m; }).Where(m => kinds.Contains(m.kind))
                .SelectMany(m => Enumerable.Range(0, m.itemKind.Length).Where(i => m.itemKind[i] != 0 && m.itemNum[i] > 0).Select(i => new KeyValuePair<long, int>(m.itemKind[i], m.itemNum[i]))).ToList();
        }
    }
}
