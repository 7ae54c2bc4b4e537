namespace TsBundle
{
	/// <summary>Where bundles are read from: the local data folder or a web server; None is the one in use.</summary>
	public enum Protocol
	{
		None = 0,
		FILE,
		HTTP,
	}
}
