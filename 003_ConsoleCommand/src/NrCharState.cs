/// <summary>
/// Bits of a character's state (NrCharBase.IsCharStateAtb) that the code names.
/// </summary>
public static class NrCharState
{
	public static class AttrbuteState
	{
		/// <summary>
		/// The character may not warp now (a portal it walks into does nothing). A bit of its
		/// own, above the numbered state bits the code tests (up to 1 &lt;&lt; 27).
		/// </summary>
		public const long WARP_FAIL = 1L << 32;
	}
}
