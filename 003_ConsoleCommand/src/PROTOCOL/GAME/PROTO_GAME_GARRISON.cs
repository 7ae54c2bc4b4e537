using System;
using System.Runtime.InteropServices;

using Protocol.Plugin.Define;


/////////////////////////////////////////////////////////////////////////
//  영지 관리, 상점 관리

namespace PROTOCOL.GAME
{
	#region ALTAR_SYSTEM

	/////////////////////////////////////////////////// 보물구입 REQ /////////////////////////////////////////////////////////////////
	public class GS_ALTAR_BUY_REQ
	{
		/// <summary>
		/// Number of items to buy in one request, together with the buy type.
		/// </summary>
		public int totalCnt;             // 구매 갯수
		public int selectType;           // 구매 타입
	}

	/////////////////////////////////////////////////// 보물구입 ACK /////////////////////////////////////////////////////////////////
	public class GS_ALTAR_BUY_ACK
	{
		public int result;
		public int selectType;
		public int addResourceNum;

		public int addBunusNum;

		public COMMON_ALTAR_DATA altarData = new COMMON_ALTAR_DATA();
	}

	/////////////////////////////////////////////////// 보물구입 정보 NFY /////////////////////////////////////////////////////////////////
	public class GS_ALTAR_DATA_NFY
	{
		public COMMON_ALTAR_DATA altarData = new COMMON_ALTAR_DATA();
	}

	/////////////////////////////////////////////////// 보물의방 상태 리셋 확인 유무 NFY /////////////////////////////////////////////////////////////////
	public class GS_ALTAR_RESET_CHECK_NFY
	{
		public Int64 resetTime;
	}
    #endregion //ALTAR

    #region MEDI_BUIL_BUFF
	/////////////////////////////////////////////////// 건물 가속 /////////////////////////////////////////////////////////////////
	public class GS_BUILDING_ACCEL_SET_REQ
	{
		public Int64 buildingID;        // 건물 ID
		public Int64 startAccelTime;    // 가속 시작 시간
	}

	public class GS_BUILDING_ACCEL_SET_ACK
	{
		public int result;

		public Int64 buildingID;
		
		public Int64 startAccelTime;    // 가속 시작 시간
		public Int64 endAccelTime;      // 가속 끝나는 시간
		public int accelRate;           // 가속율

		/// <summary>
		/// Set only for an expired or deleted building that had production booked; it then carries
		/// that booked time.
		/// </summary>
		public Int64 lastCollectTime;   // 만료된(삭제된) 건물인 경우, 생산이 예약되어 있었으면 그 시간을 내려줌
	}

	public class GS_BUILDING_ACCEL_MULTI_SET_ACK
	{
		public int result;

		public int targetCnt;

		public Int64 startAccelTime;    // 가속 시작 시간
		public Int64 endAccelTime;      // 가속 끝나는 시간
		public int accelRate;           // 가속율

		/// <summary>
		/// Up to 30 buildings per reply; only the first targetCnt entries are used, and
		/// buildingID[i] pairs with lastCollectTime[i].
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		public Int64[] buildingID = new Int64[30];        // 건물 ID

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
		public Int64[] lastCollectTime = new Int64[30];   // 만료된(삭제된) 건물인 경우, 생산이 예약되어 있었으면 그 시간을 내려줌
	}

	//////////////////////////////// 치료소 (MEDI) ///////////////////////////////////////
	public class GS_MEDI_DATA_NFY
	{
		public Int64 completeTime;
		/// <summary>
		/// Per the field comment, this is for now only the total healing time of the added units.
		/// </summary>
		public Int64 totalTime;		//우선 추가되는 부가몹 총 치료 시간만 처리
		public Int64 i64StartBuildingID;	//건물 ID를 추가함
	}

