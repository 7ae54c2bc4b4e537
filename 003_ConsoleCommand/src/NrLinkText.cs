/*
 * Wraps a name in a brace tag whose letter marks its kind: NpcName uses N, PlayerName uses P and
 * ItemName uses I. For example, PlayerName("abc") returns "{@Pabc}".
 */
using UnityEngine;

public class NrLinkText
{
	public NrLinkText()
	{
	}

	public static string NpcName(string strName)
	{
		string result = "{@N" + strName + "}";
		return result;
	}

	public static string PlayerName(string strName)
	{
		string result = "{@P" + strName + "}";
		return result;
	}

	public static string ItemName(string strName)
	{
		string result = "{@I" + strName + "}";
		return result;
	}
}
