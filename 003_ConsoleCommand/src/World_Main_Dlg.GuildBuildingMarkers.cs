/*
 * Places guild building markers on the world map (castle, attack tower, resource area and
 * warehouse) and opens the matching menu when one is clicked. Each kind keeps a pool of
 * sub-dialogs in a list. A _get_new_subdlg_* method returns the entry already showing the unit id,
 * else a free entry, else a newly created one given the next OBJECT depth from BUFFER_ISSURE.
 * DrawGuildWareHouse fills a warehouse marker from the building table and the unit info and wires
 * its button to OnClick_GuildBuilding, which opens a menu only for the player's own guild. A
 * warehouse that is not in state 1 asks the server for its info first, and ShowWareHouseMenu opens
 * the menu with warehouse info passed in.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using Facebook.Unity;

using DBDATA;

using Protocol;

using PROTOCOL;
using PROTOCOL.GAME;

using TapjoyUnity;



public partial class World_Main_Dlg : Form, IUpdateable
{
    //==============================================================================================
    #region 길드 창고
    void DrawGuildWareHouse( Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info, bool forceDraw = false )
    {
        // Pooled lookup: this returns the marker already bound to this unit id, or a free or new
        // one.
        World_GuildWareHouse_SubDlg subdlg_guildwarehouse = _get_new_subdlg_guildwarehouse( unit_info );
        if ( subdlg_guildwarehouse == null )
            return;
        // A marker that is already in use is left untouched unless forceDraw is set.
        if ( subdlg_guildwarehouse.IsUse && false == forceDraw )
            return;

        // The table row is keyed by the unit's unique value and its building level. If there is no
        // row, the method returns before UseOn, so the marker stays unclaimed.
        NrDataGuildBuildingBuildInfo ndtinfo = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get((int)unit_info.unique, unit_info.gb_info.i32Level );
        if ( ndtinfo == null )
            return;

        subdlg_guildwarehouse.UseOn();
        subdlg_guildwarehouse.unitId = unit_info.unit_id;

        string szBundlePath = GetGuildBuilding_BundlePath(ndtinfo , unit_info.gb_info.ui8State);
        string szGuildName = TKString.NEWString(unit_info.guild_name);
        string GuildSubName = TKString.NEWString(unit_info.guild_subname);
        // A sub name prefixes the guild name in brackets, e.g. sub name "AB" and name "Wolves"
        // give "[AB] Wolves".
        if ( GuildSubName != string.Empty )
            szGuildName = string.Format( "[{0}] {1}", GuildSubName, szGuildName );
        subdlg_guildwarehouse.La_GuildName.SetText(szGuildName);

        string szBDName = NrTSingleton<TableText>.Instance.GetText(ndtinfo.m_nGBName_Type, ndtinfo.m_strGBName_Key);
        subdlg_guildwarehouse.La_BDName.SetText(szBDName);

        // OnClick_GuildBuilding casts this Data back to WORLDMAP_UNIT_INFO to know which unit was
        // clicked.
        subdlg_guildwarehouse.BT_WareHouse.Data = unit_info; //3. OBJ Msg용
        subdlg_guildwarehouse.BT_WareHouse.Click = OnClick_GuildBuilding;

        subdlg_guildwarehouse.SetBuildingLevelPanel(unit_info.gb_info.i32Level);

        SetGuildFlag(unit_info.flag_info, subdlg_guildwarehouse.DT_GuildFlag);

        // The building's state check is turned into a texture key for the condition icon.
        int iCheck = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheck( unit_info );
        string strTextureKey = NrTSingleton<GuildBuildingManager>.Instance.GetStateCheckTextureKey( iCheck );
        subdlg_guildwarehouse.DT_WareHouseCondition.SetTextureKey( strTextureKey );

        // Server cell coordinates are scaled to client coordinates before the marker is placed.
        Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);

        subdlg_guildwarehouse.SetPos(pos);
    }
    #endregion
    //==============================================================================================
    #region 길드 성
    public World_GuildCastle_SubDlg _get_new_subdlg_guildcastle(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // The loop returns at once on an entry whose data matches the unit id. Otherwise subdlg
        // ends as the last unused entry seen, or this freshly constructed instance if none is
        // free.
        World_GuildCastle_SubDlg subdlg = new World_GuildCastle_SubDlg();
        foreach ( World_GuildCastle_SubDlg dlgSub in m_list_subdlg_GuildCastle )
        {
            if ( dlgSub.IsEqualData(unit_info.unit_id) )
                return dlgSub;

            if ( false == dlgSub.IsUse )
                subdlg = dlgSub;
        }

        // If subdlg fails IsValidData, a sub-dialog is made with Create, given the next OBJECT
        // depth so overlapping markers get distinct z, and added to the pool.
        if ( subdlg.IsValidData())
            return subdlg;
        
        World_GuildCastle_SubDlg dlgNew = World_GuildCastle_SubDlg.Create();
        dlgNew.SetPosZ( BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.OBJECT) );
        m_list_subdlg_GuildCastle.Add(dlgNew);

        return dlgNew;
    }
    #endregion
    //==============================================================================================
    #region 공격 거점
    public World_GuildAttackTower_SubDlg _get_new_subdlg_guildattacktower(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // Same pooling as _get_new_subdlg_guildcastle, over m_list_subdlg_GuildAttackTower.
        World_GuildAttackTower_SubDlg subdlg = new World_GuildAttackTower_SubDlg();
        foreach ( World_GuildAttackTower_SubDlg dlgSub in m_list_subdlg_GuildAttackTower )
        {
            if ( dlgSub.IsEqualData(unit_info.unit_id) )
                return dlgSub;

            if ( false == dlgSub.IsUse )
                subdlg = dlgSub;
        }

        if ( subdlg.IsValidData())
            return subdlg;
        
        World_GuildAttackTower_SubDlg dlgNew = World_GuildAttackTower_SubDlg.Create();
        dlgNew.SetPosZ( BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.OBJECT) );
        m_list_subdlg_GuildAttackTower.Add(dlgNew);

        return dlgNew;
    }
    #endregion
    //==============================================================================================
    #region 자원 지역
    public World_GuildResource_SubDlg _get_new_subdlg_guildresource(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // Same pooling as _get_new_subdlg_guildcastle, over m_list_subdlg_GuildResource.
        World_GuildResource_SubDlg subdlg = new World_GuildResource_SubDlg();
        foreach ( World_GuildResource_SubDlg dlgSub in m_list_subdlg_GuildResource )
        {
            if ( dlgSub.IsEqualData(unit_info.unit_id) )
                return dlgSub;

            if ( false == dlgSub.IsUse )
                subdlg = dlgSub;
        }

        if ( subdlg.IsValidData())
            return subdlg;
        
        World_GuildResource_SubDlg dlgNew = World_GuildResource_SubDlg.Create();
        dlgNew.SetPosZ( BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.OBJECT) );
        m_list_subdlg_GuildResource.Add(dlgNew);

        return dlgNew;
    }
    #endregion
    //==============================================================================================
    #region 창고
    public World_GuildWareHouse_SubDlg _get_new_subdlg_guildwarehouse(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info)
    {
        // Same pooling as _get_new_subdlg_guildcastle, over m_list_subdlg_GuildWareHouse.
        World_GuildWareHouse_SubDlg subdlg = new World_GuildWareHouse_SubDlg();
        foreach ( World_GuildWareHouse_SubDlg dlgSub in m_list_subdlg_GuildWareHouse )
        {
            if ( dlgSub.IsEqualData(unit_info.unit_id) )
                return dlgSub;

            if ( false == dlgSub.IsUse )
                subdlg = dlgSub;
        }

        if ( subdlg.IsValidData())
            return subdlg;
        
        World_GuildWareHouse_SubDlg dlgNew = World_GuildWareHouse_SubDlg.Create();
        dlgNew.SetPosZ( BUFFER_ISSURE.GetDepth(eBUFFER_TYPE.OBJECT) );
        m_list_subdlg_GuildWareHouse.Add(dlgNew);

        return dlgNew;
    }

    #endregion
    //==============================================================================================

    string GetGuildBuilding_BundlePath(NrDataGuildBuildingBuildInfo ndtinfo, byte a_byState)
    {
        // State 0 uses the table's build image path, and states 1 and 3 use the building image
        // path. Any other state returns an empty string. The result is "bundle/" + image path +
        // season suffix + platform postfix + asset extension.
        string path = string.Empty;
        if (a_byState == 0)
        {
            string subPath = string.Format("bundle/{0}{1}", ndtinfo.m_strPath_Image_Build, NrTSingleton<SeasonManager>.Instance.GetSeasonBundlePath());
            path = string.Format("{0}{1}{2}", subPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        }
        else if (a_byState == 1 || a_byState == 3)
        {
            string subPath = string.Format("bundle/{0}{1}", ndtinfo.m_strPath_Image_Building, NrTSingleton<SeasonManager>.Instance.GetSeasonBundlePath());
            path = string.Format("{0}{1}{2}", subPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        }

        return path;
    }

    void SetGuildFlag(Protocol.Plugin.Define.GUILD_FLAG_INFO flag_info, UnityForms.DrawTexture DT_Flag)
    {
        bool bResult = false;
        // The guild's own flag is used only when both the flag index and the pattern index are
        // positive; otherwise the basic texture is used. If either call reports failure, the flag
        // is shown transparent.
        if (flag_info.FlagIDX > 0 && flag_info.PatternIDX > 0)
            bResult = NrTSingleton<GuildFlagManager>.Instance.SetGuildFlag(flag_info, DT_Flag);
        else
            bResult = NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(DT_Flag);

        if (bResult == false)
            DT_Flag.SetTexture("Win_T_Transparant");
    }
    public void OnClick_GuildBuilding(IUIObject _obj)
    {
        TsLog.LogError("OnClick_GuildCastle");

        // Any open guild building menu is closed first, so clicking another guild's building still
        // closes it.
        UseOff_GuildBuildingMenu();

        Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unit_info = (Protocol.Plugin.Define.WORLDMAP_UNIT_INFO)( (IEZDragDrop)_obj).Data;
        // A menu opens only when the building's guild id equals the player's guild id and that id
        // is positive, so a player with guild id 0 never matches an unowned building.
        bool bSameGuild = ( unit_info.guild_id == NrTSingleton<NewGuildManager>.Instance.GetGuildID() && NrTSingleton<NewGuildManager>.Instance.GetGuildID() > 0 ) ? true : false;

        if ( false == bSameGuild )
            return;

        Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(unit_info.pos.m_iPosX, unit_info.pos.m_iPosY);
        if ( unit_info.unit_type ==  (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_CASTLE )
        {
            m_subdlg_guildcastle_menu.UseOn();
            m_subdlg_guildcastle_menu.SetData(unit_info);
            m_subdlg_guildcastle_menu.SetPos(pos);
        }
        else if ( unit_info.unit_type ==  (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_TOWER )
        {
            m_subdlg_guildattacktower_menu.UseOn();
            m_subdlg_guildattacktower_menu.SetData(unit_info);
            m_subdlg_guildattacktower_menu.SetPos(pos);
        }
        else if ( unit_info.unit_type == (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_RESOURCE )
        {
            m_subdlg_guildresource_menu.UseOn();
            m_subdlg_guildresource_menu.SetData(unit_info);
            m_subdlg_guildresource_menu.SetPos(pos);
        }
        else if ( unit_info.unit_type == (int)Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE.GUILD_WAREHOUSE )
        {
            // In state 1 the menu opens at once with no warehouse info. In any other state no menu
            // opens here; a warehouse info request is sent for this building id and position, and
            // the loading spinner is shown.
            if (unit_info.gb_info.ui8State == 1)
            {
                m_subdlg_guildwarehouse_menu.UseOn();
                m_subdlg_guildwarehouse_menu.SetData(unit_info, null);
                m_subdlg_guildwarehouse_menu.SetPos(pos);
            }
            else
            {
                PROTOCOL.GAME.GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ req = new PROTOCOL.GAME.GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ();
                req.i64GBID = unit_info.unit_id;
                req.stPos = unit_info.pos;
                PROTOCOL.SendPacket.GetInstance().SendObject( (UInt16)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLDMAP_GUILDBUILDING_WAREHOUSEINFO_GET_REQ, req );
                LoadingSpin_Dlg.Show_LoadingSpin( true );
            }
        }

    }

    /// <summary>
    /// Opens the warehouse menu at the unit's scaled position with the given warehouse info, unlike
    /// the state 1 path in OnClick_GuildBuilding, which passes null.
    /// </summary>
    public void ShowWareHouseMenu(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unit_info, Protocol.Plugin.Define.GUILDBUILDING_WAREHOUSE_INFO _warehouseinfo)
    {
        Vector2 pos = NrTSingleton<WorldCellManager>.Instance.Convert_Scale_Server_ToClient(_unit_info.pos.m_iPosX, _unit_info.pos.m_iPosY);
        m_subdlg_guildwarehouse_menu.UseOn();
        m_subdlg_guildwarehouse_menu.SetData(_unit_info, _warehouseinfo);
        m_subdlg_guildwarehouse_menu.SetPos(pos);
    }

    /// <summary>
    /// Per type, start holds the band's top depth set by SetStartDepth, and depth holds the last
    /// depth handed out.
    /// </summary>
    public class BUFFER_ISSURE
    {
        static Dictionary<eBUFFER_TYPE, float> start = new Dictionary<eBUFFER_TYPE, float>();
        static Dictionary<eBUFFER_TYPE, float> depth = new Dictionary<eBUFFER_TYPE, float>();

        public static void SetStartDepth(eBUFFER_TYPE type, float value)
        {
            start[type] = value;
            depth[type] = value;
        }

        public static float GetDepth(eBUFFER_TYPE type)
        {
            // Types with no start depth, and LIMIT, get 0.
            if (!start.ContainsKey(type) || type== eBUFFER_TYPE.LIMIT)
                return 0.0f;

            // Each call steps 0.02 lower and wraps to this type's start once the value reaches the
            // next type's start. Example: start 10 with a next start of 9.95 gives 9.98, 9.96,
            // then 9.94 → 10. The next type must have a start set too, or the dictionary lookup
            // throws.
            float ret = depth[type] - 0.02f;

            eBUFFER_TYPE nexttype = (eBUFFER_TYPE)((int)type + 1);
            
            if (start[nexttype] >= ret)
                ret = start[type];

            depth[type] = ret;

            return ret;
        }
    }

    /// <summary>
    /// GetDepth bounds each band by the next value in this order, so the declaration order sets the
    /// bands and LIMIT closes the last one.
    /// </summary>
    public enum eBUFFER_TYPE : int
    {
        OBJECT = 0,
        LINE,
        UNIT,
        PICTURE,
        MENU,
        OBJECT_2,
        OBJECT_3,
        LIMIT
    }
    /// <summary>
    /// Holds a war's info with picture and unit depths fixed at construction; the three progress
    /// flags start false and are set from outside.
    /// </summary>
    private class AllyBattleInfo
    {
        public AllyBattleInfo(WarInfoClient _warInfo, float _pictureDepth, float _unitDepth)
        {
            this.warInfo = _warInfo;
            this.pictureDepth = _pictureDepth;
            this.unitDepth = _unitDepth;

            this.leaveStart = false;
            this.leaveComplete = false;
            this.arrivalComplete = false;
        }

        public WarInfoClient warInfo { get; private set; }
        public float pictureDepth { get; private set; }
        public float unitDepth { get; private set; }
        public bool leaveStart { get; set; }
        public bool leaveComplete { get; set; }
        public bool arrivalComplete { get; set; }
    }
}
