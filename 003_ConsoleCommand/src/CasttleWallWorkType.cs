/// <summary>
/// The work GS_CASTLEWALL_WORK_NFY asks of the castle wall (its type field).
/// </summary>
public enum CasttleWallWorkType
{
	CASTLE_WALL_REPAIR = 1,
	CASTLE_WALL_FIREFIGHT = 2,
}
