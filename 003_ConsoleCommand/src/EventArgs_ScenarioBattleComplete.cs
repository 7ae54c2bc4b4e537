/*
 * Holds one int scenario unique, overwritten by each Set call.
 */
using System;
public class EventArgs_ScenarioBattleComplete : EventArgs
{
	public int m_ScenarioUnique;

	public void Set(int ScenarioUnique)
	{
		this.m_ScenarioUnique = ScenarioUnique;
	}
}
