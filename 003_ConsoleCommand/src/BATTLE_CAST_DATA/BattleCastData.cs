/*
 * Holds per-turn battle replay data: event and action lists for a turn, and each side's formation
 * state through ALLY_INFO. ALLY_INFO keeps two lists, the militaries now fighting (militaryInfo)
 * and the waiting ones (standby_military). A standby military moves into the fighting list when
 * another is swapped out. Soldier totals are recomputed from the fighting list, so they reflect
 * its contents at the moment of the call. Lookups come in two kinds: by list position (slot) and
 * by the military_index value stored in each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL.GAME;

namespace BATTLE_CAST_DATA
{
    /// <summary>
    /// Events recorded for one battle at one turn and battle time.
    /// </summary>
    public class BATTLE_CAST_EVENT
    {
        public Int64 battle_unique;
        public Int16 turn_num;
        public Int32 battle_time;
        public List<BATTLE_CAST_EVENT_INFO> eventlist = new List<BATTLE_CAST_EVENT_INFO>();
    }

    // 전투 연출된 활동 정보
    public class BATTLE_CAST_ACTIONS
    {
        public Int64 battle_unique;
        public Int16 turn_num;
        public Int32 battle_time;
        public byte action_ally;        // 계략, 분노공격 사용중인 편성
        public eCAST_TYPE cast_type;    // 현재 발생중인 cast type
        public List<BATTLE_CAST_ACTION_INFO> actionlist = new List<BATTLE_CAST_ACTION_INFO>();
    }

    /// <summary>
    /// One side's formation during a battle, with its fighting and standby militaries.
    /// </summary>
    public class ALLY_INFO
    {
        public const byte ALLY_INFO_PLAYER = 0;                     // the side of the player watching
        public const byte ALLY_INFO_ENEMY = 1;
        public const byte ALLY_INFO_MAX = 2;

        public byte battle_ally;
        public int total_combat_power;                              //전투력, 총 병사수
        public int total_soldiers;                                  //편성의 병사수는 모든부대의 병력을 합한 것.

        public short reserve_militaries;
        public short total_militaries;
        public char[] battle_ally_name = new char[21];
        public List<BATTLE_CAST_MILITARY_INFO> militaryInfo = new List<BATTLE_CAST_MILITARY_INFO>();
        public List<BATTLE_CAST_MILITARY_INFO> standby_military = new List<BATTLE_CAST_MILITARY_INFO>();

        /// <summary>
        /// total_soldiers is summed from the current militaryInfo, which Set does not fill, so it
        /// counts whatever militaries are already in the list.
        /// </summary>
        public void Set(BATTLE_CAST_ALLY_INFO data)
        {
            this.battle_ally    = data.battle_ally;
            this.battle_ally_name   = data.battle_ally_name;
            this.reserve_militaries = data.reserve_militaries;
            this.total_militaries   = data.total_militaries;
            this.total_soldiers     = GetSumSolMax();
        }

        // 부대 리스트의 총 전투력을 획득한다
        public int GetSumCombatPower()
        {
            // Adds military_power over the fighting list only, so standby militaries are not
            // counted; an empty list gives 0.
            int sumPower = 0;

            foreach (var military in militaryInfo)
            {
                sumPower += military.military_power;
            }
            return sumPower;
        }

        // 병사수 변화를 Cast data에 갱신. 갱신된 병사수와 원래 병사수 차이의 절대값을 반환
        public int UpdateState(Int16 buid, byte state, int atb, int solCnt)
        {
            // Standby units are skipped and report no change.
            if (buid == INVALID.STANDBY_BUID)
                return 0;

            int deadSolCnt = 0;
            // Searches every unit slot of every fighting military up to UNIT_PER_MILITARY_MAX; if
            // no unit has this buid, nothing changes and 0 is returned.
            foreach (var military in militaryInfo)
            {
                for (int cnt = 0; cnt < BATTLE.UNIT_PER_MILITARY_MAX; cnt++)
                {
                    var unit = military.unit_info[cnt];
                    if (unit.buid == buid)
                    {
                        // For example, sol_good 100 and solCnt 70 gives 30; a rise from 70 to 100
                        // also gives 30. If several units match, the last match's difference is
                        // returned.
                        deadSolCnt = System.Math.Abs(solCnt - unit.sol_good);
                        unit.state = state;
                        unit.sol_good = solCnt;
                    }
                }
            }
            return deadSolCnt;
        }

        // 편성의 현재 병사수 계산
        public int GetSumSolCurrent()
        {
            int sumSol = 0;
            foreach (var military in militaryInfo)
                sumSol += military.GetSumSolCurrent();

            return sumSol;
        }

        /// <summary>
        /// Maximum soldier count summed over the fighting list; Set and EnterBattle_Standby store
        /// it in total_soldiers.
        /// </summary>
        public int GetSumSolMax()
        {
            int sumSol = 0;
            foreach (var military in militaryInfo)
                sumSol += military.GetSumSolMax();

            return sumSol;
        }

        /// <summary>
        /// slotidx is a position in militaryInfo, not a military_index; out-of-range positions give
        /// null.
        /// </summary>
        public BATTLE_CAST_MILITARY_INFO GetBattleMilitary(int slotidx)
        {
            if (slotidx < 0 || slotidx >= militaryInfo.Count)
                return null;

            return militaryInfo[slotidx];
        }
        public BATTLE_CAST_MILITARY_INFO GetBattleMilitary_byMilitaryIndex(int military_index)
        {
            foreach (BATTLE_CAST_MILITARY_INFO item in militaryInfo)
            {
                if (item.military_index == military_index)
                    return item;
            }

            return null;
        }

        // 슬롯인덱스 찾기
        public int FindMilitarySlotIndex(int military_index)
        {
            // Returns the list position of the first military with this military_index, or -1 when
            // none matches.
            int idx = 0;
            foreach(BATTLE_CAST_MILITARY_INFO item in militaryInfo)
            {
                if (item.military_index == military_index)
                    return idx;
                ++idx;
            }

            return -1;
        }

        // 유닛 찾기(현재 전투 부대 정보에서만 얻어옴)
        public BATTLE_CAST_UNIT_INFO GetUnit(int militaryIdx, int generalIdx)
        {
            // militaryIdx is used as a slot position, so standby militaries are never searched.
            BATTLE_CAST_MILITARY_INFO military = GetBattleMilitary(militaryIdx);
            if (military == null)
                return null;
            return military.GetGeneralUnit_Index(generalIdx);
        }

        // 부대 찾기
        public BATTLE_CAST_MILITARY_INFO GetStandbyMilitary_ByMilitaryIndex(int military_index)
        {
            foreach (BATTLE_CAST_MILITARY_INFO item in standby_military)
            {
                if (item.military_index == military_index)
                    return item;
            }

            return null;
        }

        public BATTLE_CAST_MILITARY_INFO GetStandbyMilitary(int slot_index)
        {
            if (slot_index < 0 || slot_index >= this.standby_military.Count)
                return null;

            return this.standby_military[slot_index];
        }

        public int GetStandbyMilitaryCount()
        {
            return this.standby_military.Count;
        }

        // 첫번째 대기중인 부대 획득
        public Int16 GetMilitaryIndex_FirstStandby()
        {
            // 대기부대가 없음
            if (standby_military.Count <= 0)
                return 0;

            return standby_military[0].military_index;
        }

        // 마지막 대기부대 획득
        public short GetMilitaryIndex_LastStandby()
        {
            // 대기부대가 없음
            if (standby_military.Count <= 0)
                return 0;

            return standby_military[standby_military.Count - 1].military_index;
        }
        // 부대 삭제
        public bool RemoveMilitary(int military_index)
        {
            foreach (var military in militaryInfo)
            {
                // Returning right after Remove stops the foreach before it enumerates the modified
                // list again.
                if (military.military_index == military_index)
                {
                    militaryInfo.Remove(military);
                    return true;
                }
            }

            return false;
        }

        // 변경된 값을 표시하기 위해 기존 부대 삭제 후 추가
        // (전투 불능된 부대를 Remove하고, 대기부대를 그 자리에 추가한다.)
        public bool EnterBattle_Standby(int leave_military_index, int enter_military_index)
        {
            // 진입할 부대 정보
            BATTLE_CAST_MILITARY_INFO enter_military = GetStandbyMilitary_ByMilitaryIndex(enter_military_index);
            if (enter_military == null)
                return false;

            // 이탈할 부대 위치에 부대 정보 진입
            int ci_leave = FindMilitarySlotIndex(leave_military_index);
            // Example with [A,B,C] and B leaving at slot 1: Insert gives [A,E,B,C] and RemoveAt(2)
            // gives [A,E,C], so E takes B's slot. If B is not found, E is added at the end.
            if (-1 < ci_leave)
            {
                militaryInfo.Insert(ci_leave, enter_military);  // 삽입
                militaryInfo.RemoveAt(ci_leave + 1);            // 대체
            }
            else
                militaryInfo.Add(enter_military);

            standby_military.Remove(enter_military);               // 대기목록 삭제

            // One standby military has entered, so the reserve count drops and the soldier total
            // is recomputed for the new fighting list.
            --reserve_militaries;
            this.total_soldiers = GetSumSolMax();

            return true;
        }
    }
}
