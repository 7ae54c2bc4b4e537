/*
 * A modal dialog that lists up to three plunder targets from the player's character info and sends
 * a server request for the one the player picks. SetComponent binds labels and buttons by numbered
 * control names, then Draw fills the rows and stores each target in its row's select button Data.
 * Selecting a row sends a user-info request for that target, first through an OK/Cancel box when
 * the protect state is AFTER_ATTACK. The researching button disables itself and sends request
 * 200037, and complete_researching re-enables it and redraws.
 */
using UnityEngine;

public class DLG_SearchingEnemy : UnityForms.EzForm
{	
	private UnityForms.Button m_Button_researching;
	/// <summary>
	/// These arrays hold three slots each, matching the fixed loop of three in Draw and the
	/// controls suffixed 1 to 3.
	/// </summary>
	private UnityForms.Label[] m_Label_userlv = new UnityForms.Label[3];
	private UnityForms.Label[] m_Label_username = new UnityForms.Label[3];
	private UnityForms.Label[] m_Label_usercastlename = new UnityForms.Label[3];
	private UnityForms.Button[] m_Button_select = new UnityForms.Button[3];

    public DLG_SearchingEnemy() : base()
    {
    }

	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.Mobile, ref form, "DLG_SearchingEnemy_mobile", G_ID.DLG_SEARCHINGENEMY, false);
		base.Draggable = false;
		ShowBlackBG();
		SetScreenCenter();
	}

	public override void SetComponent()
	{
		for (int i = 0; i < m_Label_userlv.Length; i++ )
		{
			// Control names are 1-based, so slot 0 binds Label_userlv1.
			m_Label_userlv[i] 		= GetControl( string.Format( "Label_userlv{0}", i+1 ) ) as UnityForms.Label;
			m_Label_username[i] 	= GetControl( string.Format( "Label_username{0}", i+1 ) ) as UnityForms.Label;
			m_Label_usercastlename[i] = GetControl( string.Format( "Label_usercastlename{0}", i+1 ) ) as UnityForms.Label;
			m_Button_select[i] 		= GetControl( string.Format( "Button_select{0}", i+1 ) ) as UnityForms.Button;
			// Every Button_selectN control must exist, or this handler hookup throws on a null
			// reference.
			m_Button_select[i].Click += new EZValueChangedDelegate( OnClick_Select );
		}

		 m_Button_researching	= GetControl("Button_researching") as UnityForms.Button;
		 m_Button_researching.Click += new EZValueChangedDelegate(OnClick_Researching);

		Draw();
	}

	private void init()
	{
		for( int i = 0; i < m_Label_userlv.Length ; ++i )
		{
			m_Label_userlv[i].Text 				= string.Empty;
			m_Label_username[i].Text 			= string.Empty;
			m_Label_usercastlename[i].Text 		= string.Empty;
			// Clearing Data makes OnClick_Select return early on blank rows.
			m_Button_select[i].Data				= null;			
		}
	}

	private void Draw()
	{
		// Clearing first stops rows from an earlier draw from staying visible when the new list
		// holds fewer targets.
		init();
		Plunder_Target_List list = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.plunder_targeT_list;
		int index = 0;
		// Slots are packed: skipped null or empty targets do not consume a row, so index can trail
		// i and rows past the last valid target are left blank.
		for( int i = 0; i < 3 ; ++i )
		{
			Plunder_Target plunder_target = list.get_list( i );
			if( plunder_target == null )
				continue;

			if( plunder_target.is_empty() )
				continue;

			string str = string.Empty;

			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref str, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("3481"),	"userlv",		plunder_target.owner_level	 } );
			m_Label_userlv[index].Text 					= str;

			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref str, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("3482"),	"username", 	plunder_target.owner_name	} );
			m_Label_username[index].Text 				= str;

			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref str, new object[]{NrTSingleton<TableText>.Instance.GetTextByInterface("3483"),	"castlename",	DUNGEON_Manager.Get_Instance().Get_Name(plunder_target.castle_unique)	} );
			m_Label_usercastlename[index].Text 			= str;

			m_Button_select[index].Data					= plunder_target;

			index++;
		}		
	}

	public void complete_researching()
	{
		m_Button_researching.SetEnabled( true );


		Draw();
	}


	public void OnClick_Select(IUIObject obj)
	{
		UnityForms.Button btn = (obj as UnityForms.Button);
		// Drops repeat clicks, for example one made 0.4 seconds after the button's
		// last_click_time.
		if( Time.time - btn.last_click_time < 1.0f )
			return;

        Plunder_Target plunder_target = btn.Data as Plunder_Target;

        if (null == plunder_target)
            return;

        // A target flagged 1 here is ignored.
        if (plunder_target.is_already_attack == 1)
            return;

			// The quest value goes up before the protect-state check, so it counts even if the box
			// below is cancelled.
			NrTSingleton<NrQuestSystem>.Instance.IncreaseQuestParamVal(35, 0, 1);	

				PROTOCOL.GAME.GS_PLUNDER_USER_INFO_REQ msg = new PROTOCOL.GAME.GS_PLUNDER_USER_INFO_REQ();
				msg.i64TID_Plunder 	= plunder_target.tid;
				msg.i32Mode 		= 0;	

		NrMyCharInfo.eTERRITORY_PROTECT_STATE state	= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.get_territory_protect_state();
		// In this state the prepared request is passed to the message box as its object, and
		// goto_plunder is the callback that sends it.
		if( state == NrMyCharInfo.eTERRITORY_PROTECT_STATE.AFTER_ATTACK )
		{
			string title	= NrTSingleton<TableText>.Instance.GetTextByMessageBox("579");
			string msg_str	= NrTSingleton<TableText>.Instance.GetTextByMessageBox("580");
			MsgBoxUI.Create( goto_plunder, msg, title, msg_str, eMsgType.MB_OK_CANCEL );
		}
		else
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PLUNDER_USER_INFO_REQ, msg);
	}	

	public static void goto_plunder( MsgBoxUI a_cthis, object a_oObject )
	{
		// The type check makes the callback send nothing unless the object is the plunder info
		// request.
		if( true == (a_oObject is PROTOCOL.GAME.GS_PLUNDER_USER_INFO_REQ) ) 
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PLUNDER_USER_INFO_REQ, a_oObject);		
	}
	public void OnClick_Researching(IUIObject obj)
	{

        // The button stays disabled until complete_researching runs, which blocks repeated
        // requests.
        m_Button_researching.SetEnabled(false);
        PROTOCOL.SendPacket.GetInstance().SendIDType(200037);
		TsLog.LogWarning("GS_PLUNDER_TARGET_GET_REQ : send to server");
	}
}
