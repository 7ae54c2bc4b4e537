/*
 * Runs a guild dialog with two layers: a form for creating a new guild and a read-only view of
 * another guild's details with join, member-list and mail buttons. OnInitComponent builds one
 * control holder per layer and binds their buttons. Set_LayerType then picks which layer is
 * visible. The create form checks its inputs locally before sending a create request. The info
 * layer is filled by OnRecv_GS_NEWGUILD_DETAILINFO_ACK, which also stores the guild id on the
 * buttons that the join and view-member handlers read back.
 */
using UnityEngine;
using System;

public class NewGuild_GuildInfo_Dlg : Form
{
	/// <summary>
	/// The numeric values double as layer ids for SetShowLayer: MAKEGUILD is 1 and OTHERGUILDINFO
	/// is 2. NONE (0) matches no case in Set_LayerType, so the current visibility is left as it is.
	/// </summary>
	public enum E_LAYER_TYPE
	{
		E_LAYYER_NONE		= 0,
		E_LAYER_MAKEGUILD,
		E_LAYER_OTHERGUILDINFO,
	}

	/// <summary>
	/// Holds the create-guild layer's controls, looked up by name from the owning dialog, and
	/// resets the inputs to empty when it is built.
	/// </summary>
	private class cUIInfo_Layer1
	{
		public UIInput				TF_MGName;
		public UIInput				TF_MGName2;
		public UIInput				TF_MGMessage;
		public UITextButton			BT_MG_Close;
		public UITextButton			BT_MG_OK;
		public UITextButton			BT_MG_Cancel;
		public UILabel				La_GoldValue;

		public cUIInfo_Layer1( NewGuild_GuildInfo_Dlg a_dlg )
		{
			TF_MGName					= a_dlg.GetControl<UIInput>( "TF_MGName" );
			// The 10-character limit keeps typed names within the length that OnClick_CreateGuild
			// accepts, since it rejects 11 characters or more.
			TF_MGName.characterLimit	= 10;
			TF_MGName.validation		= UIInput.Validation.None;
			TF_MGName.onReturnKey		= UIInput.OnReturnKey.Submit;
			TF_MGName.value				= string.Empty;

			TF_MGName2					= a_dlg.GetControl<UIInput>( "TF_MGName2" );
			TF_MGName2.validation		= UIInput.Validation.None;
			// The 3-character cap is the upper end of the 2–3 character range that
			// OnClick_CreateGuild enforces for the short name.
			TF_MGName2.characterLimit	= 3;
			TF_MGName2.onReturnKey		= UIInput.OnReturnKey.Submit;
			TF_MGName2.value			= string.Empty;

			TF_MGMessage				= a_dlg.GetControl<UIInput>( "TF_MGNotice" );
			TF_MGMessage.value			= string.Empty;

			BT_MG_Close					= a_dlg.GetControl<UITextButton>( "BT_MGclose" );
			BT_MG_OK					= a_dlg.GetControl<UITextButton>( "BT_OK" );
			BT_MG_Cancel				= a_dlg.GetControl<UITextButton>( "BT_Cancel" );
			La_GoldValue				= a_dlg.GetControl<UILabel>( "La_GoldValue" );

			SetValueData();
		}

		/// <summary>
		/// Within this dialog it is called only from the constructor, so the cost shown reflects
		/// the holdings at component init time.
		/// </summary>
		public void SetValueData()
		{
			int iCreateGold = (int)NEWGUILD_CONSTANT_Manager.GetInstance().GetValue( 1 );

			// Prefixes an NGUI color tag when the held count of that item is below the cost, so
			// the player can see they cannot afford it. For example, a cost of 500 with 300 held
			// gets the tag, while 500 held does not.
			if ( Common_Item.GetItemNum( 700001L ) < iCreateGold )
				La_GoldValue.text = string.Format( "[EB0707]{0}", iCreateGold );
			else
				La_GoldValue.text = string.Format( "{0}", iCreateGold );
		}
	}

