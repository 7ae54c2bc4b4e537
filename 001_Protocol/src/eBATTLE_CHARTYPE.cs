/// <summary>
/// Powers of two from 1 to 8, so kinds can be ORed together. NONE (0) takes no part in battle.
/// </summary>
public enum eBATTLE_CHARTYPE
{
	BATTLE_CHARTYPE_NONE = 0,					// 전투하지 않는다.
	BATTLE_CHARTYPE_MONSTER = 1,					// 적이다.
	BATTLE_CHARTYPE_FRIEND = 2,					// 아군이다.
	BATTLE_CHARTYPE_CHANGESOL = 4,					// 대체장수이다.
	BATTLE_CHARTYPE_DEFENCEOBJECT = 8,					// 방위대상이다.
}
