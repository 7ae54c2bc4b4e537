/// <summary>
/// The state of the recruit notices: NotifyCheck is cleared once the player has seen the shop
/// (the territory window opens, or the shop list arrives).
/// </summary>
public class NrTableRecruitPubNotifyManager : NrTSingleton<NrTableRecruitPubNotifyManager>
{
	private NrTableRecruitPubNotifyManager()
	{
	}

	public bool NotifyCheck { get; set; }
}
