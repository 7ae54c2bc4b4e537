/// <summary>
/// What DlgMsgBoxSkillReset asks: save and change tab, reset the edits, the paid full reset,
/// leave the tree dropping the edits, save the tab left before opening the next.
/// </summary>
public enum eGOONZU_SKILL_MSGBOX_TYPE
{
	SKILL_MSGBOX_GO_TAB = 0,
	SKILL_MSGBOX_RESET = 1,
	SKILL_MSGBOX_FULLRESET = 2,
	SKILL_MSGBOX_GO_CHANGEDATA = 3,
	SKILL_MSGBOX_GO_NEXTTAB = 4,
}
