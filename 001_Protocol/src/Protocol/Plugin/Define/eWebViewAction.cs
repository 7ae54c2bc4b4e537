namespace Protocol.Plugin.Define
{
	/// <summary>
	/// The eWebViewAction values that packets and tables carry; each member has a value of its own.
	/// </summary>
	public enum eWebViewAction
	{
		open1vs1 = 0,
		openCash = 1,
		openIssue = 2,
		openList = 3,
		CUSTOMER_CENTER = 4,
		CASH_CHARGING_AND_GIFT_SUPPORT = 5,
		SUGGESTIONS_AND_ISSUE_REPORT = 6,
		QA_LIST = 7,
		RESTRICTION = 8,
	}
}
