/// <summary>
/// The popups the territory window opens over itself (FormsManager.MAKE32 gives each its window
/// key).
/// </summary>
public enum PopupType
{
	DLG_MSGBOX = 0,
	DLG_DAILY_REWARD,
	DLG_STAFF_OFFICE_ARTS,
	DLG_STAFF_OFFICE_DOCU,
	DLG_STAFF_OFFICE_INTER,
	DLG_STAFF_OFFICE_INTERIOR,
	DLG_STAFF_OFFICE_WALL,
	DLG_STAFF_OFFICE_WINDOW,
	DLG_STAFF_OFFICE_ZOOM,
}
