/*
 * Runs the pop-up menu for a resource tile on the world map. OnInitComponent binds the labels and
 * buttons, fills label text from the text table and hides all three layers. SetUnitInfo must run
 * before any click handler, because it stores the unit info they all read and reveals one layer
 * based on who is collecting the tile. The attack path starts in Click_Attack, which checks the
 * war limit and then either goes straight to OnOkAttack or sends a resource-info request.
 * ReceiveResourceInfo_Server takes that reply, refreshes the stored info, and then asks for
 * confirmation or calls OnOkAttack. OnOkAttack opens soldier selection and closes this menu, and
 * scouting runs a similar two-step path through Click_Scout and OnOkScout.
 */
using GAME;

public class World_ResourceMenu_Dlg : Form
{
    UILabel La_Attack1;
    UILabel La_Guide1;
    UILabel La_PerfectGet;
    UITextButton m_BT_Attack1;
    UITextButton m_BT_Guide1;
    UITextButton m_BT_PerfectGet;
    UILabel La_Scout;
    UILabel La_Attack2;
    UILabel La_UserInfo;
    UILabel La_Guide2;
    UITextButton m_BT_Scout;
    UITextButton m_BT_Attack2;
    UITextButton m_BT_UserInfo;
    UITextButton m_BT_Guide2;

    UILabel La_UserInfo2;
    UILabel La_Guide3;
    UITextButton m_BT_UserInfo2;
    UITextButton m_BT_Guide3;

    /// <summary>
    /// Target unit for every handler. It is set by SetUnitInfo, and ReceiveResourceInfo_Server
    /// overwrites its government level and resource owner id with fresher server values before
    /// soldier selection sees it.
    /// </summary>
    private Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_UnitInfo;
    public World_ResourceMenu_Dlg()
    { }

