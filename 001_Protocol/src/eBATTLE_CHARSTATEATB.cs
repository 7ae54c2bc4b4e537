/// <summary>
/// Bit flags, combined with | and tested with &amp;. Bits 0 to 17 are in use, and 0 means no
/// disabling state. Example: no move plus no attack is 1 | 2 = 3, and testing 3 &amp; 2 is nonzero.
/// </summary>
public enum eBATTLE_CHARSTATEATB
{
	BATTLE_CHARSTATEATB_DISABLE_NONE		    =0,		// 무력 상태 없음.
	BATTLE_CHARSTATEATB_DISABLE_MOVE		    =1<<0,	// 이동 불가.
	BATTLE_CHARSTATEATB_DISABLE_ATTACK		    =1<<1,	// 공격 불가.
	BATTLE_CHARSTATEATB_IMMUNE				    =1<<2,
	BATTLE_CHARSTATEATB_DISABLE_TURN		    =1<<3,	// 턴 증가 없음.
	BATTLE_CHARSTATEATB_IMMORTAL	  		    =1<<4,	// 사망 없음. ( 1만 남음 )
	BATTLE_CHARSTATEATB_SILENCE				    =1<<5,	// 침묵.
	BATTLE_CHARSTATEATB_OBJECT				    =1<<6,	// 침투 불가.
	BATTLE_CHARSTATEATB_NOCONTROL			    =1<<7,	// 컨트롤 불가.
	BATTLE_CHARSTATEATB_NOCON_NOTARGETING	    =1<<8,	// 컨트롤 불가 TARGETING UI 출력 금지.
	BATTLE_CHARSTATEATB_NO_SKILLTARGETING	    =1<<9,
	BATTLE_CHARSTATEATB_IMMUNE_SKILL		    =1<<10,	// 전투스킬 면역
	BATTLE_CHARSTATEATB_SLEEP				    =1<<11,	// 수면.
	BATTLE_CHARSTATEATB_MARKING				    =1<<12,	// 표식.
	BATTLE_CHARSTATEATB_DISABLE_NOMALATTACK     =1<<13,	// 일반 공격 불가.
	BATTLE_CHARSTATEATB_IMMUNE_NOTURN_ON        =1<<14,	// 턴 면역 스킬 사용.
	BATTLE_CHARSTATEATB_IMMUNE_NOSKILL_ON       =1<<15,	// 전투 스킬 면역 on.
	BATTLE_CHARSTATEATB_WEAKPOINT_ON            =1<<16,	// 약점 쓰여짐: 컨트롤 힌트 2, 3번 혼란, 수면, 공포용.
	BATTLE_CHARSTATEATB_WEAKPOINT_ON_ONE        =1<<17,	// 약점 쓰여짐: 컨트롤 힌트 1번 지정형 저주 등용.
}
