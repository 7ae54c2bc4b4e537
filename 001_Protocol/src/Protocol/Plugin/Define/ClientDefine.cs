namespace Protocol.Plugin.Define
{
	/// <summary>
	/// Counts the battle and friend packets are sized by: the users of a battle, the positions an
	/// intruder is sent with (char[16] of char uniques), the parameters of a battle event (attacker,
	/// defender, winner...), the generals of a troop, and the text of a Facebook id and of a
	/// friend invitation.
	/// </summary>
	public static class ClientDefine
	{
		public const int BATTLE_MAX_USER = 5;
		public const int INTRUSION_MAX = 16;
		public const int BATTLE_USE_EVENT_PARAMETER = 5;
		public const int MAX_MILITARY = 5;
		public const int MAX_FACEBOOK_ID_LEN = 64;
		public const int MAX_FRIEND_INVITE_MSG = 100;
	}
}
