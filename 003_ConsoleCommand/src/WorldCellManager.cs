/*
 * Keeps a client-side cache of world-map units and the cell math around it, with the map laid out
 * in cells of 100 client units. Scale helpers convert between client pixel coordinates and server
 * cell coordinates. NotifyCenterMove and NotifyAllRefresh compare the view center against stored
 * baselines and call cell_refresh to send a unit-list request. They share m_needAllRefresh, so a
 * request made on a move forces the next full refresh. Units enter through AddUnitList, which
 * skips duplicates by id and type, fires pending resource callbacks and post actions, and mirrors
 * type-10 units into two dictionaries; setters patch cached entries in place.
 */
using System;
using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using UnityDefine;
using TsBundle;
using Holoville.HOTween;
using static TsPlatform;
using LitJson;

public class WorldCellManager : NrTSingleton<WorldCellManager>
{

    /// <summary>
    /// Client units per cell on each axis. Every scale conversion multiplies or divides by these
    /// values, so client x 250 is cell 2.5 and cell 3 is client x 300.
    /// </summary>
    public static readonly int CELL_WIDTH = 100;
    public static readonly int CELL_HEIGHT = 100;

    /// <summary>
    /// Used here only for the refresh thresholds: integer division gives 30/3 = 10 cells on x and
    /// 18/3 = 6 cells on y.
    /// </summary>
    public static readonly int WORLDMAP_VIEW_CELL_WIDTH = 30;
    public static readonly int WORLDMAP_VIEW_CELL_HEIGHT = 18;

    /// <summary>
    /// Evaluates to sqrt(30*30 + 18*18) / 3 = sqrt(1224) / 3, about 11.66 cells. Moving the center
    /// that far in any direction triggers a refresh.
    /// </summary>
    private static readonly double WORLDMAP_REFRESH_DISTANCE = System.Math.Sqrt(WORLDMAP_VIEW_CELL_WIDTH * WORLDMAP_VIEW_CELL_WIDTH + WORLDMAP_VIEW_CELL_HEIGHT * WORLDMAP_VIEW_CELL_HEIGHT) / 3;

    public bool REFRESH_BY_TELEPORT { get; set; }

    /// <summary>
    /// Multicast callback that AddUnitList invokes when its caller passes usePostAction.
    /// </summary>
    System.Action m_postAction_on_addunit = null;

    /// <summary>
    /// Set when NotifyCenterMove sends a request and cleared by NotifyAllRefresh, so the next full
    /// refresh is forced even if the center barely moved.
    /// </summary>
    private bool m_needAllRefresh = false;	

    private WorldCellManager()
    {
    }

    public void Clear()
    {
        // Resets only the two type-10 flag dictionaries; the unit list and refresh baselines are
        // left as they are.
        ClearEnthroneFlagPosList();
    }

    public void Init()
    {
        // Moves the request baseline back to (0,0), so the next NotifyCenterMove measures its
        // distance from the origin. m_lastAllRefreshCenter and m_needAllRefresh are not reset.
        m_last_cellpos_worldunit_req.Set(0, 0);
        ClearUnitList();
    }

    public Vector2 FindCell_GetClientCoord(float _x_in, float _y_in)
    {
        // Truncation goes toward zero, so a positive value snaps to its cell's lower edge (257.3
        // becomes 200) while a negative one snaps upward (-157 becomes -100).
        double x = System.Math.Truncate(_x_in / CELL_WIDTH) * CELL_WIDTH;
        double y = System.Math.Truncate(_y_in / CELL_HEIGHT) * CELL_HEIGHT;
        
        return new Vector2((float)x, (float)y);
    }

    public Vector2 Convert_Scale_Client_ToServerPos( Vector2 _client_coord )
    {
        return Convert_Sacle_Client_ToServerPos(_client_coord.x, _client_coord.y);
    }

    public Vector2 Convert_Sacle_Client_ToServerPos( float _client_x, float _client_y )
    {
        // No rounding is applied, so the result can be fractional: (250, 130) becomes (2.5, 1.3).
        double x = _client_x / CELL_WIDTH;
        double y = _client_y / CELL_HEIGHT;

        return new Vector2((float)x, (float)y);
    }

    public Vector2 Convert_Scale_Server_ToClient( Vector2 _server_coord )
    {
        // Vector2 components are floats, so this resolves to the float overload, not the int one.
        return Convert_Scale_Server_ToClient(_server_coord.x, _server_coord.y);
    }

