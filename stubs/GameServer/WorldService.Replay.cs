// Stand-in for the game's servers: the replays. Each colosseum or castle fight it resolves is
// written down in the lines the replay window reads (ReplayParser's: the battle opened, each
// side's user and its squads, a general each leading its soldiers, the turns and their attacks in
// the order fought, the result), kept once for each side's war report of it under the report's
// path, replay/<world>/<yyyymmdd>/<report id>.txt (the day as the client reads the report's time),
// which the config host serves under the CDN address the config names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PROTOCOL;

namespace GameServer
{
    public sealed partial class WorldService
    {
        /// <summary>
        /// The replay of a fight AddWarReport has just reported, kept for the newest report of each
        /// side. The war report names the fight an attack on a castle (WAR_HISTORY_TYPE.ATTACK),
        /// so the replay opens a castle battle, the attacker against the defender. A general's
        /// squad is its slot in the team (1-5), leading its avatar's soldiers up to its command (the
        /// soldiers a general leads), of the first kind with soldiers left, as a march's window
        /// fills a general's place (one left with none has no soldier line); its soldiers fall in the
        /// share of its hit points each attack takes, none left when its strike beat the general.
        /// </summary>
        void AddReplay(Avatar attacker, Avatar defender, General[] attackTeam, General[] defenceTeam, Fight fight)
        {
            Dictionary<int, SoldierStats> soldiers = SoldierTable();
            General[] all = attackTeam.Concat(defenceTeam).ToArray();
            long CID(int slot) => slot < TEAM_SIZE ? attacker.CID : defender.CID;
            int[] kinds = new int[all.Length], nums = new int[all.Length];
            for (int side = 0; side < 2; side++)
            {
                Dictionary<int, int> left = (side == 0 ? attacker : defender).Soldiers.Where(x => x.Count > 0).GroupBy(x => x.Kind).OrderBy(g => g.Key).ToDictionary(g => g.Key, g => g.Sum(x => x.Count));
                for (int slot = side * TEAM_SIZE; slot < (side + 1) * TEAM_SIZE; slot++)
                    if (all[slot] != null)
                        nums[slot] = Lead(all[slot], left, out kinds[slot]);
            }
            int Standing(int slot, int hp) => (int)Math.Ceiling((double)nums[slot] * Math.Max(hp, 0) / Math.Max(fight.Result.hp[slot], 1));
            StringBuilder text = new StringBuilder();
            text.Append("BattleOpen Type=Castle\n");
            for (int side = 0; side < 2; side++)
            {
                General[] team = side == 0 ? attackTeam : defenceTeam;
                int first = side * TEAM_SIZE;
                AppendSide(text, soldiers, side == 0 ? attacker : defender, side == 0, team.FirstOrDefault(g => g != null),
                    Enumerable.Range(0, team.Length).Where(i => nums[first + i] > 0).Select(i => (i + 1, kinds[first + i], nums[first + i])));
            }

            // The hit points each general has left as the attacks go, and the turns: the attacks
            // made at one time are one turn.
            int[] hp = (int[])fight.Result.hp.Clone();
            int turn = 0;
            float time = float.MinValue;
            foreach (StoryMode_AttackInfo attack in fight.Attacks)
            {
                if (attack.attackTime > time)
                {
                    time = attack.attackTime;
                    text.AppendFormat("Turn Count={0}\n", ++turn);
                }
                int offense = attack.offenseID, target = (int)(attack.enemyTargetID & 0xFF);
                hp[target] -= attack.value;
                text.AppendFormat("Attack TYPE=Normal AtkCID={0} AtkKind={1} AtkLv={2} AtkSquad={3} DefCID={4} DefKind={5} DefNum={6};{7} DefSquad={8}\n",
                    CID(offense), kinds[offense], all[offense].Level, offense % TEAM_SIZE + 1,
                    CID(target), kinds[target], Standing(target, hp[target] + attack.value), Standing(target, hp[target]), target % TEAM_SIZE + 1);
            }
            text.AppendFormat("Result Win={0}\n", fight.WinSide == 0 ? 1 : 0);
            KeepReplay(text.ToString(), attacker, defender);
            Log("replay of {0}'s fight with {1} kept: {2} turns, {3} attacks", attacker.Name, defender.Name, turn, fight.Attacks.Count);
        }

