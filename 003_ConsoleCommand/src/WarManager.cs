/*
 * Keeps the client's list of the player's own world-map wars, one MyWarInfoClient per war_id, and
 * ties it to the world map dialogs. Server battle info comes in through Set, which adds or
 * replaces an entry and then refreshes the open dialogs. Update expires arrived wars, and Remove
 * and Clear run each entry's CleanUp before dropping it. LineRendering turns each move line on or
 * off by testing it against a screen-sized rectangle, and LineMove then repositions only the lines
 * left active. The remaining methods send recall and acceleration packets, total soldiers and
 * battle points, and scan the list to answer questions about targets, types and states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL;
using GAME;

/// <summary>
/// 출정 리스트
/// </summary>
public class WarManager : NrTSingleton<WarManager>
{
    /// <summary>
    /// Shared by every method here. Set looks up an entry before adding one, so through Set each
    /// war_id appears at most once.
    /// </summary>
    private List<MyWarInfoClient> m_war_list = new List<MyWarInfoClient>();

    private WarManager()
    {
        // Init is empty, so construction only leaves m_war_list empty.
        Init();
    }

    public void Clear()
    {
        // The count is logged before ClearMyWar empties the list, so the log shows how many
        // entries were dropped.
        TsLog.LogWarning("[출정리스트 전체 초기화] Count={0}", m_war_list.Count);

        ClearMyWar();
    }

    public void Init()
    {
    }

    public void Update()
    {
        // Each entry advances its own state and line timing first. An ARRIVED entry is then
        // removed once its arrive_time is earlier than the current time.
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            m_war_list[i].Update();
            m_war_list[i].CalLineDrawTime();

            if (m_war_list[i].battle_info.state == (Int32)WAR_STATE.ARRIVED)
            {
                if (m_war_list[i].battle_info.arrive_time < Plugin_Common.GetCurTime())
                {
                    // Removal goes through the war id, so it runs ClearInfo (CleanUp and a log
                    // line) and RemoveAt on this same list while the loop is still walking it.
                    Remove(m_war_list[i]);
                }
            }
        }
    }

    public void ClearMyWar()
    {
        // CleanUp runs for every entry while the list is still intact, and only then is the list
        // emptied.
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            ClearInfo(i);
        }

        m_war_list.Clear();
    }


    /// <summary>
    /// 주둔, 출정 취소
    /// </summary>
    public void Collect_Recall(Protocol.Plugin.Define.BATTLE_INFO _info)
    {
        // The request is only sent if this war is already tracked.
        MyWarInfoClient war = Find(_info);

        if (war != null)
        {
            GS_WORLDMAP_RECALL_REQ packet = new GS_WORLDMAP_RECALL_REQ();
            // The packet carries the stored battle_info found by war_id, not the _info argument,
            // so fields that differ in the caller's copy are not sent.
            packet.battle_info = war.battle_info;

            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WORLDMAP_RECALL_REQ, packet);
        }
    }

    public void Collect_Recall_Item(Protocol.Plugin.Define.BATTLE_INFO _info)
    {
        MyWarInfoClient war = Find(_info);

        if (war != null)
        {
            GS_WORLDMAP_RECALL_REQ packet = new GS_WORLDMAP_RECALL_REQ();
            packet.battle_info = war.battle_info;
            // Unlike the plain recall, this variant names item unique 700501L with a count of 1.
            packet.i64ItemUnique = 700501L;
            packet.itemnum = 1;

            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WORLDMAP_RECALL_REQ, packet);
        }
    }

    public void Collect_Recall_Gold(Protocol.Plugin.Define.BATTLE_INFO _info)
    {
        MyWarInfoClient war = Find(_info);

        if (war != null)
        {
            GS_WORLDMAP_RECALL_REQ packet = new GS_WORLDMAP_RECALL_REQ();
            packet.battle_info = war.battle_info;

            // The required count comes from a shared constant table, not from the war itself.
            int GoldItemNum = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.WORLDMAP_RECALL_NEED_GOLD);

            int CharGold = Common_Item.GetItemNum(700001L);

            // For example, with 50 required: holding 50 or more sends the request with itemnum 50.
            // Holding 30 instead opens the purchase dialog with 30 - 50 = -20, because the
            // argument is held minus required.
            if (CharGold >= GoldItemNum)
            {
                packet.itemnum = GoldItemNum;
                SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WORLDMAP_RECALL_REQ, packet);
            }
            else
            {
                MsgBox_BuyGold_Dlg.OpenDlg(CharGold - GoldItemNum);
            }
        }
    }

    /// <summary>
    /// Set returns these as int. With default numbering ADD_NEW is 0, CHANGE_INFO is 1 and
    /// CHANGE_INFO_SAME_WAR_STATE is 2.
    /// </summary>
    public enum eSetResult
    {
        ADD_NEW,
        CHANGE_INFO,
        CHANGE_INFO_SAME_WAR_STATE,
    }
    /// <summary>
    /// Adds a new entry or overwrites an existing one that has the same war_id. The result reports
    /// which case happened and, for an update, whether the state stayed the same.
    /// </summary>
    public int Set(Protocol.Plugin.Define.BATTLE_INFO _info)
    {
        int result = 0;

        MyWarInfoClient war = Find(_info);
        if (war != null)
        {
            // The state is compared before battle_info is replaced below, so it is the old state
            // against the new one.
            if (war.battle_info.state == _info.state)
            {
                result = (int)eSetResult.CHANGE_INFO_SAME_WAR_STATE;
            }
            else
            {
                result = (int)eSetResult.CHANGE_INFO;
            }

            // Remaining time is arrive_time minus current time, and it can be negative if the
            // arrival has already passed.
            Int64 remainTime = _info.arrive_time - Plugin_Common.GetCurTime();
            TsLog.LogError(string.Format("[출정]변경. WAR_ID:{0}, WAR_TYPE:{9}, STATE:{1}, from:({2},{3}), to:({4},{5}), , 남은시간:{6}({7}초. 서버완료시간:{8}초)",
                _info.war_id, (Protocol.Plugin.Define.WAR_STATE)_info.state, _info.from_pos.m_iPosX, _info.from_pos.m_iPosY, _info.to_pos.m_iPosX, _info.to_pos.m_iPosY, Plugin_Common.CustomConvertTime_Ing(remainTime), remainTime, _info.arrive_time, (eWORLDMAP_WAR_TYPE)_info.war_type));
            war.battle_info = _info;

            // The old move line is cleaned up after the new info is stored, so the redraw below
            // builds it from the updated positions.
            war.CleanupMoveLine();
        }
        else
        {
            war = new MyWarInfoClient();
            war.battle_info = _info;

            m_war_list.Add(war);

            Int64 remainTime = _info.arrive_time - Plugin_Common.GetCurTime();

            TsLog.LogWarning("[출정]추가. WAR_ID:{0}, WAR_TYPE:{5}, STATE:{1}, 남은시간:{2}({3}초, 서버완료시간:{4}초)",
                _info.war_id, (Protocol.Plugin.Define.WAR_STATE)_info.state, Plugin_Common.CustomConvertTime_Ing(remainTime), remainTime, _info.arrive_time, (eWORLDMAP_WAR_TYPE)_info.war_type);

            result = (int)eSetResult.ADD_NEW;
        }
        
        // The map redraw runs only while the world main dialog exists and the current scene is
        // WORLD. The HUD war list and the evacuation list are refreshed separately whenever those
        // dialogs exist.
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            dlg.RefreshCurCell();
            dlg.DrawWarMoveLine(war);
            dlg.DrawWarMoveUnit(war);
            dlg.SetMonsterBattleState(war.battle_info);
        }

        Hud_Dlg hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD);
        if( hudDlg != null && hudDlg.leftMenu != null)
            hudDlg.leftMenu.ShowWarList();

        Sol_Evacuate_DLG solDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Sol_Evacuate_DLG>(G_ID.SOL_EVACUATE_DLG);
        if (solDlg != null)
            solDlg.Set_EvacuateGeneralList();

        return result;
    }

    /// <summary>
    /// Redraws the line, moving unit and monster battle state for every entry, under the same
    /// dialog and scene condition as Set. Null entries are skipped.
    /// </summary>
    public void RefreshMoveLine()
    {
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            for (int i = 0; i < m_war_list.Count; ++i)
            {
                if (null == m_war_list[i])
                    continue;
                dlg.DrawWarMoveLine(m_war_list[i]);
                dlg.DrawWarMoveUnit(m_war_list[i]);
                dlg.SetMonsterBattleState(m_war_list[i].battle_info);
            }
        }
    }

    public void LineRendering()
    {
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            for (int i = 0; i < m_war_list.Count; ++i)
            {
                if (null == m_war_list[i] || null == m_war_list[i].line)
                    continue;

                //셀이 보이는 셀 사이즈 만큼 좌표
                Vector2 cellPos = new Vector2(WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH, WorldCellManager.WORLDMAP_VIEW_CELL_HEIGHT);
                // The visible area is taken as 75% of the view cell size, centred on the dialog's
                // centre cell. For example, a 20 by 10 view gives a 15 by 7.5 rectangle whose
                // corner sits 7.5 and 3.75 lower than the centre on each axis.
                cellPos *= 0.75f;
                Vector2 ccp = dlg.CenterCellPos;
                ccp.x = ccp.x - cellPos.x * 0.5f;
                ccp.y = ccp.y - cellPos.y * 0.5f;
                Rect screenCell = NrTSingleton<WorldCellManager>.Instance.CreateRect(ccp, cellPos);

                //그림 그려줄 시작좌표와 끝좌표
                CELL_POS startPos;
                CELL_POS endPos;
                // Start and end points come from WarInfoClient's line positions for this battle,
                // and are turned into Vector2 so they can be used in the rectangle and segment
                // tests.
                WarInfoClient.GetLineDrawStartEndPos(m_war_list[i].battle_info, out startPos, out endPos);

                Vector2 startUIV2 = new Vector2(startPos.m_iPosX, startPos.m_iPosY);
                Vector2 endUIV2 = new Vector2(endPos.m_iPosX, endPos.m_iPosY);

                //그림 시작좌표와 끝좌표가 셀이 보여지는 에어리어에 있는지 검사
                Vector2 area0 = new Vector2(screenCell.x, screenCell.y);
                Vector2 area1 = new Vector2(screenCell.xMax, screenCell.yMax);
                // First test: an endpoint lies in the area. Any hit resets the miss counter and
                // turns the line on.
                if (NrTSingleton<WorldCellManager>.Instance.rectInChecke(startUIV2, endUIV2, area0, area1))
                {
                    m_war_list[i].m_removeCount = 0;
                    m_war_list[i].line.SetActive(true);
                    continue;
                }

                //셀의 상단과 line의 점과 충돌체크
                area1 = new Vector2(screenCell.xMax, screenCell.y);
                if (NkArithmetic.IsIntersection(startUIV2, endUIV2, area0, area1))
                {
                    m_war_list[i].m_removeCount = 0;
                    m_war_list[i].line.SetActive(true);
                    continue;
                }

                //셀의 좌상단과 line의 점과 충돌체크
                area0 = new Vector2(screenCell.x, screenCell.y);
                area1 = new Vector2(screenCell.x, screenCell.yMax);
                if (NkArithmetic.IsIntersection(startUIV2, endUIV2, area0, area1))
                {
                    m_war_list[i].m_removeCount = 0;
                    m_war_list[i].line.SetActive(true);
                    continue;
                }

                //셀의 우하단과 line의 점과 충돌체크
                area0 = new Vector2(screenCell.xMax, screenCell.y);
                area1 = new Vector2(screenCell.xMax, screenCell.yMax);
                if (NkArithmetic.IsIntersection(startUIV2, endUIV2, area0, area1))
                {
                    m_war_list[i].m_removeCount = 0;
                    m_war_list[i].line.SetActive(true);
                    continue;
                }

                //셀의 좌하단과 line의 점과 충돌체크
                area0 = new Vector2(screenCell.x, screenCell.yMax);
                area1 = new Vector2(screenCell.xMax, screenCell.yMax);
                if (NkArithmetic.IsIntersection(startUIV2, endUIV2, area0, area1))
                {
                    m_war_list[i].m_removeCount = 0;
                    m_war_list[i].line.SetActive(true);
                    continue;
                }

                //체크에 걸리지 않은 라인이 5번 연속 발생시 라인을 끔
                //캐릭터가 화면상에서 보여지지 않기 전에 라인을 끌경우 라인이 남아 있는 버그가 발생하여
                //일정기간 보여지지 않는다면 라인을 자동으로 끄도록 수정 
                if (m_war_list[i].m_removeCount >= 5)
                {
                    m_war_list[i].line.SetActive(false);
                    m_war_list[i].m_removeCount = 0;
                }
                else
                {
                    ++m_war_list[i].m_removeCount;
                }
            }
        }
    }

    /// <summary>
    /// Only lines that LineRendering left active are repositioned. Hidden lines keep their last
    /// position until they become active again.
    /// </summary>
    public void LineMove()
    {
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null && Teldetec.Framework.Stage.Scene.CurScene == Teldetec.Framework.Stage.Scene.Type.WORLD)
        {
            for (int i = 0; i < m_war_list.Count; ++i)
            {
                if (null == m_war_list[i] || null == m_war_list[i].line)
                    continue;
                if (m_war_list[i].line.activeSelf)
                {
                    CELL_POS startPos;
                    CELL_POS endPos;
                    WarInfoClient.GetLineDrawStartEndPos(m_war_list[i].battle_info, out startPos, out endPos);

                    dlg.RefreshWarMoveLine(
                        m_war_list[i].line,
                        new Vector2((float)startPos.m_iPosX, (float)startPos.m_iPosY),
                        new Vector2((float)endPos.m_iPosX, (float)endPos.m_iPosY));
                }
            }
        }
    }

    /// <summary>
    /// Cleans up each entry's drawn objects but keeps all entries in the list, unlike ClearMyWar.
    /// </summary>
    public void ClearDrawLine()
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            m_war_list[i].CleanUp();
        }
    }

    public void Remove(MyWarInfoClient _info)
    {
        // Removal is keyed by war_id, so whichever tracked entry has this war id is removed, even
        // if it is a different object from _info.
        Remove(_info.battle_info.war_id);
    }

    public void Remove(Int64 _war_id)
    {
        int index = _find_index(_war_id);

        if (index >= 0)
        {
            // ClearInfo runs before RemoveAt so that it can still reach the entry by this index.
            ClearInfo(index);

            m_war_list.RemoveAt(index);
        }
    }

    void ClearInfo(int _idx)
    {
        // An out-of-range index does nothing, so callers may pass -1 from a failed lookup.
        if (_idx < 0 || _idx >= m_war_list.Count)
            return;
        MyWarInfoClient info = m_war_list[_idx];

        info.CleanUp();

        TsLog.LogWarning("[출정]삭제. WAR_ID:{0}, STATE:{1}",
            info.battle_info.war_id, (Protocol.Plugin.Define.WAR_STATE)info.battle_info.state);
    }

    public MyWarInfoClient Find(Int64 _war_id)
    {
        int index = _find_index(_war_id);

        if (index >= 0)
        {
            return m_war_list[index];
        }
        return null;
    }

    public MyWarInfoClient Find(Protocol.Plugin.Define.BATTLE_INFO _info)
    {
        int index = _find_index(_info.war_id);

        if (index >= 0)
        {
            return m_war_list[index];
        }

        return null;
    }

    /// <summary>
    /// A linear scan that returns the first index with a matching war_id, or -1 when there is none
    /// or the list is empty.
    /// </summary>
    private int _find_index(Int64 _war_id)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.war_id == _war_id)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns a new array, so adding or removing entries later does not change it. The entries are
    /// still the shared objects.
    /// </summary>
    public MyWarInfoClient[] GetWarListArray()
    {
        return m_war_list.ToArray();
    }

    /// <summary>
    /// Returns the live list itself, so any change a caller makes to it changes the manager's
    /// state.
    /// </summary>
    public List<MyWarInfoClient> GetWarList()
    {
        return m_war_list;
    }

    public int GetWarCount()
    {
        return m_war_list.Count;
    }

	/// <summary>
	/// 지정된 War ID에 해당하는 인스턴스를 찾아서 반환한다.
	/// </summary>
	/// <param name="_war_id"></param>
	public MyWarInfoClient find_war(Int64 _war_id)
	{
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.war_id == _war_id)
                return m_war_list[i];
        }

		return null;
	}
    
    /// <summary>
    /// Returns the first entry whose gid matches, or null.
    /// </summary>
    public MyWarInfoClient FindByGid(Int64 gid)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.gid == gid)
                return m_war_list[i];
        }

        return null;
    }
    /// <summary>
    /// Returns the first entry whose char_id matches, typed as the WarInfoClient base.
    /// </summary>
    public WarInfoClient FindByCID(Int64 charID)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.char_id == charID)
                return m_war_list[i];
        }

        return null;
    }

    /// <summary>
    /// Adds up solnum across every soldier slot of every war, whatever the kind. Each battle_info
    /// must have a soldiers array.
    /// </summary>
    public Int64 GetAllSolCount()
    {
        Int64 cnt = 0;
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            for( int j=0; j<m_war_list[i].battle_info.soldiers.Length; ++j)
            {
                cnt += m_war_list[i].battle_info.soldiers[j].solnum;
            }
        }

        return cnt; 
    }

    public Int64 GetSoliderBattlePoint()
    {
        Int64 powerPoint = 0;
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            for (int j = 0; j < m_war_list[i].battle_info.soldiers.Length; ++j)
            {
                // Slots with solkind 0 or less are skipped. For example, 100 soldiers of a kind
                // worth 3 points add 300 to the total.
                if (m_war_list[i].battle_info.soldiers[j].solkind > 0)
                {
                    Int64 battlePoint = Base_Soldier_Manager.Get_Instance().Get_BattlePoint((int)m_war_list[i].battle_info.soldiers[j].solkind);
                    powerPoint += m_war_list[i].battle_info.soldiers[j].solnum * battlePoint;
                }
            }
        }

        return powerPoint;
    }

    public int GetSoldierNumBykind(int _solkind)
    {
        int iMysolNum = 0;
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            for (int j = 0; j < m_war_list[i].battle_info.soldiers.Length; ++j)
            {
                if (m_war_list[i].battle_info.soldiers[j].solkind == _solkind)
                {
                    // Each slot's solnum is cast to int before it is added.
                    iMysolNum += (int)m_war_list[i].battle_info.soldiers[j].solnum;
                }
            }
        }

        return iMysolNum;
    }

    /// <summary>
    /// Returns true when any tracked war has this allybattle_id.
    /// </summary>
    public bool bAllyBattleCheck(Int64 AllyBattleID)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.allybattle_id == AllyBattleID)
            {
                return true;
            }
        }

        return false;
    }

    public MyWarInfoClient GetFindByAllyBattleID(Int64 AllyBattleID)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.allybattle_id == AllyBattleID)
            {
                return m_war_list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Skips the war with the same war_id as battleInfo. Returns the first other war that either
    /// has a positive allybattle_id or is of type ATTACK_SUPPORT.
    /// </summary>
    public MyWarInfoClient GetWarInfoAllyOrSupport(Protocol.Plugin.Define.BATTLE_INFO battleInfo)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if (m_war_list[i].battle_info.war_id == battleInfo.war_id)
                continue;

            if ((m_war_list[i].battle_info.allybattle_id > 0)
                || (m_war_list[i].battle_info.war_type == (int)eWORLDMAP_WAR_TYPE.ATTACK_SUPPORT) )
            {
                return m_war_list[i];
            }
        }

        return null;
    }

    public void SetMoveGeneralPosition(Protocol.Plugin.Define.BATTLE_INFO battleInfo, Vector3 endPosition, bool bReturn =false)
    {
        // Unless bReturn is set, only a war in the WAR_RETREAT or WAR_ING state is laid out.
        // Listed wars in any other state are also skipped below.
        if ((battleInfo.state != (Int32)WAR_STATE.WAR_RETREAT)
            && (battleInfo.state != (int)WAR_STATE.WAR_ING)
            && !bReturn)
            return;

        List<MyWarInfoClient> sameTargetwar = new List<MyWarInfoClient>();
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            if ((m_war_list[i].battle_info.state != (Int32)WAR_STATE.WAR_RETREAT)
                && (m_war_list[i].battle_info.state != (int)WAR_STATE.WAR_ING))
                continue;

			// For a normal move, wars heading to the same to_pos are grouped. In return mode,
			// grouping needs the same war_type and target_id, and the type must be ATTACK_SUPPORT
			// or ALLYBATTLE.
			if (!bReturn)
			{
				//같은 목적지로 향하는 출정을 모은다.
				if (m_war_list[i].battle_info.to_pos.m_iPosX != battleInfo.to_pos.m_iPosX
					|| m_war_list[i].battle_info.to_pos.m_iPosY != battleInfo.to_pos.m_iPosY)
					continue;
				sameTargetwar.Add (m_war_list[i]);
			}
			else
			{
				//같은 위치에 모이는 출정이라면 동맹전 출정과 출전지원이다.
				//출전지원
				if (m_war_list [i].battle_info.war_type == (int)eWORLDMAP_WAR_TYPE.ATTACK_SUPPORT
					&& m_war_list [i].battle_info.war_type == battleInfo.war_type
					&& m_war_list [i].battle_info.target_id == battleInfo.target_id)
				{
					sameTargetwar.Add (m_war_list [i]);
				}

				//동맹전 출정
				if (m_war_list [i].battle_info.war_type == (int)eWORLDMAP_WAR_TYPE.ALLYBATTLE
					&& m_war_list [i].battle_info.war_type == battleInfo.war_type
					&& m_war_list [i].battle_info.target_id == battleInfo.target_id)
				{
					sameTargetwar.Add (m_war_list [i]);
				}
			}
        }

        // With two or more wars, slot i gets a fixed offset from endPosition. For example, from
        // (100,0,0) three wars land at (30,0,0), (170,0,0) and (55,41,40). Only slots 0 to 5 have
        // offsets, so a seventh or later war is not moved here.
        if (sameTargetwar.Count > 1)
        {
            for (int i = 0; i < sameTargetwar.Count; ++i)
            {
                Vector3 move_position = new Vector3(endPosition.x, endPosition.y, endPosition.z);
                // A war with no move dialog still uses up its slot index, so the wars after it
                // keep their positions.
                if( null == sameTargetwar[i].MoveGeneral.move_dlg )
                    continue;
                switch (i)
                {
                    case 0:
                        move_position.x = move_position.x - 70;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                    case 1:
                        move_position.x = move_position.x + 70;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                    case 2:
                        move_position.x = move_position.x - 45;
                        move_position.y = move_position.y + 41;
                        move_position.z = move_position.z + 40;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                    case 3:
                        move_position.x = move_position.x + 95;
                        move_position.y = move_position.y + 41;
                        move_position.z = move_position.z + 40;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                    case 4:
                        move_position.x = move_position.x - 20;
                        move_position.y = move_position.y + 82;
                        move_position.z = move_position.z + 80;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                    case 5:
                        move_position.x = move_position.x + 120;
                        move_position.y = move_position.y + 82;
                        move_position.z = move_position.z + 80;
                        sameTargetwar[i].MoveGeneral.move_dlg.container.formUI.transform.localPosition = move_position;
                        break;
                }
            }
        }
        else if (sameTargetwar.Count == 1 )
        {
            // A lone war is placed exactly at endPosition with no offset.
            if (null != sameTargetwar[0].MoveGeneral.move_dlg)
                sameTargetwar[0].MoveGeneral.move_dlg.container.formUI.transform.localPosition = endPosition;
        }

        sameTargetwar.Clear();
    }

    /// <summary>
    /// Returns true when a war with a positive war_id targets targetID, is of type ATTACK_SUPPORT,
    /// and is in state WAR_BASIC or WAR_RETREAT.
    /// </summary>
    public bool SupportCheck( long targetID )
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

            if (battleInfo == null)
                continue;
            if (battleInfo.war_id <= 0)
                continue;
            
            if(battleInfo.target_id == targetID)
            {
                if (battleInfo.state == (Int32)WAR_STATE.WAR_BASIC || battleInfo.state == (Int32)WAR_STATE.WAR_RETREAT)
                {
                    if (battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.ATTACK_SUPPORT)
                    {
                        //아군의 출전이 지원이면 도전을 터치 못하게 막음
                        return true;
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Only enthrone-type wars, as decided by IsEnthroneWar, in state WAR_BASIC or WAR_RETREAT
	/// count. They are matched on targetKind, not on target_id.
	/// </summary>
	public bool EnthroneSupportCheck( Int64 buildingKind )
	{
		for (int i = 0; i < m_war_list.Count; ++i)
		{
			Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

			if (battleInfo == null)
				continue;
            if (battleInfo.war_id <= 0)
                continue;

			if(Plugin_Common.IsEnthroneWar(battleInfo.war_type) == false)
				continue;

			if (battleInfo.state == (Int32)WAR_STATE.WAR_BASIC || battleInfo.state == (Int32)WAR_STATE.WAR_RETREAT)
			{
				if (battleInfo.targetKind == buildingKind)
				{
					return true;
				}
			}
		}

		return false;
	}
    /// <summary>
    /// Same test as SupportCheck, but the type required is GUILD_BUILDING_SUPPORT and the target is
    /// the given guild building id.
    /// </summary>
    public bool GuildBuildingSupportCheck(Int64 i64GBID)
    {
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

            if (battleInfo == null)
                continue;
            if (battleInfo.war_id <= 0)
                continue;

            if (battleInfo.target_id == i64GBID)
            {
                if (battleInfo.state == (Int32)WAR_STATE.WAR_BASIC || battleInfo.state == (Int32)WAR_STATE.WAR_RETREAT)
                {
                    if (battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.GUILD_BUILDING_SUPPORT)
                    {
                        //아군의 출전이 지원이면 도전을 터치 못하게 막음
                        return true;
                    }
                }
            }
        }

        return false;
    }

	/// <summary>
	/// Returns true when any GOLD_PRODUCTION_FACILITY war is in state WAR_BASIC or WAR_ING.
	/// </summary>
	public bool GuildBuildingResourceCheck()
	{
		for (int i = 0; i < m_war_list.Count; ++i)
		{
			Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

			if (battleInfo == null)
				continue;
			if (battleInfo.war_id <= 0)
				continue;

			if (battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.GOLD_PRODUCTION_FACILITY) 
			{
				if(battleInfo.state == (Int32)WAR_STATE.WAR_BASIC || battleInfo.state == (Int32)WAR_STATE.WAR_ING){
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Either of the two warehouse war types returns true in any state.
	/// </summary>
	public bool GuildBuildingWarehouseCheck()
	{
		for (int i = 0; i < m_war_list.Count; ++i)
		{
			Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

			if (battleInfo == null)
				continue;
			if (battleInfo.war_id <= 0)
				continue;

			//창고지원으로 가고있지 비롯해 진지에 남아있는 모든 경우를 막음.
			if (battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.WAREHOUSE_PRODUCTION_FACILITY || battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.WAREHOUSE_SUPPORT) 
			{
				return true;
			}

		}

		return false;
	}

	/// <summary>
	/// 장수철수 or 출정회군
	/// </summary>
	public void SolEvacuate_Acc(Protocol.Plugin.Define.BATTLE_INFO _war)
	{
		// The item count needed is the remaining time divided by the constant, rounded up. For
		// example, 125 remaining with a constant of 60 gives ceil(2.08) = 3.
		Int64 nremainTime = _war.arrive_time - Plugin_Common.GetCurTime();
		int nNeedGoldCount = (int)Math.Ceiling((double)nremainTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.MOIVE_ACCELER_PER_ONE_MIN));
		// When the arrival time has already passed, the count is 0 or less, so the item check is
		// skipped and the request is still sent.
		if(nNeedGoldCount > 0 && !Common_Item.IsItem(700001L, nNeedGoldCount) )
		{
			DLG_Notify_Message_mobile.SetNotifyMsg(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, NrTSingleton<TableText>.Instance.GetText("Notify", "794"), true, false);
			return;
		}
		GS_WORLDMAP_WAR_ACCELERATE_REQ packet = new GS_WORLDMAP_WAR_ACCELERATE_REQ();
		packet.war_id = _war.war_id;
		packet.useItemKind = 0;
		
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_WORLDMAP_WAR_ACCELERATE_REQ, packet);
	}

	/// <summary>
	/// A message-box callback that expects a BATTLE_INFO as its object. Anything else, including
	/// null, fails the as-cast and is ignored.
	/// </summary>
	public void On_SolEvacuate_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		Protocol.Plugin.Define.BATTLE_INFO _war = a_oObject as Protocol.Plugin.Define.BATTLE_INFO;
		if (_war == null)
			return;
		else
		{
			SolEvacuate_Acc(_war);
		}
	}
    /// <summary>
    /// 수성 수집체크
    /// </summary>
    /// <param name="targetID"></param>
    public bool IsAlreadyEnthroneCollect(Int64 targetID)
    {
        // Returns false when an ENTHRONE_COLLECT war on targetID is in state WAR_BASIC or WAR_ING,
        // and true otherwise, including when the list is empty.
        for (int i = 0; i < m_war_list.Count; ++i)
        {
            Protocol.Plugin.Define.BATTLE_INFO battleInfo = m_war_list[i].battle_info;

            if (battleInfo == null)
                continue;
            if (battleInfo.war_id <= 0)
                continue;

            if (battleInfo.war_type == (int)eWORLDMAP_WAR_TYPE.ENTHRONE_COLLECT)
            {
                if (battleInfo.target_id == targetID && (battleInfo.state == (Int32)WAR_STATE.WAR_BASIC || battleInfo.state == (Int32)WAR_STATE.WAR_ING))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
