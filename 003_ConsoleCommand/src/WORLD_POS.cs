/// <summary>
/// Sizes in world map cells: the offset to an operation area's centre cell and the side of the
/// square a throne flag (an empire's land) takes.
/// </summary>
public enum WORLD_POS
{
	SIZE_1_OPERATION_AREA = 1,
	SIZE_2_EMPIRE_LAND = 2,
}
