/*
 * Holds the client-side state of one battle: identifiers, turn and timing data, and two ALLY_INFO
 * sides whose military lists contain the units. Most lookups take a unit's buid and walk the sides
 * from ALLY_INFO_PLAYER up to ALLY_INFO_MAX. They scan each side's militaryInfo (militaries in
 * battle) and, in some methods, standby_military, and hand the per-military search to
 * FindSlotIndexUnit, where a negative result means not found. Results come back either as a side
 * index plus list positions or as the unit object. A buid of -1 means no unit, and 0xff means no
 * side.
 */
using System;
using UnityEngine;
using Protocol;
using PROTOCOL.GAME;

namespace BATTLE_CAST_DATA
{
    public class BATTLE_CAST_MAIN_INFO
    {
        public bool battle_replay;		// 전투 재생(자동전투)
        public long battle_unique;
        public byte battle_type;
        public int battle_zone_unique;
        public string szBattle_zone_user_name;
        public byte battle_state;
        public int battle_time;
        public Int16 turn_num;
        public byte action_ally;

        /// <summary>
        /// Fixed at two sides; the constructor fills both slots, so later lookups index them
        /// without a null check.
        /// </summary>
        public ALLY_INFO[] allyinfo = new ALLY_INFO[2];
        public bool is_attack_hide;
        
        public BATTLE_CAST_MAIN_INFO()
        {
            for (int i = 0; i < 2; i++)
            {
                allyinfo[i] = new ALLY_INFO();
            }
        }
        
        public bool IS_ATTACK_HIDE
        {
            get
            {
                return is_attack_hide;
            }
            set
            {
                is_attack_hide = value;
            }
        }
        
        /// <summary>
        /// The side opposite action_ally: when the player side acts, the target is the enemy side,
        /// and any other action_ally value maps to the player side.
        /// </summary>
        public byte target_ally
        {
            get
            {
                return (action_ally == ALLY_INFO.ALLY_INFO_PLAYER ? ALLY_INFO.ALLY_INFO_ENEMY : ALLY_INFO.ALLY_INFO_PLAYER);
            }
        }
        
        /// <summary>
        /// Bounds-checks against the two-entry array and returns null instead of throwing;
        /// GetAlly(2) or GetAlly(-1) both give null.
        /// </summary>
        public ALLY_INFO GetAlly(int ally)
        {
            if (ally < 0 || ally >= 2) return null; return allyinfo[ally];
        }
        
        /// <summary>
        /// The attack side is always the player entry and the defence side the enemy entry,
        /// whatever action_ally holds; target_ally is the one that follows the acting side.
        /// </summary>
        public ALLY_INFO GetAttackAlly()
        {
            return allyinfo[ALLY_INFO.ALLY_INFO_PLAYER];
        }
        public ALLY_INFO GetDefenceAlly()
        {
            return allyinfo[ALLY_INFO.ALLY_INFO_ENEMY];
        }

