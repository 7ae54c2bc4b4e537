/*
 * Builds and drives the world-map pop-up menu shown for a guild castle unit. Create loads the
 * layout, creates every control as a child of one base texture and binds the click handlers.
 * SetData stores the selected unit, fills the coordinate label, caches whether the building
 * already has support and refreshes the HP bar; Update_UI repeats only the HP refresh. UseOn and
 * UseOff switch the visible control set, and UseOff also drops the stored unit, so SetData must
 * run again before the menu shows data or acts on clicks.
 */
using System;
using UnityForms;
using UnityEngine;

public class World_GuildCastleMenu_SubDlg
{
    public UnityForms.DrawTexture DT_World_UserMenu_Base;
    public UnityForms.DrawTexture DrawTexture_CoordinateBG;
    public UnityForms.DrawTexture DrawTexture_BookMark;
    public UnityForms.DrawTexture DrawTexture_Add;
    public UnityForms.DrawTexture DT_World_UserMenu_Focus;
    public UnityForms.Button BT_Scout;
    public UnityForms.Button BT_UserInfo;
    public UnityForms.Button BT_MultiAttack;
    public UnityForms.Button BT_Attack;
    public UnityForms.Button BT_BookMark;
    public UnityForms.Button BT_UserInfo_Guild;
    public UnityForms.Button BT_BuildSupport;
    public UnityForms.Label La_Scout;
    public UnityForms.Label La_UserInfo;
    public UnityForms.Label La_MultiAttack;
    public UnityForms.Label La_Attack;
    public UnityForms.Label La_Coordinate;
    public UnityForms.Label La_UserInfo_Guild;
    public UnityForms.Label La_BuildSupport;

    public UnityForms.ProgressBar PB_BuildingHP;
    public UnityForms.Label La_Building_HP;
    public UnityForms.DrawTexture DT_Building_HP_BG;

    /// <summary>
    /// Set by SetData and cleared by UseOff. The click handlers return early while it is null, but
    /// SetBuildingHP, and so Update_UI, read its unit_id directly, so SetData must run before them.
    /// </summary>
    private Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_unit_info = null;
    /// <summary>
    /// Cached in SetData so that the support label and the support click branch come from the same
    /// check.
    /// </summary>
    private bool m_bIsAlreadySupport = false;
    /// <summary>
    /// Layout text of the support label, captured once in CreateControl and restored by SetData
    /// whenever the unit has no support.
    /// </summary>
    private string m_strDefaultSupportText = string.Empty;

    public bool IsUse
    {
        get
        {
            return bUse;
        }
    }

    private bool bUse = false;
    /// <summary>
    /// Shows the coordinate, bookmark, guild info, support and HP controls. The scout, user info
    /// and attack controls are created but kept hidden here. No data is loaded, so SetData has to
    /// follow.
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
        BT_UserInfo_Guild.Visible = true;
        La_UserInfo_Guild.Visible = true;
        BT_BuildSupport.Visible = true;
        La_BuildSupport.Visible = true;

        BT_Scout.Visible = false;
        BT_UserInfo.Visible = false;
        BT_MultiAttack.Visible = false;
        BT_Attack.Visible = false;
        La_Scout.Visible = false;
        La_UserInfo.Visible = false;
        La_MultiAttack.Visible = false;
        La_Attack.Visible = false;
        

