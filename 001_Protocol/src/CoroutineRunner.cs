/*
 * Runs a given enumerator as a Unity coroutine by wrapping it in a loop that yields each of its
 * steps in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineRunner : MonoBehaviour 
{ 
	public void RunCoroutine(IEnumerator coroutine) 
	{ 
		StartCoroutine(MonitorRunning(coroutine)); 
	} 

	IEnumerator MonitorRunning(IEnumerator coroutine) 
	{ 
		while (coroutine.MoveNext()) 
		{ 
			yield return coroutine.Current; 
		} 
	} 
}