	/// <summary>
	/// Holds the other-guild-info layer's controls. The leader-name controls stay private and are
	/// reached only through SetLeaderName.
	/// </summary>
	private class cUIInfo_Layer2
	{
		public UITexture			DT_JGImage;
		private UISprite			DT_MG;
		public UILabel				LB_Other_GuildName;
		private UILabel				LB_Other_GuildLeaderName;
		private UILabel				LB_Other_GuildLeaderName_MG;
		public UILabel				LB_Other_GuildMilitaryPoint;
		public UILabel				LB_Other_GuildMemberNum;
		public UILabel				LB_Other_Language;
		public UILabel				LB_Other_GuildLimitLevel;
		public UILabel				LB_Other_GuildLimitMP;
		public UILabel				La_Recruit_Notice;
		public UITextButton			BT_Join;
		public UITextButton			BT_WriteMail;
		public UITextButton			BT_ViewMember;
		public UITextButton			BT_Close;

		public cUIInfo_Layer2( NewGuild_GuildInfo_Dlg a_dlg )
		{
			DT_JGImage						= a_dlg.GetControl<UITexture>( "DT_JGImage" );
			DT_MG							= a_dlg.GetControl<UISprite>( "DT_MG" );
			LB_Other_GuildName				= a_dlg.GetControl<UILabel>( "La_JGuildName" );
			LB_Other_GuildLeaderName		= a_dlg.GetControl<UILabel>( "La_JGLeaderName" );
			LB_Other_GuildLeaderName_MG		= a_dlg.GetControl<UILabel>( "La_JGLeaderName_MG" );
			LB_Other_GuildMilitaryPoint		= a_dlg.GetControl<UILabel>( "La_JGBP" );
			LB_Other_GuildMemberNum			= a_dlg.GetControl<UILabel>( "La_JGMemberNum" );
			LB_Other_Language				= a_dlg.GetControl<UILabel>( "La_Language" );
			LB_Other_GuildLimitLevel		= a_dlg.GetControl<UILabel>( "La_LvLimit" );
			LB_Other_GuildLimitMP			= a_dlg.GetControl<UILabel>( "La_BPLimit" );
			BT_Join							= a_dlg.GetControl<UITextButton>( "BT_Join" );
			BT_WriteMail					= a_dlg.GetControl<UITextButton>( "BT_WriteMail" );
			BT_ViewMember					= a_dlg.GetControl<UITextButton>( "BT_ViewMember" );
			BT_Close						= a_dlg.GetControl<UITextButton>( "BT_JGclose" );
			La_Recruit_Notice				= a_dlg.GetControl<UILabel>( "La_Recruit_Notice" );
		}

		/// <summary>
		/// Shows exactly one of two leader labels: the plain name when HasJob is false, or the
		/// job-decorated colored name when it is true. Each control is null-checked, so a layout
		/// lacking one still works.
		/// </summary>
		public void SetLeaderName( long masterCharID, short masterJobID, string masterName )
		{
			bool bHasJob = NrTSingleton<MGMGManager>.Instance.HasJob( masterJobID, masterCharID );

			if ( LB_Other_GuildLeaderName != null )
			{
				LB_Other_GuildLeaderName.gameObject.SetActive( !bHasJob );
				LB_Other_GuildLeaderName.text = masterName;
			}

			if ( LB_Other_GuildLeaderName_MG != null )
			{
				LB_Other_GuildLeaderName_MG.gameObject.SetActive( bHasJob );
				LB_Other_GuildLeaderName_MG.text = NrTSingleton<MGMGManager>.Instance.GetJobAndCharNameWithColor( masterCharID, masterName, masterJobID, false );
			}

			// With a job, the sprite name is set and the matching atlas is looked up from it, so
			// the name must be assigned before the atlas. Without a job, the sprite object is
			// hidden.
			if ( DT_MG != null && bHasJob )
			{
				string strSpriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique( masterJobID, masterCharID );
				DT_MG.spriteName = strSpriteName;
				DT_MG.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName( DT_MG.spriteName );
			}
			else if ( DT_MG != null )
			{
				DT_MG.gameObject.SetActive( bHasJob );
			}
		}
	}

