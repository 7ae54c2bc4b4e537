/// <summary>
/// Rows of the throne constant table (NrTableEnthroneConstant) that the flag windows read by
/// name; DLG_World_Flag_SetMenu reads the same row as 13.
/// </summary>
public enum EnthroneConstantType
{
	/// <summary>The flag's area: width in value 0, height in value 1.</summary>
	eRADIUS = 13,
}
