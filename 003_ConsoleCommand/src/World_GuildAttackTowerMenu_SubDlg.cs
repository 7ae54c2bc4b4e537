/*
 * Popup menu for a guild watch tower on the world map, with its coordinates, building HP and
 * buttons for detail info, bookmark and support. Create calls CreateControl, which loads the
 * layout, builds every control under one base texture and binds the clicks. SetData stores the
 * unit info, fills the coordinate and support labels, shows or hides the support button from the
 * building state and draws HP; Update_UI redraws only the HP. UseOff hides everything and drops
 * the unit info, after which the click handlers return early.
 */
using System;
using Protocol;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;
using PROTOCOL.GAME;
using PROTOCOL;

public class World_GuildAttackTowerMenu_SubDlg
{
    public DrawTexture DT_World_UserMenu_Base;

    public DrawTexture DT_World_UserMenu_Focus;
    public DrawTexture DrawTexture_CoordinateBG;
    public DrawTexture DrawTexture_BookMark;
    public DrawTexture DrawTexture_Add;

    public Button BT_BDInfo;
    public Button BT_BookMark;
    public Button BT_BuildSupport;

    public Label La_Coordinate;
    public Label La_BDInfo;
    public Label La_BuildSupport;

    public ProgressBar PB_BuildingHP;
    public Label La_Building_HP;
    public DrawTexture DT_Building_HP_BG;

    /// <summary>
    /// Set by SetData and cleared by UseOff. SetBuildingHP reads it without a null check, so
    /// Update_UI needs SetData to have run first.
    /// </summary>
    WORLDMAP_UNIT_INFO m_unit_info = null;
    /// <summary>
    /// Cached when SetData runs; it decides the support label text and which action the support
    /// button takes.
    /// </summary>
    bool m_bIsAlreadySupport = false;
    /// <summary>
    /// Layout text of the support label, captured in CreateControl so SetData can restore it when
    /// the building is not yet supported.
    /// </summary>
    string m_strDefaultSupportText = string.Empty;

    bool bUse;
    public bool IsUse
    {
        get
        {
            return bUse;
        }
    }
    /// <summary>
    /// Shows the support button regardless of building state, so SetData has to run after UseOn for
    /// SetVisibleControl to decide its visibility.
    /// </summary>
    public void UseOn()
    {
        bUse = true;

        BT_BookMark.Visible = true;

        La_Coordinate.Visible = true;
        DT_World_UserMenu_Base.Visible = true;

        DrawTexture_CoordinateBG.Visible = true;
        DrawTexture_BookMark.Visible = true;
        DrawTexture_Add.Visible = true;
        DT_World_UserMenu_Focus.Visible = true;

        La_BDInfo.Visible = true;
        La_BuildSupport.Visible = true;
        BT_BDInfo.Visible = true;
        BT_BuildSupport.Visible = true;

        PB_BuildingHP.Visible = true;
        La_Building_HP.Visible = true;
        DT_Building_HP_BG.Visible = true;
    }

