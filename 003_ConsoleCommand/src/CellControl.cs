using UnityEngine;
using System.Collections.Generic;
using Protocol.Plugin;
using System;
using Protocol.Plugin.Define;
using TsLibs;
using static TsPlatform;
using TsCommon;

public class CellControl
{
	/// <summary>
	/// Integer values follow declaration order, Image 0 through ExtraInfo 6, and SetLayer uses them
	/// as bound-object name suffixes.
	/// </summary>
	public enum Cell_Layer
	{
		Image,
		Title,
		Normal_Menu,
		Work_Menu,
		WorkInfo,
		Upgrade,
		ExtraInfo,
	}

	public short m_i16CellType;
	public int m_nCellpos;
	public int m_nBD_Index;

	/// <summary>
	/// 셀안에 허수아비든 되었든 장수가 없으면 0이다
	/// eg. 미소유시:0 소유시:키값 불림
	/// 
	/// </summary>
	public long m_lGeneralID;
	public Vector3 m_v3CellVector = new Vector3();

	public bool m_bUseLevel = true;
	/// <summary>
	/// Sixteen flags, one per possible layer index; Cell_Layer uses only indices 0 to 6 of them.
	/// </summary>
	public bool[] m_bCreateLayer = new bool[16];

	/// <summary> 해당 건물셀의 모든컨넥션 로딩 완료여부 </summary>
	public bool m_bLoadComplete = false;
	public GameObject _templateCellGo = null;
	public DataBindContext bindContext = null;
	public UIWidget root = null;

	#region 셀 기본 이미지
	public UITexture m_dtBuildingIMG;	// 건물 기본 이미지, 모든 셀 공용
	public UITexture m_dtSubIMG;		// 건물안에 들어가는 작은 이미지들 (농사화면, 앉아있는 사람)
	public UITextButton m_btSelect;     // 즉시 업그레이드 좌측에 있는 선택 버튼

	public UISprite m_dtLvPanel;		// 레벨표기할 부분에 배경
	public UISprite m_dtLvC;            // Lv. 이미지
	public UISprite m_dtLvL;			// 건물레벨 숫자표기 부분 앞쪽
	public UISprite m_dtLvR;            // 건물레벨 숫자표기 부분 끝쪽

	public UITexture m_dtBDIMG_Work;		// 건물안에 들어가는 작은 이미지들 (농사화면, 앉아있는 사람)
	#endregion

	#region 출력 자원 수치 (셀 상단의 명예자원 기사단자원)
	public UILabel m_lbGetResource = null;
	public UILabel m_lbGetResourceBG = null;	// 자원 뒤의 이미지(회색)
	public UISprite m_dtNameBG = null;
	#endregion

	//NGUI로 붙임
	#region 건물 이름
	public UILabel m_laBDName;		// 레벨, 건물이름 바운드
	#endregion

	#region 무장
    public UITexture m_dtGeneral;
	public UITextButton m_btGeneralSet;			// 무장선택(건물에 보유무장 없을때)
	#endregion

	#region 건물정보
	public UITextButton m_btBDInfo;	// 모든건물 건물정보 버튼
	#endregion

	#region 업그레이드
	public UITextButton m_btUpgrade;// 모든건물 업그레이드 버튼
	#endregion

	#region 버튼레이블
	public UILabel m_laGeneralSet;	// 무장선택
	public UILabel m_laBDInfo;		// 건물정보
	public UILabel m_laUPgrade;		//업그레이드
	#endregion

	#region 연구소
	public UITextButton m_btResearch;// 연구소 연구 바로가기 버튼
	public UILabel m_laResearch;
	#endregion

	#region 건물 신축교체

	public UITextButton _buildingChangeButton = null;
	public UILabel _buildingChangeLabel = null;
	/// <summary>
	/// Starting positions of the rebuild button and label, kept so they can be restored after being
	/// moved; both are zero until assigned.
	/// </summary>
	public Vector3 _vBuildingChangeButtonOriginPos = Vector3.zero;
	public Vector3 _vBuildingChangeLabelOriginPos = Vector3.zero;

	/// <summary> 건물신축 하위 버튼 리스트 </summary>
    public List<BuildingMenuInfo> buildingMenu_List = new List<BuildingMenuInfo>();

	/// <summary>
	/// Entries are appended in call order with no duplicate check, so adding the same menu type
	/// twice yields two entries. menuText defaults to "empty" when not given.
	/// </summary>
	public void AddMenuBtn(Protocol.Plugin.Define.eBuildingMenuType _type, System.Action<UITextButton> _onClick, object _data, string menuText = "empty")
	{
		buildingMenu_List.Add(new BuildingMenuInfo(_type, _onClick, _data, menuText));
	}

	#endregion

	#region 시장 전령
	public UITextButton m_btBuff;   // 시장 저잣거리 버프
	public UILabel m_laBuff;        // 버튼 레이블

