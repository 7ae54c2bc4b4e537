/*
 * Runs the action menu shown over a player unit on the world map. CreateControl instantiates the
 * prefab, moves every widget under the base texture so that they move together, sets the label
 * texts and wires the bookmark click. SetData stores the unit and writes its coordinates, and
 * UseOff hides everything and forgets the unit. Scout, attack and multi-attack share a gate: a
 * target shield refuses with a notice, and the player's own protection time asks for confirmation
 * before the matching OnOk callback runs. The scout and attack callbacks also check the war limit
 * before opening their dialogs.
 */
using System;
using UnityEngine;
using GAME;

public class World_UserMenu_SubDlg
{
	public UIWidget rootContainer;
	public UITexture DT_World_UserMenu_Base;
	public UISprite DrawTexture_CoordinateBG;
	public UISprite DrawTexture_BookMark;
	public UISprite DrawTexture_Add;
	public UISprite DT_World_UserMenu_Focus;
	public UITextButton BT_Scout;
	public UITextButton BT_UserInfo;
	public UITextButton BT_MultiAttack;
	public UITextButton BT_Attack;
	public UITextButton Button_BookMark;
	public UILabel La_Scout;
	public UILabel La_UserInfo;
	public UILabel La_MultiAttack;
	public UILabel La_Attack;
	public UILabel Label_Coordinate;

    /// <summary>
    /// Stays null until SetData and is reset by UseOff. The scout, attack, user-info and bookmark
    /// handlers do nothing while it is null.
    /// </summary>
    Protocol.Plugin.Define.WORLDMAP_UNIT_INFO m_unit_info = null;
	
	bool bUse = false;
	public bool IsUse{get{return bUse;}}
	
	public DataBindContext dataBindContext;
	public GameObject goDlg;
	
	public void UseOn()
	{
		bUse = true;
		
		DT_World_UserMenu_Base.gameObject.SetActive(true);
		DrawTexture_CoordinateBG.gameObject.SetActive(true);
		DrawTexture_BookMark.gameObject.SetActive(true);
		DrawTexture_Add.gameObject.SetActive(true);
		DT_World_UserMenu_Focus.gameObject.SetActive(true);
		BT_Scout.gameObject.SetActive(true);
		BT_UserInfo.gameObject.SetActive(true);
		BT_MultiAttack.gameObject.SetActive(true);
		BT_Attack.gameObject.SetActive(true);
		Button_BookMark.gameObject.SetActive(true);
		La_Scout.gameObject.SetActive(true);
		La_UserInfo.gameObject.SetActive(true);
		La_MultiAttack.gameObject.SetActive(true);
		La_Attack.gameObject.SetActive(true);
		Label_Coordinate.gameObject.SetActive(true);	
	}
	
	public void UseOff()
	{
		bUse = false;
		
		DT_World_UserMenu_Base.gameObject.SetActive(false);
		DrawTexture_CoordinateBG.gameObject.SetActive(false);
		DrawTexture_BookMark.gameObject.SetActive(false);
		DrawTexture_Add.gameObject.SetActive(false);
		DT_World_UserMenu_Focus.gameObject.SetActive(false);
		BT_Scout.gameObject.SetActive(false);
		BT_UserInfo.gameObject.SetActive(false);
		BT_MultiAttack.gameObject.SetActive(false);
		BT_Attack.gameObject.SetActive(false);
		Button_BookMark.gameObject.SetActive(false);
		La_Scout.gameObject.SetActive(false);
		La_UserInfo.gameObject.SetActive(false);
		La_MultiAttack.gameObject.SetActive(false);
		La_Attack.gameObject.SetActive(false);
		Label_Coordinate.gameObject.SetActive(false);
        // Clearing the unit here makes the guarded handlers of a hidden menu do nothing.
        m_unit_info = null;
	}
	
	public void CreateControl()
	{
		string strControlName = "World/DLG_World_UserMenu_mobile";
		
		GameObject goControl = Resources.Load(string.Format("UI/{0}", strControlName)) as GameObject;
		goDlg = UnityEngine.Object.Instantiate(goControl, Vector3.zero, Quaternion.identity) as GameObject;
		World_Main_Dlg worldMain_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG, string.Empty);
		goDlg.transform.SetParent(worldMain_dlg.transform, false);
		goDlg.transform.localScale = Vector3.one;
		dataBindContext = goDlg.GetComponent<DataBindContext>();
		rootContainer = goDlg.GetComponent<UIWidget>();    

		DT_World_UserMenu_Base = dataBindContext.Get<UITexture>("DT_World_UserMenu_Base");
		
