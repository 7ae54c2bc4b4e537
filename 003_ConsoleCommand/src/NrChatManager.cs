/*
 * Keeps the chat state for the client in one singleton: three bounded message queues (normal,
 * guild-side and system, each trimmed to 40), the current and previous message, a list of blocked
 * users and the chat commands typed after a slash. Server chat packets go through
 * Set_Chatting_Data, which filters and formats names and text, then SetText writes them to the HUD
 * chat label and the main chat dialog, and SaveTabIndexText stores them. Chat window heights come
 * from a screen-size tier and a size level kept per window. The selected tab and the
 * system-message limit are read from and written to PlayerPrefs on every access. A pending warp is
 * stored by MobileWarpDataSet and sent once by MobileUpdatePortalWarp.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Teldetec.Framework.Stage;
using static Plugin_Item;
using Protocol.Plugin.Define;



public class NrChatManager:NrTSingleton<NrChatManager>
{
	//PC인 경우 채팅 로그는 최대 40줄까지. 리스트창의 swip 기능도 체크해야 변경할 수 있는 숫자임.
	//손으로 직접 기록했던 부분을 프로퍼티화했음.
	private const int MAX_CHAT_COUNT = 40;
	/// <summary>
	/// Cap used by every queue trim in this class and as the count requested by GetGuildChatList,
	/// so all logs stay at 40 entries at most.
	/// </summary>
	private int MaxContainer
	{
		get{ return MAX_CHAT_COUNT;}
	}
	
	public enum eTOOLTIP_STATE
	{
		eTOOLTIP_STATE_NORMAL		= 0,
		eTOOLTIP_STATE_MOUSEOVER	= 1,
		eTOOLTIP_STATE_TOOLTIPSHOW	= 2,
	}
	public float fToolTipMouseTime;
	public eTOOLTIP_STATE eMainChatToolTipState;
	public float fToolTipMouseOverShowTime;
	public int ToolTipParentWindowID = 0;
	public string ToolTipText = string.Empty;


	/// <summary>
	/// ChatMacrouSet is a bitmask with one bit per macro slot, and ChatMacroNumber maps slot index
	/// 0..7 to its bit, e.g. index 2 -&gt; 4.
	/// </summary>
	public int ChatMacrouSet;
	public int[] ChatMacroNumber = {1, 2, 4, 8, 16, 32, 64, 128};
	
	public static int		MaxChatDlgSizeNum = 6;
	/// <summary>
	/// One entry per screen tier 0..5, filled in the constructor; ChatMaxSize bounds the size level
	/// and m_DlgSizeMode picks which height row is used.
	/// </summary>
	ChatDlgSize[] m_MainChatDlgSize = new ChatDlgSize[MaxChatDlgSizeNum];
	ChatDlgSize[] m_SystemChatDlgSize = new ChatDlgSize[MaxChatDlgSizeNum];
	
	/// <summary>
	/// Minimum width/height for each tier index; a screen must meet both values of an index to
	/// reach that tier.
	/// </summary>
	int[] m_naWidth   =	{1012,1024,1024,1280,1280,1680};
	int[] m_naHeight  = {540, 600, 768, 700, 960, 900};

	//통합 채팅창 크기를 한번에 변경할 수 있도록 수정하기 위한 기본 높이 관련 변수.
	int  m_MainChatSizeLevel       = 2;
	/// <summary>
	/// Heights read as indentY, indexed by m_MainChatSizeLevel (0..2); the row is chosen by the
	/// tier's size mode.
	/// </summary>
	int[] m_MainChatSmallSize      = {00,40,95};
	int[] m_MainChatMediumSize     = {40,95,195};
	int[] m_MainChatLargeSize      = {95,195,318};
	
	int  m_systemSizeLevel         = 1;
	/// <summary>
	/// System window height rows have only two entries, matching the system tiers' ChatMaxSize of
	/// 1, so m_systemSizeLevel stays 0..1.
	/// </summary>
	int[] m_systemChatSmallSize    = {00,19};
	int[] m_systemChatMediumSize   = {19,89};

	/// <summary>
	/// Maps a command code to a ChatCommandDelegate stored as object; Dispatch casts it back before
	/// calling.
	/// </summary>
	private Hashtable HashChatCommand = new Hashtable();
	
	/// <summary>
	/// IsShowByTab indexes m_ShowChat by tab value and CHAT_SHOW by message type value, then ANDs
	/// the two to decide visibility.
	/// </summary>
	private int[] m_ShowChat = new int[8];
	public int[] CHAT_SHOW = {1, 2, 4, 8, 16};
	
	/// <summary>
	/// Blocked users keyed by character id; AddChatBlockInfo and DelChatBlockInfo ignore duplicates
	/// and missing keys.
	/// </summary>
	Dictionary<long,CHAT_USER_BLOCK_INFO> m_DyBlockInfoList;
	
	public static Queue<string> m_queNOTI_Msg = new Queue<string>();	
	
	/// <summary>
	/// Holds guild, system popup, notice and new-guild alarm messages, as routed by
	/// SaveTabIndexText.
	/// </summary>
	Queue<MainChatMsgData> m_GUILD_MainChatMsgData       = new Queue<MainChatMsgData>();
	Queue<MainChatMsgData> m_SystemChatMsgData			 = new Queue<MainChatMsgData>();
	
	/// <summary>
	/// Static, so every instance shares them; SaveTabIndexText and SetCurChatData shift current
	/// into previous before storing the new one.
	/// </summary>
	public static MainChatMsgData		m_PreChatMsg		 = null;
	public static MainChatMsgData		m_CurChatMsg		 = null;
	/// <summary>
	/// Holds normal, world and alarm messages; static and trimmed to 40 like the other queues.
	/// </summary>
	public static Queue<MainChatMsgData>	m_NORMAL_MainChatMsgData	 = new Queue<MainChatMsgData>();
	
	/// <summary>
	/// Scratch slot that ShowSystemText overwrites with each message it loads.
	/// </summary>
	MainChatMsgData m_MainChatMsgShow = new MainChatMsgData();
	
	/// <summary>
	/// Builds both tier tables before anything reads them, then creates the block dictionary and
	/// warp data (MobileUpdatePortalWarp returns early on null warp data) and registers the chat
	/// commands.
	/// </summary>
	private NrChatManager ()
	{
		//채팅창 사이즈 관련 수치 세팅.
		m_MainChatDlgSize[0]	 = new ChatDlgSize(m_naWidth[0],m_naHeight[0],1,ChatDlgSize.SizeMode.eSMALLSIZE);        
		// Main tier 0 allows level 1 at most, tiers 1..5 allow level 2; the size mode goes from
		// small to large as the tier grows.
		m_MainChatDlgSize[1]	 = new ChatDlgSize(m_naWidth[1],m_naHeight[1],2,ChatDlgSize.SizeMode.eSMALLSIZE);        
		m_MainChatDlgSize[2]	 = new ChatDlgSize(m_naWidth[2],m_naHeight[2],2,ChatDlgSize.SizeMode.eMEDIUMSIZE);      
		m_MainChatDlgSize[3]	 = new ChatDlgSize(m_naWidth[3],m_naHeight[3],2,ChatDlgSize.SizeMode.eMEDIUMSIZE);      
		m_MainChatDlgSize[4]	 = new ChatDlgSize(m_naWidth[4],m_naHeight[4],2,ChatDlgSize.SizeMode.eLARGESIZE);       
		m_MainChatDlgSize[5]	 = new ChatDlgSize(m_naWidth[5],m_naHeight[5],2,ChatDlgSize.SizeMode.eLARGESIZE);       
		                                                                                               
		// Every system tier allows level 1 at most; tier 3 uses the small row while tiers 2, 4 and
		// 5 use the medium row.
		m_SystemChatDlgSize[0]	 = new ChatDlgSize(m_naWidth[0],m_naHeight[0],1,ChatDlgSize.SizeMode.eSMALLSIZE); 
		m_SystemChatDlgSize[1]	 = new ChatDlgSize(m_naWidth[1],m_naHeight[1],1,ChatDlgSize.SizeMode.eSMALLSIZE); 
		m_SystemChatDlgSize[2]	 = new ChatDlgSize(m_naWidth[2],m_naHeight[2],1,ChatDlgSize.SizeMode.eMEDIUMSIZE); 
		m_SystemChatDlgSize[3]	 = new ChatDlgSize(m_naWidth[3],m_naHeight[3],1,ChatDlgSize.SizeMode.eSMALLSIZE); 
		m_SystemChatDlgSize[4]	 = new ChatDlgSize(m_naWidth[4],m_naHeight[4],1,ChatDlgSize.SizeMode.eMEDIUMSIZE); 
		m_SystemChatDlgSize[5]	 = new ChatDlgSize(m_naWidth[5],m_naHeight[5],1,ChatDlgSize.SizeMode.eMEDIUMSIZE); 
		                                                                                               

		m_DyBlockInfoList = new Dictionary<long, CHAT_USER_BLOCK_INFO>();
		WarpData = new NrMobilechatingWarpData();
		RegistChatCommand();
	}
	~NrChatManager ()
	{

	}
	
	/// <summary>
	/// 상황별 다른 결과를 받아오는 사이즈에 대한 수정으로 PlayerPrefs로 채팅창 사이즈 보관 기능 삭제
	/// </summary>
	public void Clear()
	{
		//길드 채팅을 제거한 이후에 접속한 다른 사용자와 보이는 채팅 표시 내역이 다른 버그 수정.
		m_NORMAL_MainChatMsgData.Clear();
		// Guild-side state is cleared too, which also resets the saved tab to normal.
		GuildChatClear();
	}
	/// <summary>
	/// 길드 채팅 관련 방 나가기, 로그인 아웃 하는 경우 클리어 함.
	/// </summary>
	public void GuildChatClear()
	{
		// Assigning m_SelectTab writes the tab into PlayerPrefs.
		m_SelectTab = CHAT_TYPE.CHAT_TYPE_NORMAL;
		IsGuildChatLoad = false;
		m_GUILD_MainChatMsgData.Clear();
	}
	/// <summary>
	/// 사이즈에 대한 수정으로 PlayerPrefs로 채팅창 사이즈 보관 기능 삭제
	/// </summary>
	public int GetscreenSizeIndex(float screenwidth, float screenheight)
	{
		// Walks from the largest tier down and returns the first one whose thresholds the screen
		// meets. Index 0 is the fallback and is never tested. Example: 1280x720 fails tier 5 (1680
		// wide) and tier 4 (height 960), then meets tier 3 (1280, 700) and returns 3.
		for( int i = 5; i > 0; --i)
		{
			// Sizes are truncated to int before comparing, so 1279.9 counts as 1279.
			if((int)screenwidth >= m_naWidth[i] && (int)screenheight >= m_naHeight[i])
			{
				return i;			
			}
		}
		return 0;
	}
	
	//메인 채팅창 크기 변경
	//IndentY : 기본 사이즈(기존) / IndentX : Margin 관련 => MobileMotionResize, MobileMotionChangeSize, UpdateMainChatDlg
	public void GetMainChangeSize(float l_fscreenwidth, float l_fscreenheight, ref int indentY, ref int indentX, ref int FontSize)
	{
		// The clamp below writes back into m_MainChatSizeLevel, so a small screen also lowers the
		// level kept for later calls. Example: tier 0 with level 2 clamps to 1, mode small, so
		// indentY = m_MainChatSmallSize[1] = 40.
		int screensizeIndex = GetscreenSizeIndex(l_fscreenwidth, l_fscreenheight);
		FontSize = 15;
		indentX = 0;
		
		if(m_MainChatSizeLevel > m_MainChatDlgSize[screensizeIndex].ChatMaxSize)
		{
			m_MainChatSizeLevel = m_MainChatDlgSize[screensizeIndex].ChatMaxSize;
		}
		// The margin depends only on width, not on the tier; 1680 and wider gives indentX 100.
		if(l_fscreenwidth >= 1680)
		{
			indentX = 100;
		}

		switch( m_MainChatDlgSize[screensizeIndex].m_DlgSizeMode )
		{	
			case ChatDlgSize.SizeMode.eSMALLSIZE:
			{
				indentY = m_MainChatSmallSize[m_MainChatSizeLevel];
			}
			break;
			case ChatDlgSize.SizeMode.eMEDIUMSIZE:
			{
				indentY = m_MainChatMediumSize[m_MainChatSizeLevel];
			}
			break;
			case ChatDlgSize.SizeMode.eLARGESIZE:
			{
				indentY = m_MainChatLargeSize[m_MainChatSizeLevel];
				// The larger font applies only to the top tier, not to tier 4, which shares the
				// large mode.
				if(screensizeIndex == 5)
				{
					FontSize = 17;
				}
			}
			break;
		}
	}
	
	//시스템 채팅창 크기 변경
	//IndentY : 기본 사이즈(기존) / IndentX : Margin 관련 => MobileMotionResize, MobileMotionChangeSize, UpdateMainChatDlg
	public void GetSystemChangeSize(float l_screenwidth, float l_screenheight, ref int indentY, ref int indentX, ref int FontSize)
	{
		int screensizeIndex = GetscreenSizeIndex(l_screenwidth,l_screenheight);
		FontSize = 15;
		indentX = 0;
		
		// Same clamp as the main window, against the system tier table and m_systemSizeLevel.
		if(m_systemSizeLevel > m_SystemChatDlgSize[screensizeIndex].ChatMaxSize)
		{
			m_systemSizeLevel = m_SystemChatDlgSize[screensizeIndex].ChatMaxSize;
		}
		if(l_screenwidth >= 1680)
		{
			indentX = 100;
		}
		switch( m_SystemChatDlgSize[screensizeIndex].m_DlgSizeMode )
		{	
			case ChatDlgSize.SizeMode.eSMALLSIZE:
			{
				indentY = m_systemChatSmallSize[m_systemSizeLevel];
			}
			break;
			case ChatDlgSize.SizeMode.eMEDIUMSIZE:
			{
				indentY = m_systemChatMediumSize[m_systemSizeLevel];
				if(screensizeIndex == 5)
				{
					FontSize = 17;
				}
			}
			break;
			// No system tier is set to large mode, and this branch leaves indentY at the value the
			// caller passed in.
			case ChatDlgSize.SizeMode.eLARGESIZE:
			{
			}
			break;
		}
	}
	
	/// <summary>
	/// The follow-character window only gets the width margin and the base font size; it has no
	/// height level.
	/// </summary>
	public void GetFollowCharChangeSize(float l_screenwidth, float l_screenheight, ref int indentX, ref int FontSize)
	{
		FontSize = 15;
		indentX = 0;
		
		if(l_screenwidth >= 1680)
		{
			indentX = 100;
		}
	}
	/// <summary>
	/// No range check here; GetMainChangeSize clamps a level above the tier maximum the next time
	/// it runs.
	/// </summary>
	public void SetMainChatSizeLevel(int _sizeLevel)
	{
		m_MainChatSizeLevel = _sizeLevel;
	}
	public void SetsystemChatSizeLevel(int _sizeLevel)
	{
		m_systemSizeLevel = _sizeLevel;
	}
	/// <summary>
	/// Cycles the level up and wraps to 0 past the tier maximum. Example: tier 3 (max 2) at level 2
	/// goes to 3, which is past the max, so it becomes 0.
	/// </summary>
	public void MainChatClickLevelSize(float screenwidth, float screenheight)
	{
		int screensizeIndex = GetscreenSizeIndex(screenwidth,screenheight);
		m_MainChatSizeLevel++;
		if(m_MainChatSizeLevel > m_MainChatDlgSize[screensizeIndex].ChatMaxSize)
		{
			m_MainChatSizeLevel = 0;
		}
	}
	public void SystemChatClickLevelSize(float screenwidth, float screenheight)
	{
		int screensizeIndex = GetscreenSizeIndex(screenwidth,screenheight);
		m_systemSizeLevel++;
		if(m_systemSizeLevel > m_SystemChatDlgSize[screensizeIndex].ChatMaxSize)
		{
			m_systemSizeLevel = 0;
		}
	}
	
	public enum ChatBlakType : byte
	{
		eNORMALMSG	= 0,
		eBLOCKMSG	= 1,
	}
	
	/// <summary>
	/// Raw block status; a value of 1 (eBLOCKMSG) makes ReceivePushText replace incoming text and
	/// IsBlockMsg return true.
	/// </summary>
	byte m_i8BlockStatus = 0;
	public void SetBlockChat(byte i8BlockStatus)
	{
		m_i8BlockStatus = i8BlockStatus;		
	}
	
	public byte GetBlockChat()
	{
		return m_i8BlockStatus;
	}
	
	public bool IsBlockMsg()
	{
		if(m_i8BlockStatus == (byte)ChatBlakType.eBLOCKMSG)
			return true;
				
		return false;
	}

	/// <summary>
	/// Stores a system-window line with an empty item link, then drops the oldest entries until 40
	/// remain.
	/// </summary>
	public void SeveSystemText(string name, string color, string Text)
	{
		GameItem     emptyItem = new GameItem();
		MainChatMsgData data = new MainChatMsgData(CHAT_TYPE.CHAT_TYPE_NORMAL, name, color, Text, emptyItem);
		m_SystemChatMsgData.Enqueue(data);
		while (m_SystemChatMsgData.Count > MaxContainer)
		{
			m_SystemChatMsgData.Dequeue();
		}
	}
	public void SeveSystemText(string name, string Text)
	{
		GameItem     emptyItem = new GameItem();
		MainChatMsgData data = new MainChatMsgData(CHAT_TYPE.CHAT_TYPE_NORMAL, name, string.Empty, Text, emptyItem);
		m_SystemChatMsgData.Enqueue(data);
		while (m_SystemChatMsgData.Count > MaxContainer)
		{
			m_SystemChatMsgData.Dequeue();
		}
	}
	/// <summary>
	/// Appends to strChangeName every character outside [ ] pairs; the target is not cleared first,
	/// so existing content is kept. A ] ends skipping even without a matching [. Example: "[x]Bob"
	/// appends "Bob".
	/// </summary>
	public void ColorClearText(ref string strChangeName, string name)
	{
		bool colorText = false;
		
		for(int i = 0; name.Length > i;i++)
		{
			if(name[i].CompareTo( TKString.StringChar("[")[0] ) == 0)
				colorText = true ;
			else if(name[i].CompareTo( TKString.StringChar("]")[0] ) == 0)
				colorText = false ;
			else
			{
				if(colorText == false)
					strChangeName = strChangeName + name[i];
			}
		}
		
	}
	
	/// <summary>
	/// Rebuilds the system dialog list from the stored log and returns quietly when the form is not
	/// open.
	/// </summary>
	public void ShowSystemText()
	{
		SystemChatDlg form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.SYS_MSG_DLG) as SystemChatDlg;
		if (form == null) return;
		form.ClearList();
		// The loop dequeues from a snapshot so the stored log keeps all its entries.
		Queue<MainChatMsgData> qCopyChatMsg = new Queue<MainChatMsgData>(m_SystemChatMsgData.ToArray());
		while(qCopyChatMsg.Count > 0)
		{
			m_MainChatMsgShow = qCopyChatMsg.Dequeue();
			form.LoadPushMsg(m_MainChatMsgShow.name, m_MainChatMsgShow.msg, m_MainChatMsgShow.color);
		}
		form.ScrollListTo(1.0f);
	}
	
	/// <summary>
	/// 길드 채팅을 제거했지만 기획 서랍에서 나온것같은 분위기라 혹시 몰라 코드를 유지 시킴.
	/// </summary>
	public bool IsGuildChatLoad = false;
	/// <summary>
	/// Requests the guild chat history once: it needs an existing guild and a clear IsGuildChatLoad
	/// flag, which only GuildChatClear resets.
	/// </summary>
	public void GetGuildChatList()
	{
		if(!NrTSingleton<NewGuildManager>.Instance.IsExistGuild())
			return;
		
		if(IsGuildChatLoad) 
			return;
		
		IsGuildChatLoad = true;
		
		PROTOCOL.GS_NEWGUILD_CHAT_GET_REQ request = new PROTOCOL.GS_NEWGUILD_CHAT_GET_REQ();
		request.i32ChatCnt = NrChatManager.MAX_CHAT_COUNT;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_CHAT_GET_REQ, request);
	}
	
	/// <summary>
	/// Uses the default dialog color for the type (GetChatDlgColor) before storing.
	/// </summary>
	public void SaveTabIndexText(string _name,CHAT_TYPE _type, string _text, GameItem _linkItem)
	{
		SaveTabIndexText(_name,GetChatDlgColor(_type),_type,_text,_linkItem);
	}
	public void SaveTabIndexText(string name,string color, CHAT_TYPE type, string Text, GameItem _linkItem)
	{
		MainChatMsgData data = new MainChatMsgData(type, name, color, Text,_linkItem);
		// Types that match no case here, such as the error type, are not queued, but still become
		// the current message below.
		switch(type)
		{
			case CHAT_TYPE.CHAT_TYPE_NORMAL:
			case CHAT_TYPE.CHAT_TYPE_WORLD:
			case CHAT_TYPE.CHAT_TYPE_ALARM:
			{
				m_NORMAL_MainChatMsgData.Enqueue(data);
				while(m_NORMAL_MainChatMsgData.Count > MaxContainer)
				{
					m_NORMAL_MainChatMsgData.Dequeue();
				}
			}
			break;
			case CHAT_TYPE.CHAT_TYPE_GUILD:
			case CHAT_TYPE.CHAT_TYPE_SYSTEMPOPUP:
			case CHAT_TYPE.CHAT_TYPE_NOTICE:
			case CHAT_TYPE.CHAT_TYPE_NEWGUILD_ALARM:
			{
				m_GUILD_MainChatMsgData.Enqueue(data);
				
				while(m_GUILD_MainChatMsgData.Count > MaxContainer)
				{	
					m_GUILD_MainChatMsgData.Dequeue();
				}
			}
			break;
		}		
		
		// 가장 최근에 받은 채팅 정보를 저장한다.
		m_PreChatMsg = m_CurChatMsg;
		// Updated for every type, including ones not queued above.
		m_CurChatMsg = data;
	}
	
	
	/// <summary>
	/// World and error messages show on any tab. For the rest, the tab's bitmask must share a bit
	/// with the type's CHAT_SHOW bit, so a tab value of 8 or more or a type value of 5 or more is
	/// out of the arrays' range.
	/// </summary>
	public bool IsShowByTab(CHAT_TYPE tap, CHAT_TYPE msgtype)
	{
		if(msgtype == CHAT_TYPE.CHAT_TYPE_WORLD || msgtype == CHAT_TYPE.CHAT_TYPE_ERROR)
		{
		    return true;
		}

		if((m_ShowChat[(int)tap] & CHAT_SHOW[(int)msgtype]) != 0)
		    return true;
		else
		    return false;
	}
	
	
	public void ShowPushNotiText(string Msg)
	{
		ShowPushText(Msg,(byte)CHAT_TYPE.CHAT_TYPE_ALARM,0,NrTSingleton<NrChatManager>.Instance.GetChatDlgColor(CHAT_TYPE.CHAT_TYPE_ALARM),null);
	}	
	
	public void ShowGuildPushNotiText(string msg)
	{
		ShowPushText(msg,(byte)CHAT_TYPE.CHAT_TYPE_NEWGUILD_ALARM,0,NrTSingleton<NrChatManager>.Instance.GetChatDlgColor(CHAT_TYPE.CHAT_TYPE_ALARM),null);
	}
	
	/// <summary>
	/// Joins the parts with a trailing space after each, e.g. {"a","b"} becomes "a b ", then shows
	/// them as an alarm.
	/// </summary>
	public void ShowPushNotiText(string[] Msg)
	{
		StringBuilder strText = new StringBuilder(512);
		for(int i=0; i < Msg.Length; ++i)
		{
		    strText.AppendFormat("{0} ", Msg[i]);
		}
		ShowPushText(strText.ToString(),(byte)CHAT_TYPE.CHAT_TYPE_ALARM,0,NrTSingleton<NrChatManager>.Instance.GetChatDlgColor(CHAT_TYPE.CHAT_TYPE_ALARM),null);
	}
	
	public Queue<string> m_queRecvPushMsg = new Queue<string>();
	
/// <summary>
/// 즉시 방송 중복 루틴 줄임
/// </summary>
/// <param name="Msg">Message.</param>
/// <param name="type">Type.</param>
/// <param name="RoomUnique">Room unique.</param>
/// <param name="color">Color.</param>
/// <param name="LinkItem">Link item.</param>
	public void ShowPushText(string Msg, byte type, long RoomUnique, string color, GameItem LinkItem)
	{
		// Locally typed text is shown only in the character-select or territory scene, after the
		// main frame has finished showing, and only when local character 1 exists.
		if(!Scene.IsCurScene(Scene.Type.CHARACTERSELECT) && !Scene.IsCurScene(Scene.Type.TERRITORY))
			return;
		
		if(UnityForms.ShowFormBehaviour.mainFrameShowEnd == false)
		{
		    return;
		}

		NrCharUser pMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
		if(pMyChar == null)
			return;
		
		// The message is copied into a 100-char buffer only to test its first character; a leading
		// slash sends it to Dispatch, so it is neither shown nor stored.
		char[] m = TKString.StringChar("/");
		char[] _Text = new char[100] ;

		TKMarshal.StringChar(Msg,ref _Text) ;
	
		if(m[0].CompareTo(_Text[0]) == 0)
		{
			Dispatch(Msg, LinkItem);			
			return;						
		}
		// Filtering runs after the slash check, so command text reaches Dispatch unfiltered.
		Msg = NrTSingleton<NrChatManager>.Instance.ReservedWordText(Msg);
		switch( (CHAT_TYPE) type )
		{
		    // System popups typed locally are neither shown nor stored.
		    case CHAT_TYPE.CHAT_TYPE_SYSTEMPOPUP:
				break;
		    case CHAT_TYPE.CHAT_TYPE_ALARM:
		    case CHAT_TYPE.CHAT_TYPE_NEWGUILD_ALARM:
		    {
				MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
				if(dlg != null)
				{
					// With the dialog open, the text is shown only if its common tab is the
					// selected one; without the dialog it goes to the HUD as a normal message.
					// Either way it is stored below.
					if(NrTSingleton<NrChatManager>.Instance.m_SelectTab == GetCommonTabType((CHAT_TYPE)type))
					{
						if(pMyChar != null)
						{
							SetText((CHAT_TYPE)type, NrTSingleton<TableText>.Instance.GetTextByInterface("3077"), Msg, color, LinkItem);
							pMyChar.MakeChatText(Msg,(CHAT_TYPE)type,true);
						}
					}
				}else{
					SetText(CHAT_TYPE.CHAT_TYPE_NORMAL, NrTSingleton<TableText>.Instance.GetTextByInterface("3077"), Msg, color, LinkItem);
					pMyChar.MakeChatText(Msg,(CHAT_TYPE)type,true);
				}
				SaveTabIndexText(NrTSingleton<TableText>.Instance.GetTextByInterface("3077"), color, (CHAT_TYPE)type, Msg, LinkItem);
		     }
		     break;
		     default:
		     {
				MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
				if(dlg != null)
				{
					if(NrTSingleton<NrChatManager>.Instance.m_SelectTab == GetCommonTabType((CHAT_TYPE)type))
					{
						if(pMyChar != null)
						{
							// Non-alarm types use the player's own job and name as the sender.
							SetText((CHAT_TYPE)type, NrTSingleton<MGMGManager>.Instance.GetMyJobAndCharName(true), Msg, color, LinkItem);
							pMyChar.MakeChatText(Msg,(CHAT_TYPE)type,true);
						}
					}
				}else{
					SetText(CHAT_TYPE.CHAT_TYPE_NORMAL, NrTSingleton<MGMGManager>.Instance.GetMyJobAndCharName(true), Msg, color, LinkItem);
					pMyChar.MakeChatText(Msg,(CHAT_TYPE)type,true);
				}
				SaveTabIndexText(NrTSingleton<MGMGManager>.Instance.GetMyJobAndCharName(true), color, (CHAT_TYPE)type, Msg, LinkItem);
		     }
		     break;
		}
	}

	/// <summary>
	/// 받은 즉시 방송을 정리함.
	/// </summary>
	/// <param name="strName">String name.</param>
	/// <param name="strText">String text.</param>
	/// <param name="type">Type.</param>
	/// <param name="Color">Color.</param>
	/// <param name="roomUnique">Room unique.</param>
	/// <param name="LinkItem">Link item.</param>
	public void ReceivePushText(string strName, string strText, byte type, short Color, long roomUnique, GameItem LinkItem)
	{
		// When chat is blocked, the incoming name, text and color are all replaced, and the
		// message goes to the currently selected tab instead of its own type.
		bool isBlockChat = false;
		strText = ReservedWordText(strText);
		
		if(m_i8BlockStatus == (byte)ChatBlakType.eBLOCKMSG)
		{
			strName = NrTSingleton<TableText>.Instance.GetTextByInterface("3077");
			strText = NrTSingleton<TableText>.Instance.GetTextByInterface("3098");
			Color = 1501;
			
			isBlockChat = true;
		}
		
		// The link item is stored globally before the dialog check, so it changes even when
		// nothing is shown.
		UIManager.instance.LinkItem = LinkItem;
		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
		// If the main chat dialog is not open, the message is neither shown nor stored.
		if(dlg != null)
		{
			NrCharUser pMyChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			bool isMyPushMsg = false;

			if (null != pMyChar)
			{
				string myName = pMyChar.Get_Name();

				// Messages from the player are shown under the plain name; anyone else's name is
				// wrapped in the "{@P...}" marker both for display and in the stored log.
				if (!string.IsNullOrEmpty(myName) && strName.Equals(myName) == true)
				{
					//다른 탭을 보고 있는 상황에서 채팅 블락 되어도 탭 선택 메시지가 전송되지 않은 문제 있음.아래 ForceChatTab 함부로 바꾸면 UI변화 있을 수 있을성 싶어서 조건 걸어둠.
					if (isBlockChat)
					{
						MainChatMsgData data = new MainChatMsgData();
						data.name = strName;
						data.msg = strText;
						data.color = Color.ToString();
						data.linkItem = LinkItem;
						data.type = dlg.GetSelectTab();
						dlg.SelectTabSetText(dlg.GetSelectTab(),data);
						SaveTabIndexText(strName, Color.ToString(), dlg.GetSelectTab(), strText, LinkItem);
					}
					else
					{
						dlg.PushMsg( (CHAT_TYPE)type ,strName , strText);
						SaveTabIndexText(strName, Color.ToString(), (CHAT_TYPE)type, strText, LinkItem);
					}

					isMyPushMsg = true;
				}
			}

			if (false == isMyPushMsg)
			{
				if (isBlockChat)
				{
					MainChatMsgData data = new MainChatMsgData();
					data.name = strName;
					data.msg = strText;
					data.color = Color.ToString();
					data.linkItem = LinkItem;
					data.type = dlg.GetSelectTab();
					dlg.SelectTabSetText(dlg.GetSelectTab(),data);
					SaveTabIndexText(strName, Color.ToString(), dlg.GetSelectTab(), strText, LinkItem);
				}
				else
				{
					dlg.PushMsg( (CHAT_TYPE)type ,"{@P"	+strName +"}", strText);
					SaveTabIndexText("{@P"	+strName +"}", Color.ToString(), (CHAT_TYPE)type, strText, LinkItem);
				}
			} //if (false == isMyPushMsg)
		}
	}

	/// <summary>
	/// 캐릭터 채팅 말풍선 색상 관련 접근 함수. 올라 가는 내용이 달라서 분리함.
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
		
	public string GetCharHeadUpColor(CHAT_TYPE type)
	{
		// Speech-bubble color code by type; any type not listed keeps the default code.
		string strColor = "1203";
		switch(type)
		{	  
		case CHAT_TYPE.CHAT_TYPE_GUILD:						strColor = "1304";						break;
		case CHAT_TYPE.CHAT_TYPE_WORLD:
		case CHAT_TYPE.CHAT_TYPE_ERROR:						strColor = "1306";						break;		
		}
		return strColor;
	}		
	
	
	/// <summary>
	/// 메인창/시스템창 채팅 메시지 색상
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public string GetChatDlgColor(CHAT_TYPE type)
	{
		// Dialog text color code by type; the alarm color is also used by the push notice methods
		// for the new-guild alarm.
		string strColor = "1101";
		switch(type)
		{	  
		case CHAT_TYPE.CHAT_TYPE_NORMAL:					strColor = "1101";						break;
		case CHAT_TYPE.CHAT_TYPE_GUILD:						strColor = "1105";						break;
		case CHAT_TYPE.CHAT_TYPE_SYSTEMPOPUP:	
		case CHAT_TYPE.CHAT_TYPE_NOTICE:					strColor = "1107";						break;
		case CHAT_TYPE.CHAT_TYPE_WORLD:
		case CHAT_TYPE.CHAT_TYPE_ERROR:						strColor = "1306";						break;		
		case CHAT_TYPE.CHAT_TYPE_ALARM:
		case CHAT_TYPE.CHAT_TYPE_NEWGUILD_ALARM:			strColor = "1107";						break;
		default:break;			
		}
		return strColor;
	}
	
	/// <summary>
	/// Only the normal and guild tabs have an explanation text; other types get an empty string.
	/// </summary>
	public string GetChangeTabExplain(CHAT_TYPE type)
	{
		string strExplain = string.Empty;
		switch(type)
		{
			case CHAT_TYPE.CHAT_TYPE_NORMAL:					strExplain = NrTSingleton<TableText>.Instance.GetTextByNotify("2098");		break;
			case CHAT_TYPE.CHAT_TYPE_GUILD:						strExplain = NrTSingleton<TableText>.Instance.GetTextByNotify("2099");		break;
			default: break;
		}
		
		return strExplain;
	}
	
	/// <summary>
	/// A nonzero result only shows the failure notice. On success the slot's bit is cleared, and
	/// the second notice shows once no bits remain. Example: set 6, index 1 gives 6 &amp; ~2 = 4,
	/// so no notice.
	/// </summary>
	public void MacroSetMain_UI_SystemMessage(int i32Result, int i32ChatMacroIndex)
	{
		if (0 != i32Result)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2280"));
		}
		else
		{
			NrTSingleton<NrChatManager>.Instance.ChatMacrouSet &= ~NrTSingleton<NrChatManager>.Instance.ChatMacroNumber[i32ChatMacroIndex];
			if (0 == NrTSingleton<NrChatManager>.Instance.ChatMacrouSet)
			{
				Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("483"));
			}
		}
	}
	
	/// <summary>
	/// Passing true hides the HUD, opens the main chat dialog and shows the move map. The
	/// follow-character window, if it exists, is hidden on true or resized to the GUI camera size
	/// on false.
	/// </summary>
	public void MobileMotionChangeSize(bool _bUpChangeSiz)
	{
		// <Dlg On>
		if (true == _bUpChangeSiz)
		{
			// HUD Dlg not render 
			NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.MAIN_HUD_DLG);
			// MAIN Chat Dlg Render
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);	
			// MoveMap Dlg open
			NrTSingleton<UnityForms.FormsManager>.Instance.ShowForm(G_ID.MOVEMAP_DLG);
		}
		// Follow Char Dlg
		if (true == NrTSingleton<UnityForms.FormsManager>.Instance.IsForm(G_ID.MAIN_UI_FOLLOW_CHAR))
		{
			// <Dlg Off>
			if ( true == _bUpChangeSiz )
			{
				NrTSingleton<UnityForms.FormsManager>.Instance.Hide(G_ID.MAIN_UI_FOLLOW_CHAR);
			}
			// <Dlg Sizing>
			else
			{
				Main_UI_FollowChar form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.MAIN_UI_FOLLOW_CHAR) as Main_UI_FollowChar;
				if (null != form)
				{
					form.ChangeSize(GUICamera.width, GUICamera.height);
				}
			}
		}
		// MAIN Chat Dlg Sizing
		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
		if (dlg == null)
			return;
		
		
	}

	/// <summary>
	/// Records a warp target and marks it pending; nothing is sent until MobileUpdatePortalWarp
	/// runs.
	/// </summary>
	public void MobileWarpDataSet(short _i16CastleID, byte _bySectionID, int _i32WarpSectionID)
	{
		WarpData.bWarp			= true;
		WarpData.i16CastleID	= _i16CastleID;
		WarpData.bySectionID	= _bySectionID;
		WarpData.i32WarpSectionID = _i32WarpSectionID;
	}
	
	/// <summary>
	/// WarpData값이 없을 경우 UI 키입력이 작동 안하는 오류로 함수명과 조건을 수정함.
	/// </summary>
	public void MobileUpdatePortalWarp()
	{			
		// Without warp data or a pending flag this returns before sending anything.
		if (null == WarpData)
			return;
			
		if (false == WarpData.bWarp)
			return;
		
		if (WarpData.bWarp)
		{
			PROTOCOL.GAME.GS_WARP_REQ request			= new PROTOCOL.GAME.GS_WARP_REQ();
			request.m_shCastleID						= WarpData.i16CastleID;
			request.m_bySectionID						= WarpData.bySectionID;
			request.m_i32WarpSectionID					= WarpData.i32WarpSectionID;
			request._cid_following						= NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_nFollowCharCID;
			PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_WARP_REQ , request);					
		}
		// Clearing the flag makes each stored warp go out as exactly one request.
		WarpData.bWarp = false;
	}
	
	private NrMobilechatingWarpData WarpData;
	
	
	/// <summary>
	/// 채팅 명령어 등록
	/// </summary>
	private void RegistChatCommand()
	{
		// Keys here must match the codes BASE_CHATCMD_INFO returns, because Dispatch looks them up
		// by that code.
		ChatCommand_ADD("OPENCONSOLE", new ChatCommandDelegate(CHATCOMMAND_OPENCONSOLE));
	}
	
	public delegate void ChatCommandDelegate(string str, GameItem LinkItem);
	/// <summary>
	/// A key that is already present is ignored, so the first registration wins.
	/// </summary>
	private void ChatCommand_ADD(string CommandKey, object CHATCMMAND )
	{			
		if(HashChatCommand.ContainsKey(CommandKey) == true)
			return;
			
		HashChatCommand.Add(CommandKey, CHATCMMAND);
	}	
	
	/// <summary>
	/// 슬래시를 넣은 채팅 입력. ex) /openconsole
	/// </summary>
	/// <param name="Msg"></param>
	public void Dispatch(string Msg, GameItem LinkItem)
	{
		// Skips index 0 (the slash). Characters before the first space form the command word, and
		// everything after it forms the argument; later spaces stay in the argument. Example:
		// "/openconsole a b" gives "openconsole" and "a b".
		char tk = TKString.StringChar(" ")[0];
		bool change = false;
		
		string RemoveSlashText = string.Empty;
		string CommandText = string.Empty;			
		for(int i= 1; i < Msg.Length; ++i)
		{
			if(tk.CompareTo(Msg[i]) == 0 && change == false)
			{
				change = true;
			}
			else 
			{
				if(change == false)
					RemoveSlashText += Msg[i];
				if(change == true)
					CommandText += Msg[i] ;				
			}				
		}
		
		// Nothing runs if the word maps to an empty code or to a code with no registered handler.
		string code = BASE_CHATCMD_INFO.GetInstance().GetCode(RemoveSlashText);
		if( code != string.Empty && HashChatCommand.ContainsKey(code) == true)
		{
			// The stored object must be a ChatCommandDelegate, or this cast throws
			// InvalidCastException.
			NrChatManager.ChatCommandDelegate fuc = (NrChatManager.ChatCommandDelegate)HashChatCommand[code];
			if(fuc != null)
				fuc(CommandText, LinkItem);
		}
	}

	//콘솔 온
	private void CHATCOMMAND_OPENCONSOLE(string str, GameItem LinkItem)
	{
		ConsoleUI.Active(true);
	}

	//채팅 금지어, 치트키 필터 On/Off
	static bool m_ChatFilter = true;
	/// <summary>
	/// Static, so turning it off disables filtering in both ReservedWord methods for every caller.
	/// </summary>
	public static bool ChatFilter
	{
		get
		{
			return m_ChatFilter;
		}
		set
		{
			m_ChatFilter = value;
		}
	}
	//텍스트에서 금지단어/치트키를 치환
	public string ReservedWordText(string _InputText)
	{
		if(!ChatFilter)
			return _InputText;
		
		// Filters text received from chat through the reserved-word manager.
		string ReturnString = BASE_RESERVEDWORD_Manager.GetInstance().ReservedWordKey(_InputText);
		return ReturnString;
	}
	
	//하드코딩 시스템 메시지시스템에서 치트키 필터 정책
	
	public string ReservedWordTexFromNormalText(string _InputText)
	{
		if(!ChatFilter)
			return _InputText;
		
		// Uses the manager's normal-text variant, which Set_Chatting_Data uses for system popup
		// text.
		string ReturnString = BASE_RESERVEDWORD_Manager.GetInstance().ReservedWordKeyFromNormalText(_InputText);
		return ReturnString;	
	}
	
	//익명차단자 목록추가
	public void AddChatBlockInfo(CHAT_USER_BLOCK_INFO ChatBlockInfo)
	{
		
		// A character id already in the list is skipped, so the first entry stays.
		if(m_DyBlockInfoList.ContainsKey(ChatBlockInfo.i64CharID))
			return;
		m_DyBlockInfoList.Add(ChatBlockInfo.i64CharID, ChatBlockInfo);
	}
	
	//익명차단자 목록제거
	public void DelChatBlockInfo(long i64CID)
	{
		if(!m_DyBlockInfoList.ContainsKey(i64CID))
			return;
		
		// Removing an id that is not present does nothing.
		m_DyBlockInfoList.Remove(i64CID);
	}
	
	//익명 차단자 목록 가져오기
	public Dictionary<long, CHAT_USER_BLOCK_INFO> GetChatBlockInfo()
	{ return m_DyBlockInfoList; }
	
	/// <summary>
	/// Returns false while the console is active, leaving the field untouched. Otherwise it trims
	/// the field, strips the [#...] and {&amp;...} patterns in place, and returns true.
	/// </summary>
	public bool IsInputText( UnityForms.TextField a_ftText )
	{
		//콘솔 O키 입력시 돌아오지 않는 오류 수정. 콘솔 비활성시 바로 리턴하는 조건으로 우선 수정 최후 변경조건 Cliicked_Input_OK주의(채팅창에 엔터키에 대한 키보드 커맨드 처리 있음)
		if( Teldetec.Console.isActive )
		{
			return false;
		}
		char[] chr = new char[100] ;

		//1. 공백 제거
		//2. [#xxxxxxxxxx] 필터링
		//3. [&349] 캡처기능 차단
		a_ftText.Text = CheckNoUserString(a_ftText.Text.Trim());
		TKMarshal.StringChar(a_ftText.Text, ref chr) ;
		return true;
	}

	//[#xxxxxxxxx] 문자열 퍼런 인식 삭제.
	private string CheckNoUserString(string str)
	{
		// Removes every 11-character "[#" + 8 chars + "]" run. Replace drops all copies of the
		// matched text at once, and the loop resumes from the same position. Example:
		// "hi[#12345678]x" becomes "hix".
		int nFind=0;
		int nFindCloseKey=0;

		do
		{
			if(nFind >= str.Length)
		    {
		    	break;
			}

			nFind = str.IndexOf("[#", nFind);
			if(nFind != -1)
			{
				// Checks the length first so that reading index nFind+10 stays inside the string.
				if((nFind+11) <= str.Length && string.Compare(str,nFind , "[#", 0, 2) == 0 && str[nFind+10] == ']')
				{
					string szCmp = str.Substring(nFind, 11);
					str = str.Replace(szCmp, string.Empty);
				}
				// The search moves past the found position only when nothing was removed there.
				// Removals shrink the string, so the check at the top ends the loop once the
				// position passes the end.
				else
					++nFind;
			}
		} while(nFind != -1);

		//[&349]
		nFind = 0;
		nFindCloseKey = 0;
		do
		{
			if(nFind >= str.Length)
			{
				break;
			}
				
			// Removes "{&" up to the next "}", e.g. "a{&349}b" becomes "ab". Without a closing
			// brace, the search moves one character on and continues.
			nFind = str.IndexOf("{&", nFind);
			if(nFind != -1)
			{
				nFindCloseKey = str.IndexOf('}' , nFind);
				if(nFindCloseKey != -1	&&(	(nFindCloseKey+1) <= str.Length && string.Compare(str,nFind , "{&", 0, 2) == 0
					&& str[nFindCloseKey] == '}'))
				{
					string szCmp =  str.Substring(nFind, nFindCloseKey-nFind+1);
					str = str.Replace(szCmp, string.Empty);
				}
				else
					++nFind;
			}
		} while(nFind != -1);
		return str;		
	}
	
	///각종 정책 문서 변경 사항 길드 채팅 탭에서 이름과 텍스트 출력 색상 하드코딩 채팅창 갱신 자동 한번만 실행
	public void SetText(CHAT_TYPE type, string name, string text, string color, GameItem linkItem)
{
	//MainChatDlg가 열려있지 않아도 Hud_Dlg 채팅창 내용은 출력. 기존 코드 영향을 줄이기 위해 따로 코드 작성함.
	Hud_Dlg HudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
	if(HudDlg != null && HudDlg.bottomMenu != null)
	{
		HudDlg.bottomMenu.Set_ChatLabelText(name, text, color, linkItem, type);
	}
	
	MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
	if(dlg != null)
		dlg.SetText(type, name, text, color, linkItem);
}
	/// <summary>
	/// 시스템 방송 Hud_Dlg쪽 채팅창에도 표시.
	/// </summary>
	/// <param name="a_strMessage"></param>
	public void AddRunNotiMessage(string a_strMessage)
	{
		// The message goes to the HUD label and the dialog's notice path, then again through
		// SetText as a normal line named "Notice".
		Hud_Dlg HudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
		if(HudDlg != null && HudDlg.bottomMenu != null)
		{
			HudDlg.bottomMenu.Set_ChatLabelText(a_strMessage, (GameItem)null);
		}

		MainChatDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MainChatDlg>(G_ID.CHAT_MAIN_DLG, string.Empty);
		if(dlg != null)
			dlg.AddRunNotiMessage(a_strMessage);

		SetText(CHAT_TYPE.CHAT_TYPE_NORMAL, "Notice", a_strMessage, "1107", null);

	}

	/// <summary>
	/// MainChatDlg들어갔을 때 첫시작 만 MainChatDlg 채팅탭에 쓰고, 그 다음 부터는 채팅창 통합형에 새로 쓰도록 이부분 수정 
	/// </summary>
	public MainChatMsgData[] GetArrayChatData(CHAT_TYPE a_eChatType)
	{
		// Only the guild and normal logs exist; any other type gives null.
		switch (a_eChatType)
		{
			//길드 채팅 제거(채팅 매크로 있기 때문에....) 채팅 아이템 탭 분리 안함.
			case CHAT_TYPE.CHAT_TYPE_GUILD: return m_GUILD_MainChatMsgData.ToArray();
			case CHAT_TYPE.CHAT_TYPE_NORMAL: return m_NORMAL_MainChatMsgData.ToArray();
			default: return null;
		}
	}
	
	public void UpdateCurChatData(CHAT_TYPE a_eChatType)
	{
		// A null array from GetArrayChatData makes the Queue constructor throw
		// ArgumentNullException, so pass only the normal or guild type.
		Queue<MainChatMsgData> qCopyChatMsg = new Queue<MainChatMsgData>(GetArrayChatData(a_eChatType));
		MainChatMsgData data = null;
		while (qCopyChatMsg.Count > 0)
		{
			MainChatMsgData tempData = qCopyChatMsg.Dequeue();
			// System messages are skipped while the normal tab is selected and the limit
			// preference is 1.
			if (IsSystemMsgLimit(tempData) == true) continue;
			
			data = tempData;

			//마지막 채팅 입력 내역을 CurChatData로 설정한다.
			if (qCopyChatMsg.Count == 1 && data != null)
				SetCurChatData(data);
		}
		
		if(data != null)
			SetCurChatData(data);
	}
	
	public MainChatMsgData GetCurChatData()
	{
		return m_CurChatMsg;
	}
	
	public MainChatMsgData GetPreChatData()
	{
		return m_PreChatMsg;
	}
	
	public void SetCurChatData(MainChatMsgData data)
	{
		m_PreChatMsg = m_CurChatMsg;
		m_CurChatMsg = data;
	}
	
	public void OnRecv_GS_CHAT_ACK(PROTOCOL.GAME.GS_CHAT_ACK ACK)
	{
		Protocol.Plugin.Define.CChatMsg ChatMsg = ACK.ChatMsg;
		// Packets without a message body are ignored.
		if (null == ChatMsg)
			return;

		Set_Chatting_Data(ChatMsg);
	}
	
	//채팅 최근 로그 받는 브로드캐스팅
	public void OnRecv_GS_NEWGUILD_CHAT_GET_ACK(PROTOCOL.NkDeserializePacket kDeserializePacket)
	{
		// The header is read first, then i32ChatCnt entries from the same deserializer in order;
		// the stack plays them back in reverse read order.
		PROTOCOL.GS_NEWGUILD_CHAT_GET_ACK ACK = kDeserializePacket.GetPacket<PROTOCOL.GS_NEWGUILD_CHAT_GET_ACK>();			
		
		Stack<Protocol.Plugin.Define.NEWGUILD_CHAT_INFO> kStack = new Stack<Protocol.Plugin.Define.NEWGUILD_CHAT_INFO>();
		for(int i =0 ; i < ACK.i32ChatCnt; ++i)
		{
			Protocol.Plugin.Define.NEWGUILD_CHAT_INFO ChatInfo = kDeserializePacket.GetPacket<Protocol.Plugin.Define.NEWGUILD_CHAT_INFO>();
			kStack.Push(ChatInfo);			
		}
		
		while(kStack.Count > 0)
		{
			Protocol.Plugin.Define.NEWGUILD_CHAT_INFO ChatInfo = kStack.Pop();
			Protocol.Plugin.Define.CChatMsg ChatMsg = new Protocol.Plugin.Define.CChatMsg();
			ChatMsg.ChatType		= (byte)ChatInfo.i32ChatType;
			ChatMsg.SenderCID		= ChatInfo.i64CID;
			ChatMsg.Msg				= ChatInfo.szMsg;
			ChatMsg.m_jobID 		= ChatInfo.i16JobId;
			// Notice entries take the text-table sender name instead of the name in the packet.
			if((byte)ChatInfo.i32ChatType == (byte)CHAT_TYPE.CHAT_TYPE_NOTICE)
			{
				string FirstPushMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("3077");
				ChatMsg.SenderName		= TKString.StringChar(FirstPushMsg);
			}else{
				ChatMsg.SenderName		= ChatInfo.szSenderName;
			}
			
			// History entries are only stored, not shown, because the refresh flag is false.
			Set_Chatting_Data(ChatMsg, false);
		}
	}
	
	//Chatting Data심어 넣기.
	public void Set_Chatting_Data(Protocol.Plugin.Define.CChatMsg a_ChatMsg)
	{
		Set_Chatting_Data(a_ChatMsg,true);
	}
	
	public void Set_Chatting_Data(Protocol.Plugin.Define.CChatMsg a_ChatMsg, bool IsImmediatlyRefresh)
	{

		// The global link item is set first, because the save at the end reads it from UIManager
		// rather than from the message.
		CHAT_TYPE ChatType	= (CHAT_TYPE)a_ChatMsg.ChatType;		
		UIManager.instance.LinkItem = a_ChatMsg.LinkItem;//인풋 Null리턴이 있으므로 링크 아이템 리로딩 위치 변경
		string strReceiveName = string.Empty;
		string strReceiveChatMSG = ReservedWordText(TKString.NEWString(a_ChatMsg.Msg));
		
		//수신자 이름
		if(ChatType == CHAT_TYPE.CHAT_TYPE_NOTICE)//새로 추가된 방송 메시, 방송 필터 기능이 한문장만 나올 때 무조건 공지만 나오는 문제. 공지 타입 아니어도 이름을 가져올수있어서 타입 조건 걸어둠. 방송 메시지 클라 수정으로 기존 서버로는 보낼 수 있을지 모름.
		{
			string SenderName = TKString.NEWString(a_ChatMsg.SenderName);
			// A notice sender of the form "!@INT@!_key" is replaced by the interface text for key,
			// e.g. "!@INT@!_123" looks up "123". Any other form is used as sent.
			string[] nameParts = SenderName.Split(new char[1]{'_'});
			if(nameParts[0] != "!@INT@!" || nameParts.Length < 2){//!@INT@!표시를 맨 앞에 한번 붙여서  서버로 보낸다. 인덱스가 1부터 시작하는 설정이라 공지 nameParts[0] 값은 항상 int값이 들어온다.
				strReceiveName = TKString.NEWString(a_ChatMsg.SenderName);
			}else{
				strReceiveName= NrTSingleton<TableText>.Instance.GetTextByInterface(nameParts[1]);//받으면 로그에 적혀있지 않는 부분은 대체 텍스트. <인덱스, 파라미터값> 구분
			}
			
			// A notice body of the form "!@INT@!_key_x=value" becomes the key's text with value
			// passed as the username parameter. Extra underscores split the string further, and
			// only the third part is read.
			string[] msgParts = strReceiveChatMSG.Split(new char[1]{'_'});
			string[] assignParts = (msgParts.Length > 2) ? msgParts[2].Split(new char[1]{'='}) : null;
			if(msgParts[0] != "!@INT@!" || assignParts == null || assignParts.Length < 2){//필터링 기준
				strReceiveChatMSG = NrTSingleton<MGMGManager>.Instance.GetJobAndCharName(a_ChatMsg.SenderCID, strReceiveChatMSG, a_ChatMsg.m_jobID, true);
			}else{
				
				strReceiveChatMSG = assignParts[1]; //보내주는 값 캐릭터 이름. 보내는 값이 들어가는 곳.
				string title = string.Empty;
				string newChat = string.Empty;
				title = NrTSingleton<TableText>.Instance.GetTextByInterface(msgParts[1]); //서버로 보낸 메시지가 들어가 있는 부분. 하나로 할 땐 difinne 키 값 입력 방법으로 출력 에러
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref newChat, new object[]{title, "username", strReceiveChatMSG});
				
				strReceiveChatMSG = NrTSingleton<MGMGManager>.Instance.GetJobAndCharName(a_ChatMsg.SenderCID, newChat, a_ChatMsg.m_jobID, true); //잡 치환 말줄임표 기능 삽입
		}
		}
		else
		{
			strReceiveName = NrTSingleton<MGMGManager>.Instance.GetJobAndCharName(a_ChatMsg.SenderCID, TKString.NEWString(a_ChatMsg.SenderName), a_ChatMsg.m_jobID, true);
		}
		
		// System popups also show as a centered message. The packet's type is then changed to
		// guild, but the local ChatType was read earlier, so the rest of this method still uses
		// the popup type.
		if(ChatType ==CHAT_TYPE.CHAT_TYPE_SYSTEMPOPUP)
		{
			string popupMsg = ReservedWordTexFromNormalText(TKString.NEWString(a_ChatMsg.Msg));
			Main_UI_SystemMessage.ADDMessage(popupMsg, SYSTEM_MESSAGE_TYPE.CENTER_PRINT);
			a_ChatMsg.ChatType = (byte)CHAT_TYPE.CHAT_TYPE_GUILD;
		}else if(ChatType == CHAT_TYPE.CHAT_TYPE_WORLD)
		{
			// World messages are also queued for the top dialog.
			MainTop_Dlg.EnqueueWorldChat(strReceiveName, strReceiveChatMSG);
		}
		
		if(IsImmediatlyRefresh) //채팅 갱신 최초, 5개, 메시지 최초 수신시에는 갱신 안했다가 다 필요할 때 갱신해서 바로 보여주게함.
		{
			SetText(ChatType, strReceiveName, strReceiveChatMSG, GetChatDlgColor(ChatType), a_ChatMsg.LinkItem);
		}
		// Stored whether or not it was shown, using the default color for the type.
		SaveTabIndexText(strReceiveName, ChatType, strReceiveChatMSG, UIManager.instance.LinkItem);
	}
	
	/// <summary>
	/// Normal, world and alarm share the normal tab; system popup, notice and new-guild alarm share
	/// the guild tab; any other type is its own tab.
	/// </summary>
	public CHAT_TYPE GetCommonTabType(CHAT_TYPE type)
	{
		//사용자가 정의한 탭으로 보여줌 채팅 0번째 인덱스와 공통으로 쓸 부분은 이곳에 정리함.
		//1. 일반탭일 경우 : 0번째 탭 + WORLD + ALARM
		//2. 길드탭 : 길드탭
		//3. 그외에는 받은 그대로.
		
		CHAT_TYPE ReturnValue = type;
		switch( type)
		{
		case CHAT_TYPE.CHAT_TYPE_WORLD:
		case CHAT_TYPE.CHAT_TYPE_ALARM:			ReturnValue = CHAT_TYPE.CHAT_TYPE_NORMAL; break;
		case CHAT_TYPE.CHAT_TYPE_SYSTEMPOPUP:
		case CHAT_TYPE.CHAT_TYPE_NOTICE: //방송 내용 채팅창 탭으로 이동
		case CHAT_TYPE.CHAT_TYPE_NEWGUILD_ALARM: ReturnValue = CHAT_TYPE.CHAT_TYPE_GUILD; break;
		}
		
		return ReturnValue;
	}
	
	
/// <summary>
/// 저사양 2단게 이힉 시스템 메시지 키면 않된다는 정책 수용
/// </summary>
/// <param name="a_Data"></param>
/// <returns></returns>
	public bool IsSystemMsgLimit(MainChatMsgData a_Data)
	{
		// True only for messages named with the system sender text, while the normal tab is
		// selected and the limit preference is 1.
		if (IsSystemMsg(a_Data.name) == true && IsSystemChatLimit())
			return true;
		
		return false;
	}

	public bool IsSystemChatLimit()
	{
		bool ret = NrTSingleton<NrChatManager>.Instance.m_SelectTab == CHAT_TYPE.CHAT_TYPE_NORMAL && SystemMsgLimit == 1;
		return ret;
	}

	public int SystemMsgLimit
	{
		get 
		{
			// Defaults to 0, which leaves the limit off until it is set to 1.
			return PlayerPrefs.GetInt("SystemChatLimit", 0);
		}
		set
		{
			PlayerPrefs.SetInt("SystemChatLimit", value);
		}
	}

	public bool IsSystemMsg(string a_strName)
	{
		return a_strName.Equals(NrTSingleton<TableText>.Instance.GetTextByInterface("3077"));
	}

	public CHAT_TYPE m_SelectTab
	{
		get
		{
			// Read from PlayerPrefs on every access and cast through byte, with the normal tab as
			// the default.
			return (CHAT_TYPE)((byte)PlayerPrefs.GetInt("E_CHAT_TYPE", (int)CHAT_TYPE.CHAT_TYPE_NORMAL));
		}
		set
		{
			PlayerPrefs.SetInt("E_CHAT_TYPE", (int)value);
		}
	}
}