    public UITextButton m_btAcceleration;   // 저잣거리 가속 버튼
	#endregion

	#region 수련장
    public UITextButton m_btTraining;
	public UILabel m_laTrainning;
	#endregion

	#region 방벽 및 건물 버프
    public UITextButton m_btGetExcel;
    public UITextButton m_btTimeExcel;
    public UITextButton m_btCure;
	#endregion

	#region 방어
    public UITextButton m_btDefense;	// 성벽, 망루, 병사대기소 방어버튼(멜리블 파병)
	#endregion

	#region 버프레이블
	public UILabel m_laDefense;
	public UILabel m_laGetExcel;	// 미소산출 증진
	public UILabel m_laTimeExcel;	// 시간 생산
	public UILabel m_laItemExcel;// 용분해기 비약시간 증진
	public UILabel m_laCure;		// 치료 시간 단축
	#endregion

	#region 장거리무역
    public UITextButton TreasureShipButton;
	public UILabel TreasureShipLabel;

    public UITextButton DailyRewardButton;
	public UILabel DailyRewardLabel;

    public UITextButton TraderButton;
	public UILabel TraderLabel;

    public UITextButton ExchangeShopButton;
	public UILabel ExchangeShopLabel;

    public UISprite TreasureShipAlarmImage; // 기간형 배 출항중일때 출력되는 이미지
    public UISprite DailyRewardAlramImage;  // 일일배송 에일리어스타운 미입장시 출력되는 이미지
	#endregion

	#region 마구간 및 병장기고

    public UITextButton m_btOpen_BDFunc;	// 행상인은 '낙관관리하기' 마구간은 '기병생산', 병장기고는 '수성 준비'
	public UILabel m_laOpen_BDFunc;
	#endregion

	#region 표지판 길드서포트
    public UITextButton m_btGuildSol;			// 길드원 병력 주둔중(길드간 서포트중)
    /// <summary>
    /// Same function as m_btGuildSol, used when the cell occupies one full slot.
    /// </summary>
    public UITextButton m_btGuildSol2;		// 위의 버튼과 동일 기능, 셀 크기만 풀1칸

	#endregion

	#region 2칸 건물 MENU
    public UITextButton m_bt2GeneralSet = null;      //무장설정 버튼
    public UITextButton m_bt2BDInfo = null;
    public UITextButton m_bt2TimeExcel = null;
    public UITextButton m_bt2ItemExcel = null; //미소 시간 아이템 ON버튼

    public UILabel m_la2GeneralSet = null;
    public UILabel m_la2BDInfo = null;
    public UILabel m_la2TimeExcel = null;
    public UILabel m_la2ItemExcel = null; //미소 시간 아이템
	#endregion

	#region 일반건물

	public UITexture m_dt2General = null;

	#region 시장 저잣거리, 광장
    public UITextButton m_bt2Buff1 = null;  // 저잣저리 버프버튼
	public UILabel m_lb2Buff1 = null;       // 저잣거리 버프 레이블
	#endregion


	#region 장거리 무역
    public UITextButton m_bt2Trade = null;			// 장거리 무역 메뉴
	/// <summary>
	/// Text must be shown through this label rather than set on the button directly, otherwise it
	/// ends up rendered as an image.
	/// </summary>
	public UILabel m_la2Trade = null;				//버튼 바로쓰면 안됌 바로 쓰면 이미지로 들어감
	#endregion

	#region 건물 기능 버튼
    public UITextButton m_bt2Open_BDFunc	= null; // 낙관관리하기, 기병생산 버튼
	public UILabel m_la2Open_BDFunc =null;
	#endregion

	#region 장거리보급 이장
    public UITextButton ReinforceButton = null;
    public UILabel ReinforceLabel = null;
	#endregion

	#region 건물방어
    public UITextButton m_bt2Defense	= null;// 병사대기소, 성방어 버튼
	public UILabel m_la2Defense = null;
	#endregion
	
	#region 연구소 2칸
    public UITextButton m_bt2Research = null;		// 연구소 연구 바로가기
    public UILabel m_la2Research	= null;
	#endregion
	#endregion

	#region 작업바
    public UISprite m_dtWorkTimeBG;
    public UISprite m_dtWorkGageBG;
    public UIProgressBar m_pbWorkGage;	// 작업현황 게이지바
    public UISprite m_dtWorkIcon;
    public UILabel m_laWorkTime;		// 남은시간 레이블
	#endregion

    public UITextButton m_btStoryMode4;
    public UILabel m_LaStoryMode4;


    public UITextButton m_btGeneralRecruit4;
    public UILabel m_LaGeneralRecruit4;

    public UISprite m_DT_ChatWindow;
    public UITexture m_DT_General;

	#region 무장 채팅 참모부
    public UILabel m_La_GName;
    public UILabel m_La_Chat;
	#endregion

