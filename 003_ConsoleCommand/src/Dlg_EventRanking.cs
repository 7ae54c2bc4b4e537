/*
 * Displays an event ranking window with one tab per event week, a scrolling rank list and the
 * player's own rank. Static fields filled by SetRankData hold rank types, enable flags and end
 * times per week. InitTabData reads them to label and enable tabs, and Update reads them for
 * countdowns. Update runs at most every half second to refresh the timers. It also sends a ranking
 * request once the sort time has passed, throttled by a one-minute interval and an in-flight flag.
 * Ranking replies flow through SetShowNLB, which clears the list, then AddNlbList, then
 * SetNlbList, while SetMyRank fills the player's own line and the reward form.
 */
using UnityEngine;
using UnityForms;
using Protocol;
using System.Collections.Generic;

public class DLG_EventRanking : EzForm
{

	public DLG_EventRanking()
	{
		
	}
	
    //--------------------------------------------------------------------------------
    // 좌표 파싱 문자 
	string							DT_Rank1									= "DT_Rank1";
	/// <summary>
	/// These strings name the child controls inside each list row template and are passed to
	/// SetListItemData.
	/// </summary>
	string							La_Rank										= "La_Rank";
	string							La_PointNlb									= "La_Point";
	string							DT_Portrait									= "DT_Portrait";
	string							La_PlayerName								= "La_PlayerName";
	string							La_GuildName 								= "La_GuildName";
	string							DT_Arrow									= "DT_Arrow";
	string							La_RankChange								= "La_RankChange";
    //--------------------------------------------------------------------------------
    // 멤버 변수 모음
	UnityForms.Button				BT_Close;
	UnityForms.DrawTexture			DT_default2;
	UnityForms.Label				Label_MyRank02;
	UnityForms.Toolbar				TB_ToolBar;
	UnityForms.Label				La_RankingUpdateTime;
	UnityForms.Label				La_EventCloseTime;
	UnityForms.Label				La_RankingUpdateTime1;
	UnityForms.Label				La_EventCloseTime2;
	UnityForms.NewListBox			NLB_Rank;
	UnityForms.Label				Label_MyPoint02;
	/// <summary>
	/// A separate reward form placed beside this window and closed together with it.
	/// </summary>
	DLG_EventRanking_Reward dlgReward;

	//--------------------------------------------------------------------------------
	int selectTab = 0;
		
	//--------------------------------------------------------------------------------
	static int[]					rankType										= new int[8];
	/// <summary>
	/// These static arrays are indexed by tab/week and are replaced wholesale by the packet's
	/// arrays in SetRankData.
	/// </summary>
	static byte[]					enableEvent										= new byte[8];
	static long[]					eventEndTime									= new long[8];
	/// <summary>
	/// Earliest time at which Update may request a ranking on its own, set to 60 seconds after the
	/// last SetRankData.
	/// </summary>
	static long						UpdateRankInterval							= 0;  // 다음 랭킹 갱신 시간
	static long						nextRankSortTime								= 0;  // 다음 랭킹 갱신 시간
	/// <summary>
	/// The highest tab index with an active rank type, as computed by InitTabData.
	/// </summary>
	static int						chkWeek											= 0;
	private float lastUpdateTime;
	
	//--------------------------------------------------------------------------------
	private int showRankType = 0;
	private int showWeek = 0;

	//--------------------------------------------------------------------------------
	private List<Protocol.Plugin.Define.KINGEVENT_USER_RANK>	rankList = new List<Protocol.Plugin.Define.KINGEVENT_USER_RANK>();

	/// <summary>
	/// Set when Update sends a ranking request and cleared only by SetRankData, so it blocks any
	/// further automatic request until that arrives.
	/// </summary>
	private static bool reqUpdateRank = false;
	private const float UPDATE_INTERVAL = 0.5f;

	public static int GetWeek()
	{
		return chkWeek;
	}
	public static int GetRankTypeWeek()
	{
		return rankType[chkWeek];
	}
	