        PB_BuildingHP.Visible = true;
        La_Building_HP.Visible = true;
        DT_Building_HP_BG.Visible = true;
    }

    /// <summary>
    /// Hides every control, including the ones UseOn shows, and forgets the unit so that stray
    /// clicks on a hidden menu do nothing.
    /// </summary>
    public void UseOff()
    {
        bUse = false;

        DT_World_UserMenu_Base.Visible = false;
        DrawTexture_CoordinateBG.Visible = false;
        DrawTexture_BookMark.Visible = false;
        DrawTexture_Add.Visible = false;
        DT_World_UserMenu_Focus.Visible = false;
        BT_Scout.Visible = false;
        BT_UserInfo.Visible = false;
        BT_MultiAttack.Visible = false;
        BT_Attack.Visible = false;
        BT_BookMark.Visible = false;
        La_Scout.Visible = false;
        La_UserInfo.Visible = false;
        La_MultiAttack.Visible = false;
        La_Attack.Visible = false;
        La_Coordinate.Visible = false;
        BT_UserInfo_Guild.Visible = false;
        La_UserInfo_Guild.Visible = false;
        BT_BuildSupport.Visible = false;
        La_BuildSupport.Visible = false;
        PB_BuildingHP.Visible = false;
        La_Building_HP.Visible = false;
        DT_Building_HP_BG.Visible = false;

        m_unit_info = null;
    }

    public void SetVisibleControl(byte byState)
    {
    }

    /// <summary>
    /// The base texture is created first because every later control is reparented to its
    /// transform. That parenting is what lets SetPos and SetPosZ move the whole menu by moving only
    /// the base.
    /// </summary>
    public void CreateControl()
    {
        UIBaseFileManager uibaseFileMgr = NrTSingleton<UIBaseFileManager>.Instance;
        string strSubDlgFileName = "World/DLG_World_GuildBuilding_CastleMenu_mobile";
        uibaseFileMgr.LoadSubFile(strSubDlgFileName);

        // Selects the world sub dialog as the owner before any control is created, so the controls
        // below are built for it.
        uibaseFileMgr.ForceSet_Dlg(G_ID.WORLD_SUBDLG);

        uibaseFileMgr.CreateControl(ref DT_World_UserMenu_Base, "DT_World_UserMenu_Base");

        uibaseFileMgr.CreateControl(ref DrawTexture_CoordinateBG, "DrawTexture_CoordinateBG");
        DrawTexture_CoordinateBG.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref DrawTexture_BookMark, "DrawTexture_BookMark");
        DrawTexture_BookMark.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref DrawTexture_Add, "DrawTexture_Add");
        DrawTexture_Add.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref DT_World_UserMenu_Focus, "DT_World_UserMenu_Focus");
        DT_World_UserMenu_Focus.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_Scout, "BT_Scout");
        BT_Scout.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_UserInfo, "BT_UserInfo");
        BT_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_MultiAttack, "BT_MultiAttack");
        BT_MultiAttack.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_Attack, "BT_Attack");
        BT_Attack.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_BookMark, "Button_BookMark");
        BT_BookMark.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_UserInfo_Guild, "BT_UserInfo_Guild");
        BT_UserInfo_Guild.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref BT_BuildSupport, "BT_BuildSupport");
        BT_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_Scout, "La_Scout");
        La_Scout.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_UserInfo, "La_UserInfo");
        La_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_MultiAttack, "La_MultiAttack");
        La_MultiAttack.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_Attack, "La_Attack");
        La_Attack.transform.parent = DT_World_UserMenu_Base.transform;
        
        uibaseFileMgr.CreateControl(ref La_Coordinate, "Label_Coordinate");
        La_Coordinate.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_UserInfo_Guild, "La_UserInfo_Guild");
        La_UserInfo_Guild.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_BuildSupport, "La_BuildSupport");
        La_BuildSupport.transform.parent = DT_World_UserMenu_Base.transform;
        // Read right after creation, before SetData can overwrite the label, so the layout's own
        // text is kept.
        m_strDefaultSupportText = La_BuildSupport.Text;

        uibaseFileMgr.CreateControl(ref DT_Building_HP_BG, "DT_Building_HP_BG");
        DT_Building_HP_BG.transform.parent = DT_World_UserMenu_Base.transform;

        uibaseFileMgr.CreateControl(ref La_Building_HP, "La_Building_HP");
        La_Building_HP.transform.parent = DT_World_UserMenu_Base.transform;
        // Moves the HP label 0.02 lower in local z than its layout value, which separates its
        // depth from the other HP controls.
        La_Building_HP.SetLocationZ(La_Building_HP.transform.localPosition.z - 0.02f);

        uibaseFileMgr.CreateControl(ref PB_BuildingHP, "PB_BuildingHP");
        PB_BuildingHP.transform.parent = DT_World_UserMenu_Base.transform;

        // Runs last, once every button it assigns to exists.
        BindEvent();
    }

    void BindEvent()
    {
        BT_UserInfo_Guild.Click = OnClick_Building_DetailInfo;
        BT_BuildSupport.Click = this.OnClick_Support_GuildBuilding;
        BT_BookMark.Click = this.Click_BT_BookMark;
    }

    public void SetData(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _data)
    {
        m_unit_info = _data;

        // Replaces the x and y parameters of the table text with the unit position, so a unit at
        // (120, 45) gets x=120 and y=45.
        string TableText = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref TableText,
           TableText,
           "x", m_unit_info.pos.m_iPosX,
           "y", m_unit_info.pos.m_iPosY);

        La_Coordinate.Text = TableText;

        // Looked up per unit_id on every SetData call, so reusing the menu for another building
        // re-evaluates the support state.
        m_bIsAlreadySupport = NrTSingleton<WarManager>.Instance.GuildBuildingSupportCheck(_data.unit_id);
        // The label shows the 'already supported' text when support exists. Otherwise it shows the
        // text the layout file gave it.
        if (m_bIsAlreadySupport == true)
        {
            La_BuildSupport.Text = NrTSingleton<TableText>.Instance.GetTextByInterface("3121");
        }
        else
        {
            La_BuildSupport.Text = m_strDefaultSupportText;
        }

        SetBuildingHP();
    }

    /// <summary>
    /// Refreshes only the HP display. The coordinates and the support text stay as SetData left
    /// them.
    /// </summary>
    public void Update_UI()
    {
        SetBuildingHP();
    }

    /// <summary>
    /// When no building is found for the unit id, the bar and the HP label keep their previous
    /// values.
    /// </summary>
    void SetBuildingHP()
    {
        CGuildBuilding gb = NrTSingleton<GuildBuildingManager>.Instance.GetGuildBuilding(m_unit_info.unit_id);
        if (gb != null)
        {
            int hp_max = gb.get_hp_max();
            int hp_cur = gb.get_hp_cur();

            string textValue = string.Empty;
            string tableString = NrTSingleton<TableText>.Instance.GetTextByInterface("2750");
            // Below maximum the value comes from CalCurHP instead of the stored current HP. At
            // full HP the stored value is used as is.
            if (hp_cur < hp_max)
            {
                hp_cur = gb.CalCurHP();
            }

            // For example, hp_cur 750 and hp_max 1000 give 0.75. The bar receives 0.75 and
            // "{0:N2}" turns 75 into "75.00" for the Per parameter.
            float percentage = (float)hp_cur / (float)hp_max;
            string percentString = string.Format("{0:N2}", percentage*100f);

            // Fills BDHP with the current HP and Per with the two-decimal percentage.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textValue, tableString, "BDHP", hp_cur, "Per", percentString);

            // Logs the finished text plus the maximum HP on every refresh.
            string debugChat = String.Format("{0} maxhp:{1}", textValue, hp_max);
            TsLog.Log(debugChat);

            PB_BuildingHP.Value = percentage;
            La_Building_HP.SetText(textValue);
        }
    }

    /// <summary>
    /// Only the base is placed; its child controls follow through parenting.
    /// </summary>
    public void SetPos(Vector2 _pos)
    {
        DT_World_UserMenu_Base.SetLocation(_pos.x, _pos.y);
    }

    public void SetPosZ(float _z)
    {
        DT_World_UserMenu_Base.SetLocationZ(_z);
    }

    /// <summary>
    /// The menu is only usable after CreateControl, so this factory is the expected way to make
    /// one.
    /// </summary>
    public static World_GuildCastleMenu_SubDlg Create()
    {
        World_GuildCastleMenu_SubDlg pInstance = new World_GuildCastleMenu_SubDlg();
        pInstance.CreateControl();
        return pInstance;
    }

    /// <summary>
    /// 길드 건물 상세 보기
    /// </summary>
    public void OnClick_Building_DetailInfo(IUIObject _obj)
    {
        // Returns early before SetData or after UseOff.
        if (m_unit_info == null) return;

        // The unit's unique value, cast to int, is mapped to a basic guild building unique, and
        // the detail dialog receives that value.
        int gbuid = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique((int)m_unit_info.unique);

        Dlg_GuildBuilding_DetailInfo dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.DLG_GUILDBUILDING_DETAILINFO) as Dlg_GuildBuilding_DetailInfo;
        if (dlg != null)
        {
            dlg.SetData(gbuid);
        }
    }

    /// <summary>
    /// 길드 건물 원정 요청
    /// </summary>
    public void OnClick_Support_GuildBuilding(IUIObject _obj)
    {
        TsLog.LogError("OnClick_Support_GuildBuilding");
        if (m_unit_info == null) return;
        // With support already present, opens the military info dialog aimed at this unit in guild
        // building support mode. Otherwise it only sends a support info request carrying the unit
        // id and leaves the reply to the packet handling.
        if (m_bIsAlreadySupport == true)
        {
            DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
            if (dlg != null)
            {
                dlg.SetTargetID(m_unit_info.unit_id);
                dlg.SetGuildBuildingSupport();
            }
        }
        else
        {
            PROTOCOL.GAME.GS_GUILDBUILDING_SUPPORT_INFO_REQ req = new PROTOCOL.GAME.GS_GUILDBUILDING_SUPPORT_INFO_REQ();
            req.i64TargetID = m_unit_info.unit_id;

            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILDBUILDING_SUPPORT_INFO_REQ, req);
        }
    }

    public void Click_BT_BookMark(IUIObject obj)
    {
        // The dialog is opened before the unit check, so with no unit it stays open without data.
        World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG);
        if (dlg != null)
        {
            if (null == m_unit_info)
                return;

            int posX = m_unit_info.pos.m_iPosX;
            int posY = m_unit_info.pos.m_iPosY;

            // Passes the unit position, its territory name converted by TKString.NEWString, and
            // its unit type cast to the world map unit type enum.
            dlg.SetData(posX, posY, TKString.NEWString(m_unit_info.territory_info.name), (Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE)m_unit_info.unit_type);
        }

    }
}
