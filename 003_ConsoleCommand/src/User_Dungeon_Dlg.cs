/*
 * Shows details for one dungeon, identified by a unique ID and a warp-mode type, using two layers:
 * layer 0 for details while not waiting, layer 1 while waiting. Set_Unique stores the pair and
 * shows the form. InitData runs Init, which picks the layer and fills the labels from
 * Common_User_Dungeon. Update runs each frame, rewriting the countdown text while waiting and the
 * time label otherwise. The enter button opens or closes the dungeon, and the reward button either
 * closes it or sends a completion request.
 */
using UnityEngine;
using PROTOCOL;
using Protocol.Plugin;
using Protocol.Plugin.Define;

public class User_Dungeon_Dlg : UnityForms.EzForm
{
	UnityForms.Label		m_laTitle;
	UnityForms.Label		m_laDungeon;	//네스트 필드, 일반 주둔지 던전
	UnityForms.Label		m_laWin;		//승리시, 성공시
	UnityForms.Label		m_laLose;		//패배시, 실패시
	UnityForms.Label		m_laItemInfo;	//네스트 필드, 축제 주둔지 던전
	UnityForms.Label		m_laMoney;
	UnityForms.Label		m_laMonster;
	UnityForms.Label		m_laTime;
	UnityForms.Label		m_laExpWin;
	UnityForms.Label		m_laItemInfoWin;//승리시, 성공시
	UnityForms.Label		m_laExpLose;
	UnityForms.Label		m_laItemInfoLose;//패배시, 실패시
	UnityForms.Button		m_buInOut;
	UnityForms.Label		m_laEndTime;
	UnityForms.Button		m_buComplete;
	UnityForms.DrawTexture	m_dtBackImage;

	/// <summary>
	/// Only values above zero cause Init to fill the info labels and let the enter button act.
	/// </summary>
	long		m_lUnique;
	int			m_nType;

	public User_Dungeon_Dlg() {}
	
