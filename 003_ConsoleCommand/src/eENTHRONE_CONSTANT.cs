/// <summary>
/// Rows of the throne constant table (NrTableEnthroneConstant) that the scout box reads; each a
/// row of its own (13 is the flag area, 38 and 39 the occupation times).
/// </summary>
public enum eENTHRONE_CONSTANT
{
	/// <summary>The march slowdown in a death land, in 1/10000 (value 0).</summary>
	eEC_DEATHLAND_PENALTY_SPEED_DOWN = 40,
}
