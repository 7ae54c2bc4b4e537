/// <summary>
/// Where a general stands, as NrGeneral.GetPosType gives it: WAIT is the normal, waiting position
/// (0) that NrCharacterManager.GetGeneralKeyWait lists and that the other checks of the files
/// (staff office, soldier upgrade, sub-general lists) treat as normal.
/// </summary>
public enum eGENERAL_POS_TYPE
{
	WAIT = 0,
}
