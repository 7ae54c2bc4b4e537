/// <summary>
/// Finer steps than eBATTLE_ROOM_STATE, with different numbers. WAIT_END is 8 here but 5 there, so
/// values do not convert directly.
/// </summary>
public enum eBATTLE_ROOM_SUBSTATE
{
	NONE				= 0,		// none 
	eBATTLE_ROOM_SUBSTATE_OPEN				= 1,		// 방 맺음 요청 전송.
	eBATTLE_ROOM_SUBSTATE_READY				= 2,		// 배틀 로딩 요청 전송.
	eBATTLE_ROOM_SUBSTATE_TALK				= 3,
	eBATTLE_ROOM_SUBSTATE_ACTION			= 4,
	E_FEVER				= 5,
	E_BLOCK				= 6,
	eBATTLE_ROOM_SUBSTATE_WAIT_NEXT			= 7,
	eBATTLE_ROOM_SUBSTATE_WAIT_END			= 8,		// close 이전에 결과 연출을 위한 대기.
	END				= 9,		// close 전송.
	E_WAIT_ATTACK = 10,
	GENERAL_VS_STAGE = 11,
	BSS_NONE = 12,
	E_BATTLE_RESULT = 13,
	GENERAL_VS_MODE = 14,
	GENERAL_VS_BOSSATTACK = 15,

	eBATTLE_ROOM_SUBSTATE_MAX				= 16,		// 최대치.
}