	// 치료 구입
	public class GS_MEDI_BUY_REQ
	{
		public int cureType;                        // 치료타입(일반 치료/ 부상 치료)
		public Int64 i64StartBuildingID;            // 건물 ID 추가
		/// <summary>
		/// unitKind and unitNum are parallel 12-slot arrays: unitNum[i] is the count for the kind
		/// in unitKind[i]. Both sizes must stay equal to SizeConst.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public int[] unitKind = new int[12];        // 병력 구분값
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public int[] unitNum = new int[12];
	}

	public class GS_MEDI_BUY_ACK
	{
		public int result;

		public Int64 completeTime;
		public Int64 totalTime;		
		public Int64 i64StartBuildingID;	//건물 ID 추가
		public int i32AssistType;			// 0 = 원소 1 = 유물
	}

	// 치료 계산 -> NFY 무시(계산되는 로직 배제)
	public class GS_MEDI_COM_REQ
	{
		
	}
	public class GS_MEDI_COM_ACK
	{
		public int result;

		/// <summary>
		/// Same 12-slot parallel pairing of kind and count as in the healing request.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public int[] unitKind = new int[12];        // 병력 구분값
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public int[] unitNum = new int[12];
	}

	// 시간 설정
	public class GS_MEDI_TIME_SET_NFY
	{
		public int result;

		public Int64 completeTime;
		public int useItemKind;
		public int useItemNum;
	}
    #endregion // MEDI_BUIL_BUFF

	#region VIP_BERMAN

	/////////////////////////////////////////////////// GS_VIP_GET_NFY  /////////////////////////////////////////////////////////////////
	public class GS_VIP_GET_NFY
	{
		public Int64 vipExp;                        // 베르만 가호 경험치
		public Int64 buffTime;		                // 버프 시간 
		public Int64 nextCheckTime;		// 다음 체크 시간
		public int daily;                           // 당일 아이템 사용 횟수
	}

	/////////////////////////////////////////////////// GS_VIP_SET_USEITEM_NFY  /////////////////////////////////////////////////////////////////
	public class GS_VIP_SET_USEITEM_NFY
	{
		public int result;
		/// <summary>
		/// Per the field comment, this selects which VIP effect the item applied to.
		/// </summary>
		public int useType;			                // 적용 타입  (VIP_SOLDER_BULLET, VIP_ACTION) 

		public Int64 vipExp;                        // 베르만 가호 경험치
		public Int64 buffTime;		                // 버프 시간
		public Int64 nextCheckTime;		// 다음 체크 시간
		public int daily;                           // 당일 아이템 사용 횟수 
		public int useItemKind;		                // 아이템
		public int useItemNum;                      // 아이템 갯수

		public Int64 activeValue;		// 활성화 값
	}

	/////////////////////////////////////////////////// GS_VIP_DAILY_NFY  /////////////////////////////////////////////////////////////////
	public class GS_VIP_DAILY_NFY
	{

	}

    #endregion // VIP_BERMAN

	#region CHARACTER_BUFF

	/////////////////////////////////////////////////// 캐릭터 아이템 버프 가져오기 /////////////////////////////////////////////////////////////////
	public class GS_CHARACTER_BUFF_GET_NFY
	{
		/// <summary>
		/// Number of buff entries that follow.
		/// </summary>
		public int buffNum;    // NFY_MAX
	}

	// SET USEITEM
	public class GS_CHARACTER_BUFF_SET_USEITEM_NFY
	{
		/// <summary>
		/// Not set in the constructor, unlike the other nested info fields, so it can be null until
		/// it is filled.
		/// </summary>
		public COMMON_BUFF_DATA buffInfo;
		public int useItemKind;
		public int useItemNum;
	}
    #endregion // CHARACTER_BUFF

    #region CASTLE_PROTECT

	/////////////////////////////////////////////////// 보호막  /////////////////////////////////////////////////////////////////
	public class GS_TERRITORY_PROTECTTIME_NFY
	{
		public int type;
		public Int64 protectTime;		// 보호막1 시간 
		public Int64 protectTime2;		// 보호막2 시간