    public UILabel m_laSolNum;
    public UILabel m_laSolName;
    public UISprite m_dtSolNameBG;

    public UISprite m_dtResearchBG;
    public UILabel m_laResearchName;

    public UITextButton m_btCollection;
    public UITextButton m_btFreeUP;
    public UITextButton m_BT_GuildSupportReq;
    public UITextButton m_btQuest;
    public UITextButton m_bt2Collection;

	#region 퀘스트
	public UISprite m_dtQuest4;
	#endregion

    public UITextButton m_btBuildingNoticeIcon;
    public UISprite m_dtUpgradePossible;
    public UISprite m_dtStoryModeAllClear;

    public UITextButton m_bt2FreeUP;
    public UISprite m_dtQuest7;
    public UISprite m_dt2Quest7;

    public UILabel m_laBTText;
    public UITexture m_dtViewGeneral;
    public UISprite m_dtViewGeneralBG;

    public UILabel m_laStatDetail;		// 무장능력치 레이블

    public UITextButton m_btResourceAssist = null;
	public UILabel m_laResourceAssist = null;

	#region 기사단사무소
    public UITextButton m_bt3BDInfo16 = null;
    public UITextButton m_bt3TimeExcel16 = null;
    public UITextButton m_bt3ItemExcel16 = null;//시행 조각 생산시간 감소 ON버튼

    public UILabel m_la3BDInfo16 = null;
    public UILabel m_la3TimeExcel16 = null;
	public UILabel m_la3ItemExcel16 = null;//시행 조각 생산시간 감소

	#endregion


	#region 3칸 건물 무장 및 버프

	public UITexture m_dt3General = null;

    public UITextButton m_bt3GeneralSet = null;      //무장설정 버튼
    public UITextButton m_bt3BDInfo = null;
    public UITextButton m_bt3Upgrade = null;
    public UITextButton m_bt3Cure = null;

    public UILabel m_la3GeneralSet = null;
    public UILabel m_la3BDInfo = null;
    public UILabel m_la3Upgrade = null;
	public UILabel m_la3Cure = null; //치료시간절약

	#endregion

	#region 보급창
    public UISprite m_dtAssistBG;
    public UILabel m_laAssist;	// 보급창 주민 몇명 나눠주고 몇명 받았는지 표기
    public UITextButton m_BT_All_Support;
    public UITextButton m_BT_OkAssist;
	#endregion

    public UITextButton m_BT_SolRefuge15;       // 잠수일반
    public UILabel m_La_SolRefuge15;            // 잠수일반

	public UITextButton m_BT_Battle;             // 전투력레포트
	public UILabel m_La_Battle;

	#region 보상버튼들
	public UITextButton m_BT_TryPossible;
	public UITextButton m_BT_WeeklyReward;
	#endregion

	public GameObject templateCellGo
	{
		get
		{
			return _templateCellGo;
		}
		set
		{
			_templateCellGo = value;
			// Setting this property also caches the DataBindContext and UIWidget found on the new
			// object; both become null when it lacks them. A null value throws here, so assign
			// only a live cell object.
			bindContext = _templateCellGo.GetComponent<DataBindContext>();
			root = _templateCellGo.GetComponent<UIWidget>();
		}
	}

	public void SetLayer( int _layer, bool _isEnable )
	{
		// Without a bind context nothing happens; calls made before templateCellGo is assigned are
		// silently dropped.
		if( null != bindContext )
		{
            // Work_Menu and Normal_Menu are always forced off regardless of the caller's request,
            // so callers can only hide these two layers through this method, never show them.
            if (_layer == (int)Cell_Layer.Work_Menu)
                _isEnable = false;
			
            if (_layer == (int)Cell_Layer.Normal_Menu)
                _isEnable = false;


			// Layer objects are found by the key "Layer_" plus the enum's integer value, e.g.
			// Upgrade is 5 and maps to "Layer_5". Reordering Cell_Layer changes which bound object
			// each name reaches.
			BindLinkComp link = bindContext.Get<BindLinkComp>(string.Format("Layer_{0}", _layer));
			if (null != link)
			{
				// SetActive is only called when the state actually changes, so repeated calls with
				// the same value leave the object untouched.
				if (link.gameObject.activeSelf != _isEnable)
				{
					link.gameObject.SetActive(_isEnable);
				}
			}
		}
	}
	/// <summary> 타입에 맞게 대응되어있는 변수를 찾아서 리턴한다. </summary>
	public T Get<T>(string _key)
	{
		// Returns default(T), meaning null for the widget types used here, when no cell object has
		// been bound yet; callers must handle that.
		if (null == bindContext)
			return default(T);

		// The cell type is appended to the key, so with m_i16CellType 7 the key "Layer" looks up
		// "Layer7". m_i16CellType must be set before lookups, or every key resolves against the
		// wrong type.
		return bindContext.Get<T>(string.Format("{0}{1}", _key, m_i16CellType));
	}
}
