/*
 * Holds one int monster kind, which each Set call replaces.
 */
using System;
public class EventArgs_NPCBattleLose : EventArgs
{
	public int m_MonsterKind;

	public void Set(int MonsterKind)
	{
		this.m_MonsterKind = MonsterKind;
	}
}