		public int useItemKind;		// 시간 늘어나는 아이템 코드
		public int useItemNum;		// 시간 늘어나는 아이템 갯수
	}

	/////////////////////////////////////////////////// 보호막 broadcast /////////////////////////////////////////////////////////////////
	public class GS_TERRITORY_PROTECTTIME_BROADCAST_NFY
	{
		public int type;		
        public Int64 protectCharID;
        public int posX;
        public int posY;
		public Int64 protectTime;		// 보호막1 시간 
		public Int64 protectTime2;		// 보호막2 시간
	}

	/////////////////////////////////////////////////// 추가보호막 broadcast /////////////////////////////////////////////////////////////////
	public class GS_ENTHRONE_PROTECTTIME_BROADCAST_NFY
	{
		public Int64 enthroneID;
		public Int64 protectTime;	// 보호막1 시간 
		public Int64 reignTimeStart;
		public Int64 reignTimeEnd;
		public Int64 eventTimeStart;
		public Int64 eventTimeEnd;
	}

    #endregion //CASTLE_PROTECT
	/////////////////////////////////////////////////// 성 이동 변경 /////////////////////////////////////////////////////////////////
	public class GS_TELEPORT_BROADCAST_NFY
	{
		public WORLDMAP_UNIT_INFO castleInfo = new WORLDMAP_UNIT_INFO();
	}

    #region CASTLE_WALL
	/////////////////////////////////////////////////// 성벽 /////////////////////////////////////////////////////////////////
	public class GS_CASTLEWALL_NFY
	{
		public int result;
		public int type;
		public int hp;
		public Int64 fireStartTime;
		public Int64 fireEndTime;
		public Int64 lastRepairTime;

		public int useItemKind;
		public int useItemNum;
	}

	/////////////////////////////////////////////////// 성벽 broadcast /////////////////////////////////////////////////////////////////
	public class GS_CASTLEWALL_BROADCAST_NFY
	{
		public int type;
		public Int64 targetCharID;
		public int hp;
		public Int64 fireStartTime;
		public Int64 fireEndTime;
	}

	/////////////////////////////////////////////////// 성벽 수리 횟수 /////////////////////////////////////////////////////////////////
	public class GS_CASTLEWALL_WORK_NFY
	{
		public int type;
	}
    #endregion // CASTLE_WALL
	////////////////////////////////////////////////// SOLDIERLIST /////////////////////////////////////////////////////////////////
	public class GS_SOLDIERLIST_GET_NFY
	{
		/// <summary>
		/// Four parallel 200-slot arrays: index i in each describes the same unit. Every size must
		/// match its SizeConst.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public Int64[] solID = new Int64[200];        // 부대원 CID
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public int[] solKind = new int[200];        // 부대원 종류 (ITEM_ALTAR로 사용을 가정)
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public int[] solNum = new int[200];        // 부대원 개수 (일단 1로 설정)
		/// <summary>
		/// Per the field comment, this is set to 0.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
		public byte[] solPos = new byte[200];        // 0
	}

    ////////////////////////////////////////////////// 병사 반납 /////////////////////////////////////////////////////////////////
    public class GS_SOLDIER_FIRE_REQ
    {
        public int solKind;
        public int solNum;
        public byte solPos;
    }

    public class GS_SOLDIER_FIRE_ACK
    {
        public int result;

        public int solKind;
        public int solNum;
        public byte solPos;

        public int selSolNum;
    }

    ////////////////////////////////////////////////// 병사 아이템으로 고용 /////////////////////////////////////////////////////////////////
    public class GS_SOLDIER_SET_USEITEM_NFY
    {
        public int result;
        public int solKind;             // 부대원 종류 
        public int solNum;              // 부대원 개수
        public byte solPos;             // 0
        public int useItemKind;         // 아이템
        public int useItemNum;          // 아이템 갯수
    }
}
