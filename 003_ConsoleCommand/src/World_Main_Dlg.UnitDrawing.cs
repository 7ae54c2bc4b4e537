/*
 * Turns the world-map unit records held by WorldCellManager into pooled sub-dialogs on this map
 * form. The DrawUnit variants drop non-base records and dispatch by unit type to per-type draw
 * methods. DrawUnits and the three coroutines clear the matching group of sub-dialogs, then walk
 * the unit list by index. The coroutines yield periodically and stop early when
 * DrawUnitsBehaviour.isReset is raised. Each per-type method fetches a sub-dialog by unit id,
 * marks it used, loads its image bundle, wires its button, fills labels and effects, and converts
 * the server position into client space. The rest refreshes or clears hideouts, runs delayed raid
 * hand-offs, and plays flag deploy and demolish effects.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Protocol;

public partial class World_Main_Dlg : Form, IUpdateable
{
    //-----------------------------------------------------------------------------------------------------------------
    /// <summary>
    /// 단일유닛 그리는 함수.
    /// </summary>
    public bool DrawUnit(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info, bool IsForced = false)
    {
        // Records with is_base == 0 are skipped unless they are enter-base tiles; returning false
        // tells the caller loops to move on to the next index.
        if (unit_info.is_base == 0 && unit_info.unit_type != (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE)
        {
            return false;
        }

        // ENTHRONE_RED, BLUE and YELLOW all share DrawEnthrone. IsForced is passed on only to the
        // user castle, the guild types and the NPC castle; the other draw calls take no such flag.
        switch (unit_info.unit_type)
        {
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_CASTLE:
                DrawCastle(unit_info, IsForced);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_RESOURCE:
                DrawResource(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.MONSTER:
                DrawMonster(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.DECO:
                DrawDeco(unit_info);
                break;
            case (int)(Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG):
                DrawEnthroneFlag(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_RED:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_BLUE:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_YELLOW:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT:
                DrawEnthroneCatapult(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE:
                DrawEnthroneTile(unit_info);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_CASTLE:
                DrawGuildCastle(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_TOWER:
                DrawGuildAttackTower(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_RESOURCE:
                DrawGuildResource(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_WAREHOUSE:
                DrawGuildWareHouse(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.NPC_CASTLE:
                DrawNpcCastle(unit_info, IsForced);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.HIDEOUT:
                DrawHideout(unit_info);
                break;

            // Unknown types return false. True only means a case matched, not that anything
            // appeared: DrawCastle, for example, can return early and this still reports true.
            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// 이동타입만 그리는 함수. 
    /// </summary>
    public bool DrawUnit_MoveType(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info, bool IsForced = false)
    {
        // Same base filter as DrawUnit, so a record rejected here is rejected by every variant.
        if (unit_info.is_base == 0 && unit_info.unit_type != (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE)
        {
            return false;
        }

        // Covers user castles, user resources, the enthrone types, enter-base tiles, NPC castles
        // and hideouts, and leaves out monsters, decorations and guild buildings.
        switch (unit_info.unit_type)
        {
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_CASTLE:
                DrawCastle(unit_info, IsForced);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_RESOURCE:
                DrawResource(unit_info);
                break;
            case (int)(Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG):
                DrawEnthroneFlag(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_RED:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_BLUE:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_YELLOW:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT:
                DrawEnthroneCatapult(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE:
                DrawEnthroneTile(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.NPC_CASTLE:
                DrawNpcCastle(unit_info, IsForced);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.HIDEOUT:
                DrawHideout(unit_info);
                break;
            default:
                return false;
        }

        return true;
    }


    /// <summary>
    /// Covers monsters, decorations and guild buildings but not user castles or user resources. The
    /// enthrone types, tiles, NPC castles and hideouts are in both this set and the move-type set,
    /// so a full pass through the two lists can reach them twice; the IsUse checks in their draw
    /// methods decide whether the second call does anything.
    /// </summary>
    public bool DrawUnit_ExceptMoveType(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info, bool IsForced = false)
    {
        if (unit_info.is_base == 0 && unit_info.unit_type != (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE)
        {
            return false;
        }

        switch (unit_info.unit_type)
        {
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.MONSTER:
                DrawMonster(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.DECO:
                DrawDeco(unit_info);
                break;
            case (int)(Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_FLAG):
                DrawEnthroneFlag(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_RED:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_BLUE:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_YELLOW:
                DrawEnthrone(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTHRONE_CATAPULT:
                DrawEnthroneCatapult(unit_info);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.TO_ENTERBASE_TILE:
                DrawEnthroneTile(unit_info);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_CASTLE:
                DrawGuildCastle(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_TOWER:
                DrawGuildAttackTower(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_RESOURCE:
                DrawGuildResource(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_WAREHOUSE:
                DrawGuildWareHouse(unit_info, IsForced);
                break;

            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.NPC_CASTLE:
                DrawNpcCastle(unit_info, IsForced);
                break;
            case (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.HIDEOUT:
                DrawHideout(unit_info);
                break;
            default:
                return false;
        }

        return true;
    }

	//-----------------------------------------------------------------------------------------------------------------
	/// <summary>
	/// 그리는 함수.
	/// </summary>
	public void DrawUnits(bool IsForced = false)
	{
		// All pooled sub-dialogs are released before anything is drawn, so each unit starts from a
		// free slot and units no longer in the list disappear.
		ClearAllUnit();
		
	    // The dummy modes are checked in a fixed priority: resource collect, then FistMilitary,
	    // then monster. Each active mode builds its own content and returns, so the world cell
	    // list is not drawn at all.
	    if (DummyResouceCollect.IsActive)
	    {
			DummyResouceCollect.Instance.CreateDummyResouce(this);
			return;
		}
		if (FistMilitary.IsActive)
		{
			FistMilitary.Instance.CreateDummyResouce(this);
			return;
		}
		if (DummyMonster.IsActive)
		{
			DummyMonster.Instance.CreateDummyMonster(this);
			return;
		}

        // The count is read once before the loop, and units are fetched by index; null slots are
        // skipped.
        int count = NrTSingleton<WorldCellManager>.Instance.GetUnitListCount();
        for (int i = 0; i < count; ++i)
        {
            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnit(i);
            if (unit_info == null)
                continue;

		
            // DrawUnit's result only decides whether to move to the next index, and a false result
            // needs no extra handling here.
            if (!DrawUnit(unit_info, IsForced))
                continue;
		
        }
    }

    // 비동기
    public IEnumerator DrawUnitsAll_Async()
    {
        // Uses the async-specific clear, and logs the start so interrupted passes can be spotted
        // in the log.
        ClearAllUnit_ForAsync();
        TsLog.Log("DrawUnitsAll_Async");

        // The list is sorted before the count is read, so drawing follows the sorted order. The
        // yield gives the frame back before any drawing begins.
        NrTSingleton<WorldCellManager>.Instance.SortUnitList();
        yield return true;

        int count = NrTSingleton<WorldCellManager>.Instance.GetUnitListCount();
        for (int i = 0; i < count; ++i)
        {
            // Checked at the top of every iteration. The coroutine clears the flag itself before
            // stopping so that the next started pass is not cancelled too. m_IsAllLoadingEnd is
            // left unset on this path.
            if (DrawUnitsBehaviour.isReset)
            {
                TsLog.Log("isReset");
                DrawUnitsBehaviour.isReset = false;
                yield break;
            }

            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnit(i);

            if (unit_info == null)
                continue;

            // Called without IsForced, so a user castle whose sub-dialog is already in use is left
            // as it is.
            if (!DrawUnit(unit_info))
                continue;

            // Yields after indices whose remainder is 9. With DrawAsyncWaitCount = 10 and all
            // units drawn, it yields after indices 9, 19, 29 and so on, once per ten units.
            // Indices that were skipped by the continues above never reach this check, so a
            // skipped index 9 means no yield in that block. A count of 9 or less never gives
            // remainder 9, so no yields happen inside the loop.
            if ( i % DrawUnitsBehaviour.DrawAsyncWaitCount == 9 )
            {
                yield return true;
            }
        }
        // Set only when the whole list was walked without a reset.
        m_IsAllLoadingEnd = true;

        yield return true;
    }
    
    /// <summary>
    /// 그리는 함수. 이동타입만 그림.
    /// </summary>
    public void DrawUnitsMoveType()
    {
        // Only move-type sub-dialogs are cleared, so monsters, decorations and guild buildings
        // stay on screen during this redraw.
        ClearMoveType();
        TsLog.Log("DrawUnitsOnlyMoveType");

        int count = NrTSingleton<WorldCellManager>.Instance.GetUnitListCount();
        for (int i = 0; i < count; ++i)
        {
            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnit(i);
            if (unit_info == null)
                continue;

            if (!DrawUnit_MoveType(unit_info))
                continue;
        }
    }

    // 비동기. 이동타입만 그림.
    public IEnumerator DrawUnitsMoveType_Async()
    {
        // Like the synchronous version, but the list is sorted first and the frame is given back
        // before drawing.
        ClearMoveType();
        TsLog.Log("DrawUnitsOnlyMoveType_Async");

        NrTSingleton<WorldCellManager>.Instance.SortUnitList();
        yield return true;

        int count = NrTSingleton<WorldCellManager>.Instance.GetUnitListCount();
        for (int i = 0; i < count; ++i)
        {
            // Same reset handshake as DrawUnitsAll_Async: the flag is cleared here and the
            // coroutine stops.
            if (DrawUnitsBehaviour.isReset)
            {
                TsLog.Log("isReset_MoveType");
                DrawUnitsBehaviour.isReset = false;
                yield break;
            }

            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnit(i);
            if (unit_info == null)
                continue;

            if (!DrawUnit_MoveType(unit_info))
                continue;

            // An extra condition applies here: the coroutine yields on a remainder-9 index only
            // when the unit just drawn is a USER_CASTLE, so other unit types at that index never
            // pause the loop.
            if ( i % DrawUnitsBehaviour.DrawAsyncWaitCount == 9 )
            {
                if (unit_info.unit_type == (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.USER_CASTLE)
                    yield return true;
            }
        }

        yield return true;
    }

    /// <summary>
    /// 비동기 함수.
    /// 이동타입을 제외한 유닛만 지우고 그림.
    /// </summary>
    public IEnumerator DrawUnits_Async()
    {
        // Leaves move-type sub-dialogs on screen. Unlike the other coroutines, this one neither
        // sorts nor logs before drawing.
        ClearAllUnitExceptMoveType();
        yield return true;

        int count = NrTSingleton<WorldCellManager>.Instance.GetUnitListCount();
        for (int i = 0; i < count; ++i)
        {
            // The reset is handled the same way but without a log line.
            if (DrawUnitsBehaviour.isReset)
            {
                DrawUnitsBehaviour.isReset = false;
                yield break;
            }

            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnit(i);

            if (unit_info == null)
                continue;

            if (!DrawUnit_ExceptMoveType(unit_info))
                continue;

            // Uses the same remainder-9 pacing as DrawUnitsAll_Async.
            if (i % DrawUnitsBehaviour.DrawAsyncWaitCount == 9)
            {
                yield return true;
            }
        }

        yield return true;
    }

	//-----------------------------------------------------------------------------------------------------------------
	public void DrawCastle(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false)
	{
		// The castle whose unit id equals the local character id is not drawn by this method at
		// all.
		if (unit_info.unit_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
			return;

        long i64FireStartTime = unit_info.territory_info.fireStartTime;
        long i64FireEndTime = unit_info.territory_info.fireEndTime;

        int i32HP = unit_info.territory_info.hp;
        // The maximum is derived from the wall level and 2500 and clamped to at least 1.
        int i32MaxHPValue = Territory_Total_Manager.Get_Instance().Get_MakeCount(2500, unit_info.territory_info.wallLv);
        if (i32MaxHPValue <= 0)
            i32MaxHPValue = 1;

        // The displayed value is max minus territory_info.hp minus the burning wall damage. For
        // example, max 5000, hp 1200 and wall damage 300 give 3500, so the castle is drawn. If hp
        // plus damage reaches 5000, the result is zero or below and the method returns before
        // taking any sub-dialog.
        i32HP = i32MaxHPValue - i32HP - DLG_CastleWall.GetWallDamage(i64FireStartTime, i64FireEndTime);

        if (0 >= i32HP)
            return;

        // The sub-dialog is looked up or handed out by unit id; a null result means nothing is
        // drawn.
        World_User_SubDlg user_subdlg = _get_new_subdlg_other_user(unit_info.unit_id);

        if (user_subdlg == null)
            return;

        // 이미 사용중이면
        if (user_subdlg.IsUse && forceDraw == false)
            return;

        // forceDraw lets an in-use dialog be filled again; otherwise an in-use dialog was already
        // returned from above.
        user_subdlg.UseOn();
        user_subdlg.unitId = unit_info.unit_id;
        user_subdlg.goDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;

        // The path depends on government level and season. An empty result falls back to the level
        // 1 path for the same season.
        string bundlepath = NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(unit_info.territory_info.government_lv, NrTSingleton<SeasonManager>.Instance.GetSeason());
        if (bundlepath == string.Empty)
        {
            bundlepath = NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(1, NrTSingleton<SeasonManager>.Instance.GetSeason());        // 이런 일이 없길 바라며 임시 방편...
        }

        // The platform postfix and the asset extension are appended to form the full bundle path,
        // as in every bundle load in these methods.
        bundlepath = string.Format("{0}{1}{2}", bundlepath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

        BundleLoadManager.Load(user_subdlg.DT_Castle, bundlepath, this, true);
		
	    // The button carries the whole unit record so Click_Castle can read it when the player
	    // taps the castle.
	    user_subdlg.BT_Castle.data = unit_info;
	    user_subdlg.BT_Castle.Click = Click_Castle;

        //Name , guildname 그리기.
        string guildname = string.Empty;
        if (unit_info.territory_info.guild_id > 0)
        {
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() == unit_info.territory_info.guild_id )
            {
            }
            // Guild names are stored as raw data and converted with TKString.NEWString. A
            // non-empty subname becomes a bracketed prefix, so subname "AB" with guild "Name"
            // shows "[AB] Name".
            guildname = TKString.NEWString(unit_info.territory_info.guild_name);
            string subname = TKString.NEWString(unit_info.territory_info.guild_subname);
            if (subname != string.Empty)
            {
                guildname = string.Format("[{0}] {1}", subname, guildname);
            }
        }

        string name = TKString.NEWString(unit_info.territory_info.name);
        short jobid = unit_info.territory_info.jobid;
        long charID = unit_info.territory_info.charID;

        // Name, job id and character id are handed together to SetUserName.
        user_subdlg.SetUserName(name, jobid, charID);

        user_subdlg.La_GuildName.text = guildname;

        // A custom emblem is used only when both FlagIDX and PatternIDX are positive; otherwise
        // the basic texture is tried. Any failure, or having no guild, leaves a transparent
        // texture so no stale emblem from the reused dialog remains.
        if (unit_info.territory_info.guild_id > 0)
        {
            bool bRet = false;
            if (unit_info.flag_info.FlagIDX > 0 && unit_info.flag_info.PatternIDX > 0)
                bRet = NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagTex(unit_info.flag_info, user_subdlg.DT_GuildFlag);
            else
                bRet =  NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(user_subdlg.DT_GuildFlag);

            if (!bRet)
                user_subdlg.DT_GuildFlag.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
        }
        else
            user_subdlg.DT_GuildFlag.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");

        //건축물 레벨 그리기.
        user_subdlg.SetBuildingLevelPanel(unit_info.territory_info.government_lv);

        //쉴드 효과
        long all_Time = unit_info.territory_info.shieldAllTime;
        // This single timestamp is shared by the shield, fire and buff checks below.
        long now = Plugin_Common.GetCurTime();
        float wait_time, ui_size;
        // The shield shows while shieldAllTime is still in the future and is given the remaining
        // span all_Time - now. Otherwise any old shield effect on this unit is removed, which
        // matters because sub-dialogs are reused.
        if (all_Time > now)
        {
            NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(unit_info.territory_info.government_lv, out wait_time, out ui_size);

            // Non-positive table sizes are replaced by 1.1 for both values.
            if (wait_time <= 0)
                ui_size = wait_time = 1.1f;

            user_subdlg.AddEffect(DrawEffect(EffectDefine.eEffectKind.SUBGAME_SHEILD, unit_info.unit_id, user_subdlg.DT_Castle, all_Time - now, wait_time, ui_size, 1f, false));
        }
        else
            RemoveEffect(EffectDefine.eEffectKind.SUBGAME_SHEILD, unit_info.unit_id, 0);

        //화재 효과 
        long fireTime = unit_info.territory_info.fireEndTime;
        // Fire uses the same rule: shown for fireEndTime - now, removed once the end time has
        // passed.
        if (fireTime > now)
        {
            NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(unit_info.territory_info.government_lv, out wait_time, out ui_size);
            user_subdlg.AddEffect(DrawEffect(EffectDefine.eEffectKind.WORLD_FIRE, unit_info.unit_id, user_subdlg.DT_Castle, fireTime - now, wait_time, ui_size, 1f, false));
        }
        else
            RemoveEffect(EffectDefine.eEffectKind.WORLD_FIRE, unit_info.unit_id, 0);

        //Buff
        // 버프를 표시할 기회가 오면 table에서 aura 점검.
        int kIdx = unit_info.territory_info.enthroneBuffIdx;
        // A positive buff index turns on the buff display. The effect key and icon both come from
        // the enthrone buff table.
        if (0 < kIdx)
        {
            long strWaitTime = unit_info.territory_info.enthroneBuffEndTime;

            // aura에 붙은 버프를 별도 로직으로 표시.
            int effect_index = NrTSingleton<NrTableEnthroneBuff>.Instance.GetEffectKey(kIdx);
            string icon_path = NrTSingleton<NrTableEnthroneBuff>.Instance.GetIcon(kIdx);

            // An active buff adds the effect onto DT_BuffIcon and shows the icon. An expired buff
            // removes the effect and hides the icon.
            if (strWaitTime > now)
            {
                NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetSize(unit_info.territory_info.government_lv, out wait_time, out ui_size);
                BaseEffect pBauraBufEffect = DrawEffect(effect_index, unit_info.unit_id, user_subdlg.DT_BuffIcon, strWaitTime - now, wait_time, ui_size, 1f, false);

                user_subdlg.AddEffect(pBauraBufEffect);
                user_subdlg.DT_BuffIcon.gameObject.SetActive(true);
                user_subdlg.DT_BuffIcon.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(icon_path);
            }
            else
            {
                RemoveEffect(effect_index, unit_info.unit_id, 0);
                user_subdlg.DT_BuffIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no buff index the icon is hidden, which clears it on reused dialogs.
            user_subdlg.DT_BuffIcon.gameObject.SetActive(false);
        }
        
        // 행렬 재조정
        Vector2 unit_vec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        // The server position is scaled to client space, then shifted from a top-left anchor to a
        // centred one using the dialog root's size.
        Vector2 new_vec = Convert_TopLeft_To_MidCenter(unit_vec, user_subdlg.rootContainer.localSize);
        user_subdlg.SetPos(new_vec);
    }

    public void DrawResource(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // unitId is set even when the dialog is already in use, so the fields below refresh on
        // every call.
        World_Resource_SubDlg resource_subdlg = _get_new_subdlg_resource(unit_info.unit_id);

        if (resource_subdlg == null)
            return;

        resource_subdlg.unitId = unit_info.unit_id;

        // The image bundle is loaded only on first use. A redraw of an in-use resource keeps its
        // image but gets new button data and label text.
        if (!resource_subdlg.IsUse)
        {
            //리소스 이미지 설정
            string bundlepath = string.Format("{0}{1}{2}",
                NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath(unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()),
                TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

            // A negative unique makes the resource type choose the table path instead: TROPHY uses
            // 1, TRAPPED_TIMBER 2, POISON_MARSH 3 and CREVICE 4. Any other type keeps the path
            // built from the negative unique.
            if (unit_info.unique < 0)	// 거점전에 나오는 유닛은 테이블에서 받아온다...
            {
                if (unit_info.resource_info.resource_type == (int)Protocol.Plugin.Define.RESOURCE_TYPE.TROPHY)
                    bundlepath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath(1, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
                else if (unit_info.resource_info.resource_type == (int)Protocol.Plugin.Define.RESOURCE_TYPE.TRAPPED_TIMBER)
                    bundlepath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath(2, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
                else if (unit_info.resource_info.resource_type == (int)Protocol.Plugin.Define.RESOURCE_TYPE.POISON_MARSH)
                    bundlepath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath(3, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
                else if (unit_info.resource_info.resource_type == (int)Protocol.Plugin.Define.RESOURCE_TYPE.CREVICE)
                    bundlepath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldResource_Manager>.Instance.Get_BundlePath(4, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

            }

            BundleLoadManager.Load(resource_subdlg.DT_Resource, bundlepath, this, true);
        }

        resource_subdlg.UseOn();

        resource_subdlg.BT_Resource.data = unit_info;
        resource_subdlg.BT_Resource.Click = Click_Resource;

        //Name , guildname 그리기.
        string owner = string.Empty;
        string guildname = string.Empty;
        string owner_name = Plugin_Common.get_resource_name(unit_info.resource_info.resource_type);
        // The label reads "Lv.<level> <resource name>(<formatted item count>)".
        string resource_name = string.Format("Lv.{0} {1}({2})", unit_info.resource_info.level, owner_name, Plugin_Common.Number_Format(unit_info.resource_info.itemnum));
        resource_subdlg.La_ResourceName.text = resource_name;

        // A negative char_id means an NPC holds the resource. Its name string is split on '@', and
        // the first part is parsed as an NPC castle index; if parsing fails, idx stays 0.
        if (unit_info.resource_info.char_id < 0)
        {
            string[] idx_charName = NrTSingleton<OthersWarManager>.Instance.Get_Resource_UserName(unit_info.unit_id).Split('@');
            // At least two parts are required; otherwise owner and guild names stay empty.
            if (1 < idx_charName.Length)
            {
                int idx = 0;
                int.TryParse(idx_charName[0], out idx);
                NrDataNpcCastleInfo pData = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(idx);
                if (pData != null)
                {
                    owner = NrTSingleton<TableText>.Instance.GetText(pData.langType, pData.langIdx);
                    // The NPC castle's text gets its "Lv" parameter filled from the castle data,
                    // and the guild name comes from the NPC guild table.
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref owner, owner, "Lv", pData.lv);

                    NrDataNpcGuildInfo npcguildpData = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(pData.guildID);
                    if (npcguildpData != null)
                    {
                        guildname = NrTSingleton<TableText>.Instance.GetText(npcguildpData.langType, npcguildpData.langIdx);
                    }
                }
            }
        }
        else
        {
            // For a player owner the guild name is built with the same bracketed-subname rule used
            // for castles.
            Protocol.Plugin.Define.WAR_OTHERS_INFO emplyee = NrTSingleton<OthersWarManager>.Instance.Get_Resource_WAR_OTHERS_INFO(unit_info.unit_id);
            if (emplyee != null)
            {
                guildname = TKString.NEWString(emplyee.guild_name);

                string subname = TKString.NEWString(emplyee.guild_subname);
                if (subname != string.Empty)
                {
                    guildname = string.Format("[{0}] {1}", subname, guildname);
                }
            }

            owner = NrTSingleton<OthersWarManager>.Instance.Get_Resource_UserName(unit_info.unit_id);
            // A player name that contains '@' is blanked, since that is the separator format used
            // for NPC owners above.
            if (owner.Contains("@"))
                owner = string.Empty;
        }

        // The owner name line on the resource dialog is hidden.
        resource_subdlg.UserName_Visible(false);

        // 행렬 재조정
        Vector2 unit_vec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        Vector2 new_vec = Convert_TopLeft_To_MidCenter(unit_vec, resource_subdlg.rootContainer.localSize);
        resource_subdlg.SetPos(new_vec);
    }

    public void ClearHideout(long unitId)
    {
        // The hideout dialog is looked up by unit id and released only if it is currently in use.
        World_Hideout_SubDlg ResourceSubDlg = _get_new_subdlg_hideout(unitId);

        if (ResourceSubDlg == null || false == ResourceSubDlg.IsUse)
            return;

        ResourceSubDlg.UseOff();
    }

    /**
    @brief 선제타격 다른 유저꺼
    */
    public IEnumerator WaitOtherAttackRaid(Protocol.Plugin.Define.WAR_OTHERS_INFO info, bool other = true)
    {
        // After a fixed 5-second wait, the other user's raid info is handed to OthersWarManager.
        float waitSec = 5.0f;

        yield return new WaitForSeconds(waitSec);

        NrTSingleton<OthersWarManager>.Instance.Set(info);
    }

    /**
    @brief 내 타격. 
    */
    public IEnumerator WaitAttackRaid(Protocol.Plugin.Define.BATTLE_INFO info, bool other = true)
    {
        // After a fixed 5-second wait, the local battle info is handed to WarManager.
        float waitSec = 5.0f;

        yield return new WaitForSeconds(waitSec);

        NrTSingleton<WarManager>.Instance.Set(info);
    }

    /**
    @brief  선제타격 쪽 레이드 강제 제거. 네트웍 딜레이 시 TBS 연출이 없는 상황 처리.
    */
    public IEnumerator WaitAttackRaidAnimation(long uniqueId)
    {
        // After 5 seconds the hideout is removed from both the world cell list and
        // MyHideoutManager, so the map no longer lists it even if no battle sequence arrived.
        float waitSec = 5.0f;

        yield return new WaitForSeconds(waitSec);

        NrTSingleton<WorldCellManager>.Instance.RemoveUnit(uniqueId,
            Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.HIDEOUT);
        MyHideoutManager.I.Remove(uniqueId);
    }

    public void RefreshHideout(long unitId, int remainedHp)
    {
        World_Hideout_SubDlg ResourceSubDlg = _get_new_subdlg_hideout(unitId);

        if (ResourceSubDlg == null || false == ResourceSubDlg.IsUse)
            return;

        // Only a dialog that is already drawn is refreshed.
        int curHp = remainedHp;
        if (curHp > 0)
        {
            Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo =
                    NrTSingleton<WorldCellManager>.Instance.GetUnitByUnitID(unitId,
                    (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.HIDEOUT);
            if (unitInfo != null)
            {
            }
        }
        else
        {
            // Zero or negative HP releases the sub-dialog and drops the hideout from
            // MyHideoutManager; the world cell list entry is not touched here.
            ResourceSubDlg.UseOff();
            MyHideoutManager.I.Remove(unitId);
        }
    }

    public void DrawHideout(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo)
    {
        // A null dialog means nothing is drawn; an in-use dialog is left as is, so a redraw cannot
        // update an existing hideout.
        World_Hideout_SubDlg hideoutDlg = _get_new_subdlg_hideout(unitInfo.unit_id);

        if (hideoutDlg == null)
        {
            return;
        }

        // 이미 그려져 있으면
        if (hideoutDlg.IsUse == true)
            return;

        // The dialog is marked used and given both ids before the portrait is drawn.
        hideoutDlg.UseOn();
        hideoutDlg.UnitId = unitInfo.unit_id;
        hideoutDlg.UniqueId = unitInfo.unique;
        hideoutDlg.DrawPortrait();
        hideoutDlg.goDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;

        // Without a table entry for the unique, the dialog is shown with no building image, click
        // handler, name, level or HP.
        DataWorldHideout hideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(unitInfo.unique);
        if (hideout != null) {
            BundleLoadManager.Load(hideoutDlg.HideoutBuildingImage, hideout.GetBundleName(NrTSingleton<SeasonManager>.Instance.GetSeason()), this, true);
            hideoutDlg.HideoutButton.data = unitInfo;
            hideoutDlg.HideoutButton.Click = OnClickHideoutObject;
            hideoutDlg.HideoutNameLabel.text = hideout.GetName();
            hideoutDlg.SetBuildingLevelPanel(hideout.DisplayLevel);
            // The HP value is passed together with the fixed second argument 100.
            hideoutDlg.SetHp(unitInfo.world_hideout.I32HP, 100);
        }

        // 쉴드 효과
        if (unitInfo.world_hideout.IsProtectShield == 1)
        {
            // The shield is sized from territory_info.government_lv and falls back to 1.1 as in
            // DrawCastle. Its duration is float.MaxValue, so it stays until RemoveEffect is called
            // for this unit.
            float wait_time, ui_size;
            NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.
                    GetSize(unitInfo.territory_info.government_lv, out wait_time, out ui_size);

            if (wait_time <= 0)
                ui_size = wait_time = 1.1f;

            hideoutDlg.AddEffect(
                    DrawEffect(EffectDefine.eEffectKind.SUBGAME_SHEILD,
                            unitInfo.unit_id, hideoutDlg.HideoutBuildingImage,
                            float.MaxValue, wait_time, ui_size, 1f, false));
        }
        else
        {
            RemoveEffect(EffectDefine.eEffectKind.SUBGAME_SHEILD, unitInfo.unit_id, 0);
        }
        

        // 위치 설정.
        Vector2 unitVec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(
                    unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
        // Centring here uses WorldCellManager's conversion with the WorldHideoutRoot size.
        unitVec = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(unitVec, hideoutDlg.WorldHideoutRoot.localSize);
        hideoutDlg.SetPos(unitVec);
    }

    private void DrawMonster(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        World_Monster_SubDlg monster_subdlg = _get_new_subdlg_monster(unit_info.unit_id);

        if (monster_subdlg == null)
            return;

        // A missing table entry returns before UseOn, so the dialog is not marked used and nothing
        // is shown.
        WORLD_MONSTER kGMtable = NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetData(unit_info.unique);
        if (kGMtable == null)
            return;

        // 이미 그려져 있으면
        if (monster_subdlg.IsUse)
            return;

        // The monster is marked used only after the table check; an already-used monster dialog
        // returned just above.
        monster_subdlg.UseOn();

        monster_subdlg.goDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;

        // An empty or "0" TK2D path means a static bundle image. Any other value is resolved to a
        // tk2d type and shown in its idle state.
        if (string.IsNullOrEmpty(kGMtable.imagepath_TK2D) || kGMtable.imagepath_TK2D.Equals("0"))
        {
            // 몬스터 이미지 설정
            string imagepath = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldMonster_Manager>.Instance.GetBundlePath((long)kGMtable.MonsterUnique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

            BundleLoadManager.Load(monster_subdlg.DT_Monster, imagepath, this, true);
        }
        else
        {
            tk2dManager.eTK2D_TYPE kType = NrTSingleton<tk2dManager>.Instance.GetTypeName(kGMtable.imagepath_TK2D);
            monster_subdlg.SetMonsterImage(unit_info.pos, kType, tk2dManager.Tk2dObject.eState.idle);
        }

        // The button carries the full unit record for Click_Monster.
        monster_subdlg.unitId = unit_info.unit_id;

        monster_subdlg.BT_Monster.data = unit_info;
        monster_subdlg.BT_Monster.Click = Click_Monster;

        CHARKIND_INFO pCharKind = NrTSingleton<NrTableWorldMonster_Manager>.Instance.Get_CHARKIND_INFO(unit_info.unique);

        // Without a CHARKIND entry the method stops after the image and button are set, so the
        // name label and position are not updated.
        if (pCharKind == null)
            return;

        string id = string.Empty;

        // Interface text "265" is the template; its MonLV and MonName parameters are filled with
        // the monster's level and its character kind name.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref id, NrTSingleton<TableText>.Instance.GetTextByInterface("265"), "MonLV", unit_info.mon_info.level, "MonName", pCharKind.GetName());

        monster_subdlg.La_MonsterName.text = id;

        // Every child of DT_Monster is moved to the TERRITORY layer, which also covers objects
        // created by the bundle load or the tk2d image.
        NrUtil.SetAllChildLayer(monster_subdlg.DT_Monster.gameObject, (int)UnityDefine.TsLayer.TERRITORY);

        // 행렬 재조정
        Vector2 unit_vec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        Vector2 new_vec = Convert_TopLeft_To_MidCenter(unit_vec, monster_subdlg.rootContainer.localSize);

        monster_subdlg.SetPos(new_vec);
    }

    private void DrawDeco(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // There is no IsUse check here, so every call reloads the image and repositions the
        // decoration.
        World_Deco_SubDlg Deco_SubDlg = _get_new_subdlg_deco(unit_info.unit_id);

        if (Deco_SubDlg == null)
            return;

        Deco_SubDlg.UseOn();
        Deco_SubDlg.unitId = unit_info.unit_id;
        Deco_SubDlg.goDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;

        // 이미지 설정
        string imagepath = string.Format("{0}{1}{2}",
            NrTSingleton<NrTableWorldDeco_Manager>.Instance.GetBundlePath(unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()),
            TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

        BundleLoadManager.Load(Deco_SubDlg.DT_Deco, imagepath, this, true);

        // 행렬 재조정
        Vector2 unit_vec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        Vector2 new_vec = Convert_TopLeft_To_MidCenter(unit_vec, Deco_SubDlg.rootContainer.localSize);
        Deco_SubDlg.SetPos(new_vec);
    }

    private void DrawEnthroneFlag(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        World_Flag_SubDlg Flag_SubDlg = _get_new_subdlg_flag(unit_info.unit_id);

        if (Flag_SubDlg == null)
            return;

        // 이미 그려져 있으면
        if (Flag_SubDlg.IsUse)
            return;

        // The flag image is always the FLAG_HAN tk2d type in its idle state.
        Flag_SubDlg.UseOn();

        tk2dManager.eTK2D_TYPE kType = tk2dManager.eTK2D_TYPE.FLAG_HAN;

        // 이미지 설정
        Flag_SubDlg.SetFlagImage(unit_info.pos, kType, tk2dManager.Tk2dObject.eState.idle);

        Flag_SubDlg.unitId = unit_info.unit_id;

        // Unlike the other buttons, this one carries only the unit id, which Click_Enthrone_Flag
        // receives.
        Flag_SubDlg.BT_World_Flag.data = unit_info.unit_id;
        Flag_SubDlg.BT_World_Flag.Click = Click_Enthrone_Flag;

        // 길드 제목 그리기.
        string guildname = NrTSingleton<TableText>.Instance.GetTextByInterface("548");           // 디폴트는 중립으로 표시.
        if (unit_info.territory_info.guild_id > 0)
        {
            guildname = TKString.NEWString(unit_info.territory_info.guild_name);
            string subname = TKString.NEWString(unit_info.territory_info.guild_subname);
            if (subname != string.Empty)
            {
                guildname = string.Format("[{0}] {1}", subname, guildname);
            }
        }
        Flag_SubDlg.La_GuildName.text = guildname;

        //  수호탑 군단 문양
        if (unit_info.territory_info.guild_id > 0)
        {
            bool bRet = false;
            if (unit_info.flag_info.FlagIDX > 0 && unit_info.flag_info.PatternIDX > 0)
                bRet = NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagTex(unit_info.flag_info, Flag_SubDlg.DT_GuildFlag);
            else
                bRet = NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(Flag_SubDlg.DT_GuildFlag);

            if (!bRet)
                Flag_SubDlg.DT_GuildFlag.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");
        }
        else
            Flag_SubDlg.DT_GuildFlag.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_T_Transparant");

		// The scaled position is applied directly, with no top-left to centre shift.
		Vector2 unit_vec = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
		Flag_SubDlg.SetPos(unit_vec);
    }

    public void SetEnthroneFlagDeployEffect(long i64UnitID)
    {
        // The flag list is searched linearly, and only the first dialog with a matching unit id
        // gets the effect.
        foreach (World_Flag_SubDlg flag_sub in m_list_subdlg_flag)
        {
            if (flag_sub.unitId == i64UnitID)
            {
                Vector3 disablePos = new Vector3(100, -100);
                // A 3-second level-up effect is attached to the flag's base object, with
                // disablePos as the last argument.
                BaseEffectManager.GetInstance().MakeInstantEffect( "fx_building_levelup", "fx_building_levelup", flag_sub.DT_World_Flag_Base.gameObject, 3f, disablePos);
                break;
            }
        }
    }

    public void SetEnthroneFlagDemolishEffect(long i64UnitID)
    {
        foreach (World_Flag_SubDlg flag_sub in m_list_subdlg_flag)
        {
            if (flag_sub.unitId == i64UnitID)
            {
                // The flag menu and its area grid are closed before the flag is demolished.
                m_subdlg_FlagMenu.UseOff();
                m_subdlg_FlagMenu.HideAreaGrid();
                flag_sub.Demolish();

                Vector3 disablePos = new Vector3(100, -100);
                // A 2-second demolish effect is attached to the flag's base object.
                BaseEffectManager.GetInstance().MakeInstantEffect("fx_building_demolish", "fx_building_demolish", flag_sub.DT_World_Flag_Base.gameObject, 2f, disablePos);

                // 철거가 끝날때까지 수호탑 정보 출력 하지 않는다.
                if (false == m_mapEnthroneFlagDemolish.ContainsKey(i64UnitID)) {
                    // The deadline is GetCurTime() plus 2. A repeated demolish of the same unit
                    // overwrites the entry rather than adding a duplicate key.
                    m_mapEnthroneFlagDemolish.Add(i64UnitID, Plugin_Common.GetCurTime() + 2);
                }
                else {
                    m_mapEnthroneFlagDemolish[i64UnitID] = Plugin_Common.GetCurTime() + 2;
                }

                break;
            }
        }
    }
}
