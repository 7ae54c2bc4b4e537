// Stand-in for the game's servers: the challenges. An avatar's progress on each goal of the
// challenge table (group, code, target) is kept with it: the goals measured from its state (a
// building's level, the colosseum's fights) are measured again as it enters, the goals counted
// (the story's battles, the expeditions) grow as it does them, and each change is sent. A goal's
// reward is given once it is reached and not taken (its order's bit), a group's completion
// reward once as many of its goals are reached as challenge_complete's step asks; the daily goals
// start over each day, the weekly ones each week (from Monday).
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The challenge answers read 0 as done.
        const int CHALLENGE_OK = 0;
        const int CHALLENGE_NOT_EARNED = 1;

        void OnStory()
        {
            On<GS_CHAR_CHALLENGE_REWARD_REQ>(ePACKET_ID.GS_CHAR_CHALLENGE_REWARD_REQ, (link, s, req) =>
            {
                GS_CHAR_CHALLENGE_REWARD_ACK ack = new GS_CHAR_CHALLENGE_REWARD_ACK { i32Result = CHALLENGE_NOT_EARNED, unique = req.unique, order = req.order };
                List<Item> given = new List<Item>();
                ChallengeTable goal = ChallengeGoals().FirstOrDefault(g => g.m_Unique == req.unique && g.m_nOrder == req.order);
                if (s.Avatar != null && goal != null)
                {
                    Challenges(s.Avatar);
                    ChallengeProgress progress = Progress(s.Avatar, goal);
                    long bit = 1L << goal.m_nOrder;
                    if (Reached(goal, progress) && (progress.RewardFlag & bit) == 0)
                    {
                        progress.RewardFlag |= bit;
                        foreach (ChallengeTable.RewardInfo reward in goal.m_RewardInfo.Where(r => r.type == (int)CHALLENGE_REWARD_TYPE.TYPE_ITEM && r.param1 > 0))
                            given.Add(AddItem(s.Avatar, reward.param1, reward.param2));
                        State.Save();
                        ack.i32Result = CHALLENGE_OK;
                        Log("{0} took the reward of challenge {1}", s.Avatar.Name, goal.m_Unique);
                    }
                    else
                        Log("{0} asked for the reward of challenge {1}, {2}: refused", s.Avatar.Name, goal.m_Unique, (progress.RewardFlag & bit) != 0 ? "taken already" : "not reached");
                    ack.info = ChallengeInfo(progress);
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_CHAR_CHALLENGE_REWARD_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });

            On<GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ>(ePACKET_ID.GS_CHAR_CHALLENGE_COMPLETE_REWARD_REQ, (link, s, req) =>
            {
                GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK ack = new GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK { i32Result = CHALLENGE_NOT_EARNED, group = req.group };
                List<Item> given = new List<Item>();
                if (s.Avatar != null && req.group > 0 && req.group < s.Avatar.ChallengeCompleteRewarded.Length)
                {
                    Challenges(s.Avatar);
                    int taken = s.Avatar.ChallengeCompleteRewarded[req.group];
                    // The step after those taken, and the goals of the group all its steps up to it ask for.
                    List<ChallengeCompleteTable> steps = Table<ChallengeCompleteTable>("challenge/challenge_complete").Where(c => c.challengeGroup == req.group).ToList();
                    int reached = ChallengeGoals().Where(g => g.m_nGroup == req.group).Count(g => Reached(g, Progress(s.Avatar, g)));
                    if (taken < steps.Count && reached >= steps.Take(taken + 1).Sum(c => c.completeCondition))
                    {
                        s.Avatar.ChallengeCompleteRewarded[req.group] = taken + 1;
                        foreach (ChallengeCompleteTable.ItemRewardInfo item in steps[taken].rewardInfo.itemRewardsInfo.Where(i => i.itemUnique > 0))
                            given.Add(AddItem(s.Avatar, item.itemUnique, item.itemNum));
                        State.Save();
                        ack.i32Result = CHALLENGE_OK;
                        Log("{0} took the completion reward {1} of challenge group {2}", s.Avatar.Name, taken + 1, req.group);
                    }
                    ack.i32RewardedCount = s.Avatar.ChallengeCompleteRewarded[req.group];
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_CHAR_CHALLENGE_COMPLETE_REWARD_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });
        }

        /// <summary>Everything the avatar's challenges and stories hold, as it enters.</summary>
        void SendStory(GameLink link, Avatar avatar)
        {
            SendChallenges(link, avatar, Challenges(avatar));
        }

        void SendChallenges(GameLink link, Avatar avatar, List<ChallengeProgress> changed)
        {
            long week = Week();
            GS_CHAR_CHALLENGE_INFO_NFY nfy = new GS_CHAR_CHALLENGE_INFO_NFY
            {
                i32Count = changed.Count,
                i64NextDailyInit = Today() + 86400L,
                i64NextWeeklyInit = week + 7 * 86400L,
                i64NextMonthlyInit = new DateTimeOffset(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, TimeSpan.Zero).AddMonths(1).ToUnixTimeSeconds(),
            };
            Array.Copy(avatar.ChallengeCompleteRewarded, nfy.i32CompleteRewarded, Math.Min(avatar.ChallengeCompleteRewarded.Length, nfy.i32CompleteRewarded.Length));
            link.Send(ePACKET_ID.GS_CHAR_CHALLENGE_INFO_NFY, nfy, changed.Select(p => (object)ChallengeInfo(p)).ToArray());
        }

        /// <summary>
        /// The avatar's progress on every goal of the table, the daily and weekly ones started over
        /// when their day or week has passed, and the goals measured from its state measured again.
        /// </summary>
        List<ChallengeProgress> Challenges(Avatar avatar)
        {
            if (avatar.ChallengeDay != Today())
            {
                avatar.ChallengeDay = Today();
                avatar.Challenges.RemoveAll(p => p.Group == (short)ChallengeManager.GROUP.ONEDAY);
                avatar.ChallengeCompleteRewarded[(int)ChallengeManager.GROUP.ONEDAY] = 0;
            }
            if (avatar.ChallengeWeek != Week())
            {
                avatar.ChallengeWeek = Week();
                avatar.Challenges.RemoveAll(p => p.Group == (short)ChallengeManager.GROUP.WEEKLY);
                avatar.ChallengeCompleteRewarded[(int)ChallengeManager.GROUP.WEEKLY] = 0;
            }
            foreach (ChallengeTable goal in ChallengeGoals())
            {
                ChallengeProgress progress = Progress(avatar, goal);
                switch ((ChallengeManager.CHALLENGECODE)goal.m_TypeInfo.type)
                {
                case ChallengeManager.CHALLENGECODE.BUILDING_LEVEL:
                    progress.Value = avatar.Buildings.Where(b => b.Unique == goal.m_TypeInfo.target).Select(b => (long)b.Level).DefaultIfEmpty(0).Max();
                    break;
                case ChallengeManager.CHALLENGECODE.COLOSSEUM_BATTLE_COUNT:
                    progress.Value = avatar.Colosseum.StaticBattleCnt;
                    break;
                }
            }
            State.Save();
            return avatar.Challenges;
        }

        /// <summary>
        /// A counted goal done (its count grows by the amount) or a furthest step reached (kept if
        /// it is the furthest yet): every goal of the code whose target is this one or any (0); the
        /// goals changed are sent.
        /// </summary>
        void Achieve(GameLink link, Avatar avatar, ChallengeManager.CHALLENGECODE code, int target, long amount, bool furthest = false)
        {
            Challenges(avatar);
            List<ChallengeProgress> changed = new List<ChallengeProgress>();
            foreach (ChallengeTable goal in ChallengeGoals().Where(g => g.m_TypeInfo.type == (int)code && (g.m_TypeInfo.target == target || g.m_TypeInfo.target == 0)))
            {
                ChallengeProgress progress = Progress(avatar, goal);
                if (changed.Contains(progress))
                    continue;
                long value = furthest ? Math.Max(progress.Value, amount) : progress.Value + amount;
                if (value == progress.Value)
                    continue;
                progress.Value = value;
                changed.Add(progress);
            }
            if (changed.Count == 0)
                return;
            State.Save();
            SendChallenges(link, avatar, changed);
        }

        /// <summary>The kept progress of the goal's group, code and target (shared by its orders), made at 0 when there is none.</summary>
        static ChallengeProgress Progress(Avatar avatar, ChallengeTable goal)
        {
            ChallengeProgress progress = avatar.Challenges.FirstOrDefault(p => p.Group == goal.m_nGroup && p.Type == goal.m_TypeInfo.type && p.Target == goal.m_TypeInfo.target);
            if (progress == null)
            {
                progress = new ChallengeProgress { Group = goal.m_nGroup, Type = goal.m_TypeInfo.type, Target = goal.m_TypeInfo.target };
                avatar.Challenges.Add(progress);
            }
            return progress;
        }

        /// <summary>The goal reached: its count, or for a story's clear the step it names (the count), reached.</summary>
        static bool Reached(ChallengeTable goal, ChallengeProgress progress) => progress.Value >= goal.m_TypeInfo.count;

        static Challenge_Info ChallengeInfo(ChallengeProgress p) =>
            new Challenge_Info { group = p.Group, type = p.Type, target = p.Target, value = p.Value, rewardFlag = p.RewardFlag };

        IEnumerable<ChallengeTable> ChallengeGoals() => Table<ChallengeTable>("challenge/challenge");

        /// <summary>The start of this week (Monday, 00:00 UTC).</summary>
        static long Week() => Today() - (Today() / 86400L + 3) % 7 * 86400L;
    }
}
