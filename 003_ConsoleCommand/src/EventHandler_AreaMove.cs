/*
 * Raises AreaMove with the shared Value instance as it stands, so its fields must be set before
 * OnTrigger.
 */
using System;
using UnityEngine;
using Protocol;

public class EventHandler_AreaMove 
{
	public EventArgs_AreaMove Value = new EventArgs_AreaMove();
	
	public event EventHandler AreaMove;	
	
	public void OnTrigger()
	{
		if(AreaMove!=null)
		{
			AreaMove(this,Value);
		}
	}
}
