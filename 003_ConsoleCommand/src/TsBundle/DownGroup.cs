namespace TsBundle
{
	/// <summary>The download queue a request belongs to (kept on the item for the status report).</summary>
	public enum DownGroup
	{
		Default = 0,
		_UNSET_,
		FIRST,
		NORMAL,
		RUNTIME,
	}
}