	/// <summary>
	/// Remembered so the parameterless Set_LayerType can reapply the last chosen layer.
	/// </summary>
	private E_LAYER_TYPE							m_eLayerType;

	private cUIInfo_Layer1							m_UIInfo_Layer1;
	private cUIInfo_Layer2							m_UIInfo_Layer2;


	public NewGuild_GuildInfo_Dlg()
	{
	}

	/// <summary>
	/// Both layer holders must exist before Bind_Event, because it subscribes to their buttons.
	/// </summary>
	public override void OnInitComponent()
	{
		UISprite sprite = GetControl<UISprite>( "DT_MakeGuildBG" );
		// A collider on the background sprite lets it take touches, so they do not fall through to
		// whatever lies behind the dialog.
		NGUITools.AddWidgetCollider( sprite.gameObject );

		m_UIInfo_Layer1 = new cUIInfo_Layer1( this );
		m_UIInfo_Layer2 = new cUIInfo_Layer2( this );

		Bind_Event();
	}

	public override void OnInitData()
	{

	}

	public override void OnShow ()
	{

	}

	public override void OnHide ()
	{

	}

	public override void OnEnter ()
	{

	}

	public override void OnClose ()
	{
	}

	public override void	OnRefresh()
	{
	}

	/// <summary>
	/// Close, cancel and the info layer's close button all share one handler. The info-layer
	/// handlers depend on button data set by the detail-info response.
	/// </summary>
	void Bind_Event()
	{
		m_UIInfo_Layer1.BT_MG_Close.Click		+= OnClick_Close;
		m_UIInfo_Layer1.BT_MG_Cancel.Click		+= OnClick_Close;
		m_UIInfo_Layer1.BT_MG_OK.Click			+= OnClick_CreateGuild;

		m_UIInfo_Layer2.BT_Close.Click			+= OnClick_Close;
		m_UIInfo_Layer2.BT_Join.Click			+= OnClick_JoinGuild;
		m_UIInfo_Layer2.BT_ViewMember.Click		+= OnClick_View_GuildMember;
		m_UIInfo_Layer2.BT_WriteMail.Click		+= OnClick_WriteMail_Guild;
	}

	public void	Set_LayerType( E_LAYER_TYPE a_eLayerType )
	{
		m_eLayerType = a_eLayerType;
		Set_LayerType();
	}

	public void	Set_LayerType()
	{
		// Both branches set both layers, so exactly one layer is visible after a recognized type.
		switch (m_eLayerType)
		{
			case E_LAYER_TYPE.E_LAYER_MAKEGUILD:
			{
				SetShowLayer( (int)E_LAYER_TYPE.E_LAYER_MAKEGUILD, true );
				SetShowLayer( (int)E_LAYER_TYPE.E_LAYER_OTHERGUILDINFO, false );
			}
			break;
			case E_LAYER_TYPE.E_LAYER_OTHERGUILDINFO:
			{
				SetShowLayer( (int)E_LAYER_TYPE.E_LAYER_MAKEGUILD, false );
				SetShowLayer( (int)E_LAYER_TYPE.E_LAYER_OTHERGUILDINFO, true );
			}
			break;
		}
	}

	void OnClick_Close(UITextButton obj)
	{
		TsLog.LogError( "길드 창설창 닫기" );
		Close();
	}

