/*
 * Drives the pop-up menu for one capital-type enthrone unit on the world map. OnInitComponent
 * binds every button and label by name and sets the label texts. SetUnitInfo must run before any
 * button is pressed: it stores the unit, writes its coordinates and calls InitMenuUI, which shows
 * at most one of three menu layers based on the unit's time windows and owning guild. The attack,
 * multi-attack, scout, collect and defense handlers first check the in-progress war cap. They then
 * open a follow-up dialog or send a support-check packet, and most of them close this menu
 * afterwards.
 */
using UnityEngine;

using Protocol;
using Protocol.Plugin.Define;

using PROTOCOL;
using PROTOCOL.GAME;

using GAME;


using UnityForms;



/// <summary>
/// Form subclass whose lifecycle overrides are empty, so its behaviour comes only from SetUnitInfo
/// and the Click callbacks assigned in OnInitComponent.
/// </summary>
public class World_Enthrone_CapitalMenu_Dlg : Form
{
    UITextButton    m_BT_Attack;
    UITextButton    m_BT_MultiAttack;
    UILabel         Label_Coordinate;
    UITextButton    Button_BookMark;    

    UITextButton    BT_Scout;
    UITextButton    BT_BdInfo1;
    UILabel         La_Scout;
    UILabel         La_BdInfo1;
    UILabel         La_MultiAttack;
    UILabel         La_Attack;

    UITextButton    BT_BdInfo2;
    UITextButton    BT_Office;
    UITextButton    BT_Shop;
    UILabel         La_Office;
    UILabel         La_Shop;
    UILabel         La_Exploration;
    UITextButton    BT_Exploration;

    UITextButton    m_BT_Defense;
    UITextButton    BT_OccAmry;

    UITextButton    BT_BdInfo3;
    UILabel         La_BdInfo3;
    UILabel         La_Defense;
    UILabel         La_OccAmry;

    /// <summary>
    /// The unit this menu acts on, assigned only by SetUnitInfo and read by every click handler;
    /// until it is set, InitMenuUI, OnClickCollect, OnOkDefense, OnClickOccAmry and
    /// OnClickOccupationTimeRanking dereference it without a null check.
    /// </summary>
    private WORLDMAP_UNIT_INFO m_UnitInfo;


    public World_Enthrone_CapitalMenu_Dlg()
    {

    }

