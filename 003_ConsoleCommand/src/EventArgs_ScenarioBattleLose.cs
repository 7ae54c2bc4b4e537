/*
 * Holds one int scenario unique, which each Set call replaces.
 */
using System;
public class EventArgs_ScenarioBattleLose : EventArgs
{
	public int m_ScenarioUnique;

	public void Set(int ScenarioUnique)
	{
		this.m_ScenarioUnique = ScenarioUnique;
	}
}
