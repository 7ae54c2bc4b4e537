/*
 * Raises BuildComplete with the shared Value as it stands, so set Value first.
 */
using System;


public class EventHandler_BuildComplete 
{
	public EventArgs_BuildComplete Value = new EventArgs_BuildComplete();
	
	public event EventHandler BuildComplete;	
	
	public void OnTrigger()
	{
		if(BuildComplete!=null)
		{
			BuildComplete(this,Value);
		}
	}
}
