// Stand-in for the game's servers: the challenges and story mode. An avatar's progress on each goal of the
// challenge table (group, code, target) is kept with it: the goals measured from its state (a
// building's level, the colosseum's fights) are measured again as it enters, the goals counted
// (the story's battles, the expeditions) grow as it does them, and each change is sent. A goal's
// reward is given once it is reached and not taken (its order's bit), a group's completion
// reward once as many of its goals are reached as challenge_complete's step asks; the daily goals
// start over each day, the weekly ones each week (from Monday).
// Its stories are kept as the client reads them (StoryMode_User_Info): a mission is playable when
// the one before it (or the story before) is cleared; its battle is the colosseum's fight
// (ResolveFight) of the generals sent against the mission's boss (storymode_detail), a win keeps
// the rank of its time (storymode_rank) and clearing a story's last mission its all-clear step;
// five of the mission's six rewards (storymode_reward) are dealt as cards, two taken free and more
// for gold (storymode_gold_cost), or all for common_constant's SP2_STORY_REWARD_COST. A replay and
// each sweep of a cleared mission cost its action power (the avatar starts with ACTION_MAX); a
// free sweep gives two cards a run.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        // The challenge answers read 0 as done.
        const int CHALLENGE_OK = 0;
        const int CHALLENGE_NOT_EARNED = 1;
        // eSTORYMODE_SWEEP_RESULT's values the sweep answers with.
        const int SWEEP_OK = 0, SWEEP_NOT_ENOUGH_RANK = -1, SWEEP_NOT_ENOUGH_ACTIONPOWER = -3;
        const int STORY_CARDS = 5, STORY_FREE_CARDS = 2;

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

            On<GS_CHAR_STORYMODE_BATTLE_REQ>(ePACKET_ID.GS_CHAR_STORYMODE_BATTLE_REQ, (link, s, req) => StoryBattle(link, s, req));

            OnEmpty(ePACKET_ID.GS_CHAR_STORYMODE_REWARD_REQ, (link, s) =>
            {
                GS_CHAR_STORYMODE_REWARD_ACK ack = new GS_CHAR_STORYMODE_REWARD_ACK { i32Result = (int)eStoryModeResult.CHECK_REWARD_CONDITION };
                List<Item> given = new List<Item>();
                StoryFight fight = s.Avatar?.StoryFight;
                if (fight != null && fight.Taken.Count < fight.Cards.Count)
                {
                    int cost = fight.Taken.Count < STORY_FREE_CARDS ? 0 : GoldCost(fight.Taken.Count);
                    if (cost > 0 && ItemNum(s.Avatar, GOLD_UNIQUE) < cost)
                        ack.i32Result = (int)eStoryModeResult.NOT_ENOUGH_GOLD;
                    else
                    {
                        List<short> untaken = fight.Cards.ToList();
                        foreach (short t in fight.Taken)
                            untaken.Remove(t);
                        short card;
                        lock (m_Random)
                            card = untaken[m_Random.Next(untaken.Count)];
                        fight.Taken.Add(card);
                        if (cost > 0)
                            given.Add(AddItem(s.Avatar, GOLD_UNIQUE, -cost));
                        given.AddRange(GiveStoryReward(s.Avatar, fight, card, 1));
                        State.Save();
                        ack.i32Result = (int)eStoryModeResult.SUCCESS;
                        ack.i32RewardIndex = card;
                        Log("{0} took the story reward card {1}", s.Avatar.Name, card);
                    }
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_CHAR_STORYMODE_REWARD_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });

            OnEmpty(ePACKET_ID.GS_CHAR_STORYMODE_REWARDALL_REQ, (link, s) =>
            {
                GS_CHAR_STORYMODE_REWARDALL_ACK ack = new GS_CHAR_STORYMODE_REWARDALL_ACK { i32Result = (int)eStoryModeResult.CHECK_REWARD_CONDITION };
                List<Item> given = new List<Item>();
                StoryFight fight = s.Avatar?.StoryFight;
                if (fight != null && fight.Cards.Count > 0 && fight.Taken.Count == 0)
                {
                    int cost = CommonConstant("SP2_STORY_REWARD_COST");
                    if (ItemNum(s.Avatar, GOLD_UNIQUE) < cost)
                        ack.i32Result = (int)eStoryModeResult.NOT_ENOUGH_GOLD;
                    else
                    {
                        if (cost > 0)
                            given.Add(AddItem(s.Avatar, GOLD_UNIQUE, -cost));
                        foreach (short card in fight.Cards)
                        {
                            fight.Taken.Add(card);
                            given.AddRange(GiveStoryReward(s.Avatar, fight, card, 1));
                        }
                        State.Save();
                        ack.i32Result = (int)eStoryModeResult.SUCCESS;
                    }
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_CHAR_STORYMODE_REWARDALL_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });

            On<GS_CHAR_STORYMODE_SWEEP_REQ>(ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_REQ, (link, s, req) =>
            {
                GS_CHAR_STORYMODE_SWEEP_ACK ack = new GS_CHAR_STORYMODE_SWEEP_ACK { i32Result = SWEEP_NOT_ENOUGH_RANK };
                for (int i = 0; i < ack.rewardIndexes.Length; i++)
                    ack.rewardIndexes[i] = -1;
                List<Item> given = new List<Item>();
                StoryModeDifficultyDetailTable detail = StoryDetail(req.difficulty, req.storyModeUnique, req.storyModeIndex);
                int runs = Math.Max((int)req.mopupCount, 0);
                if (s.Avatar != null && detail != null && runs > 0 && ClearRank(s.Avatar, req.difficulty, req.storyModeUnique, req.storyModeIndex) != 0)
                {
                    long ap = ActionPower(s.Avatar);
                    int gold = req.useGold ? runs * CommonConstant("WAR_MOPUP_GOLD") : 0;
                    if (ap < (long)detail.costAP * runs)
                        ack.i32Result = SWEEP_NOT_ENOUGH_ACTIONPOWER;
                    else if (gold > 0 && ItemNum(s.Avatar, GOLD_UNIQUE) < gold)
                        ack.i32Result = (int)eStoryModeResult.NOT_ENOUGH_GOLD;
                    else
                    {
                        s.Avatar.ActionPower = ap - (long)detail.costAP * runs;
                        if (gold > 0)
                            given.Add(AddItem(s.Avatar, GOLD_UNIQUE, -gold));
                        StoryFight sweep = new StoryFight { Difficulty = req.difficulty, Unique = req.storyModeUnique, Index = req.storyModeIndex };
                        int[] counts = new int[ack.rewardCounts.Length];
                        for (int run = 0; run < runs; run++)
                            foreach (short card in DealCards(s.Avatar, sweep).Take(req.useGold ? STORY_CARDS : STORY_FREE_CARDS))
                                counts[card]++;
                        for (short i = 0; i < counts.Length; i++)
                        {
                            if (counts[i] == 0)
                                continue;
                            ack.rewardIndexes[i] = i;
                            ack.rewardCounts[i] = counts[i];
                            given.AddRange(GiveStoryReward(s.Avatar, sweep, i, counts[i]));
                        }
                        State.Save();
                        ack.i32Result = SWEEP_OK;
                        Log("{0} swept mission {1}-{2} {3} times", s.Avatar.Name, req.storyModeUnique, req.storyModeIndex, runs);
                        SendActionPower(link, s.Avatar);
                    }
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_CHAR_STORYMODE_SWEEP_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });
        }

        /// <summary>Everything the avatar's challenges and stories hold, as it enters.</summary>
        void SendStory(GameLink link, Avatar avatar)
        {
            SendChallenges(link, avatar, Challenges(avatar));
            link.Send(ePACKET_ID.GS_CHAR_STORYMODE_INFO_NFY, new GS_CHAR_STORYMODE_INFO_NFY { i32Count = avatar.Stories.Count },
                avatar.Stories.Select(r => (object)StoryInfo(r)).ToArray());
            SendActionPower(link, avatar);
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

        /// <summary>
        /// A story battle: the mission must be playable and the generals the avatar's; the fight is
        /// resolved as the colosseum's, a win kept in the story's record, and the cards dealt.
        /// </summary>
        void StoryBattle(GameLink link, Session s, GS_CHAR_STORYMODE_BATTLE_REQ req)
        {
            GS_CHAR_STORYMODE_BATTLE_ACK ack = new GS_CHAR_STORYMODE_BATTLE_ACK { difficulty = req.difficulty, unique = req.unique, index = req.index };
            StoryModeDifficultyDetailTable detail = StoryDetail(req.difficulty, req.unique, req.index);
            General[] team = s.Avatar == null ? new General[TEAM_SIZE] : req.gid.Select(id => id > 0 ? GeneralsOf(s.Avatar).FirstOrDefault(g => g.ID == id) : null).ToArray();
            bool replay = s.Avatar != null && ClearRank(s.Avatar, req.difficulty, req.unique, req.index) != 0;
            if (s.Avatar == null || detail == null)
                ack.i32Result = (int)eStoryModeResult.CHECK_VALDATEC_VALUE;
            else if (!Playable(s.Avatar, req.difficulty, req.unique, req.index))
                ack.i32Result = (int)eStoryModeResult.CHECK_PREVIOUS_MISSION;
            else if (team.All(g => g == null) || req.gid.Any(id => id > 0 && team.All(g => g?.ID != id)))
                ack.i32Result = (int)eStoryModeResult.NOT_VALID_GENERAL;
            else if (replay && ActionPower(s.Avatar) < detail.costAP)
                ack.i32Result = (int)eStoryModeResult.FAILED_ETC;
            if (ack.i32Result != (int)eStoryModeResult.SUCCESS)
            {
                Log("story battle {0}-{1} refused: {2}", req.unique, req.index, (eStoryModeResult)ack.i32Result);
                link.Send(ePACKET_ID.GS_CHAR_STORYMODE_BATTLE_ACK, ack);
                return;
            }

            General boss = new General { Kind = (int)detail.bossKind, Level = 1 };
            General[] enemies = new General[TEAM_SIZE];
            enemies[0] = boss;
            Fight fight = ResolveFight(team, enemies);
            bool win = fight.WinSide == 0 && fight.Result.battleResult == (short)eStoryModeResult.SUCCESS;
            if (replay)
                s.Avatar.ActionPower = ActionPower(s.Avatar) - detail.costAP;
            StoryRecord record = StoryRecordOf(s.Avatar, req.unique);
            if (win)
            {
                int rank = StoryRank(req.difficulty, fight.ClearTime);
                int old = ClearRank(s.Avatar, req.difficulty, req.unique, req.index);
                if (old == 0 || rank < old)
                    SetClearRank(record, req.difficulty, req.index, rank);
                int shift = (req.difficulty - 1) * 2;
                if (req.index == StoryMissions(req.unique) - 1 && ((record.PassStep >> shift) & 3) == 0)
                    record.PassStep = (short)(record.PassStep | (1 << shift));
            }
            s.Avatar.StoryFight = new StoryFight { Difficulty = req.difficulty, Unique = req.unique, Index = req.index };
            if (win)
                s.Avatar.StoryFight.Cards = DealCards(s.Avatar, s.Avatar.StoryFight).Take(STORY_CARDS).ToList();
            State.Save();
            Log("{0} fought story mission {1}-{2}: {3} in {4} attacks over {5} s", s.Avatar.Name, req.unique, req.index, win ? "won" : "lost", fight.Attacks.Count, fight.ClearTime);

            ack.stBattleInfo = BattleInfo(team, enemies);
            ack.stResultInfo = fight.Result;
            for (int i = 0; i < ack.rewards.Length; i++)
                ack.rewards[i] = i < s.Avatar.StoryFight.Cards.Count ? s.Avatar.StoryFight.Cards[i] : (short)0;
            ack.info = StoryInfo(record);
            ack.i32AttackCount = fight.Attacks.Count;
            link.Send(ePACKET_ID.GS_CHAR_STORYMODE_BATTLE_ACK, ack, fight.Attacks.Cast<object>().ToArray());
            WoundInFight(link, s.Avatar, team, fight);
            if (replay)
                SendActionPower(link, s.Avatar);
            if (win)
            {
                Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.STORYMODE_CLEAR, req.unique, req.index + 1, true);
                Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.STORYMODE_CLEAR_COUNT, req.unique, 1);
            }
        }

        /// <summary>The mission's reward table indexes that hold an item, in a random order.</summary>
        List<short> DealCards(Avatar avatar, StoryFight fight)
        {
            StoryModeRewardTable reward = StoryReward(fight);
            List<short> cards = reward == null ? new List<short>() : Enumerable.Range(0, StoryModeRewardTable.REWARD_NUM)
                .Where(i => reward.rewardInfos[i].itemUnique > 0).Select(i => (short)i).ToList();
            lock (m_Random)
                return cards.OrderBy(c => m_Random.Next()).ToList();
        }

        /// <summary>A reward card's item of the mission's reward table, as many times as given.</summary>
        IEnumerable<Item> GiveStoryReward(Avatar avatar, StoryFight fight, short card, int times)
        {
            StoryModeRewardTable.RewardInfo info = StoryReward(fight)?.rewardInfos[card];
            if (info == null || info.itemUnique <= 0)
                return Enumerable.Empty<Item>();
            return new[] { AddItem(avatar, info.itemUnique, (int)info.itemNum * times) };
        }

        StoryModeRewardTable StoryReward(StoryFight fight)
        {
            StoryModeDifficultyDetailTable detail = StoryDetail(fight.Difficulty, fight.Unique, fight.Index);
            return detail == null ? null : Table("storymode/storymode_reward", row => { StoryModeRewardTable t = new StoryModeRewardTable(); t.SetData(row); return t; })
                .FirstOrDefault(t => t.unique == detail.normalRewardUnique);
        }

        StoryModeDifficultyDetailTable StoryDetail(short difficulty, int unique, short index) =>
            Table("storymode/storymode_detail", row => { StoryModeDifficultyDetailTable t = new StoryModeDifficultyDetailTable(); t.SetData(row); return t; })
                .FirstOrDefault(t => t.difficulty == difficulty && t.unique == unique && t.index == index);

        List<StoryModeTable> StoryMissionsOf(int unique) =>
            Table("storymode/storymode_info", row => { StoryModeTable t = new StoryModeTable(); t.SetData(row); return t; }).Where(t => t.unique == unique).ToList();

        int StoryMissions(int unique) => StoryMissionsOf(unique).Count;

        /// <summary>
        /// A mission is playable when the one before it is cleared; a story's first when the story
        /// before it is cleared to its last mission, or it has none.
        /// </summary>
        bool Playable(Avatar avatar, short difficulty, int unique, short index)
        {
            List<StoryModeTable> missions = StoryMissionsOf(unique);
            if (index < 0 || index >= missions.Count)
                return false;
            if (index > 0)
                return ClearRank(avatar, difficulty, unique, (short)(index - 1)) != 0;
            int pre = missions[0].preUnique;
            return pre <= 0 || ClearRank(avatar, difficulty, pre, (short)(StoryMissions(pre) - 1)) != 0;
        }

        /// <summary>The mission's clear rank (1 S .. 4 C) as the client reads it, 0 not cleared.</summary>
        static int ClearRank(Avatar avatar, short difficulty, int unique, short index)
        {
            StoryRecord record = avatar.Stories.FirstOrDefault(r => r.Unique == unique);
            if (record == null || index < 0)
                return 0;
            long bits = difficulty == 1 ? record.EachPassInfo : record.EachPassInfoExpand;
            int shift = (difficulty == 1 ? 0 : (difficulty - 2) * 15) + index * 3;
            int rank = (int)((bits >> shift) & 7);
            return rank >= 5 ? 0 : rank;
        }

        static void SetClearRank(StoryRecord record, short difficulty, short index, int rank)
        {
            int shift = (difficulty == 1 ? 0 : (difficulty - 2) * 15) + index * 3;
            long mask = ~(7L << shift), value = (long)rank << shift;
            if (difficulty == 1)
                record.EachPassInfo = (record.EachPassInfo & mask) | value;
            else
                record.EachPassInfoExpand = (record.EachPassInfoExpand & mask) | value;
        }

        /// <summary>The rank of a clear time: the first of storymode_rank's times (S to C) it is within, C past them.</summary>
        int StoryRank(short difficulty, short clearTime)
        {
            StoryModeRankTable rank = Table("storymode/storymode_rank", row => { StoryModeRankTable t = new StoryModeRankTable(); t.SetData(row); return t; })
                .FirstOrDefault(t => t.difficulty == difficulty);
            if (rank == null)
                return StoryModeManager.RANK_NUM;
            for (int i = 0; i < rank.rankTime.Length; i++)
                if (clearTime <= rank.rankTime[i])
                    return i + 1;
            return StoryModeManager.RANK_NUM;
        }

        static StoryRecord StoryRecordOf(Avatar avatar, int unique)
        {
            StoryRecord record = avatar.Stories.FirstOrDefault(r => r.Unique == unique);
            if (record == null)
            {
                record = new StoryRecord { Unique = unique };
                avatar.Stories.Add(record);
            }
            return record;
        }

        static StoryMode_User_Info StoryInfo(StoryRecord r) =>
            new StoryMode_User_Info { unique = r.Unique, eachPassInfo = r.EachPassInfo, eachPassInfoExpand = r.EachPassInfoExpand, passStep = r.PassStep };

        /// <summary>The avatar's action power, ACTION_MAX until it spends some.</summary>
        long ActionPower(Avatar avatar)
        {
            if (avatar.ActionPower < 0)
                avatar.ActionPower = CommonConstant("ACTION_MAX");
            return avatar.ActionPower;
        }

        void SendActionPower(GameLink link, Avatar avatar) =>
            link.Send(ePACKET_ID.GS_NEW_ACTIONPOWER_UPDATE_NFY, new GS_NEW_ACTIONPOWER_UPDATE_NFY { i64ActionPower = ActionPower(avatar) });
    }
}
