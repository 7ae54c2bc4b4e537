/*
 * Shows a paged list of guilds fetched from the game server, with search, page stepping and a sort
 * toggle, and opens either guild creation or an action for a chosen guild. List requests go
 * through Send_GS_NEWGUILD_LIST_REQ, which reads the page mode, the search name and the toggle,
 * then shows a loading spinner. OnRecv_GS_NEWGUILD_LIST_ACK stores the returned page numbers,
 * fills up to four row controls from the packet and hides the spinner. The nested cUIInfo_Layer1
 * holds the page state the click handlers share: current page, max page, mode and search name.
 * SetEnthroneUI switches the dialog so a row click opens a target-selection form instead of
 * requesting guild details.
 */
using UnityEngine;
using System;
using Protocol.Plugin.Define;

public class NewGuild_Main_Dlg : Form {
    /// <summary>
    /// Pairs a guild ID with its row index. OnRecv_GS_NEWGUILD_LIST_ACK stores one in each row's
    /// select button data, and the row click handlers cast it back to learn which guild was chosen.
    /// </summary>
    public struct stGuildClickInfo {
        public Int64 i64GuildID;
        public Int32 index;
    }
    //--------------------------------------------------------------------------------------------------
    // UI Control Set
    // 길드 리스트 한 페이지의 길드 수
    private const int           GUILDLIST_NUM_PER_PAGE  = 4;

    private UITextButton        m_BT_Close              = null;
    private UITextButton        m_BT_MakeGuild          = null;

    private UITexture           m_DT_MainBG = null;
    private cUIInfo_Layer1      m_UIInfo_Layer1         = null;
    private Texture2D			m_Texture_BG			= null;

    //--------------------------------------------------------------------------------------------------
    private string BG_PATH = string.Empty;
    /// <summary>
    /// When checked, list requests carry sort type 1 instead of 0. Any change re-requests page 0
    /// through OnClick_ChatSwap.
    /// </summary>
    private UIToggle m_CB_Recommend = null;

