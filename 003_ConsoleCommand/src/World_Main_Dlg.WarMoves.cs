/*
 * Draws world-map units and war movements. Enthrone castles, catapults, tiles, NPC castles, guild
 * area outlines, march units with their path lines, and monster attack or death poses all go
 * through here. Each draw method takes a pooled sub-dialog keyed by unit id and marks it in use.
 * It binds click data, picks a texture source (atlas name, tk2d animation, or asset bundle) and
 * converts server cell coordinates to client positions. Alliance-battle marches share
 * allyBattleLeaveList and allyBattleLastLeaveTime: SetAllyBattleInfo queues them per alliance
 * battle id, UpdateLeaveList releases them one after another, and ChangeAllyBattleInfo closes the
 * group once the attack state arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin.Define;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using tk2dRuntime.TileMap;

public partial class World_Main_Dlg {
    /// <summary>
    /// Handles at most one demolished flag per call. It takes the first key in
    /// m_mapEnthroneFlagDemolish whose stored time is already past, turns off the flag sub-dialog
    /// with that unit id, and drops the entry. If no entry has expired, unit_id stays 0, and the
    /// two later steps look up id 0.
    /// </summary>
    private void UpdateEnthroneFlagDemolishEffectCheck()
    {
        if (0 >= m_mapEnthroneFlagDemolish.Count)
            return;

        long unit_id = 0;

        foreach (var it in m_mapEnthroneFlagDemolish.Keys)
        {
            // Strictly greater, so an entry expires only once the current time passes its stored
            // value. Example: entries {5: 100, 8: 200} at time 150 turn off unit 5, and unit 8
            // waits for a later call.
            if (Plugin_Common.GetCurTime() > m_mapEnthroneFlagDemolish[it])
            {
                unit_id = it;
                break;
            }
        }

        foreach(var it in m_list_subdlg_flag)
        {
            if (it.unitId == unit_id)
            {
                it.UseOff();

                break;
            }
        }

        if (m_mapEnthroneFlagDemolish.ContainsKey(unit_id) == true)
            m_mapEnthroneFlagDemolish.Remove(unit_id);
    }

    /// <summary>
    /// Shows one enthrone castle: it binds its button, texture, map position, protection effect,
    /// and guild name and flag.
    /// </summary>
    public void DrawEnthrone(WORLDMAP_UNIT_INFO unit_info)
    {
        // Returns without drawing when no sub-dialog is handed out for this id, layer and table
        // key.
        World_Enthrone_SubDlg sub_dlg = _get_new_subdlg_enthrone(unit_info.unit_id, unit_info.layer_num, unit_info.unique);
        if (null == sub_dlg)
            return;

        sub_dlg.UseOn();
        sub_dlg.unitId = unit_info.unit_id;
        // The unit info goes on the button as well as the sub-dialog, so the click handler
        // receives the exact record that was drawn.
        sub_dlg.BT_Enthrone.data = unit_info;
        sub_dlg.unitInfo = unit_info;
        // The capital type gets its own click handler; every other unit type drawn here opens the
        // state-castle handler.
        if (unit_info.unit_type == (int)eWORLDMAP_UNIT_TYPE.WUT_ENTHRONE)
            sub_dlg.BT_Enthrone.Click = Click_Enthrone_Capital;
        else
            sub_dlg.BT_Enthrone.Click = Click_Enthrone_StateCastle;

        // Texture sources are tried in a fixed order: an atlas texture name from the table, then a
        // tk2d animated object, then an asset bundle path.
        string texture_name = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetTextureName((int)unit_info.unique);
        if (texture_name != string.Empty)
        {
            sub_dlg.DT_Enthrone.mainTexture = AtlasMgr.Instance.GetTexture2D(texture_name);
        }
        else if (NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.IsTK2D((int)unit_info.unique))
        {
            tk2dManager.eTK2D_TYPE type = NrTSingleton<tk2dManager>.Instance.GetTypeName(NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()));
            if (type != tk2dManager.eTK2D_TYPE.INVALID)
            {
                Vector3 tk2d_popup_pos = (sub_dlg.DT_Enthrone.localSize / 2);
                tk2d_popup_pos.y *= -1;
                tk2d_popup_pos.z = 2;

                // The tk2d object is attached to the DT_Enthrone transform with zero offset, so it
                // follows the sub-dialog wherever it is placed.
                tk2dManager.Tk2dOption option = new tk2dManager.Tk2dOption(type, sub_dlg.DT_Enthrone.gameObject.transform, Vector3.zero, 12);

                // The id is kept on the sub-dialog so the tk2d object can be addressed later; it
                // starts in the idle state.
                sub_dlg.tk2dID = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(option);
                NrTSingleton<tk2dManager>.Instance.SetState(sub_dlg.tk2dID, tk2dManager.Tk2dObject.eState.idle);
            }
        }
        else
        {
            // The bundle path is the table path for the current season, followed by the platform
            // postfix and the asset extension; this dialog is passed along to the loader.
            string bundle_path = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
            BundleLoadManager.Load(sub_dlg.DT_Enthrone, bundle_path, this);
        }

        // Server cell coordinates are scaled to client space before positioning, as in every draw
        // method here.
        Vector2 client_pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        sub_dlg.SetPosition(client_pos);

        long end_protect_time = unit_info.enthrone_info.protectTime;
        long current_time = Plugin_Common.GetCurTime();
        // Protection is active while its end time lies ahead. The effect lifetime is the remaining
        // span, e.g. end 1000 and now 940 give 60.
        if (end_protect_time > current_time)
        {
            float scale_x = 1.0f;
            float scale_y = 1.0f;
            WORLD_ENTHRONE enthrone_info = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetData((int)unit_info.unique);
            if (null != enthrone_info)
                scale_x = scale_y = 0.5f * (int)(enthrone_info.size / 2);

            BaseEffect effect = DrawEffect(EffectDefine.eEffectKind.EffectKind_Castle_Time, sub_dlg.unitId, sub_dlg.DT_Enthrone, (float)(end_protect_time - current_time), scale_x, scale_y, 1f);
            if (null != effect)
                sub_dlg.AddEffect(effect);
        }
        else
        {
            // Removing the effect for an expired shield keeps a redraw from leaving an old timer
            // on the castle.
            RemoveEffect(EffectDefine.eEffectKind.EffectKind_Castle_Time, sub_dlg.unitId);
        }

        // A positive guild id means the castle is held by a guild; otherwise the name is hidden
        // and the flag blanked.
        if (unit_info.enthrone_info.guild_id > 0)
        {
            // The battle mark shows only when the holding guild differs from the player's own
            // guild.
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() != unit_info.enthrone_info.guild_id)
                sub_dlg.ShowBattleMark(true);
            else
                sub_dlg.ShowBattleMark(false);

            string guild_name = TKString.NEWString(unit_info.enthrone_info.guild_name);
            string guild_subname = TKString.NEWString(unit_info.enthrone_info.guild_subname);
            // A non-empty subname is prefixed in brackets, e.g. subname "AB" and name "Lions" give
            // "[AB] Lions".
            if (guild_subname != string.Empty)
                guild_name = string.Format("[{0}] {1}", guild_subname, guild_name);

            sub_dlg.GuildName_Visible(true);
            sub_dlg.La_GuildName.text = guild_name;

            bool guild_flag_ret = false;
            // A custom flag texture is used only when both the flag and pattern indexes are
            // positive; otherwise the basic flag is requested.
            if (unit_info.flag_info.FlagIDX > 0 && unit_info.flag_info.PatternIDX > 0)
                guild_flag_ret = NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagTex(unit_info.flag_info, sub_dlg.DT_GuildFlag);
            else
                guild_flag_ret = NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(sub_dlg.DT_GuildFlag);

            // If either flag call reports failure, the transparent atlas texture is applied so no
            // stale flag remains from a previous use of the pooled sub-dialog.
            if (false == guild_flag_ret)
            {
                sub_dlg.DT_GuildFlag.mainTexture = AtlasMgr.Instance.GetTexture2D("Win_T_Transparant");
            }
        }
        else
        {
            sub_dlg.GuildName_Visible(false);
            sub_dlg.DT_GuildFlag.mainTexture = AtlasMgr.Instance.GetTexture2D("Win_T_Transparant");
        }
    }

    /// <summary>
    /// Draws a catapult in the same way as DrawEnthrone. Texture setup goes through the
    /// sub-dialog's own helpers, every unit type uses a single click handler, the user name is
    /// hidden, and the protection effect is attached to the button widget at a fixed scale.
    /// </summary>
    public void DrawEnthroneCatapult(WORLDMAP_UNIT_INFO unit_info)
    {
        World_Enthrone_Catapult_SubDlg sub_dlg = _get_new_subdlg_enthrone_catapult(unit_info.unit_id, unit_info.layer_num);
        if (null == sub_dlg)
            return;

        sub_dlg.UseOn();
        sub_dlg.unitId = unit_info.unit_id;
        sub_dlg.BT_Catapult.data = unit_info;
        sub_dlg.BT_Catapult.Click = Click_Enthrone_Catapult;
        sub_dlg.UserName_Visible(false);

        string texture_name = NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetTextureName((int)unit_info.unique);
        if (texture_name != string.Empty)
        {
            sub_dlg.SetTexture(texture_name);
        }
        else if (NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.IsTK2D((int)unit_info.unique))
        {
            sub_dlg.SetTK2D(unit_info);
        }
        else
        {
            string path = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldEnthrone_Manager>.Instance.GetBundlePath((int)unit_info.unique, NrTSingleton<SeasonManager>.Instance.GetSeason()), TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
            sub_dlg.SetBundle(path, this);
        }

        Vector2 client_pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        sub_dlg.SetPosition(client_pos);


        long end_protect_time = unit_info.enthrone_info.protectTime;
        long current_time = Plugin_Common.GetCurTime();
        if (end_protect_time > current_time)
        {
            // The scale is fixed at 0.8 here, not taken from the table size as for castles; 0.8 is
            // also passed as the last effect argument.
            float scale_x = 0.8f; 
            float scale_y = 0.8f;

            BaseEffect effect = DrawEffect(EffectDefine.eEffectKind.EffectKind_Castle_Time, sub_dlg.unitId, sub_dlg.BT_Catapult.widget, (float)(end_protect_time - current_time), scale_x, scale_y, 0.8f);
            if (null != effect)
                sub_dlg.AddEffect(effect);
        }
        else
        {
            RemoveEffect(EffectDefine.eEffectKind.EffectKind_Castle_Time, sub_dlg.unitId);
        }

        if (unit_info.enthrone_info.guild_id > 0)
        {
            if (NrTSingleton<NewGuildManager>.Instance.GetGuildID() != unit_info.enthrone_info.guild_id)
                sub_dlg.ShowBattleMark(true);
            else
                sub_dlg.ShowBattleMark(false);

            string guild_name = string.Empty;
            if (unit_info.enthrone_info.guild_id > 0)
            {
                guild_name = TKString.NEWString(unit_info.enthrone_info.guild_name);
                string guild_subname = TKString.NEWString(unit_info.enthrone_info.guild_subname);
                if (guild_subname != string.Empty)
                    guild_name = string.Format("[{0}] {1}", guild_subname, guild_name);
            }

            sub_dlg.GuildName_Visible(true);
            sub_dlg.La_GuildName.text = guild_name;

            // Flag selection and the transparent fallback follow the same rules as in
            // DrawEnthrone.
            bool guild_flag_ret = false;
            if (unit_info.flag_info.FlagIDX > 0 && unit_info.flag_info.PatternIDX > 0)
                guild_flag_ret = NrTSingleton<GuildFlagManager>.Instance.SetGuildFlagTex(unit_info.flag_info, sub_dlg.DT_GuildFlag);
            else
                guild_flag_ret = NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(sub_dlg.DT_GuildFlag);

            if (false == guild_flag_ret)
            {
                sub_dlg.DT_GuildFlag.mainTexture = AtlasMgr.Instance.GetTexture2D("Win_T_Transparant");
            }
        }
        else
        {
            sub_dlg.GuildName_Visible(false);
            sub_dlg.DT_GuildFlag.mainTexture = AtlasMgr.Instance.GetTexture2D("Win_T_Transparant");
        }
    }

    /// <summary>
    /// Draws the ground tiles under an enthrone unit. cellsize is the cell count of a square area,
    /// so its square root is the side length, e.g. 9 cells give 3 tiles per side.
    /// </summary>
    private void DrawEnthroneTile(WORLDMAP_UNIT_INFO unit_info)
    {
        World_Enthrone_Tile_SubDlg sub_dlg = _get_new_subdlg_enthrone_tile(unit_info.unit_id, unit_info.layer_num);
        if (null == sub_dlg)
            return;

        sub_dlg.UseOn();
        sub_dlg.unitId = unit_info.unit_id;

        sub_dlg.SetTileSize(unit_info.cellsize);
        sub_dlg.SetTileTexture(unit_info.unique, (int)Mathf.Sqrt(unit_info.cellsize));

        Vector2 client_pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        sub_dlg.SetPos(client_pos);
    }

    /// <summary>
    /// Draws an NPC castle, but skips redrawing a sub-dialog already in use unless forceDraw is set
    /// or IsChangeInfo reports new data.
    /// </summary>
    public void DrawNpcCastle(WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false)
    {
        World_Npc_Castle_SubDlg world_npc_castle = GetNewNpcCastleDlg(unit_info.unit_id, unit_info.npc_info.castleIdx);
        if (null == world_npc_castle)
            return;

        if (true == world_npc_castle.IsUse && false == forceDraw && false == world_npc_castle.IsChangeInfo(unit_info))
            return;

        world_npc_castle.UseOn();
        world_npc_castle.SetButtonCastle(this.ClickNpcCastle, unit_info);
        world_npc_castle.SetData(this, unit_info);
    }

    /// <summary>
    /// Returns the guild area for this unit id and type. An area already in use is returned as is,
    /// so new sizes or type passed in are ignored until the area is released; otherwise SetData
    /// runs before Make builds the outline.
    /// </summary>
    public World_GuildArea DrawAreaLine(long unitID, int unitType, int posX, int posY, float areaSizeX, float areaSizeY, int castleSize, eGuildAreaType type)
    {
        World_GuildArea ga = GetWorld_GuildArea(unitID, unitType);

        if (ga.IsUse)
        {
            return ga;
        }

        ga.UseOn();
        ga.SetData(this, unitID, unitType, posX, posY, areaSizeX, areaSizeY, castleSize, type);
        ga.Make();
        return ga;
    }

    /// <summary>
    /// Queues one march of an alliance battle. The first march seen for an id becomes the leader at
    /// index 0: its move is started at once and it is marked as leaving. Later marches are hidden
    /// and wait in the list for UpdateLeaveList.
    /// </summary>
    private void SetAllyBattleInfo(long allyBattleId, WarInfoClient battleInfo, float _pictureDepth, float _unitDepth)
    {        
        if (allyBattleId <= 0 || null == battleInfo) return;

        // The depths are stored with the entry so a delayed release draws the march at the same
        // depths it was queued with.
        AllyBattleInfo info = new AllyBattleInfo(battleInfo, _pictureDepth, _unitDepth);

        if (allyBattleLeaveList.ContainsKey(allyBattleId) == false)
        {
            allyBattleLeaveList[allyBattleId] = new List<AllyBattleInfo>();

            // Only the two client subtypes can be started; any other type removes the just-created
            // list and stores nothing.
            if (battleInfo is MyWarInfoClient)
            {
                MyWarInfoClient myWarInfo = battleInfo as MyWarInfoClient;
                battleInfo.MoveGeneral.SetMoveInfo(myWarInfo.battle_info, _pictureDepth, _unitDepth);
            }
            else if (battleInfo is OthersWarInfoClient)
            {
                OthersWarInfoClient otherWarInfo = battleInfo as OthersWarInfoClient;
                otherWarInfo.MoveGeneral.SetOtherMoveInfo(otherWarInfo.battle_info, _pictureDepth, _unitDepth);
            }
            else
            {
                allyBattleLeaveList.Remove(allyBattleId);
                return;
            }

            info.leaveStart = true;
   
        }
        else
        {
            // Followers stay invisible until UpdateLeaveList starts their move.
            battleInfo.MoveGeneral.IsInvisible = true;
        }

        allyBattleLeaveList[allyBattleId].Add(info);
    }

    /// <summary>
    /// Runs when an alliance battle reaches its attack state. With no queued group, the move is
    /// applied normally. Otherwise the leader's move is applied and it is marked arrived, every
    /// follower is hidden and marked arrived, and both lists for the id are cleared, so a later
    /// march with the same id starts a fresh group.
    /// </summary>
    private void ChangeAllyBattleInfo(long allyBattleId, WarInfoClient battleInfo, float _pictureDepth, float _unitDepth)
    {
        if (allyBattleId <= 0 || null == battleInfo)
            return;

        if (allyBattleLeaveList.ContainsKey(allyBattleId) == false)
        {
            // 처음 출발명령 하여 리스트에 없다면 정상 처리
            if (battleInfo is MyWarInfoClient)
            {
                MyWarInfoClient myWarInfo = battleInfo as MyWarInfoClient;
                battleInfo.MoveGeneral.SetMoveInfo(myWarInfo.battle_info, _pictureDepth, _unitDepth);
            }
            else if (battleInfo is OthersWarInfoClient)
            {
                OthersWarInfoClient otherWarInfo = battleInfo as OthersWarInfoClient;
                battleInfo.MoveGeneral.SetOtherMoveInfo(otherWarInfo.battle_info, _pictureDepth, _unitDepth);
            }
            return;
        }

        List<AllyBattleInfo> info = allyBattleLeaveList[allyBattleId];
        // An empty or missing list is dropped, leaving nothing to finish.
        if (null == info || info.Count <= 0)
        {
            allyBattleLeaveList.Remove(allyBattleId);
            return;
        }
        
        AllyBattleInfo leaderInfo = info[0];
        if (leaderInfo != null && leaderInfo.warInfo != null)
        {
            // 일반적인 이동 완료 조건 바로 처리
            if (leaderInfo.arrivalComplete)
                return;

            if (battleInfo is MyWarInfoClient)
            {
                MyWarInfoClient myWarInfo = battleInfo as MyWarInfoClient;
                battleInfo.MoveGeneral.SetMoveInfo(myWarInfo.battle_info, _pictureDepth, _unitDepth);
            }
            else if (battleInfo is OthersWarInfoClient)
            {
                OthersWarInfoClient otherWarInfo = battleInfo as OthersWarInfoClient;
                otherWarInfo.MoveGeneral.SetOtherMoveInfo(otherWarInfo.battle_info, _pictureDepth, _unitDepth);
            }

            leaderInfo.arrivalComplete = true;
        }

        // Starts at 1 because index 0 is the leader handled above.
        for (int i = 1; i < info.Count; i++)
        {
            AllyBattleInfo allyInfo = info[i];
            if (null == allyInfo || null == allyInfo.warInfo)
                continue;

            // AI들은 리더 도착했을 때 보이지 않게 한다. 이펙트가 보이면 안됨
            allyInfo.warInfo.MoveGeneral.IsInvisible = true;
            allyInfo.arrivalComplete = true;
        }

        // The leave-time total is removed with the list, so a new group for the same id starts its
        // delays from zero.
        info.Clear();
        allyBattleLeaveList.Remove(allyBattleId);
        allyBattleLastLeaveTime.Remove(allyBattleId);
    }

    /// <summary>
    /// Releases queued alliance marches in order, at most one new release per group per call.
    /// Within each group it stops at the first arrived entry, passes over entries that have
    /// finished leaving, and waits on an entry that is still leaving. Once that entry finishes, its
    /// leave time is added to the group total. The first entry not yet started has its start and
    /// arrive times pushed back by that total before its move is applied.
    /// </summary>
    private void UpdateLeaveList()
    {
        if (null == allyBattleLeaveList || allyBattleLeaveList.Count <= 0)
            return;

        foreach (var item in allyBattleLeaveList)
        {
            List<AllyBattleInfo> infoList = item.Value;
            for (int i = 0; i < infoList.Count; i++)
            {
                AllyBattleInfo info = infoList[i];
                if (null == info || null == info.warInfo)
                    continue;

                // Arrival marks every entry of the group at once, so the first arrived entry ends
                // the walk of this group.
                if (info.arrivalComplete)
                    break;

                if (info.leaveComplete)
                    continue;

                WarInfoClient battleInfo = info.warInfo;

                if (info.leaveStart)
                {
                    // 이탈 완료 됬는지 검사
                    if (false == battleInfo.MoveGeneral.ArmyLeaveCompelte)
                        break;

                    // 이탈 최종 완료
                    info.leaveComplete = true;
                    // Leave times accumulate per group. Example: leader leaves in 3 and the next
                    // march in 2, so the third march is delayed by 5.
                    if (allyBattleLastLeaveTime.ContainsKey(item.Key))
                        allyBattleLastLeaveTime[item.Key] += battleInfo.MoveGeneral.armyLeaveCompelteTime;
                    else
                        allyBattleLastLeaveTime[item.Key] = battleInfo.MoveGeneral.armyLeaveCompelteTime;
                }
                else
                {
                    // 이탈 완료됬으니 정상 처리
                    if (battleInfo is MyWarInfoClient)
                    {
                        MyWarInfoClient myWarInfo = battleInfo as MyWarInfoClient;

                        // The times are changed in place on the march's own battle info; the cast
                        // drops any fraction of the accumulated leave time.
                        myWarInfo.battle_info.start_time += (long)allyBattleLastLeaveTime[item.Key];
                        myWarInfo.battle_info.arrive_time += (long)allyBattleLastLeaveTime[item.Key];

                        myWarInfo.MoveGeneral.SetMoveInfo(myWarInfo.battle_info, info.pictureDepth, info.unitDepth);
                    }
                    else if (battleInfo is OthersWarInfoClient)
                    {
                        OthersWarInfoClient otherWarInfo = battleInfo as OthersWarInfoClient;

                        otherWarInfo.battle_info.start_time += (long)allyBattleLastLeaveTime[item.Key];
                        otherWarInfo.battle_info.arrive_time += (long)allyBattleLastLeaveTime[item.Key];

                        otherWarInfo.MoveGeneral.SetOtherMoveInfo(otherWarInfo.battle_info, info.pictureDepth, info.unitDepth);
                    }

                    // Marking the entry as started makes the next call wait for its leave to
                    // complete before releasing the following entry.
                    info.leaveStart = true;
                    break;
                }
            }
        }
    }


    /// <summary>
    /// Chooses how the player's own march is shown. An alliance march is queued; an alliance
    /// support attack closes the group; every other march starts moving directly.
    /// </summary>
    public void DrawWarMoveUnit(MyWarInfoClient _move_info)
    {
        // 국가로부터 외교관련 행위는 맵에 보이지 않게 처리
        if (_move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_DIPLY_NPC)
            return;

        // Both depths are read once here and passed to whichever path handles the march.
        float picture_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.PICTURE);
        float unit_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.UNIT);

        if (_move_info.battle_info.allybattle_id > 0 &&
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_MARCH &&
            _move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_ALLYBATTLE)
        {
            // After queuing, a list longer than one means this march is a follower, so it waits
            // for UpdateLeaveList. The first march was already started inside SetAllyBattleInfo.
            SetAllyBattleInfo(_move_info.battle_info.allybattle_id, _move_info, picture_depth, unit_depth);
            if (allyBattleLeaveList.ContainsKey(_move_info.battle_info.allybattle_id) &&
                allyBattleLeaveList[_move_info.battle_info.allybattle_id].Count > 1)
            {
                // 일단 공유 공성전의 대표 유저를 찾았다면 처리하지 말아라. 어레이 이펙트에서 공유 산하들을 처리하자
                // 단 이탈 리스트에 1개가 있지 않다면 1개도 없음으로 해당 이벤트가 마지막 이벤트인것으로 인지 후 정상 처리 해야함
                return;
            }
        }
        else if (_move_info.battle_info.allybattle_id > 0 &&
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_SUP_ATTACK)
        {
            ChangeAllyBattleInfo(_move_info.battle_info.allybattle_id, _move_info, picture_depth, unit_depth);
        }
        else
        {
            // 일반적 정찰 명령 또는 공유 산하, 공성 목표 도착
            _move_info.MoveGeneral.SetMoveInfo(_move_info.battle_info, picture_depth, unit_depth);
        }
    }

    /// <summary>
    /// Draws the path line for the player's own march and stores the object on the march. In attack
    /// or defence state, only the march whose character is the leader gets a line, and diplomatic
    /// NPC moves get none.
    /// </summary>
    public void DrawWarMoveLine(MyWarInfoClient _move_info)
    {
        if (_move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_ATTACK ||
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_DEFENCE)
        {
            if (_move_info.battle_info.char_id != _move_info.battle_info.leader_id)
                return;
        }

        if (_move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_DIPLY_NPC)
            return;

        CELL_POS startPos;
        CELL_POS endPos;
        WarInfoClient.GetLineDrawStartEndPos(_move_info.battle_info, out startPos, out endPos);

        Vector2 startTarget = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(startPos.m_iPosX, startPos.m_iPosY);
        Vector2 endTarget = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(endPos.m_iPosX, endPos.m_iPosY);

        // Both ends are shifted using a 0.05 size, the same value the line renderer uses as its
        // width.
        startTarget = Convert_TopLeft_To_MidCenter(startTarget, new Vector2(0.05f, 0.05f));
        endTarget = Convert_TopLeft_To_MidCenter(endTarget, new Vector2(0.05f, 0.05f));

        // The line is named after its end cell, e.g. end cell (12, 34) gives "line_12_34".
        string lineName = string.Format("line_{0}_{1}", endPos.m_iPosX, endPos.m_iPosY);
        _move_info.line = DrawWarMoveLine(startTarget, endTarget, lineName);
    }

    /// <summary>
    /// Builds a path line in two levels. The parent "Line Move" is placed at the form's line depth,
    /// and a child on the NPC layer holds a two-point LineRenderer in local space, so the points
    /// follow the parent.
    /// </summary>
    public GameObject DrawWarMoveLine(Vector2 _start, Vector2 _end, string _lineName = "Line")
    {
        float line_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.LINE);

        GameObject move_line = new GameObject("Line Move");

        GameObject move_line_obj = new GameObject(_lineName);
        move_line_obj.layer = (int)UnityDefine.TsLayer.NPC;

        LineRenderer move_renderer = move_line_obj.AddComponent<LineRenderer>();
        move_renderer.SetWidth(0.05f, 0.05f);
        move_renderer.SetVertexCount(2);
        move_renderer.useWorldSpace = false;

        // The shared material is copied, so setting the texture and tiling below changes only this
        // line.
        Material lineMat = new Material(ResourceCache.LoadFromResources("GRID/Cell_MAT") as Material);

        Texture2D linetexture = ResourceCache.LoadFromResources("GRID/GRID_MOVE02") as Texture2D;
        // When the grid texture fails to load, the copied material keeps its own texture.
        if ((Object)linetexture != null)
        {
            lineMat.mainTexture = linetexture;
        }

        move_renderer.material = lineMat;
        move_renderer.SetPosition(0, new Vector3(_start.x, _start.y));
        move_renderer.SetPosition(1, new Vector3(_end.x, _end.y));

        TsLog.LogWarning("Line Start={0}", _start);

        // The texture repeats once per 30 units of bounds diagonal. Example: bounds size (90, 40)
        // give a length near 98.5, so the texture tiles 3 times.
        float distance = Vector3.Distance(Vector3.zero, move_renderer.bounds.size);
        int moveLineCount = (int)(distance / 30f);

        move_renderer.material.mainTextureScale = new Vector2(moveLineCount, 1);

        move_line_obj.transform.parent = move_line.transform;

        // Depth is the form's z plus the line buffer depth plus 0.01.
        Vector3 pos = container.formUI.transform.position;
        pos.z += line_depth + 0.01f;
        move_line.transform.position = pos;

        // The world position is set first; Unity keeps it when the parent changes, and the scale
        // is then reset to 1.
        move_line.transform.parent = container.formUI.transform;
        move_line.transform.localScale = new Vector3(1f, 1f, 1f);

        return move_line;
    }

    /// <summary>
    /// Puts an NPC monster into its attack pose. This happens only for a support attack by an NPC
    /// or NPC AI march, facing by horizontal direction of travel.
    /// </summary>
    public void SetMonsterBattleState(BATTLE_INFO _battle_info)
    {
        if (null == _battle_info)
            return;

        if (_battle_info.state != (int)eWAR_STATE.WAR_STATE_SUP_ATTACK)
            return;

        if (_battle_info.war_type != (int)eWAR_TYPE.WAR_TYPE_NPC &&
            _battle_info.war_type != (int)eWAR_TYPE.WAR_TYPE_NPC_AI)
            return;

        CELL_POS startPos;
        CELL_POS endPos;
        WarInfoClient.GetLineDrawStartEndPos(_battle_info, out startPos, out endPos);

        int startX = startPos.m_iPosX;
        int destX = endPos.m_iPosX;

        tk2dManager.Tk2dObject.eDirection dir = tk2dManager.Tk2dObject.eDirection.SouthWest;
        // Moving toward smaller x faces SouthEast, e.g. start 10 and destination 4; equal or
        // larger x keeps SouthWest.
        if (startX > destX)
            dir = tk2dManager.Tk2dObject.eDirection.SouthEast;

        SetMonsterState(_battle_info.target_id, tk2dManager.Tk2dObject.eState.attack, true, dir);
    }

	/// <summary>
	/// Applies the same filters, facing rule and attack call as SetMonsterBattleState for
	/// BATTLE_INFO.
	/// </summary>
	public void SetRaidMonsterBattleState(BATTLE_INFO _battle_info)
	{
		if (null == _battle_info)
			return;
		
		if (_battle_info.state != (int)eWAR_STATE.WAR_STATE_SUP_ATTACK)
			return;
		
		if (_battle_info.war_type != (int)eWAR_TYPE.WAR_TYPE_NPC &&
		    _battle_info.war_type != (int)eWAR_TYPE.WAR_TYPE_NPC_AI)
			return;
		
		CELL_POS startPos;
		CELL_POS endPos;
		WarInfoClient.GetLineDrawStartEndPos(_battle_info, out startPos, out endPos);
		
		int startX = startPos.m_iPosX;
		int destX = endPos.m_iPosX;
		
		tk2dManager.Tk2dObject.eDirection dir = tk2dManager.Tk2dObject.eDirection.SouthWest;
		if (startX > destX)
			dir = tk2dManager.Tk2dObject.eDirection.SouthEast;
		
		SetMonsterState(_battle_info.target_id, tk2dManager.Tk2dObject.eState.attack, true, dir);
	}

    /// <summary>
    /// Sets a monster's pose from another player's march, using the from and to cells directly for
    /// facing. An ended NPC march plays death, a support attack by an NPC march plays attack, and
    /// every other state and type pair leaves the monster unchanged.
    /// </summary>
    public void SetMonsterBattleState(WAR_OTHERS_INFO _battle_info)
    {
        if (null == _battle_info)
            return;

        int startX = _battle_info.from_pos.m_iPosX;
        int destX = _battle_info.to_pos.m_iPosX;
        tk2dManager.Tk2dObject.eDirection dir = tk2dManager.Tk2dObject.eDirection.SouthWest;
        if (startX > destX)
            dir = tk2dManager.Tk2dObject.eDirection.SouthEast;

        if (_battle_info.state == (int)eWAR_STATE.WAR_STATE_END &&
           _battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_NPC)
        {
            // 몬스터 죽음은 방향 과 상관없이 웨스트
            SetMonsterState(_battle_info.target_id, tk2dManager.Tk2dObject.eState.die, false, tk2dManager.Tk2dObject.eDirection.SouthWest);
            return;
        }
        else if (_battle_info.state == (int)eWAR_STATE.WAR_STATE_BATTLE_RETURN &&
            _battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_NPC)
        {
            // 전투 귀환은 아무 처리 안함
            return;
        }
        else if (_battle_info.state == (int)eWAR_STATE.WAR_STATE_SUP_ATTACK &&
          _battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_NPC_AI)
        {
            // Unlike the BATTLE_INFO overload, an NPC AI support attack here sets no monster
            // state.
            return;
        }
        else if (_battle_info.state == (int)eWAR_STATE.WAR_STATE_SUP_ATTACK &&
          _battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_NPC)
        {
            SetMonsterState(_battle_info.target_id, tk2dManager.Tk2dObject.eState.attack, true, dir);
        }
    }

    /// <summary>
    /// Mirrors DrawWarMoveUnit for other players' marches, using allybattleID and SetOtherMoveInfo.
    /// It shares the same alliance lists, so marches with one id join one group whoever sends them.
    /// </summary>
    public void DrawOthersWarMoveUnit(OthersWarInfoClient _move_info)
    {
        // 국가로부터 외교관련 행위는 맵에 보이지 않게 처리
        if (_move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_DIPLY_NPC)
            return;

        float picture_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.PICTURE);
        float unit_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.UNIT);

        if (_move_info.battle_info.allybattleID > 0 &&
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_MARCH &&
            _move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_ALLYBATTLE)
        {
            SetAllyBattleInfo(_move_info.battle_info.allybattleID, _move_info, picture_depth, unit_depth);
            if (allyBattleLeaveList.ContainsKey(_move_info.battle_info.allybattleID) &&
                allyBattleLeaveList[_move_info.battle_info.allybattleID].Count > 1)
            {
                // 일단 공유 공성전의 대표 유저를 찾았다면 처리하지 말아라. 어레이 이펙트에서 공유 산하들을 처리하자
                // 단 이탈 리스트에 1개가 있지 않다면 1개도 없음으로 해당 이벤트가 마지막 이벤트인것으로 인지 후 정상 처리 해야함
                return;
            }
        }
        else if (_move_info.battle_info.allybattleID > 0 &&
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_SUP_ATTACK)
        {
            ChangeAllyBattleInfo(_move_info.battle_info.allybattleID, _move_info, picture_depth, unit_depth);
        }
        else
        {
            // 일반적 정찰 명령 또는 공유 산하, 공성 목표 도착
            _move_info.MoveGeneral.SetOtherMoveInfo(_move_info.battle_info, picture_depth, unit_depth);
        }
    }

    /// <summary>
    /// Draws the path line for another player's march, then builds the line inline as in the
    /// Vector2 DrawWarMoveLine overload. Leader filtering applies in attack or defence. Alliance
    /// marches are skipped when the player has their own war with that id or when the march is not
    /// the leader, and diplomatic moves are skipped.
    /// </summary>
    public void DrawOthersWarMoveLine(OthersWarInfoClient _move_info)
    {
        if (_move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_ATTACK ||
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_DEFENCE)
        {
            if (_move_info.battle_info.isLeader == 0)
                return;
        }

        // 내 대표 유저가 공유 공성전에 참여 중인 행위다. 산하는 스킵
        if (_move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_MARCH ||
            _move_info.battle_info.state == (int)eWAR_STATE.WAR_STATE_SUP_ATTACK)
        {
            if (_move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_ALLYBATTLE)
            {
                // A match means the player takes part in this alliance battle, and that group's
                // line comes from the player's own march.
                MyWarInfoClient myWarInfo = NrTSingleton<WarManager>.Instance.GetFindByAllyBattleID(_move_info.battle_info.allybattleID);
                if (null != myWarInfo)
                    return;

                // 내 것이 아닌 다른 유저들의 공유 공성전 라인을 보여주기 위한 처리
                // 다른 유지들의 공유 산하들은 라인을 생성 안하기 위한 처리
                if (_move_info.battle_info.isLeader == 0)
                    return;
            }
        }

        if (_move_info.battle_info.war_type == (int)eWAR_TYPE.WAR_TYPE_DIPLY_NPC)
            return;

        CELL_POS startPos;
        CELL_POS endPos;
        WarInfoClient.GetLineDrawStartEndPos(_move_info.battle_info, out startPos, out endPos);

        Vector2 startTarget = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(startPos.m_iPosX, startPos.m_iPosY);
        Vector2 endTarget = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(endPos.m_iPosX, endPos.m_iPosY);

        startTarget = Convert_TopLeft_To_MidCenter(startTarget, new Vector2(0.05f, 0.05f));
        endTarget = Convert_TopLeft_To_MidCenter(endTarget, new Vector2(0.05f, 0.05f));

        float line_depth = BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.LINE);

        GameObject move_line = new GameObject("Line Move");

        string lineName = string.Format("line_{0}_{1}", endPos.m_iPosX, endPos.m_iPosY);
        GameObject move_line_obj = new GameObject(lineName);
        move_line_obj.layer = (int)UnityDefine.TsLayer.NPC;

        LineRenderer move_renderer = move_line_obj.AddComponent<LineRenderer>();
        move_renderer.SetWidth(0.05f, 0.05f);
        move_renderer.SetVertexCount(2);
        move_renderer.useWorldSpace = false;

        Material lineMat = new Material(ResourceCache.LoadFromResources("GRID/Cell_MAT") as Material);

        // The line texture is chosen per march by GetMoveStringPath rather than the fixed grid
        // texture; a failed load leaves the copied material's texture.
        string lineString = GetMoveStringPath(_move_info);
        Texture2D linetexture = ResourceCache.LoadFromResources(lineString) as Texture2D;
        if ((Object)linetexture != null)
        {
            lineMat.mainTexture = linetexture;
        }

        move_renderer.material = lineMat;

        move_renderer.SetPosition(0, new Vector3(startTarget.x, startTarget.y));
        move_renderer.SetPosition(1, new Vector3(endTarget.x, endTarget.y));

        float distance = Vector3.Distance(Vector3.zero, move_renderer.bounds.size);
        int moveLineCount = (int)(distance / 30f);

        move_renderer.material.mainTextureScale = new Vector2(moveLineCount, 1);

        move_line_obj.transform.parent = move_line.transform;

        Vector3 pos = container.formUI.transform.position;
        pos.z += line_depth + 0.01f;
        move_line.transform.position = pos;

        move_line.transform.parent = container.formUI.transform;
        move_line.transform.localScale = new Vector3(1f, 1f, 1f);

        // The line is stored on the march so its owner can remove it later.
        _move_info.line = move_line;
    }
}
