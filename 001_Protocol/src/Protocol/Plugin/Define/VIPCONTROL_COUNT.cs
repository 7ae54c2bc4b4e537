namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The sizes of the VIP rules: VIP_PARAM_COUNT parameters for each VIP function, as many as a
	/// row of the VIP table holds (NrDataVipDetail.MAX_PARAM).
	/// </summary>
	public enum VIPCONTROL_COUNT
	{
		VIP_PARAM_COUNT = 4,
	}
}
