/*
 * Holds a quest unique string that starts empty, not null, until Set.
 */
using System;
public class EventArgs_QuestClose : EventArgs
{
	public string m_QuestUnique = string.Empty;

	public void Set(string QuestUnique)
	{
		this.m_QuestUnique = QuestUnique;
	}
}
