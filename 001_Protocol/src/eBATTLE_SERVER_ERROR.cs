/// <summary>
/// Implicit values from NONE = 0. Inserting a member renumbers every later code, so new codes go
/// just before MAX.
/// </summary>
public enum eBATTLE_SERVER_ERROR
{
	eBATTLE_ERROR_BATTLESKILL_NONE		  ,	// 문제 없음.
	eBATTLE_ERROR_BATTLESKILL_DEBUG		,	// 디버그 메시지 사용.
	eBATTLE_ERROR_BATTLESKILL_NOTARGET	  ,	// 타겟이 없다.
	eBATTLE_ERROR_BATTLESKILL_NOSKILL		,	// 사용할 수 없는 스킬.
	eBATTLE_ERROR_BATTLESKILL_NOTSKILLTYPE,	// 스킬 타입에 따른 대상군들이 틀렸다.
	eBATTLE_ERROR_BATTLESKILL_NOMP		  ,	// MP가 부족하다.
	eBATTLE_ERROR_BATTLESKILL_NOHP		  ,	// HP가 비어있다.
	eBATTLE_ERROR_BATTLESKILL_NOTARGETTYPE	 ,	// 타겟 타입이 아니다.
	eBATTLE_ERROR_BATTLESKILL_NOCOOLTIME   ,	// 쿨 타임.
	eBATTLE_ERROR_BATTLESKILL_NORANGE_UP	 ,	// 사거리가 가깝다.
	eBATTLE_ERROR_BATTLESKILL_NORANGE_DOWN ,	// 사거리가 멀다.
	eBATTLE_ERROR_BATTLESKILL_SILENCE		 ,	// 불가상태.
	/// <summary>
	/// Not a skill error, yet it holds 12 in the same sequence between the skill codes.
	/// </summary>
	eBATTLE_AUTOBATTLE_FAIL_RESAON_ONEUSER ,	// 단일 사용자 힘에 의한 전체 자동 전투 실패.
	eBATTLE_ERROR_BATTLESKILL_NOACTIONHP	 ,	// 발동 불가 액티브 계수.
	eBATTLE_ERROR_BATTLESKILL_NOCOMBOPOINT	 ,
	eBATTLE_ERROR_BATTLESKILL_NOSUMMONGRIDPOS,
	eBATTLE_ERROR_BATTLESKILL_NO_SKILLTARGETING,

	eBATTLE_ERROR_BATTLESKILL_MAX
}
