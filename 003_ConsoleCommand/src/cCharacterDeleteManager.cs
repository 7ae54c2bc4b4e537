/*
 * Drives character deletion on the client. It checks the guild-master rule locally, asks the
 * server to confirm, shows a yes/no box and then sends the actual delete. Server acks arrive
 * through the RecvDelAbleState overloads: result 0 means success, -3 shows a notice, and any other
 * result does nothing further. On success the character is announced, removed from the character
 * manager, and the account's character count is lowered. m_SecondPassTargetUser carries the target
 * between OnSendOK and RecvSecondPassCorrect when a second-password check is used.
 */
using UnityEngine;
using System;

public	class	cCharacterDeleteManager : NrTSingleton<cCharacterDeleteManager>
{
	/// <summary>
	/// Set by OnSendOK before the second-password dialog opens. It is cleared by every successful
	/// delete and by RecvSecondPassCorrect.
	/// </summary>
	NrCharUser			m_SecondPassTargetUser;				// 2차 비번 처리때 캐릭터 

	private	cCharacterDeleteManager()
	{
	}
	
	public	void	Clear()
	{
		
	}
	
	/// <summary>
	/// Only a guild member whose rank is master is blocked, with GUILD. Everyone else, including
	/// characters with a guild ID of 0 or less, gets DEL_OK.
	/// </summary>
	E_CHAR_DELETE_STATE IsAbleDelete( NrCharUser TargetChar )
	{
		E_CHAR_DELETE_STATE state = E_CHAR_DELETE_STATE.DEL_OK;
		if( TargetChar.Get_GuildID() > 0 )
		{
			if( TargetChar.GetPersonInfoUser().m_ui8rMemberRank == (byte)NEWGUILD.NewGuildDefine.eNEWGUILD_MEMBER_RANK.eNEWGUILD_MEMBER_RANK_MASTER )
				state = E_CHAR_DELETE_STATE.GUILD;			
		}

		return state;
	}

	public	void	OpenMsgConfirmDelete( NrCharUser TargetChar )
	{
		E_CHAR_DELETE_STATE state = IsAbleDelete( TargetChar );
		
		// A guild master only sees the notice, and no request is sent.
		switch( state )
		{
		case E_CHAR_DELETE_STATE.GUILD:
			{
				string msg = NrTSingleton<TableText>.Instance.GetText("Notify", "444");
				Main_UI_SystemMessage.ADDMessage(msg);
			}
			break;
		}
		
		if(state == E_CHAR_DELETE_STATE.DEL_OK)
		{	
				DelStoredProcedureCheck( TargetChar );
        }
	}
	
