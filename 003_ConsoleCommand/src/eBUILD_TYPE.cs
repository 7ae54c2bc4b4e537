/// <summary>
/// The territory cell types (CellControl.m_i16CellType, from the territory cell table) of the
/// military cells whose work bar hides the soldier name and count. The values follow the cell
/// types SetMainMenu builds menus for: 5 the hall of trial (its HallOfBattle button), 6 the
/// military cell (training speed-up), 20-22 the three training grounds, 23 the colosseum.
/// </summary>
public enum eBUILD_TYPE
{
	BT_Hall_Of_Trial = 5,
	BT_Military = 6,
	BT_Training_Sword = 20,
	BT_Training_Bow = 21,
	BT_Training_BigArm = 22,
	BT_Colosseum = 23,
}
