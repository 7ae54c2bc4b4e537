// Stand-in for the game's servers: the colosseum and its fights. An avatar joins the ranking
// when it sets its team of five generals; it is shown the rankers above it and others, picks one
// and sees its team, asks for the fight (both teams), then reports it: the stand-in resolves the
// fight from the two teams' generals and the game's tables (general_info's abilities at the
// general's level, battle_constant's formula values), keeps the result (counts, ranks swapped on
// a win over a better rank, both sides' history) and answers with the attack list the battle
// window plays and five reward cards from pvp_battle_reward, of which the avatar takes two free
// and more for gold (storymode_gold_cost). Fights a day: common_constant's TOTAL_PVP_BATTLE_CNT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using ValtaNix;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const int TEAM_SIZE = 5;
        const int GOLD_UNIQUE = 700001;
        // A fight still going after this many seconds ends as over time (the battle window shows three digits).
        const float FIGHT_TIME_LIMIT = 999f;
        // The battle_constant rows of the fight's formula.
        const int MIN_ATTACK_LEVEL_VALUE = 177, MAX_ATTACK_LEVEL_VALUE = 178, DEF_LEVEL_VALUE = 179;
        const int MIN_ATTACK_STRINT_VALUE = 181, MAX_ATTACK_STRINT_VALUE = 182, DEF_STR_VALUE = 183;
        const int HP_CMD_VALUE = 185, HP_LEVEL_VALUE = 186, CHAR_TURN_INTERVAL = 194;

        void OnBattle()
        {
            OnEmpty(ePACKET_ID.GS_COLOSSEUM_INFO_GET_REQ, (link, s) =>
            {
                GS_COLOSSEUM_INFO_GET_ACK ack = new GS_COLOSSEUM_INFO_GET_ACK();
                if (s.Avatar != null)
                {
                    Colosseum c = ColosseumOf(s.Avatar);
                    ack.i32Ranking = RankOf(s.Avatar.CID);
                    ack.i32TotalRanking = State.ColosseumRanking.Count;
                    ack.i32WeeklyRanking = ack.i32Ranking;
                    ack.i32BattleCnt = c.BattleCnt;
                    ack.i32StaticBattleCnt = c.StaticBattleCnt;
                    ack.i32WinCount = c.WinCnt;
                    ack.i32WorshipCount = CommonConstant("WORSHIP_CNT");
                }
                link.Send(ePACKET_ID.GS_COLOSSEUM_INFO_GET_ACK, ack, TeamDetail(s.Avatar).Cast<object>().ToArray());
            });

            On<GS_COLOSSEUM_GENERAL_SET_REQ>(ePACKET_ID.GS_COLOSSEUM_GENERAL_SET_REQ, (link, s, req) =>
            {
                GS_COLOSSEUM_GENERAL_SET_ACK ack = new GS_COLOSSEUM_GENERAL_SET_ACK { i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED };
                long[] ids = req.i64GeneralID;
                bool valid = s.Avatar != null && ids.Length == TEAM_SIZE && ids.Distinct().Count() == TEAM_SIZE
                    && ids.All(id => GeneralsOf(s.Avatar).Any(g => g.ID == id));
                if (valid)
                {
                    ColosseumOf(s.Avatar).Team = ids.ToArray();
                    if (!State.ColosseumRanking.Contains(s.Avatar.CID))
                        State.ColosseumRanking.Add(s.Avatar.CID);
                    State.Save();
                    ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS;
                    ack.stGeneralInfo = TeamDetail(s.Avatar);
                }
                link.Send(ePACKET_ID.GS_COLOSSEUM_GENERAL_SET_ACK, ack);
            });

            OnEmpty(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_REQ, (link, s) =>
            {
                List<Avatar> rankers = new List<Avatar>(), others = new List<Avatar>();
                if (s.Avatar != null)
                    Enemies(s.Avatar, rankers, others);
                GS_COLOSSEUM_ENEMYINFO_GET_ACK ack = new GS_COLOSSEUM_ENEMYINFO_GET_ACK { i32RankerCount = rankers.Count, i32RandomCount = others.Count };
                link.Send(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_GET_ACK, ack, rankers.Concat(others).Select(EnemyInfo).Cast<object>().ToArray());
            });

            On<GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ>(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ, (link, s, req) =>
            {
                Avatar enemy = RankedAvatar(req.i64TargetCID);
                GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK ack = new GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK { i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_NOENEMY };
                if (s.Avatar != null && enemy != null && enemy != s.Avatar)
                {
                    ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS;
                    ack.stEnemyInfo.i64CID = enemy.CID;
                    ack.stEnemyInfo.i32Ranking = RankOf(enemy.CID);
                    ack.stEnemyInfo.i32PortraitKind = enemy.CharKind;
                    Fill(ack.stEnemyInfo.szCharName, enemy.Name);
                    ack.stGeneralInfo = TeamDetail(enemy);
                }
                link.Send(ePACKET_ID.GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_ACK, ack);
            });

            On<GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ>(ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ, (link, s, req) =>
            {
                GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK ack = new GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK { i64TargetCID = req.i64TargetCID };
                Avatar enemy = RankedAvatar(req.i64TargetCID);
                ack.i32Result = (int)FightRefusal(s.Avatar, enemy);
                if (ack.i32Result == (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
                {
                    ColosseumOf(s.Avatar).TargetCID = enemy.CID;
                    State.Save();
                    ack.stBattleInfo = BattleInfo(Team(s.Avatar), Team(enemy));
                }
                else
                    Log("{0}'s fight with {1}: refused ({2})", s.Avatar?.Name, enemy?.Name, (E_COLOSSEUM_RESULT)ack.i32Result);
                link.Send(ePACKET_ID.GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_ACK, ack);
            });

            On<GS_COLOSSEUM_BATTLE_RESULT_SET_REQ>(ePACKET_ID.GS_COLOSSEUM_BATTLE_RESULT_SET_REQ, (link, s, req) => ColosseumFight(link, s, req));

            OnEmpty(ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARD_REQ, (link, s) =>
            {
                GS_COLOSSEUM_BATTLE_REWARD_ACK ack = new GS_COLOSSEUM_BATTLE_REWARD_ACK { i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_NODATA };
                List<Item> given = new List<Item>();
                List<ColosseumReward> left = s.Avatar == null ? new List<ColosseumReward>() : ColosseumOf(s.Avatar).Rewards.Where(r => !r.Taken).ToList();
                if (left.Count > 0)
                {
                    int taken = ColosseumOf(s.Avatar).Rewards.Count - left.Count;
                    // Two cards are free; each one more costs the gold of storymode_gold_cost's row for the cards taken.
                    int cost = taken < 2 ? 0 : GoldCost(taken);
                    if (cost > 0 && ItemNum(s.Avatar, GOLD_UNIQUE) < cost)
                        ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_REWARD_MAX;
                    else
                    {
                        ColosseumReward reward;
                        lock (m_Random)
                            reward = left[m_Random.Next(left.Count)];
                        if (cost > 0)
                            given.Add(AddItem(s.Avatar, GOLD_UNIQUE, -cost));
                        reward.Taken = true;
                        given.Add(AddItem(s.Avatar, reward.Unique, reward.Num));
                        State.Save();
                        ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS;
                        ack.i32RewardIndex = reward.Index;
                        Log("{0} took the reward card of item {1} x{2}", s.Avatar.Name, reward.Unique, reward.Num);
                    }
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARD_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });

            OnEmpty(ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARDALL_REQ, (link, s) =>
            {
                GS_COLOSSEUM_BATTLE_REWARDALL_ACK ack = new GS_COLOSSEUM_BATTLE_REWARDALL_ACK { i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_NODATA };
                List<Item> given = new List<Item>();
                List<ColosseumReward> rewards = s.Avatar == null ? new List<ColosseumReward>() : ColosseumOf(s.Avatar).Rewards;
                if (rewards.Count > 0 && rewards.All(r => !r.Taken))
                {
                    // All the cards at once cost common_constant's SP2_STORY_REWARD_COST in gold.
                    int cost = CommonConstant("SP2_STORY_REWARD_COST");
                    if (ItemNum(s.Avatar, GOLD_UNIQUE) < cost)
                        ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_REWARD_MAX;
                    else
                    {
                        if (cost > 0)
                            given.Add(AddItem(s.Avatar, GOLD_UNIQUE, -cost));
                        foreach (ColosseumReward reward in rewards)
                        {
                            reward.Taken = true;
                            given.Add(AddItem(s.Avatar, reward.Unique, reward.Num));
                        }
                        State.Save();
                        ack.i32Result = (int)E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS;
                    }
                }
                ack.i32ItemCount = given.Count;
                link.Send(ePACKET_ID.GS_COLOSSEUM_BATTLE_REWARDALL_ACK, ack, given.Select(ItemInfo).Cast<object>().ToArray());
            });

            OnEmpty(ePACKET_ID.GS_COLOSSEUM_HISTORY_LIST_GET_REQ, (link, s) =>
            {
                List<ColosseumHistory> history = s.Avatar == null ? new List<ColosseumHistory>() : ColosseumOf(s.Avatar).History;
                GS_COLOSSEUM_HISTORY_LIST_GET_ACK ack = new GS_COLOSSEUM_HISTORY_LIST_GET_ACK { i32Count = history.Count };
                link.Send(ePACKET_ID.GS_COLOSSEUM_HISTORY_LIST_GET_ACK, ack, history.Select(HistoryInfo).Cast<object>().ToArray());
            });
        }

        /// <summary>The generals the avatar holds, sent as it enters, for the windows that pick a team.</summary>
        void SendGenerals(GameLink link, Avatar avatar)
        {
            List<General> generals = GeneralsOf(avatar);
            link.Send(ePACKET_ID.GS_GENERALS_NFY, new GS_GENERALS_NFY { Cnt = generals.Count }, generals.Select(DBGeneral).Cast<object>().ToArray());
            SendSoldiers(link, avatar);
        }

        /// <summary>A request with no fields, whose body is empty.</summary>
        void OnEmpty(ePACKET_ID id, Action<GameLink, Session> handler) => m_Handlers[(int)id] = (link, s, packet) => handler(link, s);

        /// <summary>
        /// The fight whose teams were asked for, resolved and kept: the counts, the ranks (a win
        /// over a better rank swaps the two), both sides' history and the reward cards.
        /// </summary>
        void ColosseumFight(GameLink link, Session s, GS_COLOSSEUM_BATTLE_RESULT_SET_REQ req)
        {
            GS_COLOSSEUM_BATTLE_RESULT_SET_ACK ack = new GS_COLOSSEUM_BATTLE_RESULT_SET_ACK();
            Avatar enemy = RankedAvatar(req.i64TargetCID);
            E_COLOSSEUM_RESULT refusal = FightRefusal(s.Avatar, enemy);
            if (refusal == E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS && ColosseumOf(s.Avatar).TargetCID != enemy.CID)
                refusal = E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_NODATA;
            if (refusal != E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS)
            {
                ack.i32Result = (int)refusal;
                link.Send(ePACKET_ID.GS_COLOSSEUM_BATTLE_RESULT_SET_ACK, ack);
                return;
            }

            Colosseum mine = ColosseumOf(s.Avatar);
            Fight fight = ResolveFight(Team(s.Avatar), Team(enemy));
            bool win = fight.WinSide == 0;
            int before = RankOf(s.Avatar.CID), enemyBefore = RankOf(enemy.CID);
            if (win && (before == 0 || enemyBefore < before))
            {
                int at = enemyBefore - 1;
                State.ColosseumRanking.Remove(s.Avatar.CID);
                State.ColosseumRanking.Insert(at, s.Avatar.CID);
                State.ColosseumRanking.Remove(enemy.CID);
                State.ColosseumRanking.Insert(before == 0 ? at + 1 : before - 1, enemy.CID);
            }
            mine.TargetCID = 0;
            mine.BattleCnt++;
            mine.StaticBattleCnt++;
            if (win)
                mine.WinCnt++;
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            mine.History.Insert(0, new ColosseumHistory { CID = s.Avatar.CID, TargetCID = enemy.CID, BeforeRanking = before, AfterRanking = RankOf(s.Avatar.CID), Win = win, Time = now });
            ColosseumOf(enemy).History.Insert(0, new ColosseumHistory { CID = enemy.CID, TargetCID = s.Avatar.CID, BeforeRanking = enemyBefore, AfterRanking = RankOf(enemy.CID), Win = !win, Time = now });
            AddWarReport(link, s.Avatar, enemy, Team(s.Avatar), Team(enemy), fight);
            AddReplay(s.Avatar, enemy, Team(s.Avatar), Team(enemy), fight);

            // The cards of pvp_battle_reward's row for the fights fought (the highest count not above them).
            NrDataPvpBattleReward row = Table<NrDataPvpBattleReward>("pvp/pvp_battle_reward").Where(r => r.m_nBattleCnt <= mine.BattleCnt).OrderBy(r => r.m_nBattleCnt).LastOrDefault();
            mine.Rewards = row == null ? new List<ColosseumReward>() : Enumerable.Range(0, NrDataPvpBattleReward.REWARD_NUM)
                .Select(i => new ColosseumReward { Index = i, Unique = row.m_lItemUnique[i], Num = (int)row.m_nItemNum[i] }).ToList();
            State.Save();
            Log("{0} (rank {1}) fought {2} (rank {3}): {4} in {5} attacks over {6} s; now rank {7}",
                s.Avatar.Name, before, enemy.Name, enemyBefore, win ? "won" : "lost", fight.Attacks.Count, fight.ClearTime, RankOf(s.Avatar.CID));

            ack.i32Ranking = RankOf(s.Avatar.CID);
            ack.i32BattleCnt = mine.BattleCnt;
            ack.i32StaticBattleCnt = mine.StaticBattleCnt;
            ack.i32WinCount = mine.WinCnt;
            ack.i32AttackCount = fight.Attacks.Count;
            ack.stResultInfo = fight.Result;
            for (int i = 0; i < mine.Rewards.Count && i < ack.stRewardInfo.Length; i++)
                ack.stRewardInfo[i] = new COLOSSEUM_BATTLE_REWARD_INFO { i32ItemIndex = mine.Rewards[i].Index, i64ItemUnique = mine.Rewards[i].Unique, i32ItemNum = mine.Rewards[i].Num };
            link.Send(ePACKET_ID.GS_COLOSSEUM_BATTLE_RESULT_SET_ACK, ack, fight.Attacks.Cast<object>().ToArray());
        }

        /// <summary>Why the avatar may not fight the enemy, or success.</summary>
        E_COLOSSEUM_RESULT FightRefusal(Avatar avatar, Avatar enemy)
        {
            if (avatar == null)
                return E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED;
            if (Team(avatar).Any(g => g == null))
                return E_COLOSSEUM_RESULT.RESULT_FAIL_ENTRY;
            if (enemy == null || enemy == avatar || Team(enemy).All(g => g == null))
                return E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_NOENEMY;
            if (ColosseumOf(avatar).BattleCnt >= CommonConstant("TOTAL_PVP_BATTLE_CNT"))
                return E_COLOSSEUM_RESULT.E_COLO_RESULT_FAILED_BATTLE_CNT_OVER;
            return E_COLOSSEUM_RESULT.E_COLO_RESULT_SUCCESS;
        }

        /// <summary>The avatar's colosseum, its day's fight count started again on a new day.</summary>
        static Colosseum ColosseumOf(Avatar avatar)
        {
            if (avatar.Colosseum.BattleDay != Today())
            {
                avatar.Colosseum.BattleDay = Today();
                avatar.Colosseum.BattleCnt = 0;
            }
            return avatar.Colosseum;
        }

        /// <summary>The avatar's rank, 1 the first; 0 when it has not joined the ranking.</summary>
        int RankOf(long cid) => State.ColosseumRanking.IndexOf(cid) + 1;

        Avatar RankedAvatar(long cid) =>
            State.ColosseumRanking.Contains(cid) ? State.Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => c.CID == cid) : null;

        /// <summary>
        /// The enemies shown: the three ranked nearest above the avatar (the last three when it is
        /// not ranked), then up to five in all from the other ranked avatars, picked at random.
        /// </summary>
        void Enemies(Avatar avatar, List<Avatar> rankers, List<Avatar> others)
        {
            List<Avatar> ranked = State.ColosseumRanking.Select(RankedAvatar).Where(a => a != null && a != avatar).ToList();
            int rank = RankOf(avatar.CID);
            List<Avatar> above = ranked.Where(a => rank == 0 || RankOf(a.CID) < rank).ToList();
            rankers.AddRange(above.Skip(Math.Max(above.Count - 3, 0)));
            List<Avatar> rest = ranked.Except(rankers).ToList();
            lock (m_Random)
                others.AddRange(rest.OrderBy(a => m_Random.Next()).Take(TEAM_SIZE - rankers.Count));
        }

        COLOSSEUM_ENEMY_INFO EnemyInfo(Avatar enemy)
        {
            COLOSSEUM_ENEMY_INFO info = new COLOSSEUM_ENEMY_INFO
            {
                i64CID = enemy.CID,
                i32Ranking = RankOf(enemy.CID),
                i32PortraitKind = enemy.CharKind,
                i32GeneralBP = TeamDetail(enemy).Sum(g => g.i32GeneralBP),
            };
            Fill(info.szCharName, enemy.Name);
            return info;
        }

        COLOSSUM_HISTORY_INFO HistoryInfo(ColosseumHistory h)
        {
            Avatar me = State.Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => c.CID == h.CID);
            Avatar target = State.Accounts.SelectMany(a => a.Avatars).FirstOrDefault(c => c.CID == h.TargetCID);
            COLOSSUM_HISTORY_INFO info = new COLOSSUM_HISTORY_INFO
            {
                i64CID = h.CID,
                i64TargetCID = h.TargetCID,
                i32BeforeRanking = h.BeforeRanking,
                i32AfterRanking = h.AfterRanking,
                ui8Iswin = (byte)(h.Win ? 1 : 0),
                i64BattleTime = h.Time,
                i32PortraitKind = me?.CharKind ?? 0,
                i32TargetPortraitKind = target?.CharKind ?? 0,
            };
            Fill(info.szCharName, me?.Name ?? string.Empty);
            Fill(info.szTargetCharName, target?.Name ?? string.Empty);
            return info;
        }

        /// <summary>
        /// The generals an avatar holds; one that holds none yet starts with one general of each
        /// kind general_info shows, at the level of its row.
        /// </summary>
        List<General> GeneralsOf(Avatar avatar)
        {
            if (avatar.Generals.Count == 0)
            {
                foreach (General_Info_Data row in Table<General_Info_Data>("char/general_info").Where(r => r.Show != 0).GroupBy(r => r.CHARKIND).Select(g => g.First()))
                    avatar.Generals.Add(new General { ID = State.NextGeneralID++, Kind = row.CHARKIND, Level = Math.Max(row.LV, 1), Grade = row.Grade, Position = avatar.Generals.Count + 1 });
                State.Save();
            }
            return avatar.Generals;
        }

        static NrGeneral.DB_General DBGeneral(General g)
        {
            NrGeneral.DB_General db = new NrGeneral.DB_General { m_lID = g.ID };
            db.m_cGeneral.m_nCharKind = g.Kind;
            db.m_cGeneral.m_byActive = 1;
            db.m_cGeneral.m_shBattlePos = (short)g.Position;
            db.m_cStats.m_nLevel = g.Level;
            db.m_cStats.m_nGrade = g.Grade;
            db.m_cStats.m_lExp = g.Exp;
            db.m_cStats.m_EvolutioneExp = g.EvolutionExp;
            db.m_cSkill.m_nSkillLevel = g.SkillLevel;
            db.m_cSkill.m_nPassiveLevel = g.PassiveLevel;
            for (int i = 0; i < g.SubGenerals.Length && i < db.m_cGeneral.m_lSubGeneralID.Length; i++)
                db.m_cGeneral.m_lSubGeneralID[i] = g.SubGenerals[i];
            return db;
        }

        /// <summary>The avatar's team, a general for each slot (null for an empty one).</summary>
        General[] Team(Avatar avatar) =>
            ColosseumOf(avatar).Team.Select(id => id > 0 ? GeneralsOf(avatar).FirstOrDefault(g => g.ID == id) : null).ToArray();

        COLOSSEUM_GENERAL_DETAIL_INFO[] TeamDetail(Avatar avatar) =>
            (avatar == null ? new General[TEAM_SIZE] : Team(avatar)).Select(g => g == null ? new COLOSSEUM_GENERAL_DETAIL_INFO() : new COLOSSEUM_GENERAL_DETAIL_INFO
            {
                i64GeneralID = g.ID,
                i32GeneralKind = g.Kind,
                i32GeneralLevel = g.Level,
                i32GeneralGrade = g.Grade,
                i32GeneralBP = CombatPower(g),
            }).ToArray();

        /// <summary>A general's abilities weighted by battle_constant's BP rates 13 to 16, as the client weighs them.</summary>
        int CombatPower(General g)
        {
            General_Info_Data stat = Ability(g);
            return (int)((long)(stat.CMD * BattleConstant(13)) + (long)(stat.STR * BattleConstant(14)) + (long)(stat.INT * BattleConstant(15)) + (long)(stat.POL * BattleConstant(16)));
        }

        /// <summary>The general's row of general_info at its level (its kind's nearest lower level), or else a monster's own (MonsterAbility).</summary>
        General_Info_Data Ability(General g) =>
            Table<General_Info_Data>("char/general_info").Where(r => r.CHARKIND == g.Kind && r.LV <= g.Level).OrderBy(r => r.LV).LastOrDefault() ?? MonsterAbility(g);

        COLOSSEUM_BATTLE_INFO BattleInfo(General[] a, General[] b)
        {
            COLOSSEUM_BATTLE_INFO info = new COLOSSEUM_BATTLE_INFO();
            General[] all = a.Concat(b).ToArray();
            for (int i = 0; i < all.Length && i < info.bGeneralSet.Length; i++)
            {
                if (all[i] == null)
                    continue;
                General_Info_Data stat = Ability(all[i]);
                info.bGeneralSet[i] = true;
                info.i32GeneralKind[i] = all[i].Kind;
                info.i32General_CMD[i] = (int)stat.CMD;
                info.i32General_STR[i] = (int)stat.STR;
                info.i32General_INT[i] = (int)stat.INT;
                info.i32General_POW[i] = (int)stat.POL;
            }
            return info;
        }

        /// <summary>A fight as resolved: its result and the attack list, in time order.</summary>
        sealed class Fight
        {
            public COLOSSEUM_BATTLE_RESULT_INFO Result = new COLOSSEUM_BATTLE_RESULT_INFO();
            public List<StoryMode_AttackInfo> Attacks = new List<StoryMode_AttackInfo>();
            public int WinSide;
            public short ClearTime;
        }

        sealed class Fighter
        {
            public int Slot, HP, MaxHP, MinDamage, MaxDamage, Defense;
            public float AP, Next;
        }

        /// <summary>
        /// Two teams of five (slots 0-4 and 5-9) fight until one is beaten: each general's turn
        /// comes every CHAR_TURN_INTERVAL seconds (the first turns together, in slot order), and
        /// it strikes the first enemy standing for a roll between its least and most damage less
        /// the target's defence (at least 1; no more than the target's hit points), as the battle
        /// window applies it. Hit points, damage and defence come from the general's abilities
        /// and level and battle_constant's HP, attack and defence values.
        /// </summary>
        Fight ResolveFight(General[] a, General[] b)
        {
            Fight fight = new Fight();
            List<Fighter> fighters = new List<Fighter>();
            General[] all = a.Concat(b).ToArray();
            float turn = Math.Max(BattleConstant(CHAR_TURN_INTERVAL), 0.1f);
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i] == null)
                    continue;
                General_Info_Data stat = Ability(all[i]);
                int level = all[i].Level;
                Fighter f = new Fighter
                {
                    Slot = i,
                    MaxHP = Math.Max(1, (int)(stat.CMD * BattleConstant(HP_CMD_VALUE) + level * BattleConstant(HP_LEVEL_VALUE))),
                    MinDamage = (int)(stat.STR * BattleConstant(MIN_ATTACK_STRINT_VALUE) + level * BattleConstant(MIN_ATTACK_LEVEL_VALUE)),
                    MaxDamage = (int)(stat.STR * BattleConstant(MAX_ATTACK_STRINT_VALUE) + level * BattleConstant(MAX_ATTACK_LEVEL_VALUE)),
                    Defense = (int)(stat.STR * BattleConstant(DEF_STR_VALUE) + level * BattleConstant(DEF_LEVEL_VALUE)),
                    AP = turn,
                };
                f.HP = f.MaxHP;
                fighters.Add(f);
                fight.Result.hp[i] = f.MaxHP;
                fight.Result.ap[i] = f.AP;
            }

            bool Beaten(int side) => fighters.Where(f => f.Slot / TEAM_SIZE == side).All(f => f.HP <= 0);
            float time = 0f;
            bool overTime = false;
            while (!Beaten(0) && !Beaten(1))
            {
                Fighter offense = fighters.Where(f => f.HP > 0).OrderBy(f => f.Next).ThenBy(f => f.Slot).First();
                time = offense.Next;
                if (time > FIGHT_TIME_LIMIT)
                {
                    overTime = true;
                    break;
                }
                Fighter target = fighters.Where(f => f.HP > 0 && f.Slot / TEAM_SIZE != offense.Slot / TEAM_SIZE).OrderBy(f => f.Slot).First();
                int roll;
                lock (m_Random)
                    roll = m_Random.Next(Math.Min(offense.MinDamage, offense.MaxDamage), Math.Max(offense.MinDamage, offense.MaxDamage) + 1);
                int value = Math.Max(1, roll - target.Defense);
                target.HP -= Math.Min(target.HP, value);
                fight.Attacks.Add(new StoryMode_AttackInfo
                {
                    offenseID = (short)offense.Slot,
                    allyTargetID = -1,
                    enemyTargetID = unchecked((long)(0xFFFFFFFFFFFFFF00UL | (ulong)target.Slot)),
                    magicKind = 0,
                    value = value,
                    attackTime = time,
                    turnEnd = true,
                });
                offense.Next += offense.AP;
            }

            if (overTime)
            {
                // The side with more of its hit points left wins a fight that ran out of time.
                float Left(int side) => fighters.Where(f => f.Slot / TEAM_SIZE == side).Sum(f => f.HP) / (float)Math.Max(1, fighters.Where(f => f.Slot / TEAM_SIZE == side).Sum(f => f.MaxHP));
                fight.WinSide = Left(0) >= Left(1) ? 0 : 1;
                fight.Result.battleResult = (short)eStoryModeResult.BATTLE_OVER_TIME;
            }
            else
            {
                fight.WinSide = Beaten(1) ? 0 : 1;
                fight.Result.battleResult = (short)eStoryModeResult.SUCCESS;
            }
            fight.ClearTime = (short)Math.Ceiling(time);
            fight.Result.winSide = (short)fight.WinSide;
            fight.Result.clearTime = fight.ClearTime;
            fight.Result.attackCount = (short)fight.Attacks.Count;
            return fight;
        }

        int ItemNum(Avatar avatar, long unique) => avatar.Items.Where(i => i.Unique == unique && i.GeneralID == 0).Sum(i => i.Count);

        /// <summary>The gold one more reward card costs after a number taken: storymode_gold_cost's row for the highest count not above it.</summary>
        int GoldCost(int taken)
        {
            int gold = 0;
            foreach (NDataReader.Row row in TableRows("storymode/storymode_gold_cost").OrderBy(r => int.Parse(r.GetColumn(0))))
            {
                row.GetColumn(0, out int count);
                if (count > taken)
                    break;
                row.GetColumn(1, out gold);
            }
            return gold;
        }

        float BattleConstant(int id)
        {
            BATTLE_CONSTANT row = Table<BATTLE_CONSTANT>("battle_constant").FirstOrDefault(r => r.CONSTANT_IDX == id);
            float.TryParse(row?.VALUE, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float value);
            return value;
        }

        /// <summary>A table of the client's data folder, each row read by the game's own row class.</summary>
        IEnumerable<T> Table<T>(string path) where T : NrTableData, new() =>
            TableRows(path).Select(r =>
            {
                T data = new T();
                data.SetData(r);
                return data;
            });

        IEnumerable<NDataReader.Row> TableRows(string path)
        {
            NDataReader reader = new NDataReader();
            string file = Path.Combine(m_Server.DataFolder ?? string.Empty, "xml", "customserialize", path + ".valdatec");
            if (!reader.Load(file) || !reader.BeginSection("Table"))
                return Enumerable.Empty<NDataReader.Row>();
            return reader.Cast<NDataReader.Row>().ToList();
        }
    }
}
