/*
 * Carries one form ID, which each Set call replaces in place.
 */
using System;

public class EventArgs_FormOpen : EventArgs
{
	public G_ID m_FormID;

	public void Set(G_ID FormID)
	{
		this.m_FormID = FormID;
	}
}
