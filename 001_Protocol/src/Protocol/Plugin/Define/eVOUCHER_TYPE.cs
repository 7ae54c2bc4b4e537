namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eVOUCHER_TYPE values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eVOUCHER_TYPE
	{
		UPGRADE_COMMON_VOUCHER = 0,
		UPGRADE_EPIC_VOUCHER = 1,
		UPGRADE_PREMIUM_VOUCHER = 2,
		UPGRADE_CONTINOUS_COMMON_VOUCHER = 3,
		UPGRADE_CONTINOUS_EPIC_VOUCHER = 4,
		PICKUP = 5,
	}
}
