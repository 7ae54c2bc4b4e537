public class NrPushManager
{
	NrPush_Base mTempNrPush;

	// construct
	public NrPushManager()
	{
		// The Android implementation is always used, whatever platform runs.
		mTempNrPush = new NrPush_Aos();
	}

	// native call
	public void RegisterPushToken(string senderID)
	{
		mTempNrPush.RegisterPushToken(senderID);
	}

	// native call
	public void SendLocalPush(int id, long AddTime, string Message)
	{
		mTempNrPush.SendLocalPush(id, AddTime, Message);
	}

	// native call
	public void CancelLocalPush(int id)
	{
		mTempNrPush.CancelLocalPush(id);
	}
}
