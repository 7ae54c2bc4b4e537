/*
 * Holds one int monster kind, overwritten by each Set call.
 */
using System;
public class EventArgs_NPCBattleComplete : EventArgs
{
	public int m_MonsterKind;

	public void Set(int MonsterKind)
	{
		this.m_MonsterKind = MonsterKind;
	}
}
