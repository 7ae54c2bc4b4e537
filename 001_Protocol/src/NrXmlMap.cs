using System.Collections.Generic;

/// <summary>
/// The child values of one XML record (NrXmlSerializer.ParseXml) in the order they stand, so
/// that a record can be read like a table row.
/// </summary>
public class NrXmlMap
{
	private List<string> m_Values = new List<string>();

	public void Add(string value)
	{
		m_Values.Add(value);
	}

	/// <summary>The values, in order, as the columns of a table row.</summary>
	public static void ToTsDataReaderRow(NrXmlMap map, ref ValtaNix.NDataReader.Row row)
	{
		row = new ValtaNix.NDataReader.Row(map.m_Values.ToArray());
	}
}
