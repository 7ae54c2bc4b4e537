/*
 * Computes the on-screen segment of a march line clipped to the visible world-map area, draws it
 * with a LineRenderer, and keeps reusable pools of map marker sub-dialogs, one list per unit kind.
 * Each pool getter returns the marker already bound to the requested unit id, otherwise reuses an
 * unused pooled marker, otherwise creates a new one and appends it to its list. ClearAllUnit turns
 * off every in-use marker and the open menus. ClearAllUnit_ForAsync turns off only markers whose
 * unit WorldCellManager no longer reports, and flags the survivors through SetIsAlreadyExist.
 */
using Protocol;

using UnityEngine;

public partial class World_Main_Dlg : Form, IUpdateable
{
    //////////////////////////////////////////////////////////////////////////
    // 침략군 라인
    Vector2[] GetScreenLine(Vector2 _start, Vector2 _end)
    {
        // The view rectangle is built in server coordinates. Its size is the fixed view cell
        // count, and its centre comes from the dialog position with X negated, shifted by 5 on
        // both axes before CreateRect.
        Vector2 cell_scale = new Vector2(WorldCellManager.WORLDMAP_VIEW_CELL_WIDTH, WorldCellManager.WORLDMAP_VIEW_CELL_HEIGHT);
        Vector2 center_point = NrTSingleton<WorldCellManager>.Instance.Convert_Sacle_Client_ToServerPos(-GetPositionX(), GetPositionY());
        center_point.x -= 5.0f;
        center_point.y -= 5.0f;

        Rect cell_rect = NrTSingleton<WorldCellManager>.Instance.CreateRect(center_point, cell_scale);

        Vector2 start = _start;
        Vector2 end = _end;
        Vector2 min_vector = new Vector2(cell_rect.x, cell_rect.y);
        Vector2 max_vector = new Vector2(cell_rect.xMax, cell_rect.yMax);

        Vector2 s_point = Vector2.zero;
        Vector2 e_point = Vector2.zero;

        bool bStartInRect = false;
        bool bEndInRect = false;
        // The endpoint containment tests run only when rectInChecke passes, so both flags stay
        // false otherwise. Each test is inclusive on all four edges, and an endpoint inside the
        // rect is converted to client space straight away.
        if (NrTSingleton<WorldCellManager>.Instance.rectInChecke(start, end, min_vector, max_vector))
        {
            if (((min_vector.x <= start.x && max_vector.x >= start.x))
                && (max_vector.y >= start.y && min_vector.y <= start.y))
            {
                bStartInRect = true;
                s_point = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(start.x, start.y);
            }

            if (((min_vector.x <= end.x && max_vector.x >= end.x))
                && (max_vector.y >= end.y && min_vector.y <= end.y))
            {
                bEndInRect = true;
                e_point = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(end.x, end.y);
            }
        }

        // The segment lies entirely outside the view, so null is returned. RefreshWarMoveLine then
        // leaves the renderer as it was.
        if (NrTSingleton<WorldCellManager>.Instance.RectOutCheck(start, end, cell_rect))
            return null;

        Vector2[] line_value = null;
        // With both ends visible no clipping is needed, and the already converted endpoints are
        // returned as they are.
        if( bStartInRect && bEndInRect )
        {
            line_value = new Vector2[2];
            line_value[0] = s_point;
            line_value[1] = e_point;
            return line_value;
        }

        // GetLinePosition returns the clipped pair in server coordinates. If its normalized
        // direction does not equal start-to-end, the two points are swapped so that index 0 lies
        // toward the start and index 1 toward the end.
        line_value = GetLinePosition(start, end, cell_rect);

        Vector2 line_Direction = end - start;
        line_Direction = line_Direction.normalized;
        Vector2 clipped_Direction = line_value[1] - line_value[0];
        clipped_Direction = clipped_Direction.normalized;

        if (line_Direction != clipped_Direction)
        {
            Vector2 temp_Point = line_value[0];
            line_value[0] = line_value[1];
            line_value[1] = temp_Point;
        }

        line_value[0] = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(line_value[0].x, line_value[0].y);
        line_value[1] = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(line_value[1].x, line_value[1].y);

        // One endpoint was visible, so the clipped point on that side is replaced with its exact
        // converted position. Example: start inside and end outside gives [s_point, clipped exit
        // point converted]. Only the start is checked first, because both inside returned earlier.
        if (bStartInRect)
        {
            line_value[0] = s_point;
        }
        else if( bEndInRect )
        {
            line_value[1] = e_point;
        }

        return line_value;
    }

