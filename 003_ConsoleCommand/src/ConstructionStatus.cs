/// <summary>
/// Building.BuildingStatus (Common_Building_Manager.Get_BuildingStatus) as the building detail
/// window reads it: 1 a building being built, 2 one being pulled down (the values
/// Set_Building_Status plays the level-up and demolish effects for); COST_SEND, the step where
/// the cost is being paid back, has a value of its own.
/// </summary>
public enum ConstructionStatus
{
	CONSTRUCT = 1,
	DESTORY = 2,
	COST_SEND = 4,
}
