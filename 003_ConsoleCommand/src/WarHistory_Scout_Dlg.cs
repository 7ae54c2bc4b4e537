/*
 * Fills a popup that shows one scout report: castle, resource site or fortress castle, chosen by
 * the report's history type. The caller first calls SetInfo to store the report and its soldier
 * array, then ShowInfo, which switches layers and fills the labels, the resource list and the
 * soldier list from that stored report. Each show path also writes the target coordinates into
 * BookMarkManager, which OnClick_Go later uses to move the map. Support rows follow a separate
 * sequence: InitSupportNlb, AddSupportNlb once per row, then SetSupportNlb. Those rows show
 * soldiers seven at a time, and their arrow buttons page through up to 55 entries.
 */
using UnityEngine;
using System;
using Teldetec.Framework.Stage;
using System.Collections.Generic;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

using TownData;

public class WarHistory_Scout_Dlg : Form
{
	/// <summary>
	/// Soldier slots per support row page; this is also the page step used when paging through a
	/// row's soldier array.
	/// </summary>
	private const int ShowMaxSolNum = 7;		//몬스터 슬롯 표시 개수
	/// <summary>
	/// Arrow button data packs two values into one int: data = listIdx + subIdx * IDX_CUT. For
	/// example, row 3 on page 2 gives 200003, which % IDX_CUT and / IDX_CUT split back into 3 and
	/// 2.
	/// </summary>
	private const int IDX_CUT = 100000;         //NLB index Cut

    /// <summary>
    /// One row of the reward/resource list; resourceType is also the index used to look up the
    /// resource's icon unique and name.
    /// </summary>
    public class NLB_BattleRewardInfo
    {
        public long itemunique;
        public int resource_num;
        public int resourceType;
    }

	BindScrollView m_NLB_MonList;		//몬스터 리스트
	UILabel m_La_EnemyPosition;			//적 위치
	UILabel m_La_Day;					//날짜
	UILabel m_La_Time;					//시간
	BindScrollView m_NLB_BattleReward;	//보상 아이템 리스트
	UITexture m_DT_DEFGeneral;			//수비 대장 이미지
	UILabel m_La_DEFGeneralName;		//수비 대장 이름
	UITextButton m_BT_General_Info;		//수비 대장 정보 보기
	UILabel m_La_DefenceNum;			//수비 병력 수
	UILabel m_La_TrapText;				//덫병력 글자
	UILabel m_La_TrapNum;				//덫병력 수
	UILabel m_Label_EnemyName;			//적사령관이름
	UITextButton m_BT_GPSGo;			//그 곳으로 이동하기
	UILabel LbAllyCount;
	UITextButton BtAllyInfo;
	UILabel m_La_BRInfo;				//전투 보상 정보 텍스트
	UILabel m_Label_TITLE;				//타이틀		- 성, 자원입니다
	BindScrollView m_NLB_MilitaryInfo;
	UILabel m_Label_EnemyGuild;

	/// <summary>
	/// Report set by SetInfo; all show, draw and click handlers read it, so SetInfo must run before
	/// any of them.
	/// </summary>
	protected Protocol.Plugin.Define.SCOUT_HISTORY_INFO m_scout_info;
	protected List<Protocol.Plugin.Define.SOLDIER_INFO> m_soldier_list = new List<Protocol.Plugin.Define.SOLDIER_INFO>();

    /// <summary>
    /// Control names looked up inside each support row; the per-slot names below get a 1-based slot
    /// number appended by the slotChk lambdas.
    /// </summary>
    private string	DT_GenIMG			= "DT_GenIMG";
    private string	La_TotalSolNum		= "La_TotalSolNum";
    private string	La_General			= "La_General";
    private string	BT_ArrowL			= "BT_ArrowL";
    private string	BT_ArrowR			= "BT_ArrowR";
    private string	BT_Return			= "BT_Return";
    private string	Label_Gname			= "Label_Gname";
    private string	DrawTexture_Grade01	= "DrawTexture_Grade01";
    private string	DrawTexture_Grade02	= "DrawTexture_Grade02";
    private string	DrawTexture_Grade03	= "DrawTexture_Grade03";
    private string	DrawTexture_Grade04	= "DrawTexture_Grade04";
    private string	DrawTexture_Grade05	= "DrawTexture_Grade05";
    
    private string DT_SolBG			= "DT_SolBG";
    private string DT_SolIMG		= "DT_SolIMG";
    private string La_SolName		= "La_SolName";
    private string La_SolNum		= "La_SolNum";
    private string DT_TierBG		= "DT_TierBG";
    private string La_Tier			= "La_Tier";

    /// <summary>
    /// Builds a per-slot control name from a base name, such as "DT_SolIMG" plus "1".
    /// </summary>
    private delegate string SlotChk(string parser);

    /// <summary>
    /// Holds support rows in the same order they were added to m_NLB_MilitaryInfo, so a row's list
    /// index can find its BATTLE_INFO when paging.
    /// </summary>
    private List<BATTLE_INFO> supportList = new List<BATTLE_INFO>();
    /// <summary>
    /// Running sum of soldiers over every bind of a support row; InitSupportNlb is the only place
    /// that resets it.
    /// </summary>
    private int totalSolNum = 0;

