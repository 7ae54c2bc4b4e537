using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the texts the windows show: colour tags from the font colour table and the
/// parameters put into table texts. A parameter stands in a text as its name in braces,
/// "{count}"; a colour tag is "[#RRGGBBAA]" in front of the text it colours.
/// </summary>
public class CTextParser : NrTSingleton<CTextParser>
{
	/// <summary>
	/// The colour of text that carries no colour of its own: white, opaque.
	/// </summary>
	private const string BASE_COLOR = "FFFFFFFF";

	private Dictionary<string, string> m_kColors = new Dictionary<string, string>();

	private CTextParser()
	{
	}

	/// <summary>
	/// Keeps one row of the font colour table. False for a row without a code or a valid colour,
	/// or with a code already kept.
	/// </summary>
	public bool SetData(FONT_COLOR kFontColor)
	{
		if (kFontColor == null || !kFontColor.IsValid() || m_kColors.ContainsKey(kFontColor.strColorCode))
			return false;

		m_kColors.Add(kFontColor.strColorCode, kFontColor.strColor.ToUpperInvariant());
		return true;
	}

	public string GetBaseColor()
	{
		return MakeColorTag(BASE_COLOR);
	}

	/// <summary>
	/// The colour tag of a colour code, or the base colour's for a code the table lacks.
	/// </summary>
	public string GetTextColor(string strColorCode)
	{
		string strColor;
		if (strColorCode == null || !m_kColors.TryGetValue(strColorCode, out strColor))
			return GetBaseColor();
		return MakeColorTag(strColor);
	}

	/// <summary>
	/// The colour of a colour code, or the base colour for a code the table lacks.
	/// </summary>
	public Color GetTextColorInfo(string strColorCode)
	{
		string strColor;
		if (strColorCode == null || !m_kColors.TryGetValue(strColorCode, out strColor))
			strColor = BASE_COLOR;

		uint value = uint.Parse(strColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	/// <summary>
	/// strResult gets the text args[0] with each named parameter put in: args[1] is the first
	/// name and args[2] its value, args[3] the second name, and so on. "{name}" is matched in any
	/// case; a name the text lacks changes nothing.
	/// </summary>
	public void ReplaceParam(ref string strResult, params object[] args)
	{
		if (args == null || args.Length == 0)
			return;

		string strText = (args[0] == null) ? string.Empty : args[0].ToString();
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			if (args[i] == null)
				continue;
			string strValue = (args[i + 1] == null) ? string.Empty : args[i + 1].ToString();
			strText = ReplaceIgnoreCase(strText, "{" + args[i] + "}", strValue);
		}
		strResult = strText;
	}

	/// <summary>
	/// Puts the values into the text's parameters by position, whatever their names: the first
	/// "{...}" gets strParams[0], the next strParams[1], up to iParamCount values. iParamCount
	/// comes back as the number put in.
	/// </summary>
	public string ReplaceParam(string strText, ref int iParamCount, string[] strParams)
	{
		if (strText == null)
		{
			iParamCount = 0;
			return string.Empty;
		}

		int iMax = Math.Min(iParamCount, (strParams == null) ? 0 : strParams.Length);
		int iDone = 0;
		StringBuilder kResult = new StringBuilder(strText.Length);
		int iPos = 0;
		while (iPos < strText.Length)
		{
			int iOpen = strText.IndexOf('{', iPos);
			int iClose = (iOpen < 0) ? -1 : strText.IndexOf('}', iOpen + 1);
			if (iOpen < 0 || iClose < 0 || iDone >= iMax)
			{
				kResult.Append(strText, iPos, strText.Length - iPos);
				break;
			}
			kResult.Append(strText, iPos, iOpen - iPos);
			kResult.Append(strParams[iDone] ?? string.Empty);
			iDone++;
			iPos = iClose + 1;
		}

		iParamCount = iDone;
		return kResult.ToString();
	}

	/// <summary>
	/// strResult gets the quest condition text with each "{TYPE:code}" part replaced by the name
	/// the game gives it (GetReplacedParamName: TYPE is CHARCODE, CHARCODEMONSTER, CHARCODENPC,
	/// ITEM, ITEMUNIQUE or USERNAME). A part no name is found for stays as it is. True when the
	/// text had any such part.
	/// </summary>
	public bool ChangeQuestConditionText(string strText, ref string strResult)
	{
		if (string.IsNullOrEmpty(strText))
		{
			strResult = string.Empty;
			return false;
		}

		bool bChanged = false;
		StringBuilder kResult = new StringBuilder(strText.Length);
		int iPos = 0;
		while (iPos < strText.Length)
		{
			int iOpen = strText.IndexOf('{', iPos);
			int iClose = (iOpen < 0) ? -1 : strText.IndexOf('}', iOpen + 1);
			int iColon = (iClose < 0) ? -1 : strText.IndexOf(':', iOpen + 1, iClose - iOpen - 1);
			if (iColon < 0)
			{
				if (iOpen < 0 || iClose < 0)
				{
					kResult.Append(strText, iPos, strText.Length - iPos);
					break;
				}
				kResult.Append(strText, iPos, iClose + 1 - iPos);
				iPos = iClose + 1;
				continue;
			}

			kResult.Append(strText, iPos, iOpen - iPos);
			string strType = strText.Substring(iOpen + 1, iColon - iOpen - 1);
			string strCode = strText.Substring(iColon + 1, iClose - iColon - 1);
			string strName = GameMessage.MsgHandler.HandleReturn<string>("GetReplacedParamName", string.Empty, this, strType, strCode);
			kResult.Append(strName ?? strText.Substring(iOpen, iClose + 1 - iOpen));
			bChanged = true;
			iPos = iClose + 1;
		}

		strResult = kResult.ToString();
		return bChanged;
	}

	private static string MakeColorTag(string strColor)
	{
		return "[#" + strColor + "]";
	}

	private static string ReplaceIgnoreCase(string strText, string strOld, string strNew)
	{
		int iFound = strText.IndexOf(strOld, StringComparison.OrdinalIgnoreCase);
		if (iFound < 0)
			return strText;

		StringBuilder kResult = new StringBuilder(strText.Length);
		int iPos = 0;
		while (iFound >= 0)
		{
			kResult.Append(strText, iPos, iFound - iPos);
			kResult.Append(strNew);
			iPos = iFound + strOld.Length;
			iFound = strText.IndexOf(strOld, iPos, StringComparison.OrdinalIgnoreCase);
		}
		kResult.Append(strText, iPos, strText.Length - iPos);
		return kResult.ToString();
	}
}
