/*
 * Handles clicks on world-map units and tiles for the main world dialog, and keeps its pooled
 * sub-dialogs in step with the units that WorldCellManager still holds. The two clear methods walk
 * every sub-dialog list and check each in-use entry against the cell manager. They turn off
 * entries whose unit is gone and mark the rest as already present. Each click handler first bails
 * out while the enthrone flag is showing and calls CloseOtherButton. It then records the clicked
 * unit in UserData.lastSelectWorldmapUnitInfo, converts the unit's server position to client
 * space, and opens and places a menu. The menus are tracked in fields (WorldEmptyDlg,
 * WorldResourceDlg, the m_menu_Enthrone* menus and the sub-dialog menus), which IsValidOtherDlg
 * reads and SetAllHideOtherDlg closes.
 */
using System;
using UnityEngine;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using PROTOCOL;
using LitJson;
using System.Runtime.InteropServices;
using ID = PROTOCOL.GAME.ID;


public partial class World_Main_Dlg : Form, IUpdateable
{
    // 이동 Type 이 아닌 것만 지움.       
    public void ClearAllUnitExceptMoveType()
    {
        // The popup menus are closed first, so no menu stays attached to a unit whose sub-dialog
        // may be switched off by the loops below.
        m_subdlg_other_user_menu.UseOff();	// 월드 유저창
        m_subdlg_FlagMenu.UseOff();		    // 월드 길드깃발
        UseOff_GuildBuildingMenu();		    // 길드 캐슬
        WorldAllyDlg.UseOff();                  // 월드 유저창 Ally
        // Every loop in this method follows the same rule. Entries with IsUse false are skipped.
        // An in-use entry whose unit is no longer in WorldCellManager is turned off, and one whose
        // unit still exists is flagged as already existing. Hideout sub-dialogs expose their id as
        // UnitId, while the other types use unitId.
        foreach(World_Hideout_SubDlg subDlg in m_list_subdlg_hideout)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.UnitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }  
        }
        // Monster sub-dialogs are reconciled the same way as the hideouts.
        foreach (World_Monster_SubDlg subDlg in m_list_subdlg_monster)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }  
        }
        // Decoration sub-dialogs.
        foreach (World_Deco_SubDlg subDlg in m_list_subdlg_deco)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // Flag sub-dialogs on the map. The flag popup menu was already closed above.
        foreach (World_Flag_SubDlg subDlg in m_list_subdlg_flag)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // The three enthrone lists (objects, catapults, tiles) are each reconciled separately
        // because they hold different sub-dialog types.
        foreach (World_Enthrone_SubDlg subDlg in m_list_subdlg_enthrone)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        foreach (World_Enthrone_Catapult_SubDlg subDlg in m_list_subdlg_enthrone_catapult)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        foreach (World_Enthrone_Tile_SubDlg subDlg in m_list_subdlg_enthrone_tile)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // The guild building lists (castle, resource, attack tower, warehouse) follow, each with
        // the same exist-or-turn-off rule.
        foreach (World_GuildCastle_SubDlg subDlg in m_list_subdlg_GuildCastle)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        foreach (World_GuildResource_SubDlg subDlg in m_list_subdlg_GuildResource)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        foreach (World_GuildAttackTower_SubDlg subDlg in m_list_subdlg_GuildAttackTower)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        foreach (World_GuildWareHouse_SubDlg subDlg in m_list_subdlg_GuildWareHouse)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // NPC castle sub-dialogs.
        foreach (World_Npc_Castle_SubDlg subDlg in m_list_subdlg_NpcCastle)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // Guild areas are reconciled too, even though they are held in a differently named list.
        foreach (World_GuildArea subDlg in m_GuildAreaList)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
    }
    // 이동 Type 인 것만 지움.   
    public void ClearMoveType()
    {
        // Only the other-user and resource sub-dialog lists are handled here. Neither list is
        // touched by ClearAllUnitExceptMoveType, so the two methods together cover every list, and
        // each can be called on its own.
        foreach (World_User_SubDlg subDlg in m_list_subdlg_other_user)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
        // Resource sub-dialogs use the same exist-or-turn-off rule as the user sub-dialogs above.
        foreach (World_Resource_SubDlg subDlg in m_list_subdlg_resource)
        {
            bool isExist = NrTSingleton<WorldCellManager>.Instance.IsExistUnit(subDlg.unitId);
            if (subDlg.IsUse == true && isExist == false)
            {
                subDlg.UseOff();
            }
            else if (subDlg.IsUse == true && isExist == true)
            {
                subDlg.SetIsAlreadyExist();
            }
        }
    }
    // 몬스터 상태 애니메이션.
    public void SetMonsterState(Int64 unitId, tk2dManager.Tk2dObject.eState state, bool loop, [Optional, DefaultParameterValue(tk2dManager.Tk2dObject.eDirection.SouthWest)]tk2dManager.Tk2dObject.eDirection direction)
    {
        // Only the first in-use monster sub-dialog with a matching id gets the state; the break
        // stops the search there. Sub-dialogs that are not in use are ignored even if their id
        // matches.
        foreach (World_Monster_SubDlg subDlg in m_list_subdlg_monster)
        {
            if (subDlg.unitId == unitId && subDlg.IsUse == true)
            {
                subDlg.SetMonsterState(state, loop, direction);
                // A die state turns the sub-dialog off right after the state is applied.
                // UseOff(false) is used here, while the clear methods call UseOff() with no
                // argument.
                if (state == tk2dManager.Tk2dObject.eState.die)
                {
                    subDlg.UseOff(false);
                }
                break;
            }
        }

        // 히든 레이드 몬스터 처리
        foreach (World_Hideout_SubDlg subDlg in m_list_subdlg_hideout)
        {
            if (subDlg.UnitId == unitId && subDlg.IsUse == true)
            {
                subDlg.SetMonsterState(state, loop, direction);
                break;
            }
        }
    }

    public bool IsValidOtherDlg()
    {
        // Dialogs that are created through UIMgr count as open while their reference is non-null,
        // whatever their visibility. Sub-dialogs that are kept alive count only when IsUse is set.
        // For example, WorldEmptyDlg hidden by a second tile press is still non-null, so this
        // method returns true.
        if (WorldEmptyDlg != null ||
            WorldFlagDlg != null ||
            WorldGuildBuildingDlg != null ||
            WorldAllyDlg.IsUse == true ||
            WorldResourceDlg != null ||
            m_subdlg_other_user_menu.IsUse == true ||
            m_subdlg_FlagMenu.IsUse == true ||
            m_menu_EnthroneCapital != null ||
            m_menu_EnthroneCatapult != null ||
            m_menu_EnthroneStateCastle != null ||
            IsUseGuildBuildingMenu() == true ||
            WorldNpcCastleMenuDlg != null)
        {
            return true;
        }

        return false;
    }

    public void SetAllHideOtherDlg()
    {
        // Each created dialog is hidden and its reference cleared. The next click then opens it
        // again through UIMgr, and IsValidOtherDlg stops counting it.
        if (WorldEmptyDlg != null)
        {
            WorldEmptyDlg.Hide();
            WorldEmptyDlg = null;
        }

        if (WorldResourceDlg != null)
        {
            WorldResourceDlg.Hide();
            WorldResourceDlg = null;
        }
        // The kept-alive sub-dialogs are only switched off, not released, because they are reused
        // on the next click.
        m_subdlg_other_user_menu.UseOff();              // 월드 유저창
        m_subdlg_FlagMenu.UseOff();          // 월드 길드깃발
        UseOff_GuildBuildingMenu();          // 길드 캐슬
        WorldAllyDlg.UseOff();              // 월드 유저창 Ally
        // 성수 UI.
        if (m_menu_EnthroneCapital != null)
        {
            m_menu_EnthroneCapital.Hide();
            m_menu_EnthroneCapital = null;
        }
        if (m_menu_EnthroneStateCastle != null)
        {
            m_menu_EnthroneStateCastle.Hide();
            m_menu_EnthroneStateCastle = null;
        }
        if (m_menu_EnthroneCatapult != null)
        {
            m_menu_EnthroneCatapult.Hide();
            m_menu_EnthroneCatapult = null;
        }

        // The NPC castle menu is released last. This method does not touch lastWorldGeneralDlg;
        // SetCloseGeneralDlg handles that separately.
        if (WorldNpcCastleMenuDlg != null)
        {
            WorldNpcCastleMenuDlg.Hide();
            WorldNpcCastleMenuDlg = null;
        }
    }

    public void SetCloseGeneralDlg()
    {
        // CloseOtherButton is called on the last general dialog before its reference is dropped,
        // so that dialog can clean up its own extra buttons.
        if (lastWorldGeneralDlg != null)
        {
            lastWorldGeneralDlg.CloseOtherButton();
            lastWorldGeneralDlg = null;
        }
    }

    public void OnTilePress(HexComponent _hexComp, bool _isPressed)
    {
        // During the tutorial, tile presses are ignored only at the one step read from the
        // character's TUTORIAL_STEP detail. At every other step, and when no character info is
        // loaded, the press continues normally.
        if (TUTORIAL_MODE.onTutorial == true)
        {
            NrMyCharInfo my_Char_info = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
            if (my_Char_info != null)
            {
                Int64 state = (Int64)my_Char_info.GetCharDetail((int)Protocol.Plugin.Define.eCHAR_INFO_DETAIL.TUTORIAL_STEP);
                if (state == (Int64)Tutorial_INDEX.Battle_RaidMinimumTroops)     // 공격 토벌시 병력수가 부족해서 진행되지 않는 것을 방지한다.
                {
                    return;
                }
            }
        }

        // Only presses are handled; a release (_isPressed false) does nothing.
        if (_isPressed)
        {
            // The first press creates the empty-tile menu. Later presses reuse the same instance
            // and toggle its visibility, so pressing twice hides it. The menu is then still moved
            // to the new tile below.
            if (WorldEmptyDlg == null)
            {
                WorldEmptyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_EmptyMenu>(G_ID.WORLD_EMPTY_MENU_DLG, string.Empty);
            }
            else
            {
                if (WorldEmptyDlg.isVisible == true)
                {
                    WorldEmptyDlg.Hide();
                }
                else
                {
                    WorldEmptyDlg.Show();
                }
            }
            // WorldEmptyDlg 처리
            Vector3 vPos = _hexComp.transform.localPosition;
            // This guards against UIMgr.Open returning null. On any later press the reference is
            // already set, so the menu is always repositioned.
            if (WorldEmptyDlg != null)
            {
                WorldEmptyDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;
                // The menu is drawn at the tile's local position, but the move target is computed
                // separately. The tile position is treated as the menu's center, shifted to a
                // top-left corner using the menu's size, and converted to server coordinates. The
                // x and y values are cast to int, which truncates any fraction.
                WorldEmptyDlg.SetPosition(vPos);

                // 중심 위치 기준.
                Vector3 _vClienPos = NrTSingleton<WorldCellManager>.Instance.Convert_MidCenterTo_TopLeft(vPos, WorldEmptyDlg.size);
                Vector3 vSvrPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Client_ToServerPos(_vClienPos);
                WorldEmptyDlg.SetMovePos((int)vSvrPos.x, (int)vSvrPos.y);

                // The resource menu is hidden but its reference is kept, so IsValidOtherDlg still
                // reports it as open.
                if (WorldResourceDlg != null)
                {
                    WorldResourceDlg.Hide();
                }
            }
        }
    }

    public void Click_MoveCastle(UITextButton _obj)
    {
        // Only logs the click; nothing else happens.
        TsLog.Log("Click_MoveCastle");
    }

    public void OnClickHideoutObject(UITextButton obj)
    {
        // The same guard and menu close as the other unit click handlers.
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }

        CloseOtherButton();

        // 여기부터 실제 오브젝트데이터 

        Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo = (obj.data as Protocol.Plugin.Define.WORLDMAP_UNIT_INFO);
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        // A hideout whose IsProtectShield equals 1 shows notify text 2499 and stops there. Any
        // other value goes on to the raid request.
        if (unitInfo.world_hideout.IsProtectShield == 1)
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2499"));
            return;
        }

        // The monster-click flag is set before GetRaidInfo, so the raid system can tell this
        // request came from a map click.
        RaidSystem.Instance.IS_MONSTER_CLICK = true;
        RaidSystem.Instance.GetRaidInfo();
    }

    public void Click_Monster(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }

        CloseOtherButton();

        TsLog.Log("Click_Monster");

        // 여기부터 실제 데이터

        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        // The info dialog is loaded first and filled with SetMonster before Open, so its data is
        // in place when it opens. If the load fails, nothing is shown and no trigger fires.
        World_Monster_Info_Dlg infoDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<World_Monster_Info_Dlg>(G_ID.WORLD_MONSTER_INFO_DLG, string.Empty);

        if (infoDlg != null)
        {
            infoDlg.SetMonster(unitInfo);
            infoDlg.Open<World_Monster_Info_Dlg>();
            // Fires the BT_Monster button-click event condition only after the dialog actually
            // opened.
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAIN_DLG, "BT_Monster");
        }
    }

    public void Click_Castle(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }

        CloseOtherButton();

        TsLog.Log("Click_Castle");

        // Only the castle and the empty tile paths play no audio request of their own except this
        // immediate click sound.
        NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");

        // 여기부터 실제 데이터
        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;


        // 동맹 중인지 확인
        if (unitInfo.territory_info.guild_id == NrTSingleton<NewGuildManager>.Instance.GetGuildID()
            && NrTSingleton<NewGuildManager>.Instance.GetGuildID() > 0)
        {
            // The ally menu's click handlers are reassigned on every open. Attack support is
            // always hidden on this path, both its button and its label.
            WorldAllyDlg.UseOn();
            WorldAllyDlg.SetUnitInfo(unitInfo);
            WorldAllyDlg.SetAllyBattleList();
            WorldAllyDlg.BT_UserInfo.Click = WorldAllyDlg.Click_BT_UserInfo;
            WorldAllyDlg.BT_MilitarySupport.Click = WorldAllyDlg.OnClickMilitarySupport;
            WorldAllyDlg.BT_AttackSupport.Click = WorldAllyDlg.OnClickMilitaryAttackSupport;
            WorldAllyDlg.BT_AttackSupport.gameObject.SetActive(false);
            WorldAllyDlg.La_AttackSupport.gameObject.SetActive(false);

            // The server tile position is converted to client space, where it is the menu's
            // top-left. It is then shifted by the menu's own container size so that the menu is
            // centered on the tile.
            Vector2 _tilePos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            _tilePos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_tilePos, WorldAllyDlg.rootContainer.localSize);
            WorldAllyDlg.SetPos(_tilePos);
        }
        else
        {
            // A castle of another guild, or any castle while the player has no guild, gets the
            // other-user menu with attack, scout and user info.
            m_subdlg_other_user_menu.UseOn();							// 유저 메뉴 열기.
            m_subdlg_other_user_menu.SetData(unitInfo);

            m_subdlg_other_user_menu.BT_Attack.Click = m_subdlg_other_user_menu.Click_BT_Attack;
            m_subdlg_other_user_menu.BT_Scout.Click = m_subdlg_other_user_menu.Click_BT_Scout;
            m_subdlg_other_user_menu.BT_UserInfo.Click = m_subdlg_other_user_menu.Click_BT_UserInfo;

            // 합동 공격 버튼 표시 여부
            if (NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_MilitaryAllyBattle())
            {
                m_subdlg_other_user_menu.La_MultiAttack.gameObject.SetActive(true);
                m_subdlg_other_user_menu.BT_MultiAttack.gameObject.SetActive(true);
                m_subdlg_other_user_menu.BT_MultiAttack.Click = m_subdlg_other_user_menu.Click_BT_MultiAttack;
            }
            else
            {
                m_subdlg_other_user_menu.La_MultiAttack.gameObject.SetActive(false);
                m_subdlg_other_user_menu.BT_MultiAttack.gameObject.SetActive(false);
            }

            // Positioned the same way as the ally menu, centered using this menu's container size.
            Vector2 _tilePos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            _tilePos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_tilePos, m_subdlg_other_user_menu.rootContainer.localSize);
            m_subdlg_other_user_menu.SetPos(_tilePos);

        }


    }

    public void Click_Enthrone_Flag(UITextButton _obj)
    {
        // Only this handler null-checks the button itself before reading it.
        if (null == _obj)
        {
            return;
        }

        if (IsShowEnthroneFlag() == true)
        {
            return;
        }

        CloseOtherButton();

        // Here the button's data is an Int64 unit id, not a unit info. The full info is fetched
        // from WorldCellManager for the enthrone flag unit type, and if no unit is found there,
        // nothing opens. This handler does not update lastSelectWorldmapUnitInfo.
        Int64 session_worldmap_unit_id = (Int64)_obj.data;
        WORLDMAP_UNIT_INFO worldmap_unit_info = NrTSingleton<WorldCellManager>.Instance.GetUnitByUnitID(session_worldmap_unit_id, (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.ENTRONE_FLAG);
        if (worldmap_unit_info == null)
        {
            return;
        }

        m_subdlg_FlagMenu.UseOn();								// 길드깃발 메뉴 열기.
        m_subdlg_FlagMenu.SetData(worldmap_unit_info);
        // All four resource buttons share one handler. Handlers are reassigned on every open.
        m_subdlg_FlagMenu.Button_BookMark.Click = m_subdlg_FlagMenu.OnClickBookMark;
        m_subdlg_FlagMenu.BT_Demolish.Click = m_subdlg_FlagMenu.OnClickDemolish;
        m_subdlg_FlagMenu.BT_Area.Click = m_subdlg_FlagMenu.OnClickArea;
        m_subdlg_FlagMenu.BT_Resource01.Click = m_subdlg_FlagMenu.OnClickResource;
        m_subdlg_FlagMenu.BT_Resource02.Click = m_subdlg_FlagMenu.OnClickResource;
        m_subdlg_FlagMenu.BT_Resource03.Click = m_subdlg_FlagMenu.OnClickResource;
        m_subdlg_FlagMenu.BT_Resource04.Click = m_subdlg_FlagMenu.OnClickResource;

        // Unlike the other menus, the converted position is used as is, with no centering step.
        Vector2 vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient((int)worldmap_unit_info.pos.m_iPosX, (int)worldmap_unit_info.pos.m_iPosY);
        m_subdlg_FlagMenu.SetPos(vPos);
    }
    public void Click_MyCastle(UITextButton _obj)
    {
        // Closes the other menus without the enthrone-flag guard, then only logs.
        CloseOtherButton();

        TsLog.Log("Click_MyCastle");
    }
    public void Click_Resource(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }

        CloseOtherButton();

        TsLog.Log("Click_Resource");

        // A null unit info stops the handler before the selection is changed.
        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        if (unitInfo == null)
        {
            return;
        }

        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        // The building sound plays only for a resource tile that has an owner (char_id above
        // zero), and the clip is chosen by resource type. An unlisted type plays nothing.
        if (unitInfo.resource_info.char_id > 0)
        {
            if (unitInfo.resource_info.resource_type == (int)RESOURCE_TYPE.RESOURCE_RICE)
            {
                TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_RICE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            else if (unitInfo.resource_info.resource_type == (int)RESOURCE_TYPE.RESOURCE_WOOD)
            {
                TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_WOOD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            else if (unitInfo.resource_info.resource_type == (int)RESOURCE_TYPE.RESOURCE_METAL)
            {
                TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_COPPER", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            else if (unitInfo.resource_info.resource_type == (int)RESOURCE_TYPE.RESOURCE_IRON)
            {
                TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "BUILDING_IRONMINE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        // If the player owns this resource, the sound has already played but no menu opens.
        if (unitInfo.resource_info.char_id == NrTSingleton<NrCharacterManager>.Instance.GetCharID())
        {
            return;
        }

        // A new resource menu is opened on every click and assigned over any earlier reference.
        WorldResourceDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_ResourceMenu_Dlg>(G_ID.WORLD_RESOURCEMENU_DLG, string.Empty);

        if (WorldResourceDlg != null)
        {
            Vector2 _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_vPos, WorldResourceDlg.size);

            // The menu is re-parented under this form's UI with its scale reset to one, so it
            // moves with the world view. It is placed at WORLD_MAX_ZVALUE and put on the TERRITORY
            // layer, the same as the empty-tile menu.
            WorldResourceDlg.container.formUI.transform.parent = container.formUI.transform;
            WorldResourceDlg.container.formUI.transform.localScale = Vector3.one;

            WorldResourceDlg.SetPosition(_vPos.x, _vPos.y, WORLD_MAX_ZVALUE);
            WorldResourceDlg.SetUnitInfo(unitInfo);
            WorldResourceDlg.layer = (int)UnityDefine.TsLayer.TERRITORY;
            // The BT_Resource event condition fires only when the menu opened.
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAIN_DLG, "BT_Resource");
        }
    }

    #region Selection
    public void Click_Enthrone_Capital(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }
        CloseOtherButton();

        TsLog.Log("Click_Enthrone_Capital");

        // The same null check and selection update as the resource handler.
        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        if (unitInfo == null)
        {
            return;
        }
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        m_menu_EnthroneCapital = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_Enthrone_CapitalMenu_Dlg>(G_ID.WORLD_ENTHRONE_CAPITAL_MENU_DLG, string.Empty);

        if (m_menu_EnthroneCapital != null)
        {
            Vector2 _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            // A zero size is passed for centering here, while the resource menu passes its own
            // size.
            _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_vPos, Vector2.zero);

            m_menu_EnthroneCapital.container.formUI.transform.parent = container.formUI.transform;
            m_menu_EnthroneCapital.container.formUI.transform.localScale = Vector3.one;

            m_menu_EnthroneCapital.SetPosition(_vPos.x, _vPos.y, WORLD_MAX_ZVALUE);
            m_menu_EnthroneCapital.SetUnitInfo(unitInfo);
            m_menu_EnthroneCapital.layer = (int)UnityDefine.TsLayer.TERRITORY;
        }

        // GS 에 잇는 전체 데이터를 기다리는 시간때문에 한번 보낸다.
        GS_WORLDMAP_UNIT_REQ packet = new GS_WORLDMAP_UNIT_REQ();
        packet.pos.m_iPosX = unitInfo.pos.m_iPosX;
        packet.pos.m_iPosY = unitInfo.pos.m_iPosY;
        packet.drawType = Protocol.Plugin.Define.eWORLDMAP_DRAW_TYPE.NORMAL;
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.WORLDMAP_UNIT_REQ, packet);
    }

    public void Click_Enthrone_StateCastle(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }
        CloseOtherButton();

        TsLog.Log("Click_Enthrone_StateCastle");

        // The same flow as the capital handler, using the state castle menu.
        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        if (unitInfo == null)
        {
            return;
        }
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        m_menu_EnthroneStateCastle = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_Enthrone_StateCastleMenu_Dlg>(G_ID.WORLD_ENTHRONE_STATECASTLE_MENU_DLG, string.Empty);

        if (m_menu_EnthroneStateCastle != null)
        {
            Vector2 _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_vPos, Vector2.zero);

            m_menu_EnthroneStateCastle.container.formUI.transform.parent = container.formUI.transform;
            m_menu_EnthroneStateCastle.container.formUI.transform.localScale = Vector3.one;

            m_menu_EnthroneStateCastle.SetPosition(_vPos.x, _vPos.y, WORLD_MAX_ZVALUE);
            m_menu_EnthroneStateCastle.SetUnitInfo(unitInfo);
            m_menu_EnthroneStateCastle.layer = (int)UnityDefine.TsLayer.TERRITORY;
        }
        // GS 에 잇는 전체 데이터를 기다리는 시간때문에 한번 보낸다.
        GS_WORLDMAP_UNIT_REQ packet = new GS_WORLDMAP_UNIT_REQ();
        packet.pos.m_iPosX = unitInfo.pos.m_iPosX;
        packet.pos.m_iPosY = unitInfo.pos.m_iPosY;
        packet.drawType = Protocol.Plugin.Define.eWORLDMAP_DRAW_TYPE.NORMAL;
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.WORLDMAP_UNIT_REQ, packet);
    }

    public void Click_Enthrone_Catapult(UITextButton _obj)
    {
        if (IsShowEnthroneFlag() == true)
        {
            return;
        }
        CloseOtherButton();

        TsLog.Log("Click_Enthrone_Catapult");

        // The same flow again, using the catapult menu.
        WORLDMAP_UNIT_INFO unitInfo = (WORLDMAP_UNIT_INFO)_obj.data;
        if (unitInfo == null)
        {
            return;
        }
        NrTSingleton<UserData>.Instance.lastSelectWorldmapUnitInfo = unitInfo;

        m_menu_EnthroneCatapult = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_Enthrone_CatapultMenu_Dlg>(G_ID.WORLD_ENTHRONE_CATAPULT_MENU_DLG, string.Empty);

        if (m_menu_EnthroneCatapult != null)
        {
            Vector2 _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unitInfo.pos.m_iPosX, unitInfo.pos.m_iPosY);
            _vPos = NrTSingleton<WorldCellManager>.Instance.Convert_TopLeft_To_MidCenter(_vPos, Vector2.zero);

            m_menu_EnthroneCatapult.container.formUI.transform.parent = container.formUI.transform;
            m_menu_EnthroneCatapult.container.formUI.transform.localScale = Vector3.one;

            m_menu_EnthroneCatapult.SetPosition(_vPos.x, _vPos.y, WORLD_MAX_ZVALUE);
            m_menu_EnthroneCatapult.SetUnitInfo(unitInfo);
            m_menu_EnthroneCatapult.layer = (int)UnityDefine.TsLayer.TERRITORY;
        }
        // GS 에 잇는 전체 데이터를 기다리는 시간때문에 한번 보낸다.
        GS_WORLDMAP_UNIT_REQ packet = new GS_WORLDMAP_UNIT_REQ();
        packet.pos.m_iPosX = unitInfo.pos.m_iPosX;
        packet.pos.m_iPosY = unitInfo.pos.m_iPosY;
        packet.drawType = Protocol.Plugin.Define.eWORLDMAP_DRAW_TYPE.NORMAL;
        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.WORLDMAP_UNIT_REQ, packet);
    }
    #endregion
}
