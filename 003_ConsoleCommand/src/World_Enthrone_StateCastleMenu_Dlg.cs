/*
 * Context menu for an enthrone castle on the world map. OnInitComponent binds the buttons and
 * labels and wires their handlers. SetUnitInfo stores the clicked unit, fills the coordinate label
 * and calls InitMenuUI, which picks one of three layers from the event and reign periods, castle
 * protection and ownership. The attack, multi-attack, scout, collect and defense handlers each
 * first compare the player's war count with a buffed limit. The attack, multi-attack and scout
 * paths then refuse protected castles and ask for confirmation while the player's own protection
 * is active, before the matching OnOk handler opens the next dialog. Several handlers close the
 * menu after handing off.
 */
using UnityForms;
using Protocol;

public class World_Enthrone_StateCastleMenu_Dlg : Form
{

    private UITextButton m_BT_Attack;

    private UITextButton m_BT_MultiAttack;

    private UILabel Label_Coordinate; //좌표명

    private UITextButton Button_BookMark;

    private UITextButton BT_Scout;

    private UILabel La_Scout;

    private UILabel La_MultiAttack;

    private UILabel La_Attack;

    private UITextButton BT_BdInfo2;

    private UITextButton BT_Office;

    private UITextButton BT_Shop;

    private UITextButton BT_Exploration;

    private UILabel La_Office;

    private UILabel La_Shop;

    private UILabel La_Exploration;

    private UITextButton m_BT_Defense;

    private UITextButton BT_OccAmry;

    private UILabel La_Defense;

    private UILabel La_OccAmry;

    Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_UnitInfo;

    public override void OnInitComponent()
    {
        // Sets the form's UI type to NONE before any controls are bound.
        uiType = UI_TYPE.NONE;

        m_BT_Attack = dataBindContext.Get<UITextButton>("BT_Attack");
        m_BT_Attack.Click = Click_Attack;

        m_BT_MultiAttack = dataBindContext.Get<UITextButton>("BT_MultiAttack");
        m_BT_MultiAttack.Click = Click_BT_MultiAttack;

        Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate");

        Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark");
        Button_BookMark.Click = OnClickBookMark;

        La_Scout = dataBindContext.Get<UILabel>("La_Scout");
        // Each label's text comes from the interface text table by key.
        La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");

        La_MultiAttack = dataBindContext.Get<UILabel>("La_MultiAttack");
        La_MultiAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");

        La_Attack = dataBindContext.Get<UILabel>("La_Attack");
        La_Attack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("731");

        BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout");
        BT_Scout.Click = OnClickScout;

        La_Office = dataBindContext.Get<UILabel>("La_Office");
        La_Office.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2467");

        La_Shop = dataBindContext.Get<UILabel>("La_Shop");
        La_Shop.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2541");

        La_Exploration = dataBindContext.Get<UILabel>("La_Exploration");
        La_Exploration.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2540");

        BT_BdInfo2 = dataBindContext.Get<UITextButton>("BT_BdInfo2");
        // This button is bound, but its click handler is cleared, so pressing it does nothing.
        BT_BdInfo2.Click = null;

        BT_Exploration = dataBindContext.Get<UITextButton>("BT_Exploration");
        // The exploration button starts the collect flow in OnClickCollect.
        BT_Exploration.Click = OnClickCollect;

        BT_Office = dataBindContext.Get<UITextButton>("BT_Office");
        BT_Office.Click = OnClickEnthroneMainUI;

        BT_Shop = dataBindContext.Get<UITextButton>("BT_Shop");
        BT_Shop.Click = OnClickShop;

        La_Defense = dataBindContext.Get<UILabel>("La_Defense");
        La_Defense.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1561");

        La_OccAmry = dataBindContext.Get<UILabel>("La_OccAmry");
        La_OccAmry.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2651");

        m_BT_Defense = dataBindContext.Get<UITextButton>("BT_Defense");
        // Defense goes straight to OnOkDefense with no confirmation step, and the button itself
        // arrives as the unused object argument.
        m_BT_Defense.Click = OnOkDefense;

        BT_OccAmry = dataBindContext.Get<UITextButton>("BT_OccAmry");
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

    public void SetUnitInfo(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unitInfo)
    {
        m_UnitInfo = _unitInfo;

        string coord = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        // ReplaceParam substitutes the "x" and "y" placeholders in the template with the unit's
        // map position.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref coord
                                          , coord, "x", _unitInfo.pos.m_iPosX, "y", _unitInfo.pos.m_iPosY);

        Label_Coordinate.text = coord;

        // Runs after m_UnitInfo is assigned, because InitMenuUI reads it directly.
        InitMenuUI();
    }

