/*
 * Drives the building detail dialog for one territory cell. OnInitComponent first binds every
 * label, button and texture by name, and then InitData reads the building at the chosen cell and
 * fills the window. Set_Detail_Button picks which controls are visible: the delete controls, the
 * cancel-with-timer controls, or neither. It decides from the build, collect, research, forge and
 * medical timers, and Update re-runs it so the countdown text is recomputed. SetData fills the
 * name, delete cost and time, image and owned item counts, then dispatches on the building's
 * function type to one Set_* method. Delete and cancel buttons open a shared territory message
 * box, and its OK callbacks act on the stored cell number through Common_Building_Manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GAME;
using Protocol;
using Protocol.Plugin.Define;

/// <summary>
/// Implementing IUpdateable is what lets the owner call Update, which repeats the button and timer
/// evaluation rather than filling the window once.
/// </summary>
public class DLG_Build_Detail : Form, IUpdateable
{

	private UITexture				m_dtBG;					//배경

	private UITextButton			m_btClose;				//닫기 버튼
	private UILabel					m_laTitle;				//타이틀

	private	UITextButton			m_btNowDelete;			//즉시삭제 버튼
	private UITextButton			m_btDelete;				//삭제 버튼
	private UILabel					m_laNowDelete;			//즉시삭제 금액
	private UILabel					m_laDelete;				//삭제 시간

	private UILabel					m_laCondition;			//조건
	private UISprite				m_dtGoldBar;			//골드바 아이콘
	private UISprite				m_dtSandGlass;			//모래시계 아이콘
	private UILabel					m_laBuilt01;			//건설
	private UILabel					m_laBuilt02;			//삭제
	private UILabel					m_laFuc1;				//성능
	private UILabel					m_laFuc2;				//기능
	private UILabel					m_laFuc_Value1;			//성능 수치
	private UILabel					m_laFuc_Value2;			//기능 수치

	/// <summary>
	/// Hidden together with its value label at the start of every SetData, and shown only by
	/// Set_Barracks_info.
	/// </summary>
	private UILabel					_laMaximumSoldierTitle;
	private UILabel					_laMaximumSoldierValue;

	/// <summary>
	/// This pair is hidden by SetData and shown again by Set_Barracks_info and
	/// Set_Assembly_Place_Text, each of which writes its own title key and total.
	/// </summary>
	private UILabel					_laTotalMaximumSoldierTitle;
	private UILabel					_laTotalMaximumSoldierValue;

	private UILabel					m_laBuildingInfo;		//건물 정보
	private UITexture				m_dtBuildingIMG;		//건물 이미지
	private UILabel					m_laBuildingName;		//건물 이름
	private UILabel					m_laExplain;			//건물 설명

	private UISprite				m_dtGoldBG;				//골드바 바탕 하늘색
	private UILabel					m_La_Gold;				//골드
	private UILabel					m_La_Rice;				//쌀
	private UILabel					m_La_Wood;				//나무
	private UILabel					m_La_Copper;			//구리
	private UILabel					m_La_Iron;				//철

	private UITextButton			m_btGoldAdd;			//골드충전버튼
	private UITextButton			m_btRiceAdd;			//쌀충전버튼
	private UITextButton			m_btWoodAdd;			//나무충전버튼
	private UITextButton			m_btCopperAdd;			//구리 충전버튼
	private UITextButton			m_btIronAdd;			//철충전버튼

    private UILabel                 m_La_Ricenum1;			//쌀 보유버튼
    private UILabel					m_La_Woodnum1;			//나무 보유버튼
    private UILabel					m_La_Coppernum1;		//구리 보유버튼
    private UILabel					m_La_Ironnum1;			//철 보유버튼

    private UILabel					m_La_RiceText;			//쌀 텍스트
    private UILabel					m_La_WoodText;			//나무 텍스트
    private UILabel					m_La_CopperText;		//구리 텍스트
    private UILabel					m_La_IronText;			//철 텍스트

	private UILabel					m_La_Ricenum3;			//제단레벨,쌀 보유량
	private UILabel					m_La_Ricenum4;			//쌀 차이
	private UILabel					m_La_Woodnum3;			//나무 보유량
	private UILabel				    m_La_Woodnum4;			//나무 차이
	private UILabel					m_La_Coppernum3;		//구리 보유량
	private UILabel					m_La_Coppernum4;		//구리 차이
	private UILabel					m_La_Ironnum3;			//철 보유량
	private UILabel					m_La_Ironnum4;			//철 차이
	private UILabel					m_La_Wishnum3;			//기원 보유량
	private UILabel					m_La_Wishnum4;			//기원 차이

	private UILabel					m_La_RiceText2;			//쌀 텍스트
	private UILabel					m_La_WoodText2;			//나무 텍스트
	private UILabel					m_La_CopperText2;		//구리 텍스트
	private UILabel					m_La_IronText2;			//철 텍스트
	private UILabel					m_La_WishText2;			//기원 텍스트

	private UILabel					m_La_Researchname;		//연구명
    private UILabel					m_La_Researchexplain;	//연구설명
    private UISprite				m_DT_ResearchexplainBG;	//연구설명 배경
    private UITexture				m_DT_Researchicon;		//연구 아이콘
    private UITextButton			m_BT_LeftSide;			//좌측 버튼
    private UITextButton			m_BT_RightSide;			//우측 버튼

	private UILabel					m_La_Built01;			//건설
	private UILabel					m_La_Built02;			//삭제

	private UITextButton			m_btCancel;				//취소
	private UILabel					m_laCancel;				//취소글씨
	private UILabel					m_laBuildTime;			//건설 남은 시간
	private UISprite				m_DT_SandGlassS2;		//모래시계 아이콘


	/// <summary>
	/// Every manager lookup made after InitData, including the ones inside the message-box
	/// callbacks, is keyed by this stored cell number.
	/// </summary>
	private int						m_nCellPos;				//건물 창에서 선택한 칸 번호
	/// <summary>
	/// Table lookups for names, texts, counts and images use this unique together with
	/// m_nSelectLevel, not the cell number.
	/// </summary>
	private int						m_nSelecBDUnique;		//선택한 건물의 고유번호
	private int						m_nSelectLevel;			//건물 레벨
	/// <summary>
	/// Zero-based page index shared by the staff-office research list and the watch-tower buff
	/// slots. SetData case 16 and Set_Tower_Info reset it to 0 before drawing.
	/// </summary>
	private int						m_i32PageNum;
	/// <summary>
	/// Page count that the arrow handlers clamp against. Set_StaffOffice_Info sets it from the
	/// research list length, and Set_Tower_Info sets it from the number of leading buff icons that
	/// are not "0".
	/// </summary>
	private int						m_i32MaxPageNum;


	//=======================================================================
	//등록 함수
	//=======================================================================
	public override void OnInitComponent()
	{
		//배경
		m_dtBG = dataBindContext.Get<UITexture>("DT_PubBG");

		//닫기 버튼
		m_btClose = dataBindContext.Get<UITextButton>("BT_Close");
		// Click is assigned rather than added to, so each button has exactly the one handler set
		// here.
		m_btClose.Click = OnCloseButton;
		//타이틀
		m_laTitle = dataBindContext.Get<UILabel>("LB_title");
		// Static captions are resolved from the text table once at bind time; only labels whose
		// content depends on the building are rewritten later.
		m_laTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("271");

		//즉시삭제버튼
		m_btNowDelete = dataBindContext.Get<UITextButton>("BT_Built01");
		// The immediate-delete button only asks for confirmation; the demolish request itself is
		// sent from On_OK_NOW.
		m_btNowDelete.Click = OnNowDelete;
		//즉시삭제 금액
		m_laNowDelete = dataBindContext.Get<UILabel>("La_BuiltNum01");

		//삭제 버튼
		m_btDelete = dataBindContext.Get<UITextButton>("BT_Built02");
		m_btDelete.Click = OnDelete;
		//삭제 시간
		m_laDelete = dataBindContext.Get<UILabel>("La_BuiltNum02");

		//골드바 아이콘
		m_dtGoldBar = dataBindContext.Get<UISprite>("DT_GoldbarS");
		//모래시계 아이콘
		m_dtSandGlass = dataBindContext.Get<UISprite>("DT_SandGlassS");
		//건설
		m_laBuilt01 = dataBindContext.Get<UILabel>("La_Built01");
		//삭제
		m_laBuilt02 = dataBindContext.Get<UILabel>("La_Built02");

		//조건
		m_laCondition = dataBindContext.Get<UILabel>("La_Condition");
		// Default condition caption. The warehouse case in SetData and Set_Altar_Info overwrite it
		// with their own keys.
		m_laCondition.text = NrTSingleton<TableText>.Instance.GetTextByInterface("398");

		//골드바 바탕 하늘색
		m_dtGoldBG = dataBindContext.Get<UISprite>("DT_GoldBG");

		//성능
		m_laFuc1 = dataBindContext.Get<UILabel>("La_OutputPerhour");	//성능
		// Default caption for the first stat row; several Set_* methods replace it or hide the row
		// entirely.
		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");

		//기능
		m_laFuc2 = dataBindContext.Get<UILabel>("La_MaxCapacity");	//기능
		m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("103");

		// The two value labels sit beside m_laFuc1 and m_laFuc2 and are shown or hidden together
		// with them by each Set_* method.
		m_laFuc_Value1 = dataBindContext.Get<UILabel>("La_OutputNum01");	//성능 수치
		m_laFuc_Value2 = dataBindContext.Get<UILabel>("La_MaxNum01");		//기능 수치

		//건물 정보
		m_laBuildingInfo = dataBindContext.Get<UILabel>("La_BuildingInfo");
		//건물 이미지
		m_dtBuildingIMG = dataBindContext.Get<UITexture>("DT_BuildingImage");
		//건물 이름
		m_laBuildingName = dataBindContext.Get<UILabel>("La_BuildingName");
		//건물 설명
		m_laExplain = dataBindContext.Get<UILabel>("La_Explain");

		// These are bound here but stay hidden until SetData reaches a building type that turns
		// them on.
		_laMaximumSoldierTitle = dataBindContext.Get<UILabel>("La_MaxSoldier");
		_laMaximumSoldierValue = dataBindContext.Get<UILabel>("La_MaxSoldierNum01");

		_laTotalMaximumSoldierTitle = dataBindContext.Get<UILabel>("La_MaxSoldier_Sum");
		_laTotalMaximumSoldierValue = dataBindContext.Get<UILabel>("La_MaxSoldierNum01_Sum");

		//골드
		m_La_Gold = dataBindContext.Get<UILabel>("LB_GoldRemain");
		//쌀
		m_La_Rice = dataBindContext.Get<UILabel>("LB_RiceRemain");
		//나무
		m_La_Wood = dataBindContext.Get<UILabel>("LB_WoodRemain");
		//구리
		m_La_Copper = dataBindContext.Get<UILabel>("LB_CopperRemain");
		//철
		m_La_Iron = dataBindContext.Get<UILabel>("LB_IronrRemain");

		//골드충전버튼
		m_btGoldAdd = dataBindContext.Get<UITextButton>("BT_GoldBuy");
		// The item number is boxed as a long on purpose, because OnClick_BuyResource unboxes data
		// with a (long) cast and a boxed int would make that cast throw. This is the same item
		// number Set_MineItemNum reads into the gold label.
		m_btGoldAdd.data = (long)700001;
		// All five buy buttons share one handler, which tells them apart only by the item number
		// stored in data.
		m_btGoldAdd.Click = OnClick_BuyResource;

		//쌀충전버튼
		m_btRiceAdd = dataBindContext.Get<UITextButton>("BT_RiceBuy");
		// The four values set from here on are the item numbers that OnClick_BuyResource groups
		// under the material store tab.
		m_btRiceAdd.data = (long)600001;
		m_btRiceAdd.Click = OnClick_BuyResource;

		//나무충전버튼
		m_btWoodAdd = dataBindContext.Get<UITextButton>("BT_WoodBuy");
		m_btWoodAdd.data = (long)600011;
		m_btWoodAdd.Click = OnClick_BuyResource;

		//구리충전버튼
		m_btCopperAdd = dataBindContext.Get<UITextButton>("BT_CopperBuy");
		m_btCopperAdd.data = (long)600021;
		m_btCopperAdd.Click = OnClick_BuyResource;

		//철충전버튼
		m_btIronAdd = dataBindContext.Get<UITextButton>("BT_IronBuy");
		m_btIronAdd.data = (long)600031;
		m_btIronAdd.Click = OnClick_BuyResource;

		//쌀 보유수
		m_La_Ricenum1 = dataBindContext.Get<UILabel>("La_Ricenum1");
		//나무 보유수
		m_La_Woodnum1 = dataBindContext.Get<UILabel>("La_Woodnum1");
		//구리 보유수
		m_La_Coppernum1 = dataBindContext.Get<UILabel>("La_Coppernum1");
		//철 보유수
		m_La_Ironnum1 = dataBindContext.Get<UILabel>("La_Ironnum1");

		//쌀 텍스트
		m_La_RiceText = dataBindContext.Get<UILabel>("La_Ricetext");
		// The second set of resource captions below reuses these same text keys.
		m_La_RiceText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("883");
		//나무 텍스트
		m_La_WoodText = dataBindContext.Get<UILabel>("La_Woodtext");
		m_La_WoodText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("884");
		//구리 텍스트
		m_La_CopperText = dataBindContext.Get<UILabel>("La_Coppertext");
		m_La_CopperText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("885");
		//철 텍스트
		m_La_IronText = dataBindContext.Get<UILabel>("La_Irontext");
		m_La_IronText.text = NrTSingleton<TableText>.Instance.GetTextByInterface("886");

		//제단 레벨에 따른 자원창 숨김
		SetShowLayer(2, false);
		//제단 레벨 관련된 글자창
		//쌀 보유량
		m_La_Ricenum3 = dataBindContext.Get<UILabel>("La_Ricenum3");
		//쌀 차이
		m_La_Ricenum4 = dataBindContext.Get<UILabel>("La_Ricenum4");
		//나무 보유량
		m_La_Woodnum3 = dataBindContext.Get<UILabel>("La_Woodnum3");
		//나무 차이
		m_La_Woodnum4 = dataBindContext.Get<UILabel>("La_Woodnum4");
		//구리 보유량
		m_La_Coppernum3 = dataBindContext.Get<UILabel>("La_Coppernum3");
		//구리 차이
		m_La_Coppernum4 = dataBindContext.Get<UILabel>("La_Coppernum4");
		//철 보유량
		m_La_Ironnum3 = dataBindContext.Get<UILabel>("La_Ironnum3");
		//철 차이
		m_La_Ironnum4 = dataBindContext.Get<UILabel>("La_Ironnum4");
		//기원 보유량
		m_La_Wishnum3 = dataBindContext.Get<UILabel>("La_Wishnum3");
		//기원 차이
		m_La_Wishnum4 = dataBindContext.Get<UILabel>("La_Wishnum4");
		//쌀 텍스트
		m_La_RiceText2 = dataBindContext.Get<UILabel>("La_Ricetext2");
		// Same keys as the first caption set, applied to the second set of labels.
		m_La_RiceText2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("883");
		//나무 텍스트
		m_La_WoodText2 = dataBindContext.Get<UILabel>("La_Woodtext2");
		m_La_WoodText2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("884");
		//구리 텍스트
		m_La_CopperText2 = dataBindContext.Get<UILabel>("La_Coppertext2");
		m_La_CopperText2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("885");
		//철 텍스트
		m_La_IronText2 = dataBindContext.Get<UILabel>("La_Irontext2");
		m_La_IronText2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("886");
		//기원 텍스트
		m_La_WishText2 = dataBindContext.Get<UILabel>("La_Wishtext2");
		m_La_WishText2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("954");

		//연구가 있는 건물 숨김
		SetShowLayer(3, false);

		//연구정보가 있을 건물
		//연구명
		m_La_Researchname = dataBindContext.Get<UILabel>("La_Researchname");
		//연구설명
		m_La_Researchexplain = dataBindContext.Get<UILabel>("La_Researchexplain");
		//연구설명 배경
		m_DT_ResearchexplainBG = dataBindContext.Get<UISprite>( "DT_ResearchexplainBG" );
		//연구 아이콘
		m_DT_Researchicon = dataBindContext.Get<UITexture>("DT_Researchicon");
		//좌 버튼
		m_BT_LeftSide = dataBindContext.Get<UITextButton>("BT_LeftSide");
		// Both arrow handlers change m_i32PageNum and then redraw whichever paged view matches the
		// selected building unique.
		m_BT_LeftSide.Click = OnClickLeftSide;
		//우 버튼
		m_BT_RightSide = dataBindContext.Get<UITextButton>("BT_RightSide");
		m_BT_RightSide.Click = OnClickRightSide;

		//건설 / 취소 숨김
		SetShowLayer(4, false);

		//건설
		m_La_Built01 = dataBindContext.Get<UILabel>("La_Built01");
		m_La_Built01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("396");
		//삭제
		m_La_Built02 = dataBindContext.Get<UILabel>("La_Built02");
		m_La_Built02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("397");

		//취소
		m_btCancel = dataBindContext.Get<UITextButton>("BT_Cancel");
		//취소 글씨
		m_laCancel = dataBindContext.Get<UILabel>("La_Cancel");
		//건설 남은 시간
		m_laBuildTime = dataBindContext.Get<UILabel>("La_BuiltNum03");
		//모래시계 아이콘
		m_DT_SandGlassS2 = dataBindContext.Get<UISprite>("DT_SandGlassS2");

		//배경 설정
		SetBackGround();
	}

	/// <summary>
	/// Left empty; the dialog is filled through InitData(int), which the opener must call with the
	/// cell number after the components are bound.
	/// </summary>
	public override void OnInitData()
	{}


	//InitData
	public void InitData(int a_nCellpos)
	{
		//건물창에서 선택한 건물 칸 번호
		m_nCellPos = a_nCellpos;

		//건물칸 번호에 있는 건물 정보
		Protocol.Plugin.Define.Building pkMyCellInfo = Common_Building_Manager.Get_UserBuilding(m_nCellPos);

		//선택한 건물 고유번호
		m_nSelecBDUnique = pkMyCellInfo.Building_Unique;
		//선택한 건물 레벨
		m_nSelectLevel = pkMyCellInfo.Level;

		//건물 버튼 셋팅
		Set_Detail_Button();
		//건물 셋팅
		SetData();
	}

	//Enter
	public override void OnEnter()
	{}

	/// <summary>
	/// Nothing is released on close; pending message-box callbacks still read m_nCellPos after this
	/// form is closed.
	/// </summary>
	public override void OnClose()
	{}

	/// <summary>
	/// Refresh does no work here; re-running InitData or Update is what rewrites the contents.
	/// </summary>
	public override void OnRefresh()
	{}

	//============================================================================
	//건물 버튼 셋팅
	//============================================================================
	private void Set_Detail_Button()
	{
		//건물 기능 종류
		int nType = Common_Building_Manager.Get_Bulding_FucType(m_nCellPos);

		//건물 시간에 따른 버튼 숨김
		if (false == Common_Building_Manager.Is_Building_End_Time(m_nCellPos))
		{
			// The build or demolish timer has not finished yet, so the delete controls are hidden
			// and layer 10, the one used in branches that fill the cancel label and timer, is
			// shown.
			SetShowLayer(9, false);
			SetShowLayer(10, true);

			//비용 보상 단계
			if (Common_Building_Manager.Get_BuildingStatus(m_nCellPos) == (int)ConstructionStatus.COST_SEND)
			{
				// In the COST_SEND status both layers are hidden, so no button or timer is
				// offered.
				SetShowLayer(9, false);
				SetShowLayer(10, false);
			}
			else if (Common_Building_Manager.Get_BuildingStatus(m_nCellPos) == (int)ConstructionStatus.CONSTRUCT)	//완성 대기중
			{
				// Cancel text and handler are assigned again on every pass, because Update calls
				// this method repeatedly.
				m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3164");
				m_btCancel.Click = On_Cancel;
				
				// Remaining seconds are re-read on every call, so repeated Update calls make this
				// label count down.
				m_laBuildTime.text = Plugin_Common.TimeToText_Normal(Common_Building_Manager.Get_BuildingTime_LossSecond(m_nCellPos));
			}
			else if (Common_Building_Manager.Get_BuildingStatus(m_nCellPos) == (int)ConstructionStatus.DESTORY)	//파괴 대기중
			{
				m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3163");
				m_btCancel.Click = On_Cancel;

				m_laBuildTime.text = Plugin_Common.TimeToText_Normal(Common_Building_Manager.Get_BuildingTime_LossSecond(m_nCellPos));
			}
		}
		else
		{
			
			//병영 무기 생산 대장간 감옥 수송창고일 경우
			if (nType == 5 || nType == 6 || nType == 7 || nType == 4 || nType == 3 || nType == 17)
			{
				//병영 무기 생산 대장간 도시방벽 수송창고일 경우
				if (Common_Building_Manager.Is_Building_End_Time(m_nCellPos) && false == Plugin_Common.Is_End_Time(Common_Building_Manager.Get_LastCollectTime(m_nCellPos)))
				{
					// The collect cycle is still running, so the cancel/timer layer is shown
					// instead of the delete layer. This check is the same one just made on the
					// outer branch plus the collect timer.
					SetShowLayer(9, false);
					SetShowLayer(10, true);

					//시간
					m_laBuildTime.text = Plugin_Common.TimeToText_Normal(Common_Building_Manager.Get_LastCollectTime_LossSecond(m_nCellPos));

					//무기생산 무기 무기창고
					if (nType == 3 || nType == 4)
					{
						// Types 3 and 4 share this text key and handler; On_Training_Cancel leads
						// to Common_Building_Manager.Training_Cancel.
						m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1693");
						m_btCancel.Click = On_Training_Cancel;
					}
					else if (nType == 5 || nType == 6 || nType == 7)	//병영 수송창고 감옥
					{
						// Types 5 to 7 use a different caption but the same training cancel
						// handler as 3 and 4.
						m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1691");
						m_btCancel.Click = On_Training_Cancel;
					}
					else if (nType == 17)	//도시방벽 수송창고
					{
						// Type 17 gets a caption but no usable cancel: the button is disabled and
						// it, its label, the timer and the hourglass are deactivated. Nothing else
						// in this method reactivates those objects.
						m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2223");
						m_btCancel.enabled = false;
						m_btCancel.gameObject.SetActive(false);
						m_laCancel.gameObject.SetActive(false);
						m_laBuildTime.gameObject.SetActive(false);
						m_DT_SandGlassS2.gameObject.SetActive(false);

					}
				}
				else
				{
					// No collect cycle is running, so the delete layer is shown and
					// Set_DeleteButton may still hide it for undeletable or busy buildings.
					SetShowLayer(9, true);
					SetShowLayer(10, false);	
					Set_DeleteButton();
				}
			}
			else if( nType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.RESEARCH ) // 사령청일 경우
			{
				// Research progress comes from the staff office manager, not from the cell's own
				// building record.
				StaffOfficeResearchWork pkResearchInfo = NrTSingleton<StaffOfficeManager>.Instance.GetStaffOfficeResearchWork();
				// Seconds left are computed by subtracting the current time from the completion
				// time. For example, completion 1000 and now 940 give 60, which takes the cancel
				// branch.
				long lNowTime = pkResearchInfo.GetCompleteTime() - Plugin_Common.GetCurTime();
				// A result of 0 or less means research is finished or absent, and the delete
				// controls take over.
				if( lNowTime > 0 )
				{
					SetShowLayer(9, false);
					SetShowLayer(10, true);
					m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1692");
					m_btCancel.Click = On_StaffOffice_Cancel;	
					// The research index travels in the button's data so the cancel handler has
					// it, although On_StaffOffice_Cancel itself passes only m_nCellPos on.
					m_btCancel.data = pkResearchInfo.GetIdx();
					// The formatted time is passed to string.Format as the format string itself,
					// so it is used as the text directly.
					m_laBuildTime.text = string.Format( Plugin_Common.TimeToText_Normal( lNowTime ) );
				}
				else
				{
					SetShowLayer(9, true);
					SetShowLayer(10, false);	
					Set_DeleteButton();
				}
			}
			//대장간일 경우 무기 강화
			else if (nType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.SMITHY)
			{
				// Forge work counts as running until ForgeManager.ForgeWorkEndTime has passed.
				if( false == Plugin_Common.Is_End_Time( ForgeManager.ForgeWorkEndTime ) )
				{
					// The end time is converted to remaining seconds and shown with the
					// forge-specific formatter rather than TimeToText_Normal.
					long nowTime = Plugin_Common.Ticks_To_LossSecond( ForgeManager.ForgeWorkEndTime );
					
					m_laBuildTime.text = Plugin_Common.CustomConvertTime_Ing( nowTime );

					// While reinforcing, the cancel button, caption, timer and hourglass are all
					// deactivated. This branch never calls SetShowLayer, so layers 9 and 10 keep
					// their previous state.
					if(ForgeManager.IsReinforcing)
					{
						this.m_laCancel.gameObject.SetActive(false);
						this.m_btCancel.gameObject.SetActive(false);
						this.m_laBuildTime.gameObject.SetActive(false);
						this.m_DT_SandGlassS2.gameObject.SetActive(false);
					}
					else
					{
						// Cancellable forge work reuses the weapon cancel caption key and carries
						// the forge work index in the button's data.
						m_laCancel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1693");
						m_btCancel.Click = On_BlackSmith_Cancel;
						m_btCancel.data = ForgeManager.GetWorkIndex();
					}
				}
				else
				{
					// Forge idle: delete layer on, cancel layer off.
					SetShowLayer( 9, true );
					SetShowLayer( 10, false );	
					Set_DeleteButton();
				}
			}
			//의료부
			else if (nType == (int)Protocol.Plugin.Define.eBUILDINGTYPE.MEDI)
			{
				// Medical work in progress is judged by comparing UserData's Medi completion time
				// with the current time.
				if( NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() > Plugin_Common.GetCurTime() )
				{
					// While medical work runs, both layers are hidden and the delete controls are
					// turned off individually as well.
					SetShowLayer( 9, false );
					SetShowLayer( 10, false );
					
					ShowDeleteButton(false);
				}
				else
				{
					SetShowLayer( 9, true );
					SetShowLayer( 10, false );	
					Set_DeleteButton();
				}
			}
			else
			{
				// Every other building type with a finished timer simply offers the delete
				// controls, subject to Set_DeleteButton.
				SetShowLayer( 9, true );
				SetShowLayer( 10, false );	
				Set_DeleteButton();
			}
		}
	}

	//============================================================================
	//닫기 버튼
	//============================================================================
	private void OnCloseButton(UITextButton obj)
	{
		// Close is the form's own close; no state in this class is reset.
		Close();
	}

	// 재화 구매
	private void OnClick_BuyResource(UITextButton obj)
	{
		// A button without data is ignored before the store is opened.
		if(obj.data == null)
			return;

		// The store dialog is opened before the item number is inspected. If opening fails,
		// nothing else happens.
		Store_Dlg store = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>((G_ID)313, "");
		if(store == null)
			return;

		// 구매할 재화 종류별로 인덱스를 구분해준다.
		long lItemUnique = (long)obj.data;

		// The item numbers match those put in each buy button's data during OnInitComponent. Any
		// other value leaves the store open without calling Set_UserInfo.
		switch(lItemUnique)
		{
		// 잎
		case 600001:
		// 주경
		case 600011:
		// 비첩
		case 600021:
		// 서책
		case 600031:
			// The four material item numbers all open the same material tab.
			store.Set_UserInfo(Store_Dlg.TB_INDEX.MATERIALINDEX);
			break;

		// 원보
		case 700001:
			// The gold button's item number opens the cash tab instead.
			store.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
			break;
		}
	}

	//============================================================================
	//건물 삭제 버튼
	//============================================================================
	private void OnDelete(UITextButton obj)
	{

		// Load creates or fetches the shared territory message box; Data_Init hands it the OK and
		// NO callbacks plus the cell number as payload.
		Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (null != msg)
		{
			// On_OK is the confirm path for the timed delete and On_NO closes the box; the cell
			// number is passed twice, once per callback payload slot.
			msg.Data_Init(On_OK, m_nCellPos, On_NO, null, m_nCellPos, eTerritoryMsgBox_Type.eBUILDING_DELETE);
			msg.container.Open<Territory_MessageBox_DLG>();
		}

		// This dialog closes right after the box opens. The confirm callback therefore runs on a
		// closed form and depends only on the stored m_nCellPos.
		base.Close();
		
		// After closing, the shared event-condition handler is told that button BT_Built02 of the
		// territory building dialog was clicked.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_BUILDING_DLG, "BT_Built02", null);
	}

	//============================================================================
	//건물 즉시삭제 버튼
	//============================================================================
	private void OnNowDelete(UITextButton obj)
	{

		// Same flow as OnDelete, but the box is of the immediate-delete type and confirms through
		// On_OK_NOW.
		Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (null != msg)
		{
			// The message-box type differs from OnDelete so the box can present the immediate
			// variant, while On_NO is shared.
			msg.Data_Init(On_OK_NOW, m_nCellPos, On_NO, null, m_nCellPos, eTerritoryMsgBox_Type.eBUILDING_DELETE_NOW);
			msg.container.Open<Territory_MessageBox_DLG>();
		}

		// As in OnDelete, this form is closed before the user answers.
		base.Close();
		
		// Fires the same form-button trigger name as OnDelete.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TERRITORY_BUILDING_DLG, "BT_Built02", null);
	}

	//============================================================================
	//건물 즉시 삭제 버튼 YES
	//============================================================================
	public void On_OK_NOW(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{

		// 건물 파괴 클릭
		Common_Building_Manager.Building_Demolish(m_nCellPos, 1);
	}

	//============================================================================
	//건물 삭제 버튼 YES
	//============================================================================
	public void On_OK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		//건물 파괴 클릭
		Common_Building_Manager.Building_Demolish(m_nCellPos, 0);
		//창 닫기
		Close();
	}

	//============================================================================
	//건물 삭제 버튼 NO
	//============================================================================
	public void On_NO(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// Get, unlike the Load used to open it, only looks up an existing box, and the null check
		// skips closing when none is found.
		Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (null != msg)
		{
			msg.Close();
		}
	}
	//============================================================================
	//취소 버튼
	//============================================================================
	private void On_Cancel(UITextButton obj)
	{
		// The status is read again when the button is pressed, not taken from when the caption was
		// chosen. A status other than DESTORY or CONSTRUCT opens nothing.
		if (Common_Building_Manager.Get_BuildingStatus(m_nCellPos) == (int)ConstructionStatus.DESTORY)
		{
			Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
			if (null != msg)
			{
				// Both status branches confirm through On_CancelOK and differ only in the
				// message-box type passed to Data_Init.
				msg.Data_Init(On_CancelOK, m_nCellPos, On_CancelNo, null, m_nCellPos, eTerritoryMsgBox_Type.eBUILDING_UPGRADE_CANCEL);
				msg.container.Open<Territory_MessageBox_DLG>();
			}
		}
		else if (Common_Building_Manager.Get_BuildingStatus(m_nCellPos) == (int)ConstructionStatus.CONSTRUCT)
		{
			// Same box setup as the branch above, with the other cancel type.
			Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
			if (null != msg)
			{
				msg.Data_Init(On_CancelOK, m_nCellPos, On_CancelNo, null, m_nCellPos, eTerritoryMsgBox_Type.eBUILDING_DELETE_CANCEL);
				msg.container.Open<Territory_MessageBox_DLG>();
			}
		}
	}

	//============================================================================
	//취소 버튼 OK
	//============================================================================
	public void On_CancelOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// Work_Cancel receives just the cell number, and the dialog then closes.
		Common_Building_Manager.Work_Cancel(m_nCellPos);
		
		Close();
	}

	//============================================================================
	//취소 버튼 No
	//============================================================================
	public void On_CancelNo(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// Shared NO handler for all cancel boxes; it closes the box and leaves this dialog open.
		Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (null != msg)
		{
			msg.Close();
		}
	}


	//============================================================================
	//무기 취소 버튼
	//============================================================================
	private void On_Training_Cancel(UITextButton obj)
	{
        // Used for types 3 to 7 while a collect cycle runs; OK leads to Training_Cancel for the
        // same cell.
        Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
        if (null != msg)
        {
            // On_CancelNo is reused here, so declining behaves like declining a build cancel.
            msg.Data_Init(On_Training_CancelOK, m_nCellPos, On_CancelNo, null, m_nCellPos, eTerritoryMsgBox_Type.eSOLDIER_TRAINING_CANCEL);
            msg.container.Open<Territory_MessageBox_DLG>();
        }
	}
	
	//============================================================================
	//무기 취소 OK 버튼
	//============================================================================
	public void On_Training_CancelOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// Unlike the delete confirmations, these cancel confirmations close this dialog themselves
		// after sending the request.
		Common_Building_Manager.Training_Cancel(m_nCellPos);
		Close();
	}
	
	//============================================================================
	//사령청 취소 버튼
	//============================================================================
	private void On_StaffOffice_Cancel(UITextButton obj)
	{
        // Same confirmation pattern as the other cancels, with the staff office box type.
        Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
        if (null != msg)
        {
            msg.Data_Init(On_StaffOffice_CancelOK, m_nCellPos, On_CancelNo, null, m_nCellPos, eTerritoryMsgBox_Type.eSTAFF_OFFICE_CANCEL);
            msg.container.Open<Territory_MessageBox_DLG>();
        }
	}
	
	//============================================================================
	//사령청 취소 OK 버튼
	//============================================================================
	public void On_StaffOffice_CancelOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// Only the cell number is passed to StaffOffice_Cancel; the research index stored in the
		// button's data is not used here.
		Common_Building_Manager.StaffOffice_Cancel(m_nCellPos);
		Close();
	}

	//============================================================================
	// 대장간 취소
	//============================================================================
	private void On_BlackSmith_Cancel(UITextButton obj)
	{
		// Confirmation for forge work, set up only when the forge is running and not reinforcing.
		Territory_MessageBox_DLG msg = MonoBehaviour_Singleton<UIMgr>.Instance.Load<Territory_MessageBox_DLG>(G_ID.TERRITORY_MESSAGEBOX_DLG, string.Empty);
		if (null != msg)
		{
			msg.Data_Init(On_BlackSmith_CancelOK, m_nCellPos, On_CancelNo, null, m_nCellPos, eTerritoryMsgBox_Type.eBLACK_SMITH_CANCEL);
			msg.container.Open<Territory_MessageBox_DLG>();
		}
	}

	//============================================================================
	// 대장간 취소 OK
	//============================================================================
	public void On_BlackSmith_CancelOK(Territory_MessageBox_DLG a_cthis, object a_oObject)
	{
		// The request goes out through BlackSmithe_Cancel for this cell, then the dialog closes.
		Common_Building_Manager.BlackSmithe_Cancel( m_nCellPos );
		Close();
	}

	/// <summary>
	/// Each Update call rebuilds the button state from live timers, so the countdown labels and the
	/// switch between cancel and delete controls follow time passing.
	/// </summary>
	public void Update()
	{
		Set_Detail_Button();
	}

	/// <summary>
	/// Fills the static part of the window once per InitData; unlike Set_Detail_Button, it is not
	/// re-run by Update.
	/// </summary>
	private void SetData()
	{
		// Writes the name, the timed and immediate delete costs and the description before any
		// type-specific row.
		Set_Text();
		// The image is always requested at level 1, whatever the building's current level.
		BundleDownload(m_dtBuildingIMG, m_nSelecBDUnique, 1);
        Set_MineItemNum();

		// This can only hide the delete controls. Set_Detail_Button has already chosen the layers,
		// and this call runs after it within InitData.
		Set_DeleteButton();
		

		//건물 종류에 따른 정보
		SetShowLayer(4, false);

		// The function type comes from the table by building unique. Set_Detail_Button asks
		// Common_Building_Manager by cell instead.
		int nFunc = Territory_Total_Manager.Get_Instance().Get_FunctionType(m_nSelecBDUnique);

		// The soldier rows are reset to hidden here so that only the types which need them turn
		// them back on.
		_laMaximumSoldierTitle.gameObject.SetActive(false);
		_laMaximumSoldierValue.gameObject.SetActive(false);

		_laTotalMaximumSoldierTitle.gameObject.SetActive(false);
		_laTotalMaximumSoldierValue.gameObject.SetActive(false);

		// Each case writes the stat rows and info label for one function type. Types without a
		// case, or with an empty case, keep the default captions from OnInitComponent.
		switch ((eBUILDINGTYPE)nFunc)
		{
			//천하박물관
			case (eBUILDINGTYPE)1:
				// For this type all four stat labels are hidden and a fixed info text is shown
				// instead.
				m_laFuc1.gameObject.SetActive(false);
				m_laFuc2.gameObject.SetActive(false);
				m_laFuc_Value1.gameObject.SetActive(false);
				m_laFuc_Value2.gameObject.SetActive(false);
				m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("401");
				break;
			// Both weapon types go to one method, which branches on the type again.
			case (eBUILDINGTYPE)3:
			case (eBUILDINGTYPE)4:
				Set_WeaponMake_info();
				break;

			//병영 무기 생산 대장간 감옥
			case (eBUILDINGTYPE)5:
			case (eBUILDINGTYPE)6:
			case (eBUILDINGTYPE)7:
				Set_Training_info();
				break;
			// Type 19 is handled by Set_Medi_Info, which also decides delete-button visibility on
			// its own.
			case (eBUILDINGTYPE)19:
				Set_Medi_Info();
				break;
			case (eBUILDINGTYPE)8:
				Set_BlackSmith_Info();
				break;
			case (eBUILDINGTYPE)18:
				Set_Barracks_info();
				break;
				//수송 창고
			case (eBUILDINGTYPE)11:
				// The warehouse is the only type that shows layer 2, and it replaces the condition
				// caption.
				SetShowLayer(2, true);
				Set_WareHouse_Info();
				m_laCondition.text = NrTSingleton<TableText>.Instance.GetTextByInterface("927");
				break;
			// All four storage types share one method, which reads the make count and storage cap
			// from the table.
			case (eBUILDINGTYPE)20:	// 식량 창고
			case (eBUILDINGTYPE)21:	// 주경 창고
			case (eBUILDINGTYPE)22:	// 비첩 창고
			case (eBUILDINGTYPE)23:	// 서책 창고
				Set_Resources_Info();
				break;
				//제단
			case (eBUILDINGTYPE)2:
				Set_Altar_Info();
				break;

				//태수부
			case (eBUILDINGTYPE)15:
				Set_GeneralOfficeInfo();
				break;

				//대전각 편재각 밀실 연무장
			case (eBUILDINGTYPE)9:
			// These types have no type-specific rows; the default captions and empty values stay.
			case (eBUILDINGTYPE)10:
			case (eBUILDINGTYPE)12:
				break;
			case (eBUILDINGTYPE)13:
				Set_Hall_of_War_Info();
				break;
			case (eBUILDINGTYPE)14:
				Set_Diplomacy_Info();
				break;
			case (eBUILDINGTYPE)16:
				// The page is reset before the research list is drawn, so reopening always starts
				// at the first entry.
				m_i32PageNum = 0;
				Set_StaffOffice_Info();
				break;
			case (eBUILDINGTYPE)17:
				Set_Assembly_Place_Text();
				break;
			case (eBUILDINGTYPE)24:
				Set_Tower_Info();
				break;
			case (eBUILDINGTYPE)25:
				Set_Wall_Info();
				break;
			case (eBUILDINGTYPE)27:
				break;

		}
	}

	/// <summary>
	/// 텍스트
	/// </summary>
	private void Set_Text()
	{
		// Name and description come from the table by unique; only the times below depend on the
		// level.
		m_laBuildingName.text = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(m_nSelecBDUnique);

		// The delete time is a tenth of the build time, using integer division, and never below 1.
		// For example, 95 becomes 9 and 5 becomes 0, which is raised to 1.
		long lBuidingTime = Territory_Total_Manager.Get_Instance().Get_Building_Time(m_nSelecBDUnique, m_nSelectLevel) / 10;
		if (lBuidingTime == 0)
			lBuidingTime = 1;
		// The delete label shows the reduced time, not the build time.
		m_laDelete.text = Plugin_Common.TimeToText_Normal(lBuidingTime);

		// 즉시 삭제 가격 추가하기.
		double NowDeleteFee = System.Math.Ceiling(((double)lBuidingTime / (double)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDING_DELETE_NOW)));
		// The immediate fee is the delete time divided by the shared BUILDING_DELETE_NOW constant,
		// rounded up, with a floor of 1. For example, time 9 with constant 4 gives ceil(2.25) = 3.
		if (NowDeleteFee == 0)
			NowDeleteFee = 1;

		// When the owned count of item 700001 is below the fee, the fee label is recolored with
		// text color key 1204. The color is not set back when there is enough.
		if( Common_Item.GetItemNum( 700001 ) < NowDeleteFee )
		{
			m_laNowDelete.color = NrTSingleton<CTextParser>.Instance.GetTextColorInfo("1204");
		}
		// The fee is shown as a plain ToString of the double, so a whole number prints without
		// decimals.
		m_laNowDelete.text = NowDeleteFee.ToString();	//소비 골드수치
		
		m_laExplain.text = Territory_Total_Manager.Get_Instance().Get_BuildingExplain(m_nSelecBDUnique);
	}

	/// <summary>
	/// Used for the storage building types; it hides the info line and shows make count and
	/// capacity.
	/// </summary>
	private void Set_Resources_Info()
	{
		m_laBuildingInfo.gameObject.SetActive(false);
		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("100");
		m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("399");

		// The base comes from the table for this unique and level, and the actual count from the
		// live building record.
		int i32BaseMake = Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel);
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(m_nCellPos);
		// This reads the building again by cell. A null result is not checked in this method.
		int i32MakeCountResult = Common_Building_Manager.GetResourceMakeCount(building);
		// The split base plus bonus text is used only when the live count exceeds the base. For
		// example, base 100 and live 130 show base 100 and add 30; live 100 or less shows just
		// 100.
		if (0 < i32MakeCountResult - i32BaseMake)
		{
			string strText = string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
				"base", i32BaseMake,
				"add", i32MakeCountResult - i32BaseMake
			});
			m_laFuc_Value1.text = strText;
		}
		else
		{
			// The raw base is printed here, without the Number_Format grouping used elsewhere.
			m_laFuc_Value1.text = string.Format("{0}", i32BaseMake);
		}
		// The capacity row shows the table value only, with no bonus.
		m_laFuc_Value2.text = string.Format("{0}", Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel));
	}

	/// <summary>
	/// 훈련 정보
	/// </summary>
	private void Set_Training_info()
	{
		// Training types show a sentence in the info label and no stat rows.
		m_laBuildingInfo.gameObject.SetActive(true);

		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);

		//언어셋팅
		string strText = string.Empty;
		// At exactly the opening level a fixed text is shown. Any other level names the next
		// soldier and the building level it needs.
		if (m_nSelectLevel == COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDING_OPEN_LEVEL))
		{
			strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1594");
		}
		else
		{
			string strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("400");
			// The next soldier comes from this building's unique and current level, and its
			// required level is looked up from that soldier.
			int nSoldierUnique = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(m_nSelecBDUnique, m_nSelectLevel);
			int i32LevelText = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(nSoldierUnique);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] {
				strFormat,
				"buildLv", i32LevelText,
				"solname", Base_Soldier_Manager.Get_Instance().Get_SolName(nSoldierUnique)
			});
		}
		// At the opening level no soldier lookup is made.
		m_laBuildingInfo.text = strText;
	}
	/// <summary>
	/// Like Set_Training_info, but it picks text by function type and adds a make count for type 3.
	/// </summary>
	private void Set_WeaponMake_info()
	{
		m_laBuildingInfo.gameObject.SetActive(true);

		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);

		//언어셋팅
		string strText = string.Empty;

		// The function type is fetched again from the table, since this method is reached only
		// from SetData cases 3 and 4.
		int nFunc = Territory_Total_Manager.Get_Instance().Get_FunctionType(m_nSelecBDUnique);

		//오픈 레벨에서
		if (m_nSelectLevel == COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDING_OPEN_LEVEL))
		{
			// Any type other than 3 or 4 leaves strText empty, which blanks the info label.
			switch ((eBUILDINGTYPE)nFunc)
			{
				//무기 생산
				case (eBUILDINGTYPE)3:
					strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1599");
					break;

				//무기 강화
				case (eBUILDINGTYPE)4:
					strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1598");
					break;
			}
		}
		//오픈레벨이 아닌 경우
		else
		{
			//무기생산 : 보병을 3개까지 생산 가능합니다.
			//무기강화 : 철편 손도끼를 강화할수 있습니다.
			//언어셋팅
			switch ((eBUILDINGTYPE)nFunc)
			{
				//무기 생산
				case (eBUILDINGTYPE)3:
					// For type 3 the text also carries the table make count for the current level
					// under the "count" parameter.
					string strMakeFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1813");
					int nMakeSoldierUnique = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(m_nSelecBDUnique, m_nSelectLevel);
					int i32MakeLevelText = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(nMakeSoldierUnique);
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{
						strMakeFormat,
						"buildLv", i32MakeLevelText,
						"solname", Base_Soldier_Manager.Get_Instance().Get_SolName(nMakeSoldierUnique),
						"count", Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel)
					});
					break;

				//무기 강화
				case (eBUILDINGTYPE)4:

					// Type 4 uses a different format key and no count parameter.
					string strUpgradeFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("909");
					int nUpgradeSoldierUnique = Base_Soldier_Manager.Get_Instance().Get_Next_MakeSol(m_nSelecBDUnique, m_nSelectLevel);
					int i32UpgradeLevelText = Base_Soldier_Manager.Get_Instance().Get_SolMake_BDLevel(nUpgradeSoldierUnique);
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{
						strUpgradeFormat,
						"buildLv", i32UpgradeLevelText,
						"solname", Base_Soldier_Manager.Get_Instance().Get_SolName(nUpgradeSoldierUnique)
					});
					break;
			}
		}

		// Written once after the switch, so each branch only has to build strText.
		m_laBuildingInfo.text = strText;
	}

	/// <summary>
	/// 연병장 정보
	/// </summary>
	private void Set_Barracks_info()
	{
		// The barracks view replaces the info line with two stat rows plus both soldier-count
		// rows.
		m_laBuildingInfo.gameObject.SetActive(false);

		_laMaximumSoldierTitle.gameObject.SetActive(true);
		_laMaximumSoldierValue.gameObject.SetActive(true);

		_laTotalMaximumSoldierTitle.gameObject.SetActive(true);
		_laTotalMaximumSoldierValue.gameObject.SetActive(true);

		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1285");

		string strText = string.Empty;

		// The record is needed for the assigned general. If it is null, the method returns with
		// only the first caption set and the other values left unchanged.
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(m_nCellPos);
		if (null == building)
			return;

		// The table make count for this level is the base figure of the first row.
		int i32NowGeneralStatus = Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel);

		// The general's stat and a buff share of the base form the bonus.
		int i32Status = Common_General.GetGeneralStatForTerritory( m_nCellPos, building.AssignGeneralID );
		// Buff sums are treated as ten-thousandths. For example, base 200 with a buff sum of 500
		// gives (int)(200 × 500 × 0.0001) = 10.
		int i32Buff = (int)(i32NowGeneralStatus * (double)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0L, (int)eCHAR_BUFF_TYPE.SOLDER_TRAINING) * 0.0001f);
		// Either source being positive switches to the base plus add format, with add being their
		// sum.
		if (0 < i32Status || 0 < i32Buff)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
				"base", i32NowGeneralStatus,
				"add", i32Status + i32Buff
			});
		}
		else
		{
			// No bonus: the plain base is shown.
			strText = i32NowGeneralStatus.ToString();
		}

		m_laFuc_Value1.text = strText;


		// strText is cleared before reuse, because ReplaceParam writes into it by reference.
		strText = string.Empty;
		m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1286");
		// The second row uses the manager's global training limits, not this building's table
		// values. The add part is fetched twice.
		if (0 < Common_Building_Manager.Get_MaxTraining_Num_Add())
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
				"base", Common_Building_Manager.Get_MaxTraining_Num_Base(),
				"add", Common_Building_Manager.Get_MaxTraining_Num_Add()
			});
		}
		else
		{
			strText = Common_Building_Manager.Get_MaxTraining_Num_Base().ToString();
		}

		m_laFuc_Value2.text = strText;

		// The per-building maximum comes from the table's save-max column, while the total below
		// comes from the manager.
		int i32MaximumSoldierCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel);
		_laMaximumSoldierTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6004");
		_laMaximumSoldierValue.text = Plugin_Common.Number_Format(i32MaximumSoldierCount);

		// This total sums across buildings and sits in the pair that Set_Assembly_Place_Text also
		// uses, with a different caption.
		int i32TotalMaximumSoldierCount = Common_Building_Manager.GetBarracksMaximumSoldierCount();
		_laTotalMaximumSoldierTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6005");
		_laTotalMaximumSoldierValue.text = Plugin_Common.Number_Format(i32TotalMaximumSoldierCount);
	}

	/// <summary>
	/// 무기제조 설명
	/// </summary>
	private void Set_BlackSmith_Info()
	{
		// Only the info line is used, with a text chosen by level band.
		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);
		

		// Levels fall into bands of six: 1–6, 7–12, 13–18 and 19–24 each have their own key.
		if (1 <= m_nSelectLevel && m_nSelectLevel <= 6)	//1단계 철괴 >	859
		{
			m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("859");
		}
		else if (7 <= m_nSelectLevel && m_nSelectLevel <= 12)	//2단계 세철괴 >	860
		{
			m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("860");
		}
		else if (13 <= m_nSelectLevel && m_nSelectLevel <= 18)	//3단계 정철괴 >	861
		{
			m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("861");
		}
		else if (19 <= m_nSelectLevel && m_nSelectLevel <= 24)	//4단계 연강괴 >  862
		{
			m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("862");
		}
		else
		{
			// Any level outside 1–24, including 0 and above 24, falls through to this key.
			m_laBuildingInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1092");
		}
	}

	/// <summary>
	/// Shows the two medical rows with bonuses and decides delete visibility itself, in addition to
	/// Set_DeleteButton.
	/// </summary>
	private void Set_Medi_Info()
	{
		// Without a building record nothing is written and the rows keep the state SetData left
		// them in.
		Protocol.Plugin.Define.Building d = Common_Building_Manager.Get_UserBuilding(m_nCellPos);
		if (null == d)
			return;

		// 자원창 숨긴다.
		SetShowLayer(2, false);

		// Layer 2 and the info line are hidden, and both stat rows are switched on explicitly
		// below.
		this.m_laBuildingInfo.gameObject.SetActive(false);

		string strValue = string.Empty;

		// The table make count is the base of the first row.
		int nNow = Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel);

		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("895");
		// One rate, built from the buff sum, is used for both rows.
		int add = 0;
		double rate = 0d;
		// The general's stat is the first row's flat bonus.
		int base_rice = Common_General.GetGeneralStatForTerritory( m_nCellPos, d.AssignGeneralID );
		// Buff values are ten-thousandths. For example, a sum of 1500 gives a rate of 0.15.
		rate += NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eCHAR_BUFF_TYPE.MEDI_RICE) * 0.0001;

		// The bonus is the rate applied to base plus flat bonus, then the flat bonus added. For
		// example, base 100, flat 20 and rate 0.15 give (int)(120 × 0.15) + 20 = 38.
		add = (int)((nNow + base_rice) * rate) + base_rice;

		strValue = NrTSingleton<TableText>.Instance.GetTextByInterface("1230");
		// The format key is loaded into strValue and also passed as the template, so ReplaceParam
		// overwrites it with the filled text.
		if (add > 0)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strValue, new object[]{
				strValue, "base", Plugin_Common.Number_Format(nNow),
				"add", Plugin_Common.Number_Format(add)
			});
		}
		else
		{
			strValue = Plugin_Common.Number_Format(nNow);
		}
			
		this.m_laFuc_Value1.text = strValue;
		this.m_laFuc_Value1.gameObject.SetActive(true);



		// The second row switches its base and flat bonus to the medical corps supply figures but
		// keeps the same rate.
		nNow = DLG_Medicalcorps.GetMediSupplyNum();

		this.m_laFuc2.text =  NrTSingleton<TableText>.Instance.GetTextByInterface("896");
		// base_rice is reused for the general's supply value.
		base_rice = DLG_Medicalcorps.GetMediSupplyGeneralNum();

		// Same formula as the first row. A result of 0, which needs a zero flat bonus and a
		// truncated product of 0, falls back to the plain base.
		add = (int)((nNow + base_rice) * rate) + base_rice;

		strValue = NrTSingleton<TableText>.Instance.GetTextByInterface("1230");
		if (add > 0)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strValue, new object[]{
				strValue, "base", Plugin_Common.Number_Format(nNow),
				"add", Plugin_Common.Number_Format(add)
			});
		}
		else
		{
			strValue = Plugin_Common.Number_Format(nNow);
		}
			
		this.m_laFuc_Value2.text = strValue;
		this.m_laFuc_Value2.gameObject.SetActive(true);

		// Medical work in progress, or any nonzero building status, hides the delete controls.
		if( NrTSingleton<UserData>.Instance.Medi.GetCompleteTime() > Plugin_Common.GetCurTime() )
		{
			ShowDeleteButton(false);
		}
		else if( d.BuildingStatus != 0 )
		{
			// Reached only when medical work is not running.
			ShowDeleteButton(false);
		}
		else
		{
			// This is the only call in this class that shows the delete controls again.
			ShowDeleteButton(true);
		}

	}

	/// <summary>
	/// 제단 정보
	/// </summary>
	private void Set_Altar_Info()
	{
		//자원창 숨김
		SetShowLayer(2, false);
		// Layer 3 holds the altar labels filled below.
		SetShowLayer(3, true);

		m_laBuildingInfo.gameObject.SetActive(false);
		//성능 숨김
		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);
		m_laCondition.text = NrTSingleton<TableText>.Instance.GetTextByInterface("955");

		// Make count is a mastery rate in ten-thousandths applied to each resource, and save-max
		// is the wish value shown as is.
		int i32MasteryValue = Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel);
		int i32WishValue = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel);

		double dbTmpDollValue = 0;

		// A single buff sum, also in ten-thousandths, forms the add part for all four resources.
		dbTmpDollValue += NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eCHAR_BUFF_TYPE.WORK_PRICE_DIVINE);

		string strText = string.Empty;
		//제단값 셋팅
		//여기서 계산식을 이용하여, 원본값, 장군값, 추가값을 구해서 내용입력한다.
		UserAltar altar = NrTSingleton<UserData>.Instance.Altar;

		// 쌀
		int i32NowAltarResource = altar.GetAltarResource( Protocol.Plugin.Define.eAltarResource.RICE );
		// The mastery bonus is folded into the base. For example, 1000 with mastery 500 becomes
		// 1000 + (int)(1000 × 0.05) = 1050.
		i32NowAltarResource += (int)(i32NowAltarResource * ( i32MasteryValue * 0.0001 ));
		int i32AddResource = i32NowAltarResource;
		i32AddResource += (int)(i32AddResource * dbTmpDollValue * 0.0001);
		// The add value is the buff share of the boosted base. For example, 1050 with a buff of
		// 2000 gives 1050 + 210 − 1050 = 210.
		i32AddResource -= i32NowAltarResource;

		// A negative buff would give a negative add, so it is floored at 0.
		if (i32AddResource < 0)
			i32AddResource = 0;

		// A positive add fills the difference label from text 532; otherwise that label is
		// cleared.
		if (i32AddResource > 0)
		{
			m_La_Ricenum3.text = Plugin_Common.Number_Format(i32NowAltarResource);
			//여기에 추가수치를 넣는다.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("532"),
				"addnum", Plugin_Common.Number_Format(i32AddResource)
			});

			m_La_Ricenum4.text = strText;
		}
		else
		{
			m_La_Ricenum3.text = Plugin_Common.Number_Format(i32NowAltarResource);
			m_La_Ricenum4.text = string.Empty;
		}

		// 나무
		int i32NowAltarBuildResource = altar.GetAltarResource( Protocol.Plugin.Define.eAltarResource.WOOD );
		// Wood, copper and iron below repeat the rice calculation with their own resource keys and
		// labels.
		i32NowAltarBuildResource += (int)(i32NowAltarBuildResource * (i32MasteryValue * 0.0001));
		int i32AddBuildResource = i32NowAltarBuildResource;
		i32AddBuildResource += (int)(i32AddBuildResource * dbTmpDollValue * 0.0001);
		i32AddBuildResource -= i32NowAltarBuildResource;

		if (i32AddBuildResource < 0)
			i32AddBuildResource = 0;

		if (i32AddBuildResource > 0)
		{
			m_La_Woodnum3.text = Plugin_Common.Number_Format(i32NowAltarBuildResource);
			//여기에 추가수치를 넣는다.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("532"),
				"addnum", Plugin_Common.Number_Format(i32AddBuildResource)
			});

			m_La_Woodnum4.text = strText;
		}
		else
		{
			m_La_Woodnum3.text = Plugin_Common.Number_Format(i32NowAltarBuildResource);
			m_La_Woodnum4.text = string.Empty;
		}

		// 구리
		int i32NowAltarTechResource = altar.GetAltarResource( Protocol.Plugin.Define.eAltarResource.COPPER );
		// Same two-step calculation as rice, for copper.
		i32NowAltarTechResource += (int)(i32NowAltarTechResource * (i32MasteryValue * 0.0001));
		int i32AddTechResource = i32NowAltarTechResource;
		i32AddTechResource += (int)(i32AddTechResource * dbTmpDollValue * 0.0001);
		i32AddTechResource -= i32NowAltarTechResource;

		if (i32AddTechResource < 0)
			i32AddTechResource = 0;

		if (i32AddTechResource > 0)
		{
			m_La_Coppernum3.text = Plugin_Common.Number_Format(i32NowAltarTechResource);
			//여기에 추가수치를 넣는다.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("532"),
				"addnum", Plugin_Common.Number_Format(i32AddTechResource)
			});

			m_La_Coppernum4.text = strText;
		}
		else
		{
			m_La_Coppernum3.text = Plugin_Common.Number_Format(i32NowAltarTechResource);
			m_La_Coppernum4.text = string.Empty;
		}

		// 철
		int i32NowAltarGoldResource = altar.GetAltarResource( Protocol.Plugin.Define.eAltarResource.IRON );
		// Same two-step calculation as rice, for iron.
		i32NowAltarGoldResource += (int)(i32NowAltarGoldResource * (i32MasteryValue * 0.0001));
		int i32AddGoldResource = i32NowAltarGoldResource;
		i32AddGoldResource += (int)(i32AddGoldResource * dbTmpDollValue * 0.0001);
		i32AddGoldResource -= i32NowAltarGoldResource;

		if (i32AddGoldResource < 0)
			i32AddGoldResource = 0;

		if (i32AddGoldResource > 0)
		{
			m_La_Ironnum3.text = Plugin_Common.Number_Format(i32NowAltarGoldResource);
			//여기에 추가수치를 넣는다.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
				NrTSingleton<TableText>.Instance.GetTextByInterface("532"),
				"addnum", Plugin_Common.Number_Format(i32AddGoldResource)
			});

			m_La_Ironnum4.text = strText;
		}
		else
		{
			m_La_Ironnum3.text = Plugin_Common.Number_Format(i32NowAltarGoldResource);
			m_La_Ironnum4.text = string.Empty;
		}
		// The wish row shows only the table value, so its difference label is always cleared.
		m_La_Wishnum3.text = Plugin_Common.Number_Format(i32WishValue);
		m_La_Wishnum4.text = string.Empty;
	}

	/// <summary>
	/// 수송창고
	/// </summary>
	private void Set_WareHouse_Info()
	{
		// The warehouse fills the four owned-count labels on layer 2 and hides the stat rows.
		m_laBuildingInfo.gameObject.SetActive(false);

		//성능 숨김
		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);

		// A buff sum for character 0 gives a flat count added to every resource before the
		// general's part.
		int i32EffectGeneralCount = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( 0L, (int)eCHAR_BUFF_TYPE.WORK_SUPPLY_WAREHOUSE );

		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding( m_nCellPos );
		if( null == building )
			return;

		// A second buff, looked up by the assigned general's ID, becomes a percentage of each
		// base.
		int i32EffectBuildingBonus = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum( building.AssignGeneralID, (int)eCHAR_BUFF_TYPE.WAREHOUSE_INC );
		// Divided as ten-thousandths. For example, 1500 becomes 0.15.
		float i32BonusRate = i32EffectBuildingBonus / 10000.0f;


		// Without a warehouse row for the current level, the labels keep their previous text.
		WAREHOUSE_DETAIL sBaseWarehouse = NrTSingleton<NrTableWareHouseDetail_Manager>.Instance.GetData(m_nSelectLevel);
		if (null != sBaseWarehouse)
		{
			// Each resource starts from the same flat buff count.
			int nResult = i32EffectGeneralCount;
			int nResultWood = i32EffectGeneralCount;
			int nResultCopper = i32EffectGeneralCount;
			int nResultIron = i32EffectGeneralCount;

			// Without a general, only the flat buff count is added.
			NrGeneral pkGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral( building.AssignGeneralID );
			if( null != pkGeneral )
			{
				nResult += pkGeneral.calc_warehouse_save_num(sBaseWarehouse.SAVE_RICE_CNT);
				nResultWood += pkGeneral.calc_warehouse_save_num(sBaseWarehouse.SAVE_WOOD_CNT);
				nResultCopper += pkGeneral.calc_warehouse_save_num(sBaseWarehouse.SAVE_COOPER_CNT);
				nResultIron += pkGeneral.calc_warehouse_save_num(sBaseWarehouse.SAVE_IRON_CNT);
			}

			// The guild store buff is applied to the base plus everything gathered so far, and the
			// result is truncated to int.
			double nResult_guild = NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue( sBaseWarehouse.SAVE_RICE_CNT + nResult, eGuildBuildingBuffType.Store );
			double nResult_guild_Wood = NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue( sBaseWarehouse.SAVE_WOOD_CNT + nResultWood, eGuildBuildingBuffType.Store );
			double nResultC_guild_opper = NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue( sBaseWarehouse.SAVE_COOPER_CNT + nResultCopper, eGuildBuildingBuffType.Store );
			double nResultI_guild_ron = NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue( sBaseWarehouse.SAVE_IRON_CNT + nResultIron, eGuildBuildingBuffType.Store );

			// Subtracting the base leaves the total extra. For example, base 10000, extra 500 and
			// a guild result of 11025 give 1025.
			nResult = (int)nResult_guild - sBaseWarehouse.SAVE_RICE_CNT;
			nResultWood = (int)nResult_guild_Wood - sBaseWarehouse.SAVE_WOOD_CNT;
			nResultCopper = (int)nResultC_guild_opper - sBaseWarehouse.SAVE_COOPER_CNT;
			nResultIron = (int)nResultI_guild_ron - sBaseWarehouse.SAVE_IRON_CNT;

			// The general's percentage of the base is added last, rounded. For example, 10000 ×
			// 0.15 adds 1500 to 1025, giving 2525.
			nResult += (int)System.Math.Round(sBaseWarehouse.SAVE_RICE_CNT * i32BonusRate);
			nResultWood += (int)System.Math.Round(sBaseWarehouse.SAVE_WOOD_CNT * i32BonusRate);
			nResultCopper += (int)System.Math.Round(sBaseWarehouse.SAVE_COOPER_CNT * i32BonusRate);
			nResultIron += (int)System.Math.Round(sBaseWarehouse.SAVE_IRON_CNT * i32BonusRate);

			// Base plus add text is used only when all four extras are positive. If any is 0 or
			// less, all four show just the base.
			if (nResult > 0 && nResultWood > 0 && nResultCopper > 0 && nResultIron > 0)
			{
				string strText = string.Empty;
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
					NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
					"base", Plugin_Common.Number_Format(sBaseWarehouse.SAVE_RICE_CNT),
					"add", Plugin_Common.Number_Format(nResult)
				});
				m_La_Ricenum1.text = strText;

				// strText still holds the previous resource's text here; passing it by reference
				// with the format key as the template rebuilds it.
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
					NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
					"base", Plugin_Common.Number_Format(sBaseWarehouse.SAVE_WOOD_CNT),
					"add", Plugin_Common.Number_Format(nResultWood)
				});
				m_La_Woodnum1.text = strText;

				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
					NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
					"base", Plugin_Common.Number_Format(sBaseWarehouse.SAVE_COOPER_CNT),
					"add", Plugin_Common.Number_Format(nResultCopper)
				});
				m_La_Coppernum1.text = strText;

				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[] {
					NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
					"base", Plugin_Common.Number_Format(sBaseWarehouse.SAVE_IRON_CNT),
					"add", Plugin_Common.Number_Format(nResultIron)
				});
				m_La_Ironnum1.text = strText;

			}
			else
			{
				// Plain bases only, even for resources whose own extra was positive.
				m_La_Ricenum1.text = Plugin_Common.Number_Format( sBaseWarehouse.SAVE_RICE_CNT );
				m_La_Woodnum1.text = Plugin_Common.Number_Format( sBaseWarehouse.SAVE_WOOD_CNT );
				m_La_Coppernum1.text = Plugin_Common.Number_Format( sBaseWarehouse.SAVE_COOPER_CNT );
				m_La_Ironnum1.text = Plugin_Common.Number_Format( sBaseWarehouse.SAVE_IRON_CNT );
			}
		}
	}

	/// <summary>
	/// 태수부
	/// </summary>
	private void Set_GeneralOfficeInfo()
	{
		//성능 숨김
		m_laFuc_Value2.gameObject.SetActive(false);
		//건물정보 숨김
		m_laBuildingInfo.gameObject.SetActive(false);

		// The save-max column is shown as a count on the first row.
		int i32GeneralCount = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel);
		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1223");
		m_laFuc_Value1.text = i32GeneralCount.ToString();

		// The second caption is replaced by text from a key the table returns for this building
		// and level, while its value label is hidden.
		string strTextKey = Territory_Total_Manager.Get_Instance().Get_BuildingDetail_Explain_TextKey(m_nSelecBDUnique, m_nSelectLevel);
		m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface(strTextKey);
	}

	/// <summary>
	/// 외교부 정보
	/// </summary>
	private void Set_Diplomacy_Info()
	{
		//건물정보 숨김
		m_laBuildingInfo.gameObject.SetActive(false);

		// Both rows come from the guild support table keyed by building level.
		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1298");
		//1299 [570AEF][p1][-][-]/1일[-]
		string strResult = string.Empty;
		// The max support count fills the "num" parameter of text 1299.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strResult, new object[] {
			NrTSingleton<TableText>.Instance.GetTextByInterface("1299"),
			"num", NrTSingleton<NrTableNewGuildSupport>.Instance.GetMaxSupportCount(m_nSelectLevel)
		});

		m_laFuc_Value1.text = strResult;


		m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "1300" );
		// The time decrease is formatted as a duration.
		m_laFuc_Value2.text = Plugin_Common.TimeToText_Normal(NrTSingleton<NrTableNewGuildSupport>.Instance.Get_Time_Decrease(m_nSelectLevel));
	}

	/// <summary>
	/// 대전각 정보
	/// </summary>
	private void Set_Hall_of_War_Info()
	{
		// Only the info line is used: a title and a sentence with the save-max count.
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);
		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		//1305		서포트 전투부대
		//1306		{NUM}명의 전투부대를 힘께 전투에 참가시킵니다.

		string strBuildingExplain = string.Empty;
		string strSetBuidingExplain = string.Empty;

		// The count goes into the "GuildSol" parameter of text 1306.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strSetBuidingExplain, new object[] {
			NrTSingleton<TableText>.Instance.GetTextByInterface("1306"),
			"GuildSol", Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel)
		});

		// Title and sentence are joined with one space.
		strBuildingExplain = string.Format("{0} {1}", NrTSingleton<TableText>.Instance.GetTextByInterface("1305"), strSetBuidingExplain);
		m_laBuildingInfo.text = strBuildingExplain;
	}
	
	/// <summary>
	/// 연병장,도시방벽 출진가능 병사
	/// </summary>
    private void Set_Assembly_Place_Text()
	{
		// Shows the info line with soldier names plus the total-soldier row.
		m_laBuildingInfo.gameObject.SetActive(true);

		m_laFuc1.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		m_laFuc_Value1.gameObject.SetActive(false);
		m_laFuc_Value2.gameObject.SetActive(false);

		// Only the total pair is turned on; the per-building maximum pair stays hidden from
		// SetData.
		_laTotalMaximumSoldierTitle.gameObject.SetActive(true);
		_laTotalMaximumSoldierValue.gameObject.SetActive(true);

		string strText = string.Empty;

		// A StringBuilder gathers a header and a comma list of soldier names with breaks.
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

		//오픈 레벨에서
		if (m_nSelectLevel == COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.BUILDING_OPEN_LEVEL))
		{
			// At the opening level only a fixed text is shown.
			strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1501");
			stringBuilder.Append( strText );
		}
		//오픈레벨이 아닌 경우
		else
		{
			//1454 {BUILDLV}이상 건물에서 생산하는 병종
			int i32SoldierBuildingLevel = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Next_Makesol_BDLevel( m_nSelectLevel );
			// The country number defaults to 0 when the character info is missing.
			NrMyCharInfo pCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			int i32CountryNumber = 0;
			if( null != pCharInfo )
				i32CountryNumber = (int)pCharInfo.COUNTRY;
			// The soldier list depends on level and country, and its required building level comes
			// from a separate call.
			int[] solUnique = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_Next_Makesol( m_nSelectLevel, i32CountryNumber );

			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[]{
				NrTSingleton<TableText>.Instance.GetTextByInterface("1454"),
				"buildLv", i32SoldierBuildingLevel
			});
			// The header ends with a newline so the names start on their own line.
			stringBuilder.Append( strText + '\n');
			// Names are separated by ", " with a newline after every third. For example, five
			// names give "A, B, C, \nD, E".
			for ( int n = 0; n < solUnique.Length; ++n )
			{
				stringBuilder.Append( Base_Soldier_Manager.Get_Instance().Get_SolName( solUnique[ n ] ) );
				if( n < solUnique.Length -1)
					stringBuilder.Append(", ");
				// The line break comes after the comma, so a wrapped line ends with ", ".
				if( ( n+1 )%3 == 0)
					stringBuilder.Append('\n');
			}
		}

		// This overwrites the text that Set_Text left in the info label.
		m_laBuildingInfo.text = stringBuilder.ToString();

		// Uses the same total labels as the barracks, with the assembly maximum and key 6006.
		int i32TotalMaximumSoldierCount = Common_Building_Manager.GetAssemblyMaximumSoldierCount();
		_laTotalMaximumSoldierTitle.text = NrTSingleton<TableText>.Instance.GetTextByInterface("6006");
		_laTotalMaximumSoldierValue.text = Plugin_Common.Number_Format(i32TotalMaximumSoldierCount);
	}

	/// <summary>
	/// 자원 설정
	/// </summary>
	public void Set_MineItemNum()
	{
		//원보
		m_La_Gold.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(700001));
		//쌀
		m_La_Rice.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600001));
		//나무
		m_La_Wood.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600011));
		//구리
		m_La_Copper.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600021));
		//철
		m_La_Iron.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600031));
	}

	/// <summary>
	/// 삭제 버튼 표시 여부
	/// </summary>
	public void Set_DeleteButton()
	{
		// An undeletable building hides the controls, but the checks below still run.
		if (Territory_Total_Manager.Get_Instance().IsDelete(m_nSelecBDUnique) == 0)
		{
			ShowDeleteButton(false);
		}

		// A missing building record also hides the controls and stops.
		Protocol.Plugin.Define.Building building = Common_Building_Manager.Get_UserBuilding(m_nCellPos);
		if (null == building)
		{
			ShowDeleteButton(false);
			return;
		}

		// Any nonzero building status hides them too. This method never shows the controls, so it
		// can only hide what another call showed.
		if (building.BuildingStatus != 0)
		{
			ShowDeleteButton(false);
		}
	}

	/// <summary>
	/// 삭제 버튼 보이기 / 숨기기
	/// </summary>
	public void ShowDeleteButton(bool show)
	{
		// The nine controls of the delete area are toggled together so they never fall out of
		// step.
		m_btNowDelete.gameObject.SetActive(show);
		m_btDelete.gameObject.SetActive(show);
		m_laNowDelete.gameObject.SetActive(show);
		m_laDelete.gameObject.SetActive(show);
		m_dtGoldBar.gameObject.SetActive(show);
		m_dtSandGlass.gameObject.SetActive(show);
		m_laBuilt01.gameObject.SetActive(show);
		m_laBuilt02.gameObject.SetActive(show);
		m_dtGoldBG.gameObject.SetActive(show);
	}

	//============================================================================
	//배경 설정
	//============================================================================
	private void SetBackGround()
	{
		// Loaded from Resources, not from an asset bundle like the building image.
		string strPath = "Texture/Territory/";
		// The result is cast with as, so a missing or non-texture asset becomes null and takes the
		// warning path.
		Texture2D texture = Teldetec.Memory.ResourceCache.LoadFromResources(strPath + "territory_pub_bg") as Texture2D;
		if (null != texture)
		{
			m_dtBG.mainTexture = texture;
		}
		else
		{
			// On failure the background keeps whatever texture the prefab had.
			Debug.LogWarning("territory_pub_bg.png load fail~~!!!");
		}
	}

	//============================================================================
	//건물 이미지 번들 로드
	//============================================================================
	public void BundleDownload(UITexture a_dtBuildingIMG, int a_nBuildingKind, int a_nBuildingLevel)
	{
		// Builds a per-platform bundle path and hands loading to BundleLoadManager with this form
		// as an argument.
		string strBundlePath = string.Empty;
		// The table returns "0" when a building has no image.
		string strImagePath = Territory_Total_Manager.Get_Instance().Get_Building_512ImagePath(a_nBuildingKind, a_nBuildingLevel);
		// No image: the texture is left unchanged and no load is started.
		if (strImagePath == "0")
			return;

		// Android gets the _and suffix and every other platform gets _ios. For example, path bd1
		// on Android becomes bundle/bd1_mobile_and.assetbundle.
		if (TsPlatform.IsAndroid)
		{
			strBundlePath = string.Format("bundle/{0}_mobile_and.assetbundle", strImagePath);
		}
		else
		{
			strBundlePath = string.Format("bundle/{0}_mobile_ios.assetbundle", strImagePath);
		}

		// The load finishes asynchronously into the given texture.
		BundleLoadManager.Load(a_dtBuildingIMG, strBundlePath, this, true);
	}

    /// <summary>
    /// Steps back one page, stopping at 0, and redraws only for the units this class pages.
    /// </summary>
    private void OnClickLeftSide(UITextButton obj)
    {
        // The decrement runs before the clamp, so a press at page 0 stays at 0.
        m_i32PageNum--;
        if (0 > m_i32PageNum)
            m_i32PageNum = 0;
		
		// These unique values decide which paged view is redrawn; for any other unique the index
		// changes but nothing is redrawn.
		if(m_nSelecBDUnique == 1600)
		{
	        Set_StaffOffice_Info();
		}
		else if (m_nSelecBDUnique == 2600
			|| m_nSelecBDUnique == 2400)
		{
        	Set_Tower_Buff_Info();
		}
    }

    /// <summary>
    /// Steps forward one page, stopping at the last page.
    /// </summary>
    private void OnClickRightSide(UITextButton obj)
    {
        m_i32PageNum++;
        // The clamp uses m_i32MaxPageNum from the last view drawn. For example, with 3 pages a
        // press at page 2 stays at 2.
        if (m_i32PageNum >= m_i32MaxPageNum)
            m_i32PageNum = m_i32MaxPageNum - 1;
		
		// Redraw rules match OnClickLeftSide.
		if(m_nSelecBDUnique == 1600)
		{
			Set_StaffOffice_Info();
		}
		else if(m_nSelecBDUnique == 2600
			|| m_nSelecBDUnique == 2400)
		{
			Set_Tower_Buff_Info();
		}
	}
    //사령청
    private void Set_StaffOffice_Info()
    {
        // The research pager replaces all four stat labels.
        m_laFuc_Value1.gameObject.SetActive(false);
        m_laFuc_Value2.gameObject.SetActive(false);
        m_laFuc1.gameObject.SetActive(false);
        m_laFuc2.gameObject.SetActive(false);

        // Layer 4 is shown first; its parts are then enabled or disabled depending on whether
        // entries exist.
        SetShowLayer(4, true);

		// Entries are fetched for the next level, which is the one after the building's current
		// level.
		List<StaffOfficeInfo> SOinfoList = NrTSingleton<NrStaffOfficeInfoManager>.Instance.GetInfoList( m_nSelecBDUnique, m_nSelectLevel + 1);
		// The list length is stored so the arrow handlers can clamp pages. For example, 4 entries
		// allow pages 0 to 3.
		m_i32MaxPageNum = SOinfoList.Count;
        if (0 < m_i32MaxPageNum)
        {
            m_La_Researchname.gameObject.SetActive(true);
            m_La_Researchexplain.gameObject.SetActive(true);
            m_DT_ResearchexplainBG.gameObject.SetActive(true);
            m_DT_Researchicon.gameObject.SetActive(true);
            m_BT_LeftSide.gameObject.SetActive(true);
            m_BT_RightSide.gameObject.SetActive(true);

            string strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1381");
            string result = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam( ref result, new object[] {
                strFormat,
                "Lv", SOinfoList[m_i32PageNum].RESEARCH_LEVEL,
				"ResearchName", NrTSingleton<TableText>.Instance.GetText( SOinfoList[m_i32PageNum].LANG_TYPE, SOinfoList[m_i32PageNum].LANG_IDX )
            });
			
			m_La_Researchname.text = result;
			

			m_La_Researchexplain.text = NrTSingleton<TableText>.Instance.GetText( SOinfoList[m_i32PageNum].LANG_TYPE_EXPLAIN, SOinfoList[m_i32PageNum].LANG_IDX_EXPLAIN );
            // The research icon texture comes from the atlas by the entry's icon name.
            m_DT_Researchicon.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(SOinfoList[m_i32PageNum].ICON_NAME);
            // The icon material's _Grayscale float is set to 0 when a MeshRenderer is present; the
            // shared material is changed, not a copy.
            MeshRenderer renderer = m_DT_Researchicon.gameObject.GetComponent<MeshRenderer>();
            if (null != renderer)
            {
                renderer.sharedMaterial.SetFloat("_Grayscale", 0.0f);
            }
            // Arrows are shown only when a neighbouring page exists. For example, page 0 of 3
            // hides left and shows right.
            m_BT_LeftSide.gameObject.SetActive((m_i32PageNum > 0));
            m_BT_RightSide.gameObject.SetActive((m_i32PageNum < m_i32MaxPageNum - 1));
        }
        else
        {
            m_La_Researchname.gameObject.SetActive(false);
            m_La_Researchexplain.gameObject.SetActive(false);
            m_DT_ResearchexplainBG.gameObject.SetActive(false);
            m_DT_Researchicon.gameObject.SetActive(false);
            m_BT_LeftSide.gameObject.SetActive(false);
            m_BT_RightSide.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Shows the tower stat row and, if the table lists buff icons, turns on the pager to show
	/// them.
	/// </summary>
	private void Set_Tower_Info()
	{
		m_laFuc_Value2.gameObject.SetActive(false);
		m_laBuildingInfo.gameObject.SetActive(false);
		m_laFuc2.gameObject.SetActive(false);
		//            성능 -이어지는 보병 공격력, 치명타 종류에 따라 버프

		m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1450");

		// Values for the current and next level are both multiplied by battle constant 61 and
		// shown together.
		int i32BaseValue = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetSolKillMax( m_nSelecBDUnique, m_nSelectLevel );
		// The constant is cast to int before multiplying, so any fraction is dropped.
		i32BaseValue *= (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(61); // 배틀 상수값 곱해준다.
		int i32NextValue = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetSolKillMax( m_nSelecBDUnique, m_nSelectLevel + 1 );
		i32NextValue *= (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue(61); // 배틀 상수값 곱해준다.

		string strText = string.Empty;
		// Current and next values fill num1 and num2 of text 1451.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, new object[]{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1451"),
			"num1", i32BaseValue,
			"num2", i32NextValue
		});

		m_laFuc_Value1.text = strText;

		// The buff details come from a second table row for the same unique and level.
		WATCHTOWER_DETAIL detail = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetData( m_nSelecBDUnique, m_nSelectLevel );

		if(null != detail)
		{
			// The pager is used when any of the first three icon slots is not "0".
			if (detail.buffIcon[0] != "0" || detail.buffIcon[1] != "0" || detail.buffIcon[2] != "0")
			{
				// 연구 리스트 창을 보이게 바꾼다.
				SetShowLayer(4, true);

				// Offsets are added to the current local positions, not set absolutely, so every
				// call of this method on the same form adds them again.
				m_laFuc_Value1.transform.localPosition = AddLoationPosY(m_laFuc_Value1.transform, -40f);

				m_BT_LeftSide.transform.localPosition = AddLoationPosY(m_BT_LeftSide.transform, 40f);
				m_BT_RightSide.transform.localPosition = AddLoationPosY(m_BT_RightSide.transform, 40f);
				m_DT_Researchicon.transform.localPosition = AddLoationPosY(m_DT_Researchicon.transform, 40f);
				m_La_Researchname.transform.localPosition = AddLoationPosY(m_La_Researchname.transform, 40f);
				m_La_Researchexplain.transform.localPosition = AddLoationPosY(m_La_Researchexplain.transform, 40f);
				m_DT_ResearchexplainBG.transform.localPosition = AddLoationPosY(m_DT_ResearchexplainBG.transform, 40f);

				// The tower pager always starts at the first buff.
				m_i32PageNum = 0;

				//전각은 무조건 있는데 최대 업그레이드 레벨 가지에 버프 3개가 아아콘 정보가 다 들어있다
				//그래서 한칸씩 다르면 개수가 늘어났다는 거니까 MaxPageNum 에 따로 숫자를 넣어준다.
				for (int i = 0; i < 3; ++i)
				{
					// Pages are counted as the run of leading non-"0" icons. For example, "a",
					// "b", "0" gives 2 pages. The loop stops at the first "0".
					if (detail.buffIcon[i] != "0")
					{
						// m_i32MaxPageNum is written only inside the loop, so a leading "0" leaves
						// the previous value.
						m_i32MaxPageNum = i + 1;
						continue;
					}

					// Reached at the first "0" slot.
					break;
				}

				//그 수 만큼 세팅한다.
				Set_Tower_Buff_Info();
			}
			else
			{
				// No buff icons: layer 4 stays hidden.
				SetShowLayer(4, false);
			}
		}
	}

	/// <summary>
	/// 해당 Object의 Pos.Y값에 _addLocation만큼 값 추천
	/// </summary>
	/// <param name="_obj">대상 Object</param>
	/// <param name="_addLocation">추가할 수 값</param>
	private Vector3 AddLoationPosY(Transform _obj, float _addLocation)
	{
		// 임시 값 저장
		Vector3 returnValue = _obj.localPosition;
		// Y축만 여산
		returnValue.y += _addLocation;
		// 반환
		return returnValue;
	}

	/// <summary>
	/// 감시탑의 퍼센트 정보가 있으면 
	/// </summary>
	private void Set_Tower_Buff_Info()
	{
		//2개 이상일 경우를 해서 아이콘을 뿌려준다
		WATCHTOWER_DETAIL detail = NrTSingleton<NrTableWatchTowerDetail_Manager>.Instance.GetData( m_nSelecBDUnique, m_nSelectLevel );

		// Reads the table row again and draws the buff at the current page.
		if(null != detail)
		{
			// A "0" icon slot leaves icon and texts unchanged, and only the arrow buttons are
			// updated.
			if (detail.buffIcon[m_i32PageNum] != "0")
			{
				m_DT_Researchicon.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(detail.buffIcon[m_i32PageNum]);

				string strName = string.Empty;
				// The title and the explain text use separate language types, with one index per
				// buff slot.
				strName = NrTSingleton<TableText>.Instance.GetText( detail.titleLangType, detail.titleLangIdxBuff[m_i32PageNum]);

				// The buff row supplies the percentage appended to the name.
				BUFF_DETAIL buff = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(detail.buff[m_i32PageNum]);

				if (null != buff)
				{
					// PARAM1 is scaled by 0.01 for display. For example, 1500 appends +15%.
					strName += string.Format(" [5EC256]+{0}%", 0.01 * buff.PARAM1);
				}

				m_La_Researchname.text = strName;
        		m_La_Researchexplain.text = NrTSingleton<TableText>.Instance.GetText( detail.explainLangType, detail.explainLangIdxBuff[m_i32PageNum]);
			}
			
			// Arrow visibility follows the same rule as the research pager.
			m_BT_LeftSide.gameObject.SetActive(( m_i32PageNum > 0 ));
			m_BT_RightSide.gameObject.SetActive(( m_i32PageNum < m_i32MaxPageNum - 1 ));
		}
	}

	/// <summary>
	/// Fills both stat rows and switches all four labels on, because earlier defaults or other
	/// views may have hidden them.
	/// </summary>
	private void Set_Wall_Info()
	{
        //성능 -도시방벽 체력 1 2레벨 차이
        m_laFuc1.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1452");

		// The save-max column is the wall's base figure, and the flat buff sum is its add part.
		int i32BaseValue = Territory_Total_Manager.Get_Instance().Get_SaveMaxCount(m_nSelecBDUnique, m_nSelectLevel);
		// This buff sum is cast to int and used as a flat number, not as ten-thousandths.
		int i32AddValue = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eCHAR_BUFF_TYPE.WALL_HP_INC);
		string strText = string.Empty;
		if(i32AddValue > 0)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new object[]{
				NrTSingleton<TableText>.Instance.GetTextByInterface("1230"),
				"base", Plugin_Common.Number_Format(i32BaseValue),
				"add", Plugin_Common.Number_Format(i32AddValue)
			});
		}
		else
		{	
			strText = Plugin_Common.Number_Format(i32BaseValue);
		}

		m_laFuc_Value1.text = strText;

        //기능 - 출진가능 병사 1 2레벨 차이
        m_laFuc2.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1453");

		// The second row shows the make count with no bonus.
		i32BaseValue = Territory_Total_Manager.Get_Instance().Get_MakeCount(m_nSelecBDUnique, m_nSelectLevel);
		strText = string.Empty;
		strText = Plugin_Common.Number_Format(i32BaseValue);

		m_laFuc_Value2.text = strText;

		//버프창 세팅
		m_laFuc1.gameObject.SetActive(true);
		// The info line is hidden last so only the two stat rows remain.
		m_laFuc2.gameObject.SetActive(true);
		m_laFuc_Value1.gameObject.SetActive(true);
		m_laFuc_Value2.gameObject.SetActive(true);
		m_laBuildingInfo.gameObject.SetActive(false);


	}

	/// <summary>
	/// Returns the unique stored by InitData; before InitData it is the default 0.
	/// </summary>
	public int GetBuildingUnique()
	{
		return this.m_nSelecBDUnique;
	}
}
