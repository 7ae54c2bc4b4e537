/*
 * Drives the pop-up menu for one catapult-type enthrone unit on the world map, using the same flow
 * as the capital menu with a smaller set of buttons. OnInitComponent binds the attack,
 * multi-attack, scout, bookmark, defense and military-info controls. SetUnitInfo stores the unit,
 * fills the coordinate label and runs InitMenuUI to choose the visible layer. The click handlers
 * apply the war-cap and protection gates before opening follow-up dialogs or sending the
 * support-check packet. Bookmarks keep the raw coordinates and add a name suffix only for certain
 * castle types.
 */
using UnityEngine;

using Protocol;
using Protocol.Plugin.Define;

using PROTOCOL;
using PROTOCOL.GAME;

using GAME;

using UnityForms;


/// <summary>
/// Form subclass whose lifecycle overrides are empty; its behaviour comes from SetUnitInfo and the
/// Click callbacks wired during initialisation.
/// </summary>
public class World_Enthrone_CatapultMenu_Dlg : Form
{
    UILabel         La_Scout;
    UILabel         La_MultiAttack;
    UILabel         La_Attack;

    UITextButton    m_BT_Attack;
    UITextButton    m_BT_MultiAttack;
    UILabel         Label_Coordinate;
    UITextButton    Button_BookMark;

    UITextButton    BT_Scout;

    UILabel         La_Defense;
    UILabel         La_OccAmry;

    UITextButton    m_BT_Defense;
    UITextButton    BT_OccAmry;

    /// <summary>
    /// The target unit shared by all handlers, assigned only in SetUnitInfo; OnOkDefense and
    /// OnClickOccAmry read it without a null check, so SetUnitInfo must come first.
    /// </summary>
    private WORLDMAP_UNIT_INFO m_UnitInfo;

    public World_Enthrone_CatapultMenu_Dlg()
    {

    }

    public override void OnInitComponent()
    {
        // Binds controls by layout name and sets label captions from the interface text table;
        // unlike the capital menu, there are no office, shop, exploration or ranking buttons.
        this.uiType = UI_TYPE.UI_MENU;

        // 언어셋 새 UI
        La_Scout = dataBindContext.Get<UILabel>("La_Scout") as UILabel;
        La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");
        La_MultiAttack = dataBindContext.Get<UILabel>("La_MultiAttack") as UILabel;
        La_MultiAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
        La_Attack = dataBindContext.Get<UILabel>("La_Attack") as UILabel;
        La_Attack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("731");

        m_BT_Attack = dataBindContext.Get<UITextButton>("BT_Attack") as UITextButton;
        m_BT_Attack.Click = Click_Attack;

        m_BT_MultiAttack = dataBindContext.Get<UITextButton>("BT_MultiAttack") as UITextButton;
        m_BT_MultiAttack.Click = Click_BT_MultiAttack;

        Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate") as UILabel;

        Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark") as UITextButton;
        Button_BookMark.Click = OnClickBookMark;

        BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout") as UITextButton;
        BT_Scout.Click = OnClickScout;

        La_Defense = dataBindContext.Get<UILabel>("La_Defense") as UILabel;
        La_Defense.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1561");
        La_OccAmry = dataBindContext.Get<UILabel>("La_OccAmry") as UILabel;
        La_OccAmry.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2651");

        m_BT_Defense = dataBindContext.Get<UITextButton>("BT_Defense") as UITextButton;
        // The defense button calls OnOkDefense directly, so there is no confirmation box and no
        // protection check before the packet is sent.
        m_BT_Defense.Click = OnOkDefense;

        BT_OccAmry = dataBindContext.Get<UITextButton>("BT_OccAmry") as UITextButton;
        BT_OccAmry.Click = OnClickOccAmry;
    }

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

    public override void OnClose()
    {

    }

    public override void OnRefresh()
    {

    }

