/*
 * Runs the action menu for an NPC castle on the world map: attack, multi-attack, scout and
 * bookmark. SetUnitInfo must be given the target unit; it looks up the castle's table row and
 * writes its coordinates. Attack, multi-attack and scout share one gate: the war-count limit, then
 * the target's protection time. If the player's own protection time is still running, a confirm
 * box is shown whose OK runs the continuation; otherwise the continuation is called directly. Each
 * continuation opens a different dialog. OnOkDefense sends a support-check packet after the
 * war-count check only.
 */
using Protocol;
using GAME;

public class DLG_World_Npc_Castle_Menu : Form
{
	#region 멤버 변수
	// Label
	private UILabel La_Scout;
	private UILabel La_MultiAttack;
	private UILabel La_Attack;

	// Button
	private UITextButton m_BT_Attack;
	private UITextButton m_BT_MultiAttack;

	// 기타
	private UILabel Label_Coordinate;
	private UITextButton Button_BookMark;
	private UITextButton BT_Scout;
	#endregion

	/// <summary>
	/// Protection checks are skipped while this is null. SetUnitInfo and OnOkDefense read its
	/// members without a null check, so a non-null unit has to be supplied first.
	/// </summary>
	Protocol.Plugin.Define.WORLDMAP_UNIT_INFO unitInfo = null;
	/// <summary>
	/// Null when the castle index has no table row, in which case the bookmark click does nothing
	/// after opening its dialog.
	/// </summary>
	NrDataNpcCastleInfo npcCastleInfo = null;

