/*
 * Raises BuildingUpgradeTry with one reused Value, so its unique id and level must be set
 * beforehand.
 */
using System;


public class EventHandler_BuildingUpgradeTry 
{
	public EventArgs_BuildingUpgradeTry Value = new EventArgs_BuildingUpgradeTry();
	
	public event EventHandler BuildingUpgradeTry;	
	
	public void OnTrigger()
	{
		if(BuildingUpgradeTry!=null)
		{
			BuildingUpgradeTry(this,Value);
		}
	}
}