    public Vector2 Convert_Scale_Server_ToClient( int _server_x, int _server_y )
    {
        // Example: server cell (3, 4) maps to client (300, 400).
        double x = (float)_server_x * (float)CELL_WIDTH;
        double y = (float)_server_y * (float)CELL_HEIGHT;

        return new Vector2((float)x, (float)y);
    }

    public Vector2 Convert_Scale_Server_ToClient( float _server_x, float _server_y )
    {
        double x = _server_x * CELL_WIDTH;
        double y = _server_y * CELL_HEIGHT;

        return new Vector2((float)x, (float)y);
    }

    // 월드 맵의 화면 중앙을 0, 0, 0으로 했을때 텔레포트 창의 화면중앙이 0, 0, 0이 되도록 변경한다.
    public Vector2 Convert_TopLeft_To_MidCenter(Vector2 _pos, Vector2 _localISze)
    {
        // x becomes the offset of the image center from the map center. With a half-width of 600,
        // pos.x 700 and width 100 the result is |600 - 750| = 150.
        float mapWidthHalf = World_Main_Dlg.mapWidth / 2;
        float mapHeightHalf = World_Main_Dlg.mapHeight / 2;
        float imageWidth = _localISze.x;
        float imageHeight = _localISze.y;

        float x = 0;
        if (mapWidthHalf < _pos.x)
        {
            x = mapWidthHalf - (_pos.x + imageWidth / 2);
            x = Mathf.Abs(x);
        }
        else
        {
            x = (_pos.x + imageWidth / 2) - mapWidthHalf;
        }

        float y = 0;
        // y is mapHalf minus the image center's y, so the sign flips: a higher image gives a
        // positive y. Example: half 600, pos.y 400, height 100 gives 600 - 450 = 150.
        if (mapHeightHalf <= _pos.y)
        {
            y = mapHeightHalf - (_pos.y + imageHeight / 2);
        }
        else
        {
            y = mapHeightHalf - (_pos.y + imageHeight / 2);
        }
        return new Vector2(x, y);
    }

    // 월드 맵의 돌아가기 텔레포트 Unit중앙을 0, 0, 0 기준으로 만든다.
    public Vector2 Convert_MidCenterTo_TopLeft(Vector2 _pos, Vector2 _localISze)
    {
        // Undoes Convert_TopLeft_To_MidCenter. With half 600 and width 100, x -150 gives 400. With
        // height 100, y 150 gives 600 - 50 - 150 = 400, so the original corner comes back.
        float mapWidthHalf = World_Main_Dlg.mapWidth / 2;
        float mapHeightHalf = World_Main_Dlg.mapHeight / 2;
        float imageWidth = _localISze.x;
        float imageHeight = _localISze.y;

        float x = 0;
        if (mapWidthHalf < _pos.x)
        {
            x = (_pos.x + (mapWidthHalf - imageWidth / 2));
            x = Mathf.Abs(x);
        }
        else
        {
            x = _pos.x + (mapWidthHalf - imageWidth / 2);
        }

        float y = 0;
        if (mapHeightHalf > _pos.y)
        {
            y = mapHeightHalf - imageHeight / 2 - _pos.y;
        }
        else
        {
            y = mapHeightHalf - imageHeight / 2 + Mathf.Abs(_pos.y);
        }
        return new Vector2(x, y);
    }

    public Vector2 m_last_cellpos_worldunit_req	= new Vector2();

    private List<WORLDMAP_UNIT_INFO> m_unit_list = new List<WORLDMAP_UNIT_INFO>();

    public bool IsBoxClollision(int aL, int aR, int aB, int aT, int bL, int bR, int bB, int bT)
    {
        // Overlap test on inclusive ranges, so touching edges count as a collision. Box a spanning
        // x 5..6 and box b spanning x 6..8 share column 6 and return true when the y ranges also
        // meet.
        if ( ( aL <= bR && aR >= bL ) && ( aT >= bB && aB <= bT ) )
        {
            return true;
        }

        return false;
    }