    /// <summary>
    /// Writes the two clipped endpoints into the first LineRenderer under the line object. It does
    /// this only when GetScreenLine returned a segment and the object is active.
    /// </summary>
    public void RefreshWarMoveLine(GameObject line, Vector2 start, Vector2 end)
    {
        Vector2[] _value = GetScreenLine(start, end);

        if (_value == null)
            return;

        if (line != null && line.activeSelf)
        {
            LineRenderer l_render = line.GetComponentInChildren<LineRenderer>();
            if (l_render != null)
            {
                Vector2 line_start = _value[0];
                Vector2 line_end = _value[1];

                // Both endpoints are converted from the top-left origin used by GetScreenLine to a
                // middle-centre origin, using a fixed size of 0.05 by 0.05.
                line_start = Convert_TopLeft_To_MidCenter(line_start, new Vector2(0.05f, 0.05f));
                line_end = Convert_TopLeft_To_MidCenter(line_end, new Vector2(0.05f, 0.05f));

                l_render.SetPosition(0, new Vector3(line_start.x, line_start.y));
                l_render.SetPosition(1, new Vector3(line_end.x, line_end.y));

                // The texture repeat count is the length of the renderer's bounds diagonal divided
                // by 30 and truncated. For example, bounds of 90 by 120 give a length of 150 and a
                // scale of 5. Any line shorter than 30 gets a scale of 0.
                float line_distance = Vector3.Distance(Vector3.zero, l_render.bounds.size);
                int scale = (int)(line_distance / 30);
                l_render.material.mainTextureScale = new Vector2(scale, 1);
            }
        }
    }

    /// <summary>
    /// Returns a marker for unitID from the user pool. If an entry already carries that id, it is
    /// returned at once. Otherwise the last unused entry seen in the loop becomes the candidate.
    /// The candidate is returned unchanged only when its unitId is not -1; if not, a new marker is
    /// created, given object-layer depth and added to the pool.
    /// </summary>
    public World_User_SubDlg _get_new_subdlg_other_user( long unitID = 0 )
    {
        // This placeholder is the candidate when no unused entry is found. Its unitId then decides
        // whether it is returned or a fresh marker is created.
        World_User_SubDlg r_subdlg_other_user = new World_User_SubDlg();

        foreach (World_User_SubDlg subdlg_other_user in m_list_subdlg_other_user)
        {
            if (subdlg_other_user.unitId == unitID)
                return subdlg_other_user;

            if (!subdlg_other_user.IsUse)
                r_subdlg_other_user = subdlg_other_user;
        }

        // A reused marker keeps its previous unitId and depth here. Binding it to the new unit is
        // left to the caller.
        if (r_subdlg_other_user.unitId != -1)
            return r_subdlg_other_user;

        World_User_SubDlg new_subdlg_other_user = World_User_SubDlg.Create(unitID);
        new_subdlg_other_user.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_other_user.Add(new_subdlg_other_user);

        return new_subdlg_other_user;
    }

