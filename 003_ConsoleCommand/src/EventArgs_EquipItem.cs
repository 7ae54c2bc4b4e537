/*
 * Carries the unique id of an equipped item as event data.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

public class EventArgs_EquipItem : EventArgs
{
	public long ItemUnique;

	public void Set(long itemunique)
	{
		ItemUnique = itemunique;
	}
}