    // 빌리지 생성시 다른 유닛 검색에 쓴다.
    public bool IsCellEmpty(int posX, int posY, int width, int height)
    {
        // The corners are inclusive: posX 10 with width 2 covers cells 10 and 11, so right is 11.
        int right = posX + width - 1;
        int bottom = posY + height - 1;

        // The whole footprint must lie within cells 0..1199 on both axes, otherwise the spot is
        // rejected without scanning units.
        if (posX < 0 || posY < 0 || right >= 1200 || bottom >= 1200)
        {
            return false;
        }

        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            WORLDMAP_UNIT_INFO info = m_unit_list[i];
            if (info == null)
            {
                continue;
            }

            // unitSize is the extent beyond the unit's origin cell, so the footprint is (unitSize
            // + 1) cells per side. The default 1 gives 2x2, and a monster's 2 gives 3x3.
            int unitSize = 1;

            if (info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_MONSTER)
            {
                unitSize = 2; 
            }
            else if(info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_FLAG ||
                info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE || 
                info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_1 ||
                info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_2)
            {
                WORLD_ENTHRONE entrone = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetData((int)info.unique);

                if (entrone != null)
                {
                    // Table sizes are full side lengths, so subtracting 1 turns them into the
                    // extent; a size of 3 covers origin + 0..2.
                    unitSize = entrone.size - 1;
                }
                else
                {
                    unitSize = 2;
                }
            }
            else if (info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_NPCCASTLE)
            {
                NrDataNpcCastleInfo npcCastleData = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData((int)info.unique);

                if (npcCastleData != null)
                {
                    unitSize = npcCastleData.castleSize - 1;
                }
                else
                {
                    unitSize = 1;
                }

            }
            else if (info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_TERRITORY ||
                info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_TERRITORY_DOOR)
            {
                // An extent of 0 means territory units occupy a single cell.
                unitSize = 0;
            }

            // A negative extent, from a table size of 0, skips the test, so that unit never
            // blocks. Example: a 2x2 request at (10,10) has right 11, and a monster at (12,9)
            // spans x 12..14, so there is no overlap.
            if (unitSize >= 0 && IsBoxClollision(posX, right, posY, bottom, info.pos.m_iPosX, info.pos.m_iPosX + unitSize, info.pos.m_iPosY, info.pos.m_iPosY + unitSize))
            {
                    return false;
            }
        }
        
