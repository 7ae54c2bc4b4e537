/*
 * Carries a building's unique id and the level given in an upgrade-attempt event.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

public class EventArgs_BuildingUpgradeTry : EventArgs
{
	public int m_BuildingUnique;
	public int m_BuildingLevel;
	
	public void Set(int BuildingUnique, int BuildingLevel)
	{
		m_BuildingUnique = BuildingUnique;
		m_BuildingLevel = BuildingLevel;
	}
}