	public static bool IsEventEnable(int week)
	{
		// Only weeks 1 to 7 are valid, and a week counts as enabled when its flag is 0.
		if(week < 1 || week > 7)
			return false;
		
		return (enableEvent[week] == 0) ? true : false;
	}
	
	public static void SetRankData(PROTOCOL.GAME.GS_EVENT_RANKING_DATA_GET_ACK data)
	{
		nextRankSortTime = data.nextRankSortTime;
		rankType = data.rankType;
		enableEvent = data.enableEvent;
		eventEndTime = data.eventEndTime;

		reqUpdateRank = false;
		UpdateRankInterval = Plugin_Common.GetCurTime() + 60; //1분
	}

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    // 로딩 초기화 
    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
	public override void InitializeComponent()
	{
		// 파일 로딩
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType._DEFAULT, ref form,  "Event/dlg_EventRanking_mobile", G_ID.DLG_EVENT_RANKINGDLG, false ); 

		SetBackGround();
	}

	/// <summary>
	/// Loads the territory background texture into DT_MainBG and only logs a warning if loading
	/// fails.
	/// </summary>
	void SetBackGround()
	{
		string strPath = "Texture/Territory/";
			
		Texture2D img = Teldetec.Memory.ResourceCache.LoadFromResources (strPath + "bg01") as Texture2D;
		DrawTexture drawTexture = GetControl ("DT_MainBG") as DrawTexture;
		if (img != null) 
		{
			drawTexture.SetTexture(img);
		} 
		else 
		{
			Debug.LogWarning (strPath + "bg01.png load fail~~!!!");
		}
		ShowInvisibleBG();
    }
    #region --- PRIVATE METHOD -------------------------------------------
    //----------------------------------------------------------------------------
    // 컨트롤 세팅
    //----------------------------------------------------------------------------
	public override void  SetComponent()
	{
        TsLog.Log("DLG_EventRanking");
        //----------
        // 버튼
		BT_Close						= GetControl("BT_Close") as UnityForms.Button;
		BT_Close.Click					= OnClickClose;

		DT_default2						= GetControl("DT_default2") as UnityForms.DrawTexture;
		Label_MyRank02						= GetControl("Label_MyRank02") as UnityForms.Label;
		TB_ToolBar						= GetControl("TB_ToolBar") as UnityForms.Toolbar;
		La_RankingUpdateTime				= GetControl("La_RankingUpdateTime") as UnityForms.Label;
		La_EventCloseTime				= GetControl("La_EventCloseTime") as UnityForms.Label;
		La_RankingUpdateTime1				= GetControl("La_RankingUpdateTime1") as UnityForms.Label;
		La_EventCloseTime2				= GetControl("La_EventCloseTime2") as UnityForms.Label;
		NLB_Rank							= GetControl("NLB_Rank") as UnityForms.NewListBox;
		NLB_Rank.SetReUseScrollDelegate(ReUseScroll_Rank);				// 사용자 등록 함수 
		NLB_Rank.ReUse					= true;
		Label_MyPoint02						= GetControl("Label_MyPoint02") as UnityForms.Label;

        //----------
        // 창 다른데에서 클릭때문에 사라지면 처리할거 여기다 등록코딩
        CloseEvent						= new UnityForms.EzForm.CLOSE_EVENT(CloseProcess);  
		
		// The reward form's position is copied from DT_default2 with its y sign inverted.
		dlgReward						= NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.DLG_EVENT_RANKINGDLG_REWARD ) as DLG_EventRanking_Reward;
		Vector3 loc = DT_default2.GetLocation();
		loc.y = -loc.y;
		dlgReward.SetLocation(loc);
	
		Label_MyRank02.Text				= " ";
		
		InitTabData();
	}
	
	private void ReUseScroll_Rank(IUIObject obj, int index)
	{
		// Rows recycled past the end of the data are left unchanged.
		if(index >= rankList.Count)
			return;
		
		NLB_Rank.UpdateContents(index, MakeNlbItem(rankList[index]));
	}
	
	public void InitTabData()
	{
		// Tab 0 always uses the fixed subtitle 20000 and stays clickable regardless of
		// rankType[0].
		TB_ToolBar.Control_Tab[0].text	= NrTSingleton<TableRankingEvent>.Instance.GetSubTitle(20000);
		TB_ToolBar.Control_Tab[0].ButtonClick = OnClickTab;

		// Tabs 1 to 6 are enabled only for weeks with a positive rank type. For example, if weeks
		// 1 to 3 are set and the rest are 0, tabs 4 to 6 show "?" and chkWeek ends at 3.
		for(int i = 1; i < 7; ++i)
		{
			if(rankType[i] > 0)
			{
				string text = NrTSingleton<TableRankingEvent>.Instance.GetSubTitle(rankType[i]);
				TB_ToolBar.Control_Tab[i].text = text;
				TB_ToolBar.Control_Tab[i].EnableCollider(true);
				TB_ToolBar.Control_Tab[i].ButtonClick = OnClickTab;
				chkWeek = i;
			}
			else
			{
				TB_ToolBar.Control_Tab[i].text = "?";
				TB_ToolBar.Control_Tab[i].EnableCollider(false);
				TB_ToolBar.Control_Tab[i].ButtonClick = null;
			}

		}

		TB_ToolBar.InitSetting();
		// Selects the tab without firing its click handler, so no request is sent from here.
		TB_ToolBar.SetSelectTabIndexNoAction(selectTab);
	}
    //----------------------------------------------------------------------------
    // 창 로딩 관련 
    //----------------------------------------------------------------------------
	public override void OnLoad()
	{
		base.OnLoad();
	}
		 
	private void CloseProcess(object obj)
	{
		if( dlgReward != null )
		{
			dlgReward.Close();
		}
	}

    //----------------------------------------------------------------------------
    // 닫기
    //----------------------------------------------------------------------------
	private void OnClickClose(IUIObject obj)
	{
        TsLog.Log("OnClickClose");
        Close();
	}

	public override void Update()
	{
		base.Update();

		// Throttles the body to once every UPDATE_INTERVAL seconds of game time.
		if( lastUpdateTime > Time.time )
		{
			return;
		}
		lastUpdateTime = Time.time + UPDATE_INTERVAL;

		if( !NrTSingleton<ContentLimitManager>.Instance.CanEventRanking() )
		{
            // The rest of the body still runs on this tick after Close is called.
            Close();
		}

		long time = Plugin_Common.GetCurTime();
		long sortTime = nextRankSortTime - time;
		long eventEndTimeTmp = eventEndTime[selectTab] - time;
		// Both countdowns are clamped at zero. If the event ended at 1000 and it is now 1200, the
		// timer shows zero and the labels below are hidden.
		if(sortTime < 0) 
			sortTime = 0;
		if(eventEndTimeTmp < 0) 
			eventEndTimeTmp = 0;
		
		La_RankingUpdateTime1.Text		= Plugin_Common.TimeToText_Normal(sortTime);
		La_EventCloseTime2.Text			= Plugin_Common.TimeToText_Normal(eventEndTimeTmp);
		
		bool isView = false;
		if((eventEndTime[selectTab] - time) >= 0)	
			isView = true;
		
		La_RankingUpdateTime.Visible		= isView;
		La_RankingUpdateTime1.Visible		= isView;
		La_EventCloseTime.Visible		= isView;
		La_EventCloseTime2.Visible		= isView;
 
		// An automatic refresh needs all three conditions: the sort time has passed, the 60-second
		// interval after the last data has expired, and no request is pending.
		if((nextRankSortTime - time) < 0 
		   && UpdateRankInterval < time 
		   && reqUpdateRank == false)
		{
			reqUpdateRank = true;
			PROTOCOL.GAME.GS_EVENT_RANKING_GET_REQ pds = new PROTOCOL.GAME.GS_EVENT_RANKING_GET_REQ();
			// Tab 0 corresponds to week 7 on the server side; SetShowNLB maps 7 back to 0.
			pds.week = (selectTab == 0) ? 7 : selectTab;
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENT_RANKING_GET_REQ, pds );
		}	

	}
	
	public void SetEventCode( string code )
	{
		int eventIdx = NrTSingleton<EventManager>.Instance.GetEventIdx( code );
		// If several weeks share the event's index, the last one wins; if none match, the current
		// tab is kept.
		for( int i = 0 ; i < rankType.Length ; i++ )
		{
			if( rankType[i] == eventIdx )
			{
				selectTab = i;
			}
		}

		// The toolbar is null when this is called before SetComponent has bound the controls.
		if( TB_ToolBar != null )
		{
			TB_ToolBar.SetSelectTabIndexNoAction(selectTab);
		}

		ReqRank( selectTab );
	}

	public void ReqRank( int week )
	{
		PROTOCOL.GAME.GS_EVENT_RANKING_GET_REQ pds = new PROTOCOL.GAME.GS_EVENT_RANKING_GET_REQ();
		// The week is taken from selectTab, so callers set selectTab before calling this.
		pds.week = (selectTab == 0) ? 7 : selectTab;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENT_RANKING_GET_REQ, pds );
	}

	private void OnClickTab(IUIObject obj)
	{
		UIPanelTab tab = (UIPanelTab)obj;
		// Clicking the tab that is already shown does not send another request.
		if (tab.panel.index == tab.panelManager.CurrentPanel.index)
			return;

		selectTab = tab.panel.index;

		TsLog.Log("OnClickTab " + selectTab);

		ReqRank( selectTab );		
    }
    #endregion

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    //==== 데이터 세팅 =============================================================== 시작
    public void SetShowNLB( int week, int rankType )
	{
		// Maps the server's week 7 back to tab 0, which mirrors the mapping used when sending
		// requests.
		if(week == 7) 
			week = 0;

		selectTab = week;
		TB_ToolBar.SetSelectTabIndexNoAction(selectTab);
	
		// Clearing happens only here, so a new reply must pass through this method before its rows
		// are added.
		rankList.Clear();
		NLB_Rank.Clear();
		
		showRankType = rankType;
		showWeek = week;
	}
	
	public void SetMyRank(Protocol.Plugin.Define.KINGEVENT_USER_RANK data)
	{
		string textKey= NrTSingleton<TableText>.Instance.GetTextByInterface("1479");
		// A rank of 0 or below shows a fallback text instead of a number.
		if(data.rank > 0)
		{
			textKey= NrTSingleton<TableText>.Instance.GetTextByInterface("1133");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textKey , textKey, "count", data.rank ); 
		}
		
		Label_MyRank02.Text = textKey;
 
		if(data.score > 0)
		{
			Label_MyPoint02.Visible = true;
			textKey= NrTSingleton<TableText>.Instance.GetTextByInterface("2217");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textKey , textKey, "num", Plugin_Common.Number_Format(data.score) );
			Label_MyPoint02.Text = textKey;
		}
		else
		{
			Label_MyPoint02.Visible = false;
		}

		if( null != dlgReward )
		{
			// The reward form receives the rank type and week stored by the last SetShowNLB call.
			dlgReward.SetData( data , showRankType , showWeek );
		}
	}

    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
    //==== 정보세팅  ============================================================= 시작
    public void AddNlbList(Protocol.Plugin.Define.KINGEVENT_USER_RANK data)
    {
		rankList.Add(data);
	}
	
	public void SetNlbList()
	{
		if(rankList.Count <= 0)
			return;
		
		// Rows are sorted by ascending rank so rank 1 is shown first.
		rankList.Sort((itemA, itemB) =>
		              {
						int rankA = (int)itemA.rank;
						int rankB = (int)itemB.rank;
			
						if (rankA > rankB)
				             	return 1; 
							if (rankA < rankB)
								return -1;
							return 0;
		              });
		
		for (int i = 0; i < rankList.Count; ++i)
		{
			Protocol.Plugin.Define.KINGEVENT_USER_RANK data = rankList[i];
			if( data == null )
				continue;
			
			NewListItem item = MakeNlbItem(data);
			// Rows are appended to the list box without clearing it, so calling this twice without
			// SetShowNLB duplicates every row.
			NLB_Rank.Add(item);
		}
		
		NLB_Rank.RepositionItems();
	}
	
	private NewListItem MakeNlbItem(Protocol.Plugin.Define.KINGEVENT_USER_RANK data)
	{
		NewListItem item = new NewListItem(NLB_Rank);
		
		//랭킹 텍스쳐 설정
		SetRankTexture(item, data.rank, DT_Rank1, La_Rank);
		
		item.SetListItemData(La_PlayerName, TKString.NEWString(data.nick));
		// A guild ID of 0 or below means the player has no guild, so a fallback text is shown.
		if( data.guildID > 0 )
		{
			item.SetListItemData(La_GuildName, TKString.NEWString(data.guildName));
		}
		else
		{
			item.SetListItemData(La_GuildName, NrTSingleton<TableText>.Instance.GetTextByInterface("1478"));
		}
		if(data.userPortrait > 0)
		{
			item.SetListItemData(DT_Portrait, true);
			item.SetListItemData(DT_Portrait, NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)data.userPortrait));
		}	
		else
		{
			item.SetListItemData(DT_Portrait, false);
		}
		item.SetListItemData(La_PointNlb, Plugin_Common.Number_Format(data.score));
		
		//승급승강 텍스쳐 설정
		SetChangeRankTexture(item, data.rank, data.beforeRank, DT_Arrow, La_RankChange);
		
		return item;
	}
	
 	private void SetRankTexture(NewListItem tmpItem, int rank, string dtParser, string lbParser)
  	{
		string RankSpriteName = string.Empty;
		// Only ranks 1 to 3 get a medal sprite name. Whenever the image lookup returns null, the
		// sprite is hidden and the rank number is shown as text instead.
		if( rank == 1 )
			RankSpriteName = "I_1st";
		else if( rank == 2 )
			RankSpriteName = "I_2nd";
		else if( rank == 3 )
			RankSpriteName = "I_3rd";
	  
		UIBaseInfoLoder uiInfo = null;
		NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(RankSpriteName, ref uiInfo);

		if(uiInfo != null)
		{
			tmpItem.SetListItemData(dtParser, true);
			tmpItem.SetListItemData(lbParser, false);
			tmpItem.SetListItemData(dtParser, uiInfo);
		}
		else
		{
			tmpItem.SetListItemData(dtParser, false);
			tmpItem.SetListItemData(lbParser, true);
			tmpItem.SetListItemData(lbParser, rank.ToString());
		}
	}
	
	private void SetChangeRankTexture(NewListItem tmpItem, int nowRank, int beforeRank, string dtParser, string lbParser)
	{
		string RankSpriteName = "I_Equal";
		string textStr = " ";
		// A before-rank of 0 keeps the equal sprite and a blank label, because there is nothing to
		// compare against.
		if(beforeRank == 0)
		{
		}
		else if(nowRank < beforeRank)
		{
			// A smaller number means a higher position. Going from rank 5 to rank 2 shows the up
			// arrow with "3" after a colour tag.
			RankSpriteName = "I_UpArrow";
			//텍스트 설정
			textStr = string.Format("{0}{1}", "[99CC00]", System.Math.Abs(beforeRank - nowRank));
		}
		else if(nowRank > beforeRank)
		{
			RankSpriteName = "I_DownArrow";
			//텍스트 설정
			textStr = string.Format("{0}{1}", "[EF5040]", System.Math.Abs(beforeRank - nowRank));
		}
		
		tmpItem.SetListItemData(lbParser, textStr);
		
		UIBaseInfoLoder uiImageInfo = null;
		NrTSingleton<UIImageInfoManager>.Instance.FindUIImageDictionary(RankSpriteName, ref uiImageInfo);
		// If the sprite is not found, the arrow keeps whatever image the row had before.
		if(uiImageInfo != null)
		{
			tmpItem.SetListItemData(dtParser, uiImageInfo);
		}
	}
    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------

		
    //==== 데이터 세팅 =============================================================== 끝
    //--------------------------------------------------------------------------------
    //--------------------------------------------------------------------------------
}