    public void UseOff()
    {
        bUse = false;
        DT_World_UserMenu_Base.Visible = false;
        DrawTexture_CoordinateBG.Visible = false;
        DrawTexture_BookMark.Visible = false;
        DrawTexture_Add.Visible = false;
        DT_World_UserMenu_Focus.Visible = false;
        La_BDInfo.Visible = false;
        La_Coordinate.Visible = false;
        La_BuildSupport.Visible = false;
        BT_BDInfo.Visible = false;
        BT_BookMark.Visible = false;
        BT_BuildSupport.Visible = false;

        PB_BuildingHP.Visible = false;
        La_Building_HP.Visible = false;
        DT_Building_HP_BG.Visible = false;

        m_unit_info = null;
    }
    /// <summary>
    /// State 0 hides the support button; any other value shows it.
    /// </summary>
    public void SetVisibleControl(byte byState)
    {
        if (byState == 0)
            BT_BuildSupport.Visible = false;
        else
            BT_BuildSupport.Visible = true;
    }
    /// <summary>
    /// LoadSubFile and ForceSet_Dlg must come before the CreateControl calls, which read controls
    /// from the loaded layout. Every child is parented to DT_World_UserMenu_Base, so SetPos and
    /// SetPosZ move the whole menu.
    /// </summary>
    public void CreateControl()
    {
        UIBaseFileManager BaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;

        string strFileName = "World/DLG_World_Guildbuilding_WatchTowerMenu_mobile";
        BaseFileManager.LoadSubFile(strFileName);
        BaseFileManager.ForceSet_Dlg(G_ID.WORLD_LIST_DLG);

        BaseFileManager.CreateControl(ref DT_World_UserMenu_Base, "DT_World_UserMenu_Base");

        BaseFileManager.CreateControl(ref DrawTexture_CoordinateBG, "DrawTexture_CoordinateBG");
        DrawTexture_CoordinateBG.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref DrawTexture_BookMark, "DrawTexture_BookMark");
        DrawTexture_BookMark.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref DrawTexture_Add, "DrawTexture_Add");
        DrawTexture_Add.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref DT_World_UserMenu_Focus, "DT_World_UserMenu_Focus");
        DT_World_UserMenu_Focus.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref BT_BDInfo, "BT_BDInfo");
        BT_BDInfo.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref BT_BookMark, "Button_BookMark");
        BT_BookMark.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref BT_BuildSupport, "BT_BuildSupport");
        BT_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref La_BDInfo, "La_BDInfo");
        La_BDInfo.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref La_Coordinate, "Label_Coordinate");
        La_Coordinate.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref La_BuildSupport, "La_BuildSupport");
        La_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;
        // Read right after creation, before SetData can overwrite the label.
        m_strDefaultSupportText = La_BuildSupport.Text;

        BaseFileManager.CreateControl(ref La_Building_HP, "La_Building_HP");
        La_Building_HP.transform.parent = DT_World_UserMenu_Base.transform;
        // The HP label's z is lowered by 0.02 relative to its layout value.
        La_Building_HP.SetLocationZ(La_Building_HP.transform.localPosition.z - 0.02f);

        BaseFileManager.CreateControl(ref DT_Building_HP_BG, "DT_Building_HP_BG");
        DT_Building_HP_BG.transform.parent = DT_World_UserMenu_Base.transform;

        BaseFileManager.CreateControl(ref La_Building_HP, "La_Building_HP");
        La_Building_HP.transform.parent = DT_World_UserMenu_Base.transform;
        La_Building_HP.SetLocationZ(La_Building_HP.transform.localPosition.z - 0.02f);

        BaseFileManager.CreateControl(ref PB_BuildingHP, "PB_BuildingHP");
        PB_BuildingHP.transform.parent = DT_World_UserMenu_Base.transform;

        // Runs last because it assigns handlers to buttons created above.
        BindEvent();
    }

    void BindEvent()
    {

        BT_BDInfo.Click = OnClick_Building_DetailInfo;
        BT_BookMark.Click = Click_BT_BookMark;
        BT_BuildSupport.Click = OnClick_Support_GuildBuilding;
    }

    public void SetData(WORLDMAP_UNIT_INFO _data)
    {
        m_unit_info = _data;

        //좌표 지정
        String valacter = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        // Fills the x and y parameters of interface text 1149 with the unit's map coordinates.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref valacter, valacter, "x", m_unit_info.pos.m_iPosX, "y", m_unit_info.pos.m_iPosY);
        La_Coordinate.Text = valacter;

        // Text 3121 replaces the default label when WarManager reports that this building is
        // already supported.
        m_bIsAlreadySupport = NrTSingleton<WarManager>.Instance.GuildBuildingSupportCheck((long)_data.unit_id);
        if (m_bIsAlreadySupport)
        {
            La_BuildSupport.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3121");
        }
        else
        {
            La_BuildSupport.Text = m_strDefaultSupportText;
        }

        // Called before SetBuildingHP, so the button visibility is set even when no building is
        // found.
        SetVisibleControl(_data.gb_info.ui8State);
        SetBuildingHP();
    }

    public void Update_UI()
    {
        SetBuildingHP();
    }

    void SetBuildingHP()
    {
        // If no building matches the unit id, the bar and label keep their previous values.
        CGuildBuilding building = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(m_unit_info.unit_id);

        if (building != null)
        {
            int iMaxHp = building.get_hp_max();
            int iCurHp = building.get_hp_cur();

            string strtext = string.Empty;
            String valacter = NrTSingleton<TableText>.Instance.GetTextByInterface("2750");

            // Below max HP the stored current value is replaced by CalCurHP's result.
            if (iCurHp < iMaxHp)
                iCurHp = building.CalCurHP();
            // Fraction of max HP; for example 250 of 1000 gives 0.25, shown as "25.00" with the N2
            // format.
            float progress = (float)((double)iCurHp / (double)iMaxHp);

            string strper = string.Format("{0:N2}", progress * 100f);
            // Fills the BDHP and Per parameters of interface text 2750 with current HP and the
            // percentage.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strtext, valacter, "BDHP", iCurHp, "Per", strper);

            string remaintimeMsg = string.Format("{0} maxhp:{1}", strtext, iMaxHp);
            PB_BuildingHP.Value = progress;
            La_Building_HP.SetText(strtext);
        }
    }

    public void SetPos(UnityEngine.Vector2 _pos)
    {
        DT_World_UserMenu_Base.SetLocation(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {
        DT_World_UserMenu_Base.SetLocationZ(_z);
    }

    public static World_GuildAttackTowerMenu_SubDlg Create()
    {
        World_GuildAttackTowerMenu_SubDlg _subDlg = new World_GuildAttackTowerMenu_SubDlg();
        _subDlg.CreateControl();

        return _subDlg;
    }

    public void OnClick_Building_DetailInfo(IUIObject _obj)
    {
        if (null == m_unit_info)
        {
            return;
        }

        // The detail dialog takes the basic id that GuildBuildingManager maps from the unit's
        // unique value, not the unit id.
        int basicGBUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)m_unit_info.unique);

        Dlg_GuildBuilding_DetailInfo guildBuild_DetailInfoDlg = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.GUILDBUILDING_DETAILINFO_DLG) as Dlg_GuildBuilding_DetailInfo;
        if (null != guildBuild_DetailInfoDlg)
            guildBuild_DetailInfoDlg.SetData(basicGBUnique);
    }

    public void OnClick_Support_GuildBuilding(IUIObject _obj)
    {

        TsLog.LogError("OnClick_Support_GuildBuilding");
        if (null == m_unit_info)
        {
            return;
        }

        //지원 버튼 이미지와 동일.
        if (m_bIsAlreadySupport)
        {
            DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO, string.Empty);
            if (null != dlg)
            {
                dlg.SetTargetID(m_unit_info.unit_id);
                dlg.SetGuildBuildingSupport();
            }
        }
        else
        {
            PROTOCOL.GAME.GS_GUILDBUILDING_SUPPORT_INFO_REQ packet = new PROTOCOL.GAME.GS_GUILDBUILDING_SUPPORT_INFO_REQ();
            packet.i64TargetID = m_unit_info.unit_id;
            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_SUPPORT_INFO_REQ, packet);

        }
    }

    public void OnClick_Collect(IUIObject _obj)
    {

        TsLog.LogError("OnClick_Support_GuildBuilding");
        if (null == m_unit_info)
        {
            return;
        }
    }

    /// <summary>
    /// The bookmark dialog opens before the null check, so it still appears when no unit is set,
    /// just without data.
    /// </summary>
    public void Click_BT_BookMark(IUIObject obj)
    {
        World_BookMark_Dlg _baseDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);

        if (_baseDlg != null)
        {
            if (m_unit_info == null)
                return;

            int posX = m_unit_info.pos.m_iPosX;
            int posY = m_unit_info.pos.m_iPosY;

            // Passes the unit's map position, territory name and unit type to the bookmark dialog.
            _baseDlg.SetData(posX, posY, TKString.NEWString(m_unit_info.territory_info.name), (eWORLDMAP_UNIT_TYPE)m_unit_info.unit_type);
        }
    }
}
