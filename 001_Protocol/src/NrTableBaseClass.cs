using System.Xml;
using ValtaNix;

/// <summary>
/// A game table loaded from its file (m_strFilePath, a path under the table folder such as
/// "customserialize/Item/item_rank"). The table text is read by NDataReader: the rows of its
/// "[Default]" section go to ParseDefaultData, the rows of its "[Table]" section to ParseRowData,
/// one call a row, and Finish runs once all rows are in. A subclass keeps what its rows hold.
/// </summary>
public abstract class NrTableBase
{
	/// <summary>
	/// The usual third constructor flag: the table is read from the VALDATEC text made from the
	/// game's database table.
	/// </summary>
	public const bool DEFAULT_USE_VALDATEC_FROM_DBTABLE = true;

	public string m_strFilePath = string.Empty;

	/// <summary>
	/// The element path of the table's rows in its XML form, e.g. "Item/item_rank".
	/// </summary>
	public string XMLTagName = string.Empty;

	/// <summary>
	/// Set when the table's file is one packed data text that ParseDataFromVALDATEC reads as a
	/// whole rather than by sections.
	/// </summary>
	public bool m_bOXNDT = false;

	/// <summary>
	/// The packed file a table set with m_bOXNDT is part of.
	/// </summary>
	public string m_strPackDataFileName = string.Empty;

	protected bool m_bUseVALDATEC = DEFAULT_USE_VALDATEC_FROM_DBTABLE;

	protected NrTableBase()
	{
	}

	protected NrTableBase(string strFilePath)
		: this(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	protected NrTableBase(string strFilePath, bool bOXNDT)
		: this(strFilePath, bOXNDT, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
	}

	protected NrTableBase(string strFilePath, bool bOXNDT, bool bUseVALDATEC)
	{
		m_strFilePath = strFilePath;
		m_bOXNDT = bOXNDT;
		m_bUseVALDATEC = bUseVALDATEC;
	}

	/// <summary>
	/// True when the table names a file to load.
	/// </summary>
	public bool bRequestFile
	{
		get { return !string.IsNullOrEmpty(m_strFilePath); }
	}

	public virtual void ParseDefaultData(NDataReader.Row tsRow)
	{
	}

	public virtual void ParseRowData(NDataReader.Row tsRow)
	{
	}

	/// <summary>
	/// Runs once after the last row of a load.
	/// </summary>
	public virtual void Finish()
	{
	}

	/// <summary>
	/// Hands the rows of a loaded table text to the table: "[Default]" first, then "[Table]".
	/// Either section may be missing; with neither the load fails.
	/// </summary>
	public virtual bool ParseDataFromVALDATEC(NDataReader dr)
	{
		bool bFound = false;

		if (dr.BeginSection("[Default]"))
		{
			bFound = true;
			foreach (NDataReader.Row kRow in dr)
				ParseDefaultData(kRow);
		}

		if (dr.BeginSection("[Table]"))
		{
			bFound = true;
			foreach (NDataReader.Row kRow in dr)
				ParseRowData(kRow);
		}

		if (bFound)
			Finish();

		return bFound;
	}

	/// <summary>
	/// Reads the XML form of the table: every element at XMLTagName's last step is a row, its
	/// child elements' texts the columns in order.
	/// </summary>
	public virtual bool ParseDataFromXML(string strData)
	{
		if (string.IsNullOrEmpty(strData) || string.IsNullOrEmpty(XMLTagName))
			return false;

		XmlDocument kDoc = new XmlDocument();
		try
		{
			kDoc.LoadXml(strData);
		}
		catch (XmlException)
		{
			return false;
		}

		string[] kSteps = XMLTagName.Split('/');
		XmlNodeList kRows = kDoc.GetElementsByTagName(kSteps[kSteps.Length - 1]);
		foreach (XmlNode kNode in kRows)
		{
			string[] kColumns = new string[kNode.ChildNodes.Count];
			for (int i = 0; i < kColumns.Length; i++)
				kColumns[i] = kNode.ChildNodes[i].InnerText;
			ParseRowData(new NDataReader.Row(kColumns));
		}

		Finish();
		return true;
	}

	/// <summary>
	/// Loads the table from its file in the data folder (the root of TsBundle's FILE protocol):
	/// xml/, the table's path in lower case, ".valdatec" (see VALDATEC.TableFile).
	/// </summary>
	public bool LoadFromVALDATEC(string strFilePath)
	{
		string strRootPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
		NDataReader kReader = new NDataReader();
		if (!kReader.Load(VALDATEC.TableFile.GetPath(strRootPath, strFilePath)))
			return false;
		return ParseDataFromVALDATEC(kReader);
	}

	/// <summary>
	/// Loads the table from a downloaded item that carries the table's text.
	/// </summary>
	public bool ParseWWWItem(ref TsBundle.IDownloadedItem wItem)
	{
		if (wItem == null || !wItem.canAccessString)
			return false;
		return LoadFromTableContext(wItem.safeString);
	}

	/// <summary>
	/// Loads the table from the text of its file.
	/// </summary>
	public bool LoadFromTableContext(string strContext)
	{
		NDataReader kReader = new NDataReader();
		if (!kReader.LoadFrom(strContext))
			return false;
		return ParseDataFromVALDATEC(kReader);
	}
}
