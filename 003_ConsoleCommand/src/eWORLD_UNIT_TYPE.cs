/// <summary>
/// The owner part of a world map unit's type: a map unit's unit_type is this plus an
/// eWORLD_SUB_TYPE (MsgBox_Scout_Dlg). Another player's units carry the plain sub type.
/// </summary>
public enum eWORLD_UNIT_TYPE
{
	eWUT_OTHER_USER = 0,
}