        DrawTexture_CoordinateBG = dataBindContext.Get<UISprite>("DrawTexture_CoordinateBG"); 
		// Assigning transform.parent keeps each widget's world position. Every widget ends up
		// under the base texture, so the offset set at the end moves them all together.
		DrawTexture_CoordinateBG.transform.parent = DT_World_UserMenu_Base.transform;
        DrawTexture_BookMark = dataBindContext.Get<UISprite>("DrawTexture_BookMark");
		DrawTexture_BookMark.transform.parent = DT_World_UserMenu_Base.transform;
        DrawTexture_Add = dataBindContext.Get<UISprite>("DrawTexture_Add");
		DrawTexture_Add.transform.parent = DT_World_UserMenu_Base.transform;
        DT_World_UserMenu_Focus = dataBindContext.Get<UISprite>("DT_World_UserMenu_Focus");
		DT_World_UserMenu_Focus.transform.parent = DT_World_UserMenu_Base.transform;
		BT_Scout = dataBindContext.Get<UITextButton>("BT_Scout");
        BT_Scout.transform.parent = DT_World_UserMenu_Base.transform;
        BT_UserInfo = dataBindContext.Get<UITextButton>("BT_UserInfo");
		BT_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;
		BT_MultiAttack = dataBindContext.Get<UITextButton>("BT_MultiAttack");
		BT_MultiAttack.transform.parent = DT_World_UserMenu_Base.transform;
		BT_Attack = dataBindContext.Get<UITextButton>("BT_Attack");
		BT_Attack.transform.parent = DT_World_UserMenu_Base.transform;
		Button_BookMark = dataBindContext.Get<UITextButton>("Button_BookMark");
		Button_BookMark.transform.parent = DT_World_UserMenu_Base.transform;
		// Button_BookMark is the only button whose Click is assigned in this class.
		Button_BookMark.Click = Click_BT_BookMark;
		La_Scout = dataBindContext.Get<UILabel>("La_Scout");
		La_Scout.text = NrTSingleton<TableText>.Instance.GetTextByInterface("732");
		La_Scout.transform.parent = DT_World_UserMenu_Base.transform;
        La_UserInfo = dataBindContext.Get<UILabel>("La_UserInfo"); 
		La_UserInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("733");
		La_UserInfo.transform.parent = DT_World_UserMenu_Base.transform;
        La_MultiAttack = dataBindContext.Get<UILabel>("La_MultiAttack");
		La_MultiAttack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("730");
		La_MultiAttack.transform.parent = DT_World_UserMenu_Base.transform;
		La_Attack = dataBindContext.Get<UILabel>("La_Attack");
		La_Attack.text = NrTSingleton<TableText>.Instance.GetTextByInterface("731");
		La_Attack.transform.parent = DT_World_UserMenu_Base.transform;
		Label_Coordinate = dataBindContext.Get<UILabel>("Label_Coordinate");
		Label_Coordinate.transform.parent = DT_World_UserMenu_Base.transform;
		
