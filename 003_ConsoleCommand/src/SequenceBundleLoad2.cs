/// <summary>
/// One bundle a drama sequence lists: its name, the path it is read from and its type (Trigger
/// for the sequence's triggers).
/// </summary>
public class SequenceBundleLoad2
{
	public string m_BundleName = string.Empty;
	public string m_Path = string.Empty;
	public string m_Type = string.Empty;

	public SequenceBundleLoad2(string BundleName, string Path, string Type)
	{
		m_BundleName = (BundleName != null) ? BundleName : string.Empty;
		m_Path = (Path != null) ? Path : string.Empty;
		m_Type = (Type != null) ? Type : string.Empty;
	}

	public bool IsTrigger
	{
		get { return m_Type == SequenceLoader2.TRIGGER_TYPE; }
	}

	public string GetURL()
	{
		return m_Path;
	}
}
