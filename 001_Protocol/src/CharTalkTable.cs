using ValtaNix;

/// <summary>
/// One line a general says: the general's kind, when it is said (eTalkType), the key of its text
/// and the key of its voice clip (in the audio container's "VOICE" domain, "GENERAL" category).
/// </summary>
public class CharTalkTable : NrTableData
{
	public enum eTalkType
	{
		MILITARY = 0,
	}

	public int CharKind;
	public eTalkType TalkType;
	public string TextKey = string.Empty;
	public string VoiceKey = string.Empty;

	/// <summary>
	/// Columns: general kind, talk type, text key, voice key.
	/// </summary>
	public override void SetData(NDataReader.Row tsRow)
	{
		int nTalkType;
		tsRow.GetColumn(0, out CharKind);
		tsRow.GetColumn(1, out nTalkType);
		tsRow.GetColumn(2, out TextKey);
		tsRow.GetColumn(3, out VoiceKey);
		TalkType = (eTalkType)nTalkType;
	}
}
