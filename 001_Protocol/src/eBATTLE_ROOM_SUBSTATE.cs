/// <summary>
/// Finer steps than eBATTLE_ROOM_STATE, with different numbers. WAIT_END is 8 here but 5 there, so
/// values do not convert directly.
/// </summary>
public enum eBATTLE_ROOM_SUBSTATE
{
	eBATTLE_ROOM_SUBSTATE_NONE				= 0,		// none 
	eBATTLE_ROOM_SUBSTATE_OPEN				= 1,		// 방 맺음 요청 전송.
	eBATTLE_ROOM_SUBSTATE_READY				= 2,		// 배틀 로딩 요청 전송.
	eBATTLE_ROOM_SUBSTATE_TALK				= 3,
	eBATTLE_ROOM_SUBSTATE_ACTION			= 4,
	eBATTLE_ROOM_SUBSTATE_FEVER				= 5,
	eBATTLE_ROOM_SUBSTATE_BLOCK				= 6,
	eBATTLE_ROOM_SUBSTATE_WAIT_NEXT			= 7,
	eBATTLE_ROOM_SUBSTATE_WAIT_END			= 8,		// close 이전에 결과 연출을 위한 대기.
	eBATTLE_ROOM_SUBSTATE_END				= 9,		// close 전송.

	eBATTLE_ROOM_SUBSTATE_MAX				= 10,		// 최대치.
}
