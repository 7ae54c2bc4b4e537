/*
 * Carries the unique id of a building whose construction finished.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

public class EventArgs_BuildComplete : EventArgs
{
	public int m_BuildingUnique;

	public void Set(int BuildingUnique)
	{
		m_BuildingUnique = BuildingUnique;
	}
}
