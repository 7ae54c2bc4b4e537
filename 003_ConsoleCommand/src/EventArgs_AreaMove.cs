/*
 * Carries an x, y position for area-move event listeners.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

public class EventArgs_AreaMove : EventArgs
{
	public float x;
	public float y;
	
	public void Set(float x , float y)
	{
		this.x = x;
		this.y = y;
	}
}
