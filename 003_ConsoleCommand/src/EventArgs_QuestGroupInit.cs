/*
 * Holds one int quest group unique, overwritten by each Set call.
 */
using System;
public class EventArgs_QuestGroupInit : EventArgs
{
	public int m_QuestGroupUnique;

	public void Set(int QuestGroupUnique)
	{
		this.m_QuestGroupUnique = QuestGroupUnique;
	}
}
