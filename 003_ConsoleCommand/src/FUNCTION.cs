/// <summary>
/// Names of the buff functions (BUFF_KIND.Functions) CharBuffManager sums by.
/// </summary>
public static class FUNCTION
{
	public enum eBUFF_FUNCTION_TYPE
	{
		/// <summary> Seconds added to the free-construction window (DLG_MsgBox_TimeCut sums 21600 the same way). </summary>
		FREE_CONSTRUCTION_TIME_REDUCE = 21600,
	}
}