    public void InitMenuUI()
    {
        long curTime = Plugin_Common.GetCurTime();

        // 타임 이벤트 기간도, 왕위 기간도 아닌 경우
        if((m_UnitInfo.enthrone_info.eventTimeStart > curTime ||
            m_UnitInfo.enthrone_info.eventTimeEnd <= curTime) &&
           (m_UnitInfo.enthrone_info.reignTimeStart > curTime ||
            m_UnitInfo.enthrone_info.reignTimeEnd <= curTime))
        {
            SetShowLayer(1, false);
            SetShowLayer(2, false);
            SetShowLayer(3, false);
        }
        // 보호 시간 확인
        else if(m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            this.SetShowLayer(1, false);
            this.SetShowLayer(2, true);
            this.SetShowLayer(3, false);
        }
        // 점령한 길드가 가진 경우..
        else if(m_UnitInfo.enthrone_info.guild_id > 0 &&
                m_UnitInfo.enthrone_info.guild_id == NrTSingleton<NewGuildManager>.Instance.GetGuildID())
        {
            SetShowLayer(1, false);
            SetShowLayer(2, false);
            SetShowLayer(3, true);                
        }
        // 이외
        else
        {
            SetShowLayer(1, true);
            SetShowLayer(2, false);
            SetShowLayer(3, false);
        }
    }

