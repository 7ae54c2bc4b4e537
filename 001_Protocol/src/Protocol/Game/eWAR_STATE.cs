namespace Protocol.Game
{
	/// <summary>
	/// The state of a guild war from its request to its start; each member a value of its own.
	/// </summary>
	public enum eWAR_STATE
	{
		eWAR_STATE_REQ = 0,
		eWAR_STATE_CANCEL_REQ = 1,
		eWAR_STATE_START = 2,
	}
}
