/*
 * Forwards push requests to an Android Java PushManager object created in the constructor. If that
 * object is null, each call logs an error and returns.
 */
using UnityEngine;

public class NrPush_Aos : NrPush_Base
{
	private AndroidJavaObject _pushObject = null;

	private readonly string strPushPackageName = "com.teldetec.androidpush.PushManager";

	public NrPush_Aos()
	{
		_pushObject = new AndroidJavaObject(strPushPackageName);
	}

	public override void RegisterPushToken(string senderID)
	{
		if (_pushObject == null)
		{
			Debug.Log("JAVA ERROR : " + strPushPackageName + " is Null");
			return;
		}

		_pushObject.Call("RegisterGCM", senderID);
	}

	public override void SendLocalPush(int id, long AddTime, string Message)
	{
		if (_pushObject == null)
		{
			Debug.Log("JAVA ERROR : " + strPushPackageName + " is Null");
			return;
		}

		// AddTime is multiplied by 1000 before it is passed to Java, so 60 becomes 60000.
		_pushObject.Call("SendLocalPush", id, AddTime * 1000, Message);
	}

	public override void CancelLocalPush(int id)
	{
		if (_pushObject == null)
		{
			Debug.Log("JAVA ERROR : " + strPushPackageName + " is Null");
			return;
		}

		_pushObject.Call("CancelLocalPush", id);
	}
}
