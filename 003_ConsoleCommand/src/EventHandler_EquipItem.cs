/*
 * Raises EquipItem with the reused Value, so ItemUnique must be set before OnTrigger.
 */
using System;
using UnityEngine;
using Protocol;

public class EventHandler_EquipItem
{
	public EventArgs_EquipItem Value = new EventArgs_EquipItem();
	
	public event EventHandler EquipItem;	
	
	public void OnTrigger()
	{
		if(EquipItem!=null)
		{
			EquipItem(this,Value);
		}
	}
}
