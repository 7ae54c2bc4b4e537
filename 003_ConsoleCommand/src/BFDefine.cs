/// <summary>
/// Shared numbers of the battle field: the seed the battle's order numbers count from, set anew
/// when a battle opens.
/// </summary>
public static class BFDefine
{
	public static int iOrderSeed = 1;
}