	public override void InitializeComponent()
	{
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.WRAP_CONTENT, ref form, "DLG_EventDungeon_Info_mobile", G_ID.USER_DUNGEON_DLG, false );
	}
	
	
	public override void SetComponent()
	{
		m_laTitle			= GetControl( "Label_Title" ) as UnityForms.Label;
		m_laDungeon			= GetControl( "Label_MakeInfo" ) as UnityForms.Label;
		m_laWin				= GetControl( "Label_WinRewardInfo" ) as UnityForms.Label;
		m_laLose			= GetControl( "Label_loseRewardInfo" ) as UnityForms.Label;
		m_laItemInfo		= GetControl( "Label_MakeItem" ) as UnityForms.Label;
		m_laMoney			= GetControl( "Label_MakeMoney" ) as UnityForms.Label;
		m_laMonster			= GetControl( "Label_MonsterCount" ) as UnityForms.Label;
		m_laTime			= GetControl( "Label_Time" ) as UnityForms.Label;
		m_laExpWin			= GetControl( "Label_WinExp" ) as UnityForms.Label;
		m_laItemInfoWin		= GetControl( "Label_WinItem" ) as UnityForms.Label;
		m_laExpLose			= GetControl( "Label_LoseExp" ) as UnityForms.Label;
		m_laItemInfoLose	= GetControl( "Label_LoseItem" ) as UnityForms.Label;
		m_buInOut			= GetControl( "Button_Enter" ) as UnityForms.Button;
		// The enter and reward buttons are used without a null check, so both controls must exist
		// in the layout.
		m_buInOut.Click	+= (EZValueChangedDelegate) this.On_Open_Button;
		if( Common_User_Dungeon.Is_User_Dungeon() )
			m_buInOut.Text	= NrTSingleton<TableText>.Instance.GetText( "Interface", "3335" );
		m_laEndTime			= GetControl( "Label_Explain" ) as UnityForms.Label;
		m_buComplete		= GetControl( "Button_Reward" ) as UnityForms.Button;
		m_buComplete.Click		+= (EZValueChangedDelegate)this.On_Complete_Button;
	}
	
	public override void InitData()
	{
		base.InitData();
		Init();
	}

	public override void Set_Value( object a_oObject )
	{
		// Null is ignored without reaching the base implementation.
		if( a_oObject == null )
			return;
		base.Set_Value ( a_oObject );
	}
	
	public override void Update()
	{
		base.Update();
		if( Common_User_Dungeon.Is_Wait(m_nType) == true )
		{
			// If the end-time label is not visible while waiting, Init runs again to reselect
			// layers and refill labels before the countdown text is written.
			if( m_laEndTime.Visible == false )
				Init();
			m_laEndTime.Text	= Get_End_Time();
		}
		else
			m_laTime.Text	= Common_User_Dungeon.Get_Time_String(m_nType, m_lUnique);
	}
	
	public void Set_Unique( long a_lUnique, int a_nType )
	{
		// Both values are stored before Show so the form's setup reads the new dungeon.
		m_lUnique	= a_lUnique;
		m_nType		= a_nType;
		Show();
	}

	void Init()
	{
		if( Common_User_Dungeon.Is_Wait(m_nType) == true )
		{
			SetShowLayer( 0, false );
			SetShowLayer( 1, true );
		}
		else
		{
			SetShowLayer( 0, true );
			SetShowLayer( 1, false );
		}

		// Titles are set only for NEST_MAP_WARP and NESTWAR_EVENT_MOVE; other types keep their
		// previous title texts but still get the info labels.
		if( m_lUnique > 0 )
		{
			switch( m_nType )
			{
			case (int)Protocol.Plugin.Define.eWARP_MODE.NEST_MAP_WARP:
				{
					m_laTitle.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3347");
					m_laDungeon.Text			= NrTSingleton<TableText>.Instance.GetText("Interface", "3312");	//네스트 필드에서
					m_laWin.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3315");
					m_laLose.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3316");
					break;
				}
				
			case (int)Protocol.Plugin.Define.eWARP_MODE.NESTWAR_EVENT_MOVE:
				{
					m_laTitle.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3402");
					m_laDungeon.Text			= NrTSingleton<TableText>.Instance.GetText("Interface", "3403");
					m_laWin.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3404");
					m_laLose.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "3405");
					break;
				}
			}

			m_laItemInfo.Text				= Common_User_Dungeon.Get_Item( m_nType, m_lUnique );
			m_laMoney.Text					= Common_User_Dungeon.Get_Money_String( m_nType, m_lUnique );
			m_laMonster.Text				= Common_User_Dungeon.Get_Monster( m_nType, m_lUnique );
			m_laTime.Text					= Common_User_Dungeon.Get_Time_String( m_nType, m_lUnique );
			m_laExpWin.Text					= Common_User_Dungeon.Get_Exp_Win_String( m_nType, m_lUnique );
			m_laItemInfoWin.Text			= Common_User_Dungeon.Get_Item_Win( m_nType, m_lUnique );
			m_laExpLose.Text				= Common_User_Dungeon.Get_Exp_Lose_String( m_nType, m_lUnique );
			m_laItemInfoLose.Text			= Common_User_Dungeon.Get_Item_Lose( m_nType, m_lUnique );
		}

		// When complete, the button text is chosen per warp mode, and other modes keep the old
		// text; otherwise it shows interface text 493.
		if( Common_User_Dungeon.Is_Complete(m_nType) == true )
		{
			switch( m_nType )
			{
			case (int)Protocol.Plugin.Define.eWARP_MODE.NEST_MAP_WARP:
				m_buComplete.Text			= NrTSingleton<TableText>.Instance.GetText("Interface", "3335");		//던전 입장하기
				break;
			case (int)Protocol.Plugin.Define.eWARP_MODE.NESTWAR_EVENT_MOVE:
				m_buComplete.Text			= NrTSingleton<TableText>.Instance.GetText("Interface", "3407");		//캠프 이동하기
				break;
			}
		}
		else
			m_buComplete.Text				= NrTSingleton<TableText>.Instance.GetText("Interface", "493");		//보상받기
	}
	
	void On_Open_Button( IUIObject a_cUIObject )
	{
		// Does nothing without a unique ID; inside a user dungeon it sends a close, otherwise it
		// opens the dungeon.
		if( m_lUnique > 0 )
		{
			if( Common_User_Dungeon.Is_User_Dungeon() == true )
				Common_User_Dungeon.Send_Close( m_lUnique );
			else
				Common_User_Dungeon.Open( m_nType, m_lUnique );
		}
	}
	
	string Get_End_Time()
	{
		string strTime = string.Empty;
		if( Common_User_Dungeon.Is_Win( m_nType ) == true )
			strTime = NrTSingleton<TableText>.Instance.GetText("Interface", "3336");		//승리 후 %s에 자동으로 돌아옵니다.
		else
			strTime = NrTSingleton<TableText>.Instance.GetText("Interface", "3343");		//실패 후 %s에 자동으로 돌아옵니다.

		string strValue = string.Empty;
		// The win or loss template has its "time" parameter replaced by Get_Time_Second formatted
		// through ConvertTime; the result goes to strValue and the template is left unchanged.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strValue,
			strTime, "time", Plugin_Common.ConvertTime( Common_User_Dungeon.Get_Time_Second( m_nType ) ) );
		return strValue;
	}

	void On_Complete_Button( IUIObject a_cUIObject )
	{
		// A completed dungeon is closed. Otherwise a completion request with the unique ID and
		// type is sent and the dialog closes itself.
		if( Common_User_Dungeon.Is_Complete( m_nType ) )
		{
			Common_User_Dungeon.Send_Close( m_lUnique );
		}
		else
		{
			GS_USER_DUNGEON_COMPLETE_REQ	l_cREQ = new GS_USER_DUNGEON_COMPLETE_REQ();
			l_cREQ.m_lUnique		= m_lUnique;
			l_cREQ.m_nType		= m_nType;
			
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_DUNGEON_COMPLETE_REQ, (object)l_cREQ );
			// The request values are logged with a tick count only for auth level 31.
			if(NrDebugInspector.IsAuthLevel(31))
			{
				Debug.Log("--- User_Dungeon_Dlg.cs -- GS_USER_DUNGEON_COMPLETE_REQ -- l_cREQ.m_lUnique -- " + l_cREQ.m_lUnique + " -- " + System.Environment.TickCount);
				Debug.Log("--- User_Dungeon_Dlg.cs -- GS_USER_DUNGEON_COMPLETE_REQ -- l_cREQ.m_nType -- " + l_cREQ.m_nType + " -- " + System.Environment.TickCount);
			}
			Close();
		}
	}
}