    /// <summary>
    /// Same lookup order as the user pool, applied to resource markers: exact id match first, then
    /// the last unused entry whose unitId is not -1, then a new marker at object-layer depth.
    /// </summary>
    public World_Resource_SubDlg _get_new_subdlg_resource( long unitID = 0 )
    {
        World_Resource_SubDlg subdlg_resource = new World_Resource_SubDlg();

        foreach (World_Resource_SubDlg _subdlg_resource in m_list_subdlg_resource)
        {
            if (_subdlg_resource.unitId == unitID)
                return _subdlg_resource;

            if (!_subdlg_resource.IsUse)
                subdlg_resource = _subdlg_resource;
        }

        if (subdlg_resource.unitId != -1)
            return subdlg_resource;

        World_Resource_SubDlg new_subdlg_resource = World_Resource_SubDlg.Create( unitID );
        new_subdlg_resource.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_resource.Add(new_subdlg_resource);

        return new_subdlg_resource;
    }

    /// <summary>
    /// Hideout markers are matched on UnitId, using the same reuse rules. Unlike most pools, a
    /// newly created hideout marker gets no SetPosZ call here.
    /// </summary>
    public World_Hideout_SubDlg _get_new_subdlg_hideout( long unitID = 0 )
    {
        World_Hideout_SubDlg subdlg_hideout = new World_Hideout_SubDlg();

        foreach (World_Hideout_SubDlg _subdlg_hideout in m_list_subdlg_hideout)
        {
            if (_subdlg_hideout.UnitId == unitID)
                return _subdlg_hideout;

            if (!_subdlg_hideout.IsUse)
                subdlg_hideout = _subdlg_hideout;
        }

        if (subdlg_hideout.UnitId != -1)
            return subdlg_hideout;

        World_Hideout_SubDlg new_subdlg_hideout = World_Hideout_SubDlg.Create(unitID);
        m_list_subdlg_hideout.Add(new_subdlg_hideout);

        return new_subdlg_hideout;
    }

    /// <summary>
    /// Monster pool with the same rules: id match, then the last unused entry whose unitId is not
    /// -1, then a new marker at object-layer depth.
    /// </summary>
    public World_Monster_SubDlg _get_new_subdlg_monster(long unitID = 0)
    {
        World_Monster_SubDlg subdlg_monster = new World_Monster_SubDlg();

        foreach (World_Monster_SubDlg _subdlg_monster in m_list_subdlg_monster)
        {
            if (_subdlg_monster.unitId == unitID)
                return _subdlg_monster;

            if (!_subdlg_monster.IsUse)
                subdlg_monster = _subdlg_monster;
        }

        if (subdlg_monster.unitId != -1)
            return subdlg_monster;

        World_Monster_SubDlg new_subdlg_monster = World_Monster_SubDlg.Create(unitID);
        new_subdlg_monster.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_monster.Add( new_subdlg_monster );

        return new_subdlg_monster;
    }

    /// <summary>
    /// Decoration pool with the same id-match, reuse and create order as the other pools.
    /// </summary>
    public World_Deco_SubDlg _get_new_subdlg_deco(long unitID = 0)
    {
        World_Deco_SubDlg subdlg_deco = new World_Deco_SubDlg();

        foreach (World_Deco_SubDlg _subdlg_deco in m_list_subdlg_deco)
        {
            if (_subdlg_deco.unitId == unitID)
                return _subdlg_deco;

            if (!_subdlg_deco.IsUse)
                subdlg_deco = _subdlg_deco;
        }

        if (subdlg_deco.unitId != -1)
            return subdlg_deco;

        World_Deco_SubDlg new_subdlg_deco = World_Deco_SubDlg.Create(unitID);
        new_subdlg_deco.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_deco.Add(new_subdlg_deco);

        return new_subdlg_deco;
    }

    /// <summary>
    /// Flag pool with the same id-match, reuse and create order. New flags get object-layer depth.
    /// </summary>
    public World_Flag_SubDlg _get_new_subdlg_flag(long unitID = 0)
    {
        World_Flag_SubDlg subdlg_flag = new World_Flag_SubDlg();

        foreach (World_Flag_SubDlg _subdlg_flag in m_list_subdlg_flag)
        {
            if (_subdlg_flag.unitId == unitID)
                return _subdlg_flag;

            if (!_subdlg_flag.IsUse)
                subdlg_flag = _subdlg_flag;
        }

        if (subdlg_flag.unitId != -1)
            return subdlg_flag;

        World_Flag_SubDlg new_subdlg_flag = World_Flag_SubDlg.Create(unitID);
        new_subdlg_flag.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_flag.Add(new_subdlg_flag);

        return new_subdlg_flag;
    }

