// Stand-in for the game's servers: the medical corps. The wounded are the soldiers a fight cost
// the avatar: after a story battle, the share of its team's hit points the enemy took is the share
// of each kind of its soldiers (those following no general, rounded up as a march's losses are)
// that leave the stock wounded. They are
// kept in the avatar's state and sent with the soldiers (GS_SOLDIERS_NFY, PosType INJURY). A cure
// (GAME_MEDI_BUY_REQ) of up to twelve kinds costs each soldier its kind's resources and make time
// (soldier_kind) times common_constant's CURE_RESOURCE_RATE and CURE_TIME_RATE (1/10000); with
// gold (cure type 1) a gold each CURE_GOLD_RATE seconds of it, and the soldiers are back at once,
// else after the time (GAME_MEDI_COM_REQ, which the territory sends once the cure is due). One
// cure is at work at a time; it is sent on entering (GS_MEDI_DATA_NFY).
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        const int MEDI_OK = 0, MEDI_FAIL = 1;

        void OnMedi()
        {
            On<GS_MEDI_BUY_REQ>(ePACKET_ID.GAME_MEDI_BUY_REQ, BuyCure);
            OnEmpty(ePACKET_ID.GAME_MEDI_COM_REQ, (link, s) => CompleteCure(link, s.Avatar));
        }

        /// <summary>After a fight, the share of the team's hit points the enemy took wounds that share of the stock soldiers.</summary>
        void WoundInFight(GameLink link, Avatar avatar, General[] team, Fight fight)
        {
            long hp = 0, taken = 0;
            for (int slot = 0; slot < team.Length && slot < fight.Result.hp.Length; slot++)
            {
                if (team[slot] == null)
                    continue;
                int damage = fight.Attacks.Where(a => (int)(a.enemyTargetID & 0xFF) == slot).Sum(a => a.value);
                hp += fight.Result.hp[slot];
                taken += Math.Min(damage, fight.Result.hp[slot]);
            }
            if (avatar == null || hp <= 0 || taken <= 0)
                return;
            foreach (Soldier stock in avatar.Soldiers.Where(x => x.GeneralID == 0 && x.Count > 0))
            {
                int lost = (int)Math.Ceiling((double)stock.Count * taken / hp);
                if (lost <= 0)
                    continue;
                stock.Count -= lost;
                Soldier wounded = avatar.Wounded.FirstOrDefault(x => x.Kind == stock.Kind);
                if (wounded == null)
                    avatar.Wounded.Add(new Soldier { Kind = stock.Kind, Count = lost });
                else
                    wounded.Count += lost;
                Log("avatar {0} has {1} soldiers of kind {2} wounded in the fight", avatar.CID, lost, stock.Kind);
            }
            State.Save();
            SendSoldiers(link, avatar);
        }

        void BuyCure(GameLink link, Session s, GS_MEDI_BUY_REQ req)
        {
            GS_MEDI_BUY_ACK ack = new GS_MEDI_BUY_ACK { result = MEDI_FAIL, i64StartBuildingID = req.i64StartBuildingID };
            Avatar avatar = s.Avatar;
            List<Soldier> cure = new List<Soldier>();
            for (int i = 0; i < req.unitKind.Length && i < req.unitNum.Length; i++)
            {
                if (req.unitKind[i] > 0 && req.unitNum[i] > 0)
                    cure.Add(new Soldier { Kind = req.unitKind[i], Count = req.unitNum[i] });
            }
            long[] need = new long[4];
            long time = 0;
            double resourceRate = CommonConstant("CURE_RESOURCE_RATE") * 0.0001, timeRate = CommonConstant("CURE_TIME_RATE") * 0.0001;
            foreach (Soldier soldier in cure)
            {
                SoldierKind kind = SoldierKindOf(soldier.Kind);
                for (int r = 0; kind != null && r < 4; r++)
                    need[r] += (long)Math.Ceiling((double)kind.Need[r] * soldier.Count * resourceRate);
                time += kind == null ? 0 : (long)(kind.MakeTime * soldier.Count * timeRate);
            }
            int goldRate = CommonConstant("CURE_GOLD_RATE");
            long gold = req.cureType == 1 ? (long)Math.Ceiling(goldRate > 0 ? (double)time / goldRate : 0.0) : 0;
            string refusal = avatar == null ? "no avatar"
                : avatar.Cure != null ? "a cure is at work"
                : req.cureType != 0 && req.cureType != 1 ? "no such cure"
                : cure.Count == 0 ? "no soldiers asked for"
                : cure.Any(c => avatar.Wounded.Where(w => w.Kind == c.Kind).Sum(w => w.Count) < c.Count) ? "not so many wounded"
                : ItemCount(avatar, GOLD_UNIQUE) < gold ? "not enough gold"
                : Enumerable.Range(0, 4).Any(r => ItemCount(avatar, s_Resources[r]) < need[r]) ? "not enough resources"
                : null;
            if (refusal != null)
            {
                Log("cure of {0} wounded: {1}: refused", cure.Sum(c => c.Count), refusal);
                link.Send(ePACKET_ID.GS_MEDI_BUY_ACK, ack);
                return;
            }
            for (int r = 0; r < 4; r++)
            {
                if (need[r] > 0)
                    TakeItem(avatar, s_Resources[r], need[r]);
            }
            TakeItem(avatar, GOLD_UNIQUE, gold);
            foreach (Soldier c in cure)
                avatar.Wounded.First(w => w.Kind == c.Kind).Count -= c.Count;
            avatar.Wounded.RemoveAll(w => w.Count <= 0);
            long now = Now();
            avatar.Cure = new Cure { CompleteTime = req.cureType == 1 ? now : now + time, TotalTime = time, BuildingID = req.i64StartBuildingID, Soldiers = cure };
            State.Save();
            Log("avatar {0} cures {1} wounded ({2} s, {3} gold, resources {4})", avatar.CID, cure.Sum(c => c.Count), req.cureType == 1 ? 0 : time, gold, string.Join("/", need));
            ack.result = MEDI_OK;
            ack.completeTime = avatar.Cure.CompleteTime;
            ack.totalTime = time;
            link.Send(ePACKET_ID.GS_MEDI_BUY_ACK, ack);
            SendItems(link, avatar);
            SendSoldiers(link, avatar);
            if (req.cureType == 1)
                CompleteCure(link, avatar);
        }

        /// <summary>The cure of all the wounded (as many kinds as the request holds) at the medical corps on the cell, bought with resources.</summary>
        GS_MEDI_BUY_REQ WoundedCure(Avatar avatar, int cureType, int cell)
        {
            GS_MEDI_BUY_REQ req = new GS_MEDI_BUY_REQ { cureType = cureType, i64StartBuildingID = avatar.Buildings.FirstOrDefault(b => b.Cell == cell)?.ID ?? 0 };
            for (int i = 0; i < avatar.Wounded.Count && i < req.unitKind.Length; i++)
            {
                req.unitKind[i] = avatar.Wounded[i].Kind;
                req.unitNum[i] = avatar.Wounded[i].Count;
            }
            return req;
        }

        /// <summary>A cure whose time is over: its soldiers join the stock again.</summary>
        void CompleteCure(GameLink link, Avatar avatar)
        {
            GS_MEDI_COM_ACK ack = new GS_MEDI_COM_ACK { result = MEDI_FAIL };
            Cure cure = avatar?.Cure;
            if (cure == null || cure.CompleteTime > Now())
            {
                link.Send(ePACKET_ID.GS_MEDI_COM_ACK, ack);
                return;
            }
            for (int i = 0; i < cure.Soldiers.Count && i < ack.unitKind.Length; i++)
            {
                Soldier c = cure.Soldiers[i];
                AddSoldiers(avatar, c.Kind, c.Count);
                ack.unitKind[i] = c.Kind;
                ack.unitNum[i] = c.Count;
            }
            avatar.Cure = null;
            State.Save();
            Log("avatar {0}'s {1} cured soldiers are back", avatar.CID, cure.Soldiers.Sum(c => c.Count));
            ack.result = MEDI_OK;
            link.Send(ePACKET_ID.GS_MEDI_COM_ACK, ack);
            SendSoldiers(link, avatar);
        }

        /// <summary>The cure at work (all 0 for none), as the avatar enters.</summary>
        void SendMedi(GameLink link, Avatar avatar) =>
            link.Send(ePACKET_ID.GS_MEDI_DATA_NFY, new GS_MEDI_DATA_NFY { completeTime = avatar.Cure?.CompleteTime ?? 0, totalTime = avatar.Cure?.TotalTime ?? 0, i64StartBuildingID = avatar.Cure?.BuildingID ?? 0 });
    }
}
