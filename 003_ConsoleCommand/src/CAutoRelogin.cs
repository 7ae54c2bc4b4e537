/*
 * Runs automatic reconnection and relogin as a state machine that Update advances at most once
 * every 1000 GetTick units while activity is on. A missing socket leads to RECONNECTING, where
 * ReConnectServer is retried on each pass. Success waits for OnReceivedEncryptKey, then sends a
 * relogin packet and waits for OnReloginSuccessed or OnReloginFailed. RELOGINED sends a refresh in
 * game scenes and returns to detection. Sending is blocked across the cycle, except around the
 * reconnect attempt and the relogin send, and is reopened on success.
 */
using UnityEngine;
public class CAutoRelogin : NrTSingleton<CAutoRelogin>
{
	/// <summary>
	/// Values are ordered, so Update's &gt;= check treats every state from WAITING_ENCRYPTKEY
	/// onward as needing a live socket.
	/// </summary>
	enum eAUTORELOGIN_STATE
	{
		E_AUTORELOGIN_STATE_DETECT_DISCONNECT = 0,
		E_AUTORELOGIN_STATE_RECONNECTING = 1,
		E_AUTORELOGIN_STATE_WAITING_ENCRYPTKEY = 2,
		E_AUTORELOGIN_STATE_TRYING_RELOGIN = 3,
		E_AUTORELOGIN_STATE_WAITING_RELOGIN = 4,
		E_AUTORELOGIN_STATE_RELOGINED = 5,
	};

	private bool m_bIsActivity = false;
	private eAUTORELOGIN_STATE m_eState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_DETECT_DISCONNECT;

	/// <summary>
	/// Tick of the last processed Update pass; SetActivity also resets it.
	/// </summary>
	private long m_tickCount = 0; //< Delay
	private int m_nReconnectCnt = 0;

	private eAUTORELOGIN_STATE m_eAutoReloginState
	{
		get { return m_eState; }
		set { m_eState = value; }
	}

	private CAutoRelogin() { }

	public void Clear()
	{
	}

	/// <summary>
	/// Leaves the machine inactive and clears the message-box flag, so nothing happens until
	/// SetActivity(true).
	/// </summary>
	public bool Initialize()
	{
		SetActivity( false );
		bRequestRelogin = false;
		return true;
	}

	/// <summary>
	/// Either way the state returns to DETECT_DISCONNECT and the tick restarts, so the first check
	/// after enabling runs no sooner than 1000 ticks later.
	/// </summary>
	public void SetActivity(bool bIsActivity)
	{
		if( bIsActivity == true)
		{
			if( NrGlobalReference.Instance.IsEnableLog == true )
				TsLog.LogWarning("[Relogin] Set Activity True");
		}
		else
		{
			if(NrGlobalReference.Instance.IsEnableLog == true )
				TsLog.LogWarning("[Relogin] Set Activity false");
		}
		m_bIsActivity = bIsActivity;
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_DETECT_DISCONNECT;
		m_tickCount = Plugin_Common.GetTick();
	}

	/// <summary>
	/// 현재 게임상태가 WAITING_ENCRYPTKEY 인지 판단합니다.
	/// </summary>
	public bool IsWaitingEncryptKey()
	{
		if (m_eAutoReloginState == eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_ENCRYPTKEY)
		 return true;
		return false;
	}

	/// <summary>
	/// 재접속 메시지박스
	/// </summary>
	bool bRequestRelogin = false; //< 재접속 할것인가?
	private void OpenReconnectMsgBox()
	{
		bRequestRelogin = true;  //< 현재 재접속 시도중
		string strGameMsg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("106");// "네트워크 연결 끊김.";
		string strNetworkMsg = NrTSingleton<TableTextBeforePatch>.Instance.GetText("122"); //"네트웍 연결 끊김. 재접속 하시겠습니까?";
		string strConfirm = NrTSingleton<TableTextBeforePatch>.Instance.GetText("120"); //"확인";
		// Single-button box wired only to Yes_Delegate; the cancel label is replaced with the
		// confirm text.
		MsgBoxUI msgbox = (MsgBoxUI)MsgBoxUI.Create(Yes_Delegate, null, strGameMsg, strNetworkMsg, eMsgType.MB_OK);
		msgbox.SetButtonCancelText(strConfirm);
	}