	/// <summary>
	/// Unboxes the guild id stored in the button's data by OnRecv_GS_NEWGUILD_DETAILINFO_ACK. The
	/// request is sent with the loading spinner shown, and the dialog closes without waiting for
	/// the reply.
	/// </summary>
	void OnClick_View_GuildMember(UITextButton obj)
	{
		Int64 GuildID = (Int64)obj.data;

		PROTOCOL.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ GETREQ = new global::PROTOCOL.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ();

		GETREQ.l_GuildID				= GuildID;

		PROTOCOL.SendPacket.GetInstance().SendObject(global::PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_VIEW_GUILDMEMBER_GET_REQ,GETREQ);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		Close();
	}

	void OnClick_WriteMail_Guild(UITextButton obj)
	{
		TsLog.LogError( "OnClick_WriteMail_Guild" );
	}

	/// <summary>
	/// Checks run in order and each failure shows one system message and stops: name empty, name
	/// with a space, name of 11+ characters, then short name empty, with a space, outside 2–3
	/// characters, or not numbers/English only. The message is never rejected; it is defaulted
	/// instead.
	/// </summary>
	void OnClick_CreateGuild(UITextButton obj)
	{
		string GuildName = m_UIInfo_Layer1.TF_MGName.value;
		if (string.IsNullOrEmpty(GuildName))
		{
			string Title = NrTSingleton<TableText>.Instance.GetTextByInterface("690");
			Main_UI_SystemMessage.ADDMessage(Title);
			return;
		}
		else if (GuildName.Contains(" "))
		{
			string TEXT_POPUP_07 = NrTSingleton<TableText>.Instance.GetTextByNotify("24");
			Main_UI_SystemMessage.ADDMessage(TEXT_POPUP_07);
			return;
		}
		else if (GuildName.Length >= 11)
		{
			string TEXT_POPUP_18_GUILD_NAME_LENGTH = NrTSingleton<TableText>.Instance.GetTextByInterface("3002");
			Main_UI_SystemMessage.ADDMessage(TEXT_POPUP_18_GUILD_NAME_LENGTH);
			return;
		}

		string GuildMessage = m_UIInfo_Layer1.TF_MGMessage.value;
		// An empty message is replaced by a table text template with its guildname parameter
		// filled in with the entered name.
		if (string.IsNullOrEmpty(GuildMessage))
		{
			string _welcomeMessage = NrTSingleton<TableText>.Instance.GetTextByInterface("701");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref GuildMessage, _welcomeMessage, "guildname", GuildName);
		}

		string GuildSubName = m_UIInfo_Layer1.TF_MGName2.value;
		if (string.IsNullOrEmpty(GuildSubName))
		{
			string Title = NrTSingleton<TableText>.Instance.GetTextByNotify("330");
			Main_UI_SystemMessage.ADDMessage(Title);
			return;
		}
		else if (GuildSubName.Contains(" "))
		{
			string TEXT_POPUP_07 = NrTSingleton<TableText>.Instance.GetTextByNotify("24");
			Main_UI_SystemMessage.ADDMessage(TEXT_POPUP_07);
			return;
		}
		else if ( GuildSubName.Length >= 4 || GuildSubName.Length < 2 )
		{
			string TEXT_POPUP_06 = NrTSingleton<TableText>.Instance.GetTextByNotify("249");
			Main_UI_SystemMessage.ADDMessage(TEXT_POPUP_06);
			return;
		}
		else if (!Plugin_Common.IsNumberOrEng( GuildSubName))
		{
			string TEXT_POPUP_06 = NrTSingleton<TableText>.Instance.GetTextByNotify("249");
			Main_UI_SystemMessage.ADDMessage(TEXT_POPUP_06);
			return;
		}

		// 중복클릭 옵션 추가
		if ( NrTSingleton<ButtonClickManager>.Instance.Check_Button_Lock( 1 ) )
			return;

		TsLog.LogError( "Send GS_NEWGUILD_CREATE_REQ" );

