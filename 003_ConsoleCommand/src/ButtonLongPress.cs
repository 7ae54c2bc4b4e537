/*
 * Fires a stored callback once a press has lasted 0.4 seconds of real time, so Time.timeScale does
 * not affect it. StartPress restarts the timing coroutine, and StopPress cancels it only while the
 * flag set at the coroutine's start is on.
 */
using System;
using System.Collections;
using UnityEngine;


public class ButtonLongPress : MonoBehaviour
{
	static readonly float LONG_PRESS_SECOND = 0.4f;

	Action _longPressDelegate;
	Boolean _bIsRun;
	
	public void SetLongPress(Action longPress)
	{
		_longPressDelegate = longPress;
	}
	
	public void StartPress()
	{
		StopAllCoroutines();
		StartCoroutine("CheckPressTime");
	}

	public void StopPress()
	{
		if (_bIsRun == false)
			return;

		StopAllCoroutines();

	}
	
	IEnumerator CheckPressTime()
	{	
		float fStartTIme = Time.realtimeSinceStartup;
		_bIsRun = true;
		while (Time.realtimeSinceStartup - fStartTIme < LONG_PRESS_SECOND)
		{
			yield return 0;
		}
		
		if (_longPressDelegate != null)
			_longPressDelegate();

		_bIsRun = false;
	}
}