    public override void OnInitComponent()
    {
        uiType = Form.UI_TYPE.SIMPLE;

        La_Attack1 = dataBindContext.Get<UILabel>("La_Attack1");
        La_Attack1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3029");
        La_Guide1 = dataBindContext.Get<UILabel>("La_Guide1");
        La_Guide1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1810");
        La_PerfectGet = dataBindContext.Get<UILabel>("La_PerfectGet");
        La_PerfectGet.text = NrTSingleton<TableText>.Instance.GetTextByInterface("751");
        // The perfect-get label and button start hidden and nothing in this class activates them
        // again.
        La_PerfectGet.gameObject.SetActive(false);

        m_BT_Attack1 = dataBindContext.Get<UITextButton>("BT_Attack1");
        // Both attack buttons share Click_Attack, and all three guide buttons share Click_Guide,
        // so the handlers do not know which layer was clicked.
        m_BT_Attack1.Click = Click_Attack;
        m_BT_Guide1 = dataBindContext.Get<UITextButton>("BT_Guide1");
        m_BT_Guide1.Click = Click_Guide;
        m_BT_Guide1 = dataBindContext.Get<UITextButton>("BT_Guide1");
        m_BT_Guide1.Click = Click_Guide;
        m_BT_PerfectGet = dataBindContext.Get<UITextButton>("BT_PerfectGet");
        m_BT_PerfectGet.Click = Click_PerfectGet;
        m_BT_PerfectGet.gameObject.SetActive(false);

        La_Scout = dataBindContext.Get<UILabel>("La_Scout");
        La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");
        La_Attack2 = dataBindContext.Get<UILabel>("La_Attack2");
        La_Attack2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1423");
        La_UserInfo = dataBindContext.Get<UILabel>("La_UserInfo");
        La_UserInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("733");
        La_Guide2 = dataBindContext.Get<UILabel>("La_Guide2");
        La_Guide2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1810");

        m_BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout");
        m_BT_Scout.Click = Click_Scout;
        m_BT_Attack2 = dataBindContext.Get<UITextButton>("BT_Attack2");
        m_BT_Attack2.Click = Click_Attack;
        m_BT_UserInfo = dataBindContext.Get<UITextButton>("BT_UserInfo");
        m_BT_UserInfo.Click = Click_UserInfo;
        m_BT_Guide2 = dataBindContext.Get<UITextButton>("BT_Guide2");
        m_BT_Guide2.Click = Click_Guide;

        La_UserInfo2 = dataBindContext.Get<UILabel>("La_UserInfo2");
        La_UserInfo2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("733");
        La_Guide3 = dataBindContext.Get<UILabel>("La_Guide3");
        La_Guide3.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1810");

        m_BT_UserInfo2 = dataBindContext.Get<UITextButton>("BT_UserInfo2");
        m_BT_UserInfo2.Click = Click_UserInfo;
        m_BT_Guide3 = dataBindContext.Get<UITextButton>("BT_Guide3");
        m_BT_Guide3.Click = Click_Guide;

        // Every layer starts hidden so that SetUnitInfo can switch on exactly one of them.
        SetShowLayer(1, false);
        SetShowLayer(2, false);
        SetShowLayer(3, false);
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
    /// Picks a layer from the collector's character id found for this unit. If the id is 0, layer 1
    /// is shown. If it is non-zero and belongs to a guild member, layer 3 is shown; any other
    /// non-zero id shows layer 2. Layers are only switched on here, so the one-layer rule depends
    /// on OnInitComponent having hidden them first.
    /// </summary>
    public void SetUnitInfo(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _unitInfo)
    {
        m_UnitInfo = _unitInfo;

       long i64CharID = NrTSingleton<OthersWarManager>.Instance.Find_Collect_CharID(m_UnitInfo.unit_id);
       if (i64CharID != 0)
       {
           if (NrTSingleton<NewGuildManager>.Instance.IsMember(i64CharID))
               SetShowLayer(3, true);
           else
               SetShowLayer(2, true);
       }
       else
       {
           SetShowLayer(1, true);
       }
    }

    public void Click_Attack(UITextButton _obj)
    {
        // The limit is the common constant plus the summed buff value, and the cast to int drops
        // any fraction. For example, a constant of 3 and a buff sum of 1.5 give 4, so a player
        // already in 4 wars is refused.
        int iMaxWarCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.Common_Constant_96);
        iMaxWarCount += (int)(NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, CHAR_BUFF_KIND.CHAR_BUFF_ADD_OUTPOST_MAX_ARMY_COUNT));

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= iMaxWarCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.ERR_TOO_MANY_ATTACK, 0, 0, 0);
            return;
        }

        // With the dummy collection active, the server round trip is skipped and the attack opens
        // with no force flag.
        if( DummyResouceCollect.IsActive )
        {
            OnOkAttack( null );
            return;
        }

        // The request carries the unit id and its map position. The reply type matches the ACK
        // that ReceiveResourceInfo_Server takes, and the spinner shows while the reply is pending.
        PROTOCOL.GAME.GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ  req = new PROTOCOL.GAME.GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ();
        req.resource_id     = m_UnitInfo.unit_id;
        req.resource_pos    = m_UnitInfo.pos;
        PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_WORLDMAP_TARGET_RESOURCE_INFO_REQ, req);

        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }
    public void ReceiveResourceInfo_Server(PROTOCOL.GAME.GS_WORLDMAP_TARGET_RESOURCE_INFO_ACK ACK)
    {
        // The fields are copied into m_UnitInfo here so that OnOkAttack passes the server's
        // current owner and level to soldier selection.
        m_UnitInfo.territory_info.government_lv = ACK.target_info.territory_info.government_lv;
        m_UnitInfo.resource_info.char_id = ACK.target_info.resource_info.char_id;
        NrTSingleton<UserData>.Instance.bComing_User_Exist = ACK.coming_user_exist;

        // A non-zero char_id means the tile is occupied. In that case a confirmation is always
        // shown, and its text depends on whether the player's own protection time is still
        // running.
        if (ACK.target_info.resource_info.char_id != 0)
        {
			long goldTime = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
            if ( goldTime > Plugin_Common.GetCurTime() )
			{
				string Msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
				string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("70");
				
                // OnOkAttack casts any non-null argument with (bool)obj, so whatever the message
                // box passes back must be null or a boxed bool.
                MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), true);
			}
			else
			{
			    string Msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("78");
			    string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("77");
			    MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), true);
			}
			
        }
        else if (NrTSingleton<UserData>.Instance.bComing_User_Exist)
        {
			string Msg = NrTSingleton<TableText>.Instance.GetTextByMessageBox("78");
			string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("77");
			MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), true);
        }
        else
        {
            // The tile is free with nothing incoming, so soldier selection opens straight away
            // without a force flag.
            OnOkAttack(null);
        }
    }
    /// <summary>
    /// Opens soldier selection and configures it in this order: force flag, target unit, general
    /// list, then InitData. A null obj leaves bForce false, and a non-null obj must be a boxed bool
    /// or the cast throws. The event trigger always reports "BT_Attack1" under the world map dialog
    /// id, even when the call came from the second attack button or the dummy path.
    /// </summary>
    public void OnOkAttack(object obj)
    {
		Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if(dlg != null )
        {
            bool bForce = false;

            if( obj != null )
            {
                bForce = (bool)obj;
            }

            dlg.SetMoveForce( bForce );
            dlg.SetWorldMapUnit(m_UnitInfo, 0);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
            NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.WORLD_MAP_DLG, "BT_Attack1", m_UnitInfo);
        }

        // The menu closes even if the selection dialog failed to open.
        Close();
    }

    public void Click_Guide(UITextButton _obj)
    {
        DLG_World_Guide dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_World_Guide>(G_ID.DLG_World_Guide, string.Empty);
        if (dlg != null)
        {
            // Every guide button opens the same resource guide page.
            dlg.ShowGuide(DLG_World_Guide.eGUIDE_TYPE.RESOURCE);
        }
    }

    public void Click_PerfectGet(UITextButton _obj)
    {
        World_PerfectGet_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_PerfectGet_Dlg>(G_ID.WORLD_PERFECTGET_DLG);
        if (dlg != null)
        {
            // Builds a label such as "Lv.3 " followed by the resource name that get_resource_name
            // looks up from the type.
            string resourceName = "Lv." + m_UnitInfo.resource_info.level + " " + Plugin_Common.get_resource_name(m_UnitInfo.resource_info.resource_type);
            TsLog.Log("name == " + resourceName);
            dlg.SetName(resourceName);
            dlg.SetRewardList(m_UnitInfo.resource_info.resource_type, m_UnitInfo.resource_info.level);
            dlg.Show();
        }

    }
    public void Click_Scout(UITextButton _obj)
    {
        // The owner is looked up again instead of reusing the layer decision made in SetUnitInfo.
        long i64TargetOwnerID = NrTSingleton<OthersWarManager>.Instance.Find_Collect_CharID(m_UnitInfo.unit_id);

        // A confirmation appears only when the tile has an owner id above zero and the player's
        // own protection time is later than the current time. Otherwise scouting proceeds
        // directly.
        if (i64TargetOwnerID > 0 && NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime() > Plugin_Common.GetCurTime() )
        {
            string Msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("70");
            MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkScout), null);
        }
        else
        {
            OnOkScout(null);
        }
    }

    public void OnOkScout(object obj)
    {
        // The war limit is checked only after any confirmation, so a player can confirm and still
        // be refused. An early return here also leaves this menu open.
        int iMaxWarCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.Common_Constant_96);
        iMaxWarCount += (int)(NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, CHAR_BUFF_KIND.CHAR_BUFF_ADD_OUTPOST_MAX_ARMY_COUNT));

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= iMaxWarCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.ERR_TOO_MANY_ATTACK, 0, 0, 0);
            return;
        }

        MsgBox_Scout_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Scout_Dlg>(G_ID.MSGBOX_SCOUT_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.Set(m_UnitInfo);
        }
        // The menu closes after the scout dialog is requested, whether or not it opened.
        Close();
    }
    public void Click_UserInfo(UITextButton _obj)
    {
        if (m_UnitInfo != null)
        {
            PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ pqGsOtherGoonzuInfoReq = new PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ();

            // The request uses the collector's character id from OthersWarManager rather than
            // unit_id, and a lookup result of 0 is sent as it is. This menu stays open afterwards.
            pqGsOtherGoonzuInfoReq.i64OtherCharID = NrTSingleton<OthersWarManager>.Instance.Find_Collect_CharID(m_UnitInfo.unit_id);

            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_GOONZU_INFO_REQ, pqGsOtherGoonzuInfoReq);
        }
    }
}