		// This point is reached only after every check passed and the button-lock check did not
		// return. The three strings are copied into the packet's character fields through
		// TKString.StringChar.
		PROTOCOL.GS_NEWGUILD_CREATE_REQ	Send = new PROTOCOL.GS_NEWGUILD_CREATE_REQ();

		TKString.StringChar( GuildSubName, ref Send.strShortGuildName );
		TKString.StringChar( GuildName, ref Send.strGuildName );
		TKString.StringChar( GuildMessage, ref Send.strGuildMessage );

		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_CREATE_REQ, Send );
		LoadingSpin_Dlg.Show_LoadingSpin(true);
		// The dialog closes right after sending, so the create result must be handled outside this
		// dialog.
		Close();
	}
	
	/// <summary>
	/// Uses the guild id that the detail-info response stored on the button. The apply request
	/// itself is sent by NewGuildManager.
	/// </summary>
	void OnClick_JoinGuild(UITextButton obj)
	{
		TsLog.LogError( "OnClick_JoinGuild" );

		Int64 GuildID = (Int64)obj.data;
		NrTSingleton<NewGuildManager>.Instance.Send_GS_NEWGUILD_MEMBER_APPLY_REQ( GuildID );
		Close();
	}



	#region Network
	/// <summary>
	/// Fills the info layer from the server's guild detail. Button data, texts, flag image and join
	/// state are all set here, and the loading spinner is hidden at the end.
	/// </summary>
	public void OnRecv_GS_NEWGUILD_DETAILINFO_ACK( PROTOCOL.GS_NEWGUILD_DETAILINFO_ACK ACK )
	{
		// These ids are what the click handlers cast back to Int64. Before this response arrives
		// the buttons carry no id.
		m_UIInfo_Layer2.BT_Join.data			= ACK.i64GuildID;
		m_UIInfo_Layer2.BT_ViewMember.data		= ACK.i64GuildID;
		m_UIInfo_Layer2.BT_WriteMail.data		= ACK.i64GuildID;

		// For example, 12 of 30 members gives "12/30". The N0 format groups digits by culture, so
		// 1234567 becomes "1,234,567" under an English culture.
		string strMemberNum = string.Format("{0}/{1}", ACK.i32CurMemberNum, ACK.i32MaxMemberNum );
		string strMilitaryPoint = string.Format("{0:N0}", ACK.i64GuildMilitaryPoint );

		// 레벨, 군사력 제한
		string strText = string.Empty;
		// Fills the recruit notice from a template whose level and military-point parameters take
		// the join limits.
		string strLimitLevel = NrTSingleton<TableText>.Instance.GetTextByInterface("1507");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, strLimitLevel, "guildsetLv", ACK.i32JoinLimitLevel.ToString(), "guildsetPoint", ACK.i64JoinLimitMilitaryPoint.ToString());

		m_UIInfo_Layer2.SetLeaderName( ACK.i64MasterCharId, ACK.i16MasterJobId, TKString.NEWString( ACK.strMasterName ) );

		string strGuilName = TKString.NEWString( ACK.strGuildName );
		string strSubName = TKString.NEWString( ACK.strGuildSubName );
		// A non-empty short name is prefixed in brackets, so "ABC" and "Knights" display as "[ABC]
		// Knights".
		if (strSubName != string.Empty)
			strGuilName = string.Format("[{0}] {1}", strSubName, strGuilName );
		m_UIInfo_Layer2.LB_Other_GuildName.text					= strGuilName;

		m_UIInfo_Layer2.LB_Other_GuildMilitaryPoint.text		= strMilitaryPoint;
		m_UIInfo_Layer2.LB_Other_GuildMemberNum.text			= strMemberNum;
		m_UIInfo_Layer2.La_Recruit_Notice.text					= strText;

		// A custom flag is drawn only when both the flag and pattern indexes are positive.
		// Otherwise the basic texture is used.
		if(ACK.flag_Info.FlagIDX > 0 && ACK.flag_Info.PatternIDX > 0)
		{
			NrTSingleton<GuildFlagManager>.Instance.SetGuildFlag(ACK.flag_Info, m_UIInfo_Layer2.DT_JGImage);			
		}
		else
		{
			NrTSingleton<GuildFlagManager>.Instance.GetbasicTexture(m_UIInfo_Layer2.DT_JGImage);
		}


		// 존재여부
		bool bExistGuild = NrTSingleton<NewGuildManager>.Instance.IsExistGuild();
		// A player who already belongs to a guild sees no join button and no limit labels.
		if (bExistGuild)
		{
			m_UIInfo_Layer2.BT_Join.gameObject.SetActive(false);
			m_UIInfo_Layer2.LB_Other_GuildLimitLevel.gameObject.SetActive( false );
			m_UIInfo_Layer2.LB_Other_GuildLimitMP.gameObject.SetActive( false );
		}
		else
		{
			m_UIInfo_Layer2.BT_Join.gameObject.SetActive(true);

			// 자동가입여부
			bool bIsAutoJoin = (ACK.byIsAutoJoin == 1)?(true):(false);

			// Each limit label is visible only when its limit is above zero.
			m_UIInfo_Layer2.LB_Other_GuildLimitLevel.gameObject.SetActive( ( ACK.i32JoinLimitLevel > 0 )?( true ):( false ) );
			m_UIInfo_Layer2.LB_Other_GuildLimitMP.gameObject.SetActive( ( ACK.i64JoinLimitMilitaryPoint > 0 )?( true ):( false ) );


			// Auto-join guilds enable the button regardless of the limits. Otherwise the button is
			// disabled when either limit is unmet and is relabelled as an application.
			if (bIsAutoJoin)
			{
				m_UIInfo_Layer2.BT_Join.isEnabled = true;
				string strJoin = NrTSingleton<TableText>.Instance.GetTextByInterface("703");
				m_UIInfo_Layer2.BT_Join.text = strJoin;
			}
			else
			{
				int iLimitGovLv						= Common_Building_Manager.Get_GovernmentLv();	// 내건물 레벨
				long lMyCharacterMilitaryPoint		= NrTSingleton<NrCharacterManager>.Instance.CalcBattlePoint();	// 내군사력
				// Either shortfall blocks the player. With a level limit of 10 and a building
				// level of 8, the button is disabled whatever the military point. A limit of 0
				// cannot block a value of zero or more.
				bool bIsLimited = ( iLimitGovLv	<	ACK.i32JoinLimitLevel || 
									lMyCharacterMilitaryPoint <	ACK.i64JoinLimitMilitaryPoint )?( true ):( false );

				m_UIInfo_Layer2.BT_Join.isEnabled = !bIsLimited;

				if ( ACK.i32JoinLimitLevel > 0 )
				{
					string	strSouce = string.Empty;
					string strLimitLevelSetting = NrTSingleton<TableText>.Instance.GetTextByInterface("3023");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSouce, strLimitLevelSetting, "Lv", ACK.i32JoinLimitLevel.ToString() );
					m_UIInfo_Layer2.LB_Other_GuildLimitLevel.text							= strSouce;
				}

				if ( ACK.i64JoinLimitMilitaryPoint > 0 )
				{
					string	strSouce = string.Empty;
					string strLimitMilitaryPointSetting = NrTSingleton<TableText>.Instance.GetTextByInterface("3024");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strSouce, strLimitMilitaryPointSetting, "BP", ACK.i64JoinLimitMilitaryPoint.ToString() );
					m_UIInfo_Layer2.LB_Other_GuildLimitMP.text								= strSouce;
				}
	

				string strApply = NrTSingleton<TableText>.Instance.GetTextByInterface("3022");
				m_UIInfo_Layer2.BT_Join.text = strApply;
			}
		}
		// Hides the spinner once the layer is fully populated.
		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}
	#endregion
}
