/// <summary>
/// Building function types (Territory_Total_Manager.Get_FunctionType, the building kind table)
/// of the buildings that train soldiers on the territory map. The values are the ones
/// DLG_TerritoryMain.OnOpenDlg plays each building's sound for: 4 the siege weapon factory, 5 the
/// sword, 6 the bow, 7 the horse training grounds, 16 the staff office; 17, the soldier-upgrading
/// building (its stats come from the soldier upgrade table), is the Bow Vernica training ground.
/// </summary>
public enum eFUNCTION_TYPE
{
	TRAINING_SEIGE = 4,
	TRAINING_SWORDRANGE = 5,
	TRAINING_BOWSOL = 6,
	TRAINING_CAVALRY = 7,
	STAFF_OFFICE = 16,
	TRAINING_BOWVERNICA = 17,
}
