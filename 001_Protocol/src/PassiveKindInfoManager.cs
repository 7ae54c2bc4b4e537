/*
 * Singleton store of passive kind rows filled by the table loader. A lookup scans in insertion
 * order and returns the first row matching both type and index, or null. Clear leaves the list as
 * it is.
 */
using System.Collections.Generic;

public class PassiveKindInfoManager : NrTSingleton<PassiveKindInfoManager>
{
	private List<PassiveKindInfoTable> passiveKindInfoTable = new List<PassiveKindInfoTable>();

	private PassiveKindInfoManager()
	{
	}

	public void Clear()
	{
	}

	public bool Initialize()
	{
		return true;
	}

	public void AddPassiveKindInfoTable(PassiveKindInfoTable row)
	{
		passiveKindInfoTable.Add(row);
	}

	public PassiveKindInfoTable GetPassiveKindInfoTable(PassiveKindInfoTable.ePassiveType type, int passiveIndex)
	{
		foreach (PassiveKindInfoTable table in passiveKindInfoTable)
		{
			if (table.passiveType == type && table.passiveIndex == passiveIndex)
			{
				return table;
			}
		}
		return null;
	}
}
