/// <summary>
/// The player's account as the login steps fill it in: the IDs and keys of the auth and world
/// servers and the character slots of the account.
/// </summary>
public class NrCharAccountInfo
{
	public const int MAX_CHAR_SLOT = 3;

	public string m_szUserID = string.Empty;
	public string m_szPassword = string.Empty;
	public string m_strSSOKey = string.Empty;
	public long m_i64SN;
	public long m_UID;
	public int m_siAuthSessionKey;
	public long m_i64AccountWorldInfoKey;

	/// <summary>
	/// Characters the account holds; a delete lowers it.
	/// </summary>
	public int m_siCharListNum;

	/// <summary>
	/// One flag per character slot, slot i for character ID i + 1; true while the slot holds a
	/// character.
	/// </summary>
	public bool[] m_bSlot = new bool[MAX_CHAR_SLOT];

	/// <summary>
	/// The character list's record of each slot's character (null for an empty slot).
	/// </summary>
	public PROTOCOL.WORLD.NEW_CHAR_INFO[] m_kCharInfo = new PROTOCOL.WORLD.NEW_CHAR_INFO[MAX_CHAR_SLOT];

	public void Init()
	{
		m_szUserID = string.Empty;
		m_szPassword = string.Empty;
		m_strSSOKey = string.Empty;
		m_i64SN = 0L;
		m_UID = 0L;
		m_siAuthSessionKey = 0;
		m_i64AccountWorldInfoKey = 0L;
		m_siCharListNum = 0;
		for (int i = 0; i < m_bSlot.Length; i++)
		{
			m_bSlot[i] = false;
			m_kCharInfo[i] = null;
		}
	}

	/// <summary>
	/// The second password's error codes are notify texts of the same number.
	/// </summary>
	public string SecondPassErrorString(int a_nErrorCode)
	{
		return NrTSingleton<TableText>.Instance.GetTextByNotify(a_nErrorCode.ToString());
	}
}