    /// <summary>
    /// Looks up every control and hooks the three scroll list callbacks; all other methods use
    /// these fields, so this must run first.
    /// </summary>
    public override void	OnInitComponent()
	{	
		container.isBlackBg = true;
		
		UITextButton		BT_Close			= GetControl<UITextButton>("BT_Close");			
		SetCloseButton( BT_Close );

		m_NLB_MonList = GetControl<BindScrollView>("NLB_MonList");
		// Each list is initialised with the container depth and GUI layer so its rows render
		// inside this dialog.
		m_NLB_MonList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_MonList.OnChange += SetNLB_MonListItem;

		m_La_EnemyPosition = GetControl<UILabel>("La_EnemyPosition");
		m_La_Day = GetControl<UILabel>("La_Day");
		m_La_Time = GetControl<UILabel>("La_Time");
		m_NLB_BattleReward = GetControl<BindScrollView>("NLB_BattleReward");
		m_NLB_BattleReward.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_BattleReward.OnChange += SetNLB_BattleRewardItem;

		m_DT_DEFGeneral = GetControl<UITexture>("DT_DEFGeneral");
		m_La_DEFGeneralName = GetControl<UILabel>("La_DEFGeneralName");
		m_BT_General_Info = GetControl<UITextButton>("BT_General_Info");
		m_BT_General_Info.Click = OnClick_BT_General_Info;

		m_La_DefenceNum = GetControl<UILabel>("La_DefenceNum");
		m_La_TrapText = GetControl<UILabel>("La_TrapText");
		m_La_TrapNum = GetControl<UILabel>("La_TrapNum");
		m_Label_EnemyName = GetControl<UILabel>("Label_EnemyName");
		m_BT_GPSGo = GetControl<UITextButton>("BT_GPSGo");
		m_BT_GPSGo.Click = OnClick_Go;
        m_La_BRInfo = GetControl<UILabel>("La_BRInfo");

		LbAllyCount = GetControl<UILabel>("Label_AllyCount");
		BtAllyInfo = GetControl<UITextButton>("Button_AllyInfo");
		BtAllyInfo.Click = OnClickSupportInfo;

		m_Label_TITLE = GetControl<UILabel>("Label_TITLE");
        m_NLB_MilitaryInfo = GetControl<BindScrollView>("NLB_MilitaryInfo");
		m_NLB_MilitaryInfo.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_MilitaryInfo.OnChange += SetNLB_MilitaryItem;

		m_Label_EnemyGuild = GetControl<UILabel>("Label_EnemyGuild");
	}
	
	public override void	OnInitData()
	{
	}

	public override void	OnShow()
	{
		// Keeps the three scroll lists at the container's current depth each time the dialog is
		// shown, since the depth may differ from the one used at init.
		m_NLB_MonList.depth = container.depth;
		m_NLB_BattleReward.depth = container.depth;
		m_NLB_MilitaryInfo.depth = container.depth;
	}

	public override void	OnHide()
	{
	}

	public override void	OnEnter()
	{
	}
	
	public override void	OnClose()
	{
	}
	
	public override void	OnRefresh()
	{
	}

	/// <summary>
	/// Dispatches on HistoryType: 2 castle, 5 resource site, 8 or 10 fortress castle. Any other
	/// value closes the dialog without drawing anything.
	/// </summary>
	public void ShowInfo()
	{
		if ( m_scout_info.HistoryType == 2 ) // 성 정찰
		{
			_show_scout_castle();
		}
		else if ( m_scout_info.HistoryType == 5 ) // 자원지 정찰
		{
			_show_scout_resource();
		}
		else if ( m_scout_info.HistoryType == 8 || m_scout_info.HistoryType == 10 ) // 거점성 정찰
		{
			_show_scout_enthrone();
		}
		else 
		{
			Close();	//유효하지 않은 정찰결과임으로 다이얼로그 닫음.
		}
	}