    /// <summary>
    /// An entry matching unitID is returned regardless of building kind. An unused candidate is
    /// reused only if its buildingKind equals unique. Otherwise a new marker is created from both
    /// unitID and unique, and it gets no depth call here.
    /// </summary>
    public World_Enthrone_SubDlg _get_new_subdlg_enthrone(long unitID, int layer , long unique)
    {
        World_Enthrone_SubDlg subdlg_enthrone = new World_Enthrone_SubDlg();

        foreach (World_Enthrone_SubDlg _subdlg_enthrone in m_list_subdlg_enthrone)
        {
            if (_subdlg_enthrone.unitId == unitID)
                return _subdlg_enthrone;

            if (!_subdlg_enthrone.IsUse)
                subdlg_enthrone = _subdlg_enthrone;
        }

        if (subdlg_enthrone.unitId != -1 && subdlg_enthrone.buildingKind == unique)
            return subdlg_enthrone;

        World_Enthrone_SubDlg new_subdlg_enthrone = World_Enthrone_SubDlg.Create(unitID, unique);

        m_list_subdlg_enthrone.Add(new_subdlg_enthrone);

        return new_subdlg_enthrone;
    }

    /// <summary>
    /// Catapult pool with the usual id-match and reuse rules. New markers are created without a
    /// SetPosZ call.
    /// </summary>
    public World_Enthrone_Catapult_SubDlg _get_new_subdlg_enthrone_catapult(long unitID = 0, int layer = 1)
    {
        World_Enthrone_Catapult_SubDlg subdlg_enthrone = new World_Enthrone_Catapult_SubDlg();

        foreach (World_Enthrone_Catapult_SubDlg _subdlg_enthrone in m_list_subdlg_enthrone_catapult)
        {
            if (_subdlg_enthrone.unitId == unitID)
                return _subdlg_enthrone;

            if (!_subdlg_enthrone.IsUse)
                subdlg_enthrone = _subdlg_enthrone;
        }

        if (subdlg_enthrone.unitId != -1)
            return subdlg_enthrone;

        World_Enthrone_Catapult_SubDlg new_subdlg_enthrone = World_Enthrone_Catapult_SubDlg.Create(unitID);
        m_list_subdlg_enthrone_catapult.Add(new_subdlg_enthrone);

        return new_subdlg_enthrone;
    }

