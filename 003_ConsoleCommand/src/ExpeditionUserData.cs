using Protocol.Plugin.Define;

/// <summary>
/// One of the player's expeditions as the server keeps it (USER_EXPEDITION), with the expedition
/// table's row for it.
/// </summary>
public class ExpeditionUserData
{
	public int expedition_unique;
	public long expired_time;
	public int expedition_Group;
	public long cool_Time;
	/// <summary>
	/// When the expedition's reward can be taken (ticks); 0 while it has not set out.
	/// </summary>
	public long complete_time;
	public long[] act_gid = new long[3];
	public Expedition_Data baseExpediton;

	public ExpeditionUserData(USER_EXPEDITION info)
	{
		Set(info);
	}

	public void Set(USER_EXPEDITION info)
	{
		expedition_unique = info.expedition_unique;
		expired_time = info.expired_time;
		expedition_Group = info.expedition_Group;
		cool_Time = info.cool_Time;
		complete_time = info.complete_time;
		act_gid = info.act_gid;
		baseExpediton = NrTSingleton<NrTableExpeditionManager>.Instance.GetExpedition_Data(info.expedition_unique);
	}
}
