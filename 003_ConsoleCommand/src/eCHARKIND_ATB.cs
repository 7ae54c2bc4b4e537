/// <summary>
/// Bits of a character kind's attributes (NrCharBase.IsCharKindATB) that the code names: a kind
/// other characters may ask to follow.
/// </summary>
public enum eCHARKIND_ATB : long
{
	CA_RequestFollow = 1L << 22,	// clear of CharKindBit's battery bits (20, 21)
}