	/// <summary>
	/// Sends only the Confirm stage. The server's ack returns to RecvDelAbleState with RequireType
	/// Confirm.
	/// </summary>
	void DelStoredProcedureCheck( NrCharUser TargetChar )
	{
		NrNetworkCustomizing net = (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();
		
		Int64 CharID = TargetChar.GetCharID();
		net.SendPacket_DeleteAvatar( CharID, PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType.Confirm );			
	}

	public	void	RecvDelAbleState( PROTOCOL.WORLD.WS_DELETE_CHAR_ACK _RecvAck )
	{
		// Starts as END, so a result other than 0 or -3 falls through without deleting.
		E_CHAR_DELETE_STATE state = E_CHAR_DELETE_STATE.END;
		switch( _RecvAck.Result )
		{
		case 0:
			state = E_CHAR_DELETE_STATE.DEL_OK;
			break;
		case -3:
			state = E_CHAR_DELETE_STATE.ARMYBEHAVIOR;
			string msg = NrTSingleton<TableText>.Instance.GetText("Notify", "2097");
			Main_UI_SystemMessage.ADDMessage(msg);
			break;
		}
		
		// The target is looked up even after a failure, and the ack is dropped if the character is
		// no longer known.
		NrCharUser _TargetChar = (NrCharUser)NrTSingleton<NrCharacterManager>.Instance.GetCharByCID( _RecvAck.i64Cid );
		if ( _TargetChar == null )
		{
			return;
		}
		
		if(state ==  E_CHAR_DELETE_STATE.DEL_OK)
		{
			switch ( (PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType)_RecvAck.RequireType )
			{
			// Confirm stage: builds the message with the character's name and opens a box whose OK
			// callback is OnSendOK, passing the character as its object.
			case PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType.Confirm:
				{
					string szYesNoMsg = string.Empty;
					string szFormatString = NrTSingleton<TableText>.Instance.GetText("MessageBox", "256");
					NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szYesNoMsg, new object[]{ szFormatString, "Char_Name", _TargetChar.Get_Name()} );						

					string btn_yes = NrTSingleton<TableText>.Instance.GetText("Interface", "3");
					MsgBoxUI.Create( OnSendOK , _TargetChar , null , null , btn_yes, szYesNoMsg );							
				}
				break;
			// Delete stage: the character is re-fetched as NrCharBase, announced and removed from
			// the character manager.
			case PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType.Delete:
				{
					_TargetChar = null;
					m_SecondPassTargetUser = null;
					NrCharBase _TargetCharBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(_RecvAck.i64Cid);
					if ( _TargetCharBase != null )
					{
						// The name for the notice is read before DeleteChar is called on the same
						// object.
						GameMessage.MsgHandler.Handle("DeleteAvatar", _TargetCharBase.GetID());							
						
						string szMsg = string.Empty;
						string szFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "76");										                        
						NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szMsg, new object[]{ szFormat, "Char_Name", _TargetCharBase.Get_Name()} );						                    					
						Main_UI_SystemMessage.ADDMessage(szMsg);							
						
						NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siCharListNum--;
						NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_TargetCharBase);
						
						// Loads the second-password dialog form and closes it once the delete is
						// done.
						DLG_SencondPass_Set secondPassDlg = (DLG_SencondPass_Set)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.SECOND_PASSWORD_SET_DLG);
						if ( secondPassDlg != null )
							secondPassDlg.Close();
					}					
				}
				break;
			}	        	    
		}
	}

	/// <summary>
	/// Ack for an item-use init. On result 0 the old character is removed locally at once, with no
	/// confirm stage.
	/// </summary>
	public	void	RecvDelAbleState( PROTOCOL.GAME.GS_ITEM_USE_CHAR_INIT_PREMIUM_ACK _RecvAck )
	{
		E_CHAR_DELETE_STATE state = E_CHAR_DELETE_STATE.END;
		switch( _RecvAck.i32Result )
		{
		case 0:
			state = E_CHAR_DELETE_STATE.DEL_OK;
			break;
		case -3:
			state = E_CHAR_DELETE_STATE.ARMYBEHAVIOR;
			string msg = NrTSingleton<TableText>.Instance.GetText("Notify", "2097");
			Main_UI_SystemMessage.ADDMessage(msg);
			break;
		}

		NrCharUser _TargetChar = (NrCharUser)NrTSingleton<NrCharacterManager>.Instance.GetCharByCID( _RecvAck.i64CharID_Old );
		if ( _TargetChar == null )
		{
			return;
		}

		if(state ==  E_CHAR_DELETE_STATE.DEL_OK)
		{
			_TargetChar = null;
			m_SecondPassTargetUser = null;
			NrCharBase _TargetCharBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(_RecvAck.i64CharID_Old);
			if ( _TargetCharBase != null )
			{
				GameMessage.MsgHandler.Handle("DeleteAvatar", _TargetCharBase.GetID());							

				string szMsg = string.Empty;
				string szFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "76");										                        
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szMsg, new object[]{ szFormat, "Char_Name", _TargetCharBase.Get_Name()} );						                    					
				Main_UI_SystemMessage.ADDMessage(szMsg);							

				NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siCharListNum--;
				NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_TargetCharBase);
			}					
		}
	}

	/// <summary>
	/// 초기화권 응답 패킷.
	/// </summary>
	/// <param name="_RecvAck">Recv Ack.</param>
	public	void	RecvDelAbleState( PROTOCOL.GAME.GS_CHARACTER_INIT_ACK _RecvAck )
	{
		E_CHAR_DELETE_STATE state = E_CHAR_DELETE_STATE.END;
		switch( _RecvAck.i32Result )
		{
		case 0:
			state = E_CHAR_DELETE_STATE.DEL_OK;
			break;
		case -3:
			state = E_CHAR_DELETE_STATE.ARMYBEHAVIOR;
			string msg = NrTSingleton<TableText>.Instance.GetText("Notify", "2097");
			Main_UI_SystemMessage.ADDMessage(msg);
			break;
		}

		NrCharUser _TargetChar = (NrCharUser)NrTSingleton<NrCharacterManager>.Instance.GetCharByCID( _RecvAck.i64CharID_Old );
		if ( _TargetChar == null )
		{
			return;
		}

		if(state ==  E_CHAR_DELETE_STATE.DEL_OK)
		{
			_TargetChar = null;
			m_SecondPassTargetUser = null;
			NrCharBase _TargetCharBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(_RecvAck.i64CharID_Old);
			if ( _TargetCharBase != null )
			{
				GameMessage.MsgHandler.Handle("DeleteAvatar", _TargetCharBase.GetID());							

				string szMsg = string.Empty;
				string szFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "76");										                        
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szMsg, new object[]{ szFormat, "Char_Name", _TargetCharBase.Get_Name()} );						                    					
				Main_UI_SystemMessage.ADDMessage(szMsg);							

				NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siCharListNum--;
				NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_TargetCharBase);
			}					
		}
	}

	/// <summary>
	/// 캐릭터 삭제 응답 패킷
	/// </summary>
	/// <param name="_RecvAck">Recv Ack.</param>
	public	void	RecvDelAbleState( PROTOCOL.GAME.GS_CHARACTER_DELETE_ACK _RecvAck )
	{
		E_CHAR_DELETE_STATE state = E_CHAR_DELETE_STATE.END;
		switch( _RecvAck.i32Result )
		{
		case 0:
			state = E_CHAR_DELETE_STATE.DEL_OK;
			break;
		case -3:
			state = E_CHAR_DELETE_STATE.ARMYBEHAVIOR;
			
			string msg = NrTSingleton<TableText>.Instance.GetText("Notify", "2097");
			Main_UI_SystemMessage.ADDMessage(msg);
			break;
		}
		
		NrCharUser _TargetChar = (NrCharUser)NrTSingleton<NrCharacterManager>.Instance.GetCharByCID( _RecvAck.i64CharID );
		if ( _TargetChar == null )
		{
			return;
		}
		
		if(state ==  E_CHAR_DELETE_STATE.DEL_OK)
		{
			_TargetChar = null;
			m_SecondPassTargetUser = null;
			NrCharBase _TargetCharBase = NrTSingleton<NrCharacterManager>.Instance.GetCharByCID(_RecvAck.i64CharID);
			if ( _TargetCharBase != null )
			{
				GameMessage.MsgHandler.Handle("DeleteAvatar", _TargetCharBase.GetID());							
				
				string szMsg = string.Empty;
				string szFormat = NrTSingleton<TableText>.Instance.GetText("Notify", "76");										                        
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref szMsg, new object[]{ szFormat, "Char_Name", _TargetCharBase.Get_Name()} );						                    					
				Main_UI_SystemMessage.ADDMessage(szMsg);							
				
				NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_siCharListNum--;
				NrTSingleton<NrCharacterManager>.Instance.DeleteChar(_TargetCharBase);
			}
		}
	}

	public	void	OnSendOK( MsgBoxUI a_cthis, object a_oObject )
	{
		// The box passes back the object given at creation, and anything that is not an NrCharUser
		// is ignored.
		if( a_oObject is NrCharUser == false )
		{
			return;
		}
		
		NrCharUser _TargetChar = a_oObject as NrCharUser;
		if ( _TargetChar == null )
		{
			return;
		}

		bool bMaxLevel = false;
		if ( NrTSingleton<NrCharacterManager>.Instance.SHCharListMaxLevel >= 0 )
		{
			bMaxLevel = true;
		}

		bMaxLevel = false;	// XTrap에서 걸리진않아도 원인불명의 프리징...ㅡㅡ;
		//! 2차 비번 확인 창 
		if ( bMaxLevel == true )
		{
			DLG_SencondPass_Set secondPassDlg = (DLG_SencondPass_Set)NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.SECOND_PASSWORD_SET_DLG);
			if ( secondPassDlg != null )
			{
				m_SecondPassTargetUser = _TargetChar;
				secondPassDlg.SetState( DLG_SencondPass_Set.eDLG_STATE.eDLG_STATE_SECONDPASS_CONFIRM, DLG_SencondPass_Set.eSecondPassRequre_Type.eReqCharDelete );
				secondPassDlg.SetLayer( DLG_SencondPass_Set.eSecondPassRequre_Type.eReqCharDelete );
			}
		}
		else	//! 일반적인 케릭터 삭제는 메시지 박스인데 안 올때가 있어 바로 2차 비번 넘김.
		{
		    // Sends the Delete stage directly, and its ack is handled by the Delete case in
		    // RecvDelAbleState.
		    NrNetworkCustomizing net = (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();
		    
		    Int64 CharID = _TargetChar.GetCharID();
		    net.SendPacket_DeleteAvatar( CharID, PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType.Delete );    		
		}
		
	}

	/// <summary>
	/// Sends the Delete stage for the stored target after the second password is accepted, logging
	/// a warning if none was stored. The stored target is cleared in either case.
	/// </summary>
	public	void	RecvSecondPassCorrect()
	{
		if ( m_SecondPassTargetUser != null )
		{
			NrNetworkCustomizing net = (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();
			
			Int64 CharID = m_SecondPassTargetUser.GetCharID();
			net.SendPacket_DeleteAvatar( CharID, PROTOCOL.WORLD.WS_DELETE_CHAR_REQ.eRequireType.Delete );    		
		}
		else
		{
			TsLog.LogWarning( "DevComment2012/8/12/ : RecvSecondPassCorrect m_SecondPassTargetUser is NULL!" );
		}
		m_SecondPassTargetUser = null;
	}

	public	void	OnSendCancel( MsgBoxUI a_cthis, object a_oObject )
	{
		
	}
	
}