        // The offset is applied after the reparenting so that all the child widgets follow it.
        DT_World_UserMenu_Base.transform.localPosition = new Vector3(-100, 100);
	}

	public void SetData(Protocol.Plugin.Define.WORLDMAP_UNIT_INFO _data)
    {
        m_unit_info = _data;

        // The text template receives two parameters, X then Y. A unit at (120, 45), for example,
        // passes "120" and "45" to ReplaceParam.
        string strInfo = NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
        int iParamList = 2;
        string a_szParam1 = m_unit_info.pos.m_iPosX.ToString();
        string a_szParam2 = m_unit_info.pos.m_iPosY.ToString();
        string a_szMsg0 = NrTSingleton<CTextParser>.Instance.ReplaceParam(strInfo, ref iParamList, new string[] { a_szParam1, a_szParam2 });

        Label_Coordinate.text = a_szMsg0;
    }
	
	public void SetPos(Vector2 _pos)
	{
		rootContainer.transform.localPosition = new Vector3(_pos.x, _pos.y);
	}
	
	public void SetPosZ(float _z)
	{
	}
	
	public static World_UserMenu_SubDlg Create()
	{
		World_UserMenu_SubDlg subDlg = new World_UserMenu_SubDlg();
		subDlg.CreateControl();		
		return subDlg;
	}
	
    /// <summary>
    /// Checks run in a fixed order: no unit does nothing, an active target shield shows a notice
    /// and stops, the player's own protection time asks for confirmation, and otherwise scouting
    /// starts directly.
    /// </summary>
    public void Click_BT_Scout(UITextButton _obj)
    {
        if( m_unit_info == null )
            return;

        // The shield check is skipped when territory_info is null. If shieldAllTime is 1000 and
        // the current time is 900, the notice is shown and nothing else happens.
        if (null != m_unit_info.territory_info && m_unit_info.territory_info.shieldAllTime > Plugin_Common.GetCurTime())
        {
            string strBase = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(strBase);
            return;
        }

        long goldTime = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
        // This is the same condition as protect time being later than now, and the message box
        // routes a confirmation to OnOkScout.
        if (Plugin_Common.GetCurTime() < goldTime)
        {
            string Msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");
            MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkScout), null);
        }
        else
        {
            OnOkScout(null);
        }
    }
    /// <summary>
    /// Uses the same limit formula as the resource menu: the constant plus the truncated buff sum.
    /// Unlike that menu, this one is not closed afterwards.
    /// </summary>
    public void OnOkScout(object obj)
    {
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
            dlg.Set(m_unit_info);
        }
    }

    public void Click_BT_Attack(UITextButton _obj)
    {
        if( m_unit_info == null )
            return;

        if (null != m_unit_info.territory_info && m_unit_info.territory_info.shieldAllTime > Plugin_Common.GetCurTime())
        {
            string strBase = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(strBase);
            return;
        }

        long goldTime = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
        if (Plugin_Common.GetCurTime() < goldTime)
        {
            string Msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("34");
            MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkAttack), null);
            
        }
        else
        {
            OnOkAttack(null);
        }
    }
    /// <summary>
    /// The limit is checked again here because this method also runs after a confirmation. Soldier
    /// selection gets the unit with no force flag or event trigger, and obj is not read.
    /// </summary>
    public void OnOkAttack(object obj)
    {
        int iMaxWarCount = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.Common_Constant_96);
        iMaxWarCount += (int)(NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, CHAR_BUFF_KIND.CHAR_BUFF_ADD_OUTPOST_MAX_ARMY_COUNT));

        if (NrTSingleton<WarManager>.Instance.GetWarCount() >= iMaxWarCount)
        {
            NrTSingleton<Common_ResultCode>.Instance.show_message(eRESULT.ERR_TOO_MANY_ATTACK, 0, 0, 0);
            return;
        }

        Select_Sol_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.SetWorldMapUnit(m_unit_info, 0);
            dlg.SetMissionCapableGeneralList();
            dlg.InitData();
        }

    }

    public void Click_BT_UserInfo(UITextButton obj)
    {
        if (m_unit_info != null)
        {
            PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ pqGsOtherGoonzuInfoReq = new PROTOCOL.GAME.GS_OTHER_GOONZU_INFO_REQ();
            // The unit id itself is sent as the other character's id, with no collector lookup as
            // in the resource menu.
            pqGsOtherGoonzuInfoReq.i64OtherCharID = m_unit_info.unit_id;
            PROTOCOL.SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_OTHER_GOONZU_INFO_REQ, pqGsOtherGoonzuInfoReq);
        }
    }

    /// <summary>
    /// Runs the same shield and protection gate as scouting, with its own confirmation text. This
    /// path has no war-limit check.
    /// </summary>
    public void Click_BT_MultiAttack(UITextButton obj)
    {
        if (null != m_unit_info.territory_info && m_unit_info.territory_info.shieldAllTime > Plugin_Common.GetCurTime())
        {
            string strBase = NrTSingleton<TableText>.Instance.GetTextByNotify("833");
            DLG_Notify_Message_mobile.SetNotifyMsg(strBase);
                return;
        }

        long goldTime = NrTSingleton<UserData>.Instance.ProtectTime.GetProtectTime();
        if( Plugin_Common.GetCurTime() < goldTime )
        {
            string Msg = NrTSingleton<TableText>.Instance.GetTextByInterface("1186");
            string MsgTxt = NrTSingleton<TableText>.Instance.GetTextByMessageBox("45");
            MsgBox_Dlg.SetMsg(Msg, MsgTxt, new MsgBox_Dlg.FUNC_ACT(OnOkMultiAttack), null);
        }
        else
        {
            OnOkMultiAttack(null);
        }
    }
    private void OnOkMultiAttack(object obj)
    {
        // The guild battle call dialog receives the target unit as it was stored by SetData.
        NewGuild_Battle_Call_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Battle_Call_DLG>(G_ID.NEWGUILD_BATTLE_CALL_DLG, string.Empty);
        if (dlg != null)
        {
            dlg.SetTarget(m_unit_info);
        }
    }

    public void Click_BT_BookMark(UITextButton obj)
    {

        // The bookmark dialog opens before the null check, so with no unit it opens but receives
        // no data.
        World_BookMark_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG, string.Empty);
        if (dlg != null)
        {
            if (null == m_unit_info)
                return;

            int iPosX = m_unit_info.pos.m_iPosX;
            int iPosY = m_unit_info.pos.m_iPosY;
            // Passes the coordinates, the territory name converted through TKString.NEWString, and
            // the raw unit_type cast to the map unit enum.
            dlg.SetData(iPosX, iPosY, TKString.NEWString(m_unit_info.territory_info.name), (Protocol.Plugin.Define.eWORLDMAP_UNIT_TYPE)(m_unit_info.unit_type));
        }
    }
}
