/// <summary>
/// Marks a battle unit that retreats from a PvP battle; Battle keeps one per unit (BUID) while
/// the retreat runs.
/// </summary>
public class CRetreatInfo
{
}
