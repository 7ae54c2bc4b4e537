using System.Collections.Generic;

/// <summary>
/// Hands out the uniques of characters the client makes by itself (not sent by the server), from
/// their own range, each one not used by a character shown.
/// </summary>
public class EvraVexCharUniqueFactory<T> : NrTSingleton<T> where T : class
{
	/// <summary>
	/// The unique and the character ID of a character made.
	/// </summary>
	public class IDSet
	{
		public short m_si16UID;
		public int m_si32CID;
	}

	public const short CLIENT_UNIQUE_START = 25000;
	public const short CLIENT_UNIQUE_COUNT = 1000;

	private short m_i16Next = CLIENT_UNIQUE_START;

	/// <summary>
	/// The next unique of the range no character shown has; 0 when all are taken.
	/// </summary>
	protected short AllocUnique()
	{
		for (int i = 0; i < CLIENT_UNIQUE_COUNT; i++)
		{
			short i16Unique = m_i16Next;
			m_i16Next++;
			if (m_i16Next >= CLIENT_UNIQUE_START + CLIENT_UNIQUE_COUNT)
				m_i16Next = CLIENT_UNIQUE_START;
			if (NrTSingleton<NrCharacterManager>.Instance.FindCharIDByCharUnique(i16Unique) < 0)
				return i16Unique;
		}
		return 0;
	}
}