    /// <summary>
    /// Stores the unit, fills the coordinate template's x and y placeholders from the unit
    /// position, then calls InitMenuUI, which depends on the stored unit.
    /// </summary>
    public void SetUnitInfo(WORLDMAP_UNIT_INFO _unitInfo)
    {
        m_UnitInfo = _unitInfo;
        string strPos = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPos, new object[]{
			strPos,"x",_unitInfo.pos.m_iPosX,"y",_unitInfo.pos.m_iPosY});
        Label_Coordinate.text = strPos;
        InitMenuUI();
    }

    /// <summary>
    /// Chooses the visible layer from two end-exclusive time windows, protection and guild
    /// ownership. With reignTimeStart 50 and reignTimeEnd 150, curTime 150 hides all layers;
    /// curTime 120 with protectTime 130 shows only PROTECT.
    /// </summary>
    public void InitMenuUI()
    {
        long curTime = Plugin_Common.GetCurTime();

        if (false == ((m_UnitInfo.enthrone_info.eventTimeStart <= curTime && m_UnitInfo.enthrone_info.eventTimeEnd > curTime) ||
                (m_UnitInfo.enthrone_info.reignTimeStart <= curTime && m_UnitInfo.enthrone_info.reignTimeEnd > curTime)))
        {
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, false);
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, false);
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, false);
            return;
        }
        else
        {
            if (m_UnitInfo.enthrone_info.protectTime > curTime)
            {
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, false);
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, true);
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, false);
            }
            else
            {
                // Ownership needs a positive guild id that equals the player's, so an unowned unit
                // never shows OMIT.
                if (m_UnitInfo.enthrone_info.guild_id > 0 &&
                    m_UnitInfo.enthrone_info.guild_id == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
                {
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, false);
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, false);
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, true);
                }
                else
                {
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, true);
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, false);
                    SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, false);
                }
            }
        }

    }

    /// <summary>
    /// Refuses the attack when the war cap (INOUT_WAR_COUNT plus the TOWNATTACK buff) is reached or
    /// the target is protected. While the player's own protection is active, it proceeds only
    /// through the confirmation box.
    /// </summary>
    public void Click_Attack(UITextButton _obj)
    {
        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();

        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            // 보호 중에는 공격 할 수 없다.
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(Msg);
            return;
        }

        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            // The attack confirmation uses message-box text "34", while the multi-attack and scout
            // confirmations use "45".
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");

            MsgBox_Dlg.SetMsg(title, content, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), null);
        }
        else
        {
            OnOkAttack(null);
        }
    }

    /// <summary>
    /// A null argument leaves the force flag false; a non-null one is unboxed as bool. Then troop
    /// selection is opened for this unit, the BT_Attack1 event is triggered and this menu is
    /// closed.
    /// </summary>
    public void OnOkAttack(object obj)
    {
        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (dlg != null)
        {
            bool isForce = false;
            if (obj != null)
                isForce = (bool)obj;

            dlg.SetMoveForce(isForce);
            dlg.SetWorldMapUnit(m_UnitInfo);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAIN_DLG, "BT_Attack1", m_UnitInfo);
        }

        Close();
    }

    /// <summary>
    /// Same gates as Click_Attack, ending in the guild battle-call dialog instead of troop
    /// selection.
    /// </summary>
    public void Click_BT_MultiAttack(UITextButton obj)
    {
        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();

        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            // 보호 중에는 공격 할 수 없다.
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(Msg);
            return;
        }

        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg(title, content, new MsgBox_Dlg.FUNC_ACT(OnOkMultiAttack), null);
        }
        else
        {
            OnOkMultiAttack(null);
        }
    }

    /// <summary>
    /// Targets the battle-call dialog at this unit and, unlike the attack and scout paths, does not
    /// close this menu.
    /// </summary>
    private void OnOkMultiAttack(object obj)
    {
        NewGuild_Battle_Call_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.SetTarget(m_UnitInfo);
        }
    }

    /// <summary>
    /// Opens the bookmark dialog first and returns without SetData when no unit is set.
    /// </summary>
    private void OnClickBookMark(UITextButton obj)
    {
        World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);
        if (dlg != null)
        {
            if (m_UnitInfo == null)
                return;

            // Coordinates are used as-is here, so a catapult at (10, 20) is bookmarked at (10,
            // 20), whereas the capital menu adds 2 to each.
            int resultX = m_UnitInfo.pos.m_iPosX;
            int resultY = m_UnitInfo.pos.m_iPosY;

            string name_string = string.Empty;
            NrDataEnthroneCastleInfo info = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData((int)m_UnitInfo.unique);
            if (info != null)
            {
                name_string = NrTSingleton<TableText>.Instance.GetText(info.langType, info.langIdx);

                // The interface suffix is appended only for table types 5, 6 and 7; other rows
                // keep just the castle name, and a missing row leaves the name empty.
                if (info.type == 5 || info.type == 6 || info.type == 7)
                    name_string += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
            }

            dlg.SetData(resultX, resultY, name_string, (eWORLDMAP_UNIT_TYPE)m_UnitInfo.unit_type);
        }
    }

    /// <summary>
    /// Checks the war cap, then target protection, then the player's own protection, routing to
    /// OnOkScout directly or through the confirmation box.
    /// </summary>
    public void OnClickScout(UITextButton obj)
    {
        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();

        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            // 보호 중에는 공격 할 수 없다.
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(Msg);
            return;
        }

        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg(title, content, new MsgBox_Dlg.FUNC_ACT(OnOkScout), null);
        }
        else
        {
            OnOkScout(null);
        }
    }

    /// <summary>
    /// Opens the scout box for this unit and closes the menu even if the box failed to open.
    /// </summary>
    public void OnOkScout(object obj)
    {
        MsgBox_Scout_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Scout_Dlg>(G_ID.MSGBOX_SCOUT_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Set(m_UnitInfo);
        }

        Close();
    }

    /// <summary>
    /// After passing the war cap, sends a support-check request for this unit and closes
    /// immediately; no response is handled in this class.
    /// </summary>
    public void OnOkDefense(object obj)
    {
        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        // EnthroneID takes the unit id and BuildingKind takes the unit's unique value cast to int.
        PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ _packet = new PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ();
        _packet.EnthroneID = m_UnitInfo.unit_id;
        _packet.BuildingKind = (int)m_UnitInfo.unique;

        PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ, _packet);

        Close();
    }

    /// <summary>
    /// Configures the military info dialog with the unit id and building kind before switching it
    /// to enthrone-support mode, then closes this menu.
    /// </summary>
    private void OnClickOccAmry(UITextButton obj)
    {
        DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO, string.Empty);

        if (dlg != null)
        {
            dlg.SetEnthroneUnit_ID(m_UnitInfo.unit_id);
            dlg.SetEnthroneBuildingKind(m_UnitInfo.unique);
            dlg.SetEnthroneSupport();
        }
        Close();
    }
}
