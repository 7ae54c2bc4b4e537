namespace BattleTriggerClient {
/// <summary>
/// Values are implicit, so a kind inserted mid-list renumbers every later one. FIRSTCOMMAND is 22
/// and MAX is 23, one past the last kind.
/// </summary>
public enum TRIGGERKIND {
	TRIGGERKIND_NONE = 0 ,
	TRIGGERKIND_STARTWAR ,			//스타워 시작
	TRIGGERKIND_MONSTERKILL ,		//몬스터 죽여라
	TRIGGERKIND_AREAENTER ,			//구역에 들어와라
	TRIGGERKIND_CHECKTURN ,			//턴을 체크해라
	TRIGGERKIND_CHECKQUEST ,		//미션 체크
	TRIGGERKIND_CHECKDIFFICULTY ,	//난이도 체크
	TRIGGERKIND_CHECKSTARTDIFFICULTY ,		//스타트 난이도 체크
	TRIGGERKIND_ALLOWCHAR ,					//캐릭터 허용
	TRIGGERKIND_DENIALCHAR ,				//캐릭터 거부
	TRIGGERKIND_CHECKMONSTER ,				//몬스터 검색
	TRIGGERKIND_HPCHECK ,					//HP체크
	TRIGGERKIND_MPCHECK ,					//MP체크
	TRIGGERKIND_ALLDIED ,					//모든 유저가 죽었는가 ?
	TRIGGERKIND_CHARSURVIVED ,				//캐릭터들이 전부 생존했는가 ?
	TRIGGERKIND_CHARDIED ,					//캐릭터가 죽었는가 ?
	TRIGGERKIND_CHARATTACK,					//캐릭터가 공격성공했는가 ?
	TRIGGERKIND_CHARMEET ,					//캐릭터가 영지에 도착했는가 ?
	TRIGGERKIND_ISCOMPLETEEVENT ,					//로드이벤트를 완료했는가 ?
	TRIGGERKIND_CONTINUEBATTLE ,  //전투 계속할지 판단
	TRIGGERKIND_ALLREADY,   //하나라도 다 되면
	TRIGGERKIND_GENERALBATTLE, //전투의 캐릭 조건
	TRIGGERKIND_FIRSTCOMMAND,		//멀티보스전 첫선공 체크
	TRIGGERKIND_MAX ,
	EventCheck = 24,
}
/// <summary>
/// Explicit values leave gaps and break source order. ACTIVEGRID is 42 though listed early, SHOWUI
/// is 20, and 21, 22, 25-27, 33 and 41 have no name.
/// </summary>
public enum ACTIONKIND {
	ACTIONKIND_NONE = 0 ,
	ACTIONKIND_STOP ,				//정지
	ACTIONKIND_START ,				//시작
	ACTIONKIND_VICTORYWAR ,			//승리
	ACTIONKIND_FAILWAR ,			//패배
	ACTIONKIND_LOADEVENT ,			//로드이벤트 로딩 1 - 로딩 , 2 - 시작
	ACTIONKIND_TIMEDELAY ,			//갯수 , 이벤트ID, [시간]
	ACTIONKIND_MONSTERMAKE ,		//몬스터 생성 방식
	CharRemove ,			//캐릭터 지워라
	TalkBox ,			//텍스트 출력
	ACTIONKIND_STARTPOS ,			//시작 위치를 보여라
	ACTIONKIND_MONBATCH ,			//몬스터 배치방식
	ACTIONKIND_REWARD ,				//건건별 리워드 방식
	ACTIONKIND_TURNTIME ,			//턴을 연다
	ACTIONKIND_MONGROUPPOS ,		//무리에 대해 표시
	ACTIONKIND_CONTINUEBATTLESTATE ,    //유져가 계속할지 선택
	ACTIONKIND_ADDATTACKSTATE ,         //어태킹 스테이트 추가
	BattleTutorial ,           //튜토리얼 설정
	ACTIONKIND_MAXCONTINUEBATTLECOUNT ,//최대 버티는것
	ACTIONKIND_DIRECTION ,          //처리 방향 설정
	ACTIONKIND_SHOWUI ,             //ui 이벤트 시작 처리
	ACTIONKIND_ACTIVEGRID = 42 ,         //GRID활성화및 비활성화
	ACTIONKIND_CHANGEHP = 23 ,           //Hp가 조정됩니다.
	/// <summary>
	/// Follows CHANGEHP, so this is 24.
	/// </summary>
	ACTIONKIND_ISMAKEMOKET ,        //모켓을 만들것인지 여부
	ACTIONKIND_TURNALLY = 28 ,           //턴이 지났을때 아군 배치
	ACTIONKIND_INPUTCONTROL ,       //처리
	ACTIONKIND_CHARWARP ,			//캐릭워프
	ACTIONKIND_RANDOMCHAT ,			//랜덤채팅
	ACTIONKIND_NPCMODE ,
	ACTIONKIND_EFFECT = 34 ,				//이펙트 실행
	ACTIONKIND_FAILEVENT ,			//실패시 불리는 이벤트
	ACTIONKIND_GIVEITEM ,			//아이템 주기
	ACTIONKIND_SOUND ,				//사운드 실행
	ACTIONKIND_CAMERAMOVETARGET ,	//카메라 이동목표
	ACTIONKIND_BGM ,            //BGM 변경
	ACTIONKIND_CHARATB ,            //ATB 대입
	/// <summary>
	/// Numbering jumps to 43 here; CHARATB above is 40.
	/// </summary>
	ACTIONKIND_CHANGECHAR = 43 ,         //캐릭터 변경
	ACTIONKIND_DAMAGE ,				//데미지 주기
	ACTIONKIND_PRELOADINGKIND ,		//프리로딩 하겠는가 선택한다.
	ACTIONKIND_RESETEVENT ,			//이벤트 리셋
	ACTIONKIND_FIRSTTURN ,			//턴 1로만들어버리기
	ACTIONKIND_ONEBATTLE ,			//1번 싸우고 도망간다.
	ACTIONKIND_ALLKILLOFF ,			//아군전부 안보이게 처리
	Camera,              //카메라제어
	ACTIONKIND_CONTINUEBOSS ,		//계속하기 보스전
	ACTIONKIND_GBATTLEGUIDE,        //협력전 가이드 표시
	/// <summary>
	/// Equals 53, one past GBATTLEGUIDE, so it is not a count of members.
	/// </summary>
	ACTIONKIND_MAX ,
}
/// <summary>
/// No member is 0, so the default value of this type matches none of them.
/// </summary>
public enum BATTLEGRIDINDEX
{
	BATTLEGRIDINDEX_ONLY_GRID_WATER = 1 , //물표시만 ( 전투 없음 )
	BATTLEGRIDINDEX_REAL_BATTLE_WATER = 2 , // 전투 물표시
}
public enum BATTLETRIGGERTYPE {
	TYPE_NONE = 0 ,
	TYPE_EVENT ,
	Trigger ,
	Action ,
	TYPE_AREA ,
	TYPE_MAX
};

/// <summary>
/// These are numeric limits rather than states; cast to int before using one as a size.
/// </summary>
public enum BATTLETRIGGER{
	eBATTLETRIGGER_MAXPARAMNUM = 15,	//최대갯수
	eBATTLETRIGGER_TEXTLENGTH = 50,		//텍스트 길이
}
};
