/*
 * Base for client-side war records that own a route line GameObject and a lazily created
 * WarMoveGeneral. Subclasses supply the arrival and remaining-time checks. The base drives the
 * move helper each frame, advances a shader time value on the line's material, and computes the
 * cell endpoints between which the route line is drawn.
 */
using System;
using Protocol.Plugin.Define;
using UnityEngine;

public abstract class WarInfoClient
{
    public GameObject line;
    public int m_removeCount;
    private WarMoveGeneral moveGeneral;

    protected WarInfoClient()
    {
        
    }

    public WarMoveGeneral MoveGeneral
    {
        get
        {
            // The helper is created on first access, so reading MoveGeneral after CleanUp makes a
            // fresh instance.
            if (moveGeneral == null)
            {
                moveGeneral = new WarMoveGeneral();
            }
            return moveGeneral;
        }
    }

    public abstract bool is_arrived();

    public abstract long get_remain_sec();

    public void CleanupMoveLine()
    {
        // Only the line is destroyed here; the move helper and its dialog stay.
        if (this.line != null)
        {
            UnityEngine.Object.Destroy(this.line);
            this.line = null;
        }
    }

    public void CleanUp()
    {
        if (this.line != null)
        {
            UnityEngine.Object.Destroy(this.line);
            this.line = null;
        }

        if (moveGeneral != null)
        {
            // The helper's dialog is closed before the reference is released.
            moveGeneral.CloseDLG();
            moveGeneral = null;
        }
    }

    public void Update()
    {
        // No helper is created here, so Update does nothing until MoveGeneral has been read.
        if(moveGeneral != null)
        {
            moveGeneral.Update();
        }
    }

    private float lineTime;

    public void CalLineDrawTime()
    {
        if (line != null && line.activeSelf && line.GetComponentInChildren<LineRenderer>() != null &&
            line.GetComponentInChildren<LineRenderer>().material != null)
        {
            // lineTime climbs by smoothDeltaTime × 0.04 on each call and, once it passes 1,
            // restarts at a single step. At 60 fps that step is about 0.00067, so one cycle takes
            // about 1500 frames, roughly 25 seconds.
            if (lineTime > 1)
            {
                lineTime = Time.smoothDeltaTime * 0.04f;
            }
            else
            {
                lineTime = lineTime + Time.smoothDeltaTime * 0.04f;
            }

            if (lineTime == 0)
            {
                Debug.LogError("라인타임이 0입니다.");
            }

            // The current value goes to the material's _UserTime property on every call while the
            // line is active.
            line.GetComponentInChildren<LineRenderer>().material.SetFloat("_UserTime", lineTime);
        }
    }


    static public void GetLineDrawStartEndPos(WAR_OTHERS_INFO _war_info, out CELL_POS _start, out CELL_POS _end)
    {
        _start = new CELL_POS(_war_info.from_pos);
        _end = new CELL_POS(_war_info.to_pos);

        // Both endpoints are shifted by one cell in X and Y, except the start when state is 1 (or
        // the end otherwise), which stays unshifted when IsGotoCenterPos returns true. Example:
        // from (10,20) to (30,40) with state 1 gives (11,21) to (31,41) when IsGotoCenterPos is
        // false, and (10,20) to (31,41) when it is true.
        if (_war_info.state == 1)
        {
            bool isLeader = _war_info.isLeader == 1 ? true : false;
            if (!Plugin_Common.IsGotoCenterPos(_war_info.war_type, _war_info.allybattleID, _war_info.AllybattleTargetType, isLeader))
            {
                _start.m_iPosX = _start.m_iPosX + 1;
                _start.m_iPosY = _start.m_iPosY + 1;
            }

            _end.m_iPosX = _end.m_iPosX + 1;
            _end.m_iPosY = _end.m_iPosY + 1;
        }
        else
        {
            bool isLeader = _war_info.isLeader == 1 ? true : false;
            if (!Plugin_Common.IsGotoCenterPos(_war_info.war_type, _war_info.allybattleID, _war_info.AllybattleTargetType, isLeader))
            {
                _end.m_iPosX = _end.m_iPosX + 1;
                _end.m_iPosY = _end.m_iPosY + 1;
            }

            _start.m_iPosX = _start.m_iPosX + 1;
            _start.m_iPosY = _start.m_iPosY + 1;
        }
    }

    static public void GetLineDrawStartEndPos(BATTLE_INFO _battle_info, out CELL_POS _start, out CELL_POS _end)
    {
        _start = new CELL_POS(_battle_info.from_pos);
        _end = new CELL_POS(_battle_info.to_pos);

        if (_battle_info.state == 1)
        {
            // This follows the same shifting rule as the WAR_OTHERS_INFO overload, but leadership
            // is read from char_id being equal to leader_id instead of from an isLeader flag.
            bool isLeader = _battle_info.char_id == _battle_info.leader_id ? true : false;
            if (!Plugin_Common.IsGotoCenterPos(_battle_info.war_type, _battle_info.allybattle_id, _battle_info.AllybattleTargetType, isLeader))
            {
                _start.m_iPosX = _start.m_iPosX + 1;
                _start.m_iPosY = _start.m_iPosY + 1;
            }
                
            _end.m_iPosX = _end.m_iPosX + 1;
            _end.m_iPosY = _end.m_iPosY + 1;
        }
        else
        {
            bool isLeader = _battle_info.char_id == _battle_info.leader_id ? true : false;
            if( !Plugin_Common.IsGotoCenterPos(_battle_info.war_type, _battle_info.allybattle_id, _battle_info.AllybattleTargetType, isLeader))
            {
                _end.m_iPosX = _end.m_iPosX + 1;
                _end.m_iPosY = _end.m_iPosY + 1;
            }
            
            _start.m_iPosX = _start.m_iPosX + 1;
            _start.m_iPosY = _start.m_iPosY + 1;
        }
    }
}