	/// <summary>
	/// The failure count was already zeroed when the box opened, so the next passes get three fresh
	/// attempts.
	/// </summary>
	public void Yes_Delegate(MsgBoxUI MsgBox, object a_oObject)
	{
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RECONNECTING;
		bRequestRelogin = false;

		// 로그인이 끊겼을때는 재접속 창에서 확인 버튼을 누르면 바로 Loding Spin Dlg가 Open되게 수정.
		// 네트워크가 일시적으로 끊기는 상황도 많으니 타 유저의 영향을 주지 않는 자신에게만 보여주는 기존 Loding Spin을 활용
		LoadingSpin_Dlg.Show_LoadingSpin(true, true);
	}

	public void No_Delegate(MsgBoxUI MsgBox, object a_oObject)
	{
		Debug.LogWarning("Quit application");
		NrTSingleton<NrMainSystem>.Instance.QuitGame();	//< 게임종료
		bRequestRelogin = false;
	}

	/// <summary>
	/// Resets the failure count and blocks sending until the reconnect attempt; the spinner shown
	/// here is hidden by OnReloginRefreshComplete.
	/// </summary>
	private void askReconnection()
	{
		m_nReconnectCnt = 0;
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RECONNECTING;
		bRequestRelogin = false;

		PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(true);

		LoadingSpin_Dlg.Show_LoadingSpin(true, true);
	}

	public void Update()
	{
		// With m_tickCount at 5000, the body runs only once GetTick reaches 6000; the tick is
		// stored before the activity check, so inactive passes also restart the wait.
		if(m_tickCount + 1000 > Plugin_Common.GetTick())
			return;
		m_tickCount = Plugin_Common.GetTick();

		if(m_bIsActivity == false)
			return;

		//---------------------------------------------------
		// Relogin시 Connection 객체가 없는 경우에는 재접속상태로 변경
		if( m_eAutoReloginState >= eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_ENCRYPTKEY && 
			PROTOCOL.BaseNet_Game.GetInstance().GetSocket() == null )
		{
			// A lost socket in any later state restarts at the reconnect step, skipping
			// askReconnection, so the failure count is kept.
			m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RECONNECTING;
		}

		//---------------------------------------------------
		switch(m_eAutoReloginState)
		{
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_DETECT_DISCONNECT:
			Action_DETECT_DISCONNECT();
			break;
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RECONNECTING:
			Action_RECONNECTING();
			break;
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_ENCRYPTKEY:
			//< Do nothing
			break;
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_TRYING_RELOGIN:
			Action_TRYING_RELOGIN();
			break;
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_RELOGIN:
			//< Do nothing
			break;
		case eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RELOGINED:
			Action_RELOGINED();
			break;
		}
	}

	private void Action_DETECT_DISCONNECT()
	{
		if( PROTOCOL.BaseNet_Game.GetInstance().GetSocket() != null	)
			return;

		if( bRequestRelogin == true )
			return;

		askReconnection();

		if(NrGlobalReference.Instance.IsEnableLog == true )
			TsLog.LogError("[Relogin] Disconnected");
	}

	/// <summary>
	/// Sending is unblocked only for ReConnectServer and is blocked again on every outcome.
	/// </summary>
	public void Action_RECONNECTING()
	{
		#region 재접속 팝업이 떠있는 동안에 재접속 타이머 Action 확인
		if ( bRequestRelogin == true)
		{
			return;
		}
		#endregion
	
		if ( NrGlobalReference.Instance.IsEnableLog == true)
			TsLog.LogError("[Relogin] trying to connect to server");

		if(Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.CHAT))
		{
			//라이트버젼에서 작업했던 내용.. 무조건 true시키는 건 불가능하니 조건식추가
			GameMessage.MsgHandler.Handle("OnFirstConnectChar");
		}

		PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(false);

