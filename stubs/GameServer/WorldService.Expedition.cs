// Stand-in for the game's servers: the expeditions. Each avatar holds one expedition of each row
// of expedition_info that names its monster and how many generals it takes (General_Num); an
// expedition is sent with the avatar's own generals (the first place filled, none of them out on
// another), comes back after the row's expedition_Time (seconds), and its reward is taken once
// it is back: the generals sent fight the row's monster (at its level) as a colosseum fight is
// resolved, a win gives the row's first two rewards (the two the result holds) and each general
// sent the row's experience. An expedition whose reward is taken is listed again, not out, at
// once (GS_EXPEDITION_ADD_NFY), its cool time (expedition_CoolTime seconds) told with it. Times
// are sent as the client reads them: the ticks of its local clock. The challenges of sending and
// of winning an expedition are counted. The monster fights with its own row of monster_info.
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
        // The expedition answers read 0 as done.
        const int EXPEDITION_OK = 0, EXPEDITION_FAIL = 1;

        void OnExpedition()
        {
            On<GS_EXPEDITION_START_REQ>(ePACKET_ID.GS_EXPEDITION_START_REQ, (link, s, req) =>
            {
                GS_EXPEDITION_START_ACK ack = new GS_EXPEDITION_START_ACK { result = EXPEDITION_FAIL, expedition_unqiue = req.expedition_unique };
                Expedition expedition = s.Avatar == null ? null : ExpeditionsOf(s.Avatar).FirstOrDefault(e => e.Unique == req.expedition_unique);
                Expedition_Data row = ExpeditionRow(req.expedition_unique);
                long[] gid = req.gid ?? new long[0];
                List<long> sent = gid.Where(id => id > 0).ToList();
                bool generalsFree = s.Avatar != null && sent.Count > 0 && gid.Length > 0 && gid[0] > 0 && sent.Distinct().Count() == sent.Count
                    && sent.Count <= Math.Max(row?.General_Num ?? 0, 1)
                    && sent.All(id => GeneralsOf(s.Avatar).Any(g => g.ID == id))
                    && !s.Avatar.Expeditions.Any(e => e.CompleteTime != 0 && e.Generals.Any(sent.Contains));
                if (expedition != null && row != null && expedition.CompleteTime == 0 && generalsFree)
                {
                    expedition.CompleteTime = DateTime.Now.AddSeconds(row.expedition_Time).Ticks;
                    expedition.Generals = new long[3];
                    Array.Copy(gid, expedition.Generals, Math.Min(gid.Length, expedition.Generals.Length));
                    State.Save();
                    ack.result = EXPEDITION_OK;
                    ack.complete_time = expedition.CompleteTime;
                    ack.gid = expedition.Generals.ToArray();
                    Log("{0} sent expedition {1} with generals {2}, back in {3} s", s.Avatar.Name, expedition.Unique, string.Join(",", sent), row.expedition_Time);
                    Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.EXPEDITION_START_UNIQUE_COUNT, expedition.Unique, 1);
                    Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.EXPEDITION_START_COUNT, 0, 1);
                }
                else
                    Log("{0} asked to send expedition {1}: refused ({2})", s.Avatar?.Name, req.expedition_unique,
                        expedition == null || row == null ? "no such expedition" : expedition.CompleteTime != 0 ? "out already" : "generals not free");
                link.Send(ePACKET_ID.GS_EXPEDITION_START_ACK, ack);
            });

            On<GS_EXPEDITION_COMPLETE_REQ>(ePACKET_ID.GS_EXPEDITION_COMPLETE_REQ, (link, s, req) =>
            {
                GS_EXPEDITION_COMPLETE_ACK ack = new GS_EXPEDITION_COMPLETE_ACK { result = EXPEDITION_FAIL, expedition_unique = req.expedition_unique };
                Expedition expedition = s.Avatar == null ? null : ExpeditionsOf(s.Avatar).FirstOrDefault(e => e.Unique == req.expedition_unique);
                Expedition_Data row = ExpeditionRow(req.expedition_unique);
                if (expedition == null || row == null || expedition.CompleteTime == 0 || DateTime.Now.Ticks < expedition.CompleteTime)
                {
                    if (expedition != null && expedition.CompleteTime > DateTime.Now.Ticks)
                        ack.server_remain_complete_time = (expedition.CompleteTime - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
                    Log("{0} asked for the reward of expedition {1}: refused ({2})", s.Avatar?.Name, req.expedition_unique,
                        expedition == null || row == null ? "no such expedition" : expedition.CompleteTime == 0 ? "not out" : "not back yet");
                    link.Send(ePACKET_ID.GS_EXPEDITION_COMPLETE_ACK, ack);
                    return;
                }

                List<General> sent = expedition.Generals.Select(id => GeneralsOf(s.Avatar).FirstOrDefault(g => g.ID == id)).ToList();
                General[] team = new General[TEAM_SIZE];
                for (int i = 0; i < sent.Count && i < TEAM_SIZE; i++)
                    team[i] = sent[i];
                General[] enemies = new General[TEAM_SIZE];
                enemies[0] = new General { Kind = row.mon_Kind, Level = Math.Max(row.mon_Lv, 1) };
                Fight fight = ResolveFight(team, enemies);
                bool win = fight.WinSide == 0;
                EXPEDITION_RESULT result = ack.battle_result;
                result.is_win = (byte)(win ? 1 : 0);
                // The result window hides the rate: the fight's outcome.
                result.win_rate = win ? 100 : 0;
                for (int i = 0; i < sent.Count && i < result.before_exps.Length; i++)
                {
                    if (sent[i] == null)
                        continue;
                    result.before_exps[i].gid = sent[i].ID;
                    result.before_exps[i].exp = sent[i].Exp;
                    if (win)
                        sent[i].Exp += row.exp;
                    result.reward_exps[i].gid = sent[i].ID;
                    result.reward_exps[i].exp = sent[i].Exp;
                }
                if (win)
                {
                    long[] uniques = { row.reward_Unique1, row.reward_Unique2 };
                    int[] nums = { row.reward_Num1, row.reward_Num2 };
                    for (int i = 0; i < uniques.Length; i++)
                    {
                        if (uniques[i] <= 0 || nums[i] <= 0)
                            continue;
                        AddItem(s.Avatar, uniques[i], nums[i]);
                        result.reward_item[i].item_unique = uniques[i];
                        result.reward_item[i].item_num = nums[i];
                    }
                }

                // Listed again, not out, its cool time told.
                expedition.CompleteTime = 0;
                expedition.Generals = new long[3];
                expedition.CoolTime = DateTime.Now.AddSeconds(row.expedition_CoolTime).Ticks;
                State.Save();
                ack.result = EXPEDITION_OK;
                Log("{0} took the reward of expedition {1}: {2} against monster {3}", s.Avatar.Name, expedition.Unique, win ? "won" : "lost", row.mon_Kind);
                link.Send(ePACKET_ID.GS_EXPEDITION_COMPLETE_ACK, ack);
                WoundInFight(link, s.Avatar, team, fight);
                if (win)
                {
                    SendItems(link, s.Avatar);
                    Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.EXPEDITION_DONE_COUNT_ONCE, 0, 1, true);
                    Achieve(link, s.Avatar, ChallengeManager.CHALLENGECODE.EXPEDITION_DONE_COUNT, 0, 1);
                }
                link.Send(ePACKET_ID.GS_EXPEDITION_ADD_NFY, new GS_EXPEDITION_ADD_NFY { add_info = ExpeditionInfo(expedition) });
            });
        }

        /// <summary>The avatar's expeditions, as it enters.</summary>
        void SendExpeditions(GameLink link, Avatar avatar)
        {
            List<Expedition> expeditions = ExpeditionsOf(avatar);
            link.Send(ePACKET_ID.GS_EXPEDITION_LIST_NFY, new GS_EXPEDITION_LIST_NFY { count = expeditions.Count },
                expeditions.Select(e => (object)ExpeditionInfo(e)).ToArray());
        }

        /// <summary>The avatar's expeditions: one of each row of expedition_info that takes generals, made as it first needs them.</summary>
        List<Expedition> ExpeditionsOf(Avatar avatar)
        {
            bool added = false;
            foreach (Expedition_Data row in ExpeditionRows())
            {
                if (avatar.Expeditions.Any(e => e.Unique == row.expedition_Unique))
                    continue;
                avatar.Expeditions.Add(new Expedition { Unique = row.expedition_Unique, Group = row.expedition_Group });
                added = true;
            }
            if (added)
                State.Save();
            return avatar.Expeditions;
        }

        IEnumerable<Expedition_Data> ExpeditionRows() =>
            Table<Expedition_Data>("expedition/expedition_info").Where(r => r.expedition_Unique > 0 && r.mon_Kind > 0 && r.General_Num > 0);

        Expedition_Data ExpeditionRow(int unique) => ExpeditionRows().FirstOrDefault(r => r.expedition_Unique == unique);

        /// <summary>A monster's abilities: its own row of monster_info, of its level or the highest below (none: all 0).</summary>
        General_Info_Data MonsterAbility(General g)
        {
            NrDataMonsterInfo row = Table<NrDataMonsterInfo>("char/monster_info").Where(r => r.kind == g.Kind && r.monLv <= g.Level).OrderBy(r => r.monLv).LastOrDefault();
            return row == null ? new General_Info_Data() : new General_Info_Data { CHARKIND = row.kind, LV = row.monLv, CMD = row.statCmd, STR = row.statStr, INT = row.statInt, POL = row.statPol };
        }

        static USER_EXPEDITION ExpeditionInfo(Expedition e) => new USER_EXPEDITION
        {
            expedition_unique = e.Unique,
            expedition_Group = e.Group,
            cool_Time = e.CoolTime,
            complete_time = e.CompleteTime,
            act_gid = e.Generals.ToArray(),
        };
    }
}
