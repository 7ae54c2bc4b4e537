// Stand-in for the game's servers: soldiers trained at the territory's training grounds. A kind of
// soldier is trained at the building soldier_kind names for it, from the building level it names;
// each soldier costs the kind's rice, wood, copper and iron and its make time (soldier_kind's
// columns as Base_Soldier reads them). The soldiers are ready after the time, or at once for a
// gold each SPEEDUP_GOLD_POINT seconds (common_constant), and taken from the building into the
// avatar's soldiers, which are sent again whole (GS_SOLDIERS_NFY).
using System;
using System.Linq;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

namespace GameServer
{
    public sealed partial class WorldService
    {
        void OnTraining()
        {
            On<GS_TERRITORY_CONSCRIPTION_START_REQ>(ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_REQ, StartTraining);
            On<GS_TERRITORY_GET_SOLDIER_REQ>(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_REQ, TakeSoldiers);
        }

        /// <summary>soldier_kind's row of a kind: the building and its level that train it, the four resources a soldier costs, its make time.</summary>
        sealed class SoldierKind
        {
            public int Kind, Building, BuildingLevel;
            public int[] Need = new int[4];
            public long MakeTime;
        }

        static readonly long[] s_Resources = { 600001, 600011, 600021, 600031 };

        SoldierKind SoldierKindOf(int kind) => TableRows("soldier/soldier_kind").Select(row =>
        {
            SoldierKind k = new SoldierKind();
            row.GetColumn(0, out k.Kind);
            row.GetColumn(6, out k.Building);
            row.GetColumn(7, out k.BuildingLevel);
            for (int i = 0; i < 4; i++)
                row.GetColumn(8 + i, out k.Need[i]);
            row.GetColumn(12, out k.MakeTime);
            return k;
        }).FirstOrDefault(k => k.Kind == kind);

        void StartTraining(GameLink link, Session s, GS_TERRITORY_CONSCRIPTION_START_REQ req)
        {
            GS_TERRITORY_CONSCRIPTION_START_ACK ack = new GS_TERRITORY_CONSCRIPTION_START_ACK { i32Result = TERRITORY_FAIL, i32SolKind = req.i32SolKind, i32Sol_Num = req.i32Sol_Num, i64WorkGeneralID = req.i64WorkGeneralID };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos);
            SoldierKind kind = SoldierKindOf(req.i32SolKind);
            long time = kind == null ? 0 : kind.MakeTime * req.i32Sol_Num;
            long gold = req.ui8NowGetSol == 1 ? (time + Math.Max(1, CommonConstant("SPEEDUP_GOLD_POINT")) - 1) / Math.Max(1, CommonConstant("SPEEDUP_GOLD_POINT")) : 0;
            string refusal = building == null ? "no building there"
                : building.Status != BUILD_REST || building.MakeUnique != 0 ? "the building is at work"
                : kind == null || kind.Building != building.Unique || kind.BuildingLevel > building.Level ? "the building does not train the kind"
                : req.i32Sol_Num <= 0 ? "no soldiers asked for"
                : ItemCount(avatar, GOLD_UNIQUE) < gold ? "not enough gold"
                : null;
            for (int i = 0; refusal == null && i < 4; i++)
            {
                if (ItemCount(avatar, s_Resources[i]) < (long)kind.Need[i] * req.i32Sol_Num)
                    refusal = string.Format("not enough of item {0}", s_Resources[i]);
            }
            if (refusal != null)
            {
                Log("training {0} of kind {1} on cell {2}: {3}: refused", req.i32Sol_Num, req.i32SolKind, req.i32Cellpos, refusal);
                if (building != null)
                    ack.Building = BuildingInfo(building, Now());
                link.Send(ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_ACK, ack);
                return;
            }
            long now = Now();
            for (int i = 0; i < 4; i++)
            {
                if (kind.Need[i] > 0)
                    TakeItem(avatar, s_Resources[i], (long)kind.Need[i] * req.i32Sol_Num);
            }
            TakeItem(avatar, GOLD_UNIQUE, gold);
            building.MakeUnique = kind.Kind;
            building.MakeNum = req.i32Sol_Num;
            building.WorkGeneralID = req.i64WorkGeneralID;
            building.CollectEnd = req.ui8NowGetSol == 1 ? now : now + time;
            State.Save();
            Log("avatar {0} trains {1} soldiers of kind {2} on cell {3} ({4} s, {5} gold)", avatar.CID, req.i32Sol_Num, kind.Kind, building.Cell, req.ui8NowGetSol == 1 ? 0 : time, gold);
            ack.i32Result = TERRITORY_OK;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_CONSCRIPTION_START_ACK, ack);
            SendItems(link, avatar);
        }

        /// <summary>The soldiers trained, once their time is over, join the avatar's soldiers; the building is free again.</summary>
        void TakeSoldiers(GameLink link, Session s, GS_TERRITORY_GET_SOLDIER_REQ req)
        {
            GS_TERRITORY_GET_SOLDIER_ACK ack = new GS_TERRITORY_GET_SOLDIER_ACK { i32Result = TERRITORY_FAIL };
            Avatar avatar = s.Avatar;
            Building building = avatar?.Buildings.FirstOrDefault(b => b.Cell == req.i32Cellpos);
            long now = Now();
            string refusal = building == null || building.MakeUnique == 0 ? "no soldiers in training there"
                : building.CollectEnd > now ? "the training is not over"
                : null;
            if (refusal != null)
            {
                Log("taking soldiers on cell {0}: {1}: refused", req.i32Cellpos, refusal);
                if (building != null)
                    ack.Building = BuildingInfo(building, now);
                link.Send(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_ACK, ack);
                return;
            }
            int kind = (int)building.MakeUnique, count = building.MakeNum;
            AddSoldiers(avatar, kind, count);
            ack.i64WorkGeneralID = building.WorkGeneralID;
            building.MakeUnique = 0;
            building.MakeNum = 0;
            building.WorkGeneralID = 0;
            building.CollectEnd = 0;
            State.Save();
            Log("avatar {0} takes {1} soldiers of kind {2} from cell {3}", avatar.CID, count, kind, building.Cell);
            ack.i32Result = TERRITORY_OK;
            ack.i32SolKind = kind;
            ack.i32Sol_Num = count;
            ack.Building = BuildingInfo(building, now);
            link.Send(ePACKET_ID.GS_TERRITORY_GET_SOLDIER_ACK, ack);
            SendSoldiers(link, avatar);
        }
    }
}
