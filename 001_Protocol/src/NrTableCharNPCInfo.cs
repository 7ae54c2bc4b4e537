using ValtaNix;
using UnityEngine;

/// <summary>
/// Builds one NPC record per row and registers it with the base table manager. A refused record is
/// not logged here.
/// </summary>
public class NrTableCharNPCInfo : NrTableBase
{
	public NrTableCharNPCInfo(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		this.XMLTagName = "CHARNPC_INFO";
	}

	public override void ParseRowData(NDataReader.Row tsRow)
	{
		CHARKIND_NPCINFO cHARKIND_NPCINFO = new CHARKIND_NPCINFO();
		cHARKIND_NPCINFO.SetData(tsRow);
		bool flag = NrTSingleton<NrBaseTableManager>.Instance.SetData(cHARKIND_NPCINFO);
		if (flag)
		{
			CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(cHARKIND_NPCINFO.CHARCODE);
			if (charKindInfo != null)
			{
			}
		}
	}
}