    public override void OnInitComponent()
    {
        // Marks the form as a menu-type UI for the forms framework before any controls are bound.
        this.uiType = UI_TYPE.UI_MENU;

        // Controls are looked up by their bound name, so each string must match the layout; if a
        // lookup yields null, the Click or text assignment that follows throws.
        m_BT_Attack = dataBindContext.Get< UITextButton >("BT_Attack") as UITextButton;
        m_BT_Attack.Click = Click_Attack;

        m_BT_MultiAttack = dataBindContext.Get< UITextButton >("BT_MultiAttack") as UITextButton;
        m_BT_MultiAttack.Click = Click_BT_MultiAttack;

        Label_Coordinate = dataBindContext.Get< UILabel >("Label_Coordinate") as UILabel;

        Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark") as UITextButton;
        Button_BookMark.Click = OnClickBookMark;

        // 언어셋 새 UI
        La_Scout = dataBindContext.Get<UILabel>("La_Scout") as UILabel;
        // Label captions come from the interface text table by key and are set once here; nothing
        // in this class refreshes them later.
        La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");
        La_BdInfo1 = dataBindContext.Get<UILabel>("La_BdInfo1") as UILabel;
        La_BdInfo1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3284");
        La_MultiAttack = dataBindContext.Get<UILabel>("La_MultiAttack") as UILabel;
        La_MultiAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
        La_Attack = dataBindContext.Get<UILabel>("La_Attack") as UILabel;
        La_Attack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("731");

        BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout") as UITextButton;
        BT_Scout.Click = OnClickScout;
        BT_BdInfo1 = dataBindContext.Get<UITextButton>("BT_BdInfo1") as UITextButton;
        // BT_BdInfo1 and BT_BdInfo3 both open the same occupation-time ranking handler, so the two
        // layers offer the same info button.
        BT_BdInfo1.Click = OnClickOccupationTimeRanking;

        La_Office = dataBindContext.Get<UILabel>("La_Office") as UILabel;
        La_Office.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2467");
        La_Shop = dataBindContext.Get<UILabel>("La_Shop") as UILabel;
        La_Shop.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2541");
        La_Exploration = dataBindContext.Get<UILabel>("La_Exploration") as UILabel;
        La_Exploration.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2540");

        BT_BdInfo2 = dataBindContext.Get<UITextButton>("BT_BdInfo2") as UITextButton;
        // Clearing Click leaves BT_BdInfo2 with no handler in this class, so pressing it does
        // nothing here.
        BT_BdInfo2.Click = null;
        BT_Exploration = dataBindContext.Get<UITextButton>("BT_Exploration") as UITextButton;
        BT_Exploration.Click = OnClickCollect;
        BT_Office = dataBindContext.Get<UITextButton>("BT_Office") as UITextButton;
        BT_Office.Click = OnClickEnthroneMainUI;
        BT_Shop = dataBindContext.Get<UITextButton>("BT_Shop") as UITextButton;
        BT_Shop.Click = OnClickShop;

        La_BdInfo3 = dataBindContext.Get<UILabel>("La_BdInfo3") as UILabel;
        La_BdInfo3.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3284");
        La_Defense = dataBindContext.Get<UILabel>("La_Defense") as UILabel;
        La_Defense.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1561");
        La_OccAmry = dataBindContext.Get<UILabel>("La_OccAmry") as UILabel;
        La_OccAmry.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2651");

	    m_BT_Defense = dataBindContext.Get< UITextButton >("BT_Defense") as UITextButton;
        // OnOkDefense takes an object rather than a button, and it is bound straight to the click
        // with no confirmation box or protection-time check in between.
        m_BT_Defense.Click = OnOkDefense;

        BT_OccAmry = dataBindContext.Get<UITextButton>("BT_OccAmry") as UITextButton;
        BT_OccAmry.Click = OnClickOccAmry;

        BT_BdInfo3 = dataBindContext.Get<UITextButton>("BT_BdInfo3") as UITextButton;
        BT_BdInfo3.Click = OnClickOccupationTimeRanking;        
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
    /// Entry point after the menu is opened: it stores the unit, formats the coordinate label, then
    /// picks the visible layer; the order matters because InitMenuUI reads m_UnitInfo.
    /// </summary>
    public void SetUnitInfo(WORLDMAP_UNIT_INFO _unitInfo)
    {
        m_UnitInfo = _unitInfo;
		string strPos = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		// The argument array holds the template itself followed by key/value pairs, so the "x" and
		// "y" placeholders receive the unit's grid position, e.g. pos (10, 20) fills x=10, y=20.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strPos, new object[]{
			strPos,"x",_unitInfo.pos.m_iPosX,"y",_unitInfo.pos.m_iPosY});
        Label_Coordinate.text = strPos;
        InitMenuUI();
    }

    /// <summary>
    /// Shows at most one of the ATTACK, PROTECT and OMIT layers. All three are hidden when the
    /// current time lies outside both the event and reign windows. Inside a window, active
    /// protection shows PROTECT, ownership by the player's guild shows OMIT, and otherwise ATTACK
    /// is shown.
    /// </summary>
    public void InitMenuUI()
    {
        long curTime = Plugin_Common.GetCurTime();

        // Both windows are start-inclusive and end-exclusive: with eventTimeStart 100,
        // eventTimeEnd 200 and no reign window, curTime 199 counts as active but curTime 200 hides
        // every layer.
        if(false == ((m_UnitInfo.enthrone_info.eventTimeStart <= curTime && m_UnitInfo.enthrone_info.eventTimeEnd > curTime) ||
                (m_UnitInfo.enthrone_info.reignTimeStart <= curTime && m_UnitInfo.enthrone_info.reignTimeEnd > curTime)))
        {
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, false);
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, false);
            SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, false);
            return;
        }
        else
        {
            // Protection takes precedence over ownership, so even the owning guild sees only the
            // PROTECT layer while protectTime is still in the future.
            if(m_UnitInfo.enthrone_info.protectTime > curTime)
            {
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_ATTACK, false);
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_PROTECT, true);
                SetShowLayer((int)ENTHRONE_MENU_TYPE.ENTHRONE_MENU_OMIT, false);
            }
            else
            {
                // The guild_id > 0 test keeps an unowned unit (guild 0) from matching a player
                // whose own guild id is also 0; such a player gets the ATTACK layer.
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
    /// Gates an attack in three steps: the war cap, then the target's protection, then the player's
    /// own protection, which only asks for confirmation instead of refusing.
    /// </summary>
    public void Click_Attack(UITextButton _obj)
    {
        // The cap is the shared INOUT_WAR_COUNT constant plus the summed TOWNATTACK buff, cast to
        // int before adding. With a constant of 3 and a buff of 1, the cap is 4, so a player
        // already in 4 wars is refused.
        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();

        // A null m_UnitInfo skips this target-protection check rather than failing here.
        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            // 보호 중에는 공격 할 수 없다.
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(Msg);
            return;
        }

        // While the player's own protection is running, a message box is shown and OnOkAttack runs
        // only as its confirm callback; otherwise the attack proceeds at once.
        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime )
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");

            MsgBox_Dlg.SetMsg( title , content, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), null);
        }
        else
        {
            // The direct path passes null, so OnOkAttack leaves the force flag false.
            OnOkAttack(null);
        }
    }
    
    /// <summary>
    /// Opens the troop-selection dialog aimed at this unit, fires the BT_Attack1 button-click event
    /// condition with the unit, then closes this menu.
    /// </summary>
    public void OnOkAttack(object obj)
    {
        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (dlg != null)
        {
            bool isForce = false;
            // Any non-null argument is unboxed as a bool, so a callback must pass a boxed bool or
            // null.
            if (obj != null)
                isForce = (bool)obj;

            dlg.SetMoveForce(isForce);
            dlg.SetWorldMapUnit(m_UnitInfo);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAIN_DLG, "BT_Attack1", m_UnitInfo);
        }

        // Close runs even when the selection dialog failed to open.
        Close();
    }

    /// <summary>
    /// Uses the same war-cap and protection gates as Click_Attack, but with a different message-box
    /// text and OnOkMultiAttack as the follow-up.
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

        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime )
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg( title , content, new MsgBox_Dlg.FUNC_ACT(OnOkMultiAttack), null);
        }
        else
        {
            OnOkMultiAttack(null);
        }
    }

    /// <summary>
    /// Opens the guild battle-call dialog targeted at this unit; unlike the other follow-ups, this
    /// method does not call Close.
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
    /// Hides the world main dialog's other dialogs first, then opens the enthrone main dialog for
    /// this unit's building kind; this menu is not closed here.
    /// </summary>
    public void OnClickEnthroneMainUI(UITextButton obj)
    {
        World_Main_Dlg main_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
        if (main_dlg != null)
        {
            main_dlg.SetAllHideOtherDlg();
        }

        if (m_UnitInfo != null)
        {
            DLG_Enthrone_Main dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Enthrone_Main>(G_ID.DLG_ENTHRONE_MAIN, string.Empty);
            if (dlg != null)
            {
                // The unit's unique value is passed as the building kind, the same value that
                // OnOkDefense sends as BuildingKind.
                dlg.SetBuildingKind((int)m_UnitInfo.unique);
            }
        }
    }

    /// <summary>
    /// A content-limit check gates the PvP point shop; when it fails, a system message is posted
    /// and no form opens.
    /// </summary>
    private void OnClickShop(UITextButton obj)
    {
        if(false == NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONEPVPPSHOP))
        {
            Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("193"), SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
            return;
        }        

        NrTSingleton<FormsManager>.Instance.ShowForm( G_ID.ENTHRONE_PVPP_BUYPOINT_DLG );
    }

    /// <summary>
    /// Prefills the bookmark dialog with an offset position, the castle name and the unit type.
    /// </summary>
    private void OnClickBookMark(UITextButton obj)
    {
        World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);
        if(dlg != null)
        {
            // The dialog is already open at this point, so with no unit info it stays open without
            // SetData being called.
            if( m_UnitInfo == null )
                return;

            // Both coordinates are shifted by +2 before saving, e.g. a unit at (10, 20) is
            // bookmarked as (12, 22).
            int resultX = m_UnitInfo.pos.m_iPosX + 2;
            int resultY = m_UnitInfo.pos.m_iPosY + 2;

            string name_string = string.Empty;
            // The name is the castle's table text plus an interface suffix; if no table row
            // matches the unit's unique value, the bookmark name stays empty.
            NrDataEnthroneCastleInfo info = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData((int)m_UnitInfo.unique);
            if (info != null)
            {
                name_string = NrTSingleton<TableText>.Instance.GetText(info.langType, info.langIdx);
                name_string += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
            }

            dlg.SetData(resultX, resultY, name_string, (eWORLDMAP_UNIT_TYPE)m_UnitInfo.unit_type);
        }
    }


    /// <summary>
    /// Collect requires passing four checks in order: the war cap, the player's guild owning the
    /// unit, WarManager confirming the collect for this unit id, and at least an hour of reign
    /// remaining. It then opens troop selection in collect mode.
    /// </summary>
    private void OnClickCollect(UITextButton obj)
    {
        TsLog.Log("OnClickCollect");

        int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
        enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        // Unlike InitMenuUI, this comparison has no guild_id > 0 guard, so it is a plain equality
        // against the player's guild id.
        if (m_UnitInfo.enthrone_info.guild_id != NrTSingleton<NewGuildManager>.Instance.GetGuildID())
        {
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("219");
            Main_UI_SystemMessage.ADDMessage(Msg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
            return ;
        }

        // Proceeds only when IsAlreadyEnthroneCollect returns true for this unit id.
        if (false == NrTSingleton<WarManager>.Instance.IsAlreadyEnthroneCollect(m_UnitInfo.unit_id))
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
            return;
        }

        // The remaining reign time is compared in seconds: reignTimeEnd = now + 3599 is refused
        // and now + 3600 passes; an already-ended reign gives a negative value and is refused too.
        long removeTime = m_UnitInfo.enthrone_info.reignTimeEnd - Plugin_Common.GetCurTime();
        if(removeTime < 3600)
        {
            // 잔여 시간 1시간 이하
            string Msg = NrTSingleton<TableText>.Instance.GetTextByNotify("220");
            Main_UI_SystemMessage.ADDMessage(Msg, SYSTEM_MESSAGE_TYPE.NORMAL_SYSTEM_MESSAGE);
            return;
        }

        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (dlg != null)
        {
            // Collect always sets the force flag to true, whereas the attack path only does so
            // when its confirm callback passes true.
            dlg.SetMoveForce(true);
            dlg.SetEnthroneCollect(m_UnitInfo);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
        }

        Close();
    }

    /// <summary>
    /// Uses the same three-step gate as Click_Attack and routes to OnOkScout either directly or
    /// through the confirmation box.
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

        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime )
        {
            //보호시간 에는 출병 불가
            string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string content = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg( title , content, new MsgBox_Dlg.FUNC_ACT(OnOkScout), null);
        }
        else
        {
            OnOkScout(null);
        }
    }

    /// <summary>
    /// Opens the scout message box for this unit and closes the menu whether or not it opened.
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

	// 수도성 - 수성무장
	public void OnOkDefense( object obj )
	{
		// Has only the war-cap check. It then asks the server whether support for this enthrone
		// unit is allowed and closes straight away, because any result arrives outside this class.
		int enableIOWarMaxCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.INOUT_WAR_COUNT);
		enableIOWarMaxCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eAdDestinyType.TOWNATTACK);

		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= enableIOWarMaxCount)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.FAIL_INOUT_WAR_MAX_COUNT, 0, 0, 0);
			return;
		}

		// The request carries the unit id as EnthroneID and the unit's unique value, cast to int,
		// as BuildingKind.
		PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ _packet = new PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ();
		_packet.EnthroneID = m_UnitInfo.unit_id;
		_packet.BuildingKind = (int)m_UnitInfo.unique;

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ, _packet);
		
		Close();
	}	

    /// <summary>
    /// Opens the guild military info dialog in enthrone-support mode; the unit id and building kind
    /// are set before SetEnthroneSupport.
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

    /// <summary>
    /// This form is obtained through FormsManager.LoadForm and shown explicitly with Show, rather
    /// than through UIMgr.Open like the other dialogs.
    /// </summary>
    private void OnClickOccupationTimeRanking(UITextButton obj)
    {
        DLG_Occupation_Ranking dlg = NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.DLG_OCCUPATION_RANKING ) as DLG_Occupation_Ranking;

        if (dlg != null)
        {
            dlg.SetEnthroneBuildingKind(m_UnitInfo.unique);
            dlg.Show();
        }
        Close();
    }
  
}
