/*
 * Holds one int monster kind, which Set replaces in place.
 */
using System;
public class EventArgs_NPCBattleWin : EventArgs
{
	public int m_MonsterKind;

	public void Set(int MonsterKind)
	{
		this.m_MonsterKind = MonsterKind;
	}
}
