using UnityEngine;

/// <summary>
/// The companions (sub characters) that walk with a character: their kinds per slot, the
/// characters made for them and the line each says when it appears. They are made once the parent
/// can act and follow it, staying within NrCharUser.sSubCharDis.
/// </summary>
public class NrSubCharHelper
{
	public const int MAX_SUBCHAR = 4;

	private int[] m_nSubCharKind = new int[MAX_SUBCHAR];
	private int[] m_nSubCharID = new int[MAX_SUBCHAR];
	private string[] m_strStartChatText = new string[MAX_SUBCHAR];
	private NrCharBase m_kParentChar;

	/// <summary>
	/// Set when companions wait to be made.
	/// </summary>
	public bool IsMakeSubChar;

	public NrSubCharHelper()
	{
		for (int i = 0; i < MAX_SUBCHAR; i++)
			m_strStartChatText[i] = string.Empty;
	}

	public NrCharBase ParentChar
	{
		get { return m_kParentChar; }
		set { m_kParentChar = value; }
	}

	public int GetSubCharCount()
	{
		int nCount = 0;
		for (int i = 0; i < MAX_SUBCHAR; i++)
		{
			if (m_nSubCharKind[i] > 0)
				nCount++;
		}
		return nCount;
	}

	public bool SetSubCharKind(int a_nKind, int a_nIndex)
	{
		return SetSubCharKind(a_nKind, a_nIndex, string.Empty);
	}

	/// <summary>
	/// A new kind in the slot replaces the companion made for the old one.
	/// </summary>
	public bool SetSubCharKind(int a_nKind, int a_nIndex, string a_strStartChatText)
	{
		if (a_nIndex < 0 || a_nIndex >= MAX_SUBCHAR)
			return false;
		if (m_nSubCharKind[a_nIndex] != a_nKind)
			DeleteSubChar(a_nIndex);
		m_nSubCharKind[a_nIndex] = a_nKind;
		m_strStartChatText[a_nIndex] = a_strStartChatText ?? string.Empty;
		if (a_nKind > 0)
			IsMakeSubChar = true;
		return true;
	}

	public void SetSubCharKindFromList(int[] a_nKindList)
	{
		for (int i = 0; i < MAX_SUBCHAR; i++)
			SetSubCharKind((a_nKindList != null && i < a_nKindList.Length) ? a_nKindList[i] : 0, i);
	}

	public int GetSubCharKind(int a_nIndex)
	{
		return (a_nIndex >= 0 && a_nIndex < MAX_SUBCHAR) ? m_nSubCharKind[a_nIndex] : 0;
	}

	public NrCharBase GetSubChar(int a_nIndex)
	{
		if (a_nIndex < 0 || a_nIndex >= MAX_SUBCHAR || m_nSubCharID[a_nIndex] <= 0)
			return null;
		return NrTSingleton<NrCharacterManager>.Instance.GetChar(m_nSubCharID[a_nIndex]);
	}

	/// <summary>
	/// The unique of the slot's companion: from SUBCHAR_UNIQUE_START, a block of slots per parent.
	/// </summary>
	private short GetSubCharUnique(int a_nIndex)
	{
		int nParent = (m_kParentChar != null) ? m_kParentChar.GetCharUnique() : 0;
		return (short)(NrCharDefine.SUBCHAR_UNIQUE_START + ((nParent * MAX_SUBCHAR + a_nIndex) % (short.MaxValue - NrCharDefine.SUBCHAR_UNIQUE_START)));
	}

	/// <summary>
	/// Makes the companions not yet made, next to the parent, each saying its start line.
	/// </summary>
	public void MakeSubChar()
	{
		IsMakeSubChar = false;
		if (m_kParentChar == null)
			return;
		for (int i = 0; i < MAX_SUBCHAR; i++)
		{
			if (m_nSubCharKind[i] <= 0 || GetSubChar(i) != null)
				continue;
			short i16Unique = GetSubCharUnique(i);
			m_nSubCharID[i] = NrTSingleton<NrCharacterManager>.Instance.SetChar(i16Unique, m_nSubCharKind[i], null, 0, 0, 0);
			NrCharBase kSub = GetSubChar(i);
			if (kSub == null)
				continue;
			Vector3 vPos = m_kParentChar.GetCharPos();
			kSub.SetCharPos(vPos.x + i + 1, vPos.y, vPos.z);
			if (!string.IsNullOrEmpty(m_strStartChatText[i]))
				kSub.MakeChatText(m_strStartChatText[i], CHAT_TYPE.CHAT_TYPE_NORMAL, true);
		}
	}

	/// <summary>
	/// A companion farther than sSubCharDis from the parent walks back to it.
	/// </summary>
	public void FollowParent()
	{
		if (m_kParentChar == null || m_kParentChar.GetCharObject() == null)
			return;
		Vector3 vParent = m_kParentChar.GetCharObject().transform.position;
		for (int i = 0; i < MAX_SUBCHAR; i++)
		{
			NrCharBase kSub = GetSubChar(i);
			if (kSub == null || kSub.GetCharObject() == null)
				continue;
			Vector3 vSub = kSub.GetCharObject().transform.position;
			if ((vSub - vParent).magnitude > NrCharUser.sSubCharDis)
				kSub.MoveTo(vParent.x + i + 1, vParent.y, vParent.z, false);
		}
	}

	/// <summary>
	/// Removes the companion of the slot; its kind stays, so it is made again.
	/// </summary>
	public void DeleteSubChar(int a_nIndex)
	{
		if (a_nIndex < 0 || a_nIndex >= MAX_SUBCHAR)
			return;
		if (m_nSubCharID[a_nIndex] > 0)
			NrTSingleton<NrCharacterManager>.Instance.DeleteChar(m_nSubCharID[a_nIndex]);
		m_nSubCharID[a_nIndex] = 0;
		if (m_nSubCharKind[a_nIndex] > 0)
			IsMakeSubChar = true;
	}

	public void DeleteSubChar()
	{
		for (int i = 0; i < MAX_SUBCHAR; i++)
			DeleteSubChar(i);
	}

	/// <summary>
	/// Removes the companions and their kinds.
	/// </summary>
	public void DeleteSubCharAll()
	{
		DeleteSubChar();
		for (int i = 0; i < MAX_SUBCHAR; i++)
		{
			m_nSubCharKind[i] = 0;
			m_strStartChatText[i] = string.Empty;
		}
		IsMakeSubChar = false;
	}

	/// <summary>
	/// The start line of the companion with the unique, empty when none.
	/// </summary>
	public string GetStartChatText(int a_nCharUnique)
	{
		for (int i = 0; i < MAX_SUBCHAR; i++)
		{
			NrCharBase kSub = GetSubChar(i);
			if (kSub != null && kSub.GetCharUnique() == a_nCharUnique)
				return m_strStartChatText[i];
		}
		return string.Empty;
	}

	public void SetStartChatText(int a_nIndex, string a_strStartChatText)
	{
		if (a_nIndex >= 0 && a_nIndex < MAX_SUBCHAR)
			m_strStartChatText[a_nIndex] = a_strStartChatText ?? string.Empty;
	}
}