	/// <summary>
	/// Castle view: layers 0, 1 and 2 on, 3 and 4 off, then position, time, defence general, enemy
	/// and guild names, owned resources, soldiers and ally count.
	/// </summary>
	void _show_scout_castle()
	{
		SetShowLayer( 0 , true );
		SetShowLayer( 1 , true );
		SetShowLayer( 2 , true );
		SetShowLayer( 3 , false );
		SetShowLayer( 4 , false );

		m_Label_TITLE.text = NrTSingleton<TableText>.Instance.GetTextByInterface("934");
		string position = string.Empty;
		// Interface text 249 is a template whose X and Y parameters are replaced with the report's
		// coordinates.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref position, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", m_scout_info.Pos_X, "Y", m_scout_info.Pos_Y );
		m_La_EnemyPosition.text = position;
		// The same coordinates are stored for OnClick_Go, which moves the map to them.
		NrTSingleton<BookMarkManager>.Instance.POS_X = m_scout_info.Pos_X;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = m_scout_info.Pos_Y;

		string lastDate = Plugin_Common.GetDueDatetoString( m_scout_info.ServerTime );
		m_La_Day.text = lastDate;
		string lastTime = Plugin_Common.GetDueDateString_HMS( m_scout_info.ServerTime );
		m_La_Time.text = lastTime;

		// General portrait and name are only set when GeneralKind is positive; otherwise the
		// controls keep whatever they showed before.
		if ( m_scout_info.GeneralKind > 0 )
		{
			m_DT_DEFGeneral.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( m_scout_info.GeneralKind, eCHAR_IMG_TYPE.REGISTDEFENCE );
			m_La_DEFGeneralName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name( m_scout_info.GeneralKind );
		}

		string enemy_name = TKString.NEWString( m_scout_info.CharName );

		// For a negative CharID, CharName holds a castle id before the first '@'. If it parses to
		// a non-zero id, the name is replaced by that castle's table text with its "Lv" parameter
		// filled. For example, "12@..." gives castle 12.
		if ( m_scout_info.CharID < 0 ) // NPC 성이다.
		{
			int castle_id = 0;
			string[] name_ids = enemy_name.Split( new char[] { '@' } );
			if ( name_ids.Length > 0 )
			{
				int.TryParse( name_ids[ 0 ], out castle_id );
				NrDataNpcCastleInfo cinfo = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData( castle_id );

				if ( castle_id != 0 )
				{
					enemy_name = NrTSingleton<TableText>.Instance.GetText( (int)cinfo.langType, cinfo.langIdx );
					NrTSingleton<CTextParser>.Instance.ReplaceParam( ref enemy_name, enemy_name, "Lv", cinfo.lv );
				}
			}
		}
		m_Label_EnemyName.text = enemy_name;
		// Guild text is only written when GuildID is positive, so otherwise the label keeps its
		// earlier text. A non-empty sub name is prefixed in brackets: sub "AB" and name "Wolves"
		// give "[AB] Wolves".
		if( m_scout_info.GuildID > 0 )
		{
			string guild_name = TKString.NEWString( m_scout_info.GuildName );
			string guild_sub_name = TKString.NEWString( m_scout_info.GuildSubName );
			
			if( guild_sub_name != string.Empty )
			{
				guild_name = string.Format("[{0}] {1}", guild_sub_name, guild_name);
			}
			
			m_Label_EnemyGuild.text = guild_name;
		}

		DrawHaveResourcesList();
		
		DrawSolList();

		m_La_DefenceNum.text = Plugin_Common.Number_Format( m_scout_info.TotalSolNum );

        // The count is allied generals plus one, so GeneralNum 2 shows 3. The ally info button
        // appears only when GeneralNum is not zero.
        LbAllyCount.text = Plugin_Common.Number_Format((int)(m_scout_info.GeneralNum + 1));
		if( m_scout_info.GeneralNum == 0 )
		{
			BtAllyInfo.gameObject.SetActive(false);
		}
		else
		{
			BtAllyInfo.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Resource site view: layers 0 and 2 on, and the ally button and trap labels hidden. The enemy
	/// label is built from a per-resource-type template, and the list shows only the collected
	/// amount.
	/// </summary>
	void _show_scout_resource()
	{
		SetShowLayer( 0 , true );
		SetShowLayer( 2 , true );
		SetShowLayer( 1 , false );
		SetShowLayer( 3 , false );
		SetShowLayer( 4 , false );

		BtAllyInfo.gameObject.SetActive(false);
		m_La_TrapText.gameObject.SetActive(false);
		m_La_TrapNum.gameObject.SetActive(false);

		string enemy_name = TKString.NEWString( m_scout_info.CharName );
		string guild_name = TKString.NEWString( m_scout_info.GuildName );
		int general_kind = m_scout_info.GeneralKind;
		// For a negative CharID, CharName must split into at least two '@' parts: castle id, then
		// general kind. For example, "12@3005" gives castle 12 and general 3005. The general kind
		// parsed here replaces the report's GeneralKind for the portrait below.
		if ( m_scout_info.CharID < 0 ) // NPC 성이다.
		{
			int castle_id = 0;
			string[] name_ids = enemy_name.Split( new char[] { '@' } );
			if ( name_ids.Length > 1 )
			{
				int.TryParse( name_ids[ 0 ], out castle_id );
				int.TryParse( name_ids[ 1 ], out general_kind );
				NrDataNpcCastleInfo cinfo = NrTSingleton<NrTableNpcCastleInfo>.Instance.GetData( castle_id );

				enemy_name = NrTSingleton<TableText>.Instance.GetText( (int)cinfo.langType, cinfo.langIdx );
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref enemy_name, enemy_name, "Lv", cinfo.lv );
				NrDataNpcGuildInfo npcguildinfo = NrTSingleton<NrTableNpcGuildInfo>.Instance.GetData( cinfo.guildID );
				if ( npcguildinfo != null )
				{
					guild_name = NrTSingleton<TableText>.Instance.GetText( (int)npcguildinfo.langType, npcguildinfo.langIdx );
				}
			}
		}

		m_La_BRInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1844");
		m_Label_TITLE.text = NrTSingleton<TableText>.Instance.GetTextByInterface("934");
		string position = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref position, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", m_scout_info.Pos_X, "Y", m_scout_info.Pos_Y );
		m_La_EnemyPosition.text = position;
		NrTSingleton<BookMarkManager>.Instance.POS_X = m_scout_info.Pos_X;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = m_scout_info.Pos_Y;
		string lastDate = Plugin_Common.GetDueDatetoString( m_scout_info.ServerTime );
		m_La_Day.text = lastDate;
		string lastTime = Plugin_Common.GetDueDateString_HMS( m_scout_info.ServerTime );
		m_La_Time.text = lastTime;

		// Uses general_kind, which may come from the parsed name rather than the report.
		if ( general_kind > 0 )
		{
			m_DT_DEFGeneral.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( general_kind, eCHAR_IMG_TYPE.REGISTDEFENCE );
			m_La_DEFGeneralName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name( general_kind );
		}
		if( m_scout_info.GuildID > 0 )
		{
			string guild_display_name = TKString.NEWString( m_scout_info.GuildName );
			string guild_sub_name = TKString.NEWString( m_scout_info.GuildSubName );
			
			if( guild_sub_name != string.Empty )
			{
				guild_display_name = string.Format("[{0}] {1}", guild_sub_name, guild_display_name);
			}
			
			m_Label_EnemyGuild.text = guild_display_name;
		}

		// ResourceType 1 to 5 picks interface text 1839 to 1843, and each template's "player"
		// parameter gets the enemy name. Any other value leaves m_Label_EnemyName unchanged.
		switch ( m_scout_info.ResourceType )
		{
		case 1:
			string text = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text , NrTSingleton<TableText>.Instance.GetTextByInterface("1839") , "player" , enemy_name );
			m_Label_EnemyName.text = text;
			break;
		case 2:
			string text2 = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text2 , NrTSingleton<TableText>.Instance.GetTextByInterface("1840") , "player" , enemy_name );
			m_Label_EnemyName.text = text2;
			break;
		case 3:
			string text3 = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text3 , NrTSingleton<TableText>.Instance.GetTextByInterface("1841") , "player" , enemy_name );
			m_Label_EnemyName.text = text3;
			break;
		case 4:
			string text4 = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text4 , NrTSingleton<TableText>.Instance.GetTextByInterface("1842") , "player" , enemy_name );
			m_Label_EnemyName.text = text4;
			break;
		case 5:
			string text5 = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref text5 , NrTSingleton<TableText>.Instance.GetTextByInterface("1843") , "player" , enemy_name );
			m_Label_EnemyName.text = text5;
			break;
		default:
			break;
		}

		DrawCollectResource();
		DrawSolList();

		m_La_DefenceNum.text = Plugin_Common.Number_Format( m_scout_info.TotalSolNum );
	}

	/// <summary>
	/// Fortress view: layers 0 and 3 on. CharID is used as the fortress table id rather than a
	/// character id.
	/// </summary>
	void _show_scout_enthrone()
	{
		SetShowLayer( 0 , true );
		SetShowLayer( 3 , true );
		SetShowLayer( 1 , false );
		SetShowLayer( 2 , false );
		SetShowLayer( 4 , false );

		int castleID = (int)m_scout_info.CharID;
		string castleName = string.Empty;
		string name = string.Empty;

		// If the table has no entry, name and castleName both stay empty, so the title and enemy
		// label show empty parameters. Interface text 2684 is appended to a name unless that
		// castle's type is 8.
		NrDataEnthroneCastleInfo castleInfo = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(castleID);
		if(castleInfo != null)
		{
			name = NrTSingleton<TableText>.Instance.GetText(castleInfo.langType, castleInfo.langIdx);
			if(castleInfo.type != 8)
			{
				name += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			}

			// A targetKind of 0 shows the castle's own name. Otherwise the enemy label shows the
			// target castle's name, while the title still uses this castle's name.
			if(castleInfo.targetKind == 0)
			{
				castleName = name;
			}
			else
			{
				NrDataEnthroneCastleInfo castleInfoTarget = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(castleInfo.targetKind);
				if(castleInfoTarget != null)
				{
					castleName = NrTSingleton<TableText>.Instance.GetText(castleInfoTarget.langType, castleInfoTarget.langIdx);
					
					if(castleInfoTarget.type != 8)
					{
						castleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
					}
				}
			}
		}

		string titleFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("2640");
		string titleText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref titleText, titleFormat, 
			"Castlename", name);

		m_Label_TITLE.text = titleText;

		string position = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref position, NrTSingleton<TableText>.Instance.GetTextByInterface("249"), "X", m_scout_info.Pos_X, "Y", m_scout_info.Pos_Y );
		m_La_EnemyPosition.text = position;
		NrTSingleton<BookMarkManager>.Instance.POS_X = m_scout_info.Pos_X;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = m_scout_info.Pos_Y;

		string lastDate = Plugin_Common.GetDueDatetoString( m_scout_info.ServerTime );
		m_La_Day.text = lastDate;
		string lastTime = Plugin_Common.GetDueDateString_HMS( m_scout_info.ServerTime );
		m_La_Time.text = lastTime;

		m_Label_EnemyName.text = castleName;

		if (0 < m_scout_info.GuildID)
		{
			string guild_name = TKString.NEWString(m_scout_info.GuildName);
			string guild_sub_name = TKString.NEWString(m_scout_info.GuildSubName);
			
			if (guild_sub_name != string.Empty)
			{
				guild_name = string.Format("[{0}] {1}", guild_sub_name, guild_name);
			}
			m_Label_EnemyGuild.text = guild_name;
		}

		m_La_DefenceNum.text = Plugin_Common.Number_Format(m_scout_info.TotalSolNum);

		// With no generals and no defenders, layer 4 replaces layer 3 while layer 0 stays on.
		if(0 >= m_scout_info.GeneralNum
			&& 0 >= m_scout_info.TotalSolNum)
		{
			// 영주가 없고 수비병도 없는 경우
			SetShowLayer( 0, true );
			SetShowLayer( 4, true );
			SetShowLayer( 1, false );
			SetShowLayer( 2, false );
			SetShowLayer( 3, false );
		}
	}

	/// <summary>
	/// Rebuilds the reward list from ResourceNum, where the array index is the resource type and
	/// zero or negative amounts are skipped. For example, {0, 500, 0, 1200} yields two rows, types
	/// 1 and 3.
	/// </summary>
	public void DrawHaveResourcesList()
	{
		m_NLB_BattleReward.Clear();
		// 자원 정보
		for ( int i = 0; i < m_scout_info.ResourceNum.Length; ++i)
		{
			int resource = m_scout_info.ResourceNum[i];
			if (resource <= 0)
				continue;
			
			long itemunique = Plugin_Common.get_resource_itemunique(i);
			NLB_BattleRewardInfo data = new NLB_BattleRewardInfo();
			data.itemunique = itemunique;
			data.resourceType = i;
			data.resource_num = resource;
			
			m_NLB_BattleReward.AddItem(data);
			
		}
		// Called after all AddItem calls so the list lays out the final row set once.
		m_NLB_BattleReward.Repostiion();
	}

	/// <summary>
	/// Replaces the list with a single row: the report's ResourceType with the collected amount,
	/// which may be zero.
	/// </summary>
	void DrawCollectResource()
	{
		m_NLB_BattleReward.Clear();
		NLB_BattleRewardInfo data = new NLB_BattleRewardInfo();
		data.itemunique = Plugin_Common.get_resource_itemunique(m_scout_info.ResourceType);
		data.resourceType = m_scout_info.ResourceType;
		data.resource_num = m_scout_info.ResourceNum_Collect;
		m_NLB_BattleReward.AddItem(data);
		m_NLB_BattleReward.Repostiion();
	}

	/// <summary>
	/// Row binder for the reward list: icon from the item unique, name from the resource type, and
	/// count put into the COUNT parameter of interface text 699.
	/// </summary>
	void SetNLB_BattleRewardItem(LoopBaseItem _item,System.Object _data)
	{
		NLB_BattleRewardInfo data = _data as NLB_BattleRewardInfo;
		long itemunique = data.itemunique;
		int resource = data.resource_num;
		
		_item.Get<UITexture>("DT_ItemIcon").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemunique);

		_item.Get<UILabel>("La_ItemName").text = Plugin_Common.get_resource_item_name(data.resourceType);
		
		string strCount = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strCount, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(resource) );
		_item.Get<UILabel>("La_ItemNum").text = strCount;
	}

	/// <summary>
	/// Rebuilds the soldier list from m_soldier_list, skipping null entries and those with
	/// non-positive kind or count. Trap entries (weapon type 5) are still listed, but their count
	/// goes only into the trap total shown in m_La_TrapNum.
	/// </summary>
	public void DrawSolList()
	{
		int allSol = 0;
		int allTrap = 0;

		m_NLB_MonList.Clear();

		for(int i = 0; i < m_soldier_list.Count; ++i)
		{
			Protocol.Plugin.Define.SOLDIER_INFO monInfo = m_soldier_list[i];

			if ( monInfo == null 
                || monInfo.Sol_Kind <= 0 
                || monInfo.Sol_Cnt <= 0 )
				continue;

            short weaponType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(monInfo.Sol_Kind);
			if ( weaponType == 5 ) // 덫
			{
				//수비병 수 처리는 서버에서 해주는군..-_-
				allTrap += monInfo.Sol_Cnt;
			}
			else
			{
				allSol += monInfo.Sol_Cnt;
			}

            m_NLB_MonList.AddItem(monInfo);
		}

		m_NLB_MonList.Repostiion();
		m_La_TrapNum.text = Plugin_Common.Number_Format(allTrap);
	}

	/// <summary>
	/// Row binder for the soldier list: image, name and formatted count for the soldier kind in
	/// that row.
	/// </summary>
	void SetNLB_MonListItem(LoopBaseItem _item,System.Object _data)
	{
		Protocol.Plugin.Define.SOLDIER_INFO monInfo = _data as Protocol.Plugin.Define.SOLDIER_INFO;

		UITexture	m_DT_SolIcon	= _item.Get<UITexture>("DT_SolIcon");
		m_DT_SolIcon.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(monInfo.Sol_Kind);
		_item.Get<UILabel>("La_SolName").text = Base_Soldier_Manager.Get_Instance().Get_SolName(monInfo.Sol_Kind);
		_item.Get<UILabel>("La_SolNum").text = Plugin_Common.Number_Format(monInfo.Sol_Cnt);
	}

	/// <summary>
	/// Stores the report and copies the soldier array element by element into the reused list;
	/// _soldiers must not be null. Nothing is drawn until ShowInfo runs.
	/// </summary>
	public void SetInfo( Protocol.Plugin.Define.SCOUT_HISTORY_INFO _info, Protocol.Plugin.Define.SOLDIER_INFO[] _soldiers )
	{
		m_scout_info = _info;
		m_soldier_list.Clear();
		for ( int i = 0; i < _soldiers.Length; ++i )
		{
			m_soldier_list.Add(_soldiers[i]);
		}
	}

	void OnClick_Close( UITextButton obj )
	{
		Close();
	}

	/// <summary>
	/// Does nothing without a report or a positive GeneralKind. Otherwise it opens the general
	/// popup, which needs SetInfo before DrawGeneralDetail.
	/// </summary>
	void OnClick_BT_General_Info( UITextButton obj )
	{
		if(null == m_scout_info || m_scout_info.GeneralKind <= 0)
			return;

		WarHistory_Scout_General_Dlg gen_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<WarHistory_Scout_General_Dlg>(G_ID.WARHISTORY_SCOUT_GENERAL_DLG);
		if( gen_dlg != null  )
		{
			gen_dlg.SetInfo(m_scout_info);
			gen_dlg.DrawGeneralDetail();
		}
	}

	/// <summary>
	/// In the title scene it goes through the HUD's left menu and sets WORLDCHECK; elsewhere it
	/// calls WorldMapMove directly. Both rely on the coordinates a show method stored. This dialog
	/// and any open mailbox are then closed.
	/// </summary>
	void OnClick_Go( UITextButton obj )
	{
		if ( Scene.IsCurScene( Scene.Type.TITLEGAME ) == true )
		{
			Hud_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>( G_ID.HUD );
			if ( dlg != null && dlg.leftMenu != null )
			{
				dlg.leftMenu.MoveWorld();
				NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
			}
		}
		else
		{
			NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
		}

		Close();

        MailBox_Dlg mailDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
        if (mailDlg != null)
        {
            mailDlg.Close();
        }
    }

	/// <summary>
	/// Opens the military info popup and hands it the report's WarHistoryID before asking it to
	/// load scout support history.
	/// </summary>
	void OnClickSupportInfo(UITextButton obj)
	{
		TsLog.Log("OnClickSupportInfo" );
		DLG_Guild_Military_Info dlgInfo = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Military_Info>(G_ID.GUILD_MILITARY_INFO);
		if( dlgInfo != null  )
		{
			dlgInfo.SetTargetID(m_scout_info.WarHistoryID);
			dlgInfo.SetScoutSupportHistory();
		}
	}

	/// <summary>
	/// Starts a new support list: clears the soldier total, the scroll list and the parallel
	/// supportList together so their indexes stay aligned.
	/// </summary>
	public void InitSupportNlb()
	{
		totalSolNum = 0;
		m_NLB_MilitaryInfo.Clear();
		supportList.Clear();
	}

	/// <summary>
	/// Adds to both lists in the same order, which lets SetSoldierSlot map a row index back to its
	/// BATTLE_INFO.
	/// </summary>
	public void AddSupportNlb( BATTLE_INFO data)
	{
		m_NLB_MilitaryInfo.AddItem(data);
		supportList.Add(data);
	}

	/// <summary>
	/// Lays out the support list after all rows are added; the row binder runs from here on.
	/// </summary>
	public void SetSupportNlb()
	{
		m_NLB_MilitaryInfo.Repostiion();
	}

	/// <summary>
	/// Support row binder. A null entry shows layer 1 as an empty row. Otherwise it fills the
	/// general, star grade and first seven soldier slots, sets up the arrows and sums the row's
	/// total soldiers.
	/// </summary>
	void SetNLB_MilitaryItem(LoopBaseItem _item,System.Object _data)
	{
		BATTLE_INFO data = _data as BATTLE_INFO;
		int index = _item.index;

		if(null == data)
		{
			_item.SetShowLayer(0, false);
			_item.SetShowLayer(1, true);
		}
		else
		{
			_item.SetShowLayer(0, true);
			_item.SetShowLayer(1, false);

			// The fallback name and level/tier come from the fortress table entry for CharID, with
			// 1 as the default when no entry exists. The 2684 suffix is always added to this
			// castle's name. For a target castle's name, it is added only when this castle's type
			// is 5, 6 or 7.
			int castleID = (int)m_scout_info.CharID;
			string castleName = string.Empty;
			int monsterLv = 1;
			int monsterTier = 1;
			
			NrDataEnthroneCastleInfo castleInfo = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(castleID);
			if(castleInfo != null)
			{
				castleName = NrTSingleton<TableText>.Instance.GetText(castleInfo.langType, castleInfo.langIdx);
				castleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
				monsterLv = castleInfo.monsterLv;
				monsterTier = castleInfo.monsterTier;

				if(0 < castleInfo.targetKind)
				{
					NrDataEnthroneCastleInfo castleInfoTarget = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(castleInfo.targetKind);

					if(castleInfoTarget != null)
					{
						castleName = NrTSingleton<TableText>.Instance.GetText(castleInfoTarget.langType, castleInfoTarget.langIdx);
						if(castleInfo.type == 5 || castleInfo.type == 6 || castleInfo.type == 7 )
						{
							castleName += NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
						}
					}
				}
			}

			string labelText = string.Empty;
			int numSlot = 0;

			CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(data.general_kind);
			_item.Get<UITexture>(DT_GenIMG).mainTexture = charKindInfo.GetCharImg();

			string userName = TKString.NEWString( data.user_name );
			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("1569");
			// A non-empty user name means a player's general, so its own level and grade replace
			// the castle's monster values. Otherwise the castle name fills the "username"
			// parameter.
			if(!string.IsNullOrEmpty(userName))
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref labelText, labelText, "GName", charKindInfo.GetName(), "username", userName);
				monsterLv = data.general_level;
				monsterTier = data.general_grade;
			}
			else
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref labelText, labelText, "GName", charKindInfo.GetName(), "username", castleName);
			}
			
			_item.Get<UILabel>(La_General).text = labelText;

			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("378");
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref labelText, labelText, "GLV", monsterLv, "GName", charKindInfo.GetName());
			_item.Get<UILabel>(Label_Gname).text = labelText;

			// Each of the five star sprites gets its key from its position 0 to 4 and the tier.
			_item.Get<UISprite>(DrawTexture_Grade01, Common_General.GetGeneralStarKey( 0, monsterTier));
			_item.Get<UISprite>(DrawTexture_Grade02, Common_General.GetGeneralStarKey( 1, monsterTier));
			_item.Get<UISprite>(DrawTexture_Grade03, Common_General.GetGeneralStarKey( 2, monsterTier));
			_item.Get<UISprite>(DrawTexture_Grade04, Common_General.GetGeneralStarKey( 3, monsterTier));
			_item.Get<UISprite>(DrawTexture_Grade05, Common_General.GetGeneralStarKey( 4, monsterTier));
			
			int slot = 0;
			// The lambda captures slot itself, so each call uses the loop's current value: slot 0
			// gives the name suffix "1".
			SlotChk slotChk  = (string name) =>
			{
				return name + (slot + 1).ToString();
			};
			
			// Page 0 covers soldiers[0] to [6]. Slots with no kind have all six of their controls
			// hidden, and numSlot counts the filled ones.
			for (slot = 0; slot < ShowMaxSolNum; ++slot)
			{
                bool isActive = true;
				if ( data.soldiers[slot].solkind > 0 )
				{
					BATTLE_SOL_INFO solInfo = data.soldiers[slot];
					_item.Get<UITexture>(slotChk(DT_SolIMG)).mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(solInfo.solkind);
					_item.Get<UILabel>(slotChk(La_Tier)).text = Base_Soldier_Manager.Get_Instance().Get_Tier(solInfo.solkind).ToString();
					_item.Get<UILabel>(slotChk(La_SolName)).text = Base_Soldier_Manager.Get_Instance().Get_SolName(solInfo.solkind);
					_item.Get<UILabel>(slotChk(La_SolNum)).text = Plugin_Common.Number_Format(solInfo.solnum);

					++numSlot;
				}
                else
                {
                    isActive = false;
                }

                _item.Get<UISprite>(slotChk(DT_SolBG)).gameObject.SetActive(isActive); 
                _item.Get<UISprite>(slotChk(DT_TierBG)).gameObject.SetActive(isActive); 
                _item.Get<UITexture>(slotChk(DT_SolIMG)).gameObject.SetActive(isActive); 
                _item.Get<UILabel>(slotChk(La_Tier)).gameObject.SetActive(isActive); 
                _item.Get<UILabel>(slotChk(La_SolName)).gameObject.SetActive(isActive); 
                _item.Get<UILabel>(slotChk(La_SolNum)).gameObject.SetActive(isActive); 
            }
			
            //오른쪽으로 넘겨줄수 있는지 체크..
            if (numSlot == ShowMaxSolNum && data.soldiers[numSlot].solkind > 0)        //마지막 슬롯(7번째) 에 몬스터가 있음으로 넘어감. 
            {
                UITextButton btnRight = _item.Get<UITextButton>(BT_ArrowR, index, NextRightSol);
                btnRight.gameObject.SetActive(true);
            }
            else
            {
                _item.Get<UITextButton>(BT_ArrowR).gameObject.SetActive(false);
            }

            //왼쪽으로 못넘겨줌.. 왼쪽으로 넘겨줄수 있는 방법은 없는가 -_-..
            UITextButton btnLeft = _item.Get<UITextButton>(BT_ArrowL, index, NextLeftSol);
            btnLeft.gameObject.SetActive(false);


            _item.Get<UITextButton>(BT_Return).gameObject.SetActive(false);

            //총 군사수...
            int totalSolNum = 0;
            // Sums solnum over entries 0 to 54 that have a kind, so every BATTLE_INFO's soldiers
            // array must hold at least 55 entries. The local total shadows the field; the field
            // gains each row's total each time the row is bound.
            for (int i = 0; i < 55; ++i)
            {
                if (data.soldiers[i].solkind > 0)
                {
                    totalSolNum += data.soldiers[i].solnum;
                }
            }
            _item.Get<UILabel>(La_TotalSolNum, Plugin_Common.Number_Format(totalSolNum));
            this.totalSolNum += totalSolNum;
        }
    }

    /// <summary>
    /// Decodes the packed button value and asks for the previous page. For example, 200003 gives
    /// row 3, page 1.
    /// </summary>
    private void NextLeftSol(UITextButton obj)
    {
        int data = (int)obj.data;
        int listIdx = data % IDX_CUT;
        int subIdx = data / IDX_CUT - 1;
        SetSoldierSlot(listIdx, subIdx);
    }

    /// <summary>
    /// Decodes the packed button value and asks for the next page. For example, 200003 gives row 3,
    /// page 3, and a value holding only row 3 gives page 1.
    /// </summary>
    private void NextRightSol(UITextButton obj)
    {
        int data = (int)obj.data;
        int listIdx = data % IDX_CUT;
        int subIdx = data / IDX_CUT + 1;
        SetSoldierSlot(listIdx, subIdx);
    }

    //가운데 Idx인 슬롯을 앞으로 넘김..
    private void SetSoldierSlot(int listIdx, int subIdx)
    {

        if (listIdx < 0 || listIdx >= supportList.Count
            || subIdx < 0 || subIdx + ShowMaxSolNum >= 55
            )
            return;

        BATTLE_INFO data = supportList[listIdx];

        if (data == null)
            return;

        int numSlot = 0;
        int slot = 0;
        int major = ShowMaxSolNum * subIdx;

        SlotChk slotChk = (string name) =>
        {
            return name + (slot + 1).ToString();
        };

        // Only scroll items currently bound to listIdx are updated. If that row is not among the
        // live item scripts, nothing changes.
        for (int itemPos = 0; itemPos < m_NLB_MilitaryInfo.loopManager.itemScripts.Count; ++itemPos)
        {
            LoopBaseItem item = m_NLB_MilitaryInfo.loopManager.itemScripts[itemPos];
            if (item.index != listIdx)
                continue;

            for (slot = 0; slot < ShowMaxSolNum; ++slot)
            {
            bool isActive = true;
            UISprite ui_solBG = item.Get<UISprite>(slotChk(DT_SolBG));
            UISprite ui_tierBG = item.Get<UISprite>(slotChk(DT_TierBG));
            UITexture ui_solIMG = item.Get<UITexture>(slotChk(DT_SolIMG));
            UILabel ui_tier = item.Get<UILabel>(slotChk(La_Tier));
            UILabel ui_solName = item.Get<UILabel>(slotChk(La_SolName));
            UILabel ui_solNum = item.Get<UILabel>(slotChk(La_SolNum));

            // Entries at 55 or beyond are treated as empty. For example, page 7 starts at entry
            // 49, so only entries 49 to 54 can show.
            if ((slot + major) < 55       //55보다 크면안됨 안됨 안됨..
                && data.soldiers[slot + major].solkind > 0)
            {
                isActive = true;

                BATTLE_SOL_INFO solInfo = data.soldiers[slot + major];
                ui_solIMG.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(solInfo.solkind);
                ui_tier.text = Base_Soldier_Manager.Get_Instance().Get_Tier(solInfo.solkind).ToString();
                ui_solName.text = Base_Soldier_Manager.Get_Instance().Get_SolName(solInfo.solkind);
                ui_solNum.text = Plugin_Common.Number_Format(solInfo.solnum);

                ++numSlot;
            }
            else
            {
                isActive = false;
            }

            ui_solBG.gameObject.SetActive(isActive);
            ui_tierBG.gameObject.SetActive(isActive);
            ui_solIMG.gameObject.SetActive(isActive);
            ui_tier.gameObject.SetActive(isActive);
            ui_solName.gameObject.SetActive(isActive);
            ui_solNum.gameObject.SetActive(isActive);
            }

            UITextButton btnLeft = item.Get<UITextButton>(BT_ArrowL);
            UITextButton btnRight = item.Get<UITextButton>(BT_ArrowR); 

            // Both arrows are turned on first, then hidden where paging is not possible: left on
            // page 0, right when fewer than seven slots were filled on this page.
            btnLeft.gameObject.SetActive(true);
            btnRight.gameObject.SetActive(true);

            //왼쪽 오른쪽 넘어가기 체크
            //왼쪽은 첫부터 나가면 못넘김..
            if (subIdx <= 0)
            {
                subIdx = 0;
                btnLeft.gameObject.SetActive(false);
            }

            //오른쪽은 마지막까지 몬스터를 출력하면 못 넘김 무조건 7개까지만..
            if (numSlot < ShowMaxSolNum)
            {
                btnRight.gameObject.SetActive(false);
            }

            // Both buttons store the current page, and the handlers add or subtract one when
            // clicked. For example, row 3 on page 2 stores 200003.
            btnLeft.data = listIdx + (subIdx * IDX_CUT);
            btnRight.data = listIdx + (subIdx * IDX_CUT);
        }
    }
}
