// Stand-in for the game's servers: the avatar's quests. It keeps the quests the avatar has accepted
// (with their conditions' counts) and a record of each quest group it has turned a quest of in (the
// last one, so the quests up to it in the group's order are done), sends them when the territory is
// entered (GS_CURRENT_QUEST_NFY, GS_COMPLETED_QUEST_NFY) and answers from them and the game's quest
// tables (quest/quest, quest/quest_reward, read by the client's own row classes): a quest is accepted
// when the avatar's level, its previous quest and a free slot allow it; a counter the client counts
// (GS_QUEST_UPDATE_PARAMVAL_REQ) and one the stand-in counts as the other jobs' requests do what a
// condition asks (CountQuest: an item used) rise by one up to the count asked for and are told
// (GS_QUEST_PARAM_UPDATE_NFY); a quest whose counts are all reached is turned in, its reward (gold and
// items) given to the avatar and sent after the answer's head as the items changed; one given up is
// dropped. A request refused is answered with the result whose Notify text the client shows.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const int QUEST_OK = 0;
        // The answers' results for a refused request, each the key of its Notify text.
        const int QUEST_NOT_ACCEPTABLE = 2010;
        const int QUEST_NOT_DONE = 2011;
        const int QUEST_NOT_UNDER_WAY = 2012;
        // A quest list holds this many quests under way (USER_CURRENT_QUEST_MAX).
        const int QUEST_SLOTS = 10;

        void OnQuests()
        {
            // The territory's first frame (the content limits answer it too) brings the avatar's quests.
            Action<GameLink, Session, NkDeserializePacket> entered = m_Handlers.TryGetValue((int)ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY, out var before) ? before : null;
            m_Handlers[(int)ePACKET_ID.GAME_GS_ENTER_TERRITORY_NFY] = (link, s, packet) =>
            {
                entered?.Invoke(link, s, packet);
                if (s.Avatar != null)
                    SendQuests(link, s.Avatar);
            };

            On<GS_QUEST_ACCECPT_REQ>(ePACKET_ID.GS_QUEST_ACCECPT_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                string unique = TKString.NEWString(req.strQuestUnique);
                int grade = Math.Max(req.i32Grade, 1);
                QUEST_COMMON quest = Quest(unique);
                GS_QUEST_ACCECPT_ACK ack = new GS_QUEST_ACCECPT_ACK { Result = QUEST_NOT_ACCEPTABLE, i32Grade = grade };
                TKString.StringChar(unique, ref ack.strQuestUnique);
                if (quest != null && Acceptable(avatar, quest, grade))
                {
                    QuestProgress progress = new QuestProgress { Unique = unique, Group = quest.i32QuestGroupUnique, Grade = grade, Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                    avatar.Quests.Add(progress);
                    State.Save();
                    Log("avatar {0} accepted quest {1}", avatar.CID, unique);
                    ack.Result = QUEST_OK;
                    ack.i32QuestGroupUnique = progress.Group;
                    ack.i64Time = progress.Time;
                }
                else
                    Log("quest {0} is not one avatar {1} can accept: refused", unique, avatar.CID);
                link.Send(ePACKET_ID.GS_QUEST_ACCECPT_ACK, ack);
            });

            // A counter the client counts (QUESTCODE_ kinds whose IsServerCheck is false).
            On<GS_QUEST_UPDATE_PARAMVAL_REQ>(ePACKET_ID.GS_QUEST_UPDATE_PARAMVAL_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                CountQuest(link, avatar, req.i32QuestCode, req.i64Param, 1);
            });

            On<GS_QUEST_COMPLETE_REQ>(ePACKET_ID.GS_QUEST_COMPLETE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                CompleteQuest(link, avatar, TKString.NEWString(req.strQuestUnique), string.Empty);
            });

            On<GS_QUEST_COMPLETE_ACCEPT_REQ>(ePACKET_ID.GS_QUEST_COMPLETE_ACCEPT_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                CompleteQuest(link, avatar, TKString.NEWString(req.strQuestUnique), TKString.NEWString(req.strQuestUniqueAccept));
            });

            On<GS_QUEST_CANCLE_REQ>(ePACKET_ID.GS_QUEST_CANCLE_REQ, (link, s, req) =>
            {
                Avatar avatar = s.Avatar ?? throw new UnansweredException("no avatar entered");
                string unique = TKString.NEWString(req.strQuestUnique);
                QuestProgress progress = avatar.Quests.FirstOrDefault(q => q.Unique == unique);
                GS_QUEST_CANCLE_ACK ack = new GS_QUEST_CANCLE_ACK { Result = progress != null ? QUEST_OK : QUEST_NOT_UNDER_WAY };
                TKString.StringChar(unique, ref ack.strQuestUnique);
                if (progress != null)
                {
                    avatar.Quests.Remove(progress);
                    State.Save();
                    Log("avatar {0} gave up quest {1}", avatar.CID, unique);
                }
                link.Send(ePACKET_ID.GS_QUEST_CANCLE_ACK, ack);
            });
        }

        /// <summary>The avatar's quests under way and its groups' records, as the client loads them.</summary>
        void SendQuests(GameLink link, Avatar avatar)
        {
            link.Send(ePACKET_ID.GS_CURRENT_QUEST_NFY, new GS_CURRENT_QUEST_NFY { i8QuestCount = (byte)avatar.Quests.Count },
                avatar.Quests.Select(q => (object)new USER_CURRENT_QUEST_INFO_PACKET
                {
                    strQuestUnique = q.Unique,
                    i32QuestGroupUnique = q.Group,
                    i64ParamVal = (long[])q.Counts.Clone(),
                    i32Grade = q.Grade,
                    i64QuestTime = q.Time,
                }).ToArray());
            link.Send(ePACKET_ID.GS_COMPLETED_QUEST_NFY, new GS_COMPLETED_QUEST_NFY { i8QuestCount = (byte)avatar.QuestGroups.Count },
                avatar.QuestGroups.Select(g => (object)new USER_QUEST_COMPLETE_INFO_PACKET
                {
                    i32GroupUnique = g.Group,
                    strLastQuestUnique = g.LastQuest,
                    i32CurrentGrade = g.CurrentGrade,
                    i32LastGrade = g.LastGrade,
                    bCleared = (byte)(g.Cleared ? 1 : 0),
                }).ToArray());
        }

        /// <summary>
        /// What the avatar did counts for each condition of its quests under way that asks for it
        /// (the code and its target), up to the count asked for; each quest counted is told.
        /// </summary>
        void CountQuest(GameLink link, Avatar avatar, int code, long param, long count)
        {
            foreach (QuestProgress progress in avatar.Quests)
            {
                QUEST_COMMON quest = Quest(progress.Unique);
                if (quest == null)
                    continue;
                bool counted = false;
                for (int i = 0; i < quest.cQuestCondition.Length && i < progress.Counts.Length; i++)
                {
                    QUEST_CONDITION condition = quest.cQuestCondition[i];
                    if (condition.i32QuestCode != code || condition.i64Param != param || progress.Counts[i] >= condition.i64ParamVal)
                        continue;
                    progress.Counts[i] = Math.Min(progress.Counts[i] + count, condition.i64ParamVal);
                    counted = true;
                }
                if (!counted)
                    continue;
                State.Save();
                Log("avatar {0}'s quest {1}: {2}", avatar.CID, progress.Unique, string.Join("/", progress.Counts));
                GS_QUEST_PARAM_UPDATE_NFY nfy = new GS_QUEST_PARAM_UPDATE_NFY
                {
                    Result = QUEST_OK,
                    i64Unique = avatar.CID,
                    i32Code = code,
                    i64ParamVal1 = progress.Counts[0],
                    i64ParamVal2 = progress.Counts[1],
                    i64ParamVal3 = progress.Counts[2],
                };
                TKString.StringChar(progress.Unique, ref nfy.strQuestUnique);
                link.Send(ePACKET_ID.GS_QUEST_PARAM_UPDATE_NFY, nfy);
            }
        }

        /// <summary>
        /// A quest under way whose counts are all reached is turned in: its group's record moves on
        /// to it, its grade's reward is given, and the next quest named is accepted.
        /// </summary>
        void CompleteQuest(GameLink link, Avatar avatar, string unique, string next)
        {
            QuestProgress progress = avatar.Quests.FirstOrDefault(q => q.Unique == unique);
            QUEST_COMMON quest = Quest(unique);
            GS_QUEST_COMPLETE_ACCEPT_ACK ack = new GS_QUEST_COMPLETE_ACCEPT_ACK { Result = QUEST_NOT_UNDER_WAY, i32ResultAccept = QUEST_NOT_ACCEPTABLE };
            TKString.StringChar(unique, ref ack.strQuestUnique);
            if (progress == null || quest == null)
            {
                Log("quest {0} is not under way for avatar {1}: not turned in", unique, avatar.CID);
                link.Send(ePACKET_ID.GS_QUEST_COMPLETE_ACCEPT_ACK, ack);
                return;
            }
            if (Enumerable.Range(0, quest.cQuestCondition.Length).Any(i => quest.cQuestCondition[i].i32QuestCode > 0 && progress.Counts[i] < quest.cQuestCondition[i].i64ParamVal))
            {
                Log("quest {0} of avatar {1} is not done ({2}): not turned in", unique, avatar.CID, string.Join("/", progress.Counts));
                ack.Result = QUEST_NOT_DONE;
                link.Send(ePACKET_ID.GS_QUEST_COMPLETE_ACCEPT_ACK, ack);
                return;
            }

            List<Item> before = Snapshot(avatar);
            avatar.Quests.Remove(progress);
            List<QUEST_COMMON> group = Quests().Where(q => q.i32QuestGroupUnique == quest.i32QuestGroupUnique).ToList();
            QuestGroupRecord record = avatar.QuestGroups.FirstOrDefault(g => g.Group == quest.i32QuestGroupUnique);
            if (record == null)
                avatar.QuestGroups.Add(record = new QuestGroupRecord { Group = quest.i32QuestGroupUnique });
            record.LastQuest = unique;
            record.CurrentGrade = progress.Grade;
            record.LastGrade = progress.Grade;
            record.Cleared = group.All(q => q.i32QuestSort <= quest.i32QuestSort);

            ack.Result = QUEST_OK;
            ack.i32GroupUnique = progress.Group;
            ack.i32Grade = progress.Grade;
            ack.i32CurGrade = record.CurrentGrade;
            ack.bCleared = (byte)(record.Cleared ? 1 : 0);
            QEUST_REWARD_ITEM reward = Table("quest/quest_reward", row => { QEUST_REWARD_ITEM r = new QEUST_REWARD_ITEM(); r.SetData(row); return r; })
                .FirstOrDefault(r => r.strQuestUnique == unique && r.i32Grade == progress.Grade);
            if (reward != null)
            {
                ack.i32RewardType = (reward.i64RewardExp > 0 ? QUEST_CONST.E_REWARD_TYPE_EXP : 0) | (reward.i64RewardMoney > 0 ? QUEST_CONST.E_REWARD_TYPE_MONEY : 0);
                if (reward.i64RewardMoney > 0)
                    AddItem(avatar, GOLD, (int)reward.i64RewardMoney);
                int given = 0;
                foreach (QEUST_REWARD_ITEM.REWARD_ITEM item in reward.ItemReward.Where(r => r.i64RewardItemUnique > 0 && r.i32RewardItemNum > 0))
                {
                    AddItem(avatar, item.i64RewardItemUnique, item.i32RewardItemNum);
                    if (given < ack.item.Length)
                    {
                        ack.item[given].m_lUnique = item.i64RewardItemUnique;
                        ack.item[given].m_nNum = item.i32RewardItemNum;
                        given++;
                    }
                    ack.i32RewardType |= QUEST_CONST.E_REWARD_TYPE_ITEM;
                }
            }
            ack.i64CurrentMoney = Gold(avatar)?.Count ?? 0;
            Log("avatar {0} turned in quest {1}", avatar.CID, unique);

            QUEST_COMMON following = next.Length > 0 ? Quest(next) : null;
            if (following != null && Acceptable(avatar, following, progress.Grade))
            {
                QuestProgress accepted = new QuestProgress { Unique = next, Group = following.i32QuestGroupUnique, Grade = progress.Grade, Time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                avatar.Quests.Add(accepted);
                ack.i32ResultAccept = QUEST_OK;
                ack.i32GradeAccept = accepted.Grade;
                ack.i32QuestGroupUniqueAccept = accepted.Group;
                ack.i64TimeAccept = accepted.Time;
                TKString.StringChar(next, ref ack.strQuestUniqueAccept);
                Log("avatar {0} accepted quest {1}", avatar.CID, next);
            }
            State.Save();
            link.Send(ePACKET_ID.GS_QUEST_COMPLETE_ACCEPT_ACK, ack, Changes(avatar, before));
        }

        /// <summary>
        /// Not under way nor done, its previous quest done, the avatar of the grade's level and a
        /// slot free.
        /// </summary>
        bool Acceptable(Avatar avatar, QUEST_COMMON quest, int grade)
        {
            int level = quest.i16RequireLevel[Math.Min(grade, quest.i16RequireLevel.Length) - 1];
            return avatar.Quests.All(q => q.Unique != quest.strQuestUnique) && avatar.Quests.Count < QUEST_SLOTS
                && !QuestDone(avatar, quest) && avatar.Level >= level
                && (quest.strPreQuestUnique == "0" || (Quest(quest.strPreQuestUnique) is QUEST_COMMON previous && QuestDone(avatar, previous)));
        }

        /// <summary>Done: its group's record has come to it or past it in the group's order.</summary>
        bool QuestDone(Avatar avatar, QUEST_COMMON quest)
        {
            QuestGroupRecord record = avatar.QuestGroups.FirstOrDefault(g => g.Group == quest.i32QuestGroupUnique);
            QUEST_COMMON last = record == null ? null : Quest(record.LastQuest);
            return last != null && quest.i32QuestSort <= last.i32QuestSort;
        }

        IEnumerable<QUEST_COMMON> Quests() => Table("quest/quest", row => { QUEST_COMMON q = new QUEST_COMMON(); q.SetData(row); return q; });

        QUEST_COMMON Quest(string unique) => Quests().FirstOrDefault(q => q.strQuestUnique == unique);
    }
}
