/// <summary>
/// The unique of one battle order, sent with the order and returned with its answer: the
/// ordering unit's BUID in the high half and a running count in the low half.
/// </summary>
public class CBATTLEOrderUnique
{
	private static int s_nOrderCount;

	public int iOrderUnique;

	public void Init(int a_nBUID)
	{
		s_nOrderCount = (s_nOrderCount + 1) & 0xFFFF;
		iOrderUnique = (a_nBUID << 16) | s_nOrderCount;
	}
}
