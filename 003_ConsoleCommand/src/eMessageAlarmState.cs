/// <summary>
/// Four alarm message states with explicit values 0 to 3.
/// </summary>
public enum eMessageAlarmState
{
	eNORMAL = 0,
	eACTIVE_ALARMMESSAGE = 1,
	eACTIVE_NOTALARMMESSAGE = 2,
	eSTOP = 3
}
