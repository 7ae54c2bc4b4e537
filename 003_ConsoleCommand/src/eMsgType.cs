/// <summary>
/// Message box button layouts, numbered 1 to 5. Zero has no named member.
/// </summary>
public enum eMsgType
{	
	MB_OK         = 1,
	MB_OK_CANCEL  = 2,
	MB_ASSERT     = 3,
	MB_CHECK_OK_CANCEL = 4,
	MB_ICON_OK_CANCEL = 5,
};
