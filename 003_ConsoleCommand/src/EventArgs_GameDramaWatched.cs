/*
 * Holds one sequence number string, overwritten by each Set call.
 */
using System;
public class EventArgs_GameDramaWatched : EventArgs
{
	public string m_SequenceNo;

	public void Set(string sequenceno)
	{
		this.m_SequenceNo = sequenceno;
	}
}
