public enum eBATTLE_ROOM_STATE
{
	NONE					= 0,		// none.
	eBATTLE_ROOM_STATE_OPEN					= 1,		// open command 요청.
	READY				= 2,		// start(ready) command 요청.
	eBATTLE_ROOM_STATE_ACTION				= 3,		// 전투중.
	eBATTLE_ROOM_STATE_WAIT_CONTINUE		= 4,		// 이어하기.	추가된 스테이트. 이어하기를 사용하지 않으면 이 과정은 필요없이 처리된다.
	eBATTLE_ROOM_STATE_WAIT_END				= 5,		// close 이전에 결과 연출을 위한 대기.
	eBATTLE_ROOM_STATE_END					= 6,		// close command 요청.
	BATTLE_ROOM_STATE_FIGHTING = 7,
	LOOP = 8,
	BS_REDAY = 9,
	BS_BATTLE = 10,
	COIN = 11,

	/// <summary>
	/// Fixed by hand at 12. Adding a state means raising it and keeping states in flow order.
	/// </summary>
	eBATTLE_ROOM_STATE_MAX					= 12,	// 최대치.
}