    /// <summary>
    /// Tile pool. Depth is set only on newly created tiles, so a reused tile keeps whatever layer
    /// depth it had before.
    /// </summary>
    public World_Enthrone_Tile_SubDlg _get_new_subdlg_enthrone_tile(long unitID = 0, int layer = 1)
    {
        World_Enthrone_Tile_SubDlg subdlg_enthrone = new World_Enthrone_Tile_SubDlg();

        foreach (World_Enthrone_Tile_SubDlg _subdlg_enthrone in m_list_subdlg_enthrone_tile)
        {
            if (_subdlg_enthrone.unitId == unitID)
                return _subdlg_enthrone;

            if (!_subdlg_enthrone.IsUse)
                subdlg_enthrone = _subdlg_enthrone;
        }

        if (subdlg_enthrone.unitId != -1)
            return subdlg_enthrone;

        World_Enthrone_Tile_SubDlg new_subdlg_enthrone = World_Enthrone_Tile_SubDlg.Create(unitID);
        // Layers 1, 2 and 3 select the OBJECT, OBJECT_2 and OBJECT_3 depths. Any other value falls
        // back to OBJECT.
        switch (layer)
        {
            case 1: new_subdlg_enthrone.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT)); break;
            case 2: new_subdlg_enthrone.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT_2)); break;
            case 3: new_subdlg_enthrone.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT_3)); break;
            default: new_subdlg_enthrone.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT)); break;
        }

        m_list_subdlg_enthrone_tile.Add(new_subdlg_enthrone);

        return new_subdlg_enthrone;
    }

    /// <summary>
    /// castleType stays 0 when the table has no row for castleIdx.
    /// </summary>
    public World_Npc_Castle_SubDlg GetNewNpcCastleDlg(long unitID, int castleIdx)
    {
        int castleType = 0;

        NrDataNpcCastleInfo data = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(castleIdx);
        if (null != data)
            castleType = data.castleType;

        World_Npc_Castle_SubDlg subdlg_NpcCastle = null;

        foreach (World_Npc_Castle_SubDlg IterNpcCastle in m_list_subdlg_NpcCastle)
        {
            if (IterNpcCastle.unitId == unitID)
                return IterNpcCastle;

            // Unlike most pools, the first suitable unused entry is kept, not the last. It must
            // also have the same castle type and a type above 0, so a castleType of 0 never reuses
            // and always creates a new marker.
            if (null == subdlg_NpcCastle && IterNpcCastle.IsUse == false && IterNpcCastle.GetCastleType == castleType && IterNpcCastle.GetCastleType > 0)
                subdlg_NpcCastle = IterNpcCastle;
        }

        if (subdlg_NpcCastle != null && subdlg_NpcCastle.unitId != -1)
            return subdlg_NpcCastle;

        // New castle markers are created from the castle type, not from unitID.
        World_Npc_Castle_SubDlg new_subdlg_NpcCastle = World_Npc_Castle_SubDlg.Create(castleType);
        new_subdlg_NpcCastle.SetPosZ(BUFFER_ISSURE.GetDepth(World_Main_Dlg.eBUFFER_TYPE.OBJECT));
        m_list_subdlg_NpcCastle.Add(new_subdlg_NpcCastle);

        return new_subdlg_NpcCastle ;
    }

    /// <summary>
    /// A pooled area counts as a match only when both unitId and unitType agree. The reuse
    /// candidate is the first unused entry, and a new area is created with this dialog as its
    /// owner.
    /// </summary>
    public World_GuildArea GetWorld_GuildArea(long _unitID, int _unittype)
    {
        World_GuildArea new_subdlg_GuildArea = null;

        foreach (World_GuildArea subdlg_GuildArea in m_GuildAreaList)
        {
            if (_unitID == subdlg_GuildArea.unitId && subdlg_GuildArea.unitType == _unittype)
                return subdlg_GuildArea;

            if (null == new_subdlg_GuildArea && subdlg_GuildArea.IsUse == false)
                new_subdlg_GuildArea = subdlg_GuildArea;
        }

        if (new_subdlg_GuildArea != null && new_subdlg_GuildArea.unitId != -1)
            return new_subdlg_GuildArea;

        World_GuildArea cGuildArea = World_GuildArea.Create(this);
        m_GuildAreaList.Add(cGuildArea);

        return cGuildArea ;
    }

    /// <summary>
    /// Turns off every in-use marker in all pools, including the guild and castle lists that have
    /// no getter here. The user and flag menus, the guild building menu and the ally dialog are
    /// turned off whatever their state. Pooled objects stay in their lists for later reuse.
    /// </summary>
    public void ClearAllUnit()
    {
        foreach (World_User_SubDlg _subdlg in m_list_subdlg_other_user)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }
        m_subdlg_other_user_menu.UseOff();
        m_subdlg_FlagMenu.UseOff();

        UseOff_GuildBuildingMenu();
        WorldAllyDlg.UseOff();

        foreach (World_Hideout_SubDlg _subdlg in m_list_subdlg_hideout)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Monster_SubDlg _subdlg in m_list_subdlg_monster)
        {
            // Monster markers are the only ones turned off with an argument, passing true.
            if (_subdlg.IsUse)
                _subdlg.UseOff(true);
        }

        foreach (World_Resource_SubDlg _subdlg in m_list_subdlg_resource)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Deco_SubDlg _subdlg in m_list_subdlg_deco)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Flag_SubDlg _subdlg in m_list_subdlg_flag)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Enthrone_SubDlg _subdlg in m_list_subdlg_enthrone)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Enthrone_Catapult_SubDlg _subdlg in m_list_subdlg_enthrone_catapult)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Enthrone_Tile_SubDlg _subdlg in m_list_subdlg_enthrone_tile)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach( World_GuildCastle_SubDlg _subdlg in m_list_subdlg_GuildCastle )
        {
            if( _subdlg.IsUse )
                _subdlg.UseOff();
        }

        foreach (World_GuildResource_SubDlg _subdlg in m_list_subdlg_GuildResource)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_GuildAttackTower_SubDlg _subdlg in m_list_subdlg_GuildAttackTower)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_GuildWareHouse_SubDlg _subdlg in m_list_subdlg_GuildWareHouse)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_Npc_Castle_SubDlg _subdlg in m_list_subdlg_NpcCastle)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }

        foreach (World_GuildArea _subdlg in m_GuildAreaList)
        {
            if (_subdlg.IsUse)
                _subdlg.UseOff();
        }
    }

    /// <summary>
    /// Uses the same pools and menus as ClearAllUnit, but keeps markers whose unit WorldCellManager
    /// still reports through IsExistUnit. Those are flagged with SetIsAlreadyExist, and all others
    /// in use are turned off. IsExistUnit is queried for every entry, but unused entries are left
    /// untouched either way.
    /// </summary>
    public void ClearAllUnit_ForAsync()
    {
        foreach (World_User_SubDlg _subdlg in m_list_subdlg_other_user)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        // The menus are closed unconditionally, the same as in ClearAllUnit, even when their unit
        // is kept.
        m_subdlg_other_user_menu.UseOff();
        m_subdlg_FlagMenu.UseOff();

        UseOff_GuildBuildingMenu();
        WorldAllyDlg.UseOff();


        foreach (World_Hideout_SubDlg _subdlg in m_list_subdlg_hideout)
        {
            // Hideout markers are looked up by UnitId, which matches the property name their
            // getter uses.
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.UnitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Monster_SubDlg _subdlg in m_list_subdlg_monster)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                // The same true argument is passed as in ClearAllUnit when a monster's unit no
                // longer exists.
                _subdlg.UseOff(true);
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Resource_SubDlg _subdlg in m_list_subdlg_resource)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Deco_SubDlg _subdlg in m_list_subdlg_deco)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Flag_SubDlg _subdlg in m_list_subdlg_flag)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Enthrone_SubDlg _subdlg in m_list_subdlg_enthrone)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Enthrone_Catapult_SubDlg _subdlg in m_list_subdlg_enthrone_catapult)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Enthrone_Tile_SubDlg _subdlg in m_list_subdlg_enthrone_tile)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_GuildCastle_SubDlg _subdlg in m_list_subdlg_GuildCastle)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }      

        foreach (World_GuildResource_SubDlg _subdlg in m_list_subdlg_GuildResource)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_GuildAttackTower_SubDlg _subdlg in m_list_subdlg_GuildAttackTower)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_GuildWareHouse_SubDlg _subdlg in m_list_subdlg_GuildWareHouse)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_Npc_Castle_SubDlg _subdlg in m_list_subdlg_NpcCastle)
        {
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }

        foreach (World_GuildArea _subdlg in m_GuildAreaList)
        {
            // Guild areas are checked by unitId alone here, while GetWorld_GuildArea also requires
            // unitType to match.
            bool itExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(_subdlg.unitId);
            if (_subdlg.IsUse && !itExist)
            {
                _subdlg.UseOff();
            }
            else if (_subdlg.IsUse && itExist)
            {
                _subdlg.SetIsAlreadyExist();
            }
        }
    }
}