    public void Click_Attack(UITextButton _obj)
    {
		// The limit is the constant plus the summed buff values, so 3 + 2 gives 5, and a new war
		// is refused once 5 are counted.
		int nMaxBattleCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILD_BATTLE_COUNT);
        nMaxBattleCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( 0, BUFF_EFFECT_TYPE.BATTLE.BATTLE_MAX_OF_COUNT );
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= nMaxBattleCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();
        // A protected castle is refused with a notify message before any confirmation is shown.
        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)

        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }

        // While the player's own protection is active, a message box asks first and calls
        // OnOkAttack on confirm. Otherwise OnOkAttack runs at once with null.
        if(NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)

        {
            string common1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");

            MsgBox_Dlg.SetMsg(common1, msg, OnOkAttack);  
        }
        else
        {
            OnOkAttack(null);
        }
    }

	/// <summary>
	/// Null means no forced move. Any non-null argument is unboxed as a bool, so callers must pass
	/// a boxed bool.
	/// </summary>
	public void OnOkAttack(object obj)
    {
        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG);

        if(dlg != null)
        {
            bool ForceMove = false;
            if (obj != null)
                ForceMove = (bool)obj;

            // The selection dialog is configured with move mode, target and general list before
            // InitData builds its contents.
            dlg.SetMoveForce(ForceMove);
            dlg.SetWorldMapUnit(m_UnitInfo);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
			// Reports the click to the event-condition system as "BT_Attack1" under the world main
			// dialog.
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger( G_ID.WORLD_MAIN_DLG, "BT_Attack1", m_UnitInfo );
        }

        // The menu closes even when the selection dialog fails to open.
        Close();
    }

    public void Click_BT_MultiAttack(UITextButton obj)
    {
        int nMaxBattleCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILD_BATTLE_COUNT);
        nMaxBattleCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, BUFF_EFFECT_TYPE.BATTLE.BATTLE_MAX_OF_COUNT);

        if(NrTSingleton<WarManager>.Instance.GetWarCount() >= nMaxBattleCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();
        if (m_UnitInfo != null &&  m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }
            
        // The flow matches Click_Attack, but it uses a different message-box text and confirms
        // into OnOkMultiAttack.
        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)
        {
            string common1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg(common1, msg, OnOkMultiAttack);
        }
        else
        {
            OnOkMultiAttack(null);
        }
    }

    /// <summary>
    /// Unlike the other OnOk handlers, this one leaves the menu open.
    /// </summary>
    void OnOkMultiAttack(object obj)
    {
        NewGuild_Battle_Call_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG);
        if (dlg != null)
        {
			dlg.SetTarget(m_UnitInfo);
        }
    }

    public void OnClickEnthroneMainUI(UITextButton obj)
    {
        World_Main_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG);
        if (dlg != null)
        {
            // Other world dialogs are hidden before the unit check, so this happens even when no
            // unit is set.
            dlg.SetAllHideOtherDlg();
        }

		if(m_UnitInfo == null)
		{
			return;
		}

        DLG_Enthrone_Main enthroneMainDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Enthrone_Main>(G_ID.DLG_ENTHRONE_MAIN);
		if (enthroneMainDlg != null)
        {
			enthroneMainDlg.SetBuildingKind((int)m_UnitInfo.unique);
        }
	}


    private void OnClickShop(UITextButton obj)
    {
        // 제한 확인
		if(!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONEPVPPSHOP))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("193"), SYSTEM_MESSAGE_TYPE.WARNING_MESSAGE);
			return;
		}
		
		NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.ENTHRONE_PVP_SHOP_DLG);
    }

    /// <summary>
    /// 즐겨찾기 클릭 이벤트
    /// </summary>
    private void OnClickBookMark(UITextButton obj)
    {
        // The bookmark dialog opens before the unit check, so without a unit it stays open with no
        // data set.
        World_BookMark_Dlg bookMarkDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG);
        if (bookMarkDlg != null)
        {
            if (m_UnitInfo == null)
            {
                return;
            }

            int posX    = m_UnitInfo.pos.m_iPosX;
            int posY    = m_UnitInfo.pos.m_iPosY;
            string name = "";
            NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData((int)m_UnitInfo.unique);
            if (data != null)
            {
                // The bookmark name is the castle's table text followed by an interface-text
                // suffix. It stays empty when the castle has no table row.
                name = NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
                name += NrTSingleton<TableText>.Instance.GetTextByInterface("2684"); //영지
            }

            bookMarkDlg.SetData(posX, posY, name, (Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE)m_UnitInfo.unit_type);
                
        }
    }

    private void OnClickCollect(UITextButton obj)
    {
        TsLog.Log("OnClickCollect");

		int nMaxBattleCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILD_BATTLE_COUNT);
        nMaxBattleCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, BUFF_EFFECT_TYPE.BATTLE.BATTLE_MAX_OF_COUNT);
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= nMaxBattleCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
        }

       // Only the guild that holds the castle may collect from it.
       if(m_UnitInfo.enthrone_info.guild_id != NrTSingleton<NewGuildManager>.Instance.GetGuildID())
       {
           string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("219");
           Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.WARNING_MESSAGE);
           return;
       }

		// Collect continues only when IsAlreadyEnthroneCollect returns true for this unit;
		// otherwise the battle-count warning is shown.
		if(!NrTSingleton<WarManager>.Instance.IsAlreadyEnthroneCollect(m_UnitInfo.unit_id))
		{
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
	    }

		// If the reign ends 1800 from now, collect is refused, while 4000 proceeds. A reign
		// already ended gives a negative value and is refused too.
		long timeRemain = m_UnitInfo.enthrone_info.reignTimeEnd - Plugin_Common.GetCurTime();
		if(timeRemain < 3600) // 1시간 알림 넣는것으로 변경됨
		{
			string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("220");
			Main_UI_SystemMessage.ADDMessage(msg, SYSTEM_MESSAGE_TYPE.WARNING_MESSAGE);
			return;
		}

        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG);
        if(dlg != null)
        {
            // Collect always forces the move, unlike attack, which takes it from the confirmation
            // argument.
            dlg.SetMoveForce(true);
            dlg.SetEnthroneCollect(m_UnitInfo);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
        }
		Close();
    }

    public void OnClickScout(UITextButton obj)
    {
		int nMaxBattleCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILD_BATTLE_COUNT);
        nMaxBattleCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, BUFF_EFFECT_TYPE.BATTLE.BATTLE_MAX_OF_COUNT);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= nMaxBattleCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
        }

        long curTime = Plugin_Common.GetCurTime();

        // Scout uses the same castle-protection and player-protection gates as attack, and
        // confirms into OnOkScout.
        if (m_UnitInfo != null && m_UnitInfo.enthrone_info.protectTime > curTime)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }



        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > curTime)
        {
            string common1 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");

            MsgBox_Dlg.SetMsg(common1, msg, OnOkScout);
        }
        else
        {
            OnOkScout(null);
        }
    }

    public void OnOkScout(object obj)
    {
        MsgBox_Scout_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Scout_Dlg>(G_ID.MSGBOX_SCOUT_DLG);
        if (dlg != null)
        {
            dlg.Set(m_UnitInfo);
        }
        Close();
    }

    public void OnOkDefense(object obj)
    {
		// 전쟁 횟수 제한
		int nMaxBattleCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GUILD_BATTLE_COUNT);
        nMaxBattleCount += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, BUFF_EFFECT_TYPE.BATTLE.BATTLE_MAX_OF_COUNT);
        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= nMaxBattleCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.WRN_INVALID_GUILD_BATTLE_COUNT, 0, 0, 0);
            return;
        }

        // Check 패킷 발송
        PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ packet = new PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ();
		packet.EnthroneID = m_UnitInfo.unit_id;
		packet.BuildingKind = (int)m_UnitInfo.unique;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ, packet);

        Close();
    }

    private void OnClickOccAmry(UITextButton obj)
    {
        DLG_Guild_Military_Info dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
        if (dlg != null)
        {
            // The military info dialog gets the castle's unit id and building kind before it
            // switches into enthrone-support mode.
            dlg.SetEnthroneUnit_ID(m_UnitInfo.unit_id);
            dlg.SetEnthroneBuildingKind(m_UnitInfo.unique);
            dlg.SetEnthroneSupport();
        }
        Close();
    }
}
