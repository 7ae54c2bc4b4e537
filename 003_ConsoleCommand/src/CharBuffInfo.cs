/// <summary>
/// One buff on the player or one of its generals, as the server sent it: which buff, on which
/// general (0 for the player), where it came from, its parameters and when it ends.
/// </summary>
public class CharBuffInfo
{
	public long GeneralID;
	public long BuffUnique;
	public int BuffFrom;
	public long Param1;
	public long Param2;
	public long DestroyTime;

	public CharBuffInfo(Protocol.Plugin.Define.MY_BUFF_INFO a_kInfo)
	{
		Set(a_kInfo);
	}

	public void Set(Protocol.Plugin.Define.MY_BUFF_INFO a_kInfo)
	{
		GeneralID = a_kInfo.GeneralID;
		BuffUnique = a_kInfo.BuffUnique;
		BuffFrom = (int)a_kInfo.BuffFrom;
		Param1 = a_kInfo.Param1;
		Param2 = a_kInfo.Param2;
		DestroyTime = a_kInfo.DestroyTime;
	}

	/// <summary>
	/// A buff with no end time lasts; any other until its end time (server time).
	/// </summary>
	public bool IsActive()
	{
		return DestroyTime <= 0L || DestroyTime > Plugin_Common.GetCurTime();
	}
}
