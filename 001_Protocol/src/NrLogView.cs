/*
 * Editor-only logging that finds the "@LogView" GameObject or creates it under TsImmortal's
 * object, adds a LogView component when missing, and passes the message to it; other platforms and
 * unprinted calls return early.
 */
using UnityEngine;

public class NrLogView : NrTSingleton<NrLogView>
{	
	private NrLogView () {}

	private static readonly string GO_LOGVIEW = "@LogView";
	
	public void Clear ()
	{
		
	}
	
	public void AddMessage (string _Context)
	{
		AddMessage (true, _Context);
	}
	
	public void AddMessage (bool isPrint, string _Context) 
	{		
		if (TsPlatform.IsEditor == false)
			return;
		
		if (isPrint == false)
			return;
	
		GameObject _LogGo = GameObject.Find (GO_LOGVIEW);
		if (_LogGo == null)
		{
			_LogGo = new GameObject (GO_LOGVIEW);
			_LogGo.transform.parent = TsImmortal.gameObject.transform;
		}
		
		LogView _Log = _LogGo.GetComponent<LogView> ();
		if (_Log == null)
		{
			_Log = _LogGo.AddComponent<LogView> ();
		}
		
		_Log.AddMesg (_Context);
	}
}
