/*
 * Hosts the system chat window. Incoming system messages are saved in NrChatManager, and they are
 * pushed into the chat label only when the main chat window exists and is not hiding its controls.
 * ChangeSize sets the window size from values NrChatManager reports; it runs on data init, on the
 * size buttons and on resolution changes, and it also resizes the follow-character UI. The size
 * buttons share a tooltip flow with NrChatManager: mouse-over stores the text and time, Update
 * shows the tooltip after a delay, and mouse-out closes it. Update also flags wheel scrolling when
 * the pointer is over the window.
 */
using System;
using UnityEngine;
using GameMessage;
using GAME;
using PROTOCOL;
using UnityForms;

public class SystemChatDlg : EzForm
{
	public SystemChatDlg() { }

	ChatLabel _clChat = null;
	Button	 _btSize = null;
	Button	 _btSize2 = null;
	DrawTexture _dtLine = null;
	Box _bxBG = null;

	public override void InitializeComponent()
	{
		EzForm self = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._2D, ref self, "Chat/DLG_MainSystemChat", G_ID.SYSTEMCHAT_DLG, false);
		ChangeSceneDestory = false;
	}

	public override void SetComponent()
	{
		_clChat = GetControl("ChatLabel_Chat") as ChatLabel;
		_bxBG = GetControl("Box_chatBG") as Box;

		// Removes the background box's collider, if it has one, so the box takes no collider-based
		// input.
		BoxCollider boxCollider = _bxBG.GetComponent<BoxCollider>();
		if (boxCollider != null)
			GameObject.Destroy(boxCollider);

		_btSize = GetControl("Button_SystemSize") as Button;
		_btSize.Click += OnClickSize;
		_btSize.AddMouseOverDelegate (On_Mouse_Over);
		_btSize.AddMouseOutDelegate (On_Mouse_Out);
		_btSize.data = NrTSingleton<TableText>.Instance.GetTextByToolTip("45");


		_btSize2 = GetControl("Button_SystemSize2") as Button;
		_btSize2.Click += OnClickSize;
		_btSize2.AddMouseOverDelegate (On_Mouse_Over);
		_btSize2.AddMouseOutDelegate (On_Mouse_Out);
		_btSize2.data = NrTSingleton<TableText>.Instance.GetTextByToolTip("45");

		Draggable = false;
		
		_dtLine = GetControl("DrawTexture_DrawTexture2") as DrawTexture;
	}

	// 사이즈 조절
	public override void InitData()
	{
		ChangeSize(GUICamera.width, GUICamera.height);

		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>((G_ID)G_ID.CHAT_MAIN_DLG);
		if(dlg!=null){}
	}

	/// <summary>
	/// The message is saved whether or not it is shown, so text that arrives while the main chat
	/// hides its controls can be brought back later by ShowSystemText.
	/// </summary>
	public void PushMsg(string name, string msg)
	{
		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>((G_ID)G_ID.CHAT_MAIN_DLG);
		/************************************
		 * 시스템 채팅 데이터 저장
		 ***********************************/
		NrTSingleton<NrChatManager>.Instance.SeveSystemText(name,msg);

		/************************************
		 * 시스템 채팅 데이터 보이기(with Size)
		 ***********************************/
		if(dlg != null && !dlg.HideControl)
				_clChat.SystemChatPushText(name, msg, UIManager.instance.LinkItem);
	}
	
	public void PushMsg(string name, string msg, string color)
	{
		/************************************
		 * 시스템 채팅 데이터 저장
		 ***********************************/
		NrTSingleton<NrChatManager>.Instance.SeveSystemText(name,color,msg);

		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>((G_ID)G_ID.CHAT_MAIN_DLG);

		/************************************
		 * 시스템 채팅 데이터 보이기(with Size)
		 ***********************************/
		if(dlg != null && !dlg.HideControl)
			_clChat.SystemChatPushText(name, msg, color, UIManager.instance.LinkItem);
	}
	
	/// <summary>
	/// Displays only and stores nothing, so feeding saved entries back through it does not store
	/// them twice.
	/// </summary>
	public void LoadPushMsg(string name, string msg, string color)
	{
		/************************************
		 * 시스템 채팅 데이터 보이기(with Size)
		 ***********************************/
		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>((G_ID)G_ID.CHAT_MAIN_DLG);
		if(dlg != null && !dlg.HideControl)
				_clChat.SystemChatPushText(name, msg, color, UIManager.instance.LinkItem);
	}

	void OnClickSize ( IUIObject obj )
	{
		NrTSingleton<NrChatManager>.Instance.SystemChatClickLevelSize(GUICamera.width, GUICamera.height);
		ChangeSize(GUICamera.width, GUICamera.height);		// 사이즈 바꾸고 제한
	}

	public override void Update()
	{
		ChatToolTipUpdate();
		MouseCheckScroll ();
	}

	public override void ChangedResolution()
	{
		base.ChangedResolution ();
		
		// Resetting the size level to 1 first means a resolution change always returns to that
		// level's layout.
		SetSizeLevel();
		
		ChangeSize(GUICamera.width, GUICamera.height);
	}

	void SetSizeLevel()
	{
		NrTSingleton<NrChatManager>.Instance.SetsystemChatSizeLevel(1);
	}

	public void ChangeSize(float screenwidth, float screenheight)
	{		
		int iPlusWidthPos = 0;		// 가로.
		int iPlusHeightPos = 0;		// 세로.
		int iSystemTextSize = 0;
		
		// The manager fills in the width and height additions and the font size, and these are
		// added to fixed base sizes; additions of 100 and 40 give a 412x94 window and a 364x81
		// chat label.
		NrTSingleton<NrChatManager>.Instance.GetSystemChangeSize(screenwidth, screenheight, ref iPlusHeightPos, ref iPlusWidthPos, ref iSystemTextSize);
		
		/************************************
		 * 시스템 채팅 사이즈 조정
		 ***********************************/
		{
			SetSize(312 + iPlusWidthPos, 54 + iPlusHeightPos );
			_clChat.SetSize(264 + iPlusWidthPos, 41 + iPlusHeightPos );
			_clChat.SetLocation(28, 8 );
			_clChat.SetScrollBar( 28, 8 );
	
			_clChat.clipWhenMoving = true;
			_clChat.ScrollListTo(1);
	
			float fTextSize = _clChat.FontSize;
			_clChat.FontSize = iSystemTextSize;
			
			// Buttons and the divider are placed from the new window height; with height 94 the
			// first size button sits at y 89 and the second at y 68.
			_btSize.SetLocation(295 + iPlusWidthPos, GetSize().y - 5);
			_btSize2.SetLocation(292 + iPlusWidthPos, GetSize().y - 26);
			_dtLine.SetLocation(292 + iPlusWidthPos, GetSize().y - 17);
			_bxBG.SetSize( 313 + iPlusWidthPos, 54 + iPlusHeightPos );
	
			// A font change re-sends the stored system text so it is laid out again at the new
			// size.
			if(fTextSize != _clChat.FontSize)
				NrTSingleton<NrChatManager>.Instance.ShowSystemText();
		}
		
		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>((G_ID)G_ID.CHAT_MAIN_DLG);
		if(dlg != null){}
		
		// The follow-character UI is resized with the same screen size whenever this window is.
		Main_UI_FollowChar dlgTarget = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAIN_UI_FOLLOW_CHAR) as Main_UI_FollowChar;
		if(null != dlgTarget)
			dlgTarget.ChangeSize(screenwidth, screenheight);
	}

	// 시스템 채팅창 투명도 조절 
	public void SetAppearColor(float fColor, bool _bMouseSetcolor)
	{
		Color m_color = _bxBG.color;
		m_color.a = fColor;
		
		// Alpha is clamped to 0..1, so 1.3 becomes 1.0 and -0.2 becomes 0.0; the other channels
		// keep the background's current color.
		if(m_color.a > 1.0f)
			m_color.a = 1.0f;
		else if(m_color.a < 0.0f)
			m_color.a = 0.0f;
		
		
		_bxBG.SetColor(m_color);
		
		//마우스 컨트롤까지 변하는 투명도
		if(_bMouseSetcolor)
		{
			_clChat.slider.SetColor(m_color);
			_clChat.slider.upButton.SetColor(m_color);
			_clChat.slider.downButton.SetColor(m_color);
			_btSize.SetColor(m_color);	
		}
	}

	public void MouseSetAlphaBlending(float fColor)
	{
		// Starts from the size button's color, so only the alpha changes before the color is
		// copied to the slider parts and the button.
		Color m_color = _btSize.color;
		m_color.a = fColor;
		
		if(m_color.a > 1.0f)
			m_color.a = 1.0f;
		else if(m_color.a < 0.0f)
			m_color.a = 0.0f;
		
		//마우스 컨트롤까지 변하는 투명도
		_clChat.slider.SetColor(m_color);
		_clChat.slider.upButton.SetColor(m_color);
		_clChat.slider.downButton.SetColor(m_color);
			_btSize.SetColor(m_color);
		
	}

	public void SetHideControl(bool _bHide)
	{
		_clChat.slider.Hide(_bHide);
		_clChat.slider.upButton.Hide(_bHide);
		_clChat.slider.downButton.Hide(_bHide);
		_btSize.Hide(_bHide);
		_dtLine.Hide(_bHide);
		_bxBG.Hide(_bHide);
			
		// Hiding empties the label; showing again asks NrChatManager to re-push its saved system
		// text.
		if(_bHide)
		{
			ClearList();	
		}
		else
		{
			//보여지고 난 후 다시 처리
			NrTSingleton<NrChatManager>.Instance.ShowSystemText();
		}
	}

	public void ChatToolTipUpdate()
	{
		// Fires only while this window owns the tooltip, the pointer is still over a button, and
		// more than fToolTipMouseOverShowTime seconds have passed since mouse-over. Switching the
		// state to TOOLTIPSHOW keeps it from firing again on later frames.
		if(NrTSingleton<NrChatManager>.Instance.ToolTipParentWindowID == WindowID
		   && NrTSingleton<NrChatManager>.Instance.eMainChatToolTipState == NrChatManager.eTOOLTIP_STATE.eTOOLTIP_STATE_MOUSEOVER
		   && NrTSingleton<NrChatManager>.Instance.fToolTipMouseOverShowTime < Time.realtimeSinceStartup - NrTSingleton<NrChatManager>.Instance.fToolTipMouseTime)
		{
			Protocol_Tooltip.Show_Tooltip((G_ID)WindowID,NrTSingleton<NrChatManager>.Instance.ToolTipText);
			NrTSingleton<NrChatManager>.Instance.eMainChatToolTipState = NrChatManager.eTOOLTIP_STATE.eTOOLTIP_STATE_TOOLTIPSHOW;
		}
	}

	public void On_Mouse_Over(IUIObject a_oObject)
	{
		Button kObject = a_oObject as Button;
		if(kObject != null)
		{
			// Records the state, start time, text and owning window that ChatToolTipUpdate checks
			// each frame.
			NrTSingleton<NrChatManager>.Instance.eMainChatToolTipState = NrChatManager.eTOOLTIP_STATE.eTOOLTIP_STATE_MOUSEOVER;
			NrTSingleton<NrChatManager>.Instance.fToolTipMouseTime = Time.realtimeSinceStartup;
			NrTSingleton<NrChatManager>.Instance.ToolTipText = (string)kObject.Data;
			NrTSingleton<NrChatManager>.Instance.ToolTipParentWindowID = WindowID;
		}
	}
	
	public void On_Mouse_Out(IUIObject obj)
	{
		NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)G_ID.TOOLTIP_DLG);
		NrTSingleton<NrChatManager>.Instance.eMainChatToolTipState = NrChatManager.eTOOLTIP_STATE.eTOOLTIP_STATE_NORMAL;
	}

	
	public void ScrollListTo(float _Pos)
	{
		_clChat.ScrollListTo(_Pos);
	}
	
	public void ClearList()
	{
		_clChat.ClearList(true);
	}

	void MouseCheckScroll()
	{
		if(0.0f != Input.GetAxis("Mouse ScrollWheel"))
		{
			// 모바일 해상도에 맞춘 마우스 좌표
			float fPosX = (1.0f / GUICamera.width) * Input.mousePosition.x * GUICamera.width;
			float fPosY = (1.0f / GUICamera.height) * Input.mousePosition.y * GUICamera.height;
			
			Vector2 mousePos;
			{
				// Unity reports mouse y from the bottom, so it is flipped against the camera
				// height before the test against the window rectangle.
				mousePos = new Vector2(fPosX , GUICamera.height - fPosY);
			}
			
			float width = GetSize().x;
			float height = GetSize().y;
			float posx = GetLocation().x;
			float posy = GetLocationY();

			Rect kRect = new Rect(posx, posy, width, height);
			
			// 영역 안에 있으면 
			if(kRect.Contains(mousePos))
			{
				// These flags stay set only while the wheel moves over the window, and they are
				// cleared on any frame with no wheel input.
				_clChat.overList = true;
				UIManager.instance.MouseWhell = true;
			}		
		}
		else
		{
			UIManager.instance.MouseWhell = false;
			_clChat.overList = false;
		}
	}
}
