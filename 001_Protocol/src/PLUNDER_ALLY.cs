/// <summary>
/// Byte-backed ally slot: 0 and 1 are valid, ALLY_COUNT is 2, and 0xff marks invalid.
/// </summary>
public enum PLUNDER_ALLY : byte
{
	ALLY_INVALID	= 0xff	,

	ALLY_0			= 0x00	, 
	ALLY_1			= 0x01	,

	ALLY_COUNT		= 0x02	,
};