        #region Find Unit
        /// <summary>
        /// Searches the sides in order and reports the first match. The out values are zeroed
        /// first, so they are defined on failure, but zero is also a valid index, so callers must
        /// test the return value and not the outs.
        /// </summary>
        public bool FindSlotIndex(Int16 buid, out byte rAlly, out int rMilitaryIdx, out int rGeneralIdx)
        {
            rAlly = 0;
            rMilitaryIdx = 0;
            rGeneralIdx = 0;

            if (buid == -1)
                return false;

            for (byte ally = ALLY_INFO.ALLY_INFO_PLAYER; ally < ALLY_INFO.ALLY_INFO_MAX; ally++)
            {
                // FindSlotIndex_InAlly resets both indices on entry, so a miss on the player side
                // leaves no stale values before the enemy side is tried.
                if (FindSlotIndex_InAlly(buid, ally, out rMilitaryIdx, out rGeneralIdx) == true)
                {
                    rAlly = ally;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// rMilitaryIdx is the position in the side's militaryInfo list, counted by nSlot, not the
        /// military_index field; rGeneralIdx is the unit slot from FindSlotIndexUnit. A unit in
        /// slot 2 of the third military gives 2 and 2.
        /// </summary>
        public bool FindSlotIndex_InAlly(Int16 buid, byte findAlly, out int rMilitaryIdx, out int rGeneralIdx)
        {
            rMilitaryIdx = 0;
            rGeneralIdx = 0;

            if (buid == -1)
                return false;

            // Rejects side indices outside PLAYER..MAX before allyinfo is indexed.
            if ((findAlly < ALLY_INFO.ALLY_INFO_PLAYER || findAlly >= ALLY_INFO.ALLY_INFO_MAX))
                return false;


            int nSlot = 0;
            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].militaryInfo)
            {
                int tmpGeneralIdx = battol_info.FindSlotIndexUnit(buid);
                if (tmpGeneralIdx >= 0)
                {
                    rMilitaryIdx = nSlot;
                    rGeneralIdx = tmpGeneralIdx;

                    return true;
                }

                nSlot++;
            }
            return false;
        }

        /// <summary>
        /// Matches on the military_index field rather than a unit buid and returns the list
        /// position of the first military in battle with that index; standby militaries are not
        /// searched.
        /// </summary>
        public bool FindSlotIndex_Military(Int16 military_index, out byte rAlly, out int rMilitaryIdx)
        {
            rAlly = 0;
            rMilitaryIdx = 0;

            for (byte ally = ALLY_INFO.ALLY_INFO_PLAYER; ally < ALLY_INFO.ALLY_INFO_MAX; ally++)
            {
                int nSlot = 0;
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[ally].militaryInfo)
                {
                    if (battol_info.military_index == military_index)
                    {
                        rAlly = ally;
                        rMilitaryIdx = nSlot;
                        return true;
                    }

                    nSlot++;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// The choice is deterministic in list order. The first pass returns the slot-0 buid of the
        /// first military whose slot-0 unit exists and has a state other than 3. If none qualifies,
        /// the second pass takes any non-null slot-0 unit. Returns 0 when the side has no slot-0
        /// units.
        /// </summary>
        public Int16 GetRandomLeaderBUID(byte ally)
        {
            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[ally].militaryInfo)
            {
                if (battol_info.unit_info[0] != null && battol_info.unit_info[0].state != 3)
                {
                    return battol_info.unit_info[0].buid;
                }
            }

            // Fallback pass that ignores state, so a leader is still returned when every slot-0
            // unit has state 3.
            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[ally].militaryInfo)
            {
                if (battol_info.unit_info[0] != null)
                {
                    return battol_info.unit_info[0].buid;
                }
            }
            return 0;
        }


        /// <summary>
        /// Same search as FindSlotIndex_InAlly but returns the unit object; null for an invalid
        /// side, a buid of -1, or no match.
        /// </summary>
        public BATTLE_CAST_UNIT_INFO GetUnit(Int16 buid, byte findAlly)
        {
            if ((findAlly < ALLY_INFO.ALLY_INFO_PLAYER || findAlly >= ALLY_INFO.ALLY_INFO_MAX)) return null;
            if (buid == -1)
                return null;

            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].militaryInfo)
            {
                int nSlot = battol_info.FindSlotIndexUnit(buid);
                if (nSlot >= 0)
                    return battol_info.unit_info[nSlot];
            }
            return null;
        }

        public BATTLE_CAST_UNIT_INFO GetUnitFindAll(Int16 buid, out byte ally_out)
        {
            // ally_out changes only on a match, so callers can test it against 0xff as well as the
            // returned null.
            ally_out = 0xff;
            if (buid == -1)
                return null;

            for (byte findAlly = ALLY_INFO.ALLY_INFO_PLAYER; findAlly < ALLY_INFO.ALLY_INFO_MAX; findAlly++)
            {
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].militaryInfo)
                {
                    int nSlot = battol_info.FindSlotIndexUnit(buid);
                    if (nSlot >= 0)
                    {
                        ally_out = findAlly;
                        return battol_info.unit_info[nSlot];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only standby_military on each side, so units of militaries already in battle
        /// are not found here; GetUnitFindAll covers those.
        /// </summary>
        public BATTLE_CAST_UNIT_INFO GetStandbyUnit(Int16 buid, out byte ally_out)
        {
            ally_out = 0xff;

            for (byte findAlly = ALLY_INFO.ALLY_INFO_PLAYER; findAlly < ALLY_INFO.ALLY_INFO_MAX; findAlly++)
            {
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].standby_military)
                {
                    int nSlot = battol_info.FindSlotIndexUnit(buid);
                    if (nSlot >= 0)
                    {
                        ally_out = findAlly;
                        return battol_info.unit_info[nSlot];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sends one diagnostic line to the server describing where buid sits. Militaries in battle
        /// are checked first and standby ones second, stopping at the first hit. The slot field is
        /// the military's list position, not the unit's slot, and the five buid fields list
        /// unit_info entries 0 to 4 of that military.
        /// </summary>
        public void WriteLogUnit(Int16 buid)
        {
            for (byte findAlly = ALLY_INFO.ALLY_INFO_PLAYER; findAlly < ALLY_INFO.ALLY_INFO_MAX; findAlly++)
            {
                int nSquad = 0;
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].militaryInfo)
                {
                    int nSlot = battol_info.FindSlotIndexUnit(buid);
                    if (nSlot >= 0)
                    {
                        string str = "[FindUnit in Battle] buid=" + buid
                             + " ally=" + findAlly
                             + " militaryindex=" + battol_info.military_index
                             + " slot=" + nSquad
                             + " username=" + TKString.NEWString(battol_info.user_name)
                             + " buid=" + battol_info.unit_info[0].buid
                             + " buid=" + battol_info.unit_info[1].buid
                             + " buid=" + battol_info.unit_info[2].buid
                             + " buid=" + battol_info.unit_info[3].buid
                             + " buid=" + battol_info.unit_info[4].buid
                            ;
                        NrUtil.SendLogToServer(str);

                        return;
                    }
                    nSquad++;
                }
            }

            for (byte findAlly = ALLY_INFO.ALLY_INFO_PLAYER; findAlly < ALLY_INFO.ALLY_INFO_MAX; findAlly++)
            {
                int nSquad = 0;
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].standby_military)
                {
                    int nSlot = battol_info.FindSlotIndexUnit(buid);
                    if (nSlot >= 0)
                    {
                        string str = "[FindUnit in Standby] buid=" + buid
                             + " ally=" + findAlly
                             + " militaryindex=" + battol_info.military_index
                             + " slot=" + nSquad
                             + " username=" + TKString.NEWString(battol_info.user_name)
                             + " buid=" + battol_info.unit_info[0].buid
                             + " buid=" + battol_info.unit_info[1].buid
                             + " buid=" + battol_info.unit_info[2].buid
                             + " buid=" + battol_info.unit_info[3].buid
                             + " buid=" + battol_info.unit_info[4].buid
                            ;
                        NrUtil.SendLogToServer(str);

                        return;
                    }
                    nSquad++;
                }
            }

            // Reached only when neither the battle nor the standby lists hold buid.
            string strNotFound = "[Not FindUnit] buid=" + buid;
            NrUtil.SendLogToServer(strNotFound);
        }

