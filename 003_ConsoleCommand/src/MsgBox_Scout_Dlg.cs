/*
 * Shows a confirmation dialog for scouting a world-map target and, on confirm, sends a scout-start
 * request to the game server. A caller passes a WORLDMAP_UNIT_INFO to Set, which stores it and
 * lets DrawInfo pick one of four drawers by unit type: resource ground, player castle, enthrone
 * unit or NPC castle. Each drawer fills the name, coordinate, travel time, cost and guild controls
 * (all but the NPC drawer also set the portrait) from the player's own territory position and the
 * target's data, and stores the cost in m_cost_num. Click_BT_Scout reads that cost and the stored
 * unit, so Set must run before the scout button is pressed.
 */
using UnityEngine;
using System;

using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL;
using PROTOCOL.WORLD;

/// <summary>
/// Dialog form whose controls are bound once in OnInitComponent; its content comes only from Set,
/// since the lifecycle hooks are empty.
/// </summary>
public class MsgBox_Scout_Dlg : Form
{
    /// <summary>
    /// Control references looked up by name in OnInitComponent; they stay null until that runs, so
    /// every drawer depends on it having run first.
    /// </summary>
    UITextButton m_BT_Scout = null;
    UILabel m_La_UserName = null;
    UILabel m_La_UserPosition = null;
    UILabel m_La_ScoutTime = null;
    UILabel m_La_Cost = null;
    UILabel m_La_AllyName = null;
    UITexture m_DT_UserImage = null;        // 캐릭터 이미지
    UITextButton m_BT_Close = null;       // 닫기 버튼

    /// <summary>
    /// Target stored by Set and read again by Click_BT_Scout to fill the request, so it must still
    /// describe the drawn target when the button is pressed.
    /// </summary>
    WORLDMAP_UNIT_INFO m_unit_info = null;

    /// <summary>
    /// Scout cost written by the last drawer that got past its territory check; it stays 0 if none
    /// did, and then the item check in Click_BT_Scout is skipped.
    /// </summary>
    int m_cost_num = 0;
    public override void OnInitComponent()
    {
        // Click is assigned with =, which replaces any handler set before rather than adding one.
        m_BT_Scout = GetControl<UITextButton>("BT_Scout");
        m_BT_Scout.Click = Click_BT_Scout;
        m_La_UserName = GetControl<UILabel>("La_UserName");
        m_La_UserPosition = GetControl<UILabel>("La_UserPosition");
        m_La_ScoutTime = GetControl<UILabel>("La_ScoutTime");
        m_La_Cost = GetControl<UILabel>("La_Cost");
        m_La_AllyName = GetControl<UILabel>("La_AllyName");
        m_DT_UserImage = GetControl<UITexture>("DT_UserImage");
        m_BT_Close = GetControl<UITextButton>("BT_Close");
        m_BT_Close.Click = OnClickClose;
    }
    /// <summary>
    /// Showing or re-entering the dialog neither clears nor redraws the labels, so they keep
    /// whatever the last Set call wrote.
    /// </summary>
    public override void OnInitData()
    {

    }
    public override void OnShow()
    {

    }
    public override void OnHide()
    {

    }
    public override void OnEnter()
    {

    }
    public override void OnClose() { }
    public override void OnRefresh() { }
    
    /// <summary>
    /// Closes without sending anything, so no cost is spent on this path.
    /// </summary>
    private void OnClickClose( UITextButton obj )
    {
        Close();
    }

    // 데이터 세팅
    public void Set(WORLDMAP_UNIT_INFO _unit_info)
    {
        // Stored before drawing so the scout button later targets the same unit the labels
        // describe; a null argument makes DrawInfo return without touching the labels.
        m_unit_info = _unit_info;

        // 정보 그리기
        DrawInfo();
    }

