/// <summary>
/// Values the character windows name.
/// </summary>
public class DefineGlobal
{
	/// <summary>
	/// Attribute bits of a character kind (NrCharBase.IsCharKindATB): NPC a kind that is an NPC,
	/// the "NPC" of the kind table's attribute text. Its bit is one no other named bit takes
	/// (CharKindBit, eCHARKIND_ATB, the numbers the files test).
	/// </summary>
	public enum CHARACTER_ATB : long
	{
		NPC = 1L << 1,
	}
}