	#region 기본 함수
	/// <summary>
	/// Binds controls by name, fills the three action labels from interface text and wires the
	/// click handlers. Label_Coordinate is left empty until SetUnitInfo runs.
	/// </summary>
	public override void OnInitComponent()
	{
		La_Scout = dataBindContext.Get<UILabel>("La_Scout");
		La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");


		La_MultiAttack = dataBindContext.Get<UILabel>("La_MultiAttack");
		La_MultiAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1810");
		La_Attack = dataBindContext.Get<UILabel>("La_Attack");
		La_Attack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("731");

		// 버튼
		m_BT_Attack = dataBindContext.Get<UITextButton>("BT_Attack");
		m_BT_Attack.Click = Click_Attack;
		m_BT_MultiAttack = dataBindContext.Get<UITextButton>("BT_MultiAttack");
		m_BT_MultiAttack.Click = Click_BT_MultiAttack;
		Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate");

		Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark");
		Button_BookMark.Click = OnClickBookMark;

		BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout");
		BT_Scout.Click = OnClickScout;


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

	#endregion




	public void SetUnitInfo(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unitInfo)
	{
		unitInfo = _unitInfo;
		npcCastleInfo = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData(unitInfo.npc_info.castleIdx);
		// With no table row, the coordinate label and InitMenuUI are skipped, but unitInfo is
		// still kept, so the action buttons keep working.
		if (npcCastleInfo == null)
		{
			return;
		}

		// 텍스트 설정
		string strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		// Replaces "x" and "y" with the raw cell position; for example, (120, 45) shows those two
		// values.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strText, "x", _unitInfo.pos.m_iPosX, "y", _unitInfo.pos.m_iPosY);
		Label_Coordinate.text = strText;

		InitMenuUI();
	}

	public void InitMenuUI()
	{
		long lCurTime = Plugin_Common.GetCurTime();

	}

	public void Click_Attack(UITextButton _obj)
	{
		// The limit is a constant plus the summed buff; for example, 5 + 2 gives 7, so a seventh
		// running war blocks the attack.
		int LimitValue = COMMON_CONSTANT_Manager.GetInstance().GetValue((GAME.eCOMMON_CONSTANT)(GAME.eCOMMON_CONSTANT.REMAIN_ATTACKDEFENSECOUNT));
		LimitValue += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eBUFF_KIND.ATTACKABLE_NUMBER_ADD);

		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= LimitValue)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
			return;
		}

        long lCurTime = Plugin_Common.GetCurTime();
        // The target is protected only while its protection time is strictly greater than now; at
        // equality the attack goes ahead.
        if (unitInfo != null && unitInfo.npc_info.protectTime > lCurTime)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");

            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }

        // 개전 보호 기간일 경우 메시지 박스 생성
        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > lCurTime)
        {
            string str3 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");
            // OnOkAttack is the continuation the confirm box runs, so all attack setup lives in
            // OnOkAttack.
            MsgBox_Dlg.SetMsg(str3, msg, OnOkAttack);
        }
        else
        {
            OnOkAttack(null);
        }
    }
			
	/// <summary>
	/// On the direct path obj is null, so bForceBattle stays false. A non-null obj is cast to bool,
	/// so it must be a boxed bool.
	/// </summary>
	public void OnOkAttack(object obj)
	{
        // 선택 장군 표시
        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG);
		if (dlg != null)
		{
            bool bForceBattle = false;
            if (obj != null)
            {
                bForceBattle = (bool)obj;
            }
            dlg.SetMoveForce(bForceBattle);

            double dStartTime = 0;
            // A start time of 0 is passed. The general list and InitData follow, after the unit
            // has been set.
            dlg.SetWorldMapUnit(unitInfo, dStartTime);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
			
            // The button-click event fires only when the selection dialog opened, and it carries
            // the target unit.
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAIN_DLG, "BT_Attack1", unitInfo);
        }
        // The menu closes whether or not the selection dialog opened.
        Close();
	}

    /// <summary>
    /// Uses the same gate as Click_Attack, but the confirm box uses message box text "45".
    /// </summary>
    public void Click_BT_MultiAttack(UITextButton obj)
    {
        int LimitValue = COMMON_CONSTANT_Manager.GetInstance().GetValue((GAME.eCOMMON_CONSTANT)(GAME.eCOMMON_CONSTANT.REMAIN_ATTACKDEFENSECOUNT));
        LimitValue += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eBUFF_KIND.ATTACKABLE_NUMBER_ADD);

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= LimitValue)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
            return;
        }

        long lCurTime = Plugin_Common.GetCurTime();
        if (unitInfo != null && unitInfo.npc_info.protectTime > lCurTime)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");

            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }

        // 개전 보호 기간일 경우 메시지 박스 생성
        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > lCurTime)
        {
            string str3 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");
            MsgBox_Dlg.SetMsg(str3, msg, OnOkMultiAttack);
        }
        else
        {
            OnOkMultiAttack(null);
        }
    }
    /// <summary>
    /// Unlike the attack and scout continuations, this one leaves the menu open after opening the
    /// battle-call dialog.
    /// </summary>
    void OnOkMultiAttack(object obj)
    {
        NewGuild_Battle_Call_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG);
        if (dlg != null)
        {
            dlg.SetTarget(unitInfo);
        }

    }

    void OnClickBookMark(UITextButton obj)
	{
		World_BookMark_Dlg bookmarkDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG);
		if (bookmarkDlg != null)
		{
            // The bookmark dialog is already open at this point, so missing data leaves it open
            // with nothing filled in.
            if (unitInfo == null || npcCastleInfo == null)
            {
                return;
            }
            //해당 NPC 성 좌표를 Set
            int x = unitInfo.pos.m_iPosX;
			int y = unitInfo.pos.m_iPosY;
            string name = NrTSingleton<TableText>.Instance.GetText(npcCastleInfo.langType, npcCastleInfo.langIdx);
            // The castle's level fills the "Lv" placeholder in the castle name before it is used
            // as the bookmark name.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref name, name, "Lv", npcCastleInfo.lv);
            bookmarkDlg.SetData(x, y, name, (Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE)unitInfo.unit_type);
		}
	}

	/// <summary>
	/// Uses the same gate as the other actions and reuses the multi-attack confirm text "45".
	/// </summary>
	public void OnClickScout(UITextButton obj)
	{
		int LimitValue = COMMON_CONSTANT_Manager.GetInstance().GetValue((GAME.eCOMMON_CONSTANT)(GAME.eCOMMON_CONSTANT.REMAIN_ATTACKDEFENSECOUNT));
		LimitValue += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eBUFF_KIND.ATTACKABLE_NUMBER_ADD);

		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= LimitValue)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
			return;
		}

        long lCurTime = Plugin_Common.GetCurTime();
        if (unitInfo != null && unitInfo.npc_info.protectTime > lCurTime)
        {
            string msg = NrTSingleton<TableText>.Instance.GetTextByNotify("833");

            DLG_Notify_Message_mobile.SetNotifyMsg(msg);
            return;
        }

        // 개전 보호 기간일 경우 메시지 박스 생성
        if (NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > lCurTime)
        {
            string str3 = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");
            MsgBox_Dlg.SetMsg(str3, msg, OnOkScout);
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
            dlg.Set(unitInfo);
        }
        Close();
    }


	/// <summary>
	/// Only the war-count limit is checked here, with no protection checks. The unit id and unique
	/// are cast to int for the packet, and the menu closes without waiting for a reply.
	/// </summary>
	public void OnOkDefense(object obj)
	{
		int LimitValue = COMMON_CONSTANT_Manager.GetInstance().GetValue((GAME.eCOMMON_CONSTANT)(GAME.eCOMMON_CONSTANT.REMAIN_ATTACKDEFENSECOUNT));
		LimitValue += (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eBUFF_KIND.ATTACKABLE_NUMBER_ADD);

		if (NrTSingleton<WarManager>.Instance.GetWarCount() >= LimitValue)
		{
			NrTSingleton<Common_ResultCode>.Instance.show_message((eRESULT)9336, 0, 0, 0);
			return;
		}

		PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ kPacket = new PROTOCOL.GAME.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ();
		kPacket.EnthroneID = (int)unitInfo.unit_id;
		kPacket.BuildingKind = (int)unitInfo.unique;

		PROTOCOL.SendPacket.GetInstance().SendObject((int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ENTHRONE_BATTLE_SUPPORT_CHECK_REQ, kPacket);

		Close();
	}

}
