namespace Protocol.Plugin.Define
{
	/// <summary>
	/// One person the friend invite recommends (the recommend list of the community window).
	/// Nothing reads a field of it.
	/// </summary>
	public class INVITE_PERSONINFO
	{
	}
}
