/// <summary>
/// The research tree's tabs (a staff office kind's TAB_IDX). The defence research page reads tab 3
/// and the second battle page tab 5; the first battle page, which DlgStaffOffice adds between
/// them, reads the one between.
/// </summary>
public enum STAFF_OFFICE_TAP_IDX
{
	TAP_IDX_BATTLE = 4,
}
