/// <summary>
/// The territory's buildings of one kind that the code looks for by the cell they stand on: the
/// building that restores action power.
/// </summary>
public enum eBUILDING_KIND : byte
{
	ACTIONPOWER = 0,
}