        /// <summary>
        /// The replay of a castle fight FightCastle has just reported, kept for the newest report of
        /// each side: the march's general and its squads against the defender's leader and squads
        /// (DefenceSquads), then one turn of blows struck at once as the fight was resolved: each
        /// squad that lost soldiers struck by a squad of the other side in turn, falling to what the
        /// fight left of it; then the result.
        /// </summary>
        void AddCastleReplay(Avatar attacker, Avatar defender, List<Squad> attack, List<Squad> defence, bool won)
        {
            Dictionary<int, SoldierStats> soldiers = SoldierTable();
            StringBuilder text = new StringBuilder();
            text.Append("BattleOpen Type=Castle\n");
            foreach (List<Squad> side in new[] { attack, defence })
                AppendSide(text, soldiers, side == attack ? attacker : defender, side == attack, side.Select(sq => sq.General).FirstOrDefault(g => g != null),
                    side.Select((sq, i) => (i + 1, sq.Kind, sq.Num)));
            text.Append("Turn Count=1\n");
            int attacks = 0;
            foreach ((List<Squad> strikers, List<Squad> struck) in new[] { (attack, defence), (defence, attack) })
            {
                List<Squad> fallen = struck.Where(sq => sq.Left < sq.Num).ToList();
                for (int i = 0; i < fallen.Count && strikers.Count > 0; i++, attacks++)
                {
                    Squad by = strikers[i % strikers.Count];
                    text.AppendFormat("Attack TYPE=Normal AtkCID={0} AtkKind={1} AtkLv={2} AtkSquad={3} DefCID={4} DefKind={5} DefNum={6};{7} DefSquad={8}\n",
                        by.Owner.CID, by.Kind, by.General?.Level ?? 1, strikers.IndexOf(by) + 1, fallen[i].Owner.CID, fallen[i].Kind, fallen[i].Num, fallen[i].Left, struck.IndexOf(fallen[i]) + 1);
                }
            }
            text.AppendFormat("Result Win={0}\n", won ? 1 : 0);
            KeepReplay(text.ToString(), attacker, defender);
            Log("replay of {0}'s castle fight with {1} kept: {2} squads against {3}, {4} attacks", attacker.Name, defender.Name, attack.Count, defence.Count, attacks);
        }

        /// <summary>
        /// A general's squad of the soldiers left: up to its command, of the first kind with soldiers
        /// left, taken from them (none left: 0 soldiers).
        /// </summary>
        int Lead(General general, Dictionary<int, int> left, out int kind)
        {
            KeyValuePair<int, int> first = left.FirstOrDefault(k => k.Value > 0);
            kind = first.Key;
            if (first.Value == 0)
                return 0;
            int num = Math.Min(Math.Max(1, (int)Ability(general).CMD), first.Value);
            left[first.Key] -= num;
            return num;
        }

        /// <summary>A side's opening lines: its user with its leader's stats, then each squad's soldiers (squad, kind, number).</summary>
        void AppendSide(StringBuilder text, Dictionary<int, SoldierStats> soldiers, Avatar avatar, bool attack, General leader, IEnumerable<(int Squad, int Kind, int Num)> squads)
        {
            General_Info_Data stat = leader == null ? new General_Info_Data() : Ability(leader);
            text.AppendFormat("User CID={0} Type={1} GenID={2} GenKind={3} Cmd={4} Str={5} Int={6}\n",
                avatar.CID, attack ? "Attacker" : "Defender", leader?.ID ?? 0, leader?.Kind ?? 0, (int)stat.CMD, (int)stat.STR, (int)stat.INT);
            foreach ((int squad, int kind, int num) in squads)
            {
                soldiers.TryGetValue(kind, out SoldierStats st);
                text.AppendFormat("Soldier CID={0} Kind={1} squad={2} Num={3} Hp={4} Atk={5} Def={6}\n",
                    avatar.CID, kind, squad, num, st?.HP ?? 0, st?.Attack ?? 0, st?.Defence ?? 0);
            }
        }

        /// <summary>A replay's text kept under the path of each side's newest war report (the day as the client reads the report's time).</summary>
        void KeepReplay(string text, params Avatar[] sides)
        {
            foreach (Avatar avatar in sides)
            {
                WarReport report = avatar.WarReports.Last();
                DateTime day = Plugin_Common.GetDueDate(report.Time);
                State.Replays[string.Format("replay/{0}/{1:yyyyMMdd}/{2}.txt", m_WorldID, day, report.ID)] = text;
            }
            State.Save();
        }
    }
}
