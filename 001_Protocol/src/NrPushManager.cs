public class NrPushManager
{
	NrPush_Base mTempNrPush;

	// construct
	public NrPushManager()
	{
		// Each platform gets its own implementation; any other (editor, desktop) the empty one.
		if (TsPlatform.IsIPhone)
			mTempNrPush = new NrPush_Ios();
		else if (TsPlatform.IsAndroid)
			mTempNrPush = new NrPush_Aos();
		else
			mTempNrPush = new NrPush_Editor();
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
