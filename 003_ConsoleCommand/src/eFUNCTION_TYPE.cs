/// <summary>
/// Building function types (Territory_Total_Manager.Get_FunctionType, the building kind table)
/// of the buildings that turn out units on the territory map. The values are the ones
/// DLG_TerritoryMain.OnOpenDlg plays each building's sound for: 4 the siege weapon factory, 5 the
/// sword, 6 the bow, 7 the horse training grounds. STAFF_OFFICE is marked 수송부 (the transport
/// corps) where it is read, the building Check_Ferry_Time finds as function type 10. 17, the
/// soldier-upgrading building (its stats come from the soldier upgrade table), is the Bow Vernica
/// training ground.
/// </summary>
public enum eFUNCTION_TYPE
{
	TRAINING_SEIGE = 4,
	TRAINING_SWORDRANGE = 5,
	TRAINING_BOWSOL = 6,
	TRAINING_CAVALRY = 7,
	STAFF_OFFICE = 10,
	TRAINING_BOWVERNICA = 17,
}
