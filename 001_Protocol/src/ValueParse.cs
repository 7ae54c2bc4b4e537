/*
 * Two case-insensitive lookup tables. NkValueParse maps names to a value of any type, and
 * NkATBParse maps names to long bit values and can OR several names joined by '+' into one mask.
 * Keys are upper-cased on insert and on lookup, and the first value inserted for a name is kept.
 */
using System;
using System.Collections.Generic;

public class NkValueParse<Type_>
{
	private Dictionary<string, Type_> m_kDicValue;

	public NkValueParse()
	{
		m_kDicValue = new Dictionary<string, Type_>();
	}
	~NkValueParse()
	{
	}
	public void InsertCodeValue(string strCode, Type_ tCodeValue)
	{
		string strCodeID = strCode.ToUpper();
        if (m_kDicValue.ContainsKey(strCodeID))
            return;
        m_kDicValue.Add(strCodeID, tCodeValue);
    }

	/// <summary>
	/// Returns default(Type_) for an unknown name.
	/// </summary>
	public Type_ GetValue(string strCode)
	{
        Type_ value = default(Type_);
        return !m_kDicValue.TryGetValue(strCode.ToUpper(), out value) ? value : value;
	}

	/// <summary>
	/// Copies the keys, already upper-cased, in the dictionary's enumeration order.
	/// </summary>
	public string[] GetKeys()
	{
		Dictionary<string, Type_>.KeyCollection kUserKeys = m_kDicValue.Keys;
		string[] astrParseArray = new string[kUserKeys.Count];

		int nCount = 0;
		foreach (string strValue in kUserKeys)
		{			
			astrParseArray[nCount] = strValue;
			nCount++;

			if (nCount >= kUserKeys.Count)
				break;
		}

		return astrParseArray;
	}
}

public class NkATBParse
{
    private Dictionary<string, long> m_kDicValue;

    public NkATBParse()
    {
        m_kDicValue = new Dictionary<string, long>();
    }
    ~NkATBParse()
    {
    }

    public int GetCount()
    {
        return m_kDicValue.Count;
    }

    public void InsertCodeValue(string strCode, long nCodeValue)
    {
        string strCodeID = strCode.ToUpper();

        if (m_kDicValue.ContainsKey(strCodeID))
            return;

        m_kDicValue.Add(strCodeID, nCodeValue);
    }

    /// <summary>
    /// Unknown names give 0, so they add no bits in ParseCode.
    /// </summary>
    public long GetValue(string strCode)
    {
        long nValue = 0;
        return (!m_kDicValue.TryGetValue(strCode.ToUpper(), out nValue)) ? 0 : nValue;
    }

	/// <summary>
	/// Example with FIRE=1 and ICE=4: "fire + ice" splits at '+' into "fire " and " ice", both are
	/// trimmed, and the result is 1 | 4 = 5. Null or empty input returns 0, and a trailing '+'
	/// leaves no last segment to add.
	/// </summary>
	public long ParseCode(string strCodeContents)
	{
		char ch;
		long nCode = 0;
		string strCode = string.Empty;
        if (string.IsNullOrEmpty(strCodeContents))
            return 0;

		int nStart = 0;
		int iText;
		for (iText = 0; iText < strCodeContents.Length; iText++)
		{
			ch = strCodeContents[iText];

			if (ch == ' ')
				continue;
			else if (ch == '+')
			{
				strCode = strCodeContents.Substring(nStart, iText - nStart);
				nCode |= GetValue(strCode.Trim());
				nStart = iText + 1;
			}
		}

		// Handles the text after the last '+', or the whole string when there is no '+'.
		if (iText > nStart)
		{
			strCode = strCodeContents.Substring(nStart, iText - nStart);
			nCode |= GetValue(strCode.Trim());
		}

		return nCode;
	}

	public string[] GetString()
	{
		Dictionary<string, long>.KeyCollection kUserKeys = m_kDicValue.Keys;
		string[] astrParseArray = new string[kUserKeys.Count];

		int nCount = 0;
		foreach (string strValue in kUserKeys)
		{
			astrParseArray[nCount] = strValue;
			nCount++;

			if (nCount >= kUserKeys.Count)
				break;
		}

		return astrParseArray;
	}
}
