namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The constants of the constant table the client reads by kind; each member a value of its own.
	/// </summary>
	public enum CONSTANT_TYPE
	{
		ITEM_FIGURE_STR_BP_WEIGHT = 0,
		ITEM_FIGURE_DEX_BP_WEIGHT = 1,
		ITEM_FIGURE_INT_BP_WEIGHT = 2,
		ITEM_FIGURE_CON_BP_WEIGHT = 3,
	}
}