    // 정보 그리기
    private void DrawInfo()
    {
        // Unit types are compared against the unit-type and sub-type enum values added and cast to
        // int, while enthrone units go through Plugin_Common.IsEnthroneUnit. A type matching none
        // of the four cases draws nothing and leaves m_cost_num at its previous value.
        if (m_unit_info == null)
            return ;

        // 자원
        if (m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_WORLD_RESOURCE_REAL))
            DrawInfo_Resource();
        // 성
        else if (m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_SUBCONTINENT_CASSLE))
            DrawInfo_Castle();
        // 패왕성 랜드마크도 포함
        else if (Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type))
            DrawInfo_Enthrone();
        else if (m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_WORLD_NPCCASTLE))
            DrawInfo_Npc();
    }

    // 자원 그리기
    private void DrawInfo_Resource()
    {
        // The player's territory is the start point for both time and cost; without it the drawer
        // returns before writing any label.
        TERRITORY_INFO Mine = UserTerritroyManager.Get_UserTerritoryInfo();
        if (Mine == null)
            return;

        // The name is used as is for a player-held resource and re-parsed in the else branch
        // below.
        string name = NrTSingleton<OthersWarManager>.Instance.Get_Resource_UserName(m_unit_info.unit_id);
        string guild_name = string.Empty;
        int portraite = 0;

        // A non-negative char_id takes the portrait from the resource info and the guild from the
        // war-others record, e.g. subname "AB" and name "Lions" give "[AB] Lions". If that record
        // is missing, guild_name stays empty and the fallback text is shown.
        if( 0 <= m_unit_info.resource_info.char_id)
        {
            portraite = m_unit_info.resource_info.portrait_charkind;

            WAR_OTHERS_INFO _resource_info = NrTSingleton<OthersWarManager>.Instance.Get_Resource_WAR_OTHERS_INFO(m_unit_info.unit_id);
            if (_resource_info != null)
            {
                guild_name = TKString.NEWString(_resource_info.guild_name);
                string guild_subname = TKString.NEWString(_resource_info.guild_subname);
                if (guild_subname != string.Empty)
                    guild_name = string.Format("[{0}] {1}", guild_subname, guild_name);
            }

        }
        else
        {
            // For a negative char_id the name is read as two '@'-separated fields, e.g. "12@3005"
            // gives NPC castle row 12 and portrait 3005; that row's localized name has its Lv
            // parameter filled and the NPC guild table supplies the guild. With no '@' the raw
            // name is shown and the portrait stays 0.
            int nRef = 0;
            string[] NameList = name.Split('@');
            if(1 < NameList.Length)
            {
                int.TryParse(NameList[0], out nRef);
                int.TryParse(NameList[1], out portraite);

                NrDataNpcCastleInfo _data = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(nRef);

                name = NrTSingleton<TableText>.Instance.GetText(_data.langType, _data.langIdx);
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref name, name, "Lv", _data.lv);

                NrDataNpcGuildInfo _guildInfo = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData(_data.guildID);
                if (_guildInfo != null)
                {
                    guild_name = NrTSingleton<TableText>.Instance.GetText(_guildInfo.langType, _guildInfo.langIdx);
                }
            }
        }        
        m_La_UserName.text = name;

        string xy = string.Empty;
        // Position text is built from interface text "249" with its X and Y parameters replaced by
        // the target cell; every drawer builds it the same way.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref xy, NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X", m_unit_info.pos.m_iPosX,
            "Y", m_unit_info.pos.m_iPosY);
        m_La_UserPosition.text = xy;

        // Travel time runs from the player's territory to the target cell at the world-map moving
        // speed constant.
        float Speed = BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBC_WORLD_MAP_MOVING_SPEED);

        // 방황지 체크. 행군용 시간계산
        long Term = NrTSingleton<WorldCellManager>.Instance.CalcMoveTime(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, Speed);
        // The slow-down applies if either end lies in death land: the player's cell is checked
        // with the DeathLand move size, and only if that fails the target is checked with its own
        // cell size.
        bool bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(Mine.i32PosX, Mine.i32PosY, (int)NrCharUser.Move.DeathLand);
        if (bDeathLand == false)
            bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, ((int)m_unit_info.cellsize));

        if( true == bDeathLand )
        {
            // The constant is read in ten-thousandths: 5000 gives 0.5, so a Term of 600 becomes
            // 900; the cast truncates, so 101 becomes 151 rather than 151.5.
            double fValue = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)eENTHRONE_CONSTANT.eEC_DEATHLAND_PENALTY_SPEED_DOWN, 0) / 10000.0;
            double fTerm = (Term * fValue);
            Term += (long)fTerm;
        }

        // Resource and castle targets use this formatter; enthrone and NPC targets use
        // CustomConvertTime_Ing.
        string terrm = Plugin_Common.CustomConvertTime(Term);
        m_La_ScoutTime.text = terrm;


        // Kept in the field so Click_BT_Scout can check the player's items against it.
        m_cost_num = NrTSingleton<WorldCellManager>.Instance.CalcScoutCost(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY);
        m_La_Cost.text = m_cost_num.ToString();

        // 길드 네임
        if (!string.IsNullOrEmpty(guild_name))
        {
            m_La_AllyName.text = guild_name;
        }
        else
        {
            // 소속 없음
            m_La_AllyName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        }


        // 이미지
        m_DT_UserImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(portraite , eCHAR_IMG_TYPE.eCHAR_IMG_1);
    }

    // 성 그리기
    private void DrawInfo_Castle()
    {
        // 성
        TERRITORY_INFO Mine = UserTerritroyManager.Get_UserTerritoryInfo();
        // Same territory precondition as the resource drawer; an early return here leaves
        // m_cost_num unchanged.
        if (Mine == null)
            return;

        // 이름
        string name = TKString.NEWString(m_unit_info.territory_info.name);
        m_La_UserName.text = name;

        // 좌표
        string xy = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref xy, NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X", m_unit_info.pos.m_iPosX,
            "Y", m_unit_info.pos.m_iPosY);
        m_La_UserPosition.text = xy;

        // 시간
        float Speed = BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBC_WORLD_MAP_MOVING_SPEED);

        // 방황지 체크. 행군용 시간계산
        long Term = NrTSingleton<WorldCellManager>.Instance.CalcMoveTime(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, Speed);
        bool bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(Mine.i32PosX, Mine.i32PosY, (int)NrCharUser.Move.DeathLand);
        if (bDeathLand == false)
            bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, ((int)m_unit_info.cellsize));

        if( true == bDeathLand )
        {
            double fValue = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)eENTHRONE_CONSTANT.eEC_DEATHLAND_PENALTY_SPEED_DOWN, 0) / 10000.0;
            double fTerm = (Term * fValue);
            Term += (long)fTerm;
        }

        string terrm = Plugin_Common.CustomConvertTime(Term);
        m_La_ScoutTime.text = terrm;

        // 코스트
        m_cost_num = NrTSingleton<WorldCellManager>.Instance.CalcScoutCost(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY);
        m_La_Cost.text = m_cost_num.ToString();

        // A positive guild_id selects the guild name, with a non-empty subname prefixed in
        // brackets as in the resource drawer.
        if (m_unit_info.territory_info.guild_id > 0)
        {
            // 길드 네임
            string guild = TKString.NEWString(m_unit_info.territory_info.guild_name);
            string guild_sub = TKString.NEWString(m_unit_info.territory_info.guild_subname);
            if (guild_sub != string.Empty)
                guild = string.Format("[{0}] {1}", guild_sub, guild);

            m_La_AllyName.text = guild;
        }
        else
        {
            // 소속 없음
            m_La_AllyName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        }


        // 이미지
        m_DT_UserImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_unit_info.territory_info.portrait_charkind, eCHAR_IMG_TYPE.eCHAR_IMG_1);
    }

    private void DrawInfo_Enthrone()
    {
        TERRITORY_INFO Mine = UserTerritroyManager.Get_UserTerritoryInfo();
        if (Mine == null)
            return;

        // 이름
        string name = " ";
        // The enthrone castle row is looked up by the unit's unique value; without a row the name
        // stays a single space. Rows of type 5, 6 or 7 get interface text "2684" appended.
        NrDataEnthroneCastleInfo _data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData((int)m_unit_info.unique);
        if (_data != null)
        {
            name = NrTSingleton<TableText>.Instance.GetText(_data.langType, _data.langIdx);

            if (_data.type == 5 || _data.type == 6 || _data.type == 7)
            {
                name += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
            }
        }

        m_La_UserName.text = name;

        // 좌표
        string xy = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref xy, NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X", m_unit_info.pos.m_iPosX,
            "Y", m_unit_info.pos.m_iPosY);
        m_La_UserPosition.text = xy;

        // 시간
        float Speed = BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBC_WORLD_MAP_MOVING_SPEED);

        // Time is measured to a copy, so shifting it leaves the target's own pos unchanged for the
        // death-land check, the cost and the packet.
        CELL_POS _sourcePos = new CELL_POS(m_unit_info.pos);

        if( Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type) )
        {
            int line = (int)Mathf.Sqrt(m_unit_info.cellsize);
            int half = Mathf.FloorToInt(line * 0.5f);

            _sourcePos.m_iPosX += half;
            _sourcePos.m_iPosY += half;
        }
        // 방황지 체크. 행군용 시간계산
        long Term = NrTSingleton<WorldCellManager>.Instance.CalcMoveTime(Mine.i32PosX, Mine.i32PosY, _sourcePos.m_iPosX, _sourcePos.m_iPosY, Speed);
        // Unlike the time, the death-land check and the cost below use the unshifted position.
        bool bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(Mine.i32PosX, Mine.i32PosY, (int)NrCharUser.Move.DeathLand);
        if (bDeathLand == false)
            bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, ((int)m_unit_info.cellsize));

        if( true == bDeathLand )
        {
            double fValue = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)eENTHRONE_CONSTANT.eEC_DEATHLAND_PENALTY_SPEED_DOWN, 0) / 10000.0;
            double fTerm = (Term * fValue);
            Term += (long)fTerm;
        }

        // Enthrone and NPC targets use this formatter instead of the plain CustomConvertTime.
        string terrm = Plugin_Common.CustomConvertTime_Ing(Term);
        m_La_ScoutTime.text = terrm;

        // 코스트
        m_cost_num = NrTSingleton<WorldCellManager>.Instance.CalcScoutCost(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY);
        m_La_Cost.text = m_cost_num.ToString();

        // Guild data here comes from enthrone_info, including the portrait set below.
        if (m_unit_info.enthrone_info.guild_id > 0)
        {
            // 길드 네임
            string guild = TKString.NEWString(m_unit_info.enthrone_info.guild_name);
            string guild_sub = TKString.NEWString(m_unit_info.enthrone_info.guild_subname);
            if (guild_sub != string.Empty)
                guild = string.Format("[{0}] {1}", guild_sub, guild);

            m_La_AllyName.text = guild;
        }
        else
        {
            // 소속 없음
            m_La_AllyName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        }

        // 이미지
        m_DT_UserImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_unit_info.enthrone_info.portrait_charkind, eCHAR_IMG_TYPE.eCHAR_IMG_1);
    }

    private void DrawInfo_Npc()
    {
        TERRITORY_INFO Mine = UserTerritroyManager.Get_UserTerritoryInfo();
        if (Mine == null)
            return;

        // 이름
        string name = " ";
        // The NPC castle row is found by npc_info.castleIdx; its localized name gets the Lv
        // parameter filled, and without a row the name stays a single space.
        NrDataNpcCastleInfo _data = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(m_unit_info.npc_info.castleIdx);
        if (_data != null)
        {
            name = NrTSingleton<TableText>.Instance.GetText(_data.langType, _data.langIdx);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref name, name, "Lv", _data.lv);

        }

        m_La_UserName.text = name;

        // 좌표
        string xy = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref xy, NrTSingleton<TableText>.Instance.GetTextByInterface("249"),
            "X", m_unit_info.pos.m_iPosX,
            "Y", m_unit_info.pos.m_iPosY);
        m_La_UserPosition.text = xy;

        // 시간
        float Speed = BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBC_WORLD_MAP_MOVING_SPEED);

        // Copied without any shift, so time runs to the stored pos itself.
        CELL_POS _sourcePos = new CELL_POS(m_unit_info.pos);

        // 방황지 체크. 행군용 시간계산
        long Term = NrTSingleton<WorldCellManager>.Instance.CalcMoveTime(Mine.i32PosX, Mine.i32PosY, _sourcePos.m_iPosX, _sourcePos.m_iPosY, Speed);
        bool bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(Mine.i32PosX, Mine.i32PosY, (int)NrCharUser.Move.DeathLand);
        if (bDeathLand == false)
            bDeathLand = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.IsMoveSpeedDown(m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY, ((int)m_unit_info.cellsize));

        if( true == bDeathLand )
        {
            double fValue = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue((int)eENTHRONE_CONSTANT.eEC_DEATHLAND_PENALTY_SPEED_DOWN, 0) / 10000.0;
            double fTerm = (Term * fValue);
            Term += (long)fTerm;
        }
        
        string terrm = Plugin_Common.CustomConvertTime_Ing(Term);
        m_La_ScoutTime.text = terrm;

        // 코스트
        m_cost_num = NrTSingleton<WorldCellManager>.Instance.CalcScoutCost(Mine.i32PosX, Mine.i32PosY, m_unit_info.pos.m_iPosX, m_unit_info.pos.m_iPosY);
        m_La_Cost.text = m_cost_num.ToString();

        // The test reads the unit's own guild_id while the names come from enthrone_info. No
        // portrait is set in this drawer, so the image keeps the texture it had before.
        if (m_unit_info.guild_id > 0)
        {
            // 길드 네임
            string guild = TKString.NEWString(m_unit_info.enthrone_info.guild_name);
            string guild_sub = TKString.NEWString(m_unit_info.enthrone_info.guild_subname);
            if (guild_sub != string.Empty)
                guild = string.Format("[{0}] {1}", guild_sub, guild);

            m_La_AllyName.text = guild;
        }
        else
        {
            // 소속 없음
            m_La_AllyName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
        }
    }


    // 정찰 OK버튼
    public void Click_BT_Scout( UITextButton obj )
    {
        // no cost item
        if (0 < m_cost_num && false == Common_Item.IsItem(ITEM_NO.NO_600001, m_cost_num))
        {
            // A positive cost must be covered by item NO_600001 in that amount; otherwise a notify
            // message and fail sound play, nothing is sent and the dialog stays open.
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.EXCLAMATION_MSG);
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            return;
        }

        // With no stored target nothing is sent and the dialog stays open.
        if (m_unit_info == null)
            return;

        GS_WAR_SCOUT_START_REQ send = new GS_WAR_SCOUT_START_REQ();
        send.battle_info.char_id = NrTSingleton<NrCharacterManager>.Instance.GetCharID();
        send.battle_info.target_id = m_unit_info.unit_id;
        // war_type follows the same four-way mapping as DrawInfo; a type matching none is sent
        // without this code setting war_type.
        if(m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_SUBCONTINENT_CASSLE))
            send.battle_info.war_type = (byte)eWORLD_WAR_TYPE.eWWT_OCCUPY_CASTLE;
        else if(m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_WORLD_RESOURCE_REAL))
            send.battle_info.war_type = (byte)eWORLD_WAR_TYPE.eWWT_RESOURCE_GROUND;
        else if(Plugin_Common.IsEnthroneUnit(m_unit_info.unit_type))
            send.battle_info.war_type = (byte)eWORLD_WAR_TYPE.eWWT_ENTHRONE;
        else if(m_unit_info.unit_type == (int)(eWORLD_UNIT_TYPE.eWUT_OTHER_USER + eWORLD_SUB_TYPE.eWST_WORLD_NPCCASTLE))
            send.battle_info.war_type = (byte)eWORLD_WAR_TYPE.eWWT_NPC;
        send.battle_info.to_pos = m_unit_info.pos;
        send.battle_info.gid = 0;

        // The packet id is cast to ushort for SendObject, and the dialog closes right after
        // sending without waiting for a reply.
        SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_WAR_SCOUT_START_REQ, send);

        Close();
    }
}
