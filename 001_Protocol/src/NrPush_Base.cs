/// <summary>
/// Empty defaults, so a subclass overrides only the calls it supports.
/// </summary>
public abstract class NrPush_Base
{
	public virtual void RegisterPushToken(string senderID)
	{
	}

	public virtual void SendLocalPush(int id, long AddTime, string Message)
	{
	}

	public virtual void CancelLocalPush(int id)
	{
	}
}
