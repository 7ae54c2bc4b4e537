/// <summary>
/// The skill tree's tabs, by the TAB_IDX of the skills they show: 1 attack (DlgGoonzuBattleSkill),
/// 2 defence (DlgGoonzuSubSkill), 3 special (DlgGoonzuSupportSkill). The value is sent as the tab
/// of GS_GOONZU_SKILL_SET_REQ.
/// </summary>
public enum eGOONZU_SKILL_TAB_TYPE
{
	SKILL_TAB_NONE = 0,
	SKILL_TAB_ATTACK = 1,
	SKILL_TAB_DEFENCE = 2,
	SKILL_TAB_SPECIAL = 3,
}