        /// <summary>
        /// Delegates to each side's GetStandbyMilitary_ByMilitaryIndex, player side first, and
        /// returns the first non-null result.
        /// </summary>
        public BATTLE_CAST_MILITARY_INFO GetStandbyMilitary(int military_index)
        {
            for (byte ally = ALLY_INFO.ALLY_INFO_PLAYER; ally < ALLY_INFO.ALLY_INFO_MAX; ally++)
            {
                BATTLE_CAST_MILITARY_INFO standby = allyinfo[ally].GetStandbyMilitary_ByMilitaryIndex(military_index);
                if (standby != null)
                    return standby;
            }
            return null;
        }

        /// <summary>
        /// Counterpart for militaries in battle, scanning each side's militaryInfo directly.
        /// </summary>
        public BATTLE_CAST_MILITARY_INFO GetBattleMilitary_By_MilitaryIndex(int military_index)
        {
            for (byte ally = ALLY_INFO.ALLY_INFO_PLAYER; ally < ALLY_INFO.ALLY_INFO_MAX; ally++)
            {
                foreach (BATTLE_CAST_MILITARY_INFO battle in allyinfo[ally].militaryInfo)
                {
                    if (battle.military_index == military_index) 
                        return battle;
                }
            }
            return null;
        }
       
        /// <summary>
        /// Order matters: the side's own swap between leave_military and enter_military runs before
        /// the new standby military is appended, so the newcomer takes no part in that swap. A null
        /// argument or one with military_index -1 only performs the swap.
        /// </summary>
        public void EnterBattle_Standby(byte ally, int leave_military, int enter_military, BATTLE_CAST_MILITARY_INFO new_standby_military)
        {
            //현재 전투중인 특수를 교체하는 경우.
            allyinfo[ally].EnterBattle_Standby(leave_military, enter_military);

            //새로 추가된 대기 중인 특수가 있는 경우.
            if (new_standby_military != null && new_standby_military.military_index != -1)
            {
                allyinfo[ally].standby_military.Add(new_standby_military);
            }
            
        }


        /// <summary>
        /// Boolean form of GetUnit: true when any military in battle on findAlly holds buid;
        /// standby militaries are ignored.
        /// </summary>
        public bool IsMember(Int16 buid, byte findAlly)
        {
            if ((findAlly < ALLY_INFO.ALLY_INFO_PLAYER || findAlly >= ALLY_INFO.ALLY_INFO_MAX)) return false;
            if (buid == -1)
                return false;

            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[findAlly].militaryInfo)
            {
                int nSlot = battol_info.FindSlotIndexUnit(buid);
                if (nSlot >= 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the local player's side by comparing each in-battle military's user_cid with the
        /// local character's m_CID; returns 0xff when no military belongs to the local character.
        /// </summary>
        public byte GetMyCharAlly()
        {
            for (byte ally = ALLY_INFO.ALLY_INFO_PLAYER; ally < ALLY_INFO.ALLY_INFO_MAX; ally++)
            {
                foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[ally].militaryInfo)
                {
                    if (battol_info.user_cid == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID)
                        return ally;
                }
            }
            return 0xff;
        }

        /// <summary>
        /// Returns 0xff on every call, the same no-side value GetMyCharAlly uses.
        /// </summary>
        public byte GetMyGuildAlly()
        {
            return 0xff;
        }

        /// <summary>
        /// Sums GetUnitAliveCount over the side's militaries in battle; standby militaries are not
        /// counted, and an empty list gives 0.
        /// </summary>
        public int CalcTotalGenGoodCount(byte ally)
        {
            int iAliveUnitCount = 0;

            foreach (BATTLE_CAST_MILITARY_INFO battol_info in allyinfo[ally].militaryInfo)
            {
                iAliveUnitCount += battol_info.GetUnitAliveCount();
            }

            return iAliveUnitCount;
        }
    }
}
