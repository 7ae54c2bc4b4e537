using System.Collections.Generic;
using ValtaNix;

/// <summary>
/// What a character says when met in the field: its code (column 0), then the keys of its lines
/// in the "Eco_Talk" text group, one a column. Kept by NrBaseTableManager under the code.
/// </summary>
public class ECO_TALK : NrTableData
{
	public string CHARCODE = string.Empty;
	public List<string> TalkKeys = new List<string>();

	public ECO_TALK()
	{
		SetTypeIndex(NrTableData.eResourceType.eRT_ECO_TALK);
	}

	public override void SetData(NDataReader.Row tsRow)
	{
		TalkKeys.Clear();
		tsRow.GetColumn(0, out CHARCODE);
		for (int i = 1; ; i++)
		{
			string strKey = tsRow.GetColumn(i).Trim();
			if (strKey.Length == 0)
				break;
			TalkKeys.Add(strKey);
		}
	}

	/// <summary>
	/// One of the lines, picked at random; empty when the row names none.
	/// </summary>
	public string GetRandTalk()
	{
		if (TalkKeys.Count == 0)
			return string.Empty;
		string strKey = TalkKeys[UnityEngine.Random.Range(0, TalkKeys.Count)];
		return NTextManager.Instance.GetText("Eco_Talk", strKey);
	}
}
