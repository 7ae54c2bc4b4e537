/*
 * Feeds one table's rows into the shared CharTalkTableInfoManager under the country given at
 * construction. Unlike the other loaders it does not clear the manager, so several countries'
 * tables can be loaded side by side.
 */
using Protocol.Plugin.Define;
using ValtaNix;

/// <summary>
/// Loads one country's general lines into CharTalkTableInfoManager.
/// </summary>
public class NrTable_CharTalkTable : NrTableBase
{
	private eCOUNTRY m_eCountry;

	public NrTable_CharTalkTable(string strFilePath, eCOUNTRY eCountry)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		m_eCountry = eCountry;
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		CharTalkTable kTalk = new CharTalkTable();
		kTalk.SetData(tsRow);
		NrTSingleton<CharTalkTableInfoManager>.Instance.AddCharTalk(m_eCountry, kTalk);
	}
}
