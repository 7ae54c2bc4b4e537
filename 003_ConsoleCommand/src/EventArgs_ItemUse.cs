/*
 * Holds one int item unique, overwritten by each Set call.
 */
using System;
public class EventArgs_ItemUse : EventArgs
{
	public int m_ItemUnique;

	public void Set(int ItemUnique)
	{
		this.m_ItemUnique = ItemUnique;
	}
}