    //--------------------------------------------------------------------------------------------------
    public NewGuild_Main_Dlg()
    {
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnInitComponent() 
    {
		string path = "Texture/Territory/";
		// The territory background is loaded from the resource cache and placed on the DT_PubBG
		// texture control.
		Texture2D data = Teldetec.Memory.ResourceCache.LoadFromResources (path+"territory_general_bg") as Texture2D;

        m_DT_MainBG = GetControl<UITexture>("DT_PubBG");
		m_DT_MainBG.mainTexture = data;
        m_BT_Close              = GetControl<UITextButton>("BT_Close");
        m_BT_MakeGuild          = GetControl<UITextButton>("BT_MakeGuild");
        m_CB_Recommend          = GetControl<UIToggle>("CB_Recommend");
        // Starts unchecked, so the first request after opening uses sort type 0.
        m_CB_Recommend.value = false;
        m_CB_Recommend.onChange.Add(new EventDelegate(OnClick_ChatSwap));

        // Must be built before Bind_Event, which subscribes to buttons this object looks up.
        m_UIInfo_Layer1         = new cUIInfo_Layer1(this);

        Bind_Event();
        
        BG_PATH = "bundle/ui_image/Card_Basic";
        // Completes the row background path from the base path, the platform postfix and the
        // bundle asset extension. Every visible row loads this path when a list packet arrives.
        BG_PATH = string.Format("{0}{1}{2}", BG_PATH, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnInitData()
    {
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnShow() 
    {
        // Update_UI also sends the first list request, so each show starts on page 0 in normal
        // mode.
        Update_UI();

		// The callback plays the open sound once the clip has downloaded. OnClose requests the
		// close sound the same way.
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", new  TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnHide() 
    {
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnEnter() 
    {
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnClose() 
    {
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    //--------------------------------------------------------------------------------------------------
    public override void OnRefresh() 
    {
    }

    //--------------------------------------------------------------------------------------------------
    private void Bind_Event()
    {
        // Assignment replaces any earlier Click handler, so the close button runs only this
        // lambda.
        m_BT_Close.Click        = (UITextButton obj) => Close();
        m_BT_MakeGuild.Click   += OnClick_MakeGuildDlg_Open;

        // Search, page stepping and View All buttons live in cUIInfo_Layer1 and all end in a list
        // request.
        m_UIInfo_Layer1.BT_SearchGuild.Click    += OnClick_SearchGuild;

        m_UIInfo_Layer1.BT_Next.Click           += OnClick_NextPage;
        m_UIInfo_Layer1.BT_Prev.Click           += OnClick_PrevPage;
        m_UIInfo_Layer1.BT_ViewAll.Click        += OnClick_NormalGuildList;
    }
    /// <summary>
    /// Runs on every toggle change. It asks for page 0 again because the sort order of all pages
    /// changes.
    /// </summary>
    private void OnClick_ChatSwap()
    {
        Send_GS_NEWGUILD_LIST_REQ(0);
    }

    //--------------------------------------------------------------------------------------------------
    #region 버튼 이벤트
    private void OnClick_MakeGuildDlg_Open(UITextButton obj)
    {
        TsLog.LogError("OnClick_MakeGuildDlg_Open");

        DateTime dtNow, dtLeave, dtResetTime;
        string strMsg = string.Empty;
        string strTimeMsg = string.Empty;
        string strLimitTime = string.Empty;

        // This text is parsed as a number of hours in the penalty calculation below.
        strLimitTime = NrTSingleton<TableText>.Instance.GetTextByInterface("3235");

        dtNow  = DateTime.Now;
        // Converts the stored leave time of the player's character to a DateTime.
        dtLeave = Plugin_Common.GetDueDate(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_i64NewGuildLeaveTime);

        // The penalty ends a set number of hours after leaving. For example, a leave at 10:00 with
        // a value of 24 gives a reset time of 10:00 the next day.
        dtResetTime = dtLeave.AddHours(double.Parse(strLimitTime));

        if( dtNow >= dtResetTime ) // 패널티 시간을 초과
        {
            // Penalty over: opens the guild info dialog and switches it to its make-guild layer.
            // Nothing happens if the open returns null.
            NewGuild_GuildInfo_Dlg GuildInfo_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_GuildInfo_Dlg>(G_ID.NEWGUILD_GUILDINFO_DLG);

            if( GuildInfo_Dlg != null )
            {
                GuildInfo_Dlg.Set_LayerType(NewGuild_GuildInfo_Dlg.E_LAYER_TYPE.E_LAYER_MAKEGUILD);
            }
        }
        else // 패널티 시간이 넘지 않았다.
        {
            strMsg = NrTSingleton<TableText>.Instance.GetTextByInterface("681");

            // Fills the message with the penalty hours and the day, hour and minute of the leave
            // time, then shows it with the title text from key 681.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTimeMsg,
                                                            NrTSingleton<TableText>.Instance.GetTextByInterface("3229"),
                                                            "num", strLimitTime,
                                                            "day", dtLeave.Day,
                                                            "hour", dtLeave.Hour,
                                                            "min", dtLeave.Minute);

            MsgBoxUI.Create(strMsg, strTimeMsg);
        }
    }

    // ================= 검색
    void OnClick_SearchGuild( UITextButton obj )
    {
        TsLog.LogError("길드 검색 시도");

        // 입력값 가져오고
        string strInput = m_UIInfo_Layer1.TF_SearchGuild.value;

        // 입력값 체크
        if( string.IsNullOrEmpty(strInput) )
        {
            return;
        }

        // 지금 길드 리스트에 출력된 정보 길드이름 = 입력값
        if( string.Equals(strInput, m_UIInfo_Layer1.strSearchGuildName_Cur) )
        {
            return;
        }

        // The mode must be set before the request, because Send_GS_NEWGUILD_LIST_REQ reads it to
        // decide whether to attach the search name.
        m_UIInfo_Layer1.SetPageType(cUIInfo_Layer1.E_PAGE_TYPE.E_PAGE_SEARCH);
        m_UIInfo_Layer1.strSearchGuildName_Cur = strInput;
        Send_GS_NEWGUILD_LIST_REQ(0);
    }

    void OnClick_NormalGuildList( UITextButton obj )
    {
        TsLog.LogError("길드 리스트 요청");

        // Already showing the full list, so no request is sent.
        if( m_UIInfo_Layer1.GetPageType() == cUIInfo_Layer1.E_PAGE_TYPE.E_PAGE_NORMAL )
        {
            return;
        }
        
        m_UIInfo_Layer1.SetPageType(cUIInfo_Layer1.E_PAGE_TYPE.E_PAGE_NORMAL);
        // Clearing the name lets a later search for the same name pass the equality check in
        // OnClick_SearchGuild.
        m_UIInfo_Layer1.strSearchGuildName_Cur = string.Empty;
        Send_GS_NEWGUILD_LIST_REQ(0);
    }


    //자세한 정보
    void OnClick_Guild_DetailInfo( UITextButton obj )
    {
        // Unboxes the struct stored in the button data by OnRecv_GS_NEWGUILD_LIST_ACK.
        stGuildClickInfo GuildInfo = (stGuildClickInfo)obj.data;

        Send_GS_NEWGUILD_DETAILINFO_REQ(GuildInfo.i64GuildID);
    }

    // 마지막 페이지로
    void OnClick_LastPage(UITextButton obj )
    {
        // Pages are zero-based, so the last one is max_Page - 1. When max_Page is 0, this gives
        // -1, max_Page is set to 1 and no request is sent.
        Int32 nPageNum = m_UIInfo_Layer1.max_Page -1;

        if( nPageNum < 0 )
        {
            m_UIInfo_Layer1.max_Page = 1;
            return;
        }

        Send_GS_NEWGUILD_LIST_REQ(nPageNum);
    }

    void OnClick_NextPage( UITextButton obj )
    {
        // For example, cur_Page 2 and max_Page 3 give 3, which is past the last page 2. cur_Page
        // is then held at 2 and nothing is sent.
        Int32 nPageNum = m_UIInfo_Layer1.cur_Page + 1;

        if( nPageNum > m_UIInfo_Layer1.max_Page-1 )
        {
            m_UIInfo_Layer1.cur_Page = m_UIInfo_Layer1.max_Page-1;
            return;
        }

        Send_GS_NEWGUILD_LIST_REQ(nPageNum);
    }
    
    void OnClick_PrevPage( UITextButton obj )
    {
        // On page 0 this gives -1. The page is held at 0 and no request is sent.
        Int32 nPageNum = m_UIInfo_Layer1.cur_Page - 1;

        if( nPageNum < 0 )
        {
            m_UIInfo_Layer1.cur_Page = 0;
            return;
        }

        Send_GS_NEWGUILD_LIST_REQ(nPageNum);
    }

    //--------------------------------------------------------------------------------------------------
    #endregion
    //--------------------------------------------------------------------------------------------------
    #region Use Function
    //--------------------------------------------------------------------------------------------------
    public void Update_UI()
    {
        // The make-guild button shows only while the player has no guild.
        bool bEnable = NrTSingleton<NewGuildManager>.Instance.IsExistGuild() == false;
        m_BT_MakeGuild.gameObject.SetActive(bEnable);
        // Resetting to normal mode also hides the View All button.
        m_UIInfo_Layer1.SetPageType(cUIInfo_Layer1.E_PAGE_TYPE.E_PAGE_NORMAL);

        Send_GS_NEWGUILD_LIST_REQ(0);
    }

    void Send_GS_NEWGUILD_LIST_REQ( int page)
    {
        // While the list-request lock is active, the call returns before anything is cleared or
        // sent.
        if(	NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock( (int)BTN_LOCK.GS_NEWGUILD_LIST_REQ )) return;

        // 로컬 UI 초기화.
        m_UIInfo_Layer1.ClearBT_UI();

        PROTOCOL.GS_NEWGUILD_LIST_REQ kNewPacket = new PROTOCOL.GS_NEWGUILD_LIST_REQ ();
        kNewPacket.i32CurPageNum = page;
        bool bcheck = m_CB_Recommend.value;
        // 1 when the recommend toggle is checked, otherwise 0.
        kNewPacket.i8SortType = (byte)(bcheck ? 1 : 0);
        // In search mode the name is required. An empty name returns before sending, so no spinner
        // appears.
        if( m_UIInfo_Layer1.GetPageType() == cUIInfo_Layer1.E_PAGE_TYPE.E_PAGE_SEARCH )
        {
            if( string.IsNullOrEmpty(m_UIInfo_Layer1.strSearchGuildName_Cur) )
            {
                return;
            }

            //-------------------------------
            TKString.StringChar(m_UIInfo_Layer1.strSearchGuildName_Cur, ref kNewPacket.strGuildName);
        }

        // The spinner shown after sending is hidden again in OnRecv_GS_NEWGUILD_LIST_ACK.
        PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_LIST_REQ, kNewPacket );

        // 스핀~!
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }

    void Send_GS_NEWGUILD_DETAILINFO_REQ( Int64 i64GuildID)
    {
        // Guild IDs of zero or below are not sent.
        if( i64GuildID <= 0 ) return;

        PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ kNewPacket = new PROTOCOL.GS_NEWGUILD_DETAILINFO_REQ ();
        kNewPacket.i64GuildID = i64GuildID;

        PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_DETAILINFO_REQ, kNewPacket );

        // 스핀~!
        LoadingSpin_Dlg.Show_LoadingSpin(true);
    }
    

    /// <summary>
    /// Handles the list reply. The header carries page numbers and a guild count, and the guild
    /// entries follow in kDeserializePacket.
    /// </summary>
    public void OnRecv_GS_NEWGUILD_LIST_ACK( PROTOCOL.GS_NEWGUILD_LIST_ACK ACK, PROTOCOL.NkDeserializePacket kDeserializePacket )
    {
        // Stores the zero-based current page and the page count, which the next and previous
        // handlers use to clamp.
        m_UIInfo_Layer1.cur_Page = ACK.i32CurPageNum;
        m_UIInfo_Layer1.max_Page = ACK.i32MaxPageNum;

        // Shows a one-based current page, so current 0 of 5 pages reads "1 / 5".
        string strText = string.Format("{0} / {1}", ACK.i32CurPageNum + 1, ACK.i32MaxPageNum );
        m_UIInfo_Layer1.La_page.text = strText;
        

        // 받은 길드 숫자 만큼 길드 정보를 표시함.
        for( Int32 i=0; i<GUILDLIST_NUM_PER_PAGE; i++ )
        {
            // For example, a count of 2 shows and fills slots 0 and 1 and hides slots 2 and 3.
            // Counts above four still fill only the four slots.
            bool bIsActive = ( i < ACK.i32GuildListNum ) ? true : false;
        
            // 길드가 있는지 확인
            m_UIInfo_Layer1.GuildListInfo[i].SetVisible(bIsActive);
        
            if( bIsActive )
            {
                // Each call reads the next entry from the packet, so rows fill in packet order.
                // Only visible slots read one.
                Protocol.Plugin.Define.NEWGUILD_LIST_INFO GuildList = kDeserializePacket.GetPacket<Protocol.Plugin.Define.NEWGUILD_LIST_INFO>();
        
                String guildMarkImageName = NrTSingleton<NewGuildManager>.Instance.GetGuildMarkImageName();

                string strSubName = TKString.NEWString(GuildList.strGuildSubName);
                string strGName = TKString.NEWString(GuildList.strGuildName);
                // A non-empty sub name is put in front of the guild name, so sub name "X" and name
                // "Y" show as "[X] Y".
                if( strSubName != string.Empty )
                {
                    strGName = string.Format("[{0}] {1}", strSubName, strGName);
                }
        
                string strMasterName = TKString.NEWString(GuildList.strMasterName);
        
                string _memberNum = string.Format("{0}/{1}", GuildList.i32CurMemberNum, GuildList.i32MaxMemberNum);
                // N0 formats with group separators and no decimals, using the current culture.
                string _gbp = string.Format("{0:N0}", GuildList.i64MilitaryPoint);
        
                // 배경 이미지.
                BundleLoadManager.Load(m_UIInfo_Layer1.GuildListInfo[i].DT_ListBG, BG_PATH, this, true);


                // 길드장 이름.
                m_UIInfo_Layer1.GuildListInfo[i].SetLeaderName(GuildList.i64MasterCharId, GuildList.i16MasterJobId, strMasterName);

                // 길드 이름.
                m_UIInfo_Layer1.GuildListInfo[i].La_GuildName.text	= strGName;

                // 길드원 수
                m_UIInfo_Layer1.GuildListInfo[i].La_MemberNum.text	= _memberNum;

                // 길드 군사력
                m_UIInfo_Layer1.GuildListInfo[i].La_GBP.text		= _gbp;

                stGuildClickInfo GuildClickInfo;
                GuildClickInfo = new stGuildClickInfo();

                GuildClickInfo.i64GuildID = GuildList.i64GuildID;
                GuildClickInfo.index = i;

                // The struct is boxed into the button data and cast back when the row is clicked.
                m_UIInfo_Layer1.GuildListInfo[i].BT_GuildSelect.data = GuildClickInfo;
                
                // The handler is assigned rather than added, so a refill replaces the previous
                // handler instead of stacking another one. The mode decides which handler is used.
                if (IsEnthroneMode)
                {
                    m_UIInfo_Layer1.GuildListInfo[i].BT_GuildSelect.Click = OnClickEnthroneRewardSelect;
                }
                else
                {
                    m_UIInfo_Layer1.GuildListInfo[i].BT_GuildSelect.Click = OnClick_Guild_DetailInfo;
                }

                // 길드 휘장
                if( GuildList.flag_Info.FlagIDX > 0 && GuildList.flag_Info.PatternIDX > 0 )
                {
                    // The guild's flag is used only when both its flag and pattern indexes are
                    // positive. Otherwise the row gets the basic texture.
                    NrTSingleton<GuildFlagManager>.Instance.SetGuildFlag(GuildList.flag_Info, m_UIInfo_Layer1.GuildListInfo[i].DT_GImage);
                }
                else
                {
                    NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(m_UIInfo_Layer1.GuildListInfo[i].DT_GImage);
                }
            }
        }

        // "로딩스핀 끄기"
        LoadingSpin_Dlg.Show_LoadingSpin(false);
    }
    #endregion
    //--------------------------------------------------------------------------------------------------
    private class cUIInfo_Layer1
    {
        /// <summary>
        /// Normal lists all guilds. Search filters by strSearchGuildName_Cur and shows the View All
        /// button.
        /// </summary>
        public enum E_PAGE_TYPE
        {
            E_PAGE_NORMAL = 0,
            E_PAGE_SEARCH,
        }
        // 길드 리스트 정보
        private const Int32 MAX_GUILDLIST_CONTROL = 4;

        /// <summary>
        /// Zero-based once set from a list reply.
        /// </summary>
        public Int32 cur_Page = 1;
        public Int32 max_Page;

        // 길드 찾기 기능
        public UIInput			            TF_SearchGuild	    = null;
        /// <summary>
        /// Holds the name of the last search requested. A search for the same name is skipped, and
        /// it is cleared when returning to normal mode.
        /// </summary>
        public string						strSearchGuildName_Cur = string.Empty;
        public UITextButton		            BT_SearchGuild	    = null;
        public UITextButton		            BT_ViewAll	        = null;
        public UITextButton					BT_Prev			    = null;
        public UITextButton					BT_Next			    = null;
        public UILabel						La_page			    = null;
        /// <summary>
        /// One row object per slot. The four slots match the four row control sets in the dialog.
        /// </summary>
        public cGuildInfoListBox[]          GuildListInfo	    = new cGuildInfoListBox[GUILDLIST_NUM_PER_PAGE];
        public E_PAGE_TYPE                  ePageType;

        public cUIInfo_Layer1( NewGuild_Main_Dlg a_dlg )
        {
            TF_SearchGuild                      = a_dlg.GetControl<UIInput>("TF_SearchGuild");
            // The search field starts empty each time this object is built.
            TF_SearchGuild.value                = string.Empty;
            TF_SearchGuild.defaultColor         = Color.black;
            BT_SearchGuild		                = a_dlg.GetControl<UITextButton>("BT_SearchGuild");
            BT_Prev							    = a_dlg.GetControl<UITextButton>("BT_prev");
            BT_Next							    = a_dlg.GetControl<UITextButton>("BT_next");
            BT_ViewAll						    = a_dlg.GetControl<UITextButton>("BT_ViewAll");

            La_page							    = a_dlg.GetControl<UILabel>("La_page");

            

            for( Int32 i=0; i < GUILDLIST_NUM_PER_PAGE; ++i )
            {
                // Row objects take a one-based number, so slot 0 binds controls such as
                // "DT_ListBG1" and "BT_Select1".
                GuildListInfo[i] = new cGuildInfoListBox( a_dlg, i+1 );
                // All rows stay hidden until a list reply marks them visible.
                SetListVisible(i, false);
            }
        }
        public void SetPageType( E_PAGE_TYPE a_eType )
        {
            ePageType = a_eType;

            // View All appears only in search mode, giving a way back to the full list.
            bool bIsActive = ( a_eType == E_PAGE_TYPE.E_PAGE_SEARCH ) ? true : false;
            BT_ViewAll.gameObject.SetActive(bIsActive);
        }

        public E_PAGE_TYPE GetPageType( )
        {
            return ePageType;
        }

        public void SetListVisible( Int32 a_nindex ,bool a_bIsActive )
        {
            // Indexes outside 0 to 3 are ignored.
            if( a_nindex < 0 || a_nindex >= GUILDLIST_NUM_PER_PAGE  )
            {
                return;
            }

            GuildListInfo[a_nindex].SetVisible(a_bIsActive);
        }

        public void ClearBT_UI()
        {
            for( Int32 i=0; i< GUILDLIST_NUM_PER_PAGE; ++i )
            {
                // Re-enables every row's select button before each new list request.
                GuildListInfo[i].BT_GuildSelect.isEnabled   = true;
            }
        }

        public class cGuildInfoListBox
        {
            public NewGuild_Main_Dlg mainDlg;
            public UITexture		DT_ListBG		    = null;
            public UISprite		DT_TxtBG		    = null;
            public UITexture		DT_GImage		    = null;

            public UISprite			DT_MG			= null;
            
            public UILabel			La_GuildName	    = null;
            private UILabel			La_LeaderName       = null;
            private UILabel			La_LeaderName_MG    = null;
            private UILabel			La_MG	            = null;
            public UILabel			La_MemberNum	    = null;
            public UILabel			La_GBP			    = null;
            public UILabel			La_BPText		    = null;
            public UILabel			La_GuildMemberText	= null;
            public UILabel			La_GuildLeaderText	= null;
            public UILabel			La_LangText		    = null;
            public UILabel			La_Language		    = null;		
            public UITextButton		BT_GuildSelect	    = null;
            /// <summary>
            /// Holds the one-based row number, which is also the layer number passed to
            /// SetShowLayer. It stays -1 until the constructor runs.
            /// </summary>
            public int layer = -1;

            public cGuildInfoListBox( NewGuild_Main_Dlg a_dlg, Int32 a_nIndex  )
            {
                layer = a_nIndex;
                mainDlg = a_dlg;
                string strControlName = string.Empty;

                strControlName = string.Format("DT_ListBG{0}", a_nIndex );
                DT_ListBG      = a_dlg.GetControl<UITexture>(strControlName);
                
                strControlName = string.Format("DT_TxtBG{0}", a_nIndex );
                DT_TxtBG	        = a_dlg.GetControl<UISprite>(strControlName);

                strControlName = string.Format("DT_GImage{0}", a_nIndex );
                DT_GImage           = a_dlg.GetControl<UITexture>(strControlName);


                strControlName = string.Format("DT_MG{0}", a_nIndex );
                DT_MG		        = a_dlg.GetControl<UISprite>(strControlName);


                strControlName = string.Format("La_GuildName{0}", a_nIndex );
                La_GuildName	    = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_LeaderName{0}", a_nIndex );
                La_LeaderName       = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_LeaderName{0}_1", a_nIndex );
                // The "_1" suffixed label is the leader name shown in place of the plain one when
                // the leader's job passes the HasJob check.
                La_LeaderName_MG	= a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_MG{0}", a_nIndex );
                La_MG		        = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_MemberNum{0}", a_nIndex );
                La_MemberNum	    = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_GBP{0}", a_nIndex );
                La_GBP		        = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_BPText{0}", a_nIndex );
                La_BPText	        = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_GuildMemberText{0}", a_nIndex );
                La_GuildMemberText  = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_GuildLeaderText{0}", a_nIndex );
                La_GuildLeaderText  = a_dlg.GetControl<UILabel>(strControlName);

                strControlName = string.Format("La_LangText{0}", a_nIndex );
                La_LangText	        = a_dlg.GetControl<UILabel>(strControlName);
                // Both language labels are hidden here, and nothing in this dialog sets their
                // text.
                La_LangText.gameObject.SetActive(false);

                strControlName = string.Format("La_Language{0}", a_nIndex );
                La_Language	        = a_dlg.GetControl<UILabel>(strControlName);
                La_Language.gameObject.SetActive(false);

                strControlName = string.Format("BT_Select{0}", a_nIndex );
                BT_GuildSelect	    = a_dlg.GetControl<UITextButton>(strControlName);
            }

            public void SetVisible(bool a_bIsActive)
            {
                // Only rows with a dialog and a positive layer number can toggle their layer.
                if (mainDlg != null && layer > 0)
                    mainDlg.SetShowLayer(layer, a_bIsActive);
            }

            public void SetLeaderName(Int64 masterCharID, Int16 masterJobID, string masterName)
            {
                // This check decides which leader label shows and whether the job sprite and job
                // name show.
                bool bMG = NrTSingleton<MGMGManager>.Instance.HasJob(masterJobID,masterCharID);

                if (La_LeaderName != null)
                {
                    // The plain name shows only when the check fails and the character ID is
                    // positive, so a row with ID 0 shows neither label.
                    La_LeaderName.gameObject.SetActive(bMG == false && masterCharID > 0);
                    La_LeaderName.text = masterName;
                }
                if (La_LeaderName_MG != null)
                {
                    La_LeaderName_MG.gameObject.SetActive(bMG==true);
                    La_LeaderName_MG.text = masterName;
                }

                if( DT_MG != null )
                {
                    if (bMG)
                    {
                        // The sprite name comes from the job and character. The atlas is then
                        // looked up by that sprite name so the sprite can draw.
                        string tex_name = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(masterJobID,masterCharID);
                        DT_MG.spriteName = tex_name;
                        DT_MG.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_MG.spriteName);
                    }
                    DT_MG.gameObject.SetActive(bMG);
                }
                if( La_MG != null )
                {
                    if (bMG)
                    {
                        // Sets the job name label text only when the check passed; the label is
                        // hidden otherwise.
                        string tex_name = NrTSingleton<MGMGManager>.Instance.GetJobName(masterJobID,false,masterCharID);
                        La_MG.text = tex_name;
				    }
                    La_MG.gameObject.SetActive(bMG);
                }                
            }
        }//public class cGuildInfoListBox
    }
    /// <summary>
    /// Hides the label "Label_Label69", the recommend toggle and the make-guild button, then stores
    /// the values to pass on when a guild is picked. Update_UI also sets the make-guild button's
    /// visibility, so whichever runs last decides it.
    /// </summary>
    public void SetEnthroneUI(Int32 rewardIdx,Int32 buffIdx, bool kingSel, Int32 buildingKind)
    {
        UILabel ComtText = GetControl<UILabel>("Label_Label69");
        ComtText.gameObject.SetActive(false);

        m_CB_Recommend.gameObject.SetActive(false);
        m_BT_MakeGuild.gameObject.SetActive(false);

        // Rows filled by later list replies get OnClickEnthroneRewardSelect. Rows already shown
        // keep their handler until the next refill.
        IsEnthroneMode = true;
        enthroneRewardIdx = rewardIdx;
        enthroneBuffIdx = buffIdx;
        enthroneKingSel = kingSel;
        enthroneBuildingKind = buildingKind;
    }
    private bool IsEnthroneMode = false;

    int enthroneRewardIdx = 0;
    int enthroneBuffIdx = 0;
    bool enthroneKingSel = false;
    int enthroneBuildingKind =0;
    void OnClickEnthroneRewardSelect(UITextButton obj)
    {
        TsLog.Log("OnClickEnthroneRewardSelect");
        stGuildClickInfo GuildClickInfo;
        GuildClickInfo = (stGuildClickInfo)obj.data;


        // The as cast gives null if the loaded form is not a DLG_SelectTarget_Guild, and then
        // nothing is set.
        DLG_SelectTarget_Guild forms = (NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm((G_ID)G_ID.SELECTTARGET_GUILD_DLG)) as DLG_SelectTarget_Guild;

        if (forms != null)
        {
            forms.SetBuildingKind(enthroneBuildingKind);
            forms.SetRewardIDX(enthroneRewardIdx);
            forms.SetBuffIDX(enthroneBuffIdx);
            forms.SetKingSel(enthroneKingSel);
            forms.SetGuildID(GuildClickInfo.i64GuildID);
            // The member list is requested last, after the building kind, reward, buff, king flag
            // and guild ID have all been set.
            forms.SetMemberList();
        }

    }

}
