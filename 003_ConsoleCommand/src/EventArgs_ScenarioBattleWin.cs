/*
 * Holds one int scenario unique, which Set replaces in place.
 */
using System;
public class EventArgs_ScenarioBattleWin : EventArgs
{
	public int m_ScenarioUnique;

	public void Set(int ScenarioUnique)
	{
		this.m_ScenarioUnique = ScenarioUnique;
	}
}
