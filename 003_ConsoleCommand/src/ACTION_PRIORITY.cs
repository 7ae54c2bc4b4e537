/// <summary>
/// Which line a broadcast shows for a side within one turn: a draw replaces the current one only
/// when its priority is at least as high (DLG_PlunderBroadcast_Mobile.SetCurrentDraw), so the
/// higher value wins.
/// </summary>
public enum ACTION_PRIORITY
{
	eNONE = 0,
	eMOVE = 1,
	eATTACK = 2,
	eMAGIC_COMMON = 3,
}
