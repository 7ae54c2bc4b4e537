/*
 * Parses each character-NPC row into a CHARKIND_NPCINFO and stores it in NrBaseTableManager. Only
 * rows the store accepts go on to a character-kind lookup by their CHARCODE.
 */
using ValtaNix;
using UnityEngine;

public class NrTableCharNPCInfo : NrTableBase
{
	public NrTableCharNPCInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "CHARNPC_INFO";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		CHARKIND_NPCINFO npcInfo = new CHARKIND_NPCINFO();
		npcInfo.SetData(tsRow);
		bool isAdded = NrTSingleton<NrBaseTableManager>.Instance.SetData(npcInfo);
		if (isAdded)
		{
			CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(npcInfo.CHARCODE);
			if (charKindInfo != null)
			{
			}
		}
	}
}