		if( PROTOCOL.BaseNet_Game.GetInstance().ReConnectServer() == true )
		{
			if(NrGlobalReference.Instance.IsEnableLog == true )
				TsLog.LogError("[Relogin] server connected");

			m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_ENCRYPTKEY;

			if(NrGlobalReference.Instance.IsEnableLog == true )
				TsLog.LogError("[Relogin] waiting encrypt key");

			PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(true);
		}
		else
		{
			if(NrGlobalReference.Instance.IsEnableLog == true )
				TsLog.LogError("[Relogin] server not connected");

			m_nReconnectCnt++;

			// Failures 1 and 2 retry on the next pass; at failure 3 the count exceeds 2, so the
			// box opens and the count returns to 0.
			bool isBeginConnectRetryDialog = (m_nReconnectCnt > 2) ? true : false;
			if( isBeginConnectRetryDialog == true )
			{
				OpenReconnectMsgBox();
				m_nReconnectCnt = 0;

				PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(true);
			}
			else // 재접속 시도.
			{
				m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RECONNECTING;
				bRequestRelogin = false;

				PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(true);
			}
		}
	}

	/// <summary>
	/// Sending opens only long enough for the relogin request.
	/// </summary>
	private void Action_TRYING_RELOGIN()
	{
		PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(false);
		Send_WS_USER_RELOGIN_REQ();
		PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(true);

		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_WAITING_RELOGIN;
		if( NrGlobalReference.Instance.IsEnableLog == true )
			TsLog.LogError("[Relogin] send relogin packet to server");
	}

	/// <summary>
	/// Resets to detection first; only scenes other than CHAT and WORLD send the refresh request.
	/// </summary>
	private void Action_RELOGINED()
	{
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_DETECT_DISCONNECT;

		//< 1. Title일때
		if( Teldetec.Framework.Stage.Scene.IsCurScene( Teldetec.Framework.Stage.Scene.Type.CHAT ) == true )
		{
			//< Title에 있으면 아무것도 하지 않는다.
		}
			//< 2. Lobby일때
		else if ( Teldetec.Framework.Stage.Scene.IsCurScene( Teldetec.Framework.Stage.Scene.Type.WORLD ) == true )
		{
		}
			//< 3. Ingame일때
		else
		{
			//< Packet 수신 대기
			Send_GS_CLIENT_REFRESH_REQ();
		}
	}

	public void OnReceivedEncryptKey()
	{
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_TRYING_RELOGIN;

		if( NrGlobalReference.Instance.IsEnableLog == true )
			TsLog.LogError("[Relogin] encrypt key received");
	}

	/// <summary>
	/// Sending is reopened here; the refresh happens on the next Update pass in Action_RELOGINED.
	/// </summary>
	public void OnReloginSuccessed()
	{
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_RELOGINED;

		if( NrGlobalReference.Instance.IsEnableLog == true )
			TsLog.LogError("[Relogin] relogin successed");

		PROTOCOL.SendPacket.GetInstance().SetBlockSendPacket(false);
	}

	/// <summary>
	/// Returning to TRYING_RELOGIN makes the next pass resend the request, with no retry limit in
	/// this class.
	/// </summary>
	public void OnReloginFailed()
	{
		m_eAutoReloginState = eAUTORELOGIN_STATE.E_AUTORELOGIN_STATE_TRYING_RELOGIN;

		if( NrGlobalReference.Instance.IsEnableLog == true )
			TsLog.LogError("[Relogin] relogin Failed");
	}

	public void OnReloginRefreshComplete()
	{
		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}

	/// <summary>
	/// Account is identified by UID and world key; device fields are filled only outside the
	/// editor.
	/// </summary>
	private void Send_WS_USER_RELOGIN_REQ()
	{
		PROTOCOL.WORLD.WS_USER_RELOGIN_REQ kPacket = new PROTOCOL.WORLD.WS_USER_RELOGIN_REQ();

		kPacket.UID = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_UID;
		kPacket.i64AccountWorldInfoKey = NrTSingleton<NrCharacterManager>.Instance.CharAccountInfo.m_i64AccountWorldInfoKey;
	
		if(!TsPlatform.IsEditor)
		{
			TKString.StringChar(TsPlatform.Operator.GetMobileDeviceId(), ref kPacket.szDeviceToken);
			TKString.StringChar(SystemInfo.deviceModel, ref kPacket.szDeviceProductCode);
			TKString.StringChar(TsPlatform.Operator.GetOSVersion(), ref kPacket.szDeviceOSVersion);
		}

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.WS_USER_RELOGIN_REQ, kPacket);
	}

	/// <summary>
	/// Skips the request when character 1 is absent; otherwise it sends CID 0 with that character's
	/// state.
	/// </summary>
	private void Send_GS_CLIENT_REFRESH_REQ()
	{
		if (NrTSingleton<NrCharacterManager>.Instance.GetChar(1) == null)
		{
			return;
		}

		PROTOCOL.GAME.GS_CLIENT_REFRESH_REQ kPacket = new PROTOCOL.GAME.GS_CLIENT_REFRESH_REQ();

		kPacket.si64CID = 0;
		kPacket.si64CharState = NrTSingleton<NrCharacterManager>.Instance.GetChar(1).GetCharState();

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CLIENT_REFRESH_REQ, kPacket);
	}
}