        return true;
    }

    public void NotifyCenterMove(Vector2 _new_center_cellpos, eWORLDMAP_DRAW_TYPE type = eWORLDMAP_DRAW_TYPE.NORMAL)
    {
        bool isDistanceInRefreshArea = false;

        // A request is sent when the center moved at least about 11.66 cells in straight line,
        // more than 10 on x, or more than 6 on y from the last requested center. From (100,100) to
        // (107,107) the distance is 9.9 and dx is 7, but dy of 7 exceeds 6, so a refresh fires.
        float distance = Vector2.Distance(m_last_cellpos_worldunit_req, _new_center_cellpos);
        float distanceByX = System.Math.Abs(m_last_cellpos_worldunit_req.x - _new_center_cellpos.x);
        float distanceByY = System.Math.Abs(m_last_cellpos_worldunit_req.y - _new_center_cellpos.y);

        if (distance >= WORLDMAP_REFRESH_DISTANCE)
        {
            isDistanceInRefreshArea = true;
        }
        else if (distanceByX > WORLDMAP_VIEW_CELL_WIDTH / 3)
        {
            isDistanceInRefreshArea = true;
        }
        else if (distanceByY > WORLDMAP_VIEW_CELL_HEIGHT / 3)
        {
            isDistanceInRefreshArea = true;
        }

        if (isDistanceInRefreshArea)
        {
            // Marks that NotifyAllRefresh must refresh next time, even without much movement.
            m_needAllRefresh = true;
            int offsetX = 0;
            int offsetY = 0;

            cell_refresh(((int)_new_center_cellpos.x + offsetX), (int)_new_center_cellpos.y + offsetY, type);

            // The baseline is stored truncated to whole cells and only when a request is sent.
            // Small moves therefore add up against the same baseline until one crosses a
            // threshold.
            m_last_cellpos_worldunit_req = new Vector2((int)_new_center_cellpos.x + offsetX, (int)_new_center_cellpos.y + offsetY);
        }

        // The HUD coordinate display is updated on every call, whether or not a request was sent.
        Hud_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);

        if (dlg != null && dlg.bottomMenu != null)
        {
            dlg.bottomMenu.SetCoord(_new_center_cellpos);
        }
    }

    /// <summary>
    /// Baseline for NotifyAllRefresh, separate from m_last_cellpos_worldunit_req and stored without
    /// truncation.
    /// </summary>
    Vector2 m_lastAllRefreshCenter = new Vector2();

    public void NotifyAllRefresh(Vector2 _new_center_cellpos, bool isFirstLoading)
    {
        bool isDistanceInRefreshArea = false;

        float distance = Vector2.Distance(m_lastAllRefreshCenter, _new_center_cellpos);
        float distanceByX = System.Math.Abs(m_lastAllRefreshCenter.x - _new_center_cellpos.x);
        float distanceByY = System.Math.Abs(m_lastAllRefreshCenter.y - _new_center_cellpos.y);

        if (distance >= WORLDMAP_REFRESH_DISTANCE)
        {
            isDistanceInRefreshArea = true;
            TsLog.LogWarning("NotifyAllRefresh - {0}", distance);
        }
        else if (distanceByX > WORLDMAP_VIEW_CELL_WIDTH / 3)
        {
            isDistanceInRefreshArea = true;
            TsLog.LogWarning("NotifyAllRefresh_x - {0}", distanceByX);
        }
        else if (distanceByY > WORLDMAP_VIEW_CELL_HEIGHT / 3)
        {
            isDistanceInRefreshArea = true;
            TsLog.LogWarning("NotifyAllRefresh_y - {0}", distanceByY);
        }
        else if(m_needAllRefresh)
        {
            // A pending flag from NotifyCenterMove forces the refresh when the distance checks
            // alone would not.
            isDistanceInRefreshArea = true;
            TsLog.LogWarning("IsForceRefresh");
        }

        if (isDistanceInRefreshArea || isFirstLoading)
        {
            // isFirstLoading refreshes unconditionally, and any refresh here consumes the pending
            // flag.
            m_needAllRefresh = false;
            int offsetX = 0;
            int offsetY = 0;

            m_lastAllRefreshCenter = _new_center_cellpos;
                cell_refresh(((int)_new_center_cellpos.x + offsetX), (int)_new_center_cellpos.y + offsetY, eWORLDMAP_DRAW_TYPE.NORMAL);

            if (isFirstLoading)
            {
                // The move baseline is realigned only on first loading, so later NotifyCenterMove
                // calls measure from this center.
                m_last_cellpos_worldunit_req = new Vector2((int)_new_center_cellpos.x + offsetX, (int)_new_center_cellpos.y + offsetY);
            }
        }

        Hud_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);

        if (dlg != null && dlg.bottomMenu != null)
        {
            dlg.bottomMenu.SetCoord(_new_center_cellpos);
        }
    }

    public void cell_refresh(int _x, int _y, eWORLDMAP_DRAW_TYPE drawType)
    {
        // The show-end flag is cleared before the request goes out, so it stays false while the
        // request is pending.
        DrawUnitsBehaviour.WorldDataShowEnd = false;

        // The request carries the center cell and draw type; the unit list arrives separately, not
        // as a return value.
        GS_WORLDMAP_UNITLIST_REQ world_unit_list_req = new GS_WORLDMAP_UNITLIST_REQ();
        world_unit_list_req.pos.m_iPosX = _x;
        world_unit_list_req.pos.m_iPosY = _y;
        world_unit_list_req.drawType = drawType;

        SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLDMAP_UNITLIST_REQ, world_unit_list_req);
    }
    
    public bool rectInChecke(Vector2 startPos, Vector2 endPos, Vector2  rectStart , Vector2 rectEnd)
    {
        // Returns true when either endpoint lies inside the inclusive rectangle. A segment
        // crossing the rectangle with both ends outside returns false.
        if(((rectStart.x <= startPos.x) && (startPos.x <= rectEnd.x) && (rectStart.y <= startPos.y) && (startPos.y <= rectEnd.y))
            ||( (rectStart.x <= endPos.x) && (endPos.x <=rectEnd.x) && (rectStart.y <= endPos.y) && (endPos.y <= rectEnd.y )))
        {
            return true;
        }

        return false;
    }

    public bool RectOutCheck(Vector2 start , Vector2 end , Rect rect)
    {
        // Returns true only when both points lie strictly beyond the same side. A false result
        // does not prove the segment meets the rectangle; a diagonal passing outside a corner also
        // returns false.
        if(start.y < rect.y && end.y < rect.y)
        {
            return true;
        }
        else if(start.x < rect.x && end.x < rect.x)
        {
            return true;
        }
        else if(start.x > rect.xMax && end.x > rect.xMax)
        {
            return true;
        }
        else if(start.y > rect.yMax && end.y > rect.yMax)
        {
            return true;
        }

        return false;
    }

    public Rect CreateRect(Vector2 start , Vector2 end)
    {
        // Only the origin is clamped to 0..1200. Example: start (-20, 50) with end (30, 18) gives
        // the rect (0, 50, 30, 18).
        Rect t_rect = new Rect();
        t_rect.x = start.x;

        if(t_rect.x < 0f)
        {
            t_rect.x = 0f;
        }
        else if(t_rect.x > 1200f)
        {
            t_rect.x = 1200f;
        }

        t_rect.y = start.y;

        if(t_rect.y < 0f)
        {
            t_rect.y = 0f;
        }
        else if(t_rect.y > 1200f)
        {
            t_rect.y = 1200f;
        }

        // end is copied straight into width and height, so it is read as a size, not a corner.
        t_rect.width = end.x;
        t_rect.height = end.y;

        return t_rect;
    }

    public void SortUnitList()
    {
        // Reorders the shared list in place, so indices returned through GetUnit refer to
        // different units after a sort.
        m_unit_list.Sort(unitListSort);
    }

    /// <summary>
    /// Order puts type 16 first, then 2, then 1, then the rest in ascending type. Units of the same
    /// type compare as 0, and since the sort is not stable their relative order is unspecified.
    /// </summary>
    private int unitListSort(WORLDMAP_UNIT_INFO x ,  WORLDMAP_UNIT_INFO y)
    {
        if (x.unit_type == y.unit_type)
        {
            return 0;
        }

        if(y.unit_type == 16)
        {   // 국기일 경우
            return 1;
        }
        else if(x.unit_type == 16)
        {
            return -1;
        }

        if (y.unit_type == 2)
        {
            return 1;
        }
        else if(x.unit_type == 2)
        {
            return -1;
        }


        if (y.unit_type == 1)
        {   // 플레이어일 경우
            return 1;
        }
        else if(x.unit_type == 1)
        {
            return -1;
        }


        // Reached only when the types differ and neither is 16, 2 or 1, so this acts as ascending
        // order: 5 against 3 returns 1, placing 3 first.
        if(x.unit_type >= y.unit_type)
        {
            return 1;
        }
        return -1;
    }


    public void AddUnitList(WORLDMAP_UNIT_INFO _info, bool usePostAction)
    {
        // add_enable is true when a unit with the same id and type is already cached; a duplicate
        // is not replaced here (RefreshUnitInfo does that).
        bool add_enable = m_unit_list.Exists(delegate(WORLDMAP_UNIT_INFO data)
        {
            if (data.unit_id == _info.unit_id && data.unit_type == _info.unit_type)
            {
                return true;
            }
            return false;
        }
        );

        if (!add_enable)
        {
            m_unit_list.Add(_info);

            // Pending resource callbacks fire only for newly added type-2 units with a positive
            // char_id.
            if (_info.unit_type == 2 && _info.resource_info.char_id > 0)
            {
                ResourceExamine(_info.unit_id);
            }
        }

        if (_info.unit_type == 10)
        {
            // Type-10 units are mirrored even when the list already held them, but the position
            // dictionary keeps the first position recorded for an id.
            if (!m_enthrone_flag_pos_list.ContainsKey(_info.unit_id))
            {
                m_enthrone_flag_pos_list.Add(_info.unit_id, new Vector2(_info.pos.m_iPosX, _info.pos.m_iPosY));
            }

            // One entry per building kind; the most recently added unit of that kind replaces the
            // previous one.
            m_enthrone_flag_list[_info.enthrone_flag_info.building_kind] = _info;
        }

        if (usePostAction)
        {
            // Post actions run whenever requested, even if the unit was a duplicate and nothing
            // was added.
            if (m_postAction_on_addunit != null)
            {
                m_postAction_on_addunit();
            }
        }
    }

    public void RefreshUnitInfo(WORLDMAP_UNIT_INFO _info)
    {
        for (int i = 0; i < m_unit_list.Count; i++)
        {
            // Replaces only the first entry matching both id and type, and adds nothing when no
            // entry matches.
            if (m_unit_list[i].unit_id == _info.unit_id && m_unit_list[i].unit_type == _info.unit_type)
            {
                m_unit_list[i] = _info;
                break;
            }
        }
    }

    public void AddPostActionOnAddUnit(System.Action action)
    {
        // Delegates combine, so several listeners can be registered. Removing one that was never
        // added leaves the chain unchanged.
        m_postAction_on_addunit += action;
    }

    public void RemovePostActionOnAddUnit(System.Action action)
    {
        m_postAction_on_addunit -= action;
    }

    public bool IsExistUnit(long unitID)
    {
        // Matches on id alone, so a unit of any type with this id counts.
        for (int i = 0; i < m_unit_list.Count; i++)
        {
            if (m_unit_list[i].unit_id == unitID)
                return true;
        }

        return false;
    }

    public void ClearUnitList()
    {
        m_unit_list.Clear();
    }

    public int GetUnitListCount()
    {
        return m_unit_list.Count;
    }

    public WORLDMAP_UNIT_INFO GetUnit(int _index)
    {
        // Out-of-range indices return null instead of throwing.
        if (_index < 0 || _index >= GetUnitListCount())
            return null;

        return m_unit_list[_index];
    }

    public WORLDMAP_UNIT_INFO GetUnitByUnitID(long unitID, int type)
    {
        for (int i = 0; i < m_unit_list.Count; i++)
        {
            if (m_unit_list[i].unit_id == unitID && m_unit_list[i].unit_type == type)
                return m_unit_list[i];
        }

        return null;
    }

    public void RemoveUnit(long unitId, eWORLDMAP_UNIT_TYPE type)
    {
        // Iterating a ToArray snapshot lets matches be removed from the live list without breaking
        // the enumeration. Every entry matching both id and type is removed.
        foreach (WORLDMAP_UNIT_INFO info in m_unit_list.ToArray())
        {
            if (info.unit_id == unitId && info.unit_type == (int)type)
            {
                m_unit_list.Remove(info);
            }
        }

        // The hideout for this id is cleared in the dialog even if no cached unit matched.
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);

        if (dlg != null)
        {
            dlg.ClearHideout(unitId);
        }
    }

    public void RemoveUnit(WORLDMAP_UNIT_INFO _info)
    {
        foreach (WORLDMAP_UNIT_INFO info in m_unit_list.ToArray())
        {
            if (info.unit_id == _info.unit_id && info.unit_type == _info.unit_type)
            {
                m_unit_list.Remove(info);
            }
        }
    }

    public void ChangeUnitInfo(WORLDMAP_UNIT_INFO info)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            // Matches on id alone and has no break, so every entry with this id is replaced,
            // whatever its type.
            if (m_unit_list[i].unit_id == info.unit_id)
            {
                m_unit_list[i] = info;
            }
        }
    }
	
    public void SetProtectTime(long charID, long protectTime, long protectTime2)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_PLAYER && m_unit_list[i].unit_id == charID)
            {
                // Values of zero or below leave the stored times unchanged.
                if (protectTime > 0)
                {
                    m_unit_list[i].territory_info.shieldAllTime = protectTime;
                }

                if (protectTime2 > 0)
                {
                    m_unit_list[i].territory_info.shieldScoutTime = protectTime2;
                }
            }
        }
    }

    public void SetCastleWall(long charID, int hp, long fireStartTime, long fireEndTime)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_PLAYER && m_unit_list[i].unit_id == charID)
            {
                // Here the guard is >= 0, so zero is written and only negative values skip a
                // field; this differs from SetProtectTime.
                if (hp >= 0)
                {
                    m_unit_list[i].territory_info.hp = hp;
                }

                if (fireStartTime >= 0)
                {
                    m_unit_list[i].territory_info.fireStartTime = fireStartTime;
                }

                if (fireEndTime >= 0)
                {
                    m_unit_list[i].territory_info.fireEndTime = fireEndTime;
                }
            }
        }
    }

    public void SetEnthroneProtectTime(long enthroneID, long protectTime)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            // The id is matched only among the four enthrone-related unit types.
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE || 
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_1 || 
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_FLAG ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_2)
            {
                if (m_unit_list[i].unit_id == enthroneID)
                {
                    m_unit_list[i].enthrone_info.protectTime = protectTime;
                }
            }
        }
    }

    public void SetEnthroneBuffIdx(long charID, int buffIdx, long buffEndTime)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_PLAYER && m_unit_list[i].unit_id == charID)
            {
                // Both fields are written unconditionally, including zero or negative values.
                m_unit_list[i].territory_info.enthroneBuffIdx = buffIdx;
                m_unit_list[i].territory_info.enthroneBuffEndTime = buffEndTime;
            }
        }
    }

    public void SetEnthroneTime(long enthroneID, long reignTimeStart, long reignTimeEnd, long eventTimeStart, long eventTimeEnd)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_1 ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_FLAG ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_2)
            {
                if (m_unit_list[i].unit_id == enthroneID)
                {
                    // All four times are overwritten with no guard on their values.
                    m_unit_list[i].enthrone_info.reignTimeStart = reignTimeStart;
                    m_unit_list[i].enthrone_info.reignTimeEnd = reignTimeEnd;
                    m_unit_list[i].enthrone_info.eventTimeStart = eventTimeStart;
                    m_unit_list[i].enthrone_info.eventTimeEnd = eventTimeEnd;
                }
            }
        }
    }

    public void SetEnthroneOccupyGuildID(long enthroneID, long guildID)
    {
        for (int i = 0; i < m_unit_list.Count; ++i)
        {
            if (m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_1 ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_FLAG ||
                m_unit_list[i].unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE_SUB_2)
            {
                if (m_unit_list[i].unit_id == enthroneID)
                {
                    m_unit_list[i].enthrone_info.guild_id = guildID;
                }
            }
        }
    }

    public float CalcDistance(int _from_x, int _from_y, int _to_x, int _to_y)
    {
        Vector2 one = new Vector2(_from_x, _from_y);
        Vector2 two = new Vector2(_to_x, _to_y);

        // Straight-line distance in cell units: (0,0) to (3,4) gives 5.
        float distance = Vector2.Distance(one, two);

        return distance;
    }

    public long CalcMoveTime(int _from_x, int _from_y, int _to_x, int _to_y, float _speed)
    {
        Vector2 one = new Vector2(_from_x, _from_y);
        Vector2 two = new Vector2(_to_x, _to_y);

        float distance = Vector2.Distance(one, two);

        // Speed is multiplied, not divided, so it acts as time per cell. The product is rounded
        // up: distance 5 at speed 2.5 gives 12.5, returned as 13.
        double time = distance * _speed;

        time = System.Math.Ceiling(time);

        return (long)time;
    }

    //정찰가격 계산
    public int CalcScoutCost(int _from_x, int _from_y, int _to_x, int _to_y)
    {
        Vector2 one = new Vector2(_from_x, _from_y);
        Vector2 two = new Vector2(_to_x, _to_y);

        float distance = Vector2.Distance(one, two);

        // The distance-based part is truncated by the int cast and added to the table minimum.
        // Distance 5 at ratio 1.5 adds 7.
        float cost = distance * BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.SCOUT_COST_DISTANCE_RATIO);

        int defaultCost = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.SCOUT_COST_MINIMUM_VALUE);

        return defaultCost + (int)cost;
    }

    /// <summary>
    /// Maps a resource unit id to a callback that ResourceExamine invokes once when that unit
    /// arrives through AddUnitList.
    /// </summary>
    Dictionary<long, System.Action> m_ResourceInfo = new Dictionary<long, Action>();

    public void AddResourceinfo(long resourceID , System.Action callBack)
    {
        // The first callback registered for an id is kept and later ones are ignored until it is
        // removed.
        if (!m_ResourceInfo.ContainsKey(resourceID))
        {
            m_ResourceInfo.Add(resourceID, callBack);
        }
    }

    public void RemoveResourceInfo(long resourceID)
    {
        if (m_ResourceInfo.ContainsKey(resourceID))
        {
            m_ResourceInfo.Remove(resourceID);
        }
    }

    public void RemoveEnthroneFlagInfo(long i64EnthroneFlagID)
    {
        int i = 0;
        int i32BuildingKind = 0;

        // The manual index walks the snapshot in step with the live list. This holds because the
        // loop stops at the first removal, so only the first matching type-10 unit is removed.
        foreach (WORLDMAP_UNIT_INFO info in m_unit_list.ToArray())
        {
            if (info.unit_type == 10 &&
                info.unit_id == i64EnthroneFlagID)
            {
                i32BuildingKind = info.enthrone_flag_info.building_kind;
                m_unit_list.RemoveAt(i);
                break;
            }

            ++i;
        }

        // When no unit matched, the building kind stays 0, and the dictionary entry under key 0 is
        // the one removed.
        m_enthrone_flag_pos_list.Remove(i64EnthroneFlagID);
        m_enthrone_flag_list.Remove(i32BuildingKind);
    }

    /// <summary>
    /// Type-10 unit id mapped to its cell position, filled by AddUnitList.
    /// </summary>
    Dictionary<long, Vector2> m_enthrone_flag_pos_list = new Dictionary<long, Vector2>();

    public Dictionary<long, Vector2> GetEnthroneFlagPosList()
    {
        // Returns the dictionary itself, so changes made by callers affect this cache.
        return m_enthrone_flag_pos_list;
    }

    /// <summary>
    /// Type-10 units keyed by enthrone_flag_info.building_kind.
    /// </summary>
    Dictionary<int, WORLDMAP_UNIT_INFO> m_enthrone_flag_list = new Dictionary<int, WORLDMAP_UNIT_INFO>();

    public WORLDMAP_UNIT_INFO GetEnthroneFlagPosGuild(long guildID)
    {
        // The first match in dictionary enumeration order is returned, and that order is not
        // specified.
        foreach (WORLDMAP_UNIT_INFO info in m_enthrone_flag_list.Values)
        {
            if (info.territory_info.guild_id == guildID)
            {
                return info;
            }
        }

        return null;
    }

    public WORLDMAP_UNIT_INFO GetEnthroneFlagInfoByBuildingKind(int i32BuildingKind)
    {
        // Each value is stored under its own building kind, so this scan finds the entry a key
        // lookup would.
        foreach (WORLDMAP_UNIT_INFO info in m_enthrone_flag_list.Values)
        {
            if (info.enthrone_flag_info.building_kind == i32BuildingKind)
            {
                return info;
            }
        }

        return null;
    }

    public WORLDMAP_UNIT_INFO GetEnthroneInfoByBuildingKind(int i32BuildingKind)
    {
        foreach (WORLDMAP_UNIT_INFO info in m_unit_list)
        {
            // Searches the main unit list, comparing unique with the building kind.
            if (Plugin_Common.IsEnthroneUnit(info.unit_type) == true &&
                info.unique == i32BuildingKind)
            {
                return info;
            }
        }

        return null;
    }

    public void ClearEnthroneFlagPosList()
    {
        m_enthrone_flag_pos_list.Clear();
        m_enthrone_flag_list.Clear();
    }

    public void ResourceExamine(long _unitID)
    {
        // The break after RemoveResourceInfo matters because changing a dictionary while
        // enumerating it makes the next MoveNext throw. Null callbacks are removed the same way.
        foreach (KeyValuePair<long, System.Action> target in m_ResourceInfo)
        {
            long unitID = target.Key;

            if (unitID == _unitID)
            {
                System.Action callBack = target.Value;

                if (callBack != null)
                {
                    callBack();
                    RemoveResourceInfo(unitID);
                    break;
                }
                else
                {
                    RemoveResourceInfo(unitID);
                    break;
                }
            }
        }
    }

    public void DrawLine(GameObject _target)
    {
        // Lines are grouped under two new parents, one for horizontal and one for vertical lines,
        // sized from the target renderer's bounds.
        GameObject goW = new GameObject("Grid_W");
        GameObject goH = new GameObject("Grid_H");

        float start_x = 0;
        float end_x = _target.GetComponent<Renderer>().bounds.size.x;

        float start_y = 0;
        float end_y = _target.GetComponent<Renderer>().bounds.size.y;

        //Horizontal Cell
        for (int i = 0; i < end_y; i += CELL_HEIGHT)
        {
            // Horizontal lines run every CELL_HEIGHT downward, with y negated. For 200-unit-high
            // bounds the lines sit at 0 and -100, with none at the far edge. Each line gets its
            // own new material.
            var lineObj = new GameObject(string.Format("grid_0_{0}", i));
            lineObj.layer = (int)TsLayer.GUI;
            LineRenderer lr = lineObj.AddComponent<LineRenderer>();
            lr.SetWidth(3, 3);
            lr.SetVertexCount(2);
            lr.useWorldSpace = false;
            Material newMaterial = new Material(Shader.Find("Mobile/Diffuse_Alpha"));
            lr.material = newMaterial;
            Vector3 start = new Vector3(start_x, -i, 0);
            Vector3 end = new Vector3(end_x, -i, 0);
            lr.SetPosition(0, start);
            lr.SetPosition(1, end);

            lineObj.transform.parent = goW.transform;
        }

        //Vertical Cell
        for (int i = 0; i < _target.GetComponent<Renderer>().bounds.size.x; i += CELL_WIDTH)
        {
            // Vertical lines run every CELL_WIDTH. A 250-unit width gives x 0, 100 and 200.
            var lineObj = new GameObject(string.Format("grid_{0}_0", i));
            lineObj.layer = (int)TsLayer.GUI;
            LineRenderer lr = lineObj.AddComponent<LineRenderer>();

            lr.SetWidth(3, 3);
            lr.SetVertexCount(2);
            lr.useWorldSpace = false;
            Material newMaterial = new Material(Shader.Find("Mobile/Diffuse_Alpha"));
            lr.material = newMaterial;
            Vector3 start = new Vector3(0 + i, -start_y, 0);
            Vector3 end = new Vector3(0 + i, -end_y, 0);
            lr.SetPosition(0, start);
            lr.SetPosition(1, end);

            lineObj.transform.parent = goH.transform;
        }

        // Both parents sit at the target position, 10 units lower on z. Because the lines use
        // local space, they follow the parents once these are attached to the target.
        goW.transform.position = new Vector3(_target.transform.position.x, _target.transform.position.y, _target.transform.position.z - 10);
        goW.transform.parent = _target.transform;
        goH.transform.position = new Vector3(_target.transform.position.x, _target.transform.position.y, _target.transform.position.z - 10);
        goH.transform.parent = _target.transform;
    }
}
